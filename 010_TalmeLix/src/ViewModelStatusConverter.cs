/*
 * Turns a ViewModelStatus into a visibility boolean for one view section, choosing the section
 * from the converter parameter by enum name. Any other value, or an unrecognised parameter, is
 * returned unchanged, and only bool targets are accepted.
 */
using System;
using System.Globalization;
using Xam.MVVM;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class ViewModelStatusConverter : Xamarin.Forms.IValueConverter
    {
        public enum ConversionType
        {
            StatusMessage,
            ErrorMessage,
            NoDataMessage,
            Data,
            Loading,
            NotLoaded
        }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any target type other than bool is rejected with an exception, even when the value
            // could be converted.
            if (targetType != typeof(bool))
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));

            if (value is ViewModelStatus viewModelStatus &&
                TryGetConversionType(parameter, out ConversionType result))
            {
                switch (result)
                {
                    case ConversionType.StatusMessage:
                        // True on failure, or on a successful load with no data. For example,
                        // IsSuccess, IsLoaded and HasNoData all true give StatusMessage true,
                        // NoDataMessage true and Data false.
                        return !viewModelStatus.IsSuccess || (viewModelStatus.IsSuccess && viewModelStatus.IsLoaded && viewModelStatus.HasNoData);
                    case ConversionType.ErrorMessage:
                        return !viewModelStatus.IsSuccess;
                    case ConversionType.NoDataMessage:
                        return viewModelStatus.IsSuccess && viewModelStatus.IsLoaded && viewModelStatus.HasNoData;
                    case ConversionType.Data:
                        return viewModelStatus.IsSuccess && viewModelStatus.IsLoaded && !viewModelStatus.HasNoData;
                    case ConversionType.Loading:
                        // Loading shows only while the call has not failed and data is not yet
                        // loaded; NotLoaded ignores success.
                        return viewModelStatus.IsSuccess && !viewModelStatus.IsLoaded;
                    case ConversionType.NotLoaded:
                        return !viewModelStatus.IsLoaded;
                }
            }

            // Reached when the value is not a ViewModelStatus or the parameter is not a known
            // name; the input comes back as is.
            return value;
        }

        /// <summary>
        /// Only one-way bindings are supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// The parameter must be a string exactly matching a member name. IsDefined compares names
        /// case-sensitively, so "data" or "3" fail and return false.
        /// </summary>
        private bool TryGetConversionType(object parameter, out ConversionType result)
        {
            result = ConversionType.StatusMessage;

            if (parameter is String stringValue &&
                Enum.IsDefined(typeof(ConversionType), parameter))
                return Enum.TryParse<ConversionType>(stringValue, out result);

            return false;
        }
    }
}
