/*
 * Hands out one lazily created NotificationsClient built on a single static HttpClient that all
 * callers share.
 */
using System.Net.Http;
using System.Threading;
using Api.Common.Sdk;
using Api.Notifications.Sdk.Models;

namespace Api.Notifications.Sdk
{
    public class ApiClient : BaseClient
    {
        private static readonly HttpClient httpClient = new HttpClient();

        private static NotificationsClient generatedNotificationsv1;
        public static NotificationsClient Notifications
        {
            get
            {
                if (generatedNotificationsv1 == null)
                {
                    // If threads race here, CompareExchange stores only the first client built;
                    // the extra instances are discarded.
                    Interlocked.CompareExchange(ref generatedNotificationsv1, new NotificationsClient(httpClient), null);
                }
                return generatedNotificationsv1;
            }
        }
    }
}
