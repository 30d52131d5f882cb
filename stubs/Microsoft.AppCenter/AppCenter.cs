// Stand-in for Microsoft.AppCenter: Start marks the SDK configured and starts the services named; nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly HashSet<Type> _Started = new HashSet<Type>();
        static readonly Guid _InstallId = Guid.NewGuid();

        public static bool Configured { get; private set; }

        internal static string UserId { get; private set; }

        /// <summary>Each service not started yet gets its private static OnStarted called.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
            foreach (var service in services)
            {
                lock (_Started)
                    if (!_Started.Add(service))
                        continue;
                service.GetMethod("OnStarted", BindingFlags.NonPublic | BindingFlags.Static)?.Invoke(null, null);
            }
        }

        internal static bool IsStarted(Type service)
        {
            lock (_Started)
                return _Started.Contains(service);
        }

        public static void SetUserId(string userId) => UserId = userId;

        /// <summary>One id for this installation, i.e. this run of the app.</summary>
        public static Task<Guid?> GetInstallIdAsync() => Task.FromResult<Guid?>(_InstallId);
    }
}
