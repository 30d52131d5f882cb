/*
 * Backs the invoice filter page: it turns a list of incoming filters into editable date ranges,
 * three status flags and a checkable currency list, and turns those controls back into filters
 * through ActiveFilters. InitializeFilterControlsAsync reads the incoming filters by key, then
 * loads the currency list from the server or, when offline, from the cache, and checks the
 * currencies that were already selected. Date ranges are edited on a separate date filter page
 * opened by the Select commands, and the chosen period comes back through OnDateChange. OnClear
 * resets every control, and GetActiveFilters emits a filter only for a control that holds a value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Api.Common.Sdk;
using Api.MISADEX.Sdk;
using Api.MISADEX.Sdk.Invoices;
using Api.MISADEX.Sdk.Models.Invoices;
using Xam.MVVM;
using Xamarin.Forms;

namespace TalmeLix.ViewModel
{
    /// <summary>
    /// View model implementing the invoices filter view.
    /// </summary>
    public class InvoiceFilterViewModel : BaseFilterViewModel
    {
        private string _Title;
        /// <summary>
        /// Backing store for AllCurrencies; it can stay null when neither the server nor the cache
        /// supplies data, and the property getter then reads it as an empty sequence.
        /// </summary>
        private IEnumerable<Currency> _AllCurrencies;
        /// <summary>
        /// Start and End of each period are optional, and a missing bound produces no filter in
        /// GetActiveFilters.
        /// </summary>
        private Period _InvoiceDate;
        private Period _DueDate;
        private bool _IsStatusOverdue;
        private bool _IsStatusOpen;
        private bool _IsStatusPaid;


        /// <summary>
        /// Initialize a new view model with the given filters and callback.
        /// </summary>
        /// <param name="title">The title of the page.</param>
        /// <param name="filters">The current filters.</param>
        /// <param name="callback">The callback delegate to trigger when applying the filters.</param>
        public InvoiceFilterViewModel(string title, IEnumerable<IFilter> filters, CallbackDelegate callback)
            : base(filters, callback)
        {
            this.Title = title;

            // Create the collections
            this.Currencies = new ObservableRangeCollection<CheckableItem<Currency, string>>();

            // Create the commands
            this.SelectInvoiceDate = new Command<string>(async (label) => await this.OnSelectDateAsync(label, DateType.InvoiceDate));
            // The date kind is fixed per command, so one handler serves both and OnDateChange
            // knows which property to update; the command parameter is only the label passed on to
            // the date page.
            this.SelectDueDate = new Command<string>(async (label) => await this.OnSelectDateAsync(label, DateType.DueDate));
            // Each toggle flips its flag through the property setter, so bound views see the
            // change.
            this.ToggleIsStatusOverdue = new Command(() => this.IsStatusOverdue = !this.IsStatusOverdue);
            this.ToggleIsStatusOpen = new Command(() => this.IsStatusOpen = !this.IsStatusOpen);
            this.ToggleIsStatusPaid = new Command(() => this.IsStatusPaid = !this.IsStatusPaid);

            // When no analytics instance exists, the view is not tracked and construction still
            // completes.
            AnalyticsService.Instance?.TrackView(this.PageName);
        }


        #region -- Public properties --
        /// <summary>
        /// Access the title of the page.
        /// </summary>
        public string Title
        {
            get => this._Title;

            set => base.SetProperty(ref this._Title, value);
        }

        /// <summary>
        /// Access the command to select the invoice date.
        /// </summary>
        public ICommand SelectInvoiceDate { get; private set; }

        /// <summary>
        /// Access the command to select the due date.
        /// </summary>
        public ICommand SelectDueDate { get; private set; }

        /// <summary>
        /// Access the command to toggle the "status overdue" flag.
        /// </summary>
        public ICommand ToggleIsStatusOverdue { get; private set; }

        /// <summary>
        /// Access the command to toggle the "status open" flag.
        /// </summary>
        public ICommand ToggleIsStatusOpen { get; private set; }

        /// <summary>
        /// Access the command to toggle the "status paid" flag.
        /// </summary>
        public ICommand ToggleIsStatusPaid { get; private set; }

        /// <summary>
        /// Access the invoice date filter.
        /// </summary>
        public Period InvoiceDate
        {
            get => this._InvoiceDate;

            private set => base.SetProperty(ref this._InvoiceDate, value);
        }

        /// <summary>
        /// Access the due date filter.
        /// </summary>
        public Period DueDate
        {
            get => this._DueDate;

            private set => base.SetProperty(ref this._DueDate, value);
        }

        /// <summary>
        /// Access the flag indicating if the status is overdue.
        /// </summary>
        public bool IsStatusOverdue
        {
            get => this._IsStatusOverdue;

            set => base.SetProperty(ref this._IsStatusOverdue, value);
        }

        /// <summary>
        /// Access the flag indicating if the status is open.
        /// </summary>
        public bool IsStatusOpen
        {
            get => this._IsStatusOpen;

            set => base.SetProperty(ref this._IsStatusOpen, value);
        }

        /// <summary>
        /// Access the flag indicating if the status is paid.
        /// </summary>
        public bool IsStatusPaid
        {
            get => this._IsStatusPaid;

            set => base.SetProperty(ref this._IsStatusPaid, value);
        }

        /// <summary>
        /// Access the collection of currency filters.
        /// </summary>
        public ObservableRangeCollection<CheckableItem<Currency, string>> Currencies { get; private set; }
        #endregion


        #region -- Overrides --
        /// <summary>
        /// Reset the filters to their default values and clear all field contents.
        /// </summary>
        protected override void OnClear()
        {
            // Reset all filters
            this.InvoiceDate = Period.Empty;
            this.DueDate = Period.Empty;
            this.IsStatusOverdue = false;
            this.IsStatusOpen = false;
            this.IsStatusPaid = false;
            // Currencies are unchecked rather than removed, so the loaded list stays available
            // without another load.
            this.Currencies.ForEach(c => c.IsChecked = false);
        }
        #endregion


        #region -- Overrides --
        /// <summary>
        /// Initialize the filter controls from the filter collection.
        /// </summary>
        /// <param name="filters">The filter collection.</param>
        /// <returns>The task to await.</returns>
        protected override async Task InitializeFilterControlsAsync(IEnumerable<IFilter> filters)
        {
            try
            {
                // Determine and assign the predefined values
                if (filters != null && filters.Any())
                {
                    // Initialize the filters
                    Period invoiceDate = this.InvoiceDate;

                    // When several filters share a key, ForEach applies them in order and the last
                    // one wins: from-filters A and then B leave Start at B.
                    filters.Where(f => f.Key == "invoiceDateFrom")
                           .Cast<IFilterT<DateTime>>()
                           .ForEach(f => invoiceDate.Start = f.Value);

                    filters.Where(f => f.Key == "invoiceDateTo")
                           .Cast<IFilterT<DateTime>>()
                           .ForEach(f => invoiceDate.End = f.Value);

                    this.InvoiceDate = invoiceDate;

                    Period dueDate = this.DueDate;

                    filters.Where(f => f.Key == "paymentDueDateFrom")
                           .Cast<IFilterT<DateTime>>()
                           .ForEach(f => dueDate.Start = f.Value);

                    filters.Where(f => f.Key == "paymentDueDateTo")
                           .Cast<IFilterT<DateTime>>()
                           .ForEach(f => dueDate.End = f.Value);

                    this.DueDate = dueDate;

                    filters.Where(f => f.Key == "invoiceStatusCodes")
                           .Cast<IFilterT<IEnumerable<InvoiceStatusInfo>>>()
                           .ForEach(f =>
                           {
                               // A null value list makes the ?.Any expression null, and comparing
                               // it with true gives false, so all three flags clear; a list
                               // holding only Paid sets just IsStatusPaid. With several status
                               // filters, the last one decides all three flags.
                               this.IsStatusOverdue = f.Value?.Any(v => v == InvoiceStatusInfo.Overdue) == true;
                               this.IsStatusOpen = f.Value?.Any(v => v == InvoiceStatusInfo.Open) == true;
                               this.IsStatusPaid = f.Value?.Any(v => v == InvoiceStatusInfo.Paid) == true;
                           });
                }

                // Initialize the all currencies
                await this.LoadCurrenciesAsync();

                // Currencies are loaded first, so the list exists before any are checked. Unlike
                // the status filters, the first currency filter wins here; with no filters or no
                // currency filter, the selection is empty and every currency starts unchecked.
                IEnumerable<string> selectedCurrencies = filters?.Where(f => f.Key == "currencyCodes")
                                                                 .Cast<IFilterT<IEnumerable<string>>>()
                                                                 .Select(f => f.Value)
                                                                 .FirstOrDefault()
                                                         ?? Enumerable.Empty<string>();

                // The whole list is replaced in one call. Matching is ordinal and case-sensitive,
                // so a selected "usd" would not check a currency whose code is "USD". If loading
                // produced no currencies, the list ends empty and any selected codes are dropped.
                this.Currencies.ReplaceRange(this.AllCurrencies.Select(i => new CheckableItem<Currency, string>(i)
                {
                    Key = i.CurrencyCode,
                    Value = i.CurrencyCode,
                    IsChecked = selectedCurrencies.Any(cc => String.Equals(cc, i.CurrencyCode, StringComparison.Ordinal))
                }));
            }
            catch (Exception e)
            {
                // Report the error
                Console.WriteLine(e.Message);
                // Any failure in this method, including a filter whose value is not of the type
                // the cast expects, is only logged; the page stays open with whatever controls
                // were set before it.
                AnalyticsService.Instance?.TrackException(e);
            }
        }
        #endregion


        #region -- Command implementation --
        private async Task OnSelectDateAsync(string label, DateType dateType)
        {
            // TrySetIsBusy refuses the call while the busy flag is held, so a repeated tap cannot
            // open a second date page; the finally block clears the flag even when navigation
            // throws.
            if (!this.TrySetIsBusy())
                return;

            try
            {
                switch (dateType)
                {
                    case DateType.InvoiceDate:
                        // The invoice-date presets pair a non-positive first argument with zero,
                        // and the due-date presets below mirror them with zero first and a
                        // non-negative second. The current period is passed so the page opens on
                        // it.
                        var invoiceDatePresets = new[] { new DateFilterViewModel.DateFilterPreset(-6, 0), new DateFilterViewModel.DateFilterPreset(-13, 0), new DateFilterViewModel.DateFilterPreset(-29, 0), new DateFilterViewModel.DateFilterPreset(-59, 0) };
                        // The chosen period arrives through the callback, which routes it to
                        // OnDateChange with the date kind captured here.
                        await NavigationService.Instance.DateFilterAsync(label, this.Title, invoiceDatePresets, this.InvoiceDate, p => this.OnDateChange(dateType, p));
                        break;

                    case DateType.DueDate:
                        var dueDatePresets = new[] { new DateFilterViewModel.DateFilterPreset(0, 6), new DateFilterViewModel.DateFilterPreset( 0, 13), new DateFilterViewModel.DateFilterPreset(0,  29), new DateFilterViewModel.DateFilterPreset(0,  59) };
                        await NavigationService.Instance.DateFilterAsync(label, this.Title, dueDatePresets, this.DueDate, p => this.OnDateChange(dateType, p));
                        break;
                }
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        private void OnDateChange(DateType dateType, Period period)
        {
            switch (dateType)
            {
                case DateType.InvoiceDate:
                    this.InvoiceDate = period;
                    break;

                // Any value other than InvoiceDate updates DueDate, which covers the enum's only
                // other member.
                default:
                    this.DueDate = period;
                    break;
            }
        }
        #endregion


        #region -- Private helpers --
        private IEnumerable<IFilter> GetActiveFilters()
        {
            // Filters are added in a fixed order: invoice date bounds, due date bounds, statuses,
            // then currencies. Each date bound is handled on its own, so a period with only an End
            // yields a single to-filter.
            Collection<IFilter> filters = new Collection<IFilter>();

            // Invoice date
            if (this.InvoiceDate.Start != null)
            {
                filters.Add(InvoicesFilter.ForInvoiceDateFrom(this.InvoiceDate.Start.Value));
            }

            if (this.InvoiceDate.End != null)
            {
                filters.Add(InvoicesFilter.ForInvoiceDateTo(this.InvoiceDate.End.Value));
            }

            // Due date
            if (this.DueDate.Start != null)
            {
                filters.Add(InvoicesFilter.ForPaymentDueDateFrom(this.DueDate.Start.Value));
            }

            if (this.DueDate.End != null)
            {
                filters.Add(InvoicesFilter.ForPaymentDueDateTo(this.DueDate.End.Value));
            }

            // State
            if (this.IsStatusOverdue || this.IsStatusOpen || this.IsStatusPaid)
            {
                Collection<InvoiceStatusInfo> states = new Collection<InvoiceStatusInfo>();

                if (this.IsStatusOverdue)
                {
                    states.Add(InvoiceStatusInfo.Overdue);
                }

                if (this.IsStatusOpen)
                {
                    states.Add(InvoiceStatusInfo.Open);
                }

                if (this.IsStatusPaid)
                {
                    states.Add(InvoiceStatusInfo.Paid);
                }

                filters.Add(InvoicesFilter.ForInvoiceStatusCodes(states));
            }

            // Currency
            if (this.Currencies.Any(c => c.IsChecked))
            {
                // Each item's Key was set to its currency code when the list was built, so this
                // filter lists the codes of the checked items in list order.
                filters.Add(InvoicesFilter.ForCurrencyCodes(this.Currencies.Where(c => c.IsChecked)
                                                                           .Select(c => c.Key)));
            }

            return filters;
        }
        #endregion

        #region -- Overrides --
        /// <summary>
        /// Access the page name for analytics.
        /// </summary>
        protected override string PageName => "invoice-filter";

        /// <summary>
        /// Access the active filter collection.
        /// </summary>
        protected override IEnumerable<IFilter> ActiveFilters => this.GetActiveFilters();
        #endregion


        #region -- Internal properties --
        /// <summary>
        /// Access the list of all available currencies.
        /// </summary>
        private IEnumerable<Currency> AllCurrencies { get => this._AllCurrencies ?? Enumerable.Empty<Currency>(); set => this._AllCurrencies = value; }
        #endregion


        #region -- Private helpers --
        private async Task LoadCurrenciesAsync()
        {
            try
            {
                // When offline, the list comes from the cache instead and the server call is
                // skipped.
                if (!await ViewModelHelper.IsConnectedAsync(true))
                {
                    await this.GetCachedDataAsync();
                    return;
                }

                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

                // Refresh the data from the server
                IEnumerable<Currency> currencies = await ApiClient.Invoices.GetCurrenciesAsync(ApiClient.WithBearerTokenAsync, cancellationTokenSource.Token);
                // A null response leaves the previous list in place and skips caching. Otherwise
                // the list is sorted by currency code, made into an array, and cached under
                // "currency" for one day from local now.
                if (currencies != null)
                {
                    // Order and post it
                    this.AllCurrencies = currencies.OrderBy(o => o.CurrencyCode).ToArray();

                    // Store it in the cache
                    await Cache.StoreInCacheAsync("currency", this.AllCurrencies,
                                                  new DateTimeOffset(DateTime.Now).AddDays(1));
                }
            }
            catch (System.Security.SecurityException e)
            {
                // Only this exact message, compared ignoring case, leads to SetStatus and keeps
                // the user on the page; any other security error sends the user to login.
                if (String.Compare(e.Message, "Insufficient party authorization.", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.SetStatus(true, true, true);
                }
                else
                {
                    await ViewModelHelper.NavigateToLoginAsync(true);
                }
            }
            catch (Exception e)
            {
                // Report the error
                AnalyticsService.Instance?.TrackException(e);

                // On failure, navigate back
                NavigationService.Instance.Pop(this);
            }
        }

        /// <summary>
        /// Reads the list that LoadCurrenciesAsync cached under "currency". A failure is only
        /// tracked and leaves AllCurrencies as it was; if the cache returns null, the AllCurrencies
        /// getter reads it as empty.
        /// </summary>
        private async Task GetCachedDataAsync()
        {
            try
            {
                this.AllCurrencies = await Cache.GetObjectFromCacheAsync<List<Currency>>("currency");
            }
            catch (Exception e)
            {
                // Report the error
                AnalyticsService.Instance?.TrackException(e);
            }
        }
        #endregion


        #region -- Internal classes --
        /// <summary>
        /// Selects which Period property a date selection updates.
        /// </summary>
        private enum DateType { InvoiceDate , DueDate }
        #endregion
    }
}
