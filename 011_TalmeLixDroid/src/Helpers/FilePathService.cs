/*
 * Supplies three storage roots to shared code through the Xamarin.Forms dependency service: the
 * app's internal files folder, the shared external storage root, and the app's own folder on
 * external storage.
 */
using System;
using Android.App;
using TalmeLix.Droid.Helpers;
using static TalmeLix.Services.FileService;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(FilePathService))]
namespace TalmeLix.Droid.Helpers
{
    public class FilePathService : IFilePathService
    {
        public string InternalFolder
        {
            get
            {
                return Application.Context.FilesDir.AbsolutePath;
            }
        }

        public string PublicExternalFolder
        {
            get
            {
                return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            }
        }

        public string PrivateExternalFolder
        {
            get
            {
                // Passing null asks for the root of the app-specific external folder rather than a
                // typed subfolder.
                return CrossCurrentActivity.Current.Activity.GetExternalFilesDir(null).AbsolutePath;
            }
        }
    }
}
