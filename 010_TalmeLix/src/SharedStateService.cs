/*
 * Keeps a list of named long values that are stored on the server under the "talmelix" and
 * "shared" names, held in a lazily created singleton. LoadSharedStates fills the list when
 * connected, and the last-notification getter reads from it. The setter and remover edit the list
 * in memory and then write the whole list back. An "ImpersonateChanged" message from ApiClient
 * drops the list. Until it is loaded again, the getter returns null and a set starts a new
 * one-entry list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class SharedStateService
    {
        private const string SharedName = "shared";

        public const string LastNotificationDateTime = "lastNotificationDateTime";

        private static SharedStateService? _Instance;

        private List<JsonWrapper<long>>? _SharedStates;

        private SharedStateService()
        {
            MessagingCenter.Subscribe<ApiClient>(this, "ImpersonateChanged", (source) => ClearCache());
        }

        public static SharedStateService Instance
        {
            get
            {
                if (_Instance == null)
                {
                    Interlocked.CompareExchange(ref _Instance, new SharedStateService(), null);
                }
                return _Instance;
            }
        }

        public void ClearCache() => _SharedStates = null;


        public async Task LoadSharedStates(CancellationToken ct = default)
        {
            if (!await ViewModelHelper.IsConnectedAsync()) return;

            // A null result from the server leaves the list null, which the getter treats as no
            // value.
            _SharedStates = (await ApiClient.User.GetSharedStateAsync<long>(ApiClient.WithBearerTokenAsync, ct, "talmelix", SharedName))?.ToList();
        }

        public long? GetLastNotificationDateTime() => _SharedStates?.FirstOrDefault(o => o.Name == LastNotificationDateTime)?.Value;

        public async Task SetLastNotificationDateTime(long notificationDateTime)
        {
            JsonWrapper<long> sharedState = new JsonWrapper<long>() { Name = LastNotificationDateTime, Value = notificationDateTime };

            if (_SharedStates == null)
            {
                // With nothing loaded, the list that gets saved holds only this entry.
                _SharedStates = new List<JsonWrapper<long>>() { sharedState };
            }
            else
            {
                JsonWrapper<long>? lastNotificationDateTime = _SharedStates.FirstOrDefault(o => o.Name == LastNotificationDateTime);
                if (lastNotificationDateTime == null)
                {
                    _SharedStates.Add(sharedState);
                }
                else
                {
                    // Updating the existing entry in place keeps a single entry for this name.
                    lastNotificationDateTime.Value = notificationDateTime;
                }
            }

            await SaveSharedStates();
        }

        public async Task RemovelastNotificationDateTime()
        {
            // Nothing loaded means nothing to remove, so no save is attempted either.
            if (_SharedStates == null) return;

            JsonWrapper<long>? lastNotificationDateTime = _SharedStates.FirstOrDefault(o => o.Name == LastNotificationDateTime);
            if (lastNotificationDateTime != null)
            {
                _SharedStates.Remove(lastNotificationDateTime);
            }

            await SaveSharedStates();
        }


        private async Task SaveSharedStates(CancellationToken ct = default)
        {
            // Offline, edits stay only in memory; nothing here retries the save later.
            if (!await ViewModelHelper.IsConnectedAsync()) return;

            await ApiClient.User.UpdateSharedStatesAsync<long>(ApiClient.WithBearerTokenAsync, ct, "talmelix", SharedName, _SharedStates);
        }
    }
}
