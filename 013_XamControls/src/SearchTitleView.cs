/*
 * Puts a label and a search bar in one row with an image and shows only one of the two at a time;
 * the search bar's visibility is the only state the view holds. Each inner control binds to this
 * view's own bindable properties with the view as source, so callers bind Title, SearchText and
 * the commands while the inner bindings ignore the inherited BindingContext. Tapping the image
 * switches modes, and changes to SearchText, whether typed or set by the view model, open the bar
 * and run ClearCommand.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xam.Controls
{
	/// <summary>
	/// A navigation title with a search icon. Tapping the icon swaps the title for a search bar;
	/// its search button runs SearchCommand. Clearing the text, or tapping the icon again, runs
	/// ClearCommand and brings the title back.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class SearchTitleView : ContentView
	{
		public static readonly BindableProperty TitleProperty =
			BindableProperty.Create(nameof(Title), typeof(string), typeof(SearchTitleView), string.Empty);

		public static readonly BindableProperty TitleStyleProperty =
			BindableProperty.Create(nameof(TitleStyle), typeof(Style), typeof(SearchTitleView));

		public static readonly BindableProperty PlaceHolderTextProperty =
			BindableProperty.Create(nameof(PlaceHolderText), typeof(string), typeof(SearchTitleView));

		/// <summary>
		/// Two-way, so the typed text reaches the view model; a text set from there opens the search bar.
		/// </summary>
		public static readonly BindableProperty SearchTextProperty =
			BindableProperty.Create(nameof(SearchText), typeof(string), typeof(SearchTitleView), null, BindingMode.TwoWay,
				propertyChanged: OnSearchTextPropertyChanged);

		public static readonly BindableProperty SearchCommandProperty =
			BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchTitleView));

		public static readonly BindableProperty ClearCommandProperty =
			BindableProperty.Create(nameof(ClearCommand), typeof(ICommand), typeof(SearchTitleView));

		public static readonly BindableProperty SearchBarStyleProperty =
			BindableProperty.Create(nameof(SearchBarStyle), typeof(Style), typeof(SearchTitleView));

		public static readonly BindableProperty SearchImageProperty =
			BindableProperty.Create(nameof(SearchImage), typeof(ImageSource), typeof(SearchTitleView));

		public static readonly BindableProperty SearchImageStyleProperty =
			BindableProperty.Create(nameof(SearchImageStyle), typeof(Style), typeof(SearchTitleView));

		private readonly Label _title;
		private readonly SearchBar _searchBar;

		public SearchTitleView()
		{
			_title = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
			// The explicit source ties the label to this view's Title and TitleStyle, not to the
			// BindingContext the page passes down.
			_title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
			_title.SetBinding(StyleProperty, new Binding(nameof(TitleStyle), source: this));

			_searchBar = new SearchBar { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, IsVisible = false };
			// This binding is two-way, as SearchTextProperty is, so typed text flows out through
			// SearchText and text set from outside shows in the bar.
			_searchBar.SetBinding(SearchBar.TextProperty, new Binding(nameof(SearchText), BindingMode.TwoWay, source: this));
			_searchBar.SetBinding(SearchBar.PlaceholderProperty, new Binding(nameof(PlaceHolderText), source: this));
			// The search bar runs this command from its search button; no SearchCommandParameter
			// is bound, so the command receives null.
			_searchBar.SetBinding(SearchBar.SearchCommandProperty, new Binding(nameof(SearchCommand), source: this));
			_searchBar.SetBinding(StyleProperty, new Binding(nameof(SearchBarStyle), source: this));

			var image = new Image { VerticalOptions = LayoutOptions.Center };
			image.SetBinding(Image.SourceProperty, new Binding(nameof(SearchImage), source: this));
			image.SetBinding(StyleProperty, new Binding(nameof(SearchImageStyle), source: this));
			image.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnSearchImageTapped) });

			Content = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children = { _title, _searchBar, image }
			};
		}

		public string Title
		{
			get => (string)GetValue(TitleProperty);
			set => SetValue(TitleProperty, value);
		}

		public Style TitleStyle
		{
			get => (Style)GetValue(TitleStyleProperty);
			set => SetValue(TitleStyleProperty, value);
		}

		public string PlaceHolderText
		{
			get => (string)GetValue(PlaceHolderTextProperty);
			set => SetValue(PlaceHolderTextProperty, value);
		}

		public string SearchText
		{
			get => (string)GetValue(SearchTextProperty);
			set => SetValue(SearchTextProperty, value);
		}

		public ICommand SearchCommand
		{
			get => (ICommand)GetValue(SearchCommandProperty);
			set => SetValue(SearchCommandProperty, value);
		}

		public ICommand ClearCommand
		{
			get => (ICommand)GetValue(ClearCommandProperty);
			set => SetValue(ClearCommandProperty, value);
		}

		public Style SearchBarStyle
		{
			get => (Style)GetValue(SearchBarStyleProperty);
			set => SetValue(SearchBarStyleProperty, value);
		}

		public ImageSource SearchImage
		{
			get => (ImageSource)GetValue(SearchImageProperty);
			set => SetValue(SearchImageProperty, value);
		}

		public Style SearchImageStyle
		{
			get => (Style)GetValue(SearchImageStyleProperty);
			set => SetValue(SearchImageStyleProperty, value);
		}

		/// <summary>
		/// True while the search bar is shown instead of the title.
		/// </summary>
		private bool IsSearching => _searchBar.IsVisible;

		private void OnSearchImageTapped()
		{
			if (IsSearching)
			{
				// Clearing before hiding lets OnSearchTextPropertyChanged run ClearCommand if
				// there was text; if SearchText is already null, no change is raised and
				// ClearCommand does not run.
				SearchText = null;
				SetSearching(false);
				return;
			}

			SetSearching(true);
			// Focus is asked for after SetSearching, so the bar is already visible when it is
			// requested.
			_searchBar.Focus();
		}

		private void SetSearching(bool searching)
		{
			_searchBar.IsVisible = searching;
			// The label and the bar always get opposite visibility, so IsSearching can read the
			// mode from the bar alone.
			_title.IsVisible = !searching;
		}

		private static void OnSearchTextPropertyChanged(BindableObject bindable, object o, object n)
		{
			// The callback is static and shared by every instance, so the instance comes from the
			// bindable argument.
			if (!(bindable is SearchTitleView view))
				return;

			// Any non-empty text opens the bar; for example, a view model setting "abc" while the
			// title shows switches to search mode.
			if (!string.IsNullOrEmpty(n as string))
			{
				view.SetSearching(true);
			}
			else if (!string.IsNullOrEmpty(o as string))
			{
				// The text was cleared: the list goes back to its unfiltered state.
				var command = view.ClearCommand;
				// A null command, or one that cannot execute, is skipped. Emptied text only runs
				// ClearCommand; the bar stays open until the image is tapped.
				if (command?.CanExecute(null) == true)
					command.Execute(null);
			}
		}
	}
}
