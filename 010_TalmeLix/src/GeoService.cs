using System.Threading;
using System.Net.Http;
using System.Threading.Tasks;
using System;
using TalmeLix.Models;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class GeoService
    {
        private GeoService()
        {
        }

        public static GeoService Instance
        {
            get
            {
                if (_Instance == null)
                {
                    Interlocked.CompareExchange(ref _Instance, new GeoService(), null);
                }

                return _Instance;
            }
        }

        public GeoInfo GeoInfo { get; set; }

        private HttpClient _Client;
        private static GeoService _Instance;
        private static string _Url => Settings.GeoServerAddress + "/v1/ip/country.json";

        public async Task<GeoInfo> GetGeoInfo()
        {
            // The first successful result is cached and returned on later calls.
            if(GeoInfo != null)
            {
                return GeoInfo;
            }

            // Failures are tracked and yield null, so the next call tries again.
            try
            {
                // One HttpClient is created on demand and reused for later requests.
                if (_Client == null)
                {
                    _Client = new HttpClient();
                }

                var value = await _Client.GetStringAsync(_Url);
                GeoInfo = JsonConvert.DeserializeObject<GeoInfo>(value.ToString());
            } catch (Exception e)
            {
                AnalyticsService.Instance?.TrackException(e);
            }

            return GeoInfo;

        }
    }
}
