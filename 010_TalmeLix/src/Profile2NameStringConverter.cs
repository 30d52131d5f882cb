using System;
using System.Globalization;
using Api.Users.Sdk.Models.Users;
using Xamarin.Forms;

namespace TalmeLix
{
    /// <summary>
    /// Shows a <see cref="Profile"/>'s first and last name; a missing part leaves no extra space,
    /// any other value gives null.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class Profile2NameStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            return value is Profile profile ? (profile.FirstName + " " + profile.LastName).Trim() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
