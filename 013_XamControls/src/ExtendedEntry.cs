using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.Controls
{
	/// <summary>
	/// Preserve with AllMembers keeps the properties and enum from being linked away when used only
	/// from layouts or bindings.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class ExtendedEntry : Entry
	{
		/// <summary>
		/// Identifies the IsReadOnly Xamarin Forms bindable property.
		/// </summary>
		/// <value>The is read only property.</value>
		public static readonly BindableProperty IsReadOnlyProperty =
			BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(ExtendedEntry), default(bool), BindingMode.OneWay, propertyChanged: (b, o, n) => ((InputView)b).IsReadOnly = (bool)n);

		/// <summary>
		/// Gets or sets whether this Entry is read only.
		/// </summary>
		/// <value><c>true</c> if is read only; otherwise, <c>false</c>.</value>
		public bool IsReadOnly
		{
			// Defaults to false, so the field is editable until a layout or binding sets it.
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}

		/// <summary>
		/// Identifies the DisabledTextColor Xamarin Forms bindable property.
		/// </summary>
		/// <value>The disabled text color property.</value>
		public static readonly BindableProperty DisabledTextColorProperty =
			 BindableProperty.Create(nameof(DisabledTextColor), typeof(Color), typeof(ExtendedEntry), Color.Default, BindingMode.OneWay);

		/// <summary>
		/// Gets or sets the color of the disabled text.
		/// </summary>
		/// <value>The color of the disabled text.</value>
		public Color DisabledTextColor
		{
			// Defaults to Color.Default, which leaves the disabled text colour to the platform
			// until set.
			get { return (Color)GetValue(DisabledTextColorProperty); }
			set { SetValue(DisabledTextColorProperty, value); }
		}

		/// <summary>
		/// Identifies the BorderStyle Xamarin Forms bindable property.
		/// </summary>
		/// <value>The border style property.</value>
		public static readonly BindableProperty BorderStyleProperty =
			 BindableProperty.Create(nameof(BorderStyle), typeof(EntryBorderStyle), typeof(ExtendedEntry), EntryBorderStyle.Default, BindingMode.OneWay);

		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		/// <value>The border style.</value>
		public EntryBorderStyle BorderStyle
		{
			get { return (EntryBorderStyle)GetValue(BorderStyleProperty); }
			set { SetValue(BorderStyleProperty, value); }
		}

		/// <summary>
		/// Style information for border
		/// </summary>
		public enum EntryBorderStyle
		{
			/// <summary>
			/// Default is 0, matching the property's default value.
			/// </summary>
			Default = 0,
			None = 1,
		}
	}
}
