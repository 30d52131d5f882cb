/*
 * An action that animates a visual element's opacity to FinalOpacity over Duration milliseconds,
 * using the Xamarin.Forms easing whose name matches the Easing value. Execute returns false when
 * the target is not a visual element. Otherwise it returns true at once when Await is false, or
 * the fade task's own result when Await is true.
 */
using System.Reflection;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Fades the target to FinalOpacity; with Await false the action does not wait for the end.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class FadeAction : BindableObject, IAction
    {
        /// <summary>
        /// Typed as object so that it can be bound to any element; targets that are not visual
        /// elements are skipped.
        /// </summary>
        public static readonly BindableProperty TargetObjectProperty = BindableProperty.Create(nameof(TargetObject), typeof(object), typeof(FadeAction), default(object));

        public object TargetObject
        {
            get { return GetValue(TargetObjectProperty); }
            set { SetValue(TargetObjectProperty, value); }
        }

        public static readonly BindableProperty FinalOpacityProperty = BindableProperty.Create(nameof(FinalOpacity), typeof(double), typeof(FadeAction), 1.0);

        public double FinalOpacity
        {
            get { return (double)GetValue(FinalOpacityProperty); }
            set { SetValue(FinalOpacityProperty, value); }
        }

        /// <summary>
        /// Milliseconds, 250 by default. The value is cast to uint when the fade starts, so it
        /// should not be negative: -1 would become 4294967295.
        /// </summary>
        public static readonly BindableProperty DurationProperty = BindableProperty.Create(nameof(Duration), typeof(int), typeof(FadeAction), 250);

        public int Duration
        {
            get { return (int)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public static readonly BindableProperty EasingProperty = BindableProperty.Create(nameof(Easing), typeof(AnimationEasing), typeof(FadeAction), AnimationEasing.Linear);

        public AnimationEasing Easing
        {
            get { return (AnimationEasing)GetValue(EasingProperty); }
            set { SetValue(EasingProperty, value); }
        }

        public static readonly BindableProperty AwaitProperty = BindableProperty.Create(nameof(Await), typeof(bool), typeof(FadeAction), true);

        public bool Await
        {
            get { return (bool)GetValue(AwaitProperty); }
            set { SetValue(AwaitProperty, value); }
        }

        public async Task<bool> Execute(object sender, object parameter)
        {
            // With no visual target nothing is animated, and the action reports false.
            if (!(TargetObject is VisualElement visual)) return false;

            // AnimationEasing names the Xamarin.Forms Easing field of the same name.
            var easing = (Xamarin.Forms.Easing)typeof(Xamarin.Forms.Easing).GetRuntimeField(Easing.ToString()).GetValue(null);
            // The animation starts here whether or not it is awaited below.
            var fade = visual.FadeTo(FinalOpacity, (uint)Duration, easing);
            // With Await false the expression short-circuits to true and the fade keeps running on
            // its own.
            return !Await || await fade;
        }
    }
}
