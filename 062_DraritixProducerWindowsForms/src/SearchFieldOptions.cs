namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Each value is a distinct bit, so options combine, for example From with Currency gives 18.
  /// </summary>
  [System.FlagsAttribute()]
  public enum SearchFieldOptions
  {
    None = 0,
    NumberAllowNegative = 1,
    Currency = 2,
    CellAutoHeight = 4,
    HideLabel = 8,
    From = 16, // 0x00000010
    To = 32, // 0x00000020
    NumberDisallowNegative = 64, // 0x00000040
    NumberRequirePositive = 128, // 0x00000080
    ExactText = 256, // the older search panels' matches (ApplicationSearch, TableSearch, TableColumnSearch): the whole text
    Phonetic = 512, // by sound
    Between = 1024, // within a range
  }
}
