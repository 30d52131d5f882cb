/*
 * Keeps a Lottie animation's playback in step with visibility while AutoPlay is on: it plays when
 * shown and pauses when hidden.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TalmeLix.Controls {
    public class LoadingIndicator : Lottie.Forms.AnimationView {
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            FixAutoPlay();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsVisibleProperty.PropertyName || propertyName == AutoPlayProperty.PropertyName) {
                FixAutoPlay();
            }
        }

        /// <summary>
        /// Rechecked after binding-context changes and changes to IsVisible or AutoPlay; when
        /// AutoPlay is off, nothing is started or stopped.
        /// </summary>
        private void FixAutoPlay() {
            if (AutoPlay && IsVisible && !IsPlaying) {
                Play();
            } else if (AutoPlay && !IsVisible && IsPlaying) {
                Pause();
            }
        }
    }
}
