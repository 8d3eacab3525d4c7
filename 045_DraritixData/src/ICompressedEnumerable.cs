namespace Draritix.Data;

/// <summary>
/// Marks a sequence of rows whose rows are already compressed, so a consumer does not compress them again.
/// </summary>
public interface ICompressedEnumerable
{
}
