/*
 * An action that switches a visual element to the visual state named by the parameter, returning
 * the state manager's result at once.
 */
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Execute finishes synchronously; a target that is not a visual element yields false without
    /// calling GoToState, and the sender is not used.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class GoToStateAction : BindableObject, IAction
    {
        public static readonly BindableProperty TargetObjectProperty = BindableProperty.Create(nameof(TargetObject), typeof(object), typeof(GoToStateAction), default(object));

        public object TargetObject
        {
            get { return GetValue(TargetObjectProperty); }
            set { SetValue(TargetObjectProperty, value); }
        }

        /// <summary>
        /// Moves the target to the visual state named by the parameter, e.g. "Landscape".
        /// </summary>
        public Task<bool> Execute(object sender, object parameter) =>
            Task.FromResult(TargetObject is VisualElement visual && VisualStateManager.GoToState(visual, parameter as string));
    }
}
