/*
 * Turns a shipment push notification preference into a status label, a comma-separated list of
 * active channels, a colour, or a flag telling whether any channel is active, depending on the
 * binding's target type. Convert checks the target type first. It returns null unless the value is
 * a NotificationPushPreference with a Shipment, and builds the channel list before it branches.
 * GetChannels merges the app-wide preferences held by PreferencesService with the given push
 * preference, and Convert2String picks status or channel text from the string parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Api.Users.Sdk.Models.Users.NotificationPreferences;
using TalmeLix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class NotificationPreferences2StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The type is checked before the value, so an unsupported target throws even for a
            // null or foreign value.
            if (targetType != typeof(string) && targetType != typeof(Color) && targetType != typeof(bool))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            if (!(value is NotificationPushPreference) || ((NotificationPushPreference)value).Shipment == null)
            {
                return null;
            }

            NotificationPushPreference push = (NotificationPushPreference)value;
            List<string> resultChannels = GetChannels(push);

            if (targetType == typeof(Color))
            {
                // The colour and the status label follow only Shipment.State. The bool result also
                // counts email and SMS channels from the shared preferences, so it can be true
                // while this push preference is off.
                return push.Shipment.State != StateEnum.None ? ConverterHelper.Convert2Color("Renroto") : ConverterHelper.Convert2Color("Wolf");
            }
            else if (targetType == typeof(bool))
            {
                return resultChannels.Any();
            }
            else if (targetType == typeof(string))
            {
                string parameterString = parameter as string;
                // The parameter must be exactly "Status" or "Channels". Enum.IsDefined matches
                // names case-sensitively, so "status" or a missing parameter falls through to
                // null.
                if (parameterString != null && Enum.IsDefined(typeof(ResultType), parameter) && Enum.TryParse(parameterString, out ResultType type))
                {
                    return Convert2String(push, type, resultChannels);
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private string Convert2String(NotificationPushPreference notification, ResultType type, List<string> channels)
        {
            if (notification == null)
            {
                return null;
            }

            switch (type)
            {
                case ResultType.Status:
                    return notification.Shipment.State == StateEnum.None ? AppResources.label_off : AppResources.label_on;

                case ResultType.Channels:
                    if (channels == null)
                    {
                        return AppResources.button_channel_none;
                    }

                    if (!channels.Any())
                    {
                        return AppResources.button_channel_none;
                    }
                    else
                    {
                        // Example: shared preferences with Email twice and Sms, plus an enabled
                        // push preference, give the email, SMS and push labels in that order,
                        // separated by a comma and a space.
                        return string.Join(", ", channels.ToArray());
                    }
                default:
                    return null;
            }
        }

        private enum ResultType
        {
            Status,
            Channels
        }
        private static List<string> GetChannels(NotificationPushPreference notification)
        {
            // Only shared items whose shipment is enabled and not in the None state count, and
            // their Type values are taken. Distinct below keeps a repeated type from being listed
            // twice.
            var items = PreferencesService.Instance.NotificationPreferences?.Items?.Where(o => o.Shipment != null && o.Shipment.Enabled && o.Shipment.State != StateEnum.None).Select(o => o.Type);
            List<string> resultChannels = new List<string>();
            if (items != null)
            {
                foreach (var item in items.Distinct())
                {
                    switch (item)
                    {
                        case TypeEnum.Email:
                            resultChannels.Add(AppResources.button_channel_email);
                            break;
                        case TypeEnum.Sms:
                            resultChannels.Add(AppResources.button_channel_sms);
                            break;
                        default:
                            break;
                    }
                }
            }
            // The push label is added last, under the same enabled-and-not-None rule applied to
            // the given preference.
            if (notification.Shipment.Enabled && notification.Shipment.State != StateEnum.None)
            {
                resultChannels.Add(AppResources.button_channel_push);
            }

            return resultChannels;
        }
    }
}
