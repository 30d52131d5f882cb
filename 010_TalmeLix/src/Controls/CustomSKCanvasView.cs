/*
 * Bindable colour properties for SkiaSharp canvas views. A change to either colour goes through
 * OnEnumChanged, which repaints the view so its drawing picks up the new value.
 */
using SkiaSharp.Views.Forms;
using TalmeLix.Theme;
using Xamarin.Forms;

namespace TalmeLix.Controls
{
    /// <summary>
    /// Base of the app's drawn views: the two colours they draw with, and a redraw when a bound
    /// status changes.
    /// </summary>
    public class CustomSKCanvasView : SKCanvasView
    {
        /// <summary>
        /// A view that never sets DefaultColor draws with the colour parsed from
        /// Colors.WolfHexCode.
        /// </summary>
        public static readonly BindableProperty DefaultColorProperty = BindableProperty.Create(
            nameof(DefaultColor), typeof(Color), typeof(CustomSKCanvasView), Color.FromHex(Colors.WolfHexCode), propertyChanged: OnEnumChanged);

        public static readonly BindableProperty ActiveColorProperty = BindableProperty.Create(
            nameof(ActiveColor), typeof(Color), typeof(CustomSKCanvasView), Color.FromHex(Colors.RenrotoHexCode), propertyChanged: OnEnumChanged);

        public Color DefaultColor
        {
            get => (Color)GetValue(DefaultColorProperty);
            set => SetValue(DefaultColorProperty, value);
        }

        public Color ActiveColor
        {
            get => (Color)GetValue(ActiveColorProperty);
            set => SetValue(ActiveColorProperty, value);
        }

        /// <summary>
        /// Because it is protected and static, subclasses can also pass it as the propertyChanged
        /// callback of their own bindable properties. It works on any SKCanvasView and skips the
        /// repaint when the old and new values are equal.
        /// </summary>
        protected static void OnEnumChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SKCanvasView view && !Equals(oldValue, newValue))
                view.InvalidateSurface();
        }
    }
}
