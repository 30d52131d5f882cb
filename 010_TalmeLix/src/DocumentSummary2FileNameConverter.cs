/*
 * Produces a display file name from a document summary, adding the extension when the name lacks
 * it. For boolean targets it tells whether there is a usable name.
 */
using Api.Documents.Sdk.Models;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class DocumentSummary2FileNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(string))
            {
                return Convert2String(value as DocumentSummary);
            }

            if (targetType == typeof(bool))
            {
                return Convert2Boolean(value as DocumentSummary);
            }

            throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string Convert2String(DocumentSummary value)
        {
            if (value == null ||
                string.IsNullOrWhiteSpace(value.FileName))
            {
                return null;
            }

            // The check is a case-sensitive substring match, not a suffix test: "invoice" with
            // "pdf" becomes "invoice.pdf", and "invoice.pdf" stays as is.
            if (!string.IsNullOrWhiteSpace(value.FileExtension) &&
                !value.FileName.Contains(value.FileExtension))
            {
                // Both parts are trimmed only when joined; a name returned untouched keeps its
                // spaces.
                return value.FileName.Trim() + "." + value.FileExtension.Trim();
            }

            return value.FileName;
        }

        private bool Convert2Boolean(DocumentSummary value)
        {
            // Applies the same null and blank checks as the string path, so visibility matches
            // whether a name is shown.
            return value != null &&
                   !string.IsNullOrWhiteSpace(value.FileName);
        }
    }
}
