// Stand-in for Android.Views, Android.Widget, Android.Webkit and Android.Graphics of Mono.Android: a plain view tree (nothing is drawn), an inflater reading the app's layout files, and bitmaps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; }
        public ViewGroup Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int BackgroundResource { get; private set; }

        public void SetBackgroundResource(int resid) => BackgroundResource = resid;

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child)
        {
            // Android throws an IllegalStateException when the child already has a parent, but
            // this stub adds it anyway and just overwrites Parent.
            children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view)) view.Parent = null;
        }

        public void RemoveAllViews() { foreach (var c in children.ToArray()) RemoveView(c); }

        internal override View FindViewTraversal(int id) =>
            base.FindViewTraversal(id) ?? children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public int BottomMargin { get; set; }
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        /// <summary>Builds the views of the app's layout file Resources/layout/NAME.xml (element names: the widget classes; android:id, android:text).</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var file = context.Resources.GetResourceFile(resource, "layout", ".xml")
                ?? throw new InvalidOperationException($"Resources$NotFoundException: layout 0x{resource:x8}");
            var view = Build(XDocument.Load(file).Root);
            // Android returns root, not the inflated view, when root is given and attachToRoot is
            // true; this stub always returns the inflated view.
            if (root != null && attachToRoot) root.AddView(view);
            return view;
        }

        View Build(XElement element)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            // Only simple class names of this assembly are matched. An unknown element name falls
            // back to a ViewGroup or a plain View, where Android throws an InflateException.
            var type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == element.Name.LocalName && typeof(View).IsAssignableFrom(t));
            var view = (View)Activator.CreateInstance(type ?? (element.HasElements ? typeof(ViewGroup) : typeof(View)), context);
            var id = (string)element.Attribute(android + "id");
            if (id != null) view.Id = context.Resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", context.PackageName);
            if (view is Widget.TextView text) text.Text = (string)element.Attribute(android + "text");
            foreach (var child in element.Elements()) ((ViewGroup)view).AddView(Build(child));
            return view;
        }
    }

    public interface IMenuItem { }

    [Flags]
    public enum GravityFlags { CenterHorizontal = 1 }
}

namespace Android.Widget
{
    public class TextView : Views.View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; }
    }

    public class ImageView : Views.View
    {
        public ImageView(Context context) : base(context) { }
    }

    public class FrameLayout : Views.ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : Views.ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public Views.GravityFlags Gravity { get; set; }
        }
    }

    public class DatePicker : FrameLayout
    {
        DateTime date = DateTime.Today;
        long minDate = new DateTimeOffset(new DateTime(1900, 1, 1)).ToUnixTimeMilliseconds();
        long maxDate = new DateTimeOffset(new DateTime(2100, 12, 31)).ToUnixTimeMilliseconds();

        public DatePicker(Context context) : base(context) { }

        /// <summary>Earliest date, in milliseconds since 1970 (local day).</summary>
        public long MinDate { get => minDate; set { minDate = value; Clamp(); } }
        public long MaxDate { get => maxDate; set { maxDate = value; Clamp(); } }
        public DateTime DateTime { get => date; set { date = value.Date; Clamp(); } }

        public void UpdateDate(int year, int month, int dayOfMonth) => DateTime = new DateTime(year, month + 1, dayOfMonth);

        internal static DateTime ToDate(long millis) => DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime.Date;

        void Clamp()
        {
            if (date < ToDate(minDate)) date = ToDate(minDate);
            if (date > ToDate(maxDate)) date = ToDate(maxDate);
        }
    }
}

namespace Android.Webkit
{
    public class WebView : Views.ViewGroup
    {
        public WebView(Context context) : base(context) { }
        public WebSettings Settings { get; } = new WebSettings();
        public void LoadUrl(string url)
        {
            // Only records the URL; nothing is fetched or shown.
            HostLog.Write("webView loadUrl " + url);
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool AllowFileAccess { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }

        /// <summary>#RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString.TrimStart('#');
            // Android also accepts color names such as "red" here, but this stub throws for
            // anything that is not 6 or 8 hex digits after '#'.
            if (!colorString.StartsWith("#") || (hex.Length != 6 && hex.Length != 8)) throw new ArgumentException("Unknown color");
            var value = Convert.ToUInt32(hex, 16);
            return new Color((int)(hex.Length == 6 ? value | 0xff000000 : value));
        }

        public override string ToString() => $"#{(uint)argb:X8}";
    }

    public class Bitmap : Java.Lang.Object
    {
        readonly byte[] png;
        internal Bitmap(byte[] png) { this.png = png; }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Ignores format and quality and writes the PNG bytes read from the resource file,
            // where Android encodes the pixels.
            stream.Write(png, 0, png.Length);
            return true;
        }

        public sealed class CompressFormat
        {
            public static readonly CompressFormat Png = new CompressFormat();
        }
    }

    public static class BitmapFactory
    {
        /// <summary>The app's Resources/drawable/NAME.png, or null when there is none.</summary>
        public static Bitmap DecodeResource(Content.Res.Resources res, int id) =>
            res.GetResourceFile(id, "drawable", ".png") is string file ? new Bitmap(File.ReadAllBytes(file)) : null;
    }
}
