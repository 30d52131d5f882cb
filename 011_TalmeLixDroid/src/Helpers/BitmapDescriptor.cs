/*
 * Turns a drawable resource name into a PNG-encoded memory stream, or returns null for an empty
 * name or a bitmap that fails to decode.
 */
using System.Globalization;
using System.IO;
using Android.Graphics;
using TalmeLix.Helpers;
using Plugin.CurrentActivity;

namespace TalmeLix.Droid.Helpers
{
    public class BitmapDescriptor : IBitmapDescriptor
    {
        public Stream GetStream(string imageName)
        {
            if (string.IsNullOrEmpty(imageName))
            {
                return null;
            }

            // Drawable names carry no extension, so "Logo.PNG" becomes "logo"; each Replace
            // removes every occurrence, not just a trailing one.
            imageName = imageName.ToLower(CultureInfo.CurrentCulture).Replace(".jpg","").Replace(".png", "");
            var resId = CrossCurrentActivity.Current.Activity.Resources.GetIdentifier(imageName, "drawable", CrossCurrentActivity.Current.Activity.PackageName);
            return ToMemoryStream(BitmapFactory.DecodeResource(CrossCurrentActivity.Current.Activity.Resources, resId));
        }

        private static MemoryStream ToMemoryStream(Bitmap image)
        {
            if (image == null)
            {
                return null;
            }
            var ms = new MemoryStream();
            // PNG is lossless, so the quality argument 0 is ignored.
            image.Compress(Bitmap.CompressFormat.Png, 0, ms);
            return ms;
        }
    }
}
