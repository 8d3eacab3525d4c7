/*
 * Supplies fixed column definitions for a known set of table names, lowercasing the requested
 * table name and building one column collection per matching case. Every column takes its number
 * from the caller's `idCounter`, which is passed by `ref` and advanced once per column, so the
 * caller's numbering carries on after this call returns. Each matched case fills `result` and
 * returns true, which satisfies the `NotNullWhen(true)` promise on `result`. Names that match no
 * case go to the base provider's implementation, which then decides both `result` and the return
 * value.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using static Draritix.Basics.GlobalConstants;

namespace Draritix.Data.Providers.Dummy;

public partial class DummyProvider : GenericConnectionDataProvider
{
    #region Metadata

    /// <inheritdoc/>
    protected override bool GetObjectDefinitionFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, ref int idCounter, [NotNullWhen(true)] out DatabaseColumnDefinitionCollection result)
    {
        // Matching is case-insensitive because the name is lowercased with the current culture
        // first, so "IdentifierTest" reaches the "identifiertest" case. Every literal case is
        // written in lowercase, and the `DATA_ARCHIVES` and `DUMMY` cases can only match if their
        // values are lowercase too. A null table name becomes a null switch value.
        switch (objectDefinition.TableName?.ToLower())
        {
            case "identifiertest":

                result = new DatabaseColumnDefinitionCollection(20);
                // `idCounter++` hands the column the current value and then increments it. If the
                // counter starts at 5, "dummy int32" gets 5, "dummy string" gets 6, and the caller
                // sees 7 afterwards.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "dummy int32", DataTypeNames.Int32, PlSqlDataTypeNames.Number, null, false, null, null, null, DotnetDataType.Int32Precision, DotnetDataType.Int32Scale, "{res:fenladex_dummy_in32}"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "dummy string", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, null, false, null, null, null, null, null, "{res:fenladex_dummy_string}"));
                return true;

            // The literal holds an escaped double quote, a space, '$' and '#'. The lowercased
            // table name must equal it character for character.
            case "empty with\"space$#":

                result = new DatabaseColumnDefinitionCollection(6);

                // The fifth argument is 1 here, whereas the columns of the previous table pass
                // null in that position.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "dummy_string", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, 1, false, null, null, null, null, null, "{res:fenladex_dummy_string}"));
                // The int32 column passes explicit values 10 and 0 where the previous table used
                // the `DotnetDataType` Int32 precision and scale constants.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "dummy_int32", DataTypeNames.Int32, PlSqlDataTypeNames.Number, null, false, null, null, null, 10, 0, "{res:fenladex_dummy_int32}"));
                // This is the only column in the method that passes a description string, in the
                // seventh argument.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "dummy_datetime", DataTypeNames.DateTime, PlSqlDataTypeNames.DateTime, null, false, "A timestamp in UTC timezone.", null, null, null, null, "{res:fenladex_dummy_datetime}"));
                // Unlike the other columns, the double and decimal columns pass a `DataTypeNames`
                // value in both type positions instead of a `PlSqlDataTypeNames` value.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "dummy_double", DataTypeNames.Double, DataTypeNames.Double, null, false, null, null, null, null, null, "{res:fenladex_dummy_double}"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "dummy_decimal", DataTypeNames.Decimal, DataTypeNames.Decimal, null, false, null, null, null, null, null, "{res:fenladex_dummy_decimal}"));
                // The Guid column is declared with a `Varchar2` type, so it is described as text
                // on that side.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "dummy_guid", DataTypeNames.Guid, PlSqlDataTypeNames.Varchar2, null, false, null, null, null, null, null, "{res:fenladex_dummy_guid}"));
                return true;

            case "documents":

                result = new DatabaseColumnDefinitionCollection(4);
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "documents_id", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, 240, false, null, null, null, null, null, null));
                // The content column uses a shorter constructor overload, with the literal type
                // name "byte[]" paired with `Blob` and no length or label.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "documents_content", "byte[]", PlSqlDataTypeNames.Blob));
                // The hash column has length 32 while the id and filename columns have length 240.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "document_md5", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, 32, false, null, null, null, null, null, null));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "document_filename", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, 240, false, null, null, null, null, null, null));
                return true;

            case DATA_ARCHIVES:

                result = new DatabaseColumnDefinitionCollection(2);
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "documents_id", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, 240, false, null, null, null, null, null, null));
                // The path column uses the shortest overload shown and gives no length, unlike the
                // id column above it.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "document_path", DataTypeNames.String, PlSqlDataTypeNames.Varchar2));

                return true;

            // Both table names fall through to one shared block, so they get identical column
            // lists, including the same order.
            case "activitysectors":
            case "activitysectors_dml":
                result = new DatabaseColumnDefinitionCollection(9);
                // This longer overload ends with `false, true`. Every column in this block uses
                // that overload except "id", which uses the shorter form with precision 10 and
                // scale 0.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "code_attr", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, 2, false, null, null, null, null, null, null, null, null, null, null, null, null, false, true));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "description", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, 240, false, null, null, null, null, null, null, null, null, null, null, null, null, false, true));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "parent_code_attr", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, 1, false, null, null, null, null, null, null, null, null, null, null, null, null, false, true));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "parent_description", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, 240, false, null, null, null, null, null, null, null, null, null, null, null, null, false, true));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "date_created", DataTypeNames.DateTime, PlSqlDataTypeNames.DateTime, null, false, null, null, null, null, null, null, null, null, null, null, null, null, false, true));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "id", DataTypeNames.Int32, PlSqlDataTypeNames.Number, null, false, null, null, null, 10, 0, null));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "example_decimal", DataTypeNames.Decimal, PlSqlDataTypeNames.Number, null, false, null, null, null, null, null, null, null, null, null, null, null, null, false, true));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "example_byte", "byte[]", PlSqlDataTypeNames.Blob, null, false, null, null, null, null, null, null, null, null, null, null, null, null, false, true));
                // "rownum" is declared as Int64 yet also carries precision 10 and scale 0 through
                // the longer overload.
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "rownum", DataTypeNames.Int64, PlSqlDataTypeNames.Number, null, false, null, null, null, 10, 0, null, null, null, null, null, null, null, false, true));

                return true;

            case DUMMY:

                result = new DatabaseColumnDefinitionCollection(1);
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "dummy_string", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, null, false, null, null, null, null, null, "{res:fenladex_dummy_string}"));
                return true;

            // Here the table name and its first column are both "id". The second column is a
            // `Blob`.
            case "id":
                result = new DatabaseColumnDefinitionCollection(2);
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "id", DataTypeNames.Int32, PlSqlDataTypeNames.Number, null, false, null, null, null, null, null, "{res:fenladex_id}"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "val", "byte[]", PlSqlDataTypeNames.Blob, null, false, null, null, null, null, null, "{res:fenladex_value}"));

                return true;

            case "access$":

                // This table and its "acl$" column contain '$'. The case literal matches only that
                // exact lowercased spelling.
                result = new DatabaseColumnDefinitionCollection(3);
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "id", DataTypeNames.Int32, PlSqlDataTypeNames.Number, null, false, null, null, null, null, null, "{res:fenladex_id}"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "acl$", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, null, false, null, null, null, null, null, "{res:fenladex_access_control_list}"));
                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "value", DataTypeNames.String, PlSqlDataTypeNames.Varchar2, null, false, null, null, null, null, null, "{res:fenladex_value}"));

                return true;

            default:
                // `idCounter` is forwarded by `ref`, so any columns the base implementation
                // numbers continue from the caller's current value. `result` and the return value
                // come entirely from that call.
                return base.GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter, out result);
        }
    }
    #endregion
}
