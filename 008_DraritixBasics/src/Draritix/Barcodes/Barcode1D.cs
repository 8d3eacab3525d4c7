using System.Drawing;

using Draritix.Basics;

using ZXing;
using ZXing.Common;

namespace Draritix.Barcodes;

/// <summary>
/// A one-dimensional barcode. The symbologies that ZXing.Net writes are encoded by it; Code 11,
/// Industrial and Matrix 2 of 5 and POSTNET are encoded here.
/// </summary>
public sealed class Barcode1D
{
    /// <summary>
    /// Symbology of the barcode.
    /// </summary>
    public enum tbarType
    {
        BAR39,
        BAR39EXT,
        INTERLEAVED25,
        CODE11,
        CODABAR,
        MSI,
        UPCA,
        IND25,
        MAT25,
        CODE93,
        EAN13,
        EAN8,
        UPCE,
        CODE128,
        CODE93EXT,
        POSTNET,
        EAN128
    }

    /// <summary>
    /// Code 11 element widths of "0" to "9" and "-", 1 is wide.
    /// </summary>
    private const string Code11Characters = "0123456789-";

    private static readonly string[] Code11Patterns = { "00001", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "10000", "00100" };

    private const string Code11StartStop = "00110";

    /// <summary>
    /// Two of five wide elements of the digits "0" to "9", shared by Industrial and Matrix 2 of 5.
    /// </summary>
    private static readonly string[] TwoOfFivePatterns = { "00110", "10001", "01001", "11000", "00101", "10100", "01100", "00011", "10010", "01010" };

    /// <summary>
    /// POSTNET bars of the digits "0" to "9", 1 is a full bar.
    /// </summary>
    private static readonly string[] PostnetPatterns = { "11000", "00011", "00101", "00110", "01001", "01010", "01100", "10001", "10010", "10100" };

    /// <summary>
    /// The text to encode.
    /// </summary>
    public string Code { get; set; } = "";

    public tbarType BarType { get; set; } = tbarType.BAR39;

    public Image CreateImage(GlobalState owner, ExecutionOptions executionOptions)
    {
        string code = Code ?? "";

        switch (BarType)
        {
            case tbarType.CODE11:
                return BarcodeImages.FromBars(ToModules(EncodeCode11(owner, executionOptions, code)));
            case tbarType.IND25:
                return BarcodeImages.FromBars(ToModules(EncodeIndustrial25(owner, executionOptions, code)));
            case tbarType.MAT25:
                return BarcodeImages.FromBars(ToModules(EncodeMatrix25(owner, executionOptions, code)));
            case tbarType.POSTNET:
                return DrawPostnet(EncodePostnet(owner, executionOptions, code));
        }

        BarcodeFormat format = BarType switch
        {
            tbarType.BAR39 or tbarType.BAR39EXT     => BarcodeFormat.CODE_39,
            tbarType.INTERLEAVED25                  => BarcodeFormat.ITF,
            tbarType.CODABAR                        => BarcodeFormat.CODABAR,
            tbarType.MSI                            => BarcodeFormat.MSI,
            tbarType.UPCA                           => BarcodeFormat.UPC_A,
            tbarType.CODE93 or tbarType.CODE93EXT   => BarcodeFormat.CODE_93,
            tbarType.EAN13                          => BarcodeFormat.EAN_13,
            tbarType.EAN8                           => BarcodeFormat.EAN_8,
            tbarType.UPCE                           => BarcodeFormat.UPC_E,
            _                                       => BarcodeFormat.CODE_128
        };

        Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>
        {
            [EncodeHintType.MARGIN] = 0
        };

        // EAN-128 is Code 128 that starts with FNC1.
        if (BarType == tbarType.EAN128)
        {
            hints[EncodeHintType.GS1_FORMAT] = true;
        }

        BitMatrix matrix = new MultiFormatWriter().encode(code, format, 0, 1, hints);

        bool[] modules = new bool[matrix.Width];

        for (int x = 0; x < matrix.Width; x++)
        {
            modules[x] = matrix[x, 0];
        }

        return BarcodeImages.FromBars(modules);
    }

    /// <summary>
    /// Code 11: start, the characters, check character C, for ten or more characters also check
    /// character K, and stop; a narrow space separates the characters and a wide element is twice
    /// as wide as a narrow one. Returns the widths of bars and spaces in turn.
    /// </summary>
    private static List<int> EncodeCode11(GlobalState owner, ExecutionOptions executionOptions, string code)
    {
        List<int> values = new List<int>();

        foreach (char character in code)
        {
            int value = Code11Characters.IndexOf(character);

            if (value < 0)
            {
                throw InvalidCharacter(owner, executionOptions, "Code 11", character);
            }

            values.Add(value);
        }

        int dataCount = values.Count;
        values.Add(GetCode11Check(values, 10));

        if (dataCount >= 10)
        {
            values.Add(GetCode11Check(values, 9));
        }

        List<string> patterns = new List<string> { Code11StartStop };
        patterns.AddRange(values.Select(value => Code11Patterns[value]));
        patterns.Add(Code11StartStop);

        List<int> widths = new List<int>();

        for (int index = 0; index < patterns.Count; index++)
        {
            if (index > 0)
            {
                widths.Add(1);
            }

            widths.AddRange(patterns[index].Select(element => element == '1' ? 2 : 1));
        }

        return widths;
    }

    /// <summary>
    /// The check character: the sum of the values weighted 1 up to the maximum weight from the
    /// right, modulo 11.
    /// </summary>
    private static int GetCode11Check(List<int> values, int maximumWeight)
    {
        int sum = 0;

        for (int index = 0; index < values.Count; index++)
        {
            sum += values[values.Count - 1 - index] * (index % maximumWeight + 1);
        }

        return sum % 11;
    }

    /// <summary>
    /// Industrial 2 of 5: only the bars carry the digits, every space is narrow; wide bars are
    /// three times as wide.
    /// </summary>
    private static List<int> EncodeIndustrial25(GlobalState owner, ExecutionOptions executionOptions, string code)
    {
        List<int> widths = new List<int> { 3, 1, 3, 1, 1, 1 };

        foreach (char digit in Digits(owner, executionOptions, "Industrial 2 of 5", code))
        {
            foreach (char element in TwoOfFivePatterns[digit - '0'])
            {
                widths.Add(element == '1' ? 3 : 1);
                widths.Add(1);
            }
        }

        widths.AddRange(new[] { 3, 1, 1, 1, 3 });
        return widths;
    }

    /// <summary>
    /// Matrix 2 of 5: each digit is three bars and two spaces, followed by a narrow space; wide
    /// elements are three times as wide.
    /// </summary>
    private static List<int> EncodeMatrix25(GlobalState owner, ExecutionOptions executionOptions, string code)
    {
        List<int> widths = new List<int> { 4, 1, 1, 1, 1, 1 };

        foreach (char digit in Digits(owner, executionOptions, "Matrix 2 of 5", code))
        {
            widths.AddRange(TwoOfFivePatterns[digit - '0'].Select(element => element == '1' ? 3 : 1));
            widths.Add(1);
        }

        widths.AddRange(new[] { 4, 1, 1, 1, 1 });
        return widths;
    }

    /// <summary>
    /// POSTNET: a full frame bar, five bars per digit, the check digit that makes the sum a
    /// multiple of ten, and a full frame bar; true is a full bar. Spaces and hyphens are skipped.
    /// </summary>
    private static List<bool> EncodePostnet(GlobalState owner, ExecutionOptions executionOptions, string code)
    {
        string digits = Digits(owner, executionOptions, "POSTNET", code.Replace("-", "").Replace(" ", ""));
        int check = (10 - digits.Sum(digit => digit - '0') % 10) % 10;

        List<bool> bars = new List<bool> { true };

        foreach (char digit in digits + check.ToString(System.Globalization.CultureInfo.InvariantCulture))
        {
            bars.AddRange(PostnetPatterns[digit - '0'].Select(element => element == '1'));
        }

        bars.Add(true);
        return bars;
    }

    private static string Digits(GlobalState owner, ExecutionOptions executionOptions, string symbology, string code)
    {
        foreach (char character in code)
        {
            if (character < '0' || character > '9')
            {
                throw InvalidCharacter(owner, executionOptions, symbology, character);
            }
        }

        return code;
    }

    private static DraritixSystemException InvalidCharacter(GlobalState owner, ExecutionOptions executionOptions, string symbology, char character)
    {
        return new DraritixSystemException(owner, executionOptions, "itgenbar006", $"The character '{character}' cannot be encoded in {symbology}.");
    }

    /// <summary>
    /// Widths of bar, space, bar and so on in turn as modules; true is a dark module.
    /// </summary>
    private static bool[] ToModules(List<int> widths)
    {
        List<bool> modules = new List<bool>();

        for (int index = 0; index < widths.Count; index++)
        {
            modules.AddRange(Enumerable.Repeat(index % 2 == 0, widths[index]));
        }

        return modules.ToArray();
    }

    private static Image DrawPostnet(List<bool> bars)
    {
        int barWidth = BarcodeImages.ModulePixels;
        int pitch = 2 * BarcodeImages.ModulePixels + 1;
        int fullHeight = BarcodeImages.BarHeightPixels / 2;
        int halfHeight = fullHeight * 2 / 5;
        int margin = BarcodeImages.QuietZoneModules;

        Bitmap bitmap = new Bitmap(bars.Count * pitch + 2 * margin, fullHeight + 2 * margin);

        using (Graphics graphics = Graphics.FromImage(bitmap))
        using (SolidBrush brush = new SolidBrush(Color.Black))
        {
            graphics.Clear(Color.White);

            for (int index = 0; index < bars.Count; index++)
            {
                int height = bars[index] ? fullHeight : halfHeight;
                graphics.FillRectangle(brush, margin + index * pitch, margin + fullHeight - height, barWidth, height);
            }
        }

        return bitmap;
    }
}
