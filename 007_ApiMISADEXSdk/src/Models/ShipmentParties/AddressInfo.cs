/*
 * Holds a shipment party's postal address as JSON-mapped string properties and derives
 * display-ready address lines from them. Reading FormattedAddress runs GetFormattedAddress, which
 * copies the non-blank street lines and then looks up CountryCode in a static table of two layout
 * flags. The flags decide whether the postal code goes before or after the town, and whether a
 * sub-entity code is shown. The chosen layout builds a single town line, and the country name is
 * appended after it. Three small string helpers drop blank values and add separating spaces only
 * when a part is present. Nothing is cached, so every read reflects the current property values.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Api.MISADEX.Sdk.Models.ShipmentParties
{
    /// <summary>
    /// Newtonsoft.Json reads and writes this type using the lower-camel names in the attributes.
    /// Every settable member is a plain unvalidated string, so any of them may be null, empty or
    /// whitespace. The formatter below copes with a null in each of them without throwing.
    /// </summary>
    public class AddressInfo
    {
        /// <summary>
        /// Supplies the town part of the combined town line. In the default layout, a blank town is
        /// replaced by the postal code alone.
        /// </summary>
        [JsonProperty("townName")]
        public string TownName { get; set; }
        /// <summary>
        /// Not read when the formatted lines are built; only TownName feeds the town line.
        /// </summary>
        [JsonProperty("townCode")]
        public string TownCode { get; set; }
        /// <summary>
        /// Emitted as is as the last formatted line when it is not blank.
        /// </summary>
        [JsonProperty("countryName")]
        public string CountryName { get; set; }
        /// <summary>
        /// Key into CountrySettings. The match uses the dictionary's default comparer, which is
        /// exact and case-sensitive, so "us" gets the fallback layout rather than the "US" one.
        /// </summary>
        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        /// <summary>
        /// Not read by the formatter; only the sub-entity code can appear in the output.
        /// </summary>
        [JsonProperty("countrySubEntityName")]
        public string CountrySubEntityName { get; set; }
        /// <summary>
        /// Appears in the output only in layouts whose IncludeStateCode flag is true; elsewhere it
        /// is ignored even when set.
        /// </summary>
        [JsonProperty("countrySubEntityCode")]
        public string CountrySubEntityCode { get; set; }

        /// <summary>
        /// The three street lines are copied in order and without trimming. A blank line is skipped
        /// without leaving a gap in the result.
        /// </summary>
        [JsonProperty("addressLine1")]
        public string AddressLine1 { get; set; }
        [JsonProperty("addressLine2")]
        public string AddressLine2 { get; set; }
        [JsonProperty("addressLine3")]
        public string AddressLine3 { get; set; }

        /// <summary>
        /// Read-only and recomputed on each access rather than stored. Because of the JsonProperty
        /// attribute, serialization writes the derived lines out alongside the raw parts they came
        /// from.
        /// </summary>
        [JsonProperty("formattedAddress")]
        public string[] FormattedAddress
        {
            get
            {
                // Each call builds a fresh array, so a caller can modify the result without
                // affecting this object. Repeated reads repeat the table lookup and the string
                // work.
                return GetFormattedAddress();
            }
        }
        /// <summary>
        /// Where this lands in the town line depends on ZipBeforeCity: in front of the town when it
        /// is true, after the town (and after any sub-entity code) when it is false.
        /// </summary>
        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        /// <summary>
        /// Builds the lines in a fixed order: street lines, then one combined town line, then the
        /// country name. Any blank piece is left out, so the result has between zero and five
        /// entries. The town line's shape comes from exactly one of four branches, chosen by the
        /// two flags of the looked-up CountrySetting.
        /// </summary>
        private string[] GetFormattedAddress()
        {
            // A list is used because the number of surviving lines varies. For example, an address
            // with only AddressLine3 and CountryName yields two entries, with AddressLine3 at
            // index 0.
            var formattedAddress = new List<string>();

            AddIfNotEmpty(formattedAddress, AddressLine1);
            AddIfNotEmpty(formattedAddress, AddressLine2);
            AddIfNotEmpty(formattedAddress, AddressLine3);

            CountrySetting setting;

            // Dictionary.TryGetValue throws on a null key, so a null CountryCode is turned into an
            // empty string first. Null and unknown codes then take the same not-found path to the
            // default setting.
            if (!CountrySettings.TryGetValue(CountryCode ?? "", out setting))
            {
                // The fallback puts the town first and the postal code after it, with no
                // sub-entity code. This is the same layout that table entries such as "GB" use.
                setting = new CountrySetting()
                {
                    ZipBeforeCity = false,
                    IncludeStateCode = false,
                };
            }

            // Needs an initial value because the compiler cannot tell that the else-if chain below
            // covers all four flag combinations. At run time one branch always reassigns it.
            string city = string.Empty;
            // The fallback for null or unknown codes lands in this branch, along with the table
            // entries whose flags are both false.
            if (setting.ZipBeforeCity == false && setting.IncludeStateCode == false)
            {
                // The postal code is appended with a space only when it is not blank. With no
                // town, the postal code alone makes up this line. Example for "GB": "London" +
                // " SW1A 1AA" gives "London SW1A 1AA".
                city = string.IsNullOrWhiteSpace(TownName) ? PostalCode : TownName +
                       AddLeadingSpaceIfNotEmpty(PostalCode, PostalCode);
            }
            else if (setting.ZipBeforeCity == false && setting.IncludeStateCode == true)
            {
                // Town first, then a comma, then the sub-entity code and the postal code, each
                // preceded by a space when present. Example for "US": TownName "Austin",
                // CountrySubEntityCode "TX" and PostalCode "78701" give "Austin" + "," + " TX" + "
                // 78701" = "Austin, TX 78701".
                city = TownName;
                // The comma is added only when at least one of the two trailing parts is
                // non-empty, so a town alone stays "Austin" with no dangling comma. If TownName is
                // also null and both parts are missing, city stays null, and AddIfNotEmpty later
                // drops it.
                if (!string.IsNullOrEmpty(PostalCode) || !string.IsNullOrEmpty(CountrySubEntityCode))
                {
                    // The space after the comma comes from the helpers, not from the literal. With
                    // only a postal code: "Austin" + "," + "" + " 78701" = "Austin, 78701". With
                    // only a sub-entity code: "Austin, TX".
                    city += "," +
                            AddLeadingSpaceIfNotEmpty(CountrySubEntityCode, CountrySubEntityCode) +
                            AddLeadingSpaceIfNotEmpty(PostalCode, PostalCode);
                }
            }
            else if (setting.ZipBeforeCity == true && setting.IncludeStateCode == false)
            {
                // Postal code and one space, then the town. Example for "DE": "10115" becomes
                // "10115 ", and adding "Berlin" gives "10115 Berlin". With a blank postal code the
                // helper returns an empty string, and the line is just the town.
                city = AddTrailingSpaceIfNotEmpty(PostalCode) + TownName;
            }
            else if (setting.ZipBeforeCity == true && setting.IncludeStateCode == true)
            {
                // Starts the same way as the previous branch. Example for "IT": "00184 " + "Roma"
                // gives "00184 Roma".
                city = AddTrailingSpaceIfNotEmpty(PostalCode) +
                       TownName;

                // The sub-entity code follows after a comma and a space only when it is present.
                // "00184 Roma" with CountrySubEntityCode "RM" becomes "00184 Roma, RM". Without a
                // code, the line is identical to what the ZipBeforeCity-only layout produces.
                if (!string.IsNullOrEmpty(CountrySubEntityCode))
                {
                    city += ", " + CountrySubEntityCode;
                }
            }

            // The town line is dropped if it came out null, empty or whitespace. One case is the
            // default layout with both TownName and PostalCode missing: city is then just
            // PostalCode, which is null or blank.
            AddIfNotEmpty(formattedAddress, city);
            // The country name comes last whenever it is present; CountryCode itself never appears
            // in the output.
            AddIfNotEmpty(formattedAddress, CountryName);

            // Copies the list into a new array, so the list built during this call is not exposed.
            return formattedAddress.ToArray();
        }

        /// <summary>
        /// Two layout flags per country. Their four combinations map one-to-one onto the four
        /// branches in GetFormattedAddress, so adding a field here would need matching branches
        /// there.
        /// </summary>
        private class CountrySetting
        {
            /// <summary>
            /// When true, PostalCode and a trailing space go in front of TownName. When false, the
            /// postal code is placed after the town.
            /// </summary>
            public bool ZipBeforeCity;
            /// <summary>
            /// When true, CountrySubEntityCode is added to the town line after a comma. When false,
            /// it is left out entirely.
            /// </summary>
            public bool IncludeStateCode;
        }

        /// <summary>
        /// A static table shared by all instances, built once when the type is initialized and only
        /// read afterwards. Keys are two-letter codes compared exactly, and each entry has its own
        /// CountrySetting instance. A code missing from the table falls back to the layout with
        /// both flags false. The collection initializer calls Add, which throws on a duplicate key,
        /// so repeating a code here would make type initialization fail on first use.
        /// </summary>
        private static Dictionary<string, CountrySetting> CountrySettings = new Dictionary<string, CountrySetting>()
            {
                { "AD", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "AE", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "AF", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "AG", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "AI", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "AL", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "AM", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "AN", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "AO", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "AQ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "AR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "AS", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "AT", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "AU", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = true } },
                { "AW", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "AZ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BA", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "BB", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "BD", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BE", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BF", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BG", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "BH", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BI", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BJ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BM", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "BN", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BO", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "BQ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "BS", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BT", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BW", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BY", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "BZ", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CA", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = true } },
                { "CC", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CD", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CF", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "CG", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CH", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CI", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CK", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "CL", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = true } },
                { "CM", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "CN", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CO", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CU", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CV", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CW", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "CX", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "CY", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "CZ", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "DE", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "DJ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "DK", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "DM", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "DO", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "DZ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "EC", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "EE", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "EG", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "EH", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "EL", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "ER", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "ES", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "ET", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "FI", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "FJ", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "FK", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "FM", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "FO", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "FR", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "GA", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "GB", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GD", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GE", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "GF", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GG", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GH", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GI", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GL", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "GM", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GN", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GP", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "GQ", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GS", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "GT", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GU", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "GW", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "GY", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "HK", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "HM", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "HN", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "HR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "HT", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "HU", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "ID", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "IE", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "IL", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "IM", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "IN", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "IO", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "IQ", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "IR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "IS", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "IT", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = true } },
                { "JE", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "JM", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "JO", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "JP", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "KE", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "KG", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "KH", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "KI", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "KM", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "KN", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "KP", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "KR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "KW", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "KY", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "KZ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "LA", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "LB", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "LC", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "LI", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "LK", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "LR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "LS", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "LT", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "LU", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "LV", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "LY", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "MA", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "MC", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "MD", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "ME", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "MG", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "MH", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "MK", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "ML", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "MM", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "MN", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "MO", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "MP", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "MQ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "MR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "MS", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "MT", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "MU", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "MV", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "MW", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "MX", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "MY", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "MZ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "NA", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "NC", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "NE", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "NF", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "NG", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "NI", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "NL", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "NO", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "NP", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "NR", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "NU", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "NZ", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "OM", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "PA", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "PE", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "PF", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "PG", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "PH", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "PK", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "PL", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "PM", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "PN", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "PR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "PS", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "PT", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "PW", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "PY", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "QA", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "RE", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "RO", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "RS", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "RU", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "RW", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SA", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "SB", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "SC", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "SD", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SE", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SG", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "SH", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SI", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SJ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SK", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SL", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SM", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SN", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "SO", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "SS", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "ST", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SV", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "SX", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "SY", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "SZ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "TC", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "TD", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "TF", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "TG", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "TH", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "TJ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "TK", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "TL", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "TM", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "TN", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "TO", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "TR", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "TT", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "TV", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "TW", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "TZ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "UA", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "UG", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "UM", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "US", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = true } },
                { "UY", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "UZ", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "VA", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "VC", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "VE", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "VG", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "VI", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "VN", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "VU", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "WF", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "WS", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "XK", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "XX", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "XZ", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "YE", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "YT", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "ZA", new CountrySetting() { ZipBeforeCity = false, IncludeStateCode = false } },
                { "ZM", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
                { "ZW", new CountrySetting() { ZipBeforeCity = true, IncludeStateCode = false } },
            };

        /// <summary>
        /// The shared filter for every line that goes into the result. It skips null, empty and
        /// whitespace-only values, and adds any other value unchanged without trimming, so " Main
        /// St " keeps its spaces.
        /// </summary>
        private void AddIfNotEmpty(List<string> list, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                list.Add(value);
            }
        }

        /// <summary>
        /// Returns value with one space in front, or an empty string when test is blank. The check
        /// and the output use separate parameters, but every call in this file passes the same
        /// string for both. So a blank part produces nothing, and a present part produces a space
        /// followed by the part.
        /// </summary>
        private string AddLeadingSpaceIfNotEmpty(string test, string value)
        {
            // Whitespace-only counts as blank here, so a PostalCode of "  " adds nothing rather
            // than extra spaces.
            if (string.IsNullOrWhiteSpace(test))
                return string.Empty;

            // The null guard on value matters only when a non-blank test comes with a null value;
            // the result is then a lone space.
            return " " + (value ?? string.Empty);
        }

        /// <summary>
        /// The counterpart of the leading-space helper, used by the postal-code-first layouts.
        /// "10115" becomes "10115 ", while a null or whitespace value gives an empty string, so the
        /// town line does not start with a space.
        /// </summary>
        private string AddTrailingSpaceIfNotEmpty(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return string.Empty;

            return (value ?? string.Empty) + " ";
        }
    }
}
