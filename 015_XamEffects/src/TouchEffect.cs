using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.Effects
{
	/// <summary>
	/// Touch feedback in Color on any view. Setting either attached property attaches the effect
	/// to the view once; its platform effect registers as "Xam.TouchEffect".
	/// </summary>
	[Preserve(AllMembers = true)]
	public class TouchEffect : RoutingEffect
	{
		public static readonly BindableProperty ColorProperty =
			BindableProperty.CreateAttached("Color", typeof(Color), typeof(TouchEffect), Color.Default, propertyChanged: OnAttachedPropertyChanged);

		/// <summary>
		/// When true the children of the view let touches through to it, so the whole view reacts.
		/// </summary>
		public static readonly BindableProperty ChildrenInputTransparentProperty =
			BindableProperty.CreateAttached("ChildrenInputTransparent", typeof(bool), typeof(TouchEffect), false, propertyChanged: OnAttachedPropertyChanged);

		public TouchEffect() : base("Xam." + nameof(TouchEffect))
		{
		}

		public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);

		public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);

		public static bool GetChildrenInputTransparent(BindableObject view) => (bool)view.GetValue(ChildrenInputTransparentProperty);

		public static void SetChildrenInputTransparent(BindableObject view, bool value) => view.SetValue(ChildrenInputTransparentProperty, value);

		private static void OnAttachedPropertyChanged(BindableObject bindable, object o, object n)
		{
			if (bindable is Element element && !element.Effects.OfType<TouchEffect>().Any())
			{
				element.Effects.Add(new TouchEffect());
			}
		}
	}
}
