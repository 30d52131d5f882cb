/*
 * Turns a due date into the localized due-date label. It formats the date with the "d" pattern
 * through ConverterHelper and puts the result in place of the "date" placeholder of the resource
 * template.
 */
using System;
using System.Globalization;
using Api.MISADEX.Sdk.Models.Invoices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    
    public class InvoiceDueDate2StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the other converters here, the target type is not checked, and a value that
            // is not a date passes through unchanged.
            if (!(value is DateTime date))
            {
                return value;
            }

            return ConverterHelper.Convert2MustacheString(
                Resources.AppResources.label_invoice_duedate, 
                ("date", ConverterHelper.Convert2DateTimeString(date, "d"))
                );
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
