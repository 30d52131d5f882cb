using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using TalmeLix.Helpers;
using Plugin.CurrentActivity;

namespace TalmeLix.Droid.Helpers
{
    public class Share : IShare
    {
        public Task Show(string title, string message, string filePath)
        {
            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());

            // Takes the text after the last dot and lowercases it, so "/docs/Report.PDF" gives
            // "pdf". A path with no dot yields the whole path, which falls to the default type.
            var fileExtension = filePath.Substring(filePath.LastIndexOf(".") + 1).ToLower();
            var strType = string.Empty;

            switch (fileExtension)
            {
                case "pdf":
                    strType = "application/pdf";
                    break;
                case "png":
                    strType = "image/png";
                    break;
                default:
                    strType = "application/octetstream";
                    break;
            }

            var shareIntent = new Intent(Intent.ActionSend);
            shareIntent.SetType(strType);
            shareIntent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse($"file://{filePath}"));
            shareIntent.PutExtra(Intent.ExtraText, string.Empty);
            shareIntent.PutExtra(Intent.ExtraSubject, message ?? string.Empty);

            var finalShareIntent = Intent.CreateChooser(shareIntent, title ?? string.Empty);
            finalShareIntent.SetFlags(ActivityFlags.ClearTop);
            finalShareIntent.SetFlags(ActivityFlags.NewTask);
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.StartActivity(finalShareIntent);
            // The chooser is only launched here, and the returned task is already complete.
            return Task.FromResult(true);
        }
    }
}
