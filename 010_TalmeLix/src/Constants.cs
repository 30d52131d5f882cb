using System.Collections.Generic;

namespace TalmeLix
{
    /// <summary>
    /// The languages and regions the app offers.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Two-letter names of the supported languages: those of the supported regions.
        /// </summary>
        public static readonly IEnumerable<string> SupportedLanguages = new[] { "de", "en", "es", "fr", "it", "ja", "ko", "nl", "pt", "ru", "zh" };

        /// <summary>
        /// Culture names of the supported regions: those InvariantResources names.
        /// </summary>
        public static readonly IEnumerable<string> SupportedRegions = new[]
        {
            "de-AT", "de-CH", "de-DE", "de-LI", "de-LU", "en-AU", "en-BZ", "en-CA", "en-GB", "en-HK", "en-IE", "en-IN", "en-JM", "en-MY", "en-NZ", "en-PH", "en-SG", "en-TT", "en-US", "en-ZA", "en-ZW",
            "es-AR", "es-BO", "es-CL", "es-CO", "es-CR", "es-CU", "es-DO", "es-EC", "es-ES", "es-GT", "es-HN", "es-MX", "es-NI", "es-PA", "es-PE", "es-PR", "es-PY", "es-SV", "es-US", "es-UY", "es-VE",
            "fr-BE", "fr-CA", "fr-CD", "fr-CH", "fr-CI", "fr-CM", "fr-FR", "fr-HT", "fr-LU", "fr-MA", "fr-MC", "fr-ML", "fr-RE", "fr-SN", "it-CH", "it-IT", "ja-JP", "ko-KR", "nl-BE", "nl-NL", "pt-BR", "pt-PT",
            "ru-MD", "ru-RU", "zh-CN", "zh-HK", "zh-MO", "zh-SG", "zh-TW"
        };
    }
}
