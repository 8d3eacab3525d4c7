using Draritix.Basics;

using Newtonsoft.Json;


using System.Text.Json.Serialization;


namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The answers to Draritix Cloud's post-log-on sign-up questions for a user who first logged on through
/// Draritix Connect, together with the UTM parameters of the visit that led to the sign-up.
/// </summary>

[JsonDocumentation(
   "The answers to Draritix Cloud's post-log-on sign-up questions for a user who first logged on through Draritix Connect, together with the UTM parameters of the visit that led to the sign-up.",
   Title = "Sign-Up Details"
)]
public class
   SignUpDetailsModel
{
   /// <summary>
   /// Name of the company the user works for.
   /// </summary>

   [JsonDocumentation(
      "Name of the company the user works for.",
      Example = "Draritix B.V."
   )]
   [JsonProperty("CompanyName")]
   [JsonPropertyName("CompanyName")]
   public string CompanyName
   {
      // Each property carries both a Newtonsoft.Json and a System.Text.Json name attribute, so
      // both serializers write the same key. If you rename one attribute, change the other too, or
      // the two serializers will produce different JSON.
      get;
      set;
   }

   /// <summary>
   /// Data platform the user works with.
   /// </summary>

   [JsonDocumentation(
      "Data platform the user works with.",
      Example = "Exact Online"
   )]
   [JsonProperty("DataPlatform")]
   [JsonPropertyName("DataPlatform")]
   public string DataPlatform
   {
      // The setter accepts any string, so the value does not have to match a known data platform.
      get;
      set;
   }

   /// <summary>
   /// Data tool the user works with.
   /// </summary>

   [JsonDocumentation(
      "Data tool the user works with.",
      Example = "Power BI"
   )]
   [JsonProperty("DataTool")]
   [JsonPropertyName("DataTool")]
   public string DataTool
   {
      get;
      set;
   }

   /// <summary>
   /// Work phone number of the user, with its country code.
   /// </summary>

   [JsonDocumentation(
      "Work phone number of the user, with its country code.",
      Example = "+31612345678"
   )]
   [JsonProperty("PhoneNumber")]
   [JsonPropertyName("PhoneNumber")]
   public string PhoneNumber
   {
      // The setter keeps the text exactly as given. The country-code form in the example is not
      // enforced here, and null is allowed.
      get;
      set;
   }

   /// <summary>
   /// Mobile phone number of the user, with its country code.
   /// </summary>

   [JsonDocumentation(
      "Mobile phone number of the user, with its country code.",
      Example = "+31612345678"
   )]
   [JsonProperty("MobileNumber")]
   [JsonPropertyName("MobileNumber")]
   public string MobileNumber
   {
      // The setter keeps the text exactly as given. The country-code form in the example is not
      // enforced here, and null is allowed.
      get;
      set;
   }

   /// <summary>
   /// UTM source of the visit which led to the sign-up.
   /// </summary>

   [JsonDocumentation(
      "UTM source of the visit which led to the sign-up.",
      Example = "google"
   )]
   [JsonProperty("UtmSource")]
   [JsonPropertyName("UtmSource")]
   public string UtmSource
   {
      // The UTM properties come from the visit that led to the sign-up. Any of them may be null
      // when the visit carried no such parameter, because nothing here requires a value.
      get;
      set;
   }

   /// <summary>
   /// UTM medium of the visit which led to the sign-up.
   /// </summary>

   [JsonDocumentation(
      "UTM medium of the visit which led to the sign-up.",
      Example = "cpc"
   )]
   [JsonProperty("UtmMedium")]
   [JsonPropertyName("UtmMedium")]
   public string UtmMedium
   {
      get;
      set;
   }

   /// <summary>
   /// UTM campaign of the visit which led to the sign-up.
   /// </summary>

   [JsonDocumentation(
      "UTM campaign of the visit which led to the sign-up.",
      Example = "autumn-2026"
   )]
   [JsonProperty("UtmCampaign")]
   [JsonPropertyName("UtmCampaign")]
   public string UtmCampaign
   {
      get;
      set;
   }

   /// <summary>
   /// UTM term of the visit which led to the sign-up.
   /// </summary>

   [JsonDocumentation(
      "UTM term of the visit which led to the sign-up.",
      Example = "data integration"
   )]
   [JsonProperty("UtmTerm")]
   [JsonPropertyName("UtmTerm")]
   public string UtmTerm
   {
      get;
      set;
   }

   /// <summary>
   /// UTM content of the visit which led to the sign-up.
   /// </summary>

   [JsonDocumentation(
      "UTM content of the visit which led to the sign-up.",
      Example = "banner-a"
   )]
   [JsonProperty("UtmContent")]
   [JsonPropertyName("UtmContent")]
   public string UtmContent
   {
      get;
      // The setter stores the value unchanged. No length or character limit applies to it.
      set;
   }

   /// <summary>
   /// IP address the sign-up answers were given from.
   /// </summary>

   [JsonDocumentation(
      "IP address the sign-up answers were given from.",
      Format = "ipv6",
      Example = "2001:db8::1"
   )]
   [JsonProperty("IpV6Address")]
   [JsonPropertyName("IpV6Address")]
   public string IpV6Address
   {
      // The setter keeps whatever string it is given, including null. The ipv6 format above only
      // goes into the documentation; nothing in this class checks that the value parses as an
      // address.
      get;
      set;
   }

   /// <summary>
   /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.SignUpDetailsModel</c>,
   /// which tells a reader what shape the JSON has.
   /// </summary>

   [JsonDocumentation(
      "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.SignUpDetailsModel, which tells a reader what shape the JSON has.",
      Example = "Draritix.Cloud.Shared.Models.SignUpDetailsModel"
   )]
   [JsonProperty("MetadataType")]
   [JsonPropertyName("MetadataType")]
   public string MetadataType { get; } = typeof(SignUpDetailsModel).FullName;
}
