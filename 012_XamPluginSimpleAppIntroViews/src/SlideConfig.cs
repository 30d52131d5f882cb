namespace Xam.Plugin.SimpleAppIntro
{
    /// <summary>
    /// What a slide says: title, description and icon (an image, or a Lottie json file for the
    /// animated intro).
    /// </summary>
    public class SlideConfig
    {
        public SlideConfig(string title, string description, string icon)
        {
            Title = title;
            Description = description;
            Icon = icon;
        }

        public string Title { get; }

        public string Description { get; }

        public string Icon { get; }
    }
}
