using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Api.Common.Sdk
{
    /// <summary>
    /// Behaves the same as StringEnumConverter; the separate type exists to be named in attributes.
    /// </summary>
    public class JsonEnumConverter : StringEnumConverter
    {
        /// <summary>
        /// Prevent debugger from constructing instance without this constructor.
        /// When using the JsonSerializer Attribute, the constructor will never be called by Json.NET.
        /// </summary>
        public JsonEnumConverter()
        {
        }
    }
}
