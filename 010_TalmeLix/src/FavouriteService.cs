/*
 * Sends favourite add and remove requests for an entity and id to the user API and, when a request
 * succeeds, raises Override so other parts of the app can update their local favourite state. The
 * singleton is built lazily. MarkFavourite awaits the API call and raises the event only when the
 * call returns true, under the same lock that guards subscribing and unsubscribing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Api.Common.Sdk;
using Api.Users.Sdk.Models.Users;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class FavouriteService
    {
        /// <summary>
        /// Carries the entity kind, the resource id and the new favourite state to subscribers.
        /// </summary>
        public class OverrideEventArgs : EventArgs
        {
            public OverrideEventArgs(string entity, long id, bool favourite)
            {
                Entity = entity;
                Id = id;
                Favourite = favourite;
            }

            public string Entity { get; private set; }

            public long Id { get; private set; }

            public bool Favourite { get; private set; }
        }

        private FavouriteService()
        {
        }

        public static FavouriteService Instance
        {
            get
            {
                if(_Instance == null)
                {
                    Interlocked.CompareExchange(ref _Instance, new FavouriteService(), null);
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Raised only after the server reports success, so listeners can update their local
        /// favourite flags. Listeners are held weakly, so a list no longer shown can be collected
        /// and its finalizer unsubscribes it; the lock covers that finalizer's thread.
        /// </summary>
        public event EventHandler<OverrideEventArgs> Override
        {
            add { lock (_Override) _Override.AddEventHandler(value); }
            remove { lock (_Override) _Override.RemoveEventHandler(value); }
        }

        private readonly WeakEventManager _Override = new WeakEventManager();

        public async Task<bool> MarkFavourite(string entity, long id, bool favourite)
        {
            // This source is never cancelled and has no timeout, so the request runs until the API
            // call finishes.
            var cts = new CancellationTokenSource(); 
            var success = await MarkFavouriteAsync(entity, id, favourite, cts.Token);

            if (!success)
                return false;

            // Handlers run synchronously while the lock is held, on whichever thread resumed after
            // the await.
            lock (_Override) _Override.HandleEvent(this, new OverrideEventArgs(entity, id, favourite), nameof(Override));
            return true;
        }

        async Task<bool> MarkFavouriteAsync(string entity, long id, bool favourite, CancellationToken ct)
        {
            if (favourite)
                return await ApiClient.User.AddFavouritesAsync(ApiClient.WithBearerTokenAsync, ct, "talmelix", entity, new List<Favourite> { new Favourite { ResourceId = id } });
            else
                return await ApiClient.User.DeleteFavouriteAsync(ApiClient.WithBearerTokenAsync, ct, "talmelix", entity, new Favourite { ResourceId = id });
        }

        private static FavouriteService _Instance;
        
    }
}
