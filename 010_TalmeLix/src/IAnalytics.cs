/*
 * Abstracts analytics reporting: named events and exceptions, each with optional string
 * properties, plus page views by name.
 */
using System;
using System.Collections.Generic;

namespace TalmeLix {
    public interface IAnalytics {
        void TrackEvent(string eventName, IDictionary<string, string> properties = null);

        void TrackException(Exception ex, IDictionary<string, string> properties = null);

        void TrackView(string pageName);
    }
}
