using System.Drawing;

using Draritix.Basics;

using ZXing;
using ZXing.PDF417;
using ZXing.PDF417.Internal;

namespace Draritix.Barcodes;

/// <summary>
/// A two-dimensional PDF417 barcode; the symbol is encoded by ZXing.Net.
/// </summary>
public sealed class Barcode2D
{
    /// <summary>
    /// How the text is compacted into codewords.
    /// </summary>
    public enum tCompaction
    {
        PDF_BINARY,
        PDF_NUMERIC,
        PDF_TEXT
    }

    /// <summary>
    /// The text to encode.
    /// </summary>
    public string PDFCode { get; set; } = "";

    public tCompaction PDFMode { get; set; } = tCompaction.PDF_BINARY;

    public Image CreateImage(GlobalState owner, ExecutionOptions executionOptions)
    {
        Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>
        {
            [EncodeHintType.PDF417_COMPACTION] = PDFMode switch
            {
                tCompaction.PDF_NUMERIC => Compaction.NUMERIC,
                tCompaction.PDF_TEXT    => Compaction.TEXT,
                _                       => Compaction.BYTE
            },
            [EncodeHintType.MARGIN] = 0
        };

        return BarcodeImages.FromMatrix(new PDF417Writer().encode(PDFCode ?? "", BarcodeFormat.PDF_417, 0, 0, hints), 2);
    }
}
