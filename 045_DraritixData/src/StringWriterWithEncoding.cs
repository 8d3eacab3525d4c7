#if NETCOREAPP
using System.IO;
using System.Text;

namespace Draritix.Data;

/// <summary>
/// String writer reporting a chosen encoding.
/// </summary>
public sealed class StringWriterWithEncoding : StringWriter
{
    #region Private fields

    private readonly Encoding _encoding;

    #endregion Private fields

    #region Constructors

    /// <summary>
    /// Constructor with the given encoding.
    /// </summary>
    ///
    /// <param name="encoding">Encoding to apply.</param>
    public StringWriterWithEncoding(Encoding encoding)
    {
        _encoding = encoding;
    }

    #endregion Constructors

    #region Public override properties

    /// <summary>
    /// The encoding.
    /// </summary>
    public override Encoding Encoding => _encoding;

    #endregion Public override properties
}
#endif
