using System;
using Xam.MVVM;

namespace TalmeLix
{
    /// <summary>
    /// Used to concatenante all the lines of an address to display it as a formatted string
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class FormattedAddressConverter : StringJoinConverter<string>
    {
        /// <summary>
        /// Each address line is placed on its own line using the platform's newline.
        /// </summary>
        public FormattedAddressConverter() : base(Environment.NewLine)
        {
        }
    }
}
