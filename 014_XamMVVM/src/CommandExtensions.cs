using System.Windows.Input;

using Xamarin.Forms;

namespace Xam.MVVM
{
    public static class CommandExtensions
    {
        /// <summary>
        /// Raises CanExecuteChanged of a Xamarin.Forms Command, on the main thread if asked.
        /// </summary>
        public static void ChangeCanExecute(this ICommand command, bool onMainThread)
        {
            if (!(command is Command cmd)) return;
            if (onMainThread) Device.BeginInvokeOnMainThread(cmd.ChangeCanExecute);
            else cmd.ChangeCanExecute();
        }
    }
}
