using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.Controls
{
	/// <summary>
	/// An entry with a border that shows whether its value is valid, and its own background while
	/// disabled or read only.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class BorderEntry : ExtendedEntry
	{
		public static readonly BindableProperty IsValidProperty =
			BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(BorderEntry), true);

		public static readonly BindableProperty DisabledBackgroundColorProperty =
			BindableProperty.Create(nameof(DisabledBackgroundColor), typeof(Color), typeof(BorderEntry), Color.Default);

		public bool IsValid
		{
			get { return (bool)GetValue(IsValidProperty); }
			set { SetValue(IsValidProperty, value); }
		}

		public Color DisabledBackgroundColor
		{
			get { return (Color)GetValue(DisabledBackgroundColorProperty); }
			set { SetValue(DisabledBackgroundColorProperty, value); }
		}
	}
}
