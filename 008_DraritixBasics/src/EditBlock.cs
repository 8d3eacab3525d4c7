using System.Globalization;

namespace Draritix.Basics;

/// <summary>
/// One block of a difference between two texts: characters deleted from the left text and
/// characters inserted from the right text at that place.
/// </summary>
public class EditBlock
{
    public readonly int beginLeft;
    public readonly int deleteCount;
    public readonly string deletedValues;
    public readonly int beginRight;
    public readonly int insertCount;
    public readonly string insertedValues;

    /// <param name="beginLeft">Start position on the left side.</param>
    /// <param name="deleteCount">Number of deleted characters.</param>
    /// <param name="deletedValues">Deleted characters.</param>
    /// <param name="beginRight">Start position on the right side.</param>
    /// <param name="insertCount">Number of inserted characters.</param>
    /// <param name="insertedValues">Inserted characters.</param>
    public EditBlock(int beginLeft, int deleteCount, string deletedValues, int beginRight, int insertCount, string insertedValues)
    {
        this.beginLeft      = beginLeft;
        this.deleteCount    = deleteCount;
        this.deletedValues  = deletedValues;
        this.beginRight     = beginRight;
        this.insertCount    = insertCount;
        this.insertedValues = insertedValues;
    }

    /// <summary>
    /// Short form: the position on the left side, then the deleted and the inserted count, such
    /// as "3-2+1".
    /// </summary>
    public string ToStringShort()
    {
        return beginLeft.ToString(CultureInfo.InvariantCulture) + "-" + deleteCount.ToString(CultureInfo.InvariantCulture) + "+" + insertCount.ToString(CultureInfo.InvariantCulture);
    }

    public override string ToString()
    {
        return $"{beginLeft}-{beginLeft + deleteCount} (del {deleteCount}: {deletedValues}) {beginRight}-{beginRight + insertCount} (ins {insertCount}: {insertedValues})";
    }
}
