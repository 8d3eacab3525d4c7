/*
 * Captures the partitions a data container's driver reports when it is opened, keeping only the
 * company fields the service stores. GetReportedPartitions is the entry point: it runs each driver
 * partition through FromPartition, and if the driver supplied an empty sequence it adds a single
 * entry built by FromUserInformation from the party administrator's details. A null sequence
 * yields null with no fallback. Each property carries both Newtonsoft.Json and System.Text.Json
 * name attributes, so either serializer produces the same field names.
 */
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The model object for the properties of a partition of a database data container as the driver reported them on opening.
/// </summary>
[JsonDocumentation("A partition of a data container as the driver reported it on opening, limited to the fields Draritix Cloud keeps a copy of.", Title = "Party Database Data Container Partition Properties", AvailableSince = "27.1")]
public class PartyDatabaseDataContainerPartitionPropertiesModel
{
  /// <summary>
  /// Entries built by FromUserInformation always have Code "DEFAULT". Code reading these models can
  /// only tell the fallback entry apart by that literal.
  /// </summary>
  [JsonDocumentation("Code of the partition on the platform, such as the division number in Exact Online; identifies the partition within its data container.", Example = "868047", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("Code")]
  [System.Text.Json.Serialization.JsonPropertyName("Code")]
  public string? Code { get; set; }

  /// <summary>
  /// The fallback order is applied in FromPartition: Description, then Name, then Code. In
  /// FromUserInformation it is CompanyName, then "DEFAULT".
  /// </summary>
  [JsonDocumentation("Description of the partition, or its name when the driver reports no description.", Example = "Acme B.V.", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("Description")]
  [System.Text.Json.Serialization.JsonPropertyName("Description")]
  public string? Description { get; set; }

  [JsonDocumentation("First address line of the company in the partition.", Example = "Main Street 1", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyAddressLine1")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyAddressLine1")]
  public string? CompanyAddressLine1 { get; set; }

  [JsonDocumentation("Second address line of the company in the partition.", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyAddressLine2")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyAddressLine2")]
  public string? CompanyAddressLine2 { get; set; }

  [JsonDocumentation("Third address line of the company in the partition.", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyAddressLine3")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyAddressLine3")]
  public string? CompanyAddressLine3 { get; set; }

  [JsonDocumentation("Postal code of the company in the partition.", Example = "3500 AA", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyPostalCode")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyPostalCode")]
  public string? CompanyPostalCode { get; set; }

  [JsonDocumentation("City of the company in the partition.", Example = "Utrecht", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyCity")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyCity")]
  public string? CompanyCity { get; set; }

  [JsonDocumentation("State or province of the company in the partition.", Example = "Utrecht", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyState")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyState")]
  public string? CompanyState { get; set; }

  [JsonDocumentation("Country of the company in the partition, as the platform writes it.", Example = "NL", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyCountry")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyCountry")]
  public string? CompanyCountry { get; set; }

  [JsonDocumentation("Phone number of the company in the partition.", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyPhone")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyPhone")]
  public string? CompanyPhone { get; set; }

  /// <summary>
  /// Only the FromUserInformation path passes this address through
  /// EmailUtility.GetCleanedEmailAddress. FromPartition copies the driver's value unchanged.
  /// </summary>
  [JsonDocumentation("Email address of the company in the partition.", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyEmailAddress")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyEmailAddress")]
  public string? CompanyEmailAddress { get; set; }

  [JsonDocumentation("Website of the company in the partition.", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyWebSite")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyWebSite")]
  public string? CompanyWebSite { get; set; }

  [JsonDocumentation("Chamber of Commerce number of the company in the partition.", Example = "12345678", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyCoCNumber")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyCoCNumber")]
  public string? CompanyCoCNumber { get; set; }

  [JsonDocumentation("VAT number of the company in the partition.", Example = "NL123456789B01", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("CompanyVatNumber")]
  [System.Text.Json.Serialization.JsonPropertyName("CompanyVatNumber")]
  public string? CompanyVatNumber { get; set; }

  /// <summary>
  /// Builds the partition properties from a partition returned by the driver.
  /// </summary>
  public static PartyDatabaseDataContainerPartitionPropertiesModel FromPartition(Draritix.Data.Partition partition)
  {
    // string.IsNullOrEmpty treats a whitespace-only Description as present, so it is kept. For
    // example, Description "" and Name "Acme" give "Acme". If all three are empty, the result is
    // Code, which may itself be null or empty.
    string description = !string.IsNullOrEmpty(partition.Description) ? partition.Description : (!string.IsNullOrEmpty(partition.Name) ? partition.Name : partition.Code);

    // The partition is dereferenced without a null check, so a null element in the sequence throws
    // here. Every Company field is copied one to one with no trimming.
    return new PartyDatabaseDataContainerPartitionPropertiesModel
             {
               Code = partition.Code,
               Description = description,
               CompanyAddressLine1 = partition.CompanyAddressLine1,
               CompanyAddressLine2 = partition.CompanyAddressLine2,
               CompanyAddressLine3 = partition.CompanyAddressLine3,
               CompanyPostalCode = partition.CompanyPostalCode,
               CompanyCity = partition.CompanyCity,
               CompanyState = partition.CompanyState,
               CompanyCountry = partition.CompanyCountry,
               CompanyPhone = partition.CompanyPhone,
               CompanyEmailAddress = partition.CompanyEmailAddress,
               CompanyWebSite = partition.CompanyWebSite,
               CompanyCoCNumber = partition.CompanyCoCNumber,
               CompanyVatNumber = partition.CompanyVatNumber
             };
  }

  /// <summary>
  /// Builds the partition properties of a party that exposes no partitions, from the user information of its administrator.
  /// The administrator's e-mail address is cleaned before use.
  /// </summary>
  /// <param name="owner">Owner of the session.</param>
  /// <param name="executionOptions">Options of the calling execution.</param>
  /// <param name="userInformation">User information of the administrator of the party.</param>
  public static PartyDatabaseDataContainerPartitionPropertiesModel FromUserInformation(GlobalState owner, ExecutionOptions executionOptions, UserInformation? userInformation)
  {
    // A null userInformation or an empty CompanyName gives "DEFAULT". The null-forgiving operator
    // only silences the compiler, because a false IsNullOrEmpty result already proves CompanyName
    // is not null.
    string description = !string.IsNullOrEmpty(userInformation?.CompanyName) ? userInformation.CompanyName! : "DEFAULT";

    // Every field is read through ?., so a null userInformation leaves all company fields null
    // apart from what GetCleanedEmailAddress returns for a null input. Code and Description are
    // still filled.
    return new PartyDatabaseDataContainerPartitionPropertiesModel
             {
               Code = "DEFAULT",
               Description = description,
               CompanyAddressLine1 = userInformation?.CompanyAddressLine1,
               CompanyAddressLine2 = userInformation?.CompanyAddressLine2,
               CompanyAddressLine3 = userInformation?.CompanyAddressLine3,
               CompanyPostalCode = userInformation?.CompanyPostalCode,
               CompanyCity = userInformation?.CompanyCity,
               CompanyState = userInformation?.CompanyState,
               CompanyCountry = userInformation?.CompanyCountry,
               CompanyPhone = userInformation?.CompanyPhone,
               CompanyEmailAddress = Draritix.Basics.EmailUtility.GetCleanedEmailAddress(owner, executionOptions, userInformation?.CompanyEmailAddress, false, true),
               CompanyWebSite = userInformation?.CompanyWebSite,
               CompanyCoCNumber = userInformation?.CompanyCoCNumber,
               CompanyVatNumber = userInformation?.CompanyVatNumber
             };
  }

  /// <summary>
  /// Builds the reported partitions of a data container.
  /// When the driver returns no partitions, the user information of the administrator is reported instead.
  /// </summary>
  /// <param name="owner">Owner of the session.</param>
  /// <param name="executionOptions">Options of the calling execution.</param>
  /// <param name="partitions">Partitions returned by the driver, or null.</param>
  /// <param name="userInformation">User information of the administrator of the party.</param>
  public static List<PartyDatabaseDataContainerPartitionPropertiesModel>? GetReportedPartitions(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<Draritix.Data.Partition>? partitions, UserInformation? userInformation)
  {
    // Starting from null and leaving it unset when partitions is null lets callers tell "nothing
    // reported" (null) from "reported but empty", which becomes the single fallback entry.
    List<PartyDatabaseDataContainerPartitionPropertiesModel>? reportedPartitions = null;

    if (partitions != null)
    {
      // The list is created only when a sequence was given, so every non-null result passes
      // through the empty check below.
      reportedPartitions = new List<PartyDatabaseDataContainerPartitionPropertiesModel>();

      // The sequence is enumerated once, and the driver's order is kept in the result.
      foreach (Draritix.Data.Partition partition in partitions)
      {
        reportedPartitions.Add(FromPartition(partition));
      }

      // This check guarantees a non-null result holds at least one entry. For example, partitions
      // = [] gives a list of one entry with Code "DEFAULT", while two driver partitions give two
      // entries and no fallback.
      if (reportedPartitions.Count == 0)
      {
        reportedPartitions.Add(FromUserInformation(owner, executionOptions, userInformation));
      }
    }

    return reportedPartitions;
  }

  /// <summary>
  /// MetadataType has a getter only, so both serializers write it but neither sets it on reading.
  /// Its text follows the class's full name, so a rename or namespace move changes the output.
  /// </summary>
  [JsonDocumentation($"Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.{nameof(PartyDatabaseDataContainerPartitionPropertiesModel)}, which tells a reader what shape the JSON has.", Example = $"Draritix.Cloud.Shared.Models.{nameof(PartyDatabaseDataContainerPartitionPropertiesModel)}", AvailableSince = "27.1")]
  [Newtonsoft.Json.JsonProperty("MetadataType")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  public string? MetadataType => typeof(PartyDatabaseDataContainerPartitionPropertiesModel).FullName;
}
