/*
 * View model contract that also reports whether the list is refreshing.
 */
namespace Xam.MVVM
{
    public interface IListViewModel : IViewModel
    {
        bool IsRefreshing { get; }
    }
}
