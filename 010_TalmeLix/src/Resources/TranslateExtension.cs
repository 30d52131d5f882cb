using System;
using System.Runtime.CompilerServices;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace TalmeLix.Resources
{
    /// <summary>
    /// Translate extension.
    /// </summary>
	[ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension, IMarkupExtension<BindingBase>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
		public string Text { get; set; }
        #endregion

        #region IMarkupExtension implementation

        /// <summary>
        /// Provides the value.
        /// </summary>
        /// <returns>
        /// The value.
        /// </returns>
        /// <param name='serviceProvider'>
        /// Service provider.
        /// </param>
        public Object ProvideValue (IServiceProvider serviceProvider)
        {
            // Returns the string looked up once, when the XAML is loaded; unlike the binding form
            // below, the target keeps this value if the provider's strings change later.
            return Translations.TranslationManager.ResourcesProvider[Text];
		}

        /// <summary>
        /// Provides the value.
        /// </summary>
        /// <returns>
        /// The value.
        /// </returns>
        /// <param name='serviceProvider'>
        /// Service provider.
        /// </param>
        BindingBase IMarkupExtension<BindingBase>.ProvideValue (IServiceProvider serviceProvider)
		{
			// A Text of title_filter_invoices gives the indexer path "[title_filter_invoices]", so
			// the binding reads the same provider lookup but can refresh it.
			var binding = new Binding($"[{Text}]", BindingMode.OneWay, converter: null, converterParameter: null, stringFormat: null, source: Translations.TranslationManager.ResourcesProvider);

			return binding;
		}

        #endregion
	}
}
