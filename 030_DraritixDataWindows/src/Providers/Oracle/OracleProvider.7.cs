/*
 * The Oracle provider's partial class keeps two provider-level settings (reader fetch size and DDL
 * lock timeout) and builds a PL/SQL block that makes a table column match a column specification.
 * GetExecuteAddColumn checks its inputs and turns the specification into an Oracle type text. It
 * then builds add, modify, default-fill and comment statements, each wrapped as a varchar2
 * literal. These are embedded in a block that reads user_tab_columns at run time to choose which
 * statements to execute immediately. The preamble flag decides whether the variable declarations
 * sit in an outer declare/begin, closed by an extra end, or inside the column block itself.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Oracle;

namespace Draritix.Data.Windows.Providers.Oracle;

/// <summary>
/// Oracle-specific AnsiSql-compatible database provider.
/// </summary>
public partial class OracleProvider : AnsiSqlProviderBaseAutoResolve
{
    /// <summary>
    /// The value goes to the provider-level DataReaderFetchSizeBytes property, not to the given
    /// execution step.
    /// </summary>
    private void SetDataReaderFetchSizeBytes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int dataReaderFetchSizeBytes)
    {
      DataReaderFetchSizeBytes = dataReaderFetchSizeBytes;
    }

    /// <summary>
    /// Reads the provider-level DdlLockTimeoutSec property, the counterpart of SetDdlLockTimeoutSec
    /// below.
    /// </summary>
    private int GetDdlLockTimeoutSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      return DdlLockTimeoutSec;
    }

    /// <summary>
    /// Stores the timeout in the provider-level property that GetDdlLockTimeoutSec returns.
    /// </summary>
    private void SetDdlLockTimeoutSec(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int timeoutSec)
    {
      DdlLockTimeoutSec = timeoutSec;
    }

    /// <summary>
    /// Executes some custom statements which must be executed to perform an 'add column'.
    /// </summary>
    /// <param name="owner">Owner on whose behalf the request is running.</param>
    /// <param name="executionOptions">Options for this execution.</param>
    /// <param name="sqlExecutionStep">Execution step in which this element is used; for providers supporting streaming, this allows correlation.</param>
    /// <param name="nonStandardizedTableName">Table in which the column is added.</param>
    /// <param name="columnSpecification">Specification of the column to add, modify or ignore if already present.</param>
    /// <param name="addColumnPlSqlPreamble"><c>true</c> if to add the PL/SQL preamble which is needed once for a sequence of alter table statements.</param>
    /// <returns>PL/SQL statements to add or modify a column.</returns>
    protected override IEnumerable<string> GetExecuteAddColumn(
      GlobalState                        owner
    , ExecutionOptions                   executionOptions
    , SqlExecutionStep                   sqlExecutionStep
    , string                             nonStandardizedTableName
    , ColumnSpecification                columnSpecification
    , bool                               addColumnPlSqlPreamble
    )
    {
      #region Sorry for the size - it's complex nevertheless

      // Because the method is an iterator (yield return), these checks and the limit checks
      // further down throw only when the result is first enumerated, not when the method is
      // called.
      if (columnSpecification == null)
      {
        throw new DraritixSystemException(
              owner
              , executionOptions
              , "itgenora036"
              , "Column missing."
              );
      }

      if (string.IsNullOrEmpty(nonStandardizedTableName))
      {
        throw new DraritixSystemException(
              owner
              , executionOptions
              , "itgenora037"
              , "Table name missing."
              );
      }

      // The resulting type text is later compared with "clob" and "blob" to choose LOB-specific
      // handling.
      var specification
          = ConvertToDatabaseDatatype(
              owner
              , executionOptions
              , nonStandardizedTableName
              , columnSpecification
              , true);

      // Fragment rendered with the flag true; it goes into the plain add statement and, for
      // non-LOB types, into the modify statement.
      var addColumnOnly
        = OracleProviderUtility.GetColumnSpecificationDdl(
            columnSpecification
            , specification
            , true
            );

      // Fragment rendered with the flag false; only the add statement used for a not-null column
      // with a default value takes it.
      var addColumnNull
        = OracleProviderUtility.GetColumnSpecificationDdl(
            columnSpecification
            , specification
            , false
            );

      var nonStandardizedColumnName
        = columnSpecification.Name;

      // The standardized names are put unescaped between quotes in the user_tab_columns lookups,
      // so they must match the names as the data dictionary stores them; the escaped forms below
      // are used in the DDL text.
      var standardizedTableName
        = GetStandardizedIdentifier(
            owner
            , executionOptions
            , nonStandardizedTableName
            , true
            );

      var standardizedColumnName
        = GetStandardizedIdentifier(
            owner
            , executionOptions
            , nonStandardizedColumnName
            , true
            );

      var escapedTableName
        = GetEscapedIdentifier(
            owner
            , executionOptions
            , sqlExecutionStep
            , standardizedTableName
            , false
            , false
            );

      var escapedColumnName
        = GetEscapedIdentifier(
            owner
            , executionOptions
            , sqlExecutionStep
            , standardizedColumnName
            , false
            , false
            );

      var ddlAddColumnNull
        = "alter /* itgenora086 */ table " + escapedTableName + " add ( " + escapedColumnName + " " + addColumnOnly + " )";

      // Each DDL text is turned into a varchar2 literal so the generated PL/SQL can pass it to
      // execute immediate.
      var ddlAddColumnNullEscaped
        = ValueAsSqlValue(
            owner
            , executionOptions
            , ddlAddColumnNull
            , "varchar2"
            );

      var ddlAddColumn
        = "alter /* itgenora087 */ table " + escapedTableName + " add ( " + escapedColumnName + " " + addColumnNull + " )";

      var ddlAddColumnEscaped
        = ValueAsSqlValue(
            owner
            , executionOptions
            , ddlAddColumn
            , "varchar2"
            );

      string ddlCommentEscaped;

      // A comment statement is built only for non-empty documentation; otherwise ddlCommentEscaped
      // stays null and no comment is executed.
      if (!string.IsNullOrEmpty(columnSpecification.Documentation))
      {
        var documentation = columnSpecification.Documentation;

        // Cleanup markup.
        //
        documentation
          = documentation
            // 1. Newline/carriage-return to blanks.
            //
            .ReplaceLineEndings2(" ")

            // 2. Replace tabs by spaces.
            //
            .Replace('\t', ' ');

        // The documentation is quoted once here as the comment text, and the whole statement is
        // quoted again below, giving two levels of literal quoting.
        var ddlComment
          = "comment /* itgenora089 */ on column " + escapedTableName + "." + escapedColumnName + " is "
            + ValueAsSqlValue(
                owner
                , executionOptions
                , documentation
                , "varchar2");

        ddlCommentEscaped
          = ValueAsSqlValue(
              owner
              , executionOptions
              , ddlComment
              , "varchar2"
              );
      }
      else
      {
        ddlCommentEscaped = null;
      }

      string valueNullText;

      // For LOB types the modify statement only switches nullability, since their type text is not
      // restated.
      if (specification == "clob"
          || specification == "blob"
         )
      {
        // Concatenating null with "null" yields "null", so a nullable LOB gets "null" and a
        // not-null one "not null".
        valueNullText = (columnSpecification.Nullable ? null : "not ") + "null";
      }
      else
      {
        valueNullText = addColumnOnly;
      }

      var ddlModifyColumn =
        "alter /* itgenora088 */ table " + escapedTableName + " modify "
        + escapedColumnName + " " + valueNullText;

      var ddlModifyColumnEscaped
        = ValueAsSqlValue(
            owner
            , executionOptions
            , ddlModifyColumn
            , "varchar2"
            );

      // A migration rule takes precedence; the default rule is used only when the migration rule
      // is null or empty.
      var defaultValue
        = columnSpecification.MigrationRule;

      if (string.IsNullOrEmpty(defaultValue))
      {
        defaultValue = columnSpecification.DefaultRule;
      }

      // The value is inserted as raw SQL, not as a literal; for example a rule of 0 gives "set COL
      // = 0 where COL is null". When no value exists this text is built but never emitted, because
      // every use checks defaultValue first.
      var ddlSetDefaultForNull =
        "update /* itgenora084 */ " + escapedTableName + " set " + escapedColumnName + " = " + defaultValue + " where " + escapedColumnName + " is null";

      var ddlSetDefaultForNullEscaped
        = ValueAsSqlValue(
            owner
            , executionOptions
            , ddlSetDefaultForNull
            , "varchar2"
            );

      // The block is built as one string; 512 is only the initial capacity.
      var plSqlBuilder = new StringBuilder(512);

      // The variables of a column block, declared by the preamble or, without it, by the block.
      const string columnBlockDeclarations = "declare\r\n  l_dummy                    pls_integer;\r\n  l_column_missing           boolean;\r\n  l_column_data_type_correct boolean;\r\n  l_column_nullable_correct  boolean;";

      if (addColumnPlSqlPreamble)
      {
        // The preamble declares the variables for the column block, and the matching outer end is
        // written only together with it; a column block without the preamble declares the same
        // variables itself.
        plSqlBuilder.AppendLine(
          "\r\n" + columnBlockDeclarations + "\r\nbegin"
        );
      }

      // These header lines precede the declarations in the non-preamble case, so they come before
      // declare.
      plSqlBuilder.AppendLine("--");
      plSqlBuilder.Append("-- Check column ");
      plSqlBuilder.AppendLine(columnSpecification.ToString());
      plSqlBuilder.AppendLine("--");

      if (!addColumnPlSqlPreamble)
      {
        plSqlBuilder.AppendLine(
          columnBlockDeclarations
        );
      }

      // Start of the column block; it is always closed by the "end;" near the bottom.
      plSqlBuilder.AppendLine("begin");

      // The nested block sets l_column_missing from whether the lookup finds a row; no_data_found
      // means the column does not exist yet.
      plSqlBuilder.AppendLine("  begin");
      plSqlBuilder.AppendLine("    select 1");
      plSqlBuilder.AppendLine("    into   l_dummy");
      plSqlBuilder.AppendLine("    from   user_tab_columns tcn");
      plSqlBuilder.AppendLine("    where  tcn.table_name = '" + standardizedTableName + "'");
      plSqlBuilder.AppendLine("    and    tcn.column_name = '" + standardizedColumnName + "'");
      plSqlBuilder.AppendLine("    ;");
      plSqlBuilder.AppendLine("    l_column_missing := false;");
      plSqlBuilder.AppendLine("  exception");
      plSqlBuilder.AppendLine("    when no_data_found");
      plSqlBuilder.AppendLine("    then");
      plSqlBuilder.AppendLine("      l_column_missing := true;");
      plSqlBuilder.AppendLine("  end;");
      plSqlBuilder.AppendLine("  if l_column_missing");
      plSqlBuilder.AppendLine("  then");

      // A not-null column with a default is added first, then filled, then constrained via modify,
      // so the not-null constraint is not applied while existing rows still hold nulls.
      var alterTableAddColumnQueuedLater
        = !columnSpecification.Nullable
          && !string.IsNullOrEmpty(defaultValue);

      if (alterTableAddColumnQueuedLater)
      {
        plSqlBuilder.AppendLine("    execute immediate " + ddlAddColumnEscaped + ";");
      }
      else
      {
        plSqlBuilder.AppendLine("    execute immediate " + ddlAddColumnNullEscaped + ";");
      }

      //
      // Set default/migration value on all old records.
      //

      if (!string.IsNullOrEmpty(defaultValue))
      {
        // The fill runs for a new column whenever a default exists, nullable or not.
        plSqlBuilder.AppendLine("    execute immediate " + ddlSetDefaultForNullEscaped + ";");
      }

      if (alterTableAddColumnQueuedLater)
      {
        plSqlBuilder.AppendLine("    execute immediate " + ddlModifyColumnEscaped + ";");
      }

      // From here on the column already exists and only its type and nullability are checked.
      plSqlBuilder.AppendLine("  else");

      // This lookup succeeds only if every condition appended below holds, which sets
      // l_column_data_type_correct.
      plSqlBuilder.AppendLine("    begin");
      plSqlBuilder.AppendLine("      select 1");
      plSqlBuilder.AppendLine("      into   l_dummy");
      plSqlBuilder.AppendLine("      from   user_tab_columns tcn");
      plSqlBuilder.AppendLine("      where  tcn.table_name = '" + standardizedTableName + "'");
      plSqlBuilder.AppendLine("      and    tcn.column_name = '" + standardizedColumnName + "'");

      //
      // 0.1 Precision (for numeric or decimal types: the precision is the number of significant digits)
      //
      if (columnSpecification.Precision != null)
      {
        // Precisions above 38 are rejected before any SQL is produced.
        if (columnSpecification.Precision > 38)
        {
          throw new DraritixSqlException(
                owner
                , executionOptions
                , "itgenora072"
                , StringifyFormat.FormatSafe(
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora072_user_message_par1")
                    , 38)
                , StringifyFormat.FormatSafe(
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora072_hint_par3")
                    , columnSpecification.ToString()
                    , columnSpecification.Precision
                    , 38))
                ;
        }

        // The test is ">=", so a wider existing column counts as correct; for example precision 10
        // matches a column whose data_precision is 12.
        plSqlBuilder.AppendLine(string.Format("      and    tcn.data_precision      >= {0}", columnSpecification.Precision));
      }

      //
      // 0.2 Scale  (for decimal type: the number of digits after the decimal point)
      //
      if (columnSpecification.Scale != null)
      {
        //
        // ORA-01728: specified scale NN is out of range.
        //
        if (columnSpecification.Scale > 127)
        {
          throw new DraritixSqlException(
                owner
                , executionOptions
                , "itgenora073"
                , StringifyFormat.FormatSafe(
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora073_user_message_par1")
                    , 127)
                , StringifyFormat.FormatSafe(
                    Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ora073_hint_par3")
                    , columnSpecification.ToString()
                    , columnSpecification.Scale
                    , 127))
                ;
        }

        // As with precision, an existing scale at least as large as the requested one is accepted.
        plSqlBuilder.AppendLine(string.Format("      and    tcn.data_scale     >= {0}", columnSpecification.Scale));
      }

      //
      // 0.5 Maximum number of characters in data type (recognized as char_length in database).
      //
      if (columnSpecification.MaximumLengthCharacters != null)
      {
        // LOB columns skip the char_length test, so for them only precision and scale conditions
        // can apply.
        if (specification != "clob"
            && specification != "blob")
        {
          plSqlBuilder.AppendLine(string.Format("      and    tcn.char_length  >= {0}", columnSpecification.MaximumLengthCharacters));
        }
      }

      // Closes the select; with no conditions appended the check reduces to the column existing
      // and always succeeds.
      plSqlBuilder.AppendLine("      ;");
      plSqlBuilder.AppendLine("      l_column_data_type_correct := true;");
      plSqlBuilder.AppendLine("    exception");
      plSqlBuilder.AppendLine("      when no_data_found");
      plSqlBuilder.AppendLine("      then");
      plSqlBuilder.AppendLine("        l_column_data_type_correct := false;");
      plSqlBuilder.AppendLine("    end;");

      string nullValue;

      // "Y" and "N" are the values user_tab_columns.nullable uses.
      if (!columnSpecification.Nullable)
      {
        nullValue = "N";
      }
      else
      {
        nullValue = "Y";
      }

      plSqlBuilder.AppendLine("    begin");
      plSqlBuilder.AppendLine("      select 1");
      plSqlBuilder.AppendLine("      into   l_dummy");
      plSqlBuilder.AppendLine("      from   user_tab_columns tcn");
      plSqlBuilder.AppendLine("      where  tcn.table_name     = '" + standardizedTableName + "'");
      plSqlBuilder.AppendLine("      and    tcn.column_name    = '" + standardizedColumnName + "'");
      plSqlBuilder.AppendLine("      and    tcn.nullable = '" + nullValue + "'");
      plSqlBuilder.AppendLine("      ;");
      plSqlBuilder.AppendLine("      l_column_nullable_correct := true;");
      plSqlBuilder.AppendLine("    exception");
      plSqlBuilder.AppendLine("      when no_data_found");
      plSqlBuilder.AppendLine("      then");
      plSqlBuilder.AppendLine("        l_column_nullable_correct := false;");
      plSqlBuilder.AppendLine("    end;");
      // When both type and nullability differ, nulls are filled first (not-null with default only)
      // and a single modify corrects both.
      plSqlBuilder.AppendLine("    if not l_column_data_type_correct and not l_column_nullable_correct");
      plSqlBuilder.AppendLine("    then");

      if (!columnSpecification.Nullable
          && !string.IsNullOrEmpty(defaultValue))
      {
        plSqlBuilder.AppendLine("      execute immediate " + ddlSetDefaultForNullEscaped + ";");
      }

      // For non-LOB types the modify restates the full type fragment, so it also changes
      // nullability.
      plSqlBuilder.AppendLine("      execute immediate " + ddlModifyColumnEscaped + ";");
      // Only the type differs: a modify without any fill.
      plSqlBuilder.AppendLine("    elsif not l_column_data_type_correct");
      plSqlBuilder.AppendLine("    then");
      plSqlBuilder.AppendLine("      execute immediate " + ddlModifyColumnEscaped + ";");
      // Only nullability differs: fill first when the column becomes not null and has a default,
      // then modify.
      plSqlBuilder.AppendLine("    elsif not l_column_nullable_correct");
      plSqlBuilder.AppendLine("    then");

      if (!columnSpecification.Nullable
          && !string.IsNullOrEmpty(defaultValue))
      {
        plSqlBuilder.AppendLine("      execute immediate " + ddlSetDefaultForNullEscaped + ";");
      }

      plSqlBuilder.AppendLine("      execute immediate " + ddlModifyColumnEscaped + ";");
      // When both checks pass, none of these branches runs and the existing column is left
      // unchanged.
      plSqlBuilder.AppendLine("    end if;");

      plSqlBuilder.AppendLine("  end if;");

      // The comment is applied after the if, so it is set whether the column was just added or
      // already existed.
      if (!string.IsNullOrEmpty(ddlCommentEscaped))
      {
        plSqlBuilder.AppendLine("  execute immediate " + ddlCommentEscaped + ";");
      }

      // Closes the column block opened by "begin" above.
      plSqlBuilder.AppendLine("end;");

      // The extra "end;" closes the outer begin written with the preamble, so each result with a
      // preamble is a complete block.
      if (addColumnPlSqlPreamble)
      {
        plSqlBuilder.AppendLine("end;");
      }

      // The sequence always holds exactly one element, the whole PL/SQL text.
      yield return plSqlBuilder.ToString();

      #endregion
    }
}
