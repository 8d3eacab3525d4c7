using System;
using System.Drawing;

using Draritix.Barcodes;

using QRCoder;

namespace Draritix.Basics
{
    /// <summary>
    /// Maps a requested barcode kind onto the generators that draw it, so callers can turn free
    /// text from documents and labels into an image.
    /// </summary>
    public static class BarcodeUtility
    {
        public static BarcodeType GetBarcodeType(GlobalState owner, ExecutionOptions executionOptions,
            string             type)
        {
            try
            {
                // Parsing ignores case, so "qrtext" and "QRTEXT" both match; an unknown name
                // becomes a translated validation error that carries the rejected text.
                // Enum.TryParse also accepts numeric strings, so "5" maps to whatever member has
                // that value.
                if (!Enum.TryParse<BarcodeType>(type, true, out var barcodeType))
                    throw new ValidationException(owner, executionOptions, "itgenbar002",
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_bar002_user_message_par1")
                            .FormatSafe(type));
                return barcodeType;
            }
            catch (Exception ex)
            {
                // The requested name is attached to any exception before it is rethrown, so the
                // log shows which input failed; the plain rethrow keeps the original stack trace.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-barcode-get-type", type);
                throw;
            }
        }

        /// <summary>
        /// Creates an image of the specified type.
        /// </summary>
        /// <param name="owner">Authorization information.</param>
        /// <param name="executionOptions">Options for execution (telemetry, timeouts, etc.).</param>
        /// <param name="type">Type of barcode to create.</param>
        /// <param name="text">Text/code to embed in the image.</param>
        /// <returns>The created image.</returns>
        public static Image CreateBarcode(GlobalState owner, ExecutionOptions executionOptions, BarcodeType type,
            string             text)
        {
            try
            {
                // Every one-dimensional kind maps to the Barcode1D member of the same name, and
                // the three PDF417 kinds differ only in compaction mode. A new BarcodeType member
                // needs its own case here, or it falls through to the default and yields null.
                switch (type)
                {
                    case BarcodeType.BAR39:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.BAR39 }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.BAR39EXT:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.BAR39EXT }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.INTERLEAVED25:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.INTERLEAVED25 }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.CODE11:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.CODE11 }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.CODABAR:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.CODABAR }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.MSI:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.MSI }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.UPCA:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.UPCA }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.IND25:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.IND25 }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.MAT25:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.MAT25 }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.CODE93:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.CODE93 }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.EAN13:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.EAN13 }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.EAN8:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.EAN8 }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.UPCE:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.UPCE }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.CODE128:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.CODE128 }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.CODE93EXT:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.CODE93EXT }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.POSTNET:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.POSTNET }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.EAN128:
                        return new Barcode1D { Code = text, BarType = Barcode1D.tbarType.EAN128 }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.PDF417BINARY:
                        return new Barcode2D { PDFCode = text, PDFMode = Barcode2D.tCompaction.PDF_BINARY }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.PDF417NUMERIC:
                        return new Barcode2D { PDFCode = text, PDFMode = Barcode2D.tCompaction.PDF_NUMERIC }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.PDF417TEXT:
                        return new Barcode2D { PDFCode = text, PDFMode = Barcode2D.tCompaction.PDF_TEXT }.CreateImage(owner,
                            executionOptions);
                    case BarcodeType.QRTEXT:

                        // QR codes come from QRCoder rather than Barcode2D. Error correction level
                        // Q lets the code still be read with part of the symbol damaged, at the
                        // cost of a larger symbol.
                        QRCodeGenerator qrGenerator = new QRCodeGenerator();
                        QRCodeData      qrCodeData;
                        qrCodeData = qrGenerator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q);
                        QRCoder.QRCode qrCode = new QRCoder.QRCode(qrCodeData);
                        // 20 is the pixel size of each module, so a 25-module symbol gives a
                        // 500-pixel-wide image.
                        return qrCode.GetGraphic(20);

                    // Kinds without a case return null instead of throwing, so callers must check
                    // the result.
                    default:
                        return null;
                }
            }
            catch (Exception ex)
            {
                // Both the kind and the text are attached, since a text the chosen symbology
                // cannot encode is a common cause of failure here.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-barcode-create-type", type);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-barcode-create-text", text);
                throw;
            }
        }
    }
}
