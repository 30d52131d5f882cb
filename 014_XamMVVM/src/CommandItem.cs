/*
 * Binds an item to one command that, when executed, hands that item to a synchronous action or an
 * asynchronous function.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xam.MVVM
{
    /// <summary>
    /// Command items
    /// </summary>
    public class CommandItem<TItem> : ObservableObject
    {
        private readonly TItem _Item;
        public CommandItem(TItem item, Action<TItem> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            _Item = item;
            ItemCommand = new Command(() => action(_Item));
        }
        public CommandItem(TItem item, Func<TItem, Task> func)
        {
            if (func == null)
                throw new ArgumentNullException(nameof(func));
            _Item = item;
            // The lambda's task is not given back to Command, so Execute returns at the first
            // await while func keeps running.
            ItemCommand = new Command(async () => await func(_Item));
        }
        public TItem Item { get { return _Item; } }
        public ICommand ItemCommand { get; private set; }
    }

}
