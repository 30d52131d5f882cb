/*
 * Moves keyboard focus to the target element when executed and reports whether the element took
 * focus.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM {
    [Preserve(AllMembers = true)]
    public class SetFocusAction : BindableObject, IAction {
        public static readonly BindableProperty TargetObjectProperty = BindableProperty.Create(nameof(TargetObject), typeof(object), typeof(SetFocusAction), default(object));

        public object TargetObject {
            get { return GetValue(TargetObjectProperty); }
            set { SetValue(TargetObjectProperty, value); }
        }
        
        /// <summary>
        /// A target that is not a visual element, including null, returns false without dispatching
        /// anything.
        /// </summary>
        public async Task<bool> Execute(object sender, object parameter) {
            var visual = TargetObject as VisualElement;
            return visual != null && await SetFocus(visual);
        }

        /// <summary>
        /// Focus runs on the main thread, and the completion source carries its result or exception
        /// back to the awaiting caller. The returned task therefore completes only after the
        /// dispatched call has run.
        /// </summary>
        private static Task<bool> SetFocus(VisualElement visual) {
            var tcs = new TaskCompletionSource<bool>();

            Device.BeginInvokeOnMainThread(() => {
                try {
                    var result = visual.Focus();
                    tcs.SetResult(result);
                } catch (Exception exc) {
                    tcs.SetException(exc);
                }
            });

            return tcs.Task;
        }
    }
}
