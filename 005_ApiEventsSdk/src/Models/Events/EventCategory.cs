/*
 * Event categories are numbered from 1, so an unset value of 0 matches no member.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Api.Events.Sdk.Models.Events
{
	public enum EventCategory
	{
		[EnumMember(Value = "exception")]
		[Description("Exception")]
		Exception = 1,
		[EnumMember(Value = "normal")]
		[Description("Normal")]
		Normal = 2
	}
}
