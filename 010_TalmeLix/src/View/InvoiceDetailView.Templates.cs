/*
 * Supplies the template that renders each invoice line as an InvoiceDetailViewCell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
    public partial class InvoiceDetailView : ContentView
    {
        /// <summary>
        /// Each read builds a new template, and every row gets its own cell.
        /// </summary>
        private DataTemplate InvoiceLineTemplate => new DataTemplate(() => new InvoiceDetailViewCell());
    }
}
