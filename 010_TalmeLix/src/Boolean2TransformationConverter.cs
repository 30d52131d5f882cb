/*
 * Maps an active flag to an FFImageLoading transformation list that greys out images of inactive
 * items. Only a List<ITransformation> target is accepted.
 */
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix
{
    [Preserve(AllMembers = true)]
    public class Boolean2TransformationConverter : IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(List<ITransformation>))
            {
                throw new ArgumentException($"The target type {targetType} is not supported", nameof(targetType));
            }

            // A new list is built on every call, so bound views never share one instance.
            var transformations = new List<ITransformation>();
            // A null or non-bool value yields an empty list, the same result as an active item.
            if (value is bool isActive)
            {
                if (!isActive)
                {
                    transformations.Add(new GrayscaleTransformation());
                }
            }

            return transformations;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
