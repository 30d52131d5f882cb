/*
 * Names the easing curves a caller can choose for an animation: in, out and in-out variants.
 */
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public enum AnimationEasing
    {
        BounceIn,
        BounceOut,
        CubicIn,
        CubicOut,
        CubicInOut,
        Linear,
        SinIn,
        SinOut,
        SinInOut,
        SpringIn,
        SpringOut
    }
}
