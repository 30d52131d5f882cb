/*
 * Chooses the app's language and region, saves both to Settings, and pushes the result into the
 * .NET culture globals and the resource classes. The constructor picks a language (saved setting,
 * then installed UI culture, then en-GB) and a region (saved setting, then installed UI culture,
 * then en-GB). Every public setter funnels into the private SetLanguageAndRegion(CultureInfo,
 * CultureInfo). That method merges the region's date and number formats into a writable copy of
 * the language culture, then sets CurrentCulture, which saves and applies it, before
 * CurrentRegion, which saves it and derives the measurement units. Display-name lookups try
 * resource strings first and fall back to CultureInfo names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using TalmeLix.Resources;
using Xamarin.Forms.Internals;
using static TalmeLix.Constants;
using static TalmeLix.Extensions;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class CultureService
    {
        public enum CultureChangeType
        {
            Language,
            Region
        }

        CultureService()
        {
            // Starts as null; each later step runs only if the steps before it left it null.
            var language = default(CultureInfo);
            // use current language if set
            var currentLanguage = Settings.CurrentLanguage;
            // The saved value is matched as a whole string against Constants.SupportedLanguages,
            // while the installed-culture check below matches only the two-letter code.
            if (!string.IsNullOrEmpty(currentLanguage) && Constants.SupportedLanguages.Contains(currentLanguage))
                language = new CultureInfo(currentLanguage);

            // select language from installed UI culture (does not use default language)
            if (language is null)
            {
                // When the OS culture's two-letter code is supported, the whole installed culture
                // is taken, including its own region part.
                var installedLanguage = CultureInfo.InstalledUICulture;
                if (installedLanguage != null && Constants.SupportedLanguages.Contains(installedLanguage.TwoLetterISOLanguageName))
                    language = installedLanguage;
            }

            // fallback to default
            if (language is null)
                language = new CultureInfo("en-GB");

            // set region info
            var region = DefaultCulture;
            // A saved region wins over the installed UI culture. Both are matched by full name,
            // such as "en-GB", and DefaultCulture is used when neither matches.
            if (Constants.SupportedRegions.Contains(Settings.CurrentRegion))
                region = CultureInfo.GetCultureInfo(Settings.CurrentRegion);
            else if (Constants.SupportedRegions.Contains(CultureInfo.InstalledUICulture.Name))
                region = CultureInfo.InstalledUICulture;

            // set language and region info
            SetLanguageAndRegion(language, region);
        }

        public static CultureService Instance
        {
            get
            {
                if (_Instance == null)
                {
                    // new CultureService() runs before the exchange, so if two threads race, the
                    // constructor that loses still writes Settings and applies its culture before
                    // its instance is dropped.
                    Interlocked.CompareExchange(ref _Instance, new CultureService(), null);
                }

                return _Instance;
            }
        }

        static CultureService _Instance;

        public IEnumerable<CultureInfo> SupportedLanguages
        {
            get => _SupportedLanguages.Value;
        }

        /// <summary>
        /// The Lazy holds an unevaluated query, so each enumeration of SupportedLanguages runs the
        /// Select again.
        /// </summary>
        readonly Lazy<IEnumerable<CultureInfo>> _SupportedLanguages = new Lazy<IEnumerable<CultureInfo>>(() =>
        {
            return Constants.SupportedLanguages.Select(l => CultureInfo.GetCultureInfo(l));
        });

        public IEnumerable<CultureInfo> SupportedRegions
            => _SupportedRegions.Value;

        /// <summary>
        /// Also deferred: each enumeration scans CultureInfo.GetCultures again and keeps the names
        /// listed in Constants.SupportedRegions.
        /// </summary>
        readonly Lazy<IEnumerable<CultureInfo>> _SupportedRegions = new Lazy<IEnumerable<CultureInfo>>(() =>
        {
            return GetSupportedRegions();
        });

        public CultureInfo CurrentCulture
        {
            get => _CurrentCulture;
            // Stores the culture, saves its full Name, then applies it globally. The setter is
            // private, so only SetLanguageAndRegion reaches it.
            private set
            {
                _CurrentCulture = value;
                Settings.CurrentLanguage = value.Name;
                ApplyCulture(value);
            }
        }

        CultureInfo _CurrentCulture;

        /// <summary>
        /// Maps the current culture back to the supported entry with the same two-letter code; it
        /// is null when no supported language shares that code.
        /// </summary>
        public CultureInfo CurrentLanguage =>
            SupportedLanguages.FirstOrDefault(l => string.Equals(l.TwoLetterISOLanguageName, CurrentCulture.TwoLetterISOLanguageName, StringComparison.Ordinal));

        public CultureInfo CurrentRegion
        {
            get => _CurrentRegion;
            private set
            {
                // A null value or an unchanged name is a no-op, so the settings and units are left
                // untouched.
                if (value is null || value.Name.Equals(_CurrentRegion?.Name))
                    return;

                _CurrentRegion = value;
                Settings.CurrentRegion = _CurrentRegion.Name;

                var region = new RegionInfo(value.Name);
                // GB is checked before IsMetric, so it always gets ImperialUK. Other regions get
                // Metric or Imperial from IsMetric.
                if (string.Equals(region.Name, "GB", StringComparison.Ordinal))
                {
                    CurrentUnits = Api.MISADEX.Sdk.Models.Shipments.Units.ImperialUK;
                }
                else
                {
                    // For example, "de-DE" is metric and gives Metric, while "en-US" is not metric
                    // and gives Imperial.
                    if (region.IsMetric)
                        CurrentUnits = Api.MISADEX.Sdk.Models.Shipments.Units.Metric;
                    else
                        CurrentUnits = Api.MISADEX.Sdk.Models.Shipments.Units.Imperial;
                }
            }
        }

        /// <summary>
        /// Set only by the CurrentRegion setter; it keeps its default value until a region is first
        /// assigned.
        /// </summary>
        public Api.MISADEX.Sdk.Models.Shipments.Units CurrentUnits { get; private set; }

        CultureInfo _CurrentRegion;

        /// <summary>
        /// Looked up on each read. GetCultureInfo returns a read-only culture, which is why
        /// SetLanguageAndRegion copies read-only languages before changing them.
        /// </summary>
        CultureInfo DefaultCulture
            => CultureInfo.GetCultureInfo("en-GB");
       
        /// <summary>
        /// Compares against the full Name of the matched supported language entry, not its
        /// two-letter code.
        /// </summary>
        public bool IsLanguageAndRegion(string language, string region)
            => string.Equals(language, CurrentLanguage.Name, StringComparison.Ordinal) && string.Equals(region, CurrentRegion.Name, StringComparison.Ordinal);

        /// <summary>
        /// Empty arguments keep the current values. The language is matched on its two-letter code,
        /// such as "fr", and the region on its full name, such as "fr-FR". Anything unmatched falls
        /// back to en-GB, and the success flag from the overload is discarded.
        /// </summary>
        public void SetLanguageAndRegion(string language, string region)
        {
            if (string.IsNullOrEmpty(language))
                language = CurrentLanguage.Name;
            if (string.IsNullOrEmpty(region))
                region = CurrentRegion.Name;

            var cultureLanguage = SupportedLanguages.FirstOrDefault(sl => string.Equals(sl.TwoLetterISOLanguageName, language, StringComparison.Ordinal)) ?? DefaultCulture;
            var cultureRegion = SupportedRegions.FirstOrDefault(sr => string.Equals(sr.Name, region, StringComparison.Ordinal)) ?? DefaultCulture;

            SetLanguageAndRegion(cultureLanguage, cultureRegion);
        }

        public bool SetLanguage(CultureInfo culture)
        {
            if (culture is null)
                throw new ArgumentNullException(nameof(culture));

            // Passing fr-CA, for example, picks the supported entry with code "fr" and keeps the
            // current region.
            var language = SupportedLanguages.FirstOrDefault(sl => string.Equals(sl.TwoLetterISOLanguageName, culture.TwoLetterISOLanguageName, StringComparison.Ordinal)) ?? DefaultCulture;
            return SetLanguageAndRegion(language, CurrentRegion);
        }

        public bool SetRegion(CultureInfo culture)
        {
            if (culture is null)
                throw new ArgumentNullException(nameof(culture));

            // The region must match by full name; otherwise the region falls back to en-GB.
            var region = SupportedRegions.FirstOrDefault(sr => string.Equals(sr.Name, culture.Name, StringComparison.Ordinal)) ?? DefaultCulture;
            return SetLanguageAndRegion(CurrentLanguage, region);
        }
       
        public string GetLanguageLocalName(CultureInfo language = null)
        {
            if (language is null)
                language = CurrentCulture;

            // A key such as label_language_fr is read in the current culture, so language names
            // appear translated into the UI language.
            var localName = AppResources.ResourceManager.GetString($"label_language_{language.TwoLetterISOLanguageName}", CurrentCulture);

            if (!string.IsNullOrEmpty(localName))
                return localName;

            // Fallback: the English name of the neutral culture for that code.
            return CultureInfo.GetCultureInfo(language.TwoLetterISOLanguageName).EnglishName;
        }

        public string GetLanguageNativeName(CultureInfo language = null)
        {
            if (language is null)
                language = CurrentCulture;

            // Uses the neutral culture's own-language name; the first letter is raised because
            // some native names start in lowercase.
            var nativeName = CultureInfo.GetCultureInfo(language.TwoLetterISOLanguageName).NativeName;

            return nativeName?.ToUpperFirstCharacter();
        }

        public string GetRegionEnglishName(CultureInfo region = null)
        {
            if (region is null)
                region = CurrentRegion;

            // "en-GB" becomes the key region_english_en_GB. The text comes from invariant
            // resources, so it is the same whatever the UI language.
            var englishName = InvariantResources.ResourceManager.GetString($"region_english_{region.Name.Replace('-', '_')}");

            if (!string.IsNullOrEmpty(englishName))
                return englishName;

            return region.EnglishName;
        }

        public string GetRegionNativeName(CultureInfo region = null)
        {
            if (region is null)
                region = CurrentRegion;

            var nativeName = InvariantResources.ResourceManager.GetString($"region_native_{region.Name.Replace('-', '_')}");

            if (!string.IsNullOrEmpty(nativeName))
                return nativeName;

            // Fallback: the framework's native region name with its first letter raised.
            return region.NativeName.ToUpperFirstCharacter();
        }

        bool SetLanguageAndRegion(CultureInfo language, CultureInfo region)
        {
            // A read-only culture, such as one from GetCultureInfo, rejects new formats, so a
            // writable copy with the same name is made.
            if (language.IsReadOnly)
                language = new CultureInfo(language.Name);

            try
            {
                // Only supported regions lend their formats; otherwise the language keeps its own
                // date and number formats.
                if (Constants.SupportedRegions.Contains(region.Name))
                {
                    // The clone keeps the shortened MonthDayPattern from changing the region
                    // culture's own DateTimeFormat.
                    var dateTimeFormat = region.DateTimeFormat.Clone() as DateTimeFormatInfo;
                    dateTimeFormat.MonthDayPattern = GetMonthDayPattern(region);
                    language.DateTimeFormat = dateTimeFormat;
                    language.NumberFormat = region.NumberFormat;
                }

                // The culture is applied before the region. If either step throws, anything
                // already assigned stays in effect, the exception is reported, and the method
                // returns false.
                CurrentCulture = language;
                CurrentRegion = region;
                return true;
            }
            catch (Exception ex)
            {
                AnalyticsService.Instance?.TrackException(ex, new Dictionary<string, string>() { { "language", language?.Name }, { "region", region?.Name } });
            }

            return false;
        }

        static string GetMonthDayPattern(CultureInfo region)
        {
            var language = region.TwoLetterISOLanguageName;

            switch (language)
            {
                // Russian regions show month-day values with the short date pattern.
                case "ru":
                    return region.DateTimeFormat.ShortDatePattern;

                default:
                    // Other regions shorten the full month name: a pattern such as "MMMM d"
                    // becomes "MMM d", which turns "January 5" into "Jan 5".
                    return region.DateTimeFormat.MonthDayPattern.Replace("MMMM", "MMM");
            }
        }

        /// <summary>
        /// Sets the defaults for new threads as well as the current thread, and sets the resource
        /// classes' Culture so that string lookups follow the new culture.
        /// </summary>
        void ApplyCulture(CultureInfo culture)
        {
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.CurrentUICulture = culture;
            CultureInfo.CurrentCulture = culture;
            AppResources.Culture = culture;
            EventsResources.Culture = culture;
        }

        static IEnumerable<CultureInfo> GetSupportedRegions()
            => CultureInfo.GetCultures(CultureTypes.AllCultures).Where(c => Constants.SupportedRegions.Contains(c.Name));
    }
}
