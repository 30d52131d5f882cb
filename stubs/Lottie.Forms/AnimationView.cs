// Stand-in for Lottie.Forms (Com.Airbnb.Xamarin.Forms.Lottie): keeps the animation and its play state; nothing is drawn.
using Xamarin.Forms;

namespace Lottie.Forms
{
    /// <summary>
    /// Play only sets IsPlaying to true when Animation is set, and Loop has no effect; nothing is
    /// drawn or advanced, unlike Lottie, which plays the animation frames.
    /// </summary>
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView), propertyChanged: OnAnimationChanged);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), false);

        public static readonly BindableProperty LoopProperty =
            BindableProperty.Create(nameof(Loop), typeof(bool), typeof(AnimationView), false);

        public static readonly BindableProperty IsPlayingProperty =
            BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(AnimationView), false);

        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public bool Loop
        {
            get => (bool)GetValue(LoopProperty);
            set => SetValue(LoopProperty, value);
        }

        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            private set => SetValue(IsPlayingProperty, value);
        }

        public void Play() => IsPlaying = !string.IsNullOrEmpty(Animation);

        public void Pause() => IsPlaying = false;

        static void OnAnimationChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is AnimationView view && view.AutoPlay) view.Play();
        }
    }
}
