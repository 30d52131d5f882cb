/*
 * Shows a PDF in a WebView by loading the bundled pdf.js viewer page from the app assets and
 * passing the document path as its file query parameter.
 */
using Android.Content;
using TalmeLix.Droid.Renderers;
using System;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(TalmeLix.Controls.PdfView), typeof(PdfViewRenderer))]
namespace TalmeLix.Droid.Renderers
{
    public class PdfViewRenderer : WebViewRenderer
    {
        //================================================================================
        // Variables
        //================================================================================
        private bool _IsLoaded;


        //================================================================================
        // Functions
        //================================================================================
        public PdfViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                Control.Settings.AllowFileAccess = true;
                Control.Settings.AllowFileAccessFromFileURLs = true;
                Control.Settings.AllowUniversalAccessFromFileURLs = true;
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // _IsLoaded makes the viewer load only once: after the first non-empty Uri, later
            // property changes are ignored.
            if (Element == null || Control == null || _IsLoaded)
            {
                return;
            }

            var pdf = Element as TalmeLix.Controls.PdfView;
            if (pdf != null && !string.IsNullOrEmpty(pdf.Uri))
            {
                Control.LoadUrl(string.Format("file:///android_asset/pdfjs/web/viewer.html?file={0}", string.Format("file:///{0}", WebUtility.UrlEncode(pdf.Uri))));
                _IsLoaded = true;
            }
        }
    }
}
