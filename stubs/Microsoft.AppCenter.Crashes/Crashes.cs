// Stand-in for Microsoft.AppCenter.Crashes: once started, each handled error goes to Trace with the user id.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (AppCenter.IsStarted(typeof(Crashes)))
                Trace.WriteLine($"[crashes] {exception?.GetType().Name}: {exception?.Message} user={AppCenter.UserId} {string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => $"{p.Key}={p.Value}"))}");
        }
    }
}
