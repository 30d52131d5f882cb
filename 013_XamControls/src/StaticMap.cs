using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Internals;

namespace Xam.Controls
{
	/// <summary>
	/// A map drawn as one image by the Google Static Maps service, for places where the live map
	/// is not available. Pins carry a colour ("#RRGGBB") or an icon url as their second value;
	/// polylines are (colour, encoded path) pairs. The image is sized to the view.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class StaticMap : Image
	{
		internal const string BaseUrl = "https://maps.googleapis.com/maps/api/staticmap";

		public static readonly BindableProperty ApiKeyProperty =
			BindableProperty.Create(nameof(ApiKey), typeof(string), typeof(StaticMap), propertyChanged: OnMapPropertyChanged);

		public static readonly BindableProperty CachingEnabledProperty =
			BindableProperty.Create(nameof(CachingEnabled), typeof(bool), typeof(StaticMap), true, propertyChanged: OnMapPropertyChanged);

		public static readonly BindableProperty PinsProperty =
			BindableProperty.Create(nameof(Pins), typeof(IEnumerable<(Pin Pin, string Color)>), typeof(StaticMap), propertyChanged: OnMapPropertyChanged);

		public static readonly BindableProperty PolylinesProperty =
			BindableProperty.Create(nameof(Polylines), typeof(IEnumerable<(string Color, string EncodedPolyline)>), typeof(StaticMap), propertyChanged: OnMapPropertyChanged);

		public string ApiKey
		{
			get => (string)GetValue(ApiKeyProperty);
			set => SetValue(ApiKeyProperty, value);
		}

		public bool CachingEnabled
		{
			get => (bool)GetValue(CachingEnabledProperty);
			set => SetValue(CachingEnabledProperty, value);
		}

		public IEnumerable<(Pin Pin, string Color)> Pins
		{
			get => (IEnumerable<(Pin Pin, string Color)>)GetValue(PinsProperty);
			set => SetValue(PinsProperty, value);
		}

		public IEnumerable<(string Color, string EncodedPolyline)> Polylines
		{
			get => (IEnumerable<(string Color, string EncodedPolyline)>)GetValue(PolylinesProperty);
			set => SetValue(PolylinesProperty, value);
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			UpdateSource();
		}

		private static void OnMapPropertyChanged(BindableObject bindable, object o, object n)
		{
			(bindable as StaticMap)?.UpdateSource();
		}

		/// <summary>
		/// Nothing is shown until the view has a size and there is a pin or a polyline to draw.
		/// </summary>
		private void UpdateSource()
		{
			var url = GetUrl((int)Width, (int)Height);
			Source = url == null ? null : new UriImageSource { Uri = new Uri(url), CachingEnabled = CachingEnabled };
		}

		internal string GetUrl(int width, int height)
		{
			var pins = Pins?.Where(p => p.Pin != null).ToList() ?? new List<(Pin Pin, string Color)>();
			var polylines = Polylines?.Where(p => !string.IsNullOrEmpty(p.EncodedPolyline)).ToList() ?? new List<(string Color, string EncodedPolyline)>();
			if (width <= 0 || height <= 0 || (pins.Count == 0 && polylines.Count == 0))
				return null;

			// The service serves at most 640 x 640 points; scale 2 doubles the pixels.
			var scale = Math.Max(width, height) / 640.0;
			var url = new StringBuilder(BaseUrl).Append("?scale=2&size=")
				.Append(scale > 1 ? (int)(width / scale) : width).Append('x').Append(scale > 1 ? (int)(height / scale) : height);

			foreach (var (pin, style) in pins)
			{
				var marker = string.IsNullOrEmpty(style) ? "" : style.StartsWith("#") ? $"color:{ToHexColor(style)}|" : $"icon:{style}|";
				url.Append("&markers=").Append(Uri.EscapeDataString(marker + string.Format(CultureInfo.InvariantCulture, "{0:0.######},{1:0.######}", pin.Position.Latitude, pin.Position.Longitude)));
			}

			foreach (var (color, path) in polylines)
			{
				var line = (string.IsNullOrEmpty(color) ? "" : $"color:{ToHexColor(color)}|") + "weight:3|enc:" + path;
				url.Append("&path=").Append(Uri.EscapeDataString(line));
			}

			if (!string.IsNullOrEmpty(ApiKey))
				url.Append("&key=").Append(Uri.EscapeDataString(ApiKey));

			return url.ToString();
		}

		/// <summary>
		/// "#RRGGBB" or "#AARRGGBB" as the service's "0xRRGGBB" or "0xRRGGBBAA".
		/// </summary>
		private static string ToHexColor(string color)
		{
			var hex = color.TrimStart('#');
			return "0x" + (hex.Length == 8 ? hex.Substring(2) + hex.Substring(0, 2) : hex);
		}
	}
}
