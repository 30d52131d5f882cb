// Stand-in for Microsoft.AppCenter.Analytics: once started, each event goes to Trace with the user id.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (AppCenter.IsStarted(typeof(Analytics)))
                Trace.WriteLine($"[analytics] {name} user={AppCenter.UserId} {string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => $"{p.Key}={p.Value}"))}");
        }
    }
}
