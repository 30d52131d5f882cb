/*
 * A bindable action that sets one property of TargetObject by reflection when it runs. Execute
 * looks up PropertyName on the target's runtime type and converts a text Value into that
 * property's type. It then writes the value and reports through the returned task whether it did
 * so.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    /// <summary>
    /// Sets the named property of the target; a text Value ("False") is converted to the property type.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SetPropertyAction : BindableObject, IAction
    {
        public static readonly BindableProperty TargetObjectProperty = BindableProperty.Create(nameof(TargetObject), typeof(object), typeof(SetPropertyAction), default(object));

        public object TargetObject
        {
            get { return GetValue(TargetObjectProperty); }
            set { SetValue(TargetObjectProperty, value); }
        }

        public static readonly BindableProperty PropertyNameProperty = BindableProperty.Create(nameof(PropertyName), typeof(string), typeof(SetPropertyAction), default(string));

        public string PropertyName
        {
            get { return (string)GetValue(PropertyNameProperty); }
            set { SetValue(PropertyNameProperty, value); }
        }

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(SetPropertyAction), default(object));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public Task<bool> Execute(object sender, object parameter)
        {
            var property = TargetObject?.GetType().GetRuntimeProperty(PropertyName);
            // A null target, or a name the target's type has no public property for, gives false
            // without writing anything.
            if (property == null) return Task.FromResult(false);

            // Text goes through Enum.Parse for enum properties and through Convert.ChangeType with
            // the invariant culture otherwise. So "False" on a bool property gives false, and
            // "1.5" on a double gives 1.5 whatever the device culture is. Non-text values, and
            // text for string properties, are written as they are.
            var value = Value is string text && property.PropertyType != typeof(string)
                ? (property.PropertyType.GetTypeInfo().IsEnum ? Enum.Parse(property.PropertyType, text) : Convert.ChangeType(text, property.PropertyType, CultureInfo.InvariantCulture))
                : Value;
            property.SetValue(TargetObject, value);
            return Task.FromResult(true);
        }
    }
}
