/*
 * Lets markup give an element a list of behaviors through an attached property and mirrors every
 * change of that list into the element's own Behaviors collection. Each element gets its own list
 * from the default value creator, and that list's change handler removes the old items and adds
 * the new ones on the element.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Attached Behaviors list: each behavior added to it is attached to the element.
    /// </summary>
    [Preserve(AllMembers = true)]
    public static class BehaviorItem
    {
        public static readonly BindableProperty BehaviorsProperty = BindableProperty.CreateAttached("Behaviors", typeof(ObservableCollection<Behavior>), typeof(BehaviorItem), null,
            defaultValueCreator: bindable =>
            {
                var behaviors = new ObservableCollection<Behavior>();
                // The handler casts the bindable to VisualElement, so the attached list can only
                // be used on visual elements.
                behaviors.CollectionChanged += (s, e) => OnBehaviorsChanged((VisualElement)bindable, e);
                return behaviors;
            });

        public static ObservableCollection<Behavior> GetBehaviors(BindableObject bindable) => (ObservableCollection<Behavior>)bindable.GetValue(BehaviorsProperty);

        public static void SetBehaviors(BindableObject bindable, ObservableCollection<Behavior> value) => bindable.SetValue(BehaviorsProperty, value);

        static void OnBehaviorsChanged(VisualElement element, NotifyCollectionChangedEventArgs e)
        {
            // OldItems and NewItems are null for changes that carry none, so each side falls back
            // to an empty sequence; removals run before additions, so a Replace takes the old
            // behavior off before the new one goes on.
            foreach (var behavior in e.OldItems?.Cast<Behavior>() ?? Enumerable.Empty<Behavior>()) element.Behaviors.Remove(behavior);
            foreach (var behavior in e.NewItems?.Cast<Behavior>() ?? Enumerable.Empty<Behavior>()) element.Behaviors.Add(behavior);
        }
    }
}
