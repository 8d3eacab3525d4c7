/*
 * Rewrites a text by replacing each column expression inside it and copying every other fragment
 * unchanged. ResultString lexes and parses the text with the generated ANTLR classes, then a new
 * visitor walks the tree, and VisitStart joins the output of the children in order. For each
 * column expression the sheet, block, start point and optional end point are resolved through the
 * replacer. In Formula mode the expression becomes the replacer's reference text. In SQL mode the
 * value at that reference is read from Excel, added to the replacer's parameter list, and the
 * expression becomes a parameter placeholder.
 */
using System;
using System.Text;
using Antlr4.Runtime;
using Antlr4.Runtime.Tree;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control.ColumnExpressions;
using Draritix.Producer.Control.Editors;
using Point = Draritix.Producer.Control.XYZDimension;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Convert expression to matching form.
  /// </summary>
  class ColumnExpressionsVisitor : ColumnExpressionsBaseVisitor<string>
  {
    // Logging.
    private static readonly GlobalState            owner            = GlobalState.ForAuto("ColumnExpressions", "owner");
    /// <summary>
    /// Shared by every call as the owner and options passed to the replacer, to helpers and to the
    /// exceptions thrown here.
    /// </summary>
    private static readonly ExecutionOptions       executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "executionOptions");

    /// <summary>
    /// Model to turn expression for.
    /// </summary>
    private ColumnExpressionReplacer _lmd;

    /// <summary>
    /// Sequence number for the next unique parameter name.
    /// </summary>
    private int _uniqueParameter;

    public ColumnExpressionsVisitor(ColumnExpressionReplacer lmd)
    {
      _lmd = lmd;
    }

    /// <summary>
    /// Provides the final result.
    /// </summary>
    public static string ResultString(ColumnExpressionReplacer lmd, string content)
    {
      ColumnExpressionsLexer           lexer  = new ColumnExpressionsLexer(new AntlrInputStream(content));
      CommonTokenStream                tokens = new CommonTokenStream(lexer);
      ColumnExpressionsParser          parser = new ColumnExpressionsParser(tokens);

      // The listener is attached before start() runs, so syntax errors found while parsing reach
      // it.
      parser.AddErrorListener(new Draritix.Sql.DraritixParserErrorListener());

      ColumnExpressionsParser.StartContext context = parser.start();

      // A new visitor per call restarts parameter numbering at c0 for each text.
      ColumnExpressionsVisitor visitor      = new ColumnExpressionsVisitor(lmd);

      return visitor.Visit(context);
    }

    public override string VisitColumnExpression(ColumnExpressionsParser.ColumnExpressionContext context)
    {
      // Only the first child of the turning method node decides: the database alternative gives
      // Database, and any other child gives Excel.
      TurningMethod                 turningMethod         = context.turningMethod().GetChild(0) is ColumnExpressionsParser.TurningMethodDatabaseContext
                                                              ? TurningMethod.Database
                                                              : TurningMethod.Excel;

      long                          sheet                 = GetSheetOrDefault(owner, executionOptions, context.sheet);

      // The block may only be given as the current one or by identifier; first and last cell throw
      // in GetCurrentBlock.
      iea_blocks_v                  block                 = GetCurrentBlock(owner, executionOptions, context.block);
      Point                         hereOnSheetAndModel   = GetHereOnOptionalSheetAndModel(owner, executionOptions, turningMethod, block, context.begin);
      // Stays null when the expression has no end location, and is passed to the replacer as null.
      Point?                        there                 = null;
      if (context.end != null)
      {
        there = GetHereOnOptionalSheetAndModel(owner, executionOptions, turningMethod, block, context.end);
      }

      string                        result;

      switch (_lmd._eReplacementMode)
      {
        case ColumnExpressionMode.Formula:

        result = _lmd.GetReplacementFormula(owner, executionOptions, turningMethod, block, sheet, hereOnSheetAndModel, there);

        break;

        case ColumnExpressionMode.SQL:

        // The reference text is resolved against the workbook so that the SQL receives the cell's
        // current value as a parameter instead of a reference.
        string referenceToReplace = _lmd.GetReplacementFormula(owner, executionOptions, turningMethod, block, sheet, hereOnSheetAndModel, there);

        object            valueToReplace = Utility.Current.GetExcelRange(owner, executionOptions, referenceToReplace).Value;

        if (_lmd.ListOfParametersToAdd != null)
        {
          // The parameter type is taken from the runtime type of the value; an empty cell, read as
          // null, is typed as "string".
          string recordType = valueToReplace != null
                                ? DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, valueToReplace.GetType())
                                : "string";

          // The counter rises only after a parameter is added, so the first expression replaced in
          // a text is named c0, the second c1, and so on.
          string uniqueName = string.Format("c{0}", _uniqueParameter);

          _lmd.ListOfParametersToAdd.Add(owner, executionOptions,
                                         uniqueName,
                                         recordType,
                                         valueToReplace,
                                         null,
                                         false,
                                         false);
          // The placeholder is the connection's parameter prefix followed by the name; with a
          // prefix of @ the second parameter becomes @c1.
          result = string.Format("{0}{1}", Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions).GetSqlPrefixParameter(owner, executionOptions), uniqueName);

          _uniqueParameter ++;
        }
        else
        {
          // SQL mode has nowhere to put the value without a parameter list, so it fails instead of
          // returning text.
          throw new DraritixSystemException(owner, executionOptions, "itgencen008", "No list of parameters to add to.");
        } // if (_lmd.ListOfParametersToAdd != null)

        break;

        default:
        // Any mode other than Formula and SQL is rejected.
        throw new DraritixSystemException(owner, executionOptions, "itgencen009", "Unknown replace mode.");
      } // switch (_lmd._eReplacementMode)

      return result;
    } // VisitColumnExpression


    public override string VisitExcelFragment(ColumnExpressionsParser.ExcelFragmentContext context)
    {
      // Text outside column expressions is returned exactly as written.
      return context.GetText();
    }

    ///<returns>
    ///The visitor result.
    ///</returns>
    public override string VisitStart(ColumnExpressionsParser.StartContext context)
    {
      StringBuilder result = new StringBuilder();

      foreach (IParseTree child in context.children)
      {
        // A child that visits to null adds nothing, since StringBuilder.Append ignores a null
        // string.
        result.Append(Visit(child));
      }

      return result.ToString();
    } // VisitStart

    private Point GetHereOnOptionalSheetAndModel(GlobalState owner, ExecutionOptions executionOptions, TurningMethod turningMethod, iea_blocks_v block, ColumnExpressionsParser.PointContext pointContext)
    {
      // The column is resolved before the row; both use the same turning method and block.
      return new Point(GetColumnOrDefault(owner, executionOptions, turningMethod, block, pointContext.column),
                       GetRowOrDefault(owner, executionOptions, turningMethod, block, pointContext.row));
    }

    private long GetRowOrDefault(GlobalState owner, ExecutionOptions executionOptions, TurningMethod turningMethod, iea_blocks_v block, ColumnExpressionsParser.LocationContext locationContext)
    {
      long result;

      // Rows accept the current, first or last row only; unlike columns, a named row is rejected
      // below.
      if (locationContext.here() != null)
      {
        result = _lmd.GetHereRow();
      }
      else if (locationContext.firstCell() != null)
      {
        result = _lmd.GetFirstRow(owner, executionOptions, turningMethod, block);
      }
      else if (locationContext.lastCell() != null)
      {
        result = _lmd.GetLastRow(owner, executionOptions, turningMethod, block);
      }
      else if (locationContext.identifier() != null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencen001", "Invalid state.");
      }
      else
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencen002", "Invalid state.");
      }

      // The optional signed offset is added to the base row, e.g. current row 10 with an offset of
      // -2 gives row 8.
      if (locationContext.signed_integer() != null)
      {
        result += int.Parse(locationContext.signed_integer().GetText());
      }
      return result;
    }

    private long GetColumnOrDefault(GlobalState owner, ExecutionOptions executionOptions, TurningMethod turningMethod, iea_blocks_v block, ColumnExpressionsParser.LocationContext locationContext)
    {
      long result;
      // Columns also accept a name, which the replacer maps to a column number through
      // GetOtherColumn.
      if (locationContext.here() != null)
      {
        result = _lmd.GetHereColumn();
      }
      else if (locationContext.firstCell() != null)
      {
        result = _lmd.GetFirstColumn(owner, executionOptions, turningMethod, block);
      }
      else if (locationContext.lastCell() != null)
      {
        result = _lmd.GetLastColumn(owner, executionOptions, turningMethod, block);
      }
      else if (locationContext.identifier() != null)
      {
        result = _lmd.GetOtherColumn(owner, executionOptions, turningMethod, block, locationContext.identifier().GetText());
      }
      else
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencen003", "Invalid state.");
      }
      // The offset works as for rows, e.g. the last column 5 with +1 gives column 6.
      if (locationContext.signed_integer() != null)
      {
        result += int.Parse(locationContext.signed_integer().GetText());
      }
      return result;
    } // GetColumnOrDefault

    private iea_blocks_v GetCurrentBlock(GlobalState owner, ExecutionOptions executionOptions, ColumnExpressionsParser.LocationContext locationContext)
    {
      if (locationContext.here() != null)
      {
        return _lmd.GetHereBlock();
      }
      if (locationContext.firstCell() != null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencen004", "Invalid state.");
      }
      if (locationContext.lastCell() != null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencen005", "Invalid state.");
      }
      if (locationContext.identifier() != null)
      {
        return _lmd.GetOtherModel(locationContext.identifier().GetText());
      }

      throw new DraritixSystemException(owner, executionOptions, "itgencen006", "Invalid state.");
    } // GetCurrentBlock

    private long GetSheetOrDefault(GlobalState owner, ExecutionOptions executionOptions, ColumnExpressionsParser.LocationContext locationContext)
    {
      long result;

      // All four location forms are valid for sheets; a named sheet is looked up through
      // GetOtherSheet.
      if (locationContext.here() != null)
      {
        result = _lmd.GetHereSheet();
      }
      else if (locationContext.firstCell() != null)
      {
        result = _lmd.GetFirstSheet();
      }
      else if (locationContext.lastCell() != null)
      {
        result = _lmd.GetLastSheet();
      }
      else if (locationContext.identifier() != null)
      {
        result = _lmd.GetOtherSheet(owner, executionOptions, locationContext.identifier().GetText());
      }
      else
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencen007", "Invalid state.");
      }
      // An offset moves relative to the chosen sheet, e.g. the first sheet plus 1.
      if (locationContext.signed_integer() != null)
      {
        result += int.Parse(locationContext.signed_integer().GetText());
      }
      return result;
    } // GetSheetOrDefault
  } // ColumnExpressionsVisitor
} // Draritix.Producer.Control
