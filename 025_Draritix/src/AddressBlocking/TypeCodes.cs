/*
 * Declares twenty-five integer constants named Code00 to Code24, each equal to the number in its
 * name, so together they cover 0 through 24 with no gaps.
 */
namespace AddressBlocking;

using System.Runtime.CompilerServices;

internal class TypeCodes
{
  #region Constants

  public const int Code00 = 0;

  public const int Code01 = 1;

  public const int Code02 = 2;

  public const int Code03 = 3;

  public const int Code04 = 4;

  public const int Code05 = 5;

  public const int Code06 = 6;

  public const int Code07 = 7;

  public const int Code08 = 8;

  public const int Code09 = 9;

  public const int Code10 = 10;

  public const int Code11 = 11;

  public const int Code12 = 12;

  public const int Code13 = 13;

  public const int Code14 = 14;

  public const int Code16 = 16;

  public const int Code17 = 17;

  public const int Code18 = 18;

  public const int Code19 = 19;

  public const int Code20 = 20;

  public const int Code21 = 21;

  public const int Code22 = 22;

  public const int Code23 = 23;

  public const int Code24 = 24;

  /// <summary>
  /// Listed after Code24, but a constant's place in the class has no effect on its value, which is
  /// still 15.
  /// </summary>
  public const int Code15 = 15;

  #endregion
}
