/*
 * Builds payment QR codes for SEPA credit transfers and renders any QR text as a PNG byte array.
 * QrCodeEpc fills in defaults, checks each field's length, and joins the fields into
 * newline-separated text. It passes that text to GenerateQrForText, which encodes it with QRCoder
 * and sizes a SkiaSharp surface. RenderModules paints the module matrix onto that surface, which
 * is then snapshotted and encoded to PNG. No state is shared between calls; each call creates and
 * disposes its own generator, surface and buffers.
 */
using System;
using System.IO;

using Draritix.Basics;

using SkiaSharp;
using QRCoder;
using static QRCoder.QRCodeGenerator;

namespace Draritix.Data;

/// <summary>
/// Utility for generating QR codes.
/// </summary>
public static class QrCodeUtility
{
  /// <summary>
  /// See http://www.europeanpaymentscouncil.eu/index.cfm/knowledge-bank/epc-documents/quick-response-code-guidelines-to-enable-data-capture-for-the-initiation-of-a-sepa-credit-transfer/epc069-12-quick-response-code-guidelines-to-enable-data-capture-for-the-initiation-of-a-sepa-credit-transfer-version-1-version-2-1/
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="width"></param>
  /// <param name="height"></param>
  /// <param name="currencyCode"></param>
  /// <param name="amount"></param>
  /// <param name="recipientName"></param>
  /// <param name="recipientBic"></param>
  /// <param name="recipientIban"></param>
  /// <param name="purposeCode"></param>
  /// <param name="reference"></param>
  /// <param name="information"></param>
  /// <returns></returns>
  /// <exception cref="ValidationException"></exception>
  public static byte[] QrCodeEpc(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    int?                  width,
    int?                  height,
    string                currencyCode,
    decimal?              amount,
    string                recipientName,
    string                recipientBic,
    string                recipientIban,
    string                purposeCode,
    string                reference,
    string                information)
  {
    // A missing amount becomes 0.0M, and decimal keeps its scale when formatted. So a null amount
    // with "EUR" gives "EUR0.0" in the payload.
    amount ??= 0.0M;

    // An empty or null purpose gets a four-letter default, so purposeCode is never null at the
    // length check further down.
    if (String.IsNullOrEmpty(purposeCode))
    {
      purposeCode = "GDSV";
    }

    // Currency and amount joined with no separator, e.g. "EUR" and 12.50 give "EUR12.50". The
    // decimal is formatted with the invariant culture.
    var amountCombined = FormattableString.Invariant($"{currencyCode}{amount}");

    // The IBAN is the only field that must be present; BIC, name, reference and information may be
    // null.
    if (String.IsNullOrEmpty(recipientIban))
      throw new
        ValidationException(owner,
                            executionOptions,
                            "itgenqre001",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_qre001_user_message"),
                            currencyCode
                           );

    // A null currency also fails this check, because null?.Length is null and null != 3 is true.
    // amountCombined was already built above, with the null currency formatted as empty text.
    if (currencyCode?.Length != 3)
      throw new
        ValidationException(owner,
                            executionOptions,
                            "itgenqre002",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_qre002_user_message"),
                            currencyCode
                           );

    // The limit counts the three-letter currency and the full decimal text. For example,
    // "EUR123456.78" is 12 characters and passes, while "EUR1234567.89" is 13 and is rejected.
    // 12.500M becomes "EUR12.500", so trailing zeros also count toward the limit.
    if (amountCombined.Length > 12)
      throw new
        ValidationException(owner,
                            executionOptions,
                            "itgenqre003",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_qre003_user_message_par1")
                                              .FormatSafe(12),
                            amountCombined
                           );

    // purposeCode is non-null here because of the default set above. A supplied code of any length
    // other than four is rejected.
    if (purposeCode.Length != 4)
      throw new
        ValidationException(owner,
                            executionOptions,
                            "itgenqre004",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_qre004_user_message"),
                            purposeCode
                           );

    // The lifted comparison null > 70 is false, so a null name passes this check. The BIC, IBAN,
    // reference and information checks below behave the same way.
    if (recipientName?.Length > 70)
      throw new
        ValidationException(owner,
                            executionOptions,
                            "itgenqre005",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_qre005_user_message_par1")
                                              .FormatSafe(70),
                            recipientName
                           );

    if (recipientBic?.Length > 11)
      throw new
        ValidationException(owner,
                            executionOptions,
                            "itgenqre006",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_qre006_user_message_par1")
                                              .FormatSafe(11),
                            recipientBic
                           );

    if (recipientIban?.Length > 34)
      throw new
        ValidationException(owner,
                            executionOptions,
                            "itgenqre007",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_qre007_user_message_par1")
                                              .FormatSafe(34),
                            recipientIban
                           );

    if (reference?.Length > 140)
      throw new
        ValidationException(owner,
                            executionOptions,
                            "itgenqre008",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_qre008_user_message_par1")
                                              .FormatSafe(140),
                            reference
                           );

    if (information?.Length > 70)
      throw new
        ValidationException(owner,
                            executionOptions,
                            "itgenqre009",
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_qre009_user_message_par1")
                                              .FormatSafe(70),
                            information
                           );

    // Newline chars separate the fields. The literal "" between the purpose code and the reference
    // produces an empty line in that position. Information is the last field and has no trailing
    // newline.
    var qrContent = new object[]
                    {
                      "BCD",
                      '\n',
                      "002",
                      '\n',
                      "1",
                      '\n',
                      "SCT",
                      '\n',
                      recipientBic,
                      '\n',
                      recipientName,
                      '\n',
                      recipientIban,
                      '\n',
                      amountCombined,
                      '\n',
                      purposeCode,
                      '\n',
                      "",
                      '\n',
                      reference,
                      '\n',
                      information
                    };

    // string.Concat over objects writes null elements as empty text, so an absent BIC or reference
    // leaves an empty line and keeps every later field on its fixed line.
    var contentString = string.Concat(qrContent);

    // Version 13 is passed as the first version to try, with error-correction level M.
    var result = QrCodeUtility.GenerateQrForText(owner,
                                                 executionOptions,
                                                 width,
                                                 height,
                                                 contentString,
                                                 13,
                                                 ECCLevel.M
                                                );

    return result;
  }

  /// <summary>
  /// Generates a QR code for the given text.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="width"></param>
  /// <param name="height"></param>
  /// <param name="text"></param>
  /// <param name="preferredVersion">The first version to use. Needed for 'iDEAL' in payment instruction.</param>
  /// <param name="errorCorrectionLevel"></param>
  /// <returns></returns>
  public static byte[] GenerateQrForText(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    int?                  width,
    int?                  height,
    string                text,
    int?                  preferredVersion,
    ECCLevel              errorCorrectionLevel)
  {
    using QRCodeGenerator qrGenerator = new();

    // A null preferredVersion becomes -1, which leaves the choice of version to QRCoder.
    using var qrCodeData = qrGenerator.CreateQrCode(text, errorCorrectionLevel, false, false, QRCodeGenerator.EciMode.Default, preferredVersion ?? -1);

    // Both sizes null gives 800×800. If only one size is given, the other defaults to 800, so a
    // width of 400 alone yields a 400×800 image with stretched modules.
    if (width == null && height == null)
    {
      width = height = 800;
    } else
    {
      width  ??= 800;
      height ??= 800;
    }

    var info = new SKImageInfo(width.Value, height.Value);
    using var qrSurface = SKSurface.Create(info);
    using var canvas    = qrSurface.Canvas;

    // The modules must be drawn before Snapshot, because the snapshot captures the surface's
    // pixels at that moment.
    RenderModules(canvas, qrCodeData, info.Width, info.Height);
    using var image = qrSurface.Snapshot();
    using var data  = image.Encode(SKEncodedImageFormat.Png, 100);

    using var ms = new MemoryStream();

    data.SaveTo(ms);

    // The PNG is first written into the memory stream, and the stream is then copied out as a
    // standalone array for the caller.
    var result = ms.ToArray();

    return result;
  }
  /// <summary>
  /// Draws the dark modules of the QR code, quiet zone included, black on white over the whole canvas.
  /// </summary>
  private static void RenderModules(SKCanvas canvas, QRCodeData qrCodeData, int width, int height)
  {
    // The matrix is square, so its row count is the module count for both axes. Module sizes are
    // fractional; for example, 800 pixels over 77 modules gives about 10.39 pixels per module.
    int modules = qrCodeData.ModuleMatrix.Count;
    float moduleWidth = (float)width / modules;
    float moduleHeight = (float)height / modules;

    // Clearing to white gives the light modules and the border their colour, because only dark
    // modules are drawn afterwards.
    canvas.Clear(SKColors.White);

    // With antialiasing off, the fractional rectangle edges snap to whole pixels instead of
    // leaving grey seams between adjacent dark modules.
    using var paint = new SKPaint { Color = SKColors.Black, IsAntialias = false, Style = SKPaintStyle.Fill };

    for (int row = 0; row < modules; row++)
    {
      for (int column = 0; column < modules; column++)
      {
        // A true entry marks a dark module. Its rectangle starts at column × moduleWidth and row ×
        // moduleHeight, so the modules tile the canvas without gaps.
        if (qrCodeData.ModuleMatrix[row][column])
        {
          canvas.DrawRect(column * moduleWidth, row * moduleHeight, moduleWidth, moduleHeight, paint);
        }
      }
    }
  }
}
