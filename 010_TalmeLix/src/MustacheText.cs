using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Mustache;
using Xamarin.Forms;
using Xam.MVVM;

namespace TalmeLix
{
    /// <summary>
    /// Describes a computed text using the Mustache template language.
    /// </summary>
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public class MustacheText : ObservableObject
    {
        /// <summary>
        /// The special macro name reserved to render a link.
        /// </summary>
        public const string LinkKey = "link";

        private string? _Template;
        private IDictionary<string, object>? _Data;

        /// <summary>
        /// Initializes a new instance of the <see cref="MustacheText"/> class.
        /// </summary>
        /// <param name="template">The template.</param>
        public MustacheText(string template)
        {
            // Data stays null, so ToFormattedString shows the template as plain text until Data is
            // set.
            _Template = template;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MustacheText"/> class.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="data">The data.</param>
        public MustacheText(string template, IDictionary<string, object> data)
        {
            _Template = template;
            _Data = data;
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        /// <value>
        /// The template.
        /// </value>
        public string? Template
        {
            get => _Template;
            set => SetProperty(ref _Template, value);
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public IDictionary<string, object>? Data
        {
            get => _Data;
            set => SetProperty(ref _Data, value);
        }

        /// <summary>
        /// Gets the link command.
        /// </summary>
        /// <value>
        /// The link command
        /// </value>
        public ICommand? LinkCommand { get; set; }

        /// <summary>
        /// Gets the link command parameter.
        /// </summary>
        /// <value>
        /// The link command parameter.
        /// </value>
        public string? LinkCommandParameter { get; set; }

        /// <summary>
        /// Converts the specified text into a <see cref="MustacheText"/>.
        /// </summary>
        /// <param name="text">The text.</param>
        public static implicit operator MustacheText(string text)
        {
            // This lets plain strings be assigned wherever a MustacheText is expected, with no
            // data attached.
            return new MustacheText(text);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents the current template.
        /// </summary>
        /// <returns>
        /// The string that represents the current template.
        /// </returns>
        public override string ToString()
        {
            // This renders to plain text only. Link parts are not styled here; only
            // ToFormattedString applies link color and taps.
            var renderer = new StringRenderer(Mustache.Template.Compile(Template), null);
            return renderer.Render(Data);
        }

        /// <summary>
        /// Converts the current template to its <see cref="FormattedString"/> equivalent.
        /// </summary>
        /// <returns></returns>
        public FormattedString ToFormattedString()
        {
            try
            {
                // With no data there is nothing to substitute, so the raw template is returned as
                // plain text; an empty dictionary is treated the same as null.
                if (Data is not { } data || !data.Any())
                {
                    return Template; // We don't have any data so we can just display the template as pure text
                }

                // Each rendered Mustache part becomes its own span, so link parts can carry their
                // own color and tap handler.
                IEnumerable<Span> spans = new CollectionRenderer<Span>(Mustache.Template.Compile(Template), null)
                    .Render(Data, AppendTextFunction); // We do have data so we need to render each mustache part into a span

                FormattedString result = new FormattedString();
                foreach (Span span in spans)
                {
                    result.Spans.Add(span);
                }

                return result;
            }
            catch (Exception error)
            {
                // Any failure while compiling or rendering is reported with the template attached,
                // and the user still sees text instead of an exception.
                AnalyticsService.Instance?.TrackException(error, new Dictionary<string, string>
                    {
                        { "template", Template }
                    });
                // The fallback is the unrendered template, so a user may see the raw Mustache
                // markup.
                return Template; // In case of any error just display the template as pure text
            }
        }

        /// <summary>
        /// Called once per rendered part. The key is the macro name, and the text may be null.
        /// </summary>
        private Span AppendTextFunction(string key, string? text)
        {
            var result = new Span { Text = text };

            // A span is styled as a link only when its key matches LinkKey, ignoring case, and the
            // "Tangerine" resource resolves to a Color. If that resource is missing, the link text
            // renders as ordinary text.
            if (string.Equals(key, LinkKey, StringComparison.OrdinalIgnoreCase) &&
                Xamarin.Forms.Application.Current.Resources.TryGetValueDeep("Tangerine", out object? linkColor) &&
                linkColor is Color color)
            {
                result.TextColor = color;

                // The tap recognizer is added only when a command is set, and never on iOS. On
                // iOS, link spans are colored but not tappable through this path.
                if (LinkCommand is not null && Xamarin.Forms.Device.RuntimePlatform != Xamarin.Forms.Device.iOS)
                {
                    result.GestureRecognizers.Add(new TapGestureRecognizer
                    {
                        Command = LinkCommand,
                        CommandParameter = LinkCommandParameter
                    });
                }
            }
            return result;
        }
    }
}
