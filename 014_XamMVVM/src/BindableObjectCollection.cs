/*
 * An observable collection whose items must be bindable objects, such as actions.
 */
using System.Collections.ObjectModel;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public class BindableObjectCollection<T> : ObservableCollection<T> where T : BindableObject { }
}
