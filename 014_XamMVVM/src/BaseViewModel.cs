/*
 * Base for view models: a lock-guarded IsBusy flag and a lazily created ViewModelStatus whose
 * changes are re-raised as a change of Status. Status updates can be batched: BeginUpdateStatus
 * mutes the forwarding and EndUpdateStatus re-enables it, raising one Status notification.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

using static System.Math;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public abstract class BaseViewModel : ObservableObject, IViewModel
    {
        readonly object _IsBusyLock = new object();
        bool _IsBusy;
        public bool IsBusy
        {
            get { lock (_IsBusyLock) { return _IsBusy; } }
            protected set
            {
                // Only the read and write are locked; OnIsBusyChanged and the notification run
                // after the lock is released.
                lock (_IsBusyLock)
                    if (Equals(_IsBusy, value)) return;
                    else _IsBusy = value;

                OnIsBusyChanged();
                OnPropertyChanged();
            }
        }

        protected abstract string PageName { get; }

        protected virtual ViewModelStatus GetStatus => new ViewModelStatus(PageName);

        ViewModelStatus _Status;
        public ViewModelStatus Status
        {
            get
            {
                // Created on first access through GetStatus; the handler forwards each of its
                // changes unless forwarding is muted.
                if (_Status is null)
                {
                    _Status = GetStatus;
                    _Status.PropertyChanged += (s, e) => { if (RaiseStatusChanged) OnPropertyChanged(nameof(Status)); };
                }
                return _Status;
            }
        }

        bool RaiseStatusChanged
        {
            get { return _RaiseStatusChanged; }
            set
            {
                if (_RaiseStatusChanged == value) return;
                _RaiseStatusChanged = value;
                // Turning forwarding back on raises one Status change to cover whatever changed
                // while it was off.
                if (value) OnPropertyChanged(nameof(Status));
            }
        }
        bool _RaiseStatusChanged = true;

        protected BaseViewModel() { }

        protected virtual void OnIsBusyChanged() { }

        /// <summary>
        /// Returns false when IsBusy already has the requested value, so callers can use it as a
        /// gate: only the caller that flips it proceeds.
        /// </summary>
        protected bool TrySetIsBusy(bool value = true)
        {
            lock (_IsBusyLock)
                if (Equals(_IsBusy, value)) return false;
                else _IsBusy = value;

            OnIsBusyChanged();
            OnPropertyChanged(nameof(IsBusy));
            return true;
        }

        protected bool SetCanExecute(ref bool backingStore, bool value, ICommand command, Action onChanged = null)
        {
            if (backingStore == value) return false;
            backingStore = value;
            command?.ChangeCanExecute(true);
            onChanged?.Invoke();
            return true;
        }

        protected void BeginUpdateStatus() => RaiseStatusChanged = false;

        protected void EndUpdateStatus() => RaiseStatusChanged = true;

        protected void SetStatus(bool isSuccess = true, bool isLoaded = true, bool? hasNoData = null)
        {
            // The saved flag is restored afterwards: outside a batch the three writes stay silent
            // and restoring true raises one Status change; inside a batch nothing is raised until
            // EndUpdateStatus.
            var isRaiseChanged = RaiseStatusChanged;
            RaiseStatusChanged = false;
            try
            {
                Status.IsSuccess = isSuccess;
                Status.IsLoaded = isLoaded;
                if (hasNoData != null) Status.HasNoData = hasNoData.Value;
            }
            finally { RaiseStatusChanged = isRaiseChanged; }
        }
    }
}
