/*
 * Base for filter pages. It holds the filters passed in and a callback, and fills the subclass's
 * controls from those filters once, when the page first appears. On apply, the subclass's
 * ActiveFilters are handed back through the callback. Apply and cancel both pop the page, but only
 * apply calls the callback. Each command returns at once when TrySetIsBusy fails and clears IsBusy
 * when done.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    public abstract class BaseFilterViewModel : BaseViewModel
    {
        #region Nested Types

        /// <summary>
        /// Receives the filters chosen when Apply runs; it is awaited after the page is popped.
        /// </summary>
        public delegate Task CallbackDelegate(IEnumerable<IFilter> filters);

        #endregion

        #region Fields

        private readonly CallbackDelegate _Callback;
        private readonly IEnumerable<IFilter> _Filters;

        #endregion

        #region Constructors

        protected BaseFilterViewModel(IEnumerable<IFilter> filters, CallbackDelegate callback)
        {
            _Callback = callback;
            _Filters = filters;

            Apply = new Command(async () => await OnApplyAsync());
            Cancel = new Command(OnCancel);
            Clear = new Command(OnClear);
            PageAppearing = new Command(async () => await OnPageAppearingAsync());
        }

        #endregion

        #region Properties

        public ICommand Clear { get; private set; }

        public ICommand Apply { get; private set; }

        public ICommand Cancel { get; private set; }

        public ICommand PageAppearing { get; private set; }

        protected abstract IEnumerable<IFilter> ActiveFilters { get; }

        /// <summary>
        /// The filters given to the constructor, for subclasses to reset to or compare against.
        /// </summary>
        protected IEnumerable<IFilter> InitialFilters => _Filters;

        #endregion

        #region Methods

        protected abstract void OnClear();

        protected abstract Task InitializeFilterControlsAsync(IEnumerable<IFilter> filters);

        private async Task OnApplyAsync()
        {
            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                // The page is popped before the callback is awaited; a null callback just closes
                // the page.
                NavigationService.Instance.Pop(this);

                if (_Callback != null)
                {
                    await _Callback(ActiveFilters);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnCancel()
        {
            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                NavigationService.Instance.Pop(this);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Initializes the controls only on the first appearance. Status.IsLoaded is set only after
        /// InitializeFilterControlsAsync succeeds, so a failed attempt leaves it false.
        /// </summary>
        private async Task OnPageAppearingAsync()
        {
            if (!TrySetIsBusy())
            {
                return;
            }

            try
            {
                if (Status.IsLoaded)
                {
                    return;
                }

                await InitializeFilterControlsAsync(_Filters);

                Status.IsLoaded = true;
            }
            catch (Exception ex)
            {
                // A failure during initialization is tracked and closes the filter page.
                AnalyticsService.Instance?.TrackException(ex);
                NavigationService.Instance.Pop(this);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
    }
}
