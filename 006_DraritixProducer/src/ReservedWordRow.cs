namespace Draritix.Producer;

/// <summary>
/// One reserved word of the SQL engine.
/// </summary>
public sealed class ReservedWordRow
{
    public ReservedWordRow(string reservedWord)
    {
        ReservedWord = reservedWord;
    }

    public string ReservedWord { get; }
}
