/*
 * Turns the parts of a postal address into an ordered array of display lines, with the town line
 * laid out according to the country. The two shorter public overloads forward to the nine-argument
 * GetFormattedAddress. That method appends the optional name and the street lines, then looks up
 * two layout flags for the country code in a static table. It builds one town line from the town
 * name, postal code and state code in the order those flags choose, and ends with the country
 * name. The table is built once, before the class is first used, and afterwards it is only read.
 * Blank or whitespace-only parts never become lines, so the result has no empty entries and no
 * gaps.
 */
using System.Collections.Generic;
using System.Linq;

namespace Api.Common.Sdk.Models
{
    /// <summary>
    /// All members are static and share only the lookup table, which nothing in the class modifies,
    /// so calls with the same arguments produce the same lines.
    /// </summary>
    public static class AddressInfoExtensions
    {
        /// <summary>
        /// Maps an exact country code string to the layout flags for its town line. Keys are
        /// matched with the default case-sensitive ordinal comparison, so "us" or " US" finds
        /// nothing and gets the fallback layout. ZipBeforeCity puts the postal code ahead of the
        /// town name, and IncludeStateCode adds the sub-entity code to the town line. A code that
        /// is not in the table behaves exactly like an entry with both flags false, so adding an
        /// entry of that kind changes no output.
        /// </summary>
        private static readonly Dictionary<string, CountrySetting> CountrySettings = new Dictionary<string, CountrySetting>()
        {
            { "AD", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "AE", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "AF", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "AG", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "AI", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "AL", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "AM", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "AN", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "AO", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "AQ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "AR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "AS", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "AT", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "AU", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=true } },
            { "AW", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "AZ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BA", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "BB", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "BD", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BE", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BF", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BG", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "BH", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BI", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BJ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BM", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "BN", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BO", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "BQ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "BS", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BT", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BW", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BY", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "BZ", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CA", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=true } },
            { "CC", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CD", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CF", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "CG", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CH", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CI", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CK", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "CL", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=true } },
            { "CM", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "CN", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CO", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CU", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CV", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CW", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "CX", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "CY", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "CZ", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "DE", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "DJ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "DK", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "DM", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "DO", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "DZ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "EC", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "EE", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "EG", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "EH", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "EL", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "ER", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "ES", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "ET", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "FI", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "FJ", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "FK", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "FM", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "FO", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "FR", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "GA", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "GB", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GD", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GE", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "GF", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GG", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GH", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GI", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GL", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "GM", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GN", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GP", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "GQ", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GS", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "GT", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GU", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "GW", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "GY", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "HK", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "HM", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "HN", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "HR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "HT", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "HU", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "ID", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "IE", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "IL", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "IM", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "IN", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "IO", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "IQ", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "IR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "IS", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "IT", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=true } },
            { "JE", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "JM", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "JO", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "JP", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "KE", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "KG", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "KH", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "KI", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "KM", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "KN", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "KP", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "KR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "KW", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "KY", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "KZ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "LA", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "LB", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "LC", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "LI", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "LK", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "LR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "LS", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "LT", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "LU", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "LV", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "LY", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "MA", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "MC", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "MD", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "ME", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "MG", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "MH", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "MK", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "ML", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "MM", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "MN", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "MO", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "MP", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "MQ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "MR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "MS", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "MT", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "MU", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "MV", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "MW", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "MX", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "MY", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "MZ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "NA", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "NC", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "NE", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "NF", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "NG", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "NI", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "NL", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "NO", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "NP", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "NR", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "NU", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "NZ", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "OM", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "PA", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "PE", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "PF", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "PG", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "PH", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "PK", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "PL", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "PM", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "PN", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "PR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "PS", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "PT", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "PW", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "PY", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "QA", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "RE", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "RO", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "RS", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "RU", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "RW", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SA", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "SB", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "SC", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "SD", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SE", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SG", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "SH", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SI", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SJ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SK", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SL", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SM", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SN", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "SO", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "SS", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "ST", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SV", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "SX", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "SY", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "SZ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "TC", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "TD", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "TF", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "TG", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "TH", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "TJ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "TK", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "TL", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "TM", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "TN", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "TO", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "TR", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "TT", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "TV", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "TW", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "TZ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "UA", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "UG", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "UM", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "US", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=true } },
            { "UY", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "UZ", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "VA", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "VC", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "VE", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "VG", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "VI", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "VN", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "VU", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "WF", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "WS", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "XK", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "XX", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "XZ", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "YE", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "YT", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "ZA", new CountrySetting { ZipBeforeCity=false, IncludeStateCode=false } },
            { "ZM", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
            { "ZW", new CountrySetting { ZipBeforeCity=true, IncludeStateCode=false } },
        };

        /// <summary>
        /// Reads eight properties of the address and forwards them with no name, so the first line
        /// of the result is AddressLine1 or the first non-blank line after it. The properties are
        /// read directly, so a null address throws NullReferenceException before any formatting
        /// starts.
        /// </summary>
        public static string[] GetFormattedAddress(this IAddressInfo address)
        {
            // The leading null fills the name slot of the nine-argument overload, and
            // AddIfNotEmpty then drops it.
            return GetFormattedAddress(
                null,
                address.AddressLine1,
                address.AddressLine2,
                address.AddressLine3,
                address.TownName,
                address.PostalCode,
                address.CountrySubEntityCode,
                address.CountryCode,
                address.CountryName
            );
        }

        /// <summary>
        /// Gives the same layout as the extension overload, for callers that hold the parts as
        /// separate strings rather than as an IAddressInfo. It never emits a name line.
        /// </summary>
        public static string[] GetFormattedAddress(
            string addressLine1,
            string addressLine2,
            string addressLine3,
            string townName,
            string postalCode,
            string countrySubEntityCode,
            string countryCode,
            string countryName
        )
        {
            // Nine arguments are passed here, so overload resolution picks the nine-string method
            // and not this one again. The null stands in for the absent name.
            return GetFormattedAddress(
                null,
                addressLine1,
                addressLine2,
                addressLine3,
                townName,
                postalCode,
                countrySubEntityCode,
                countryCode,
                countryName
            );
        }

        /// <summary>
        /// Builds the lines in a fixed order: the name, the three address lines, one town line and
        /// the country name. Any argument may be null. countryCode only chooses the town layout and
        /// is never printed, so a country appears in the output only through countryName. Parts are
        /// added untrimmed, so leading or trailing spaces inside a part stay in its line.
        /// </summary>
        public static string[] GetFormattedAddress(
            string addressName,
            string addressLine1,
            string addressLine2,
            string addressLine3,
            string townName,
            string postalCode,
            string countrySubEntityCode,
            string countryCode,
            string countryName
        )
        {
            // The order of the Add calls fixes the order of the returned array, so moving a call
            // moves that line in every formatted address.
            List<string> list = new List<string>();
            // The name comes first when present. AddIfNotEmpty drops null, empty and
            // whitespace-only values, so callers can pass null freely.
            AddIfNotEmpty(list, addressName);
            // Blank street lines leave no hole. For example, "1 Main St", "" and "Suite 5" produce
            // two consecutive lines, "1 Main St" and "Suite 5".
            AddIfNotEmpty(list, addressLine1);
            AddIfNotEmpty(list, addressLine2);
            AddIfNotEmpty(list, addressLine3);

            // Holds either the table entry for the country code or the fallback created below.
            // Only its two flags are read, to choose one of four town layouts.
            CountrySetting countrySetting;
            // Dictionary.TryGetValue throws ArgumentNullException on a null key, so a null code is
            // replaced by an empty string. The empty string has no entry and falls through to the
            // fallback. A lowercase or padded code also misses, because the lookup compares
            // exactly.
            if (!CountrySettings.TryGetValue(countryCode ?? "", out countrySetting))
            {
                // The fallback for unknown, empty or null codes: town name followed by postal
                // code, with no state code. This is the same result as a table entry with both
                // flags false.
                countrySetting = new CountrySetting
                {
                    ZipBeforeCity = false,
                    IncludeStateCode = false
                };
            }

            // The four branches below test every combination of the two flags, so exactly one of
            // them assigns town before it is used.
            string town = string.Empty;
            // Neither flag is set, as for GB or the fallback: the town name comes first, then a
            // space and the postal code.
            if (!countrySetting.ZipBeforeCity && !countrySetting.IncludeStateCode)
            {
                // The space and the postal code depend on townName, not on postalCode. "London"
                // with "SW1A 1AA" gives "London SW1A 1AA". With no town name the postal code is
                // not added and the line is empty. "London" with a null postal code gives "London
                // " with a trailing space.
                town = townName + AddLeadingSpaceIfNotEmpty(townName, postalCode);
            }
            else if (!countrySetting.ZipBeforeCity && countrySetting.IncludeStateCode)
            {
                // Only the state flag is set, as for US, CA, AU and CL. The line is the town name,
                // then a comma, then the state code and the postal code, each preceded by a space
                // when present.
                town = townName;
                // When both the postal code and the state code are null or empty, the town name
                // stands alone, for example "Austin". This test uses IsNullOrEmpty while the
                // helpers use IsNullOrWhiteSpace, so whitespace-only values still add the comma
                // and nothing after it.
                if (!string.IsNullOrEmpty(postalCode) || !string.IsNullOrEmpty(countrySubEntityCode))
                {
                    // Trace: "San Francisco", "CA" and "94105" give "San Francisco" + "," + " CA"
                    // + " 94105" = "San Francisco, CA 94105". With a null state code the result is
                    // "San Francisco, 94105". With a null town name the line starts with the
                    // comma, as in ", CA 94105", because concatenating null adds nothing.
                    town += "," + AddLeadingSpaceIfNotEmpty(countrySubEntityCode, countrySubEntityCode) + AddLeadingSpaceIfNotEmpty(postalCode, postalCode);
                }
            }
            else if (countrySetting.ZipBeforeCity && !countrySetting.IncludeStateCode)
            {
                // The postal code comes first, as for DE or FR: "10115" and "Berlin" give "10115
                // Berlin". A blank postal code adds nothing, so the line is just the town name. A
                // null town name leaves "10115 " with its trailing space.
                town = AddTrailingSpaceIfNotEmpty(postalCode) + townName;
            }
            else if (countrySetting.ZipBeforeCity && countrySetting.IncludeStateCode)
            {
                // The postal code comes first and the state code last. In the table, only IT sets
                // both flags. "00184", "Roma" and "RM" give "00184 Roma, RM".
                town = AddTrailingSpaceIfNotEmpty(postalCode) + townName;
                if (!string.IsNullOrEmpty(countrySubEntityCode))
                {
                    // Here the comma is added only when the state code itself is present, and the
                    // postal code never follows it. This differs from the layout that puts the
                    // state code after the town.
                    town += ", " + countrySubEntityCode;
                }
            }

            // An empty or whitespace-only town line is skipped rather than emitted as an empty
            // line. This happens, for example, when town, postal code and state code are all
            // blank.
            AddIfNotEmpty(list, town);
            // The country name is the last line whenever it is present. It is used as given and is
            // never derived from countryCode.
            AddIfNotEmpty(list, countryName);

            // The array holds between zero and six lines. It is empty when every argument is null
            // or empty, because the town line then comes out empty and is skipped too.
            return list.ToArray();
        }

        /// <summary>
        /// Appends the value unchanged, and only when it contains a non-whitespace character. This
        /// one check keeps every blank part out of the result.
        /// </summary>
        private static void AddIfNotEmpty(List<string> list, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                list.Add(value);
            }
        }

        /// <summary>
        /// Returns a space followed by value when test has content, and an empty string otherwise.
        /// The two arguments are separate so that one part can decide whether another is shown, as
        /// the town name does for the postal code. Passing the same string twice makes it a plain
        /// optional part with a leading space.
        /// </summary>
        private static string AddLeadingSpaceIfNotEmpty(string test, string value)
        {
            if (string.IsNullOrWhiteSpace(test))
            {
                return string.Empty;
            }

            // value may still be null when test is not, so null becomes an empty string and the
            // result is a lone space.
            return " " + (value ?? string.Empty);
        }

        /// <summary>
        /// Mirrors the leading-space helper for a part placed before another one. "10115" becomes
        /// "10115 ", while null, empty or whitespace gives an empty string, so no stray space comes
        /// before the town name.
        /// </summary>
        private static string AddTrailingSpaceIfNotEmpty(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            return (value ?? string.Empty) + " ";
        }

        /// <summary>
        /// Layout flags for one country. The only instances are the ones created in the lookup
        /// table and the fallback in GetFormattedAddress, and nothing in the class changes them
        /// after creation.
        /// </summary>
        private class CountrySetting
        {
            /// <summary>
            /// True puts the postal code and a space ahead of the town name. False puts the postal
            /// code after the town name, or after the state code when IncludeStateCode is also set.
            /// </summary>
            public bool ZipBeforeCity { get; set; }

            /// <summary>
            /// True adds countrySubEntityCode to the town line. It goes after a comma that follows
            /// the town name, and with ZipBeforeCity it comes last, after postal code and town.
            /// </summary>
            public bool IncludeStateCode { get; set; }
        }
    }
}
