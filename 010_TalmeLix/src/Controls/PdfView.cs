/*
 * A WebView with an added one-way bindable Uri string, default null; the class only stores the
 * value and does not load it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix.Controls {
    [Preserve(AllMembers = true)]
    public class PdfView : WebView {
        // Property

        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            nameof(Uri), typeof(string), typeof(PdfView), null, BindingMode.OneWay, null);

        public string Uri {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }
    }
}
