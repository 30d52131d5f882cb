using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.Effects
{
	/// <summary>
	/// Styles a label as the header of a list group. Its platform effect registers as
	/// "Xam.LabelGroupHeaderEffect"; without one the label stays as it is.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class LabelGroupHeaderEffect : RoutingEffect
	{
		public LabelGroupHeaderEffect() : base("Xam." + nameof(LabelGroupHeaderEffect))
		{
		}
	}
}
