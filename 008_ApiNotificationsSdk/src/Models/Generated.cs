namespace Api.Notifications.Sdk.Models
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Represents a user notification.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class Notification 
    {
        /// <summary>
        /// Unique identification number of the notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Id { get; set; }
        
        /// <summary>
        /// Whether the notification was read or not.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("readStatus", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool ReadStatus { get; set; }
        
        /// <summary>
        /// Notification code.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("code", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public CodeEnum Code { get; set; }
        
        /// <summary>
        /// Notification category.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("category", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public CategoryEnum Category { get; set; }
        
        /// <summary>
        /// Date of creation of the notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("date", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime Date { get; set; }
        
        /// <summary>
        /// Date of the last update to the notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("lastUpdate", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long LastUpdate { get; set; }
        
        /// <summary>
        /// Resources linked to the notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("resources", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Resources Resources { get; set; }
        
        /// <summary>
        /// Variables that must be plugged in the notification templates.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("variables", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Variables Variables { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static Notification FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Notification>(data);
        }
    }
    #pragma warning restore  // Enable all warnings
}

namespace Api.Notifications.Sdk.Models
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Represents a user notification to be created.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class CreateNotification : Notification
    {
        /// <summary>
        /// The user ID of the user to send the notification to.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("userId", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string UserId { get; set; }


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static new CreateNotification FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CreateNotification>(data);
        }
    }
    #pragma warning restore  // Enable all warnings
}

namespace Api.Notifications.Sdk.Models
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// A collection of notifications to create.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class CreateNotifications 
    {
        /// <summary>
        /// The collection of notifications to create.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("notifications", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<CreateNotification> Notifications { get; set; }


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static CreateNotifications FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CreateNotifications>(data);
        }
    }
    #pragma warning restore  // Enable all warnings
}

namespace Api.Notifications.Sdk.Models
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Represents a link to a resource.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class LinkInfo 
    {
        /// <summary>
        /// URL to the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("href", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Href { get; set; }
        
        /// <summary>
        /// The relation of the link to the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("rel", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Rel { get; set; } = "self";


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static LinkInfo FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<LinkInfo>(data);
        }
    }
    #pragma warning restore  // Enable all warnings
}

namespace Api.Notifications.Sdk.Models
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Represents a resource that has been linked to the notification.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class ResourceInfo 
    {
        /// <summary>
        /// A HATEOAS link to locate a specific resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("_links", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public LinkInfo _links { get; set; }
        
        /// <summary>
        /// Identification of the linked resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Id { get; set; }
        
        /// <summary>
        /// Business reference regarding the linked resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("reference", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Reference { get; set; }
        
        /// <summary>
        /// The type of resource that has been linked.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("type", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ResourceInfoType Type { get; set; }


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static ResourceInfo FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<ResourceInfo>(data);
        }
    }
    #pragma warning restore  // Enable all warnings
}

namespace Api.Notifications.Sdk.Models
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Represents a variable that is plugged in the notification message.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class VariableInfo 
    {
        /// <summary>
        /// The name of the variable.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("name", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
        
        /// <summary>
        /// The value of the variable.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("value", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Value { get; set; }
        
        /// <summary>
        /// The data type of the variable.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dataType", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public DataTypeEnum DataType { get; set; }
        
        /// <summary>
        /// The data type format of the variable.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("dataTypeFormat", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public DataTypeFormatEnum? DataTypeFormat { get; set; }


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static VariableInfo FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<VariableInfo>(data);
        }
    }
    #pragma warning restore  // Enable all warnings
}

namespace Api.Notifications.Sdk.Models
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Represents paging information about resource collections.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class PagingInfo 
    {
        /// <summary>
        /// The total number of items in the collection.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("totalItems", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TotalItems { get; set; }
        
        /// <summary>
        /// The total number of pages.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("totalPages", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int TotalPages { get; set; }
        
        /// <summary>
        /// Whether the collection has a previous page.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hasPreviousPage", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool HasPreviousPage { get; set; }
        
        /// <summary>
        /// Whether the collection has a next page.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("hasNextPage", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool HasNextPage { get; set; }
        
        /// <summary>
        /// The number of items on the current page.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("itemsOnPage", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int ItemsOnPage { get; set; }
        
        /// <summary>
        /// The number of the current page.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("pageNumber", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PageNumber { get; set; }
        
        /// <summary>
        /// The size of the current page.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("pageSize", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int PageSize { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static PagingInfo FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PagingInfo>(data);
        }
    }
    #pragma warning restore  // Enable all warnings
}

namespace Api.Notifications.Sdk.Models
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Represents a summary of a user notification.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class NotificationSummary 
    {
        /// <summary>
        /// A HATEOAS link to locate the notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("_links", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public LinkInfo _links { get; set; }
        
        /// <summary>
        /// Unique identification number of the notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long Id { get; set; }
        
        /// <summary>
        /// Whether the notification was read or not.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("readStatus", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool ReadStatus { get; set; }
        
        /// <summary>
        /// Notification code.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("code", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public CodeEnum Code { get; set; }
        
        /// <summary>
        /// Notification category.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("category", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public CategoryEnum Category { get; set; }
        
        /// <summary>
        /// Date of creation of the notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("date", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTime Date { get; set; }
        
        /// <summary>
        /// Date of the last update to the notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("lastUpdate", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public long LastUpdate { get; set; }
        
        /// <summary>
        /// Resources linked to the notification.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("resources", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Resources Resources { get; set; }
        
        /// <summary>
        /// Variables that must be plugged in the notification templates.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("variables", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Variables Variables { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static NotificationSummary FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<NotificationSummary>(data);
        }
    }
    #pragma warning restore  // Enable all warnings
}

namespace Api.Notifications.Sdk.Models
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Represents the number of notifications for the user.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class CountNotifications 
    {
        /// <summary>
        /// Number of notifications for the user.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("count", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Count { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static CountNotifications FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<CountNotifications>(data);
        }
    }
    #pragma warning restore  // Enable all warnings
}

namespace Api.Notifications.Sdk.Models
{
    #pragma warning disable // Disable all warnings

    /// <summary>
    /// Represents a paged list of Notification Summary resources.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class PagedList_NotificationSummary_ 
    {
        /// <summary>
        /// Paging information related to paginated responses.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("_pagingInfo", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PagingInfo _pagingInfo { get; set; }
        
        /// <summary>
        /// A collection of Notification Summary resources.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("items", Required = Newtonsoft.Json.Required.Always, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<NotificationSummary> Items { get; set; }

        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static PagedList_NotificationSummary_ FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PagedList_NotificationSummary_>(data);
        }
    }
    #pragma warning restore  // Enable all warnings
}

namespace Api.Notifications.Sdk.Models
{
    /// <summary>
    /// Notification code.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum CodeEnum
    {

        [System.Runtime.Serialization.EnumMember(Value = @"shpcusarrcnf")]
        Shpcusarrcnf = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"shpprtarrcnf")]
        Shpprtarrcnf = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"shpairarrcnf")]
        Shpairarrcnf = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"shpsupdepcnf")]
        Shpsupdepcnf = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"shpprtdepcnf")]
        Shpprtdepcnf = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"shpairdepcnf")]
        Shpairdepcnf = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"shpcusarrpln")]
        Shpcusarrpln = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"shpprtarrpln")]
        Shpprtarrpln = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"shpairarrpln")]
        Shpairarrpln = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"shpsupdeppln")]
        Shpsupdeppln = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"shpprtdeppln")]
        Shpprtdeppln = 10,

        [System.Runtime.Serialization.EnumMember(Value = @"shpairdeppln")]
        Shpairdeppln = 11,

        [System.Runtime.Serialization.EnumMember(Value = @"shpprtarrplndel")]
        Shpprtarrplndel = 12,

        [System.Runtime.Serialization.EnumMember(Value = @"shpprtarrplnupd")]
        Shpprtarrplnupd = 13,

        [System.Runtime.Serialization.EnumMember(Value = @"shpprtarrcnfdel")]
        Shpprtarrcnfdel = 14,

        [System.Runtime.Serialization.EnumMember(Value = @"shpcusarrplndel")]
        Shpcusarrplndel = 15,

        [System.Runtime.Serialization.EnumMember(Value = @"shpcusarrplnupd")]
        Shpcusarrplnupd = 16,

        [System.Runtime.Serialization.EnumMember(Value = @"shpcusarrcnfdel")]
        Shpcusarrcnfdel = 17,

        [System.Runtime.Serialization.EnumMember(Value = @"shpprtarrdue")]
        Shpprtarrdue = 18,

        [System.Runtime.Serialization.EnumMember(Value = @"invnew")]
        Invnew = 19,

        [System.Runtime.Serialization.EnumMember(Value = @"invovd")]
        Invovd = 20,

        [System.Runtime.Serialization.EnumMember(Value = @"pwdreq")]
        Pwdreq = 21,

        [System.Runtime.Serialization.EnumMember(Value = @"pwdcon")]
        Pwdcon = 22,

        [System.Runtime.Serialization.EnumMember(Value = @"paysuc")]
        Paysuc = 23,

        [System.Runtime.Serialization.EnumMember(Value = @"docupl")]
        Docupl = 24,

        [System.Runtime.Serialization.EnumMember(Value = @"shprdy")]
        Shprdy = 25,

        [System.Runtime.Serialization.EnumMember(Value = @"shpnotrdy")]
        Shpnotrdy = 26,

        [System.Runtime.Serialization.EnumMember(Value = @"shipmentDelivering")]
        ShipmentDelivering = 27,

        [System.Runtime.Serialization.EnumMember(Value = @"shipmentClosed")]
        ShipmentClosed = 28,
    }

}

namespace Api.Notifications.Sdk.Models
{
    /// <summary>
    /// The data type of the variable.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum DataTypeEnum
    {

        [System.Runtime.Serialization.EnumMember(Value = @"string")]
        String = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"number")]
        Number = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"integer")]
        Integer = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"boolean")]
        Boolean = 3,
    }

}

namespace Api.Notifications.Sdk.Models
{
    /// <summary>
    /// The data type format of the variable.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum DataTypeFormatEnum
    {

        [System.Runtime.Serialization.EnumMember(Value = @"int32")]
        Int32 = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"int64")]
        Int64 = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"float")]
        Float = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"double")]
        Double = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"date")]
        Date = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"date-time")]
        DateTime = 5,
    }

}
