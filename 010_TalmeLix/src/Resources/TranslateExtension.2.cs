using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.Resources
{
    /// <summary>
    /// Retrieve values from the ResourceManager.
    /// 
    /// This class follows Conventions found here
    /// https://msdn.microsoft.com/en-us/library/windows/apps/windows.applicationmodel.resources.core.resourcecandidate.qualifiervalues(v=vs.110).aspx
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// The resource manager.
        /// 
        /// The BaseName is the full name of the AppResources type.
        /// </summary>
        /// <value>The resource manager.</value>
        private static readonly Lazy<ResourceManager> _Manager = new Lazy<ResourceManager>(() =>
        new ResourceManager(typeof(AppResources).FullName, typeof(AppResources).GetTypeInfo().Assembly));

        /// <summary>
        /// Initializes a new instance of the <see cref="TalmeLix.Resources.TranslateExtension"/> class.
        /// </summary>
        public TranslateExtension() { }

        /// <summary>
        /// Gets or sets the value of the key.
        /// </summary>
        /// <value>The key value.</value>
        public string Text { get; set; }
        /// <summary>
        /// "U" upper-cases and "L" lower-cases the result, in either letter case. Any other value
        /// leaves the text as it is.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Provides the value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="serviceProvider">Service provider.</param>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null key gives an empty string before any lookup is made.
            if ((Text == null))
                return string.Empty;

            // The culture comes from CultureService, not the thread's UI culture, so lookups
            // follow the language chosen in the app.
            CultureInfo culture = CultureService.Instance.CurrentCulture;
            var value = _Manager.Value.GetString(Text, culture);

            if (value == null)
            {
                // A missing resource shows its key on screen rather than a blank, which makes an
                // untranslated entry visible.
                value = Text; // Falls back to the key itself
            }

            // Format the output
            if (!string.IsNullOrEmpty(Format))
            {
                if (Format.ToUpper(culture) == "U")
                {
                    return value.ToUpper(culture);
                }
                if (Format.ToUpper(culture) == "L")
                {
                    return value.ToLower(culture);
                }
            }
            return value;
        }
    }
}
