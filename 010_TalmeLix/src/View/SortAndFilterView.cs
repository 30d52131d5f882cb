/*
 * A reusable Xamarin.Forms view holding a sort button and a filter button, whose visibility, tap
 * commands and filter label are driven by bindable properties. Each property's change callback
 * pushes the new value onto the XAML-named elements, and the constructor applies the defaults
 * once, because change callbacks do not fire for default values. Commands take effect by replacing
 * each button's tap gesture recognizer.
 */
using System.Windows.Input;
using TalmeLix.Resources;
using Xam.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SortAndFilterView : ContentView
	{
		/// <summary>
		/// Defaults to false, so the sort button stays hidden unless a caller turns it on.
		/// </summary>
		public static readonly BindableProperty ShowSortButtonProperty = BindableProperty.Create(nameof(ShowSortButton), typeof(bool), typeof(SortAndFilterView), false, propertyChanged: OnShowSortButtonChanged);

		public static readonly BindableProperty ChangeSortingProperty = BindableProperty.Create(nameof(ChangeSorting), typeof(ICommand), typeof(SortAndFilterView), null, propertyChanged: OnChangeSortingChanged);

		/// <summary>
		/// Defaults to true, unlike the sort flag, so the filter button is visible out of the box.
		/// </summary>
		public static readonly BindableProperty ShowFilterButtonProperty = BindableProperty.Create(nameof(ShowFilterButton), typeof(bool), typeof(SortAndFilterView), true, propertyChanged: OnShowFilterButtonChanged);

		public static readonly BindableProperty ChangeFiltersProperty = BindableProperty.Create(nameof(ChangeFilters), typeof(ICommand), typeof(SortAndFilterView), null, propertyChanged: OnChangeFiltersChanged);

		public static readonly BindableProperty FilterCountProperty = BindableProperty.Create(nameof(FilterCount), typeof(int), typeof(SortAndFilterView), 0, propertyChanged: OnFilterCountChanged);

		public SortAndFilterView()
		{
			// Must run first: SortButton, FilterButton and FilterLabel are created here, and the
			// lines below would fail on them before it.
			InitializeComponent();

			// Applies the defaults (sort hidden, filter shown, label built for a count of 0) that
			// the change callbacks never see.
			SortButton.IsVisible = ShowSortButton;
			FilterButton.IsVisible = ShowFilterButton;
			SetFilterLabel(FilterCount);
		}

		public bool ShowSortButton
		{
			get { return (bool)GetValue(ShowSortButtonProperty); }
			set { SetValue(ShowSortButtonProperty, value); }
		}

		public ICommand ChangeSorting
		{
			get { return (ICommand)GetValue(ChangeSortingProperty); }
			set { SetValue(ChangeSortingProperty, value); }
		}

		public bool ShowFilterButton
		{
			get { return (bool)GetValue(ShowFilterButtonProperty); }
			set { SetValue(ShowFilterButtonProperty, value); }
		}

		public ICommand ChangeFilters
		{
			get { return (ICommand)GetValue(ChangeFiltersProperty); }
			set { SetValue(ChangeFiltersProperty, value); }
		}

		public int FilterCount
		{
			get { return (int)GetValue(FilterCountProperty); }
			set { SetValue(FilterCountProperty, value); }
		}

		static void OnShowSortButtonChanged(BindableObject bindable, object o, object n)
		{
			if (bindable is SortAndFilterView ventilationAndFilter)
			{
				ventilationAndFilter.SortButton.IsVisible = ventilationAndFilter.ShowSortButton;
			}
		}

		static void OnChangeSortingChanged(BindableObject bindable, object o, object n)
		{
			if (bindable is SortAndFilterView ventilationAndFilter)
			{
				// Clearing first keeps one recognizer per button, so rebinding does not run old
				// and new commands on one tap; a null command leaves the button with no tap
				// handler.
				ventilationAndFilter.SortButton.GestureRecognizers.Clear();
				if (n is ICommand command)
				{
					ventilationAndFilter.SortButton.GestureRecognizers.Add(new TapGestureRecognizer
					{
						Command = command
					});
				}
			}
		}

		static void OnShowFilterButtonChanged(BindableObject bindable, object o, object n)
		{
			if (bindable is SortAndFilterView ventilationAndFilter)
			{
				ventilationAndFilter.FilterButton.IsVisible = ventilationAndFilter.ShowFilterButton;
			}
		}

		static void OnChangeFiltersChanged(BindableObject bindable, object o, object n)
		{
			if (bindable is SortAndFilterView ventilationAndFilter)
			{
				ventilationAndFilter.FilterButton.GestureRecognizers.Clear();
				if (n is ICommand command)
				{
					ventilationAndFilter.FilterButton.GestureRecognizers.Add(new TapGestureRecognizer
					{
						Command = command
					});
				}
			}
		}

		static void OnFilterCountChanged(BindableObject bindable, object o, object n)
		{
			// Skips rebuilding the label when the value is unchanged; the cast below holds because
			// the property is typed int.
			if (bindable is SortAndFilterView ventilationAndFilter && !Equals(o, n))
			{
				ventilationAndFilter.SetFilterLabel((int)n);
			}
		}

		void SetFilterLabel(int count)
		{
			// Formats the "button_filter" resource as an ICU message with the argument "filters"
			// set to the count, e.g. 3.
			FilterLabel.Text = ConverterHelper.Convert2ICUString("button_filter", new (string, object)[] { ("filters", count) });
		}
	}
}
