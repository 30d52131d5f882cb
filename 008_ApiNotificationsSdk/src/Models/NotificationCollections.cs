namespace Api.Notifications.Sdk.Models
{
    /// <summary>
    /// Notification category.
    /// </summary>
    public enum CategoryEnum
    {
        [System.Runtime.Serialization.EnumMember(Value = @"exception")]
        Exception = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"normal")]
        Normal = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"other")]
        Other = 2,
    }

    /// <summary>
    /// The type of resource linked to a notification.
    /// </summary>
    public enum ResourceInfoType
    {
        [System.Runtime.Serialization.EnumMember(Value = @"invoice")]
        Invoice = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"shipment")]
        Shipment = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"quote")]
        Quote = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"document")]
        Document = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"latest")]
        Latest = 4,
    }

    /// <summary>
    /// Resources linked to a notification.
    /// </summary>
    public partial class Resources : System.Collections.ObjectModel.Collection<ResourceInfo>
    {
    }

    /// <summary>
    /// Variables plugged into a notification's templates.
    /// </summary>
    public partial class Variables : System.Collections.ObjectModel.Collection<VariableInfo>
    {
    }
}
