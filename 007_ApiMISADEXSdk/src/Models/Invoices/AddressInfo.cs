/*
 * Models a postal address that Newtonsoft.Json maps to and from camelCase JSON keys, and builds
 * from it a list of address lines ready to print. The settable properties hold the raw parts. The
 * read-only FormattedAddress property calls GetFormattedAddress on every read, so the printed
 * lines always follow the current property values and nothing is cached. GetFormattedAddress looks
 * up CountryCode in a static table of two-letter codes to decide whether the postal code goes
 * before or after the town and whether the subdivision code is shown, then joins the city line
 * with small spacing helpers. Blank parts are dropped, so the result holds zero to five lines in a
 * fixed order: the three street lines, the city line, then the country name.
 */
using Newtonsoft.Json;

using System.Collections.Generic;

namespace Api.MISADEX.Sdk.Models.Invoices
    {
    /// <summary>
    /// A plain data holder: every settable property is an independent string with no validation,
    /// and any of them may be null or blank. The only behaviour is the derived FormattedAddress,
    /// which reads the three address lines, TownName, PostalCode, CountrySubEntityCode, CountryCode
    /// and CountryName; TownCode and CountrySubEntityName travel through JSON but do not change the
    /// formatted lines.
    /// </summary>
    public class AddressInfo
        {
        /// <summary>
        /// Town or city name. It starts the city line unless the country's setting puts the postal
        /// code first. When it is blank in the default layout, the postal code is left out as well,
        /// because that branch tests the town before it prints the code.
        /// </summary>
        [JsonProperty("townName")]
        public string TownName { get; set; }

        [JsonProperty("townCode")]
        public string TownCode { get; set; }

        /// <summary>
        /// Printed unchanged as the last formatted line when it is not blank; the layout is chosen
        /// by CountryCode, not by this name, so the two can disagree without any effect on the
        /// layout.
        /// </summary>
        [JsonProperty("countryName")]
        public string CountryName { get; set; }

        /// <summary>
        /// Key into CountrySettings. The match is exact and case-sensitive, so a value like "us" or
        /// " US" misses the table and falls back to the default town-then-postal-code layout with
        /// no subdivision code.
        /// </summary>
        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("countrySubEntityName")]
        public string CountrySubEntityName { get; set; }

        /// <summary>
        /// Printed only for countries whose setting has IncludeStateCode; every other layout
        /// ignores it even when it is filled in.
        /// </summary>
        [JsonProperty("countrySubEntityCode")]
        public string CountrySubEntityCode { get; set; }

        [JsonProperty("addressLine1")]
        public string AddressLine1 { get; set; }

        [JsonProperty("addressLine2")]
        public string AddressLine2 { get; set; }

        [JsonProperty("addressLine3")]
        public string AddressLine3 { get; set; }

        /// <summary>
        /// Serialized like the other properties, but it has no setter and no backing field, so the
        /// JSON value is whatever the current parts produce at the moment of serialization.
        /// </summary>
        [JsonProperty("formattedAddress")]
        public string[] FormattedAddress
            {
            get
                {
                // Rebuilds the list on each access and allocates a new array every time. Callers
                // that read it repeatedly get equal but separate arrays, and edits to a returned
                // array never flow back into the object.
                return GetFormattedAddress();
                }
            }

        /// <summary>
        /// Its position depends on the country setting: after the town, before the town, or after
        /// the subdivision code. In the default layout it is dropped when TownName is blank.
        /// </summary>
        [JsonProperty("postalCode")]
        public string PostalCode { get; set; }

        /// <summary>
        /// Builds the lines in three stages: collect the street lines, compose one city line whose
        /// shape depends on the two flags of the country's setting, then append the country name.
        /// Worked example for CountryCode "US", AddressLine1 "1 Main St", TownName "Springfield",
        /// CountrySubEntityCode "IL", PostalCode "62704" and CountryName "United States": the
        /// result is ["1 Main St", "Springfield, IL 62704", "United States"].
        /// </summary>
        private string[] GetFormattedAddress()
            {
            // A List is used because the number of lines that survive is known only after the
            // blank checks; it becomes an array at the end.
            var addressLines = new List<string>();
            // The order of these three calls is the printed order. Blanks are skipped rather than
            // kept as empty entries, so positions in the result do not line up with AddressLine1
            // to AddressLine3.
            this.AddIfNotEmpty(addressLines, this.AddressLine1);
            this.AddIfNotEmpty(addressLines, this.AddressLine2);
            this.AddIfNotEmpty(addressLines, this.AddressLine3);

            // The null-coalescing guard is needed because Dictionary.TryGetValue throws
            // ArgumentNullException for a null key. An empty string, a lowercase code or any code
            // not in the table takes the fallback, which behaves like an entry with both flags
            // false (town, space, postal code).
            if (!AddressInfo.CountrySettings.TryGetValue(this.CountryCode ?? "", out var countrySetting))
                countrySetting = new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false };

            // Starts empty so that a blank result can be filtered out below. The four branches
            // cover the four combinations of the two flags, so exactly one of them assigns the
            // line.
            string cityLine = string.Empty;
            // Flags false and false give town then postal code: "Lima" and "15001" make "Lima
            // 15001". The helper tests TownName but returns PostalCode, so a blank town yields an
            // empty line and the postal code is not printed at all. A null TownName concatenates
            // as an empty string.
            if (!countrySetting.ZipBeforeCity && !countrySetting.IncludeStateCode)
                cityLine = this.TownName + this.AddLeadingSpaceIfNotEmpty(this.TownName, this.PostalCode);
            else if (!countrySetting.ZipBeforeCity && countrySetting.IncludeStateCode)
                {
                // Flags false and true: the town leads, and the subdivision code and postal code
                // follow a comma, each with its own leading space.
                cityLine = this.TownName;
                // The comma is added only if the postal code or the subdivision code is non-empty,
                // so a town with neither stays bare. Traces: "Springfield" with "IL" and "62704"
                // gives "Springfield, IL 62704"; with only "62704" it gives "Springfield, 62704";
                // with only "IL" it gives "Springfield, IL". Here each helper call passes the same
                // value as test and as result, unlike the first branch.
                if (!string.IsNullOrEmpty(this.PostalCode) || !string.IsNullOrEmpty(this.CountrySubEntityCode))
                    cityLine += "," + this.AddLeadingSpaceIfNotEmpty(this.CountrySubEntityCode, this.CountrySubEntityCode) + this.AddLeadingSpaceIfNotEmpty(this.PostalCode, this.PostalCode);
                }
            else if (countrySetting.ZipBeforeCity && !countrySetting.IncludeStateCode)
                cityLine = this.AddTrailingSpaceIfNotEmpty(this.PostalCode) + this.TownName;
            else if (countrySetting.ZipBeforeCity && countrySetting.IncludeStateCode)
                {
                // Flags true and true start like the true-and-false branch just above: postal
                // code, one space, then town, so "20121" and "Milano" give "20121 Milano". When
                // PostalCode is blank the trailing-space helper returns empty and the town stands
                // alone. A blank town with a postal code leaves the code plus a trailing space,
                // which is not whitespace-only and is kept.
                cityLine = this.AddTrailingSpaceIfNotEmpty(this.PostalCode) + this.TownName;
                // The subdivision code follows after a comma and a space only when it is
                // non-empty, so "20121 Milano" with "MI" becomes "20121 Milano, MI". Unlike the
                // false-and-true branch, the comma here never appears without the code.
                if (!string.IsNullOrEmpty(this.CountrySubEntityCode))
                    cityLine += ", " + this.CountrySubEntityCode;
                }

            // A city line that came out null, empty or all spaces is dropped here; this is what
            // removes it for addresses with no town and no postal code.
            this.AddIfNotEmpty(addressLines, cityLine);
            // The country name is always the final line when present; no branch puts the country
            // code itself into the output.
            this.AddIfNotEmpty(addressLines, this.CountryName);

            // Returns a fresh array; an address with every part blank yields an empty array, not
            // null.
            return addressLines.ToArray();
            }

        /// <summary>
        /// Shared filter for every line: null, empty and whitespace-only values are skipped, while
        /// non-blank values are kept exactly as given, surrounding spaces included.
        /// </summary>
        private void AddIfNotEmpty(List<string> list, string value)
            {
            // IsNullOrWhiteSpace rather than IsNullOrEmpty keeps out a line made only of spaces.
            // For example, a TownName of "  " in the default layout produces a city line of two
            // spaces, which is dropped here.
            if (!string.IsNullOrWhiteSpace(value))
                list.Add(value);
            }

        /// <summary>
        /// Returns a space plus value, but only when test is non-blank; value itself is not
        /// checked. Callers use test to let one field's presence control whether another field is
        /// printed, as the first branch does with the town and the postal code.
        /// </summary>
        private string AddLeadingSpaceIfNotEmpty(string test, string value)
            {
            // A test made only of spaces counts as missing, so in the default layout a whitespace
            // town also suppresses the postal code.
            if (string.IsNullOrWhiteSpace(test)) return string.Empty;
            // With value "62704" this returns " 62704"; a null value returns a lone space.
            return " " + (value ?? string.Empty);
            }

        /// <summary>
        /// Puts a postal code that precedes the town apart from it by one space, without leaving a
        /// stray leading space when the code is missing.
        /// </summary>
        private string AddTrailingSpaceIfNotEmpty(string value)
            {
            // Whitespace-only codes count as absent, so they never produce a blank before the
            // town.
            if (string.IsNullOrWhiteSpace(value)) return string.Empty;
            // At this point value is known to be non-blank: "75001" becomes "75001 ", so the town
            // can be appended directly.
            return (value ?? string.Empty) + " ";
            }

        /// <summary>
        /// Static and read-only, so the table is built once for the type and shared by every
        /// instance, and nothing changes it afterwards. Keys are matched with the default
        /// case-sensitive string comparer. The two flags pick the branch in GetFormattedAddress:
        /// AU, CA, CL and US take the town-first shape with the subdivision code, IT takes the
        /// postal-code-first shape with it, FR and DE put the postal code first, and GB and JP put
        /// the town first. The initializer adds entries with Add, so a duplicate key would throw
        /// when the type is first used.
        /// </summary>
        private static readonly Dictionary<string, CountrySetting> CountrySettings = new Dictionary<string, CountrySetting>
            {
                        { "AD", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Andorra
                        { "AE", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // United Arab Emirates
                        { "AF", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Afghanistan
                        { "AG", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Antigua and Barbuda
                        { "AI", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Anguilla
                        { "AL", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Albania
                        { "AM", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Armenia
                        { "AN", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Netherlands Antilles
                        { "AO", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Angola
                        { "AQ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Antarctica
                        { "AR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Argentina
                        { "AS", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // American Samoa
                        { "AT", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Austria
                        { "AU", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = true } }, // Australia (VIC 6561 [no space])
                        { "AW", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Aruba
                        { "AZ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Azerbaijan
                        { "BA", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Bosnia and Herzegovina
                        { "BB", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Barbados
                        { "BD", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Bangladesh
                        { "BE", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Belgium
                        { "BF", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Burkina Faso
                        { "BG", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Bulgaria
                        { "BH", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Bahrain
                        { "BI", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Burundi
                        { "BJ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Benin
                        { "BM", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Bermuda
                        { "BN", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Brunei Darussalam
                        { "BO", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Bolivia
                        { "BQ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Bonaire
                        { "BR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Brazil
                        { "BS", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Bahamas
                        { "BT", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Bhutan
                        { "BW", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Botswana
                        { "BY", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Belarus
                        { "BZ", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Belize
                        { "CA", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = true } }, // Canada
                        { "CC", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Cocos (Keeling) Islands
                        { "CD", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Congo (DRC)
                        { "CF", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Central African Republic
                        { "CG", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Congo (Brazzaville)
                        { "CH", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Switzerland
                        { "CI", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Cote d`Ivoire (Ivory Coast)
                        { "CK", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Cook Islands
                        { "CL", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = true } }, // Chile
                        { "CM", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Cameroon
                        { "CN", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // China
                        { "CO", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Colombia
                        { "CR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Costa Rica
                        { "CU", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Cuba
                        { "CV", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Cape Verde
                        { "CW", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Curaçao
                        { "CX", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Christmas Island
                        { "CY", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Cyprus
                        { "CZ", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Czech Republic
                        { "DE", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Germany
                        { "DJ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Djibouti
                        { "DK", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Denmark
                        { "DM", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Dominica
                        { "DO", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Dominican Republic
                        { "DZ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Algeria
                        { "EC", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Ecuador
                        { "EE", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Estonia
                        { "EG", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Egypt
                        { "EH", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Western Sahara
                        { "EL", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Greece
                        { "ER", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Eritrea
                        { "ES", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Spain
                        { "ET", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Ethiopia
                        { "FI", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Finland
                        { "FJ", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Fiji Islands, (Suva, Fiji Islands)
                        { "FK", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Falkland Islands (Malvinas) (Stanley, FIQQ 1ZZ, Falkland Islands / Malvinas)
                        { "FM", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Micronesia, Federated States of
                        { "FO", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Faroe Islands
                        { "FR", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // France
                        { "GA", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Gabon
                        { "GB", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // United Kingdom
                        { "GD", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Grenada
                        { "GE", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Georgia
                        { "GF", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // French Guiana
                        { "GG", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Guernsey
                        { "GH", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Ghana
                        { "GI", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Gibraltar
                        { "GL", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Greenland
                        { "GM", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Gambia
                        { "GN", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Guinea
                        { "GP", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Guadeloupe
                        { "GQ", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Equatorial Guinea
                        { "GR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Greece
                        { "GS", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // South Georgia and the South Sandwich Islands (Grytviken, South Georgia and the South Sandwich Islands, SIQQ 1ZZ)
                        { "GT", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Guatemala
                        { "GU", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Guam
                        { "GW", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Guinea-Bissau
                        { "GY", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Guyana
                        { "HK", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Hong Kong
                        { "HM", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Heard Island and Mcdonald Islands
                        { "HN", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Honduras
                        { "HR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Croatia (Hrvatska)
                        { "HT", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Haiti
                        { "HU", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Hungary
                        { "ID", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Indonesia (Jakarta 12345 [no space of course])
                        { "IE", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Ireland (Dublin 2 - literally a space and the number 2)
                        { "IL", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Israel (Tel Aviv 12345 [no space of course])
                        { "IM", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Isle of Man
                        { "IN", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // India (Panjim 403 001 - of course 3 digits space 3 digits)
                        { "IO", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // British Indian Ocean Territory (Diego Garcia, British Indian Ocean Territory, BBND 1ZZ)
                        { "IQ", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Iraq
                        { "IR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Iran (Islamic Republic of)
                        { "IS", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Iceland
                        { "IT", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = true } }, // Italy (MI 12345 [single space of course])
                        { "JE", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Jersey
                        { "JM", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Jamaica
                        { "JO", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Jordan
                        { "JP", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Japan
                        { "KE", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Kenya (100: no area codes: apparently you need to use "Nairobi 00100" to send to Kenya), (Nairobi, Kenya)
                        { "KG", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Kyrgyzstan
                        { "KH", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Cambodia
                        { "KI", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Kiribati
                        { "KM", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Comoros (Moroni, Comoros)
                        { "KN", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Saint Kitts and Nevis (Basseterre, Saint Kitts, and Nevis)
                        { "KP", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Korea (Democratic People's Republic of)
                        { "KR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Korea (Republic of)
                        { "KW", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Kuwait
                        { "KY", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Cayman Islands
                        { "KZ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Kazakhstan
                        { "LA", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Lao People's Democratic Republic
                        { "LB", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Lebanon
                        { "LC", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Saint Lucia (Castries, Saint Lucia)
                        { "LI", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Liechtenstein (Schaan 9492 [no space of course])
                        { "LK", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Sri Lanka
                        { "LR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Liberia (Monrovia, Liberia)
                        { "LS", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Lesotho
                        { "LT", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Lithuania
                        { "LU", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Luxembourg
                        { "LV", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Latvia
                        { "LY", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Libya
                        { "MA", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Morocco (Agadir DEMO 80000 [no space of course])
                        { "MC", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Monaco
                        { "MD", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Moldova
                        { "ME", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Montenegro (Podgorica, Montenegro)
                        { "MG", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Madagascar
                        { "MH", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Marshall Islands
                        { "MK", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Macedonia, The Former Yugoslav Republic of
                        { "ML", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Mali
                        { "MM", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Myanmar
                        { "MN", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Mongolia
                        { "MO", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Macao
                        { "MP", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Northern Mariana Islands
                        { "MQ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Martinique
                        { "MR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Mauritania
                        { "MS", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Montserrat (Plymouth, Montserrat)
                        { "MT", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Malta (LIJA 12345 VAL 1234 [one space])
                        { "MU", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Mauritius
                        { "MV", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Maldives
                        { "MW", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Malawi
                        { "MX", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Mexico
                        { "MY", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Malaysia
                        { "MZ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Mozambique
                        { "NA", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Namibia
                        { "NC", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // New Caledonia
                        { "NE", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Niger
                        { "NF", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Norfolk Island
                        { "NG", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Nigeria
                        { "NI", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Nicaragua
                        { "NL", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Netherlands (single space between the city and the post code)
                        { "NO", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Norway
                        { "NP", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Nepal
                        { "NR", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Nauru
                        { "NU", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Niue
                        { "NZ", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // New Zealand
                        { "OM", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Oman
                        { "PA", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Panama
                        { "PE", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Peru
                        { "PF", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // French Polynesia
                        { "PG", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Papua New Guinea
                        { "PH", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Philippines (Caloocan 1234 [no space of course])
                        { "PK", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Pakistan
                        { "PL", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Poland
                        { "PM", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Saint Pierre and Miquelon
                        { "PN", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Pitcairn (Adamstown, Pitcairn Islands, PCRN 1ZZ)
                        { "PR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Puerto Rico
                        { "PS", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Palestinian Territory, Occupied
                        { "PT", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Portugal
                        { "PW", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Palau
                        { "PY", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Paraguay
                        { "QA", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Qatar (Doha, Qatar)
                        { "RE", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Reunion (explicitly without a comma at the end)
                        { "RO", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Romania
                        { "RS", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Serbia (Beograd 11080 [no space of course]
                        { "RU", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Russian Federation
                        { "RW", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Rwanda (Kigali, Rwanda)
                        { "SA", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Saudi Arabia
                        { "SB", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Solomon Islands (no postal code. Honiara, Solomon Islands)
                        { "SC", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Seychelles (Victoria, Seychelles)
                        { "SD", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Sudan
                        { "SE", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Sweden (H 1234 [single space of course])
                        { "SG", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Singapore (Singapore 234567 [literally the word "Singapore", a space and then a six digit number - not just 6 digits])
                        { "SH", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Saint Helena (literally: "Jamestown" space STHL then one space and then "1ZZ".)
                        { "SI", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Slovenia
                        { "SJ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Svalbard and Jan Mayen
                        { "SK", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Slovakia
                        { "SL", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Sierra Leone
                        { "SM", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // San Marino (47891 Falciano [no space of course])
                        { "SN", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Senegal
                        { "SO", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Somalia
                        { "SR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Suriname
                        { "SS", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // South Sudan
                        { "ST", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Sao Tome and Principe
                        { "SV", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // El Salvador
                        { "SX", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Sint Maarten (Dutch part) (Philipsburg, Sint Maarten)
                        { "SY", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Syrian Arab Republic
                        { "SZ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Swaziland
                        { "TC", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Turks and Caicos Islands (Cockburn Town, Turks and Caicos Islands)
                        { "TD", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Chad (N'Djamena, Chad)
                        { "TF", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // French Southern Territories (Port-aux-Français, French Southern Territories, 9ZZ 1ZZ)
                        { "TG", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Togo
                        { "TH", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Thailand
                        { "TJ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Tajikistan
                        { "TK", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Tokelau
                        { "TL", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Timor-Leste
                        { "TM", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Turkmenistan
                        { "TN", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Tunisia (Kairouan 3456 [no space of course])
                        { "TO", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Tonga
                        { "TR", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Turkey
                        { "TT", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Trinidad and Tobago
                        { "TV", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Tuvalu
                        { "TW", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Taiwan (Taipei 123 [no space of course])
                        { "TZ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Tanzania
                        { "UA", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Ukraine (01001 [no space of course])
                        { "UG", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Uganda
                        { "UM", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // United States (US) Minor Outlying Islands
                        { "US", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = true } }, // United States
                        { "UY", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Uruguay
                        { "UZ", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Uzbekistan
                        { "VA", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Holy See (Vatican City State)
                        { "VC", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Saint Vincent and the Grenadines (Kingstown, Saint Vincent and the Grenadines)
                        { "VE", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Venezuela
                        { "VG", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Virgin Islands (British)
                        { "VI", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Virgin Islands (US)
                        { "VN", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Vietnam
                        { "VU", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Vanuatu (Port Vila, Vanuatu)
                        { "WF", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Wallis and Futuna (Mata'Utu, Wallis and Futuna, 986 96 [with a space between the 6 and the other 2])
                        { "WS", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Samoa
                        { "XK", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Kosovo
                        { "XX", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // French Departments
                        { "XZ", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // TAAF Paris
                        { "YE", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // Yemen (Sanaa, Yemen)
                        { "YT", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Mayotte
                        { "ZA", new CountrySetting { ZipBeforeCity = false, IncludeStateCode = false } }, // South Africa
                        { "ZM", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }, // Zambia
                        { "ZW", new CountrySetting { ZipBeforeCity = true, IncludeStateCode = false } }  // Zimbabwe
                        };

        /// <summary>
        /// Two layout flags per country. ZipBeforeCity puts the postal code before the town, and
        /// IncludeStateCode adds CountrySubEntityCode to the city line. The class is private to
        /// AddressInfo, so instances exist only in the table and in the fallback made for each call
        /// that misses it.
        /// </summary>
        private class CountrySetting
            {
            /// <summary>
            /// True puts PostalCode first, followed by a space and the town; false puts it after
            /// the town.
            /// </summary>
            public bool ZipBeforeCity;
            /// <summary>
            /// True adds the subdivision code: after a comma and ahead of the postal code when the
            /// town leads, or after the town behind a comma when the postal code leads.
            /// </summary>
            public bool IncludeStateCode;
            }
        }
    }
