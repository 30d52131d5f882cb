/*
 * Builds a DataTemplate that renders each item with a new InvoiceFilterViewCell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TalmeLix.Controls;

namespace TalmeLix.View
{
    public partial class InvoiceFilterView : ContentView
    {
        private DataTemplate CreateFilterItemTemplate()
        {
            // The lambda runs once per created item, so cells are not shared.
            return new DataTemplate(() => new InvoiceFilterViewCell());
        }
    }
}
