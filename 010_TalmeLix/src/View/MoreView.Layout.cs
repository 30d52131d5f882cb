/*
 * Builds a scrolling menu in code from a vertical stack of grouped rows. Each row fires a command
 * bound by name on the binding context. Bindings to that context show or hide groups, swap the
 * impersonation icon and label, and fill in the version text. InitializeComponent registers its
 * converters in the view's own Resources first, so that StaticResource finds them there before
 * falling back to application resources. Small factory helpers build the rows, badges, captions,
 * chevrons and separators, and captions are translated once while the view is built.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TalmeLix.Controls;
using TalmeLix.Resources;
using TalmeLix.ViewModel;
using Xam.Controls;
using Xam.Effects;
using Xam.MVVM;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreView : ContentView
    {
        /// <summary>
        /// Resources is assigned before any StaticResource call, because the converter lookups
        /// below read this local dictionary. Colors and styles are not defined here, so their
        /// lookups go on to the application dictionary.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "InverseBooleanConverter", new InverseBooleanConverter() },
                { "ImpersionateImageConverter", new Boolean2ResourceConverter("actions_stop.png", "actions_impersonate.png") },
                { "ImpersionateLabelConverter", new Boolean2ResourceConverter("label_more_impersonate_stop", "label_more_impersonate_start") }
            };
            BackgroundColor = StaticResource<Color>("Silver");

            var content = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.Start };

            // Inventory
            var inventoryGroup = new StackLayout { Spacing = 0 };
            inventoryGroup.SetBinding(VisualElement.IsVisibleProperty, "ShowInventory");
            var inventorySeparator = CreateGroupSeparator();
            inventorySeparator.IsVisible = Device.RuntimePlatform == Device.iOS;
            inventoryGroup.Children.Add(inventorySeparator);
            inventoryGroup.Children.Add(CreateSeparator("RowSeparatorLineStart", LayoutOptions.End));
            inventoryGroup.Children.Add(CreateNavigationRow("navigation_inventory.png", "label_more_inventory", "OpenInventory"));
            content.Children.Add(inventoryGroup);
            content.Children.Add(CreateSeparator("RowSeparatorLineEnd", LayoutOptions.Start));

            // Account header
            var accountHeader = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            accountHeader.SetDynamicResource(VisualElement.StyleProperty, "HeaderRowLargeStackLayout");
            var accountLabel = CreateHeaderLabel();
            accountLabel.Text = Translate("label_more_header_account");
            accountHeader.Children.Add(accountLabel);
            content.Children.Add(accountHeader);
            content.Children.Add(CreateSeparator("RowSeparatorLineStart", LayoutOptions.End));

            // Profile
            content.Children.Add(CreateNavigationRow("navigation_account_profile.png", "label_more_profile", "OpenProfile"));
            content.Children.Add(CreateSeparator("RowSeparatorLineMiddle", null));

            // Notifications
            var notificationsGroup = new StackLayout { Spacing = 0 };
            notificationsGroup.SetBinding(VisualElement.IsVisibleProperty, "ShowNotifications");
            notificationsGroup.Children.Add(CreateNavigationRow("navigation_account_notifications.png", "label_more_notifications", "OpenNotifications"));
            notificationsGroup.Children.Add(CreateSeparator("RowSeparatorLineMiddle", null));
            content.Children.Add(notificationsGroup);

            // Settings
            content.Children.Add(CreateNavigationRow("navigation_account_settings.png", "label_settings", "OpenSettings"));
            content.Children.Add(CreateSeparator("RowSeparatorLineEnd", LayoutOptions.Start));

            // Impersonation
            var impersonateGroup = new StackLayout { Spacing = 0 };
            impersonateGroup.SetBinding(VisualElement.IsVisibleProperty, "ShowImpersonate");
            impersonateGroup.Children.Add(CreateGroupSeparator());
            impersonateGroup.Children.Add(CreateSeparator("RowSeparatorLineStart", LayoutOptions.End));

            var impersonateRow = CreateRow("Impersonate");
            var impersonateIcon = new TintedCachedImage
            {
                Aspect = Aspect.AspectFit,
                Style = StaticResource<Style>("BadgeIcon"),
                VerticalOptions = LayoutOptions.Center
            };
            impersonateIcon.SetBinding(TintedCachedImage.SourceProperty,
                new Binding("IsImpersonating", converter: StaticResource<IValueConverter>("ImpersionateImageConverter")));
            impersonateRow.Children.Add(impersonateIcon);

            var impersonateLabel = new Label { VerticalOptions = LayoutOptions.Center };
            impersonateLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelCaptionStyle");
            impersonateLabel.SetBinding(Label.TextProperty,
                new Binding("IsImpersonating", converter: StaticResource<IValueConverter>("ImpersionateLabelConverter")));
            impersonateRow.Children.Add(impersonateLabel);

            var impersonateChevron = CreateChevron();
            impersonateChevron.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsImpersonating", converter: StaticResource<IValueConverter>("InverseBooleanConverter")));
            impersonateRow.Children.Add(impersonateChevron);

            impersonateGroup.Children.Add(impersonateRow);
            impersonateGroup.Children.Add(CreateSeparator("RowSeparatorLineEnd", LayoutOptions.Start));
            content.Children.Add(impersonateGroup);

            // Sign out
            var signOutGroup = new StackLayout { Spacing = 0 };
            signOutGroup.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsImpersonating", converter: StaticResource<IValueConverter>("InverseBooleanConverter")));
            signOutGroup.Children.Add(CreateGroupSeparator());
            signOutGroup.Children.Add(CreateSeparator("RowSeparatorLineStart", LayoutOptions.End));

            var signOutRow = CreateRow("SignOut");
            signOutRow.Children.Add(CreateBadge("navigation_account_logout.png"));
            var signOutLabel = CreateCaption("label_more_logout");
            signOutLabel.TextColor = StaticResource<Color>("Negative");
            signOutRow.Children.Add(signOutLabel);

            signOutGroup.Children.Add(signOutRow);
            signOutGroup.Children.Add(CreateSeparator("RowSeparatorLineEnd", LayoutOptions.Start));
            content.Children.Add(signOutGroup);

            // Version
            var versionHeader = new StackLayout();
            versionHeader.SetDynamicResource(VisualElement.StyleProperty, "HeaderRowStackLayout");
            var versionLabel = CreateHeaderLabel();
            versionLabel.SetBinding(Label.TextProperty, "Version");
            versionHeader.Children.Add(versionLabel);
            content.Children.Add(versionHeader);

            Content = new ScrollView { Content = content };
        }

        private StackLayout CreateNavigationRow(string icon, string labelKey, string command)
        {
            var row = CreateRow(command);
            row.Children.Add(CreateBadge(icon));
            row.Children.Add(CreateCaption(labelKey));
            row.Children.Add(CreateChevron());
            return row;
        }

        private static StackLayout CreateRow(string command)
        {
            var row = new StackLayout();
            row.SetDynamicResource(VisualElement.StyleProperty, "NavigationStackLayout");
            var tap = new TapGestureRecognizer();
            // The command name is used as a binding path against the inherited binding context, so
            // "OpenInventory" binds to that property on the view model.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, command);
            row.GestureRecognizers.Add(tap);
            return row;
        }

        private TintedCachedImage CreateBadge(string icon)
        {
            return new TintedCachedImage
            {
                Aspect = Aspect.AspectFit,
                Source = icon,
                Style = StaticResource<Style>("BadgeIcon"),
                VerticalOptions = LayoutOptions.Center
            };
        }

        private static Label CreateCaption(string labelKey)
        {
            var label = new Label();
            label.SetDynamicResource(VisualElement.StyleProperty, "LabelCaptionStyle");
            label.Text = Translate(labelKey);
            label.VerticalOptions = LayoutOptions.Center;
            return label;
        }

        private static TintedCachedImage CreateChevron()
        {
            var chevron = new TintedCachedImage
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "chevron_right_tangerine.png"
            };
            chevron.SetDynamicResource(VisualElement.StyleProperty, "ExpandIcon");
            chevron.VerticalOptions = LayoutOptions.Center;
            return chevron;
        }

        private static StackLayout CreateGroupSeparator()
        {
            var separator = new StackLayout();
            separator.SetDynamicResource(VisualElement.StyleProperty, "GroupSeparatorStackLayout");
            return separator;
        }

        private SeparatorLine CreateSeparator(string styleKey, LayoutOptions? verticalOptions)
        {
            var separator = new SeparatorLine { Style = StaticResource<Style>(styleKey) };
            // The "RowSeparatorLineMiddle" separators pass null, which leaves their vertical
            // options to the style or the default.
            if (verticalOptions.HasValue)
                separator.VerticalOptions = verticalOptions.Value;
            return separator;
        }

        private Label CreateHeaderLabel()
        {
            var label = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
            label.SetDynamicResource(VisualElement.StyleProperty, "LabelSmallStyle");
            label.TextColor = StaticResource<Color>("Smoke");
            label.VerticalOptions = LayoutOptions.CenterAndExpand;
            label.Effects.Add(new LabelGroupHeaderEffect());
            return label;
        }

        private T StaticResource<T>(string key)
        {
            // A local entry hides an application entry with the same key, and a value of the wrong
            // type makes the cast throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // The text is looked up once with no service provider, so a later language change does
            // not update a label that was already built.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
