/*
 * Contract for an asynchronous action run with a sender and parameter, returning success.
 */
using System.Threading.Tasks;

using Xamarin.Forms.Internals;

namespace Xam.MVVM
{
    [Preserve(AllMembers = true)]
    public interface IAction
    {
        Task<bool> Execute(object sender, object parameter);
    }
}
