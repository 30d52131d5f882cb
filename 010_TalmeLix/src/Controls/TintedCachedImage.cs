/*
 * A cached image tinted by a bindable colour. Each change of TintColor replaces the whole
 * Transformations list of the image.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace TalmeLix.Controls
{
    /// <summary>
    /// A cached image drawn in one colour: setting TintColor applies a tint transformation.
    /// </summary>
    public class TintedCachedImage : CachedImage
    {
        /// <summary>
        /// The Transparent default means no tint.
        /// </summary>
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(
            nameof(TintColor), typeof(Color), typeof(TintedCachedImage), Color.Transparent, propertyChanged: OnTintColorChanged);

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }

        static void OnTintColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var image = (TintedCachedImage)bindable;
            var color = (Color)newValue;
            // Transparent empties the list, which drops any transformations set elsewhere. Any
            // other colour gives exactly one TintTransformation built from the colour's hex text,
            // with solid colour turned on.
            image.Transformations = color == Color.Transparent
                ? new List<ITransformation>()
                : new List<ITransformation> { new TintTransformation(color.ToHex()) { EnableSolidColor = true } };
        }
    }
}
