/*
 * Wraps one notification for binding, with a read flag and a command that marks it read through a
 * caller-supplied async callback. The flag changes first and is set back if the callback reports
 * failure. Dummy entries, which carry display text only, never call the callback.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xam.MVVM;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class NotificationItem<TItem> : ObservableObject
        where TItem : class
    {
        private readonly TItem _Item;
        private bool _IsRead;

        private readonly Func<TItem, bool, Task<bool>> _SetStatusFunc;

        public NotificationItem(TItem item, bool isRead, Func<TItem, bool, Task<bool>> setReadStatusFunc, bool isDummy = false, string dummyText = null)
        {
            _Item = item;
            IsDummy = isDummy;
            DummyText = dummyText;
            IsRead = isRead;
            
            // A null callback fails construction; the other members are already assigned by then.
            _SetStatusFunc = setReadStatusFunc ?? throw new ArgumentNullException(nameof(setReadStatusFunc));
            SetReadStatus = new Xamarin.Forms.Command(async () => await OnSetReadStatusAsync());
        }

        public TItem Item => _Item;
        public bool IsDummy { get; set; }
        public string DummyText { get; set; }


        public ICommand SetReadStatus { get; private set; }
        public bool IsRead
        {
            get { return _IsRead; }
            set { SetProperty(ref _IsRead, value); }
        }

        /// <summary>
        /// Only unread, non-dummy items change. For example, IsRead false becomes true and the
        /// callback gets true; if it returns false, IsRead goes back to false.
        /// </summary>
        private async Task OnSetReadStatusAsync()
        {
            if (IsRead || IsDummy || _SetStatusFunc == null)
                return;

            IsRead = !IsRead;
            if (!await _SetStatusFunc.Invoke(Item, IsRead))
            {
                IsRead = !IsRead;
            }
        }
    }
}
