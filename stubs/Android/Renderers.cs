// Stand-in for the renderer bases of Xamarin.Forms.Platform.Android (VisualElementRenderer, ViewRenderer, WebViewRenderer, AppCompat TabbedPageRenderer): native views kept as a plain view tree, nothing drawn.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }
        AView View { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement NewElement { get; }
        public TElement OldElement { get; }
    }

    public abstract class VisualElementRenderer<TElement> : AViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }
        public AViewGroup ViewGroup => this;
        VisualElement IVisualElementRenderer.Element => Element;
        AView IVisualElementRenderer.View => this;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null) element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null) Element.PropertyChanged -= OnElementPropertyChanged;
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            RemoveAllViews();
            AddView(control);
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            // Creates a bare WebView. Xamarin.Forms also attaches its web view client, its chrome
            // client and its settings to the control here.
            if (Control == null) SetNativeControl(new global::Android.Webkit.WebView(Context));
            Load();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == WebView.SourceProperty.PropertyName) Load();
        }

        void Load()
        {
            // Only URL sources load in this stub. Xamarin.Forms also loads an HtmlWebViewSource by
            // passing its HTML and base URL to the control, and this stub ignores such sources.
            if (Element.Source is UrlWebViewSource url && !string.IsNullOrEmpty(url.Url)) Control.LoadUrl(url.Url);
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    using global::Android.Support.Design.Internal;
    using global::Android.Support.Design.Widget;

    /// <summary>Tabs at the bottom (ToolbarPlacement.Bottom) are a BottomNavigationView with one item view per page.</summary>
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        BottomNavigationView bottomNavigationView;

        public TabbedPageRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null) ((INotifyCollectionChanged)e.OldElement.Children).CollectionChanged -= OnChildrenChanged;
            if (e.NewElement == null) return;
            ((INotifyCollectionChanged)e.NewElement.Children).CollectionChanged += OnChildrenChanged;
            // Only bottom placement builds anything here. With the default top placement,
            // Xamarin.Forms shows a TabLayout over a ViewPager, and this stub leaves both out.
            if (PlatformConfiguration.AndroidSpecific.TabbedPage.GetToolbarPlacement(e.NewElement) == ToolbarPlacement.Bottom && bottomNavigationView == null)
                AddView(bottomNavigationView = new BottomNavigationView(Context));
            OnChildrenChanged(null, null);
        }

        void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var menu = (AViewGroup)bottomNavigationView?.GetChildAt(0);
            if (menu == null) return;
            menu.RemoveAllViews();
            foreach (var page in Element.Children) menu.AddView(new BottomNavigationItemView(Context));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null) ((INotifyCollectionChanged)Element.Children).CollectionChanged -= OnChildrenChanged;
            base.Dispose(disposing);
        }
    }
}
