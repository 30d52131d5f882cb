/*
 * List contract adding whether all items are loaded and whether a page is loading.
 */
namespace Xam.MVVM
{
    public interface IPagedListViewModel : IListViewModel
    {
        bool IsEndReached { get; }

        bool IsPagedLoading { get; }
    }
}
