namespace Draritix.Basics;

/// <summary>
/// Type of barcodes.
/// </summary>
public enum BarcodeType
{
    /// <summary>
    /// Barcode 3 of 9 compatible with ANSI MH10.8M-1983, USD-3, 3 of 9.
    /// </summary>
    BAR39,

    /// <summary>
    /// Barcode 3 of 9 Extended compatible with ANSI MH10.8M-1983, USD-3, 3 of 9.
    /// </summary>
    BAR39EXT,

    /// <summary>
    /// Barcode Interleaved of 2 of 5 compatible compatible with ANSI MH10.8M-1983, USD-1, 2/5
    /// Interleaved.
    /// </summary>
    INTERLEAVED25,

    /// <summary>
    /// Barcode Code 11 compatible with USD-8, Code 11.
    /// </summary>
    CODE11,

    /// <summary>
    /// Barcode CODABAR compatible with USD-4, NW-7.
    /// </summary>
    CODABAR,

    /// <summary>
    /// Barcode MSI compatible with MSI/Plessey.
    /// </summary>
    MSI,

    /// <summary>
    /// Barcode UPC-A, an extension of EAN-13.
    /// </summary>
    UPCA,

    /// <summary>
    /// Barcode 2 of 5 Industrial.
    /// </summary>
    IND25,

    /// <summary>
    /// Barcode 2 of 5 Matrix compatible with USD-2.
    /// </summary>
    MAT25,

    /// <summary>
    /// Barcode 5 of 9 or Code 93.
    /// </summary>
    CODE93,

    /// <summary>
    /// Barcode EAN-13 compatible with CEE-13.
    /// </summary>
    EAN13,

    /// <summary>
    /// Barcode EAN with 8 characters.
    /// </summary>
    EAN8,

    /// <summary>
    /// Barcode UPC-E compatible.
    /// </summary>
    UPCE,

    /// <summary>
    /// Barcode Code 128.
    /// </summary>
    CODE128,

    /// <summary>
    /// Barcode Code 93 Extended.
    /// </summary>
    CODE93EXT,

    /// <summary>
    /// Barcode POSTNET Short Barcode.
    /// </summary>
    POSTNET,

    /// <summary>
    /// Barcode EAN-128 or GS1-128.
    /// </summary>
    EAN128,

    /// <summary>
    /// 2D Barcode PDF417 in binary format.
    /// </summary>
    PDF417BINARY,

    /// <summary>
    /// 2D Barcode PDF417 in numeric format.
    /// </summary>
    PDF417NUMERIC,

    /// <summary>
    /// 2D Barcode PDF417 in text format.
    /// </summary>
    PDF417TEXT,

    /// <summary>
    /// 2D Barcode QR-code in Spiral Stream.
    /// </summary>
    QRTEXT
}
