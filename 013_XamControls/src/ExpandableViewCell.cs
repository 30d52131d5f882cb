/*
 * Gives a list cell a bindable IsExpanded flag and, on iOS only, raises IsExpandedChanged when the
 * value really changes while the cell sits in a ListView with uneven rows.
 */
using System;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.Controls
{
    [Preserve(AllMembers = true)]
    public class ExpandableViewCell : CustomSelectionViewCell
    {
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(ExpandableViewCell), default(bool), BindingMode.OneWay, propertyChanged: OnExpandedChanged);

        /// <summary>
        /// True only while IsExpandedChanged handlers run, so a handler that changes IsExpanded
        /// again does not raise the event recursively.
        /// </summary>
        private bool _IsExpandedQueued;

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler IsExpandedChanged;

        private static void OnExpandedChanged(BindableObject bindable, object o, object n)
        {
            // On any other platform the change is stored but no event is raised.
            if (Device.RuntimePlatform != "iOS")
            {
                return;
            }

            if (bindable is ExpandableViewCell cell)
            {
                if (!Equals(o, n))
                {
                    cell.OnIsExpandedChanged();
                }
            }
        }

        private void OnIsExpandedChanged()
        {
            if (_IsExpandedQueued)
            {
                return;
            }

            // Cells whose parent is not a ListView, or whose ListView has fixed row heights, never
            // raise the event.
            if (Parent is ListView listView && listView.HasUnevenRows)
            {
                _IsExpandedQueued = true;
                IsExpandedChanged?.Invoke(this, EventArgs.Empty);
                _IsExpandedQueued = false;
            }
        }
    }
}
