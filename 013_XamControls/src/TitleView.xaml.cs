/*
 * Shows a title label and an optional subtitle inside a stack layout, and exposes both texts,
 * their styles and a subtitle layout mode as bindable properties. Each property-changed callback
 * pushes the new value onto the matching child element, and changes to the subtitle text or the
 * mode re-check whether the subtitle is shown. Orientation changes arrive through a display-info
 * event, update the cached orientation, and re-run the layout mode, so landscape-dependent modes
 * can switch between stacked and side by side, or hide the subtitle.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xam.Controls
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class TitleView : ContentView
	{
		public static readonly BindableProperty TitleProperty =
			BindableProperty.Create (
				nameof (Title),
				typeof (string),
				typeof (TitleView),
				propertyChanged: OnTitlePropertyChanged,
				defaultValue: string.Empty);

		public static readonly BindableProperty AlwaysExpectSubtitleProperty =
			BindableProperty.Create (
				nameof (AlwaysExpectSubtitle),
				typeof (bool),
				typeof (TitleView),
				defaultValue: false);

		public static readonly BindableProperty SubtitleProperty =
			BindableProperty.Create (
				nameof (Subtitle),
				typeof (string),
				typeof (TitleView),
				propertyChanged: OnSubtitlePropertyChanged,
				defaultValue: string.Empty);

		public static readonly BindableProperty TitleStyleProperty =
			BindableProperty.Create (
				nameof (TitleStyle),
				typeof (Style),
				typeof (TitleView),
				propertyChanged: OnTitleStylePropertyChanged);

		public static readonly BindableProperty SubtitleStyleProperty =
			BindableProperty.Create (
				nameof (SubtitleStyle),
				typeof (Style),
				typeof (TitleView),
				propertyChanged: OnSubtitleStylePropertyChanged);

		/// <summary>
		/// The positional Vertical default is passed alongside a creator; the creator supplies each
		/// instance's default, which is LandscapeHidden on iOS and Vertical elsewhere.
		/// </summary>
		public static readonly BindableProperty SubtitleBehaviorProperty =
			BindableProperty.Create (
				nameof (SubtitleBehavior),
				typeof (SubtitleOrientationBehavior),
				typeof (TitleView),
				SubtitleOrientationBehavior.Vertical,
				propertyChanged: OnSubtitleBehaviorPropertyChanged,
				defaultValueCreator: SubtitleBehaviorDefaultValueCreator);

		/// <summary>
		/// Cached orientation, read through ScreenOrientation; it stays Unknown until an event or
		/// the posted fill sets it.
		/// </summary>
		private DisplayOrientation _ScreenOrientation;

		public TitleView ()
		{
			InitializeComponent ();

			// The event is static, so a strong reference to this would keep the view alive as long
			// as the event source does; the weak reference lets the view be collected, and the
			// handler removes itself on the first event it receives after that.
			var weakSelf = new WeakReference<TitleView> (this);
			// Declared as null first so the lambda can refer to itself when it unsubscribes.
			EventHandler<DisplayInfoChangedEventArgs> handler = null;
			handler = (s, e) => {
				if (weakSelf.TryGetTarget (out var view)) {
					view.OnMainDisplayInfoChanged (s, e);
				} else {
					DeviceDisplay.MainDisplayInfoChanged -= handler;
				}
			};
			DeviceDisplay.MainDisplayInfoChanged += handler;
		}

		public string Title {
			get => (string)GetValue (TitleProperty);
			set => SetValue (TitleProperty, value);
		}

		public string Subtitle {
			get => (string)GetValue (SubtitleProperty);
			set => SetValue (SubtitleProperty, value);
		}

		public Style TitleStyle {
			get => (Style)GetValue (TitleStyleProperty);
			set => SetValue (TitleStyleProperty, value);
		}

		public Style SubtitleStyle {
			get => (Style)GetValue (SubtitleStyleProperty);
			set => SetValue (SubtitleStyleProperty, value);
		}

		public SubtitleOrientationBehavior SubtitleBehavior {
			get => (SubtitleOrientationBehavior)GetValue (SubtitleBehaviorProperty);
			set => SetValue (SubtitleBehaviorProperty, value);
		}

		public bool AlwaysExpectSubtitle {
			get => (bool)GetValue (AlwaysExpectSubtitleProperty);
			set => SetValue (AlwaysExpectSubtitleProperty, value);
		}

		DisplayOrientation ScreenOrientation {
			get {
				// The fill is posted rather than run inline, so this getter returns the field as
				// it stands now; a first read before any event can give Unknown, and only later
				// reads see the device value.
				MainThread.BeginInvokeOnMainThread (() => {
					if (_ScreenOrientation == DisplayOrientation.Unknown) {
						_ScreenOrientation = DeviceDisplay.MainDisplayInfo.Orientation;
					}
				});

				return _ScreenOrientation;
			}
			set => _ScreenOrientation = value;
		}

		enum Orientation
		{
			Undefined = 0,
			Portrait = 1,
			Landscape = 2
		}

		private static void OnTitlePropertyChanged (BindableObject bindable, object o, object n)
		{
			// A null new value fails the string pattern, so the label keeps its previous text; the
			// current TitleStyle is reapplied together with the text.
			if (bindable is TitleView control && control?.title != null && n is string value) {
				control.title.Text = value;
				control.title.Style = control.TitleStyle;
			}
		}

		private static void OnSubtitlePropertyChanged (BindableObject bindable, object o, object n)
		{
			if (bindable is TitleView control && control?.subtitle != null) {
				// Unlike the title, a null value is written through here, which clears the label.
				control.subtitle.Text = n as string;
				control.subtitle.Style = control.SubtitleStyle;
				control.subtitle.IsVisible = control.IsSubtitleVisible (n as string, control.SubtitleBehavior);
			}
		}

		private static void OnTitleStylePropertyChanged (BindableObject bindable, object o, object n)
		{
			if (bindable is TitleView control && control?.title != null) {
				// A null style fails the pattern and leaves the previous style on the label.
				if (n is Style style) {
					control.title.Style = style;
				}
			}
		}

		private static void OnSubtitleStylePropertyChanged (BindableObject bindable, object o, object n)
		{
			if (bindable is TitleView control && control?.subtitle != null) {
				if (n is Style style) {
					control.subtitle.Style = style;
				}
			}
		}

		private static void OnSubtitleBehaviorPropertyChanged (BindableObject bindable, object o, object n)
		{
			if (bindable is TitleView control && n is SubtitleOrientationBehavior behavior) {
				control.SetSubtitleBehavior (behavior);
			}
		}

		private static object SubtitleBehaviorDefaultValueCreator (BindableObject bindable)
			=> Device.RuntimePlatform == Device.iOS ? SubtitleOrientationBehavior.LandscapeHidden :
				SubtitleOrientationBehavior.Vertical;

		/// <summary>
		/// Sets the stack direction and gap for the mode, then recomputes subtitle visibility,
		/// because LandscapeHidden depends on orientation while the other modes depend only on the
		/// text.
		/// </summary>
		private void SetSubtitleBehavior (SubtitleOrientationBehavior behavior)
		{
			switch (behavior) {
			case SubtitleOrientationBehavior.Vertical:
			case SubtitleOrientationBehavior.LandscapeHidden:
				stackLayout.Orientation = StackOrientation.Vertical;
				stackLayout.Spacing = 0;
				break;
			case SubtitleOrientationBehavior.Horizontal:
				stackLayout.Orientation = StackOrientation.Horizontal;
				stackLayout.Spacing = 10;
				break;
			case SubtitleOrientationBehavior.LandscapeHorizontal:
				// For example, in Landscape the title and subtitle sit side by side with a gap of
				// 10; in Portrait or Unknown they stack with no gap.
				stackLayout.Orientation = ScreenOrientation == DisplayOrientation.Landscape ?
					StackOrientation.Horizontal : StackOrientation.Vertical;
				stackLayout.Spacing = ScreenOrientation == DisplayOrientation.Landscape ? 10 : 0;
				break;
			}

			subtitle.IsVisible = IsSubtitleVisible (subtitle.Text, behavior);
		}

		void OnMainDisplayInfoChanged (object sender, DisplayInfoChangedEventArgs e)
		{
			// Skips the relayout when the reported orientation equals the cached one.
			if (e.DisplayInfo.Orientation != ScreenOrientation) {
				SetOrientation (e.DisplayInfo.Orientation);
			}
		}

		void SetOrientation (DisplayOrientation orientation)
		{
			// Unknown is ignored, so it neither overwrites the last known orientation nor triggers
			// a relayout.
			if (orientation == DisplayOrientation.Unknown) {
				return;
			}

			ScreenOrientation = orientation;
			SetSubtitleBehavior (SubtitleBehavior);
		}

		protected bool IsSubtitleVisible (string value, SubtitleOrientationBehavior behavior)
		{
			// AlwaysExpectSubtitle keeps the subtitle shown even when its text is null or empty.
			// For example, LandscapeHidden with text "A" gives false in Landscape and true in
			// Portrait; with empty text and the flag off, every mode gives false.
			var hasSubtitleText = AlwaysExpectSubtitle || !string.IsNullOrEmpty (value);
			if (behavior == SubtitleOrientationBehavior.LandscapeHidden) {
				var notLandscape = ScreenOrientation != DisplayOrientation.Landscape;
				return notLandscape && hasSubtitleText;
			}
			return hasSubtitleText;
		}

		public enum SubtitleOrientationBehavior
		{
			Vertical,
			Horizontal,
			LandscapeHidden,
			LandscapeHorizontal
		}
	}
}
