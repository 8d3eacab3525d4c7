/*
 * Holds the lower-case names of built-in display controls as string constants, and picks one of
 * them for a .NET data type name. DetermineFromFieldType matches the exact lower-case type name in
 * a switch. For any name it does not list, it writes a warning trace and falls back to Text.
 */
using Draritix.Basics;
using System;

namespace Draritix.Data
{
  public static class DisplayControls
  {
    public const string Text = "text";

    public const string TextArea = "textarea";

    public const string Date = "date";

    public const string DateTime = "datetime";

    public const string TimeSpan = "timespan";

    public const string Time = "time";
    
    public const string Picklist = "picklist";

    public const string PicklistWithText = "picklistwithtext";

    public const string CheckBox = "checkbox";

    public const string Integer = "integer";

    public const string Amount = "amount";

    public const string Percentage = "percentage";

    public const string PlSql = "plsql";

    public const string Url = "url";

    public const string Telephone = "telephone";

    public const string Currency = "currency";

    public const string EmailAddress = "emailaddress";

    public const string Color = "color";


    public const string File = "file";

    public const string ImageFromUrl = "imagefromurl";

    public const string Icon = "icon";

    public const string XmlDocument = "xmldoc";

    /// <summary>
    /// The only constant without text; DetermineFromFieldType never returns it, because every
    /// branch yields a named control.
    /// </summary>
    public const string Undefined = null;

    public const string Custom = "custom";

    public const string TextWithButton = "textwithbutton";


        /// <summary>
        /// Determines the value for the display control based upon the .NET data type.
        /// </summary>
        /// <param name="owner">Containing GlobalState.</param>
        /// <param name="executionOptions">Execution Options.</param>
        /// <param name="dotnetDataType">.Net data type identification.</param>
        /// <returns>Built-in control name.</returns>
        public static string DetermineFromFieldType(GlobalState owner, ExecutionOptions executionOptions, string dotnetDataType)
    {
      string result;

      // Matching is case-sensitive, so "Int32" or a null name reaches the default branch rather
      // than Integer. The "null" case below matches the four-letter string, not a null reference.
      switch (dotnetDataType)
      {
        case "boolean":
          result = CheckBox;
          break;
        // A byte array maps to File, whereas a single "byte" falls into the Text group further
        // down.
        case "byte[]":
          result = File;
          break;
        case "char":
          result = Text;
          break;
        case "datetime":
          result = DateTime;
          break;
        case "decimal":
        case "double":
        case "float":
          result = Amount;
          break;
        case "timespan":
          result = TimeSpan;
          break;
        // Every signed and unsigned width from 16 to 64 bits maps to the same Integer control.
        case "uint16":
        case "uint32":
        case "uint64":
        case "int16":
        case "int32":
        case "int64":
          result = Integer;
          break;
        case "string":
        case "object":
        case "byte":
        case "guid":
        case "sbyte":
        case "datetimeoffset":
          result = Text;
          break;
        case "null":
          result = Text;
          break;
        // owner and executionOptions are used only here, to route the warning trace. The caller
        // still gets Text, so an unknown type never stops the mapping.
        default:
          DraritixTrace.WriteLine(owner, executionOptions, $"Can not determine display control type for .NET data type '{dotnetDataType}'. Use text.", "itgendcs007", LoggingLevel.Warning);
          result = Text;
          break;
      }

      return result;
    }




  }
}
