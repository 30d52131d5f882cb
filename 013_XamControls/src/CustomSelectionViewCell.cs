using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.Controls
{
	/// <summary>
	/// Preserve with AllMembers keeps every member from being stripped by the linker, since these
	/// are reached only by binding and reflection.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class CustomSelectionViewCell : ViewCell
	{
		/// <summary>
		/// The view cell selection style property.
		/// </summary>
		public static readonly BindableProperty ViewCellSelectionStyleProperty = BindableProperty.Create(nameof(ViewCellSelectionStyle), typeof(SelectionStyle), typeof(CustomSelectionViewCell), SelectionStyle.Default, BindingMode.OneWay);

		/// <summary>
		/// Gets or sets the selection style when an item is tapped.
		/// </summary>
		public SelectionStyle ViewCellSelectionStyle
		{
			get { return (SelectionStyle)GetValue (ViewCellSelectionStyleProperty); }
			set { SetValue (ViewCellSelectionStyleProperty, value); }
		}

		/// <summary>
		/// Styling information of the selected item
		/// </summary>
		public enum SelectionStyle
		{
			None,
			/// <summary>
			/// Default is pinned to 3 rather than following None, so any code relying on the
			/// numeric value must keep it at 3.
			/// </summary>
			Default = 3,
			Checkmark
		}
	}
}
