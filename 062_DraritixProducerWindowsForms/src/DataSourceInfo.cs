using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Producer.Windows.Forms
{
   /// <summary>
   /// Represents a data source to load data into.
   /// </summary>
   [JsonDocumentationAttribute("A data source selected as the input of a data load: the table and data container it reads from, its selected partitions, and the SQL statement composed for it.", Title = "Data Source Info")]
   public class DataSourceInfo
   {
      /// <summary>
      /// Label.
      /// </summary>
      [JsonDocumentationAttribute("Label shown for the data source.")]
      [JsonProperty("Label")]
      [JsonPropertyName("Label")]
      public string Label { get; set; }

      /// <summary>
      /// Table name.
      /// </summary>
      [JsonDocumentationAttribute("Name of the table read from.")]
      [JsonProperty("TableName")]
      [JsonPropertyName("TableName")]
      public string TableName { get; set; }

      /// <summary>
      /// Data container alias.
      /// </summary>
      [JsonDocumentationAttribute("Alias of the data container the table belongs to.")]
      [JsonProperty("DataContainerAlias")]
      [JsonPropertyName("DataContainerAlias")]
      public string DataContainerAlias { get; set; }

      /// <summary>
      /// Selected partition(s).
      /// </summary>
      [JsonDocumentationAttribute("Codes of the partitions selected on the data container.")]
      [JsonProperty("Partitions")]
      [JsonPropertyName("Partitions")]
      public string[] Partitions { get; set; }

      /// <summary>
      /// SQL Statement.
      /// </summary>
      [JsonDocumentationAttribute("SQL statement composed to read from the data source.")]
      [JsonProperty("SqlStatement")]
      [JsonPropertyName("SqlStatement")]
      public string SqlStatement { get; set; }
   }
}
