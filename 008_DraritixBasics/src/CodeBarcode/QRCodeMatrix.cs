using Draritix.Basics;

using ZXing.Common;
using ZXing.QrCode.Internal;

namespace CodeBarcode;

/// <summary>
/// The modules of a QR code symbol: the codewords are placed with the finder, timing and
/// alignment patterns, the format and version information and the mask that gives the lowest
/// penalty. The placement is done by ZXing.Net.
/// </summary>
public sealed class QRCodeMatrix
{
    private readonly int width;
    private readonly int height;
    private readonly int version;

    private BitArray dataBits = new BitArray();

    private ByteMatrix modules;

    public QRCodeMatrix(GlobalState owner, ExecutionOptions executionOptions, int width, int height, int version)
    {
        this.width   = width;
        this.height  = height;
        this.version = version;
        modules      = new ByteMatrix(width, height);
    }

    public int GetWidth()
    {
        return width;
    }

    public int GetHeight()
    {
        return height;
    }

    /// <summary>
    /// Takes the interleaved data and error correction codewords of the symbol.
    /// </summary>
    public void PlaceCodewords(GlobalState owner, ExecutionOptions executionOptions, int[] codewords)
    {
        dataBits = new BitArray();

        foreach (int codeword in codewords)
        {
            dataBits.appendBits(codeword, 8);
        }
    }

    /// <summary>
    /// Builds the symbol for the error correction level, 0 to 3 for L, M, Q and H.
    /// </summary>
    public void ApplyErrorCorrectionLevel(GlobalState owner, ExecutionOptions executionOptions, int level)
    {
        ErrorCorrectionLevel errorCorrectionLevel = level switch
        {
            0 => ErrorCorrectionLevel.L,
            1 => ErrorCorrectionLevel.M,
            2 => ErrorCorrectionLevel.Q,
            3 => ErrorCorrectionLevel.H,
            _ => throw new DraritixSystemException(owner, executionOptions, "itgenbar005", $"Unknown error correction level {level}.")
        };

        ZXing.QrCode.Internal.Version qrVersion = ZXing.QrCode.Internal.Version.getVersionForNumber(version);

        ByteMatrix best = null;
        int bestPenalty = int.MaxValue;

        // Each of the eight masks is tried; the one with the lowest penalty is kept.
        for (int maskPattern = 0; maskPattern < 8; maskPattern++)
        {
            ByteMatrix candidate = new ByteMatrix(width, height);
            MatrixUtil.buildMatrix(dataBits, errorCorrectionLevel, qrVersion, maskPattern, candidate);

            int penalty = MaskUtil.applyMaskPenaltyRule1(candidate)
                        + MaskUtil.applyMaskPenaltyRule2(candidate)
                        + MaskUtil.applyMaskPenaltyRule3(candidate)
                        + MaskUtil.applyMaskPenaltyRule4(candidate);

            if (penalty < bestPenalty)
            {
                bestPenalty = penalty;
                best = candidate;
            }
        }

        modules = best;
    }

    /// <summary>
    /// The module in the column and row.
    /// </summary>
    public int GetModule(GlobalState owner, ExecutionOptions executionOptions, int column, int row)
    {
        return modules[column, row];
    }

    public bool IsDark(int module)
    {
        return module == 1;
    }
}
