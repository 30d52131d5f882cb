/*
 * Ends the app by killing its own process, without the normal activity shutdown.
 */
using TalmeLix.Helpers;
using Plugin.CurrentActivity;

namespace TalmeLix.Droid.Helpers
{
    public class CloseApplication : ICloseApplication
    {
        public void Close()
        {
            var pid = Android.OS.Process.MyPid();
            Android.OS.Process.KillProcess(pid);
        }
    }
}
