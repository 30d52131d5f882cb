using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xam.MVVM;

namespace TalmeLix
{
	/// <summary>
	/// Converter that converts a <see cref="ViewModelStatus"/> to a <see cref="bool"/> indicating if the frame width should have a shadow.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class ViewModelStatus2FrameHasShadowConverter : ViewModelStatusConverter
	{
		public ViewModelStatus2FrameHasShadowConverter()
		{
		}

		/// <summary>
		/// Convert a <see cref="ViewModelStatus"/> to a <see cref="bool"/>.
		/// </summary>
		/// <returns>The convert.</returns>
		/// <param name="value">Value.</param>
		/// <param name="targetType">Target type.</param>
		/// <param name="parameter">Parameter.</param>
		/// <param name="culture">Culture.</param>
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType != typeof(bool))
			{
				throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));
			}

			// On iOS the result is always false, whatever the status.
			if (Device.RuntimePlatform == Device.iOS)
			{
				return false;
			}

			// Every other platform gets the base status conversion.
			return base.Convert(value, targetType, parameter, culture);
		}
	}
}
