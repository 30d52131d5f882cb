/*
 * Paged list view model contract that also exposes a settable filter reference string.
 */
namespace Xam.MVVM
{
    public interface IFilterPagedListViewModel : IPagedListViewModel
    {
        string FilterReference { get; set; }
    }
}
