using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Serialization;
using System.Xml;

namespace Draritix.Cloud.Shared.Models
{
  /// <summary>
  /// A file of an application in the store, such as its logo, a screenshot or a video, held by Draritix Cloud.
  /// </summary>
  [JsonDocumentation ("A file of an application in the store, such as its logo, a screenshot or a video, held by Draritix Cloud.", Title = "Application asset", AvailableSince="27.1")]
  public class ApplicationAssetModel
  {
    /// <summary>
    /// Identifier of the asset.
    /// </summary>
    [JsonDocumentation ("Identifier of the asset.", AvailableSince="27.1")]
    [JsonProperty ("Id")]
    [JsonPropertyName ("Id")]
    [ObtaRelbaseColumnName("id")]
    public long? Id { get; set; }

    /// <summary>
    /// Unique identifier of the asset.
    /// </summary>
    [JsonDocumentation ("Unique identifier of the asset.", AvailableSince="27.1")]
    [JsonProperty ("Uid")]
    [JsonPropertyName ("Uid")]
    [ObtaRelbaseColumnName("uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Unique identifier of the application.
    /// </summary>
    [JsonDocumentation ("Unique identifier of the application.", AvailableSince="27.1")]
    [JsonProperty ("ApplicationUid")]
    [JsonPropertyName ("ApplicationUid")]
    [ObtaRelbaseColumnName("app_uid")]
    public Guid ApplicationUid { get; set; }

    /// <summary>
    /// Use of the file: LOGO, ICON, BANNER, SCREENSHOT or VIDEO.
    /// </summary>
    [JsonDocumentation ("Use of the file: LOGO, ICON, BANNER, SCREENSHOT or VIDEO.", AvailableSince="27.1")]
    [JsonProperty ("Role")]
    [JsonPropertyName ("Role")]
    [ObtaRelbaseColumnName("role")]
    public string Role { get; set; }

    /// <summary>
    /// Name of the file as uploaded, without folder.
    /// </summary>
    [JsonDocumentation ("Name of the file as uploaded, without folder.", AvailableSince="27.1")]
    [JsonProperty ("FileName")]
    [JsonPropertyName ("FileName")]
    [ObtaRelbaseColumnName("file_name")]
    public string FileName { get; set; }

    /// <summary>
    /// MIME type, determined by Draritix Cloud from the content, such as image/png.
    /// </summary>
    [JsonDocumentation ("MIME type, determined by Draritix Cloud from the content, such as image/png.", AvailableSince="27.1")]
    [JsonProperty ("ContentType")]
    [JsonPropertyName ("ContentType")]
    [ObtaRelbaseColumnName("content_type")]
    public string ContentType { get; set; }

    /// <summary>
    /// Size of the content in bytes.
    /// </summary>
    [JsonDocumentation ("Size of the content in bytes.", AvailableSince="27.1")]
    [JsonProperty ("ByteSize")]
    [JsonPropertyName ("ByteSize")]
    [ObtaRelbaseColumnName("byte_size")]
    public long ByteSize { get; set; }

    /// <summary>
    /// SHA-256 of the content in lower-case hexadecimal.
    /// </summary>
    [JsonDocumentation ("SHA-256 of the content in lower-case hexadecimal.", AvailableSince="27.1")]
    [JsonProperty ("Sha256")]
    [JsonPropertyName ("Sha256")]
    [ObtaRelbaseColumnName("sha256")]
    public string Sha256 { get; set; }

    /// <summary>
    /// Moment the asset was uploaded.
    /// </summary>
    [JsonDocumentation ("Moment the asset was uploaded.", AvailableSince="27.1")]
    [JsonProperty ("DateCreated")]
    [JsonPropertyName ("DateCreated")]
    [ObtaRelbaseColumnName("date_created")]
    public DateTime? DateCreated { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation ("Full name of the .NET type of this object, which tells a reader what shape the JSON has.", AvailableSince="27.1")]
    [JsonProperty ("MetadataType")]
    [JsonPropertyName ("MetadataType")]
    public virtual string MetadataType { get; } = typeof (ApplicationAssetModel).FullName;
  }

  /// <summary>
  /// An asset with its content; also the body of an upload, of which only the file name and content are read.
  /// </summary>
  [JsonDocumentation ("An asset with its content; also the body of an upload, of which only the file name and content are read.", Title = "Application asset with content", AvailableSince="27.1")]
  public class ApplicationAssetContentModel : ApplicationAssetModel
  {
    /// <summary>
    /// Content of the file, base64 in JSON.
    /// </summary>
    [JsonDocumentation ("Content of the file, base64 in JSON.", AvailableSince="27.1")]
    [JsonProperty ("Content")]
    [JsonPropertyName ("Content")]
    [ObtaRelbaseColumnName("content")]
    public byte[] Content { get; set; }

    /// <summary>
    /// Overrides the virtual base property, so the JSON of a content model names this derived type
    /// and not ApplicationAssetModel.
    /// </summary>
    public override string MetadataType { get; } = typeof (ApplicationAssetContentModel).FullName;
  }

  /// <summary>
  /// Checks on uploaded content that may become a logo, icon, banner, screenshot or video of an application, before it is stored and before it is shown.
  /// </summary>
  public static class ApplicationAssetUtility
  {
    /// <summary>
    /// What to put in a textual reference, such as Markdown, to place an asset: <c>asset:</c> followed by its unique identifier in lower case hyphenated.
    /// </summary>
    public const string ReferencePrefix = "asset:";

    /// <summary>
    /// Maximum size of an image in bytes, being five megabytes.
    /// </summary>
    public const long MaximumImageBytes = 5 * 1024 * 1024;

    /// <summary>
    /// Maximum size of a video in bytes, being fifty megabytes.
    /// </summary>
    public const long MaximumVideoBytes = 50 * 1024 * 1024;

    /// <summary>
    /// These exact strings are what Check returns and what IsVideo compares against with ordinal
    /// equality.
    /// </summary>
    public const string ContentTypePng = "image/png";
    public const string ContentTypeJpeg = "image/jpeg";
    public const string ContentTypeWebp = "image/webp";
    public const string ContentTypeGif = "image/gif";
    public const string ContentTypeSvg = "image/svg+xml";
    public const string ContentTypeMp4 = "video/mp4";
    public const string ContentTypeWebm = "video/webm";

    /// <summary>
    /// Every non-null type that Check can return is in this list.
    /// </summary>
    public static readonly string[] ContentTypes =
    {
      ContentTypePng,
      ContentTypeJpeg,
      ContentTypeWebp,
      ContentTypeGif,
      ContentTypeSvg,
      ContentTypeMp4,
      ContentTypeWebm
    };

    /// <summary>
    /// Whether the content is a known type that may be stored and, for SVG, has none of the constructs that likely make SVG unsafe to display: script, event handlers, references to external resources or foreign content. PNG, JPEG, WebP, GIF, MP4 and WebM are recognised by their signature and determined by Draritix Cloud; the content type uploaded by a visitor is ignored.
    /// </summary>
    public static (string ContentType, ApplicationAssetRefusal Refusal) Check (byte[] content)
    {
      // Null and zero-length content are refused before any signature is read.
      if (content == null || content.Length == 0)
      {
        return (null, ApplicationAssetRefusal.Empty);
      }

      // The type comes only from the bytes; a content type or file extension given by the uploader
      // plays no part.
      var c = ContentTypeFromSignature (content);

      if (c == null)
      {
        return (null, ApplicationAssetRefusal.UnknownType);
      }

      // Videos may be up to 52,428,800 bytes and every image up to 5,242,880 bytes. SVG counts as
      // an image.
      var maximum = IsVideo (c) ? MaximumVideoBytes : MaximumImageBytes;

      if (content.Length > maximum)
      {
        return (null, ApplicationAssetRefusal.TooLarge);
      }

      // SVG is parsed only after the size check, so the XML reader never sees more than 5 MB.
      if (c == ContentTypeSvg && !IsSafeSvg (content))
      {
        return (null, ApplicationAssetRefusal.UnsafeSvg);
      }

      return (c, ApplicationAssetRefusal.None);
    }

    /// <summary>
    /// A null or unknown type gives false, so it falls under the image limit.
    /// </summary>
    public static bool IsVideo (string contentType) => contentType == ContentTypeMp4 || contentType == ContentTypeWebm;

    /// <summary>
    /// SHA-256 of the content in lower-case hexadecimal.
    /// </summary>
    public static string Sha256 (byte[] content) => Convert.ToHexString (SHA256.HashData (content)).ToLowerInvariant ();

    /// <summary>
    /// Whether the value is a textual reference <c>asset:</c> followed by a unique identifier of an asset, and if so which one.
    /// </summary>
    public static bool TryParseReference (string value, out Guid assetUid)
    {
      // The out value must be assigned on every path. On any false result it is Guid.Empty.
      assetUid = Guid.Empty;

      // The prefix must match case and all. "D" requires the hyphenated 36-character form, such as
      // "asset:3f2504e0-4f89-11d3-9a0c-0305e82c3301"; braces or a form without hyphens are
      // refused.
      return value != null && value.StartsWith (ReferencePrefix, StringComparison.Ordinal)
          && Guid.TryParseExact (value.Substring (ReferencePrefix.Length), "D", out assetUid);
    }

    /// <summary>
    /// Name of a file as uploaded, without folder, with characters other than letters, digits, dots, hyphens and underscores replaced by an underscore, and at most 240 characters long.
    /// </summary>
    public static string CleanFileName (string fileName)
    {
      // Backslashes are turned into slashes so Windows paths lose their folder too:
      // "C:\img\logo.png" gives "logo.png".
      var c = (fileName ?? string.Empty).Replace ('\\', '/');
      c = c[(c.LastIndexOf ('/') + 1)..];
      // Leading and trailing dots are trimmed, so "..." becomes empty. Letters and digits outside
      // ASCII are kept.
      c = new string (c.Select (b => char.IsLetterOrDigit (b) || b == '.' || b == '-' || b == '_' ? b : '_').ToArray ()).Trim ('.');

      // The result is empty for null, for a name ending in a slash, or for a name made only of
      // dots and replaced characters.
      if (c.Length == 0)
      {
        c = "file";
      }

      //
      // Keep the right end, where the extension is, when it is too long.
      //

      return c.Length <= 240 ? c : c[^240..];
    }

    /// <summary>
    /// Checks run in order and the first match wins. SVG comes last because it is recognised from
    /// text, not from a fixed signature.
    /// </summary>
    static string ContentTypeFromSignature (byte[] content)
    {
      // Content shorter than offset plus signature length never matches, so nothing is read out of
      // range. A 3-byte file can match JPEG but not PNG, which needs 8 bytes.
      bool signature (int offset, params byte[] signature) => content.Length >= offset + signature.Length
                                                           && signature.Select ((d, c) => content[offset + c] == d).All (e => e);

      if (signature (0, 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A)) return ContentTypePng;
      if (signature (0, 0xFF, 0xD8, 0xFF)) return ContentTypeJpeg;
      // Both parts must match, at offset 0 and at offset 8. A file with only the first falls
      // through to the later checks.
      if (signature (0, 0x52, 0x49, 0x46, 0x46) && signature (8, 0x57, 0x45, 0x42, 0x50)) return ContentTypeWebp;
      if (signature (0, 0x47, 0x49, 0x46, 0x38)) return ContentTypeGif;
      if (signature (4, 0x66, 0x74, 0x79, 0x70)) return ContentTypeMp4;
      if (signature (0, 0x1A, 0x45, 0xDF, 0xA3)) return ContentTypeWebm;

      return IsSvg (content) ? ContentTypeSvg : null;
    }

    static bool IsSvg (byte[] b)
    {
      // Only the first 4096 bytes are decoded, so "<svg" must appear within them. A leading byte
      // order mark and leading whitespace are skipped.
      var d = Encoding.UTF8.GetString (b, 0, Math.Min (b.Length, 4096)).TrimStart ('\uFEFF', ' ', '\t', '\r', '\n');

      // This only detects SVG. Whether it may be stored is decided by IsSafeSvg.
      return d.StartsWith ("<", StringComparison.Ordinal) && d.Contains ("<svg", StringComparison.OrdinalIgnoreCase);
    }

    static bool IsSafeSvg (byte[] b)
    {
      // With the DTD ignored and no resolver, nothing outside the content is fetched. Comments and
      // processing instructions never reach the checks below.
      var settings = new XmlReaderSettings
      {
        DtdProcessing = DtdProcessing.Ignore,
        XmlResolver = null,
        IgnoreComments = true,
        IgnoreProcessingInstructions = true
      };

      try
      {
        using var reader = XmlReader.Create (new MemoryStream (b), settings);

        var isRoot = false;

        while (reader.Read ())
        {
          if (reader.NodeType == XmlNodeType.Element)
          {
            // Using the local name in lower case means neither a prefix nor a change of case gets
            // around the list: "svg:SCRIPT" becomes "script".
            var name = reader.LocalName.ToLowerInvariant ();

            // The first element must be svg, or the content is refused.
            if (!isRoot)
            {
              if (name != "svg")
              {
                return false;
              }

              isRoot = true;
            }

            if (ElementsNotAllowed.Contains (name))
            {
              return false;
            }

            if (reader.HasAttributes)
            {
              while (reader.MoveToNextAttribute ())
              {
                if (!IsSafeSvgAttribute (reader.LocalName.ToLowerInvariant (), reader.Value))
                {
                  return false;
                }
              }

              // Returns to the element so that the next Read continues after it rather than from
              // an attribute.
              reader.MoveToElement ();
            }
          }
          else if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA)
          {
            // Text and CDATA, such as the contents of a style element, get the same value checks
            // as attributes.
            if (!IsSafeSvgValue (reader.Value))
            {
              return false;
            }
          }
        }

        // False when no element was read at all.
        return isRoot;
      }
      catch (XmlException)
      {
        // Malformed XML is refused rather than thrown to the caller.
        return false;
      }
    }

    static bool IsSafeSvgAttribute (string name, string value)
    {
      // This refuses every event handler, such as onload, whatever its value.
      if (name.StartsWith ("on", StringComparison.Ordinal))
      {
        return false;
      }

      // The local name is used here, so xlink:href is held to this rule too.
      if (name == "href" || name == "src")
      {
        //
        // A reference inside the SVG or an embedded PNG or JPEG image.
        //

        var v = value.Trim ();

        // An empty or whitespace-only reference is refused, since it does not start with "#".
        return v.StartsWith ("#", StringComparison.Ordinal)
            || v.StartsWith ("data:image/png;", StringComparison.OrdinalIgnoreCase)
            || v.StartsWith ("data:image/jpeg;", StringComparison.OrdinalIgnoreCase);
      }

      // Every other attribute, such as style or fill, goes through the value checks.
      return IsSafeSvgValue (value);
    }

    static bool IsSafeSvgValue (string value)
    {
      var v = value.ToLowerInvariant ();

      if (v.Contains ("javascript:", StringComparison.Ordinal)
       || v.Contains ("@import", StringComparison.Ordinal)
       || v.Contains ("expression(", StringComparison.Ordinal))
      {
        return false;
      }

      var i = 0;

      // Every "url(" must point inside the SVG: url(#g) and url('#g') pass, while url(data:...)
      // fails.
      while ((i = v.IndexOf ("url(", i, StringComparison.Ordinal)) >= 0)
      {
        //
        // A reference inside the SVG.
        //

        if (!v[(i + 4)..].TrimStart (' ', '\'', '"').StartsWith ("#", StringComparison.Ordinal))
        {
          return false;
        }

        // Moves past this "url(" so the search finds the next one.
        i += 4;
      }

      return true;
    }

    /// <summary>
    /// This list is compared with lower-cased names, so every entry must be lower case:
    /// "foreignobject", not "foreignObject".
    /// </summary>
    static readonly string[] ElementsNotAllowed = new[]
    {
      "script", "foreignobject", "iframe", "embed", "object", "audio", "video", "handler", "listener",
      "set", "animate", "animatemotion", "animatetransform", "discard"
    };
  }
}
