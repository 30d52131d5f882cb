using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xam.Plugin.SimpleAppIntro.Views;
using Xamarin.Forms;

namespace Xam.Plugin.SimpleAppIntro
{
    /// <summary>
    /// An intro pager of animated slides with a bar below: Skip, the position dots and Next, which
    /// turns into Done on the last slide. Skip and Done run their callback, then close the page
    /// (modal or pushed). Colours are hex strings; the look is applied when the page appears.
    /// </summary>
    public class AnimatedSimpleAppIntro : ContentPage
    {
        private readonly CarouselView _carousel;
        private readonly IndicatorView _indicator;
        private readonly Grid _bar;
        private readonly Button _skipButton;
        private readonly Button _nextButton;
        private readonly Button _doneButton;
        private bool _closing;

        public AnimatedSimpleAppIntro(IEnumerable<Slide> slides)
        {
            Slides = slides.ToList();

            _indicator = new IndicatorView { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            _carousel = new CarouselView
            {
                Loop = false,
                ItemsSource = Slides,
                IndicatorView = _indicator,
                ItemTemplate = new DataTemplate(CreateSlideView)
            };
            _carousel.PositionChanged += (sender, args) => UpdateButtons();

            _skipButton = new Button { HorizontalOptions = LayoutOptions.Start };
            _skipButton.Clicked += async (sender, args) => await SkipAsync();
            _nextButton = new Button { HorizontalOptions = LayoutOptions.End };
            _nextButton.Clicked += async (sender, args) => await NextAsync();
            _doneButton = new Button { HorizontalOptions = LayoutOptions.End };
            _doneButton.Clicked += async (sender, args) => await DoneAsync();

            _bar = new Grid
            {
                Padding = new Thickness(8, 4),
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition(), new ColumnDefinition { Width = GridLength.Auto } }
            };
            _bar.Children.Add(_skipButton, 0, 0);
            _bar.Children.Add(_indicator, 1, 0);
            _bar.Children.Add(_nextButton, 2, 0);
            _bar.Children.Add(_doneButton, 2, 0);

            var grid = new Grid { RowSpacing = 0, RowDefinitions = { new RowDefinition(), new RowDefinition { Height = GridLength.Auto } } };
            grid.Children.Add(_carousel, 0, 0);
            grid.Children.Add(_bar, 0, 1);
            Content = grid;

            UpdateButtons();
        }

        public IList<Slide> Slides { get; }

        /// <summary>
        /// Index of the slide shown.
        /// </summary>
        public int Position => _carousel.Position;

        public string BarColor { get; set; }

        public string SkipButtonBackgroundColor { get; set; }

        public string DoneButtonBackgroundColor { get; set; }

        public string NextButtonBackgroundColor { get; set; }

        public string SkipButtonTextColor { get; set; }

        public string DoneButtonTextColor { get; set; }

        public string NextButtonTextColor { get; set; }

        /// <summary>
        /// Image of the Next button; without one it says "Next".
        /// </summary>
        public string NextButtonImage { get; set; }

        public string SkipText { get; set; } = "Skip";

        public string DoneText { get; set; } = "Done";

        public bool ShowPositionIndicator { get; set; } = true;

        public bool ShowSkipButton { get; set; } = true;

        public bool ShowNextButton { get; set; } = true;

        public Action OnSkipButtonClicked { get; set; }

        public Action OnDoneButtonClicked { get; set; }

        /// <summary>
        /// Moves to the next slide; on the last one it finishes as Done does.
        /// </summary>
        public Task NextAsync()
        {
            if (Position >= Slides.Count - 1)
            {
                return DoneAsync();
            }

            _carousel.Position = Position + 1;
            UpdateButtons();
            return Task.CompletedTask;
        }

        public Task SkipAsync() => CloseAsync(OnSkipButtonClicked);

        public Task DoneAsync() => CloseAsync(OnDoneButtonClicked);

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _bar.BackgroundColor = ToColor(BarColor, _bar.BackgroundColor);
            SetColors(_skipButton, SkipButtonBackgroundColor, SkipButtonTextColor);
            SetColors(_nextButton, NextButtonBackgroundColor, NextButtonTextColor);
            SetColors(_doneButton, DoneButtonBackgroundColor, DoneButtonTextColor);
            _skipButton.Text = SkipText;
            _doneButton.Text = DoneText;
            _nextButton.Text = string.IsNullOrEmpty(NextButtonImage) ? "Next" : null;
            _nextButton.ImageSource = string.IsNullOrEmpty(NextButtonImage) ? null : ImageSource.FromFile(NextButtonImage);
            _indicator.IsVisible = ShowPositionIndicator;
            UpdateButtons();
        }

        /// <summary>
        /// Runs the callback and closes the page once, however often the user taps.
        /// </summary>
        private async Task CloseAsync(Action callback)
        {
            if (_closing)
            {
                return;
            }

            _closing = true;
            callback?.Invoke();

            if (Navigation.ModalStack.LastOrDefault() == this)
            {
                await Navigation.PopModalAsync();
            }
            else if (Navigation.NavigationStack.LastOrDefault() == this)
            {
                await Navigation.PopAsync();
            }
        }

        private void UpdateButtons()
        {
            var last = Position >= Slides.Count - 1;
            _skipButton.IsVisible = ShowSkipButton && !last;
            _nextButton.IsVisible = ShowNextButton && !last;
            _doneButton.IsVisible = last;
        }

        /// <summary>
        /// The animated view shows the slide's Lottie icon; a plain slide has no action button.
        /// </summary>
        private static object CreateSlideView()
        {
            var view = new AnimatedButtonSlideView();
            view.FindByName<Button>("actionButton").IsVisible = false;
            return view;
        }

        private static void SetColors(Button button, string backgroundColor, string textColor)
        {
            button.BackgroundColor = ToColor(backgroundColor, button.BackgroundColor);
            button.TextColor = ToColor(textColor, button.TextColor);
        }

        private static Color ToColor(string hex, Color fallback) => string.IsNullOrEmpty(hex) ? fallback : Color.FromHex(hex);
    }

    /// <summary>
    /// The intro takes its colours as hex texts.
    /// </summary>
    public static class ColorExtensions
    {
        public static string ToHexString(this Color color) => color.ToHex();
    }
}
