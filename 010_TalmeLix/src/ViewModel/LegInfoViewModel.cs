/*
 * Holds one shipment timeline item for the leg info page, along with its id and an optional list
 * of reference strings, and records a page view when it is built. Setting Data recomputes
 * ShowVesselInfo.
 */
using System.Collections.Generic;
using Api.MISADEX.Sdk.Models.Shipments;
using Xam.MVVM;
using System;

using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
	public class LegInfoViewModel : BaseViewModel
	{
		IEnumerable<string> _References;
		TimelineItem _Data;
		bool _ShowVesselInfo;

		public LegInfoViewModel(long id, TimelineItem item, IEnumerable<string> references = null)
		{
			Id = id;
			// This is set through the property rather than the field, so the vessel flag is worked
			// out from the first item.
			Data = item;
			_References = references;
			AnalyticsService.Instance?.TrackView(PageName);
		}

		protected override string PageName => "leginfopage";

		public IEnumerable<string> References { get => _References; private set => SetProperty(ref _References, value); }

		public TimelineItem Data { get => _Data; private set => SetProperty(ref _Data, value, UpdateShowVesselInfo); }

		public bool ShowVesselInfo { get => _ShowVesselInfo; private set => SetProperty(ref _ShowVesselInfo, value); }

		public long Id { get; set; }

		void UpdateShowVesselInfo()
		{
			// The flag is true only for maritime or inland-water legs whose vessel name is not
			// empty. A null Data, Leg or Vessel gives false, and so does a road leg.
			if (Data?.Leg?.Modality == Modality.Maritime ||
				Data?.Leg?.Modality == Modality.InlandWater)
			{
				ShowVesselInfo = !String.IsNullOrEmpty(Data.Leg?.Vessel?.Name);
			}
			else
			{
				ShowVesselInfo = false;
			}
		}
	}
}
