using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.Controls
{
	/// <summary>
	/// A thin line between rows: Color is the line, BackgroundColor the row colour around it, and
	/// Align says at which edge of the view the line lies.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class SeparatorLine : BoxView
	{
		public static readonly BindableProperty AlignProperty =
			BindableProperty.Create(nameof(Align), typeof(LineAlign), typeof(SeparatorLine), LineAlign.Bottom);

		public LineAlign Align
		{
			get { return (LineAlign)GetValue(AlignProperty); }
			set { SetValue(AlignProperty, value); }
		}

		public enum LineAlign
		{
			Top,
			Bottom
		}
	}
}
