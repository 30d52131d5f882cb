using System;
using System.Net;
using System.Net.Http;

namespace Api.Common.Sdk
{
    /// <summary>
    /// Thrown when the api answers a call with a failure status; a missing response counts as an internal server error.
    /// </summary>
    public class ProcessException : Exception
    {
        public ProcessException(HttpResponseMessage response)
            : this(response?.ReasonPhrase ?? "No response", response?.StatusCode ?? HttpStatusCode.InternalServerError)
        {
        }

        public ProcessException(string message, HttpStatusCode statusCode)
            : base($"Code: {(int)statusCode} Message: {message}")
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
