/*
 * Turns an RSA key into text and back, as JSON or as an RSAKeyValue XML element, by way of
 * RSAParameters with each component base64-encoded. The JSON path carries the eight components in
 * RSAParametersJson, while the XML path writes the element by hand and reads it node by node. The
 * two readers fail differently. The JSON reader wraps every failure after its empty check into
 * itgenrcn001. The XML reader raises its own codes only for empty text or a wrong root element,
 * and lets parser, base64 and import errors pass unchanged. Both writers leave the six private
 * components null unless private parameters are requested.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Draritix;

namespace Draritix.Basics
{
  public static class RSACryptoServiceProviderExtensions
  {
    /// <summary>
    /// The empty check sits outside the try, so null or empty text keeps its own code itgenrcn002
    /// instead of being wrapped into itgenrcn001.
    /// </summary>
    internal static void FromJsonString(this RSA rsa, GlobalState owner, ExecutionOptions executionOptions, string jsonString)
    {
      if (String.IsNullOrEmpty(jsonString))
      {
        throw new DraritixSystemException( owner, executionOptions, "itgenrcn002", $"JSON representation missing.");
      }
      
      try
      {
        RSAParametersJson rsaParametersJson;

        // The inner catch adds only the length of the text to the exception data, not the text
        // itself, which may hold private components. It then rethrows, so the outer catch still
        // wraps the exception.
        try
        {
          // We use default settings here because the input parameters might have an unkown structure.
          rsaParametersJson = JsonConvert.DeserializeObject<RSAParametersJson>(jsonString, BasicJsonUtility.DefaultJsonSerializerSettings);
        }
        catch (Exception ex)
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-rsa-json", jsonString == null ? null : $"{jsonString.Length} characters");
          throw;
        }
        // Absent components stay null, so JSON with only Modulus and Exponent imports a public
        // key. The JSON literal null deserializes to a null object, and the null-conditional reads
        // then hand ImportParameters a set with every component null.
        RSAParameters rsaParameters = new RSAParameters
        {
          Modulus = rsaParametersJson?.Modulus == null ? null : Convert.FromBase64String(rsaParametersJson.Modulus),
          Exponent = rsaParametersJson?.Exponent == null ? null : Convert.FromBase64String(rsaParametersJson.Exponent),
          P = rsaParametersJson?.P == null ? null : Convert.FromBase64String(rsaParametersJson.P),
          Q = rsaParametersJson?.Q == null ? null : Convert.FromBase64String(rsaParametersJson.Q),
          DP = rsaParametersJson?.DP == null ? null : Convert.FromBase64String(rsaParametersJson.DP),
          DQ = rsaParametersJson?.DQ == null ? null : Convert.FromBase64String(rsaParametersJson.DQ),
          InverseQ = rsaParametersJson?.InverseQ == null ? null : Convert.FromBase64String(rsaParametersJson.InverseQ),
          D = rsaParametersJson?.D == null ? null : Convert.FromBase64String(rsaParametersJson.D)
        };
        rsa.ImportParameters(rsaParameters);
      }
      catch (Exception e)
      {
        // Malformed JSON, bad base64 and a key that ImportParameters rejects all end here as
        // itgenrcn001, with the original exception kept as the inner one.
        throw new DraritixSystemException( owner, executionOptions, "itgenrcn001", $"Invalid JSON representation of RSA key.", innerException: e);
      }

      return;
    }

    /// <summary>
    /// Uses the default settings of JsonConvert, so null components are written as JSON nulls and
    /// the output also carries MetadataType. For example, with includePrivateParameters false,
    /// Modulus and Exponent come out as base64 strings and P through D as null.
    /// </summary>
    internal static string ToJsonString(this RSA rsa, bool includePrivateParameters)
    {
      RSAParameters rsaParameters = rsa.ExportParameters(includePrivateParameters);

      RSAParametersJson rsaParametersJson = new RSAParametersJson()
      {
        Modulus = rsaParameters.Modulus == null ? null : Convert.ToBase64String(rsaParameters.Modulus),
        Exponent = rsaParameters.Exponent == null ? null : Convert.ToBase64String(rsaParameters.Exponent),
        P = rsaParameters.P == null ? null : Convert.ToBase64String(rsaParameters.P),
        Q = rsaParameters.Q == null ? null : Convert.ToBase64String(rsaParameters.Q),
        DP = rsaParameters.DP == null ? null : Convert.ToBase64String(rsaParameters.DP),
        DQ = rsaParameters.DQ == null ? null : Convert.ToBase64String(rsaParameters.DQ),
        InverseQ = rsaParameters.InverseQ == null ? null : Convert.ToBase64String(rsaParameters.InverseQ),
        D = rsaParameters.D == null ? null : Convert.ToBase64String(rsaParameters.D)
      };

      return JsonConvert.SerializeObject(rsaParametersJson);
    }

    /// <summary>
    /// Unlike FromJsonString, this method checks only for empty text and for the root element
    /// before importing.
    /// </summary>
    public static void FromXmlString(this RSA rsa, GlobalState owner, ExecutionOptions executionOptions, string xmlString)
    {
      if (String.IsNullOrEmpty(xmlString))
      {
        throw new DraritixSystemException( owner, executionOptions, "itgenrcn003", $"XML representation missing.");
      }
      
      RSAParameters rsaParameters = new RSAParameters();

      XmlDocument xmlDoc = new XmlDocument();
      // With no resolver, a DTD or external reference in the text is not fetched while loading.
      // Malformed XML throws from LoadXml without being wrapped.
      xmlDoc.XmlResolver = null;
      xmlDoc.LoadXml(xmlString);

      // The root must be named exactly RSAKeyValue, compared case-sensitively and including any
      // prefix. Unknown children are skipped, and a missing or empty child leaves its component
      // null. A repeated child overwrites the earlier value, so the last one wins.
      if (xmlDoc.DocumentElement != null && xmlDoc.DocumentElement.Name.Equals("RSAKeyValue"))
      {
        foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
        {
          switch (node.Name)
          {
            case "Modulus": rsaParameters.Modulus = String.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText); break;
            case "Exponent": rsaParameters.Exponent = String.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText); break;
            case "P": rsaParameters.P = String.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText); break;
            case "Q": rsaParameters.Q = String.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText); break;
            case "DP": rsaParameters.DP = String.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText); break;
            case "DQ": rsaParameters.DQ = String.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText); break;
            case "InverseQ": rsaParameters.InverseQ = String.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText); break;
            case "D": rsaParameters.D = String.IsNullOrEmpty(node.InnerText) ? null : Convert.FromBase64String(node.InnerText); break;
          }
        }
      }
      else
      {
        throw new DraritixSystemException( owner, executionOptions, "itgenrcn004", $"Invalid XML representation of RSA key.");
      }

      // ImportParameters runs outside any try, so a bad base64 text or an inconsistent key
      // surfaces as the raw framework exception and not as a DraritixSystemException.
      rsa.ImportParameters(rsaParameters);
    }

    /// <summary>
    /// Writes all eight elements in the order FromXmlString reads them, even for a public-only
    /// export. Appending null adds nothing, so a null component becomes an empty element such as
    /// &lt;P&gt;&lt;/P&gt;, which FromXmlString reads back as null. Base64 text holds no characters
    /// that need XML escaping.
    /// </summary>
    public static string ToXmlString(this RSA rsa, bool includePrivateParameters)
    {
      // The public key of RSA consists of exponent and modulus, and the private key consists of exponent and P,Q,DP,DQ,InverseQ,d.
      // Such a component is rsaparameters.
      RSAParameters rsaParameters = rsa.ExportParameters(includePrivateParameters);

      System.Text.StringBuilder stringBuilder = new(128);

      stringBuilder.Append("<RSAKeyValue>");
      stringBuilder.Append("<Modulus>");
      stringBuilder.Append(rsaParameters.Modulus == null ? null : Convert.ToBase64String(rsaParameters.Modulus));
      stringBuilder.Append("</Modulus>");
      stringBuilder.Append("<Exponent>");
      stringBuilder.Append(rsaParameters.Exponent == null ? null : Convert.ToBase64String(rsaParameters.Exponent));
      stringBuilder.Append("</Exponent>");
      stringBuilder.Append("<P>");
      stringBuilder.Append(rsaParameters.P == null ? null : Convert.ToBase64String(rsaParameters.P));
      stringBuilder.Append("</P>");
      stringBuilder.Append("<Q>");
      stringBuilder.Append(rsaParameters.Q == null ? null : Convert.ToBase64String(rsaParameters.Q));
      stringBuilder.Append("</Q>");
      stringBuilder.Append("<DP>");
      stringBuilder.Append(rsaParameters.DP == null ? null : Convert.ToBase64String(rsaParameters.DP));
      stringBuilder.Append("</DP>");
      stringBuilder.Append("<DQ>");
      stringBuilder.Append(rsaParameters.DQ == null ? null : Convert.ToBase64String(rsaParameters.DQ));
      stringBuilder.Append("</DQ>");
      stringBuilder.Append("<InverseQ>");
      stringBuilder.Append(rsaParameters.InverseQ == null ? null : Convert.ToBase64String(rsaParameters.InverseQ));
      stringBuilder.Append("</InverseQ>");
      stringBuilder.Append("<D>");
      stringBuilder.Append(rsaParameters.D == null ? null : Convert.ToBase64String(rsaParameters.D));
      stringBuilder.Append("</D>");
      stringBuilder.Append("</RSAKeyValue>");

      return stringBuilder.ToString();
    }
  }

  /// <summary>
  /// Each property pins the same name for Newtonsoft.Json and System.Text.Json, so either
  /// serializer reads and writes the same keys.
  /// </summary>
  [JsonDocumentation(
    "The parameters of an RSA key pair, base64-encoded, for JSON storage or transport.",
    Title = "RSA Parameters",
    AvailableSince = "17.32")]
  internal class RSAParametersJson
  {
    /// <summary>
    /// Without a setter, reading JSON never changes this value. It always reports the full name of
    /// this type and is written out on every serialization.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.RSAParametersJson, which tells a reader what shape the JSON has.",
      Example = "Draritix.Basics.RSAParametersJson",
      AvailableSince = "24.0")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RSAParametersJson).FullName;

    /// <summary>
    /// Modulus and Exponent form the public key. The remaining six properties are null whenever
    /// only public parameters were exported.
    /// </summary>
    [JsonDocumentation("Modulus of the RSA key pair, base64-encoded.",
      Format = "password",
      AvailableSince = "17.32")]
    [JsonProperty("Modulus")]
    [System.Text.Json.Serialization.JsonPropertyName("Modulus")]
    public string Modulus { get; set; }

    [JsonDocumentation("Public exponent of the RSA key pair, base64-encoded.",
      Format = "password",
      AvailableSince = "17.32")]
    [JsonProperty("Exponent")]
    [System.Text.Json.Serialization.JsonPropertyName("Exponent")]
    public string Exponent { get; set; }

    [JsonDocumentation("First prime factor (P) of the RSA private key, base64-encoded.",
      Format = "password",
      AvailableSince = "17.32")]
    [JsonProperty("P")]
    [System.Text.Json.Serialization.JsonPropertyName("P")]
    public string P { get; set; }

    [JsonDocumentation("Second prime factor (Q) of the RSA private key, base64-encoded.",
      Format = "password",
      AvailableSince = "17.32")]
    [JsonProperty("Q")]
    [System.Text.Json.Serialization.JsonPropertyName("Q")]
    public string Q { get; set; }

    [JsonDocumentation("CRT exponent (DP) of the RSA private key, base64-encoded.",
      Format = "password",
      AvailableSince = "17.32")]
    [JsonProperty("DP")]
    [System.Text.Json.Serialization.JsonPropertyName("DP")]
    public string DP { get; set; }

    [JsonDocumentation("CRT exponent (DQ) of the RSA private key, base64-encoded.",
      Format = "password",
      AvailableSince = "17.32")]
    [JsonProperty("DQ")]
    [System.Text.Json.Serialization.JsonPropertyName("DQ")]
    public string DQ { get; set; }

    [JsonDocumentation("CRT coefficient (InverseQ) of the RSA private key, base64-encoded.",
      Format = "password",
      AvailableSince = "17.32")]
    [JsonProperty("InverseQ")]
    [System.Text.Json.Serialization.JsonPropertyName("InverseQ")]
    public string InverseQ { get; set; }

    /// <summary>
    /// Like P through InverseQ, this stays null in JSON written by ToJsonString with
    /// includePrivateParameters false.
    /// </summary>
    [JsonDocumentation("Private exponent (D) of the RSA private key, base64-encoded.",
      Format = "password",
      AvailableSince = "17.32")]
    [JsonProperty("D")]
    [System.Text.Json.Serialization.JsonPropertyName("D")]
    public string D { get; set; }
  }
}
