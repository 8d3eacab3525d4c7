/*
 * Represents a table function found in an Excel workbook as an object definition. The constructor
 * passes the code, connection, column, group and descriptive texts on to the base constructor,
 * then keeps the workbook and its f definition for later callers.
 */
using Draritix.Basics;
using Microsoft.Office.Interop.Excel;

namespace A
{
  /// <summary>
  /// Excel table function in a workbook.
  /// </summary>
  internal class ExcelTableFunctionDefinition
    : Draritix.Data.ObjectDefinition
  {
    private Workbook
    workbook;

    private f
    definition;

    /// <summary>
    /// Every argument to the base constructor other than the caller's values is a fixed null or
    /// boolean, so all instances share those settings; columnName is passed in two positions.
    /// </summary>
    internal
    ExcelTableFunctionDefinition(
      GlobalState      callerGs
    , ExecutionOptions eo
    , string           code
    , string           connectionName
    , string           columnName
    , string           group
    , Workbook         wb
    , f                definition
    , string           description
    , string           documentation
    , string           labelSingular
    , string           labelPlural
    , long?            fileModifiedAt
    , string           shortName
    , string           example)
    : base(
        callerGs
      , eo
      , code
      , connectionName
      , columnName
      , group
      , description
      , columnName
      , null
      , documentation
      , labelSingular
      , labelPlural
      , null
      , null
      , fileModifiedAt
      , null
      , true
      , false
      , false
      , false
      , shortName
      , example
      , null
      , false
      , null
      , null
      , null
      , null
      , null
      , null
      , null
      , null
      , false
      , null
      , null
      , null
      , null
      , null)
    {
      // These are set only after the base constructor has run, and their setters are private, so
      // code outside the class can read but never replace them.
      Workbook = wb;
      Definition = definition;
    }

    public Workbook
    Workbook
    {
      get
      {
        return workbook;
      }
      private set 
      {
        workbook = value; 
      }
    }

    public f
    Definition
    {
      get
      {
        return definition;
      }
      private set 
      {
        definition = value; 
      }
    }
  }
}
