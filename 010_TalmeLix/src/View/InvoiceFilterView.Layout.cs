/*
 * Builds an invoice filter screen in code: a currency list whose header holds date-period rows and
 * status toggle rows, followed by a Clear/Apply button bar. Each row comes from a small factory
 * method that fetches styles and converters through StaticResource, so the local resource
 * dictionary has to be assigned before any row is built. Commands, values and the currency list
 * bind by path to the view's BindingContext, and the view keeps no filter state of its own.
 * Visible text comes from Translate.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TalmeLix.Controls;
using TalmeLix.Resources;

using Xam.Controls;
using Xam.Effects;
using Xam.MVVM;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceFilterView : ContentView
    {
        public InvoiceFilterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resources is assigned first because the row factories look up PeriodConverter and
        /// IsCheckedConverter through StaticResource, which checks this dictionary before the
        /// application one. If it were assigned later, those lookups would fall through to the
        /// application dictionary.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "IsCheckedConverter", new BooleanConverter("checkbox_selected.png", "checkbox_unselected.png") },
                { "ItemTappedConverter", new ItemTappedEventArgs2ItemConverter() },
                { "PeriodConverter", new Period2StringConverter() }
            };
            BackgroundColor = (Color)StaticResource("Silver");

            var header = new StackLayout { Spacing = 0d, VerticalOptions = LayoutOptions.Start };
            header.Children.Add(CreateSeparator("RowSeparatorLineEnd", LayoutOptions.Start));
            header.Children.Add(CreateGroupHeader("HeaderRowStackLayout", "label_invoicefilter_header_dates"));
            header.Children.Add(CreateSeparator("RowSeparatorLineStart", LayoutOptions.End));
            header.Children.Add(CreatePeriodRow("SelectInvoiceDate", "label_invoicefilter_invoicedate", "lblInvoiceDate", "invoiceDateValue", "InvoiceDate"));
            header.Children.Add(CreateSeparator("RowSeparatorLineMiddle", null));
            header.Children.Add(CreatePeriodRow("SelectDueDate", "label_invoicefilter_duedate", "lblDueDate", "dueDateValue", "DueDate"));
            header.Children.Add(CreateSeparator("RowSeparatorLineEnd", LayoutOptions.Start));
            header.Children.Add(CreateGroupHeader("HeaderRowLargeStackLayout", "label_invoicefilter_header_status"));
            header.Children.Add(CreateSeparator("RowSeparatorLineStart", LayoutOptions.End));
            header.Children.Add(CreateStatusRow("ToggleIsStatusOverdue", "invoiceStatusOverdue", "invoice_status_overdue", "IsStatusOverdue"));
            header.Children.Add(CreateSeparator("RowSeparatorLineMiddle", null));
            header.Children.Add(CreateStatusRow("ToggleIsStatusOpen", "invoiceStatusOpen", "invoice_status_open", "IsStatusOpen"));
            header.Children.Add(CreateSeparator("RowSeparatorLineMiddle", null));
            header.Children.Add(CreateStatusRow("ToggleIsStatusPaid", "invoiceStatusPaid", "invoice_status_paid", "IsStatusPaid"));
            header.Children.Add(CreateSeparator("RowSeparatorLineEnd", LayoutOptions.Start));
            header.Children.Add(CreateGroupHeader("HeaderRowLargeStackLayout", "label_invoicefilter_header_currency"));
            header.Children.Add(CreateSeparator("RowSeparatorLineStart", LayoutOptions.End));

            var groupSeparator = new StackLayout { HeightRequest = 32d };
            groupSeparator.SetDynamicResource(VisualElement.StyleProperty, "GroupSeparatorStackLayout");

            var footer = new StackLayout { Spacing = 0d };
            footer.Children.Add(CreateSeparator("RowSeparatorLineEnd", LayoutOptions.Start));
            footer.Children.Add(groupSeparator);

            var currencyList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = (Color)StaticResource("Silver"),
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsPullToRefreshEnabled = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Header = header,
                ItemTemplate = CreateFilterItemTemplate(),
                Footer = footer
            };
            currencyList.SetBinding(ListView.ItemsSourceProperty, "Currencies");

            var clearButton = new Button
            {
                Margin = new Thickness(0d, 0d, 8d, 0d),
                Padding = new Thickness(4d),
                HeightRequest = 44d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = Translate("button_clear")
            };
            clearButton.SetBinding(Button.CommandProperty, "Clear");
            FlexLayout.SetGrow(clearButton, 3f);
            clearButton.SetDynamicResource(VisualElement.StyleProperty, "LightButton");

            var applyButton = new Button
            {
                Margin = new Thickness(8d, 0d, 0d, 0d),
                Padding = new Thickness(4d),
                HeightRequest = 44d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = Translate("button_apply")
            };
            applyButton.SetBinding(Button.CommandProperty, "Apply");
            FlexLayout.SetGrow(applyButton, 4f);

            var buttonBar = new FlexLayout
            {
                Padding = new Thickness(16d),
                BackgroundColor = (Color)StaticResource("Snow"),
                Direction = FlexDirection.Row,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            buttonBar.Children.Add(clearButton);
            buttonBar.Children.Add(applyButton);

            var content = new StackLayout { Spacing = 0d, VerticalOptions = LayoutOptions.FillAndExpand };
            content.Children.Add(currencyList);
            content.Children.Add(CreateSeparator("RowSeparatorLineStart", LayoutOptions.End));
            content.Children.Add(buttonBar);

            Content = content;
        }

        /// <summary>
        /// The style is resolved once here, so a later change to the resource does not restyle the
        /// line, unlike the SetDynamicResource calls elsewhere. Passing null, as the middle
        /// separators do, keeps whatever VerticalOptions the style or default gives.
        /// </summary>
        private SeparatorLine CreateSeparator(string styleKey, LayoutOptions? verticalOptions)
        {
            var line = new SeparatorLine { Style = (Style)StaticResource(styleKey) };
            if (verticalOptions.HasValue)
                line.VerticalOptions = verticalOptions.Value;
            return line;
        }

        private StackLayout CreateGroupHeader(string styleKey, string textKey)
        {
            var layout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            layout.SetDynamicResource(VisualElement.StyleProperty, styleKey);

            var label = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "LabelSmallStyle");
            label.Text = Translate(textKey);
            label.TextColor = (Color)StaticResource("Smoke");
            label.Effects.Add(new LabelGroupHeaderEffect());

            layout.Children.Add(label);
            return layout;
        }

        private Grid CreatePeriodRow(string commandPath, string captionKey, string captionAutomationId, string valueAutomationId, string valuePath)
        {
            var grid = new Grid();
            grid.SetDynamicResource(VisualElement.StyleProperty, "NavigationGrid");
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            // The command receives the translated caption as its parameter. For example, the
            // invoice date row passes the text for "label_invoicefilter_invoicedate", not the key.
            tap.CommandParameter = Translate(captionKey);
            grid.GestureRecognizers.Add(tap);

            var caption = new Label
            {
                AutomationId = captionAutomationId,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            caption.SetDynamicResource(VisualElement.StyleProperty, "LabelCaptionStyle");
            caption.Text = Translate(captionKey);
            grid.Children.Add(caption, 0, 0);

            var periodConverter = (IValueConverter)StaticResource("PeriodConverter");
            var value = new Label
            {
                AutomationId = valueAutomationId,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            value.SetDynamicResource(VisualElement.StyleProperty, "LabelNormalStyle");
            // Text and TextColor bind the same path through the same converter, so the converter
            // is called once for a string target and once for a Color target.
            value.SetBinding(Label.TextProperty, new Binding(valuePath, BindingMode.TwoWay, periodConverter));
            value.SetBinding(Label.TextColorProperty, new Binding(valuePath, BindingMode.TwoWay, periodConverter));

            var icon = new TintedCachedImage
            {
                Margin = new Thickness(8d, 0d, 0d, 0d),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = ImageSource.FromFile("chevron_right_tangerine.png"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            icon.SetDynamicResource(VisualElement.StyleProperty, "ExpandIcon");

            var valueLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0d };
            valueLayout.Children.Add(value);
            valueLayout.Children.Add(icon);
            // The caption fills the star column, while the value and chevron share the auto-sized
            // second column and stay right-aligned.
            grid.Children.Add(valueLayout, 1, 0);

            return grid;
        }

        private StackLayout CreateStatusRow(string commandPath, string automationId, string textKey, string checkedPath)
        {
            var layout = new StackLayout();
            layout.SetDynamicResource(VisualElement.StyleProperty, "NavigationStackLayout");

            var tap = new TapGestureRecognizer();
            // Status rows set no CommandParameter, so the bound toggle command runs with a null
            // parameter when the row is tapped.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            layout.GestureRecognizers.Add(tap);

            var label = new Label
            {
                AutomationId = automationId,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "LabelCaptionStyle");
            label.Text = Translate(textKey);
            layout.Children.Add(label);

            var checkBox = new Image();
            // The bool at checkedPath is turned into one of the two image file names given to
            // BooleanConverter, so the checkbox image follows the view model value.
            checkBox.SetBinding(Image.SourceProperty, new Binding(checkedPath, converter: (IValueConverter)StaticResource("IsCheckedConverter")));
            checkBox.SetDynamicResource(VisualElement.StyleProperty, "CheckBoxIcon");
            layout.Children.Add(checkBox);

            return layout;
        }

        /// <summary>
        /// Looks in the view's own dictionary first, then uses the application dictionary indexer,
        /// which throws KeyNotFoundException when the key exists in neither.
        /// </summary>
        private object StaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // ProvideValue is called without a service provider, and its result is cast to string.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
