/*
 * Customizes the Plugin.Fingerprint dialog. It sets the default color and, once the base view is
 * built, resizes the fingerprint icon.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Plugin.Fingerprint.Dialog;

namespace TalmeLix.Droid.Renderers
{
    public class CustomFingerprintDialogFragment : FingerprintDialogFragment
    {
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // This is assigned before the base call builds the view.
            DefaultColor = Color.ParseColor("#003153");
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            if (view != null)
            {
                var imageView = view.FindViewById<ImageView>(Resource.Id.imageView_fingerprint);
                if (imageView != null)
                {
                    // The icon gets a fixed size of 100 by 100 pixels, centered horizontally with
                    // a 20-pixel bottom margin.
                    imageView.LayoutParameters = new LinearLayout.LayoutParams(100, 100)
                    {
                        Gravity = GravityFlags.CenterHorizontal,
                        BottomMargin = 20
                    };
                }
            }
            return view;
        }
    }
}
