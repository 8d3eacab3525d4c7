/*
 * Describes one export format as a set of capability flags and default file settings. The
 * constructor copies each argument into a public settable property, so a caller can still change
 * any value afterwards. Nothing is validated: null strings and any mix of flags are kept as given.
 */
namespace Draritix.Producer.Windows.Forms
{
  // ReSharper disable InconsistentNaming
  public class ExportFormat
  {
    /// <summary>
    /// Takes nine booleans in a row, in an order that differs from the property declarations, so
    /// positional calls are easy to misalign. The four separator and quoting flags come last, after
    /// the three default file strings.
    /// </summary>
    public ExportFormat(
      string name, 
      bool   canSaveToFile,
      bool   canSaveToClipboard, 
      bool   canIncludeSQL,
      bool   canIncludeHeader,
      bool   canNameTargetTable,
      string defaultExtension,
      string defaultFileName,
      string defaultFileFilter,
      bool   canFieldSeparator,
      bool   canRecordSeparator,
      bool   canQuotingCharacter,
      bool canEscapedQuotingCharacter)
    {
      Name = name;
      CanSaveToFile = canSaveToFile;
      CanSaveToClipboard = canSaveToClipboard;
      CanIncludeSQL = canIncludeSQL;
      CanIncludeHeader = canIncludeHeader;
      CanNameTargetTable = canNameTargetTable;
      DefaultExtension = defaultExtension;
      DefaultFileName = defaultFileName;
      DefaultFileFilter = defaultFileFilter;

      CanFieldSeparator = canFieldSeparator;
      CanRecordSeparator = canRecordSeparator;
      CanQuotingCharacter = canQuotingCharacter;
      CanEscapedQuotingCharacter = canEscapedQuotingCharacter;
    }

    public string Name { get; set; }
    public string DefaultFileFilter { get; set; }
    public bool CanIncludeSQL { get; set; }
    public bool CanSaveToFile { get; set; }
    public bool CanSaveToClipboard { get; set; }
    public bool CanIncludeHeader { get; set; }
    public bool CanFieldSeparator { get; set; }
    public bool CanRecordSeparator { get; set; }
    public bool CanQuotingCharacter { get; set; }
    public bool CanEscapedQuotingCharacter { get; set; }
    public bool CanNameTargetTable { get; set; }

    public string DefaultExtension { get; set; }

    public string DefaultFileName { get; set; }
  }
}
