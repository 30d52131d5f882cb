// Stand-in for Microsoft.AppCenter.Push: Deliver hands a push to PushNotificationReceived as the service would; before Push is started it waits.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Push
{
    public class PushNotificationReceivedEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public IDictionary<string, string> CustomData { get; set; }
    }

    public static class Push
    {
        static readonly Queue<PushNotificationReceivedEventArgs> _Waiting = new Queue<PushNotificationReceivedEventArgs>();

        public static event EventHandler<PushNotificationReceivedEventArgs> PushNotificationReceived;

        /// <summary>Delivers one push; one that arrives before AppCenter.Start(typeof(Push)) (e.g. the push that launched the app) is raised at the start.</summary>
        public static void Deliver(string title, string message, IDictionary<string, string> customData)
        {
            var push = new PushNotificationReceivedEventArgs { Title = title, Message = message, CustomData = customData ?? new Dictionary<string, string>() };
            lock (_Waiting)
                if (!AppCenter.IsStarted(typeof(Push)))
                {
                    _Waiting.Enqueue(push);
                    return;
                }
            PushNotificationReceived?.Invoke(null, push);
        }

        static void OnStarted()
        {
            while (true)
            {
                PushNotificationReceivedEventArgs push;
                lock (_Waiting)
                    if (_Waiting.Count == 0)
                        return;
                    else
                        push = _Waiting.Dequeue();
                PushNotificationReceived?.Invoke(null, push);
            }
        }
    }
}
