using System;
using System.Globalization;
using Xamarin.Forms;

namespace TalmeLix
{
	/// <summary>
	/// Converter that converts a <see cref="User"/> to a <see cref="string"/>.
	/// </summary>
	public class User2StringConverter : IValueConverter
	{
		public User2StringConverter()
		{
		}

		/// <summary>
		/// Convert a <see cref="User"/> to a <see cref="string"/>.
		/// </summary>
		/// <returns>The convert.</returns>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType != typeof(string))
			{
				throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));
			}

			if (value is Api.Users.Sdk.Models.Users.User user)
			{
				// Trim drops the separator when a name is missing: a null first name with "Smith"
				// gives "Smith", and both null give "".
				return (user.FirstName + " " + user.LastName).Trim();
			}
			else
			{
				// Any value that is not a User, including null, gives null.
				return default(string);
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
