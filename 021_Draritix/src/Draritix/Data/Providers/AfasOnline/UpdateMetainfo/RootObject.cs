using System.Collections.Generic;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AfasOnline.UpdateMetainfo;

/// <summary>
/// The answer of metainfo/update/{connector} as GetUpdateConnectorFields reads it (written from that caller, in the form
/// of the models of GetMetainfo): the fields of the update connector and of its nested objects.
/// </summary>
public class RootObject
{
    [JsonProperty("fields")]
    public List<Field> Fields { get; set; }

    [JsonProperty("objects")]
    public List<UpdateObject> Objects { get; set; }
}

/// <summary>
/// A nested object of an update connector.
/// </summary>
public class UpdateObject
{
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("fields")]
    public List<Field> Fields { get; set; }
}

/// <summary>
/// A field of an update connector.
/// </summary>
public class Field
{
    [JsonProperty("fieldId")]
    public string FieldId { get; set; }

    [JsonProperty("primaryKey")]
    public bool PrimaryKey { get; set; }

    [JsonProperty("dataType")]
    public string DataType { get; set; }

    [JsonProperty("label")]
    public string Label { get; set; }

    [JsonProperty("length")]
    public int Length { get; set; }

    [JsonProperty("controlType")]
    public int ControlType { get; set; }

    [JsonProperty("decimals")]
    public int Decimals { get; set; }
}
