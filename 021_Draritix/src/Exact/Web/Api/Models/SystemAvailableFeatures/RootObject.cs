/*
 * Models a response whose top-level "d" object holds a "results" array. Newtonsoft.Json fills
 * RootObject.Data.Rows with Result items, each with an integer ID and a description.
 */
#nullable disable

namespace Exact.Web.Api.Models.SystemAvailableFeatures;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class Result
{
    [JsonProperty(PropertyName = "__metadata")]
    public Metadata Metadata
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ID")]
    public int ID
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Description")]
    public string Description
    {
        get; set;
    }
}

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class Data
{
    /// <summary>
    /// The attribute binds the JSON name "results" to the property Rows. Rows is null rather than
    /// an empty list when "results" is missing.
    /// </summary>
    [JsonProperty(PropertyName = "results")]
    public List<Result> Rows
    {
        get; set;
    }
} 

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class RootObject
{
      [JsonProperty(PropertyName = "d")]
   public Data Data
   {
      get; set;
   }
}
