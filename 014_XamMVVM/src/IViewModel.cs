/*
 * Minimal view model contract: a busy flag and the current status object.
 */
namespace Xam.MVVM
{
    public interface IViewModel
    {
        bool IsBusy { get; }

        ViewModelStatus Status { get; }
    }
}
