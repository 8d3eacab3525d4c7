/*
 * DBF field type codes, where each member's byte is the ASCII code of its type letter, so Char =
 * 'C' = 67 and Numeric = 'N' = 78.
 */
namespace DotNetDBFExtended
{
    public enum NativeDbType : byte
    {
        Autoincrement = (byte)'+',
        Timestamp = (byte)'@',
        Binary = (byte)'B',
        Char = (byte)'C',
        Date = (byte)'D',
        Float = (byte)'F',
        Ole = (byte)'G',
        Long = (byte)'I',
        Logical = (byte)'L',
        Memo = (byte)'M',
        Numeric = (byte)'N',
        Double = (byte)'O',
        DateTime = (byte)'T',
    }
}
