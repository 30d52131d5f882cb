using Xamarin.Forms;

namespace Xam.Plugin.SimpleAppIntro
{
    /// <summary>
    /// One page of the intro, bound by the slide views. Colours are hex strings ("#RRGGBB").
    /// The page may restyle its slides until it is shown.
    /// </summary>
    public class Slide
    {
        public Slide(SlideConfig config)
        {
            Title = config.Title;
            Description = config.Description;
            Icon = config.Icon;
        }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Icon { get; set; }

        public string Color { get; set; }

        public string TitleTextColor { get; set; }

        public string DescriptionTextColor { get; set; }

        public FontAttributes TitleFontAttributes { get; set; } = FontAttributes.Bold;

        public FontAttributes DescriptionFontAttributes { get; set; }

        public double TitleFontSize { get; set; } = 24;

        public double DescriptionFontSize { get; set; } = 16;
    }
}
