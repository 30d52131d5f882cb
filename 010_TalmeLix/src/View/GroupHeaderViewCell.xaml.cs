/*
 * A group-header list cell that copies its bindable Text and Count strings into the XAML elements
 * GroupText and GroupCount through property-changed callbacks.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupHeaderViewCell : ViewCell
    {
        /// <summary>
        /// Defaults to null; any change runs OnTextPropertyChanged, which writes the new string
        /// into GroupText.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(GroupHeaderViewCell), null, propertyChanged: OnTextPropertyChanged);

        public static readonly BindableProperty CountProperty =
            BindableProperty.Create(nameof(Count), typeof(string), typeof(GroupHeaderViewCell), null, propertyChanged: OnCountPropertyChanged);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Count
        {
            get { return (string)GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }

        private static void OnTextPropertyChanged(BindableObject bindable, object o, object n)
        {
           // Reads the value back through the Text getter instead of the n argument; a bindable of
           // another type is ignored.
           if (bindable is GroupHeaderViewCell select)
           {
                select.GroupText.Text = select.Text;
           }
        }

        private static void OnCountPropertyChanged(BindableObject bindable, object o, object n)
        {
            if (bindable is GroupHeaderViewCell select)
            {
                select.GroupCount.Text = select.Count;
            }
        }

        public GroupHeaderViewCell()
        {
            // Creates GroupText and GroupCount, the elements both change callbacks write into.
            InitializeComponent();
        }
    }
}
