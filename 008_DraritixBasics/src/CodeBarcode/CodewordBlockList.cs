namespace CodeBarcode;

/// <summary>
/// The blocks of codewords of a QR code, in the order in which they are interleaved.
/// </summary>
public sealed class CodewordBlockList
{
    private readonly List<int[]> blocks = new List<int[]>();

    public void Add(int[] block)
    {
        blocks.Add(block);
    }

    public int Count => blocks.Count;

    public int[] this[int index] => blocks[index];
}
