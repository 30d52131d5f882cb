/*
 * Represents one step of a shipment's timeline for binding: the shipment, a location and a leg,
 * with commands that call back into the page. Neighbour locations, neighbour legs and first/last
 * flags are plain settable properties that the list builder fills in after construction; the
 * constructor does not compute them.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.MISADEX.Sdk.Models.Shipments;
using Xam.MVVM;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class TimelineItem : ObservableObject
    {
        private readonly Shipment _Shipment;
        private readonly LocationSummary _Location;
        private readonly LegSummary _Leg;

        public TimelineItem(Shipment shipment, LocationSummary location, LegSummary leg, Func<string, Task> showTemperatureInfoFunc, Func<TimelineItem, Task> ShowLegInfoFunc)
        {
            // Both callbacks are required up front, since the commands created below call them
            // unconditionally.
            if (showTemperatureInfoFunc == null) throw new ArgumentNullException(nameof(showTemperatureInfoFunc));
            if (ShowLegInfoFunc == null) throw new ArgumentNullException(nameof(ShowLegInfoFunc));

            _Shipment = shipment;
            _Location = location;
            _Leg = leg;
            
            // The bound command parameter is passed straight through as the string argument.
            ShowTemperatureInfo = new Xamarin.Forms.Command<string>(async (string value) => await showTemperatureInfoFunc(value));
            // Passes this item, so the handler sees the neighbour properties as they stand when
            // the command runs.
            ShowLegInfo = new Xamarin.Forms.Command(async () => await ShowLegInfoFunc(this));
        }

        public Shipment Shipment => _Shipment;
        public LocationSummary Location => _Location;
        public LegSummary Leg => _Leg;
        public ICommand ShowTemperatureInfo { get; private set; }
        public ICommand ShowLegInfo { get; private set; }
        public Boolean IsFirst { get; set; }
        public Boolean IsLast { get; set; }
        public LocationSummary PreviousLocation { get; set; }
        public LocationSummary NextLocation { get; set; }
        public LegSummary NextLeg { get; set; }
        public LegSummary PreviousLeg { get; set; }
    }
}
