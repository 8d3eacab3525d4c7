/*
 * Reads three version parts from JSON as strings, so numeric or text values both bind without
 * parsing into numbers.
 */
using System;
using DRABEDEX;
using Newtonsoft.Json;


namespace Draritix.Data.Providers.AutoTask.Models.VersionInformation 
{
  [Elementary]
  [NotSqlQueryable]
  public class Root
  {
    [JsonProperty("majorVersion")]
    public String MajorVersion { get; set; }
    [JsonProperty("minorVersion")]
    public String MinorVersion { get; set; }
    [JsonProperty("build")]
    public String Build { get; set; }
  }
}
