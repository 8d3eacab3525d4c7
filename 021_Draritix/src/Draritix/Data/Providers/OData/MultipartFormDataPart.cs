using System.Text;

namespace Draritix.Data.Providers.OData;

/// <summary>
///   One part of a <see cref="MultipartFormData" /> body.
/// </summary>
public sealed class MultipartFormDataPart
{
  /// <summary>
  /// The constructor is private, so parts are created only through Text or File.
  /// </summary>
  private MultipartFormDataPart(string name, string fileName, string contentType, byte[] content)
  {
    Name        = name;
    FileName    = fileName;
    ContentType = contentType;
    Content     = content;
  }

  /// <summary>
  /// The name of the form field.
  /// </summary>
  public string Name { get; }

  /// <summary>
  /// The file name, or <c>null</c> when the part carries a field value rather than a file.
  /// </summary>
  public string FileName { get; }

  /// <summary>
  /// The <c>Content-Type</c> of the part, or <c>null</c> to leave it unspecified.
  /// </summary>
  public string ContentType { get; }

  /// <summary>
  /// The raw bytes of the part.
  /// </summary>
  public byte[] Content { get; }

  /// <summary>
  /// Creates a part carrying a plain text value encoded as UTF-8.
  /// </summary>
  /// <param name="name">The name of the form field.</param>
  /// <param name="value">The field value.</param>
  /// <returns>The part.</returns>
  public static MultipartFormDataPart Text(string name, string value)
  {
    // FileName and ContentType stay null, so Build writes only the field name. A null value throws
    // inside GetBytes.
    return new MultipartFormDataPart(name, null, null, Encoding.UTF8.GetBytes(value));
  }

  /// <summary>
  /// Creates a part carrying a file.
  /// </summary>
  /// <param name="name">The name of the form field.</param>
  /// <param name="fileName">The file name as the receiving side records it.</param>
  /// <param name="contentType">The media type of the file.</param>
  /// <param name="content">The file content.</param>
  /// <returns>The part.</returns>
  public static MultipartFormDataPart File(string name, string fileName, string contentType, byte[] content)
  {
    // The content array is stored as given, not copied, so changes to it before Build appear in
    // the body. A null fileName makes Build write the part as a plain field.
    return new MultipartFormDataPart(name, fileName, contentType, content);
  }
}
