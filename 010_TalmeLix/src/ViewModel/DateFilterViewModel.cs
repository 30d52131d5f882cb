/*
 * Drives a date-range filter popup in which the user either ticks one relative-day preset or picks
 * a custom start and end date, then hands the resulting Period to a caller-supplied callback. The
 * constructor wraps the given presets so that each toggle routes to OnTogglePreset, then seeds the
 * controls from the incoming Period, either by ticking the matching preset or by copying the
 * dates. Presets and custom dates are kept mutually exclusive: setting a non-null date unticks
 * every preset, and ticking a preset nulls both dates. Apply prefers a ticked preset over the
 * custom dates; Cancel and Apply both pop the page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using TalmeLix.Helpers;
using TalmeLix.Resources;
using Xam.MVVM;
using Xamarin.Forms;
using static TalmeLix.Helpers.Dialogs;

namespace TalmeLix.ViewModel
{
    public class DateFilterViewModel : BaseViewModel
    {
        #region Fields

        private string _Title;

        private string _Subtitle;

        /// <summary>
        /// Receives the chosen Period on Apply; may be null, in which case Apply only closes the
        /// page.
        /// </summary>
        private readonly CallbackDelegate _Callback;

        private DateTime? _StartDate;

        private DateTime? _EndDate;

        #endregion

        #region Constructors

        public DateFilterViewModel(string title, string subtitle, IEnumerable<DateFilterPreset> presets, Period period, CallbackDelegate callback)
        {
            _Callback = callback;

            Title = title;
            Subtitle = subtitle;

            // Each template is copied into a new preset bound to OnTogglePreset; the copy keeps
            // only StartDays and EndDays, so any IsChecked state on the inputs is not carried
            // over.
            Presets = new ObservableRangeCollection<DateFilterPreset>(
                presets.Select(p => new DateFilterPreset(p, OnTogglePreset)));

            SelectStartDate = new Command(() => OnSelectDate(DateType.StartDate));
            SelectEndDate = new Command(() => OnSelectDate(DateType.EndDate));

            Apply = new Command(OnApply);
            Cancel = new Command(OnCancel);
            Clear = new Command(OnClear);

            // Runs after Presets exists because it ticks presets and otherwise falls back to the
            // dates.
            InitializeFilterControls(period);
        }

        #endregion

        #region Properties

        public ICommand SelectStartDate { get; private set; }

        public ICommand SelectEndDate { get; private set; }

        public ICommand Clear { get; private set; }

        public ICommand Apply { get; private set; }

        public ICommand Cancel { get; private set; }

        public ObservableRangeCollection<DateFilterPreset> Presets { get; private set; }

        public DateTime? StartDate
        {
            get => _StartDate;
            // Assigning a non-null start unticks all presets through OnDateChanged.
            set => SetProperty(ref _StartDate, value, () => OnDateChanged(DateType.StartDate));
        }

        public DateTime? EndDate
        {
            get => _EndDate;
            set => SetProperty(ref _EndDate, value, () => OnDateChanged(DateType.EndDate));
        }

        protected override string PageName => "date-filter";

        public string Title
        {
            get => _Title;
            set => SetProperty(ref _Title, value);
        }

        public string Subtitle
        {
            get => _Subtitle;
            set => SetProperty(ref _Subtitle, value);
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Nulls the dates after unticking, which leaves neither a preset nor a custom range, so a
        /// following Apply reports Period(null, null).
        /// </summary>
        private void OnClear()
        {
            // uncheck all presets
            Presets.ForEach(p => p.IsChecked = false);

            // reset selected dates
            StartDate = default;
            EndDate = default;
        }

        private void OnApply()
        {
            if (!TrySetIsBusy(true)) return;
            try
            {
                // The page is popped before the callback runs, so the callback sees the filter
                // already closed.
                NavigationService.Instance.Pop(this);

                // determine result of user input
                var selectedPreset = Presets.FirstOrDefault(p => p.IsChecked);
                if (selectedPreset != null)
                {
                    // Preset dates are computed from today's date at the moment of Apply, not when
                    // the popup was opened.
                    _Callback?.Invoke(new Period(selectedPreset.StartDate, selectedPreset.EndDate));
                }
                else
                {
                    _Callback?.Invoke(new Period(StartDate, EndDate));
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnCancel()
        {
            if (!TrySetIsBusy(true)) return;
            try
            {
                NavigationService.Instance.Pop(this);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion

        #region Property Events

        /// <summary>
        /// Only a newly set value unticks presets; clearing a date to null does not, which lets
        /// OnTogglePreset null both dates without undoing the tick it has just made.
        /// </summary>
        private void OnDateChanged(DateType dateType)
        {
            if ((dateType == DateType.StartDate && _StartDate.HasValue) ||
                (dateType == DateType.EndDate && _EndDate.HasValue))
            {
                Presets.ForEach(p => p.IsChecked = false);
            }
        }

        #endregion

        #region Functions

        private void InitializeFilterControls(Period period)
        {
            // Seeding happens once per page status, so a reloaded view keeps the user's current
            // choice.
            if (Status.IsLoaded) return;

            var now = DateTime.Now.Date;

            if (period.Start.HasValue &&
                period.End.HasValue)
            {
                // Offsets are measured from today's midnight: on the 10th, a period from the 3rd
                // to the 10th gives -7 and 0 days and ticks a (-7, 0) preset; a boundary with a
                // time of day gives fractional days and matches nothing.
                var start = period.Start.Value - now;
                var end = period.End.Value - now;

                Presets.Where(p => p.StartDays == start.TotalDays && p.EndDays == end.TotalDays)
                       .ForEach(p => p.IsChecked = true);
            }

            // With no matching preset the period is shown as a custom range; null boundaries
            // simply leave the pickers empty.
            if (!Presets.Any(p => p.IsChecked))
            {
                StartDate = period.Start;
                EndDate = period.End;
            }

            Status.IsLoaded = true;
        }

        private void OnSelectDate(DateType dateType)
        {
            // IsBusy only covers opening the picker; the chosen date arrives later through
            // OnDateSelected.
            if (!TrySetIsBusy(true)) return;
            try
            {
                Dialogs.OpenDatePickerDialog(GetDatePromptConfig(dateType));
            }
            finally
            {
                IsBusy = false;
            }
        }

        private DatePromptConfig GetDatePromptConfig(DateType dateType)
        {
            DatePromptConfig config;
            switch (dateType)
            {
                case DateType.StartDate:
                    // The start picker is capped at the current end date and the end picker
                    // floored at the current start, so picked ranges stay ordered.
                    config = new DatePromptConfig
                    {
                        SelectedDate = StartDate,
                        MaximumDate = EndDate
                    };
                    break;
                case DateType.EndDate:
                    config = new DatePromptConfig
                    {
                        MinimumDate = StartDate,
                        SelectedDate = EndDate
                    };
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dateType));
            }

            config.IsCancellable = true;
            config.CancelText = AppResources.button_cancel;
            config.OkText = AppResources.button_ok;
            config.OnAction = OnDateSelected;
            // DateType is echoed back in the result so that the single OnDateSelected handler
            // knows which date to set.
            config.DateType = dateType;

            return config;
        }

        #endregion

        #region Callback Events

        private void OnDateSelected(DatePromptResult result)
        {
            // A cancelled picker leaves both dates untouched.
            if (!result.Ok) return;

            switch (result.DateType)
            {
                case DateType.StartDate:
                    StartDate = result.SelectedDate;
                    // Picking only one side fills the other with the same day, so picking a start
                    // of the 5th with no end gives a one-day range of 5th to 5th.
                    if (!EndDate.HasValue) EndDate = StartDate;
                    break;

                case DateType.EndDate:
                    EndDate = result.SelectedDate;
                    if (!StartDate.HasValue) StartDate = EndDate;
                    break;
            }
        }

        private void OnTogglePreset(DateFilterPreset value)
        {
            if (value == null) return;

            // Tapping a ticked preset unticks it and returns, leaving no selection at all.
            value.IsChecked = !value.IsChecked;

            if (!value.IsChecked) return;

            // NOTE: Reset custom date range on preset selection
            StartDate = default;
            EndDate = default;

            // only allow one selection
            Presets.Where(p => p.StartDays != value.StartDays || p.EndDays != value.EndDays).ForEach(p => p.IsChecked = false);
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Preserve keeps all members through the Xamarin linker so they stay reachable by data
        /// binding.
        /// </summary>
        [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
        public class DateFilterPreset : ObservableObject
        {
            #region Fields

            private bool _IsChecked;

            #endregion

            #region Constructors

            /// <summary>
            /// Template constructor without a toggle command; start may equal end, e.g. (0, 0) for
            /// today only, but start after end throws.
            /// </summary>
            public DateFilterPreset(int start, int end)
            {
                if (start > end)
                {
                    throw new ArgumentException("The value of start can not be larger than the value of end", nameof(start));
                }

                StartDays = start;
                EndDays = end;
            }

            /// <summary>
            /// Binds ToggleChecked to the owning view model's handler, passing this instance; a
            /// null handler throws.
            /// </summary>
            public DateFilterPreset(DateFilterPreset preset, Action<DateFilterPreset> execute)
            {
                if (execute == null)
                {
                    throw new ArgumentNullException(nameof(execute));
                }

                StartDays = preset.StartDays;
                EndDays = preset.EndDays;
                ToggleChecked = new Command(() => execute(this));
            }

            #endregion

            #region Properties

            public ICommand ToggleChecked { get; private set; }

            public bool IsChecked
            {
                get => _IsChecked;
                set => SetProperty(ref _IsChecked, value);
            }

            public int StartDays { get; private set; }

            /// <summary>
            /// Recomputed on every read from the current date, so StartDays -7 read on the 10th
            /// yields the 3rd, and the value moves forward after midnight.
            /// </summary>
            public DateTime StartDate
            {
                get
                {
                    var currentDate = DateTime.Now.Date;
                    return currentDate.AddDays(StartDays);
                }
            }

            public int EndDays { get; private set; }

            public DateTime EndDate
            {
                get
                {
                    var currentDate = DateTime.Now.Date;
                    return currentDate.AddDays(EndDays);
                }
            }

            #endregion
        }

        public delegate void CallbackDelegate(Period period);

        #endregion

    }
}
