/*
 * Turns a ResourceInfo into a FormattedString: a plain prefix span chosen by the resource type,
 * followed by a bold span holding the reference. Only one-way conversion to FormattedString
 * targets is supported.
 */
using System;
using System.Globalization;
using Api.Notifications.Sdk.Models;
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
	[Preserve(AllMembers = true)]
	public class ResourceInfo2ReferenceStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (targetType != typeof(FormattedString))
				throw new ArgumentException(string.Format("The target type {0} is not supported", targetType), nameof(targetType));

			var formattedString = new FormattedString();

			if (value is ResourceInfo resourceInfo)
			{
				switch (resourceInfo.Type)
				{
					case ResourceInfoType.Invoice:
						formattedString.Spans.Add(new Span { Text = AppResources.reference_prefix_invoice });
						break;
					case ResourceInfoType.Shipment:
						formattedString.Spans.Add(new Span { Text = AppResources.reference_prefix_shipment });
						break;
				}

				// The reference always gets a leading space. An Invoice with reference 123 yields
				// the invoice prefix and then a bold " 123". Other types get no prefix span, so
				// the text starts with that space.
				formattedString.Spans.Add(new Span { Text = " " + resourceInfo.Reference, FontAttributes = FontAttributes.Bold });

				return formattedString;
			}

			// A value that is not a ResourceInfo, including null, yields null rather than an empty
			// FormattedString.
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
