/*
 * Carries one route or leg stop read from JSON: its order, address, coordinate, link info and
 * optional arrival and departure dates.
 */
using Api.Common.Sdk;
using System;
using System.Net.Http;
using Newtonsoft.Json;

namespace Api.MISADEX.Sdk.Models.Shipments
{
    public class LocationInfo
    {
		/// <summary>
        /// _links
        /// </summary>
        [JsonProperty("_links")]
        public LinkInfo Links { get; set; }
		
        /// <summary>
        /// Not nullable, so a JSON object without sequenceNumber leaves it at 0.
        /// </summary>
        [JsonProperty("sequenceNumber")]
        public int SequenceNumber { get; set; }
        
	    [JsonProperty("address")]
        public AddressInfo Address { get; set; }

        [JsonProperty("coordinate")]
        public CoordinateInfo Coordinate { get; set; }

        /// <summary>
        /// Stays null when the JSON has no date.
        /// </summary>
        [JsonProperty("arrivalDate")]
        public DateTime? ArrivalDate { get; set; }

        [JsonProperty("departureDate")]
        public DateTime? DepartureDate { get; set; }
    }
}
