using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Api.Documents.Sdk.Models
{


#pragma warning disable // Disable all warnings

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class DocumentSummary
    {
        [JsonProperty("_links", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public LinkInfo _links { get; set; }

        [JsonProperty("ticket", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Ticket { get; set; }

        [JsonProperty("documentType", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public DocumentTypeInfo DocumentType { get; set; }

        [JsonProperty("creationDate", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime CreationDate { get; set; }

        [JsonProperty("fileName", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string FileName { get; set; }

        [JsonProperty("fileExtension", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FileExtension { get; set; }

        [JsonProperty("user", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string User { get; set; }

        [JsonProperty("office", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Office { get; set; }


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static DocumentSummary FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DocumentSummary>(data);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class DocumentTypeInfo
    {
        [JsonProperty("code", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }

        [JsonProperty("description", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static DocumentTypeInfo FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DocumentTypeInfo>(data);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class FileContent
    {
        [JsonProperty("fileContent", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public byte[] FileContent1 { get; set; }


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static FileContent FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<FileContent>(data);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class MetaData
    {
        [JsonProperty("ticket", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Ticket { get; set; }

        [JsonProperty("documentType", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public DocumentTypeInfo DocumentType { get; set; }

        [JsonProperty("creationDate", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.DateTime CreationDate { get; set; }

        [JsonProperty("office", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Office { get; set; }

        [JsonProperty("user", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string User { get; set; }

        [JsonProperty("fileName", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string FileName { get; set; }

        [JsonProperty("fileExtension", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string FileExtension { get; set; }

        [JsonProperty("relatesTo", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public RelatesToEnum RelatesTo { get; set; }

        [JsonProperty("references", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<References> References { get; set; }


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static MetaData FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<MetaData>(data);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class References
    {
        [JsonProperty("referenceType", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string ReferenceType { get; set; }

        [JsonProperty("referenceSource", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SourceEnum ReferenceSource { get; set; }

        [JsonProperty("referenceValue", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string ReferenceValue { get; set; }


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static References FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<References>(data);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public enum SortByEnum
    {

        [System.Runtime.Serialization.EnumMember(Value = @"default")]
        Default = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"documentTypeCode_ascending")]
        DocumentTypeCode_ascending = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"documentTypeCode_descending")]
        DocumentTypeCode_descending = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"user_ascending")]
        User_ascending = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"user_descending")]
        User_descending = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"creationDate_ascending")]
        CreationDate_ascending = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"creationDate_descending")]
        CreationDate_descending = 6,

    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class LinkInfo
    {
        [JsonProperty("href", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string Href { get; set; }

        [JsonProperty("rel", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class PagingInfo
    {
        [JsonProperty("totalItems", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int TotalItems { get; set; }

        [JsonProperty("totalPages", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int TotalPages { get; set; }

        [JsonProperty("hasPreviousPage", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool HasPreviousPage { get; set; }

        [JsonProperty("hasNextPage", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool HasNextPage { get; set; }

        [JsonProperty("itemsOnPage", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int ItemsOnPage { get; set; }

        [JsonProperty("pageNumber", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int PageNumber { get; set; }

        [JsonProperty("pageSize", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "9.13.35.0 (Newtonsoft.Json v11.0.0.0)")]
    public partial class PagedList_DocumentSummary_
    {
        [JsonProperty("_pagingInfo", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public PagingInfo _pagingInfo { get; set; }

        [JsonProperty("items", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<DocumentSummary> Items { get; set; }


        public string ToJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        public static PagedList_DocumentSummary_ FromJson(string data)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<PagedList_DocumentSummary_>(data);
        }
    }
}
