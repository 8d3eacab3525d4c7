using ZXing.Common.ReedSolomon;

namespace CodeBarcode;

/// <summary>
/// Reed-Solomon error correction of a block of QR codewords, over the Galois field of 256
/// elements that QR codes use; the arithmetic is done by ZXing.Net.
/// </summary>
public sealed class ReedSolomonEncoder
{
    private static readonly ZXing.Common.ReedSolomon.ReedSolomonEncoder Encoder = new ZXing.Common.ReedSolomon.ReedSolomonEncoder(GenericGF.QR_CODE_FIELD_256);

    /// <summary>
    /// Computes the error correction codewords of the first <paramref name="dataCount"/>
    /// codewords and puts them right after them in <paramref name="codewords"/>.
    /// </summary>
    public void Encode(int[] codewords, int dataCount, int errorCorrectionCount)
    {
        int[] block = new int[dataCount + errorCorrectionCount];
        Array.Copy(codewords, block, dataCount);

        // The encoder object keeps a cache of generator polynomials and is not safe for threads.
        lock (Encoder)
        {
            Encoder.encode(block, errorCorrectionCount);
        }

        Array.Copy(block, dataCount, codewords, dataCount, errorCorrectionCount);
    }
}
