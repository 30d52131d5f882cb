/*
 * Base for bindable objects. SetProperty writes a backing field only when the new value differs.
 * It then raises PropertyChanged under the calling property's name and runs an optional follow-up
 * action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Stores the value and raises the change, then runs onChanged; an equal value does nothing.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, Action onChanged = null, [CallerMemberName] string propertyName = null)
        {
            // Uses the default equality comparer. Setting "a" over "a" raises nothing and returns
            // false, so bindings are not refreshed for no change.
            if (EqualityComparer<T>.Default.Equals(backingStore, value)) return false;
            backingStore = value;
            OnPropertyChanged(propertyName);
            // Runs after listeners have already seen the new value, so it can set other properties
            // based on it.
            onChanged?.Invoke();
            return true;
        }

        protected bool SetProperty<T>(ref T backingStore, T value, string propertyName, Action onChanged = null) =>
            SetProperty(ref backingStore, value, onChanged, propertyName);
    }
}
