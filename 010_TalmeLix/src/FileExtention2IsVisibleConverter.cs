using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// Convert an file path relative to its extention to visible or not
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class FileExtention2IsVisibleConverter : IValueConverter
    {
        /// <summary>
        /// Selected by the binding parameter as an exact member name; anything else falls back to
        /// PDF.
        /// </summary>
        private enum AttachmentType
        {
            PDF,
            Image
        }

        /// <summary>
        /// Converts a source value to target value
        /// </summary>
        /// <param name="value">The value coming from the source.</param>
        /// <param name="targetType">Requested type of the coversion result.</param>
        /// <param name="parameter">A <see cref="AttachmentType"/> expected.</param>
        /// <param name="culture">Current culture info.</param>
        /// <exception cref="ArgumentException"><paramref name="targetType"/> is not valid</exception>
        /// <returns>Converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only bool targets are accepted; a non-string value is never visible.
            if (targetType != typeof(bool))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }
            if (value is string path)
            {
                var attachmentType = AttachmentType.PDF;
                if (parameter is string enumString && Enum.IsDefined(typeof(AttachmentType), parameter))
                {
                    if (Enum.TryParse(enumString, out AttachmentType enumValue))
                    {
                        attachmentType = enumValue;
                    }
                }

                switch (attachmentType)
                {
                    case AttachmentType.PDF:
                    {
                        // Only the end of the path is compared, without a dot, so "report.pdf" and
                        // "apdf" both match, ignoring case.
                        return path.EndsWith("pdf", StringComparison.OrdinalIgnoreCase);
                    }
                    case AttachmentType.Image:
                    {
                        return path.EndsWith("jpeg", StringComparison.OrdinalIgnoreCase) || path.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) || path.EndsWith("png", StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
            return false;
        }

        /// <summary>
        ///  Converts a target value back to source value
        /// </summary>
        /// <param name="value">The target value.</param>
        /// <param name="targetType">The source value's type.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Current culture info.</param>
        /// <exception cref="NotSupportedException">From current, there is no way to convert the <paramref name="value"/> to its source.</exception>
        /// <returns>Source value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
