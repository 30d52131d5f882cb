/*
 * Finds a named event by reflection, on the element or on the first attached effect whose runtime
 * type full name equals EffectType, and runs the Actions whenever it fires. On attach it picks the
 * OnEvent overload that fits the event's argument type, builds a delegate of the event's handler
 * type bound to this behavior and adds it. On detach that same delegate is removed.
 */
using System;
using System.Linq;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Runs its actions, in order, each time the named event fires on the element, or on the
    /// element's effect of type EffectType when one is given.
    /// </summary>
    [ContentProperty("Actions")]
    [Preserve(AllMembers = true)]
    public class EventHandlerBehavior : BehaviorBase<VisualElement>
    {
        /// <summary>
        /// Kept from attach so that detach removes the exact delegate that was added, from the same
        /// source.
        /// </summary>
        object _Source;
        EventInfo _EventInfo;
        Delegate _Handler;

        public EventHandlerBehavior()
        {
            // Created here so that content set in markup, which goes to Actions, is added to an
            // existing collection.
            Actions = new BindableObjectCollection<BindableObject>();
        }

        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventHandlerBehavior), default(string));

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public static readonly BindableProperty EffectTypeProperty = BindableProperty.Create(nameof(EffectType), typeof(string), typeof(EventHandlerBehavior), default(string));

        public string EffectType
        {
            get { return (string)GetValue(EffectTypeProperty); }
            set { SetValue(EffectTypeProperty, value); }
        }

        public static readonly BindableProperty ActionsProperty = BindableProperty.Create(nameof(Actions), typeof(BindableObjectCollection<BindableObject>), typeof(EventHandlerBehavior));

        public BindableObjectCollection<BindableObject> Actions
        {
            get { return (BindableObjectCollection<BindableObject>)GetValue(ActionsProperty); }
            set { SetValue(ActionsProperty, value); }
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);

            // If no attached effect has that type name, _Source is null and the lookup below
            // throws.
            _Source = string.IsNullOrEmpty(EffectType) ? bindable : (object)bindable.Effects.FirstOrDefault(e => e.GetType().FullName == EffectType);
            _EventInfo = _Source?.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"The event {EventName} was not found on {bindable.GetType()}{(string.IsNullOrEmpty(EffectType) ? "" : " / " + EffectType)}", nameof(EventName));

            // The handler is the OnEvent overload whose second parameter accepts the event's args.
            var argsType = _EventInfo.EventHandlerType.GetRuntimeMethods().First(m => m.Name == "Invoke").GetParameters()[1].ParameterType.GetTypeInfo();
            // For an event whose args are FocusEventArgs, OnEvent(object, EventArgs) qualifies
            // because EventArgs is assignable from FocusEventArgs; First throws if no overload
            // fits.
            var handler = typeof(EventHandlerBehavior).GetTypeInfo().DeclaredMethods
                .Where(m => m.Name == nameof(OnEvent))
                .Select(m => new MethodDescriptor(m, m.GetParameters()))
                .First(d => d.ParameterCount == 2 && d.SecondParameterTypeInfo.IsAssignableFrom(argsType));
            _Handler = handler.MethodInfo.CreateDelegate(_EventInfo.EventHandlerType, this);
            _EventInfo.AddEventHandler(_Source, _Handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            // Null-conditional so that detaching still works when attach failed before an event
            // was found.
            _EventInfo?.RemoveEventHandler(_Source, _Handler);
            _EventInfo = null;
            _Source = null;

            base.OnDetachingFrom(bindable);
        }

        async void OnEvent(object sender, EventArgs eventArgs)
        {
            // A copy of the list is walked, so changes to Actions while an action is awaited do
            // not disturb the loop.
            foreach (var action in Actions.ToArray())
            {
                action.BindingContext = BindingContext;
                // Each action waits for the one before it; an item that is not an IAction still
                // gets the context but does nothing.
                if (action is IAction act) await act.Execute(sender, eventArgs);
            }
        }
    }
}
