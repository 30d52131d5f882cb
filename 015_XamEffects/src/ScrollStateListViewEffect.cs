using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.Effects
{
	/// <summary>
	/// Reports when the user starts and stops scrolling a ListView. Its platform effect registers
	/// as "Xam.ScrollStateListViewEffect" and calls OnScrollingStarted / OnScrollingStopped.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class ScrollStateListViewEffect : RoutingEffect
	{
		public ScrollStateListViewEffect() : base("Xam." + nameof(ScrollStateListViewEffect))
		{
		}

		public event EventHandler ScrollingStarted;

		public event EventHandler ScrollingStopped;

		public void OnScrollingStarted() => ScrollingStarted?.Invoke(this, EventArgs.Empty);

		public void OnScrollingStopped() => ScrollingStopped?.Invoke(this, EventArgs.Empty);
	}
}
