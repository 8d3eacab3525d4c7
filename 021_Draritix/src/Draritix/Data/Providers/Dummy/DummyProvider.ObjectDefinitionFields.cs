/*
 * Supplies the column layouts for a small set of sample tables and passes every other table to the
 * inherited lookup. The override first turns the table name into a switch key, then runs the block
 * for that key, and each block fills a new DatabaseColumnDefinitionCollection one column at a
 * time. Every added column reads the id counter and then increments it, and the base lookup
 * receives the same counter by reference. The counter is therefore the state that flows back to
 * the caller, and the order of the Add calls inside a block fixes both the collection order and
 * the ids.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;

namespace Draritix.Data.Providers.Dummy;

public partial class DummyProvider : GenericConnectionDataProvider, IFileManagementProvider, IDummyReplicaDataProvider
{
    /// <summary>
    /// Gives the fixed column layouts of the sample tables, keyed by table name. Each column takes
    /// the next value of idCounter. Because idCounter is passed by ref, the caller sees it advanced
    /// by the number of columns added, for example by 9 for activitysectors. Reordering the Add
    /// calls changes which id each column gets. Every branch that returns true must assign a
    /// non-null result, as NotNullWhen(true) promises.
    /// </summary>
    protected override bool GetObjectDefinitionFields(
        GlobalState                         owner,
        ExecutionOptions                    executionOptions,
        SqlExecutionStep?                   sqlExecutionStep,
        ObjectDefinition                    objectDefinition,
        ref int                             idCounter,
        [NotNullWhen(true)] out DatabaseColumnDefinitionCollection? result)
    {
        // Reference tables map to null, and so does a missing table name. No case label is null,
        // so both always reach the default branch. Other names are lowercased before matching, so
        // every case label must be written in lowercase or it can never match.
        string? tableNameLower =
            IsReferenceTable(objectDefinition)
                ? null
                : objectDefinition.TableName?.ToLower();

        // Each known table has its own block that builds a new collection. Ids are therefore taken
        // only for the table actually asked for.
        switch (tableNameLower)
        {
            // Two columns follow, int32 then string, and both names contain a space. For example,
            // with idCounter at 5 on entry, "dummy int32" gets id 5 and "dummy string" gets 6, and
            // the caller then sees 7.
            case "identifiertest":
                {
                    // The constructor argument here is 20, while every other table in this switch
                    // passes exactly the number of columns its block adds.
                    result = new DatabaseColumnDefinitionCollection(20);

                    // Precision and scale come from the shared DotnetDataType constants.
                    // dummy_int32 in the next table spells out 10 and 0 as literals instead.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "dummy int32",
                            "int32",
                            DatabaseColumn.DataTypeNumber,
                            precision: DotnetDataType.Int32Precision,
                            scale    : DotnetDataType.Int32Scale,
                            labelSingular: "{res:fenladex_dummy_in32}"
                        )
                    );

                    // No length, precision or scale is passed, so those values are whatever the
                    // DatabaseColumn constructor gives them when they are left out.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "dummy string",
                            "string",
                            DatabaseColumn.DataTypeString,
                            labelSingular: "{res:fenladex_dummy_string}"
                        )
                    );
                }
                // The return sits after the closing brace of the case block. The braces only scope
                // the Add calls, and result is already assigned on the only path that reaches this
                // line.
                return true;
            // The table name contains a double quote, a space, and the characters $ and #. Even
            // with these, the label only matches if it stays lowercase and exactly equal to the
            // lowercased name.
            case "empty with\"space$#":
                {
                    // Six columns are added below, which matches this capacity.
                    result = new DatabaseColumnDefinitionCollection(6);

                    // The positional 1 after the data type sits in the same place where the
                    // documents and activitysectors columns pass their lengths, such as 240 and 2.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "dummy_string",
                            "string",
                            DatabaseColumn.DataTypeString,
                            1,
                            labelSingular: "{res:fenladex_dummy_string}"
                        )
                    );

                    // Precision and scale are written as the literals 10 and 0 here, not taken
                    // from the DotnetDataType constants used for "dummy int32" in the
                    // identifiertest table.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "dummy_int32",
                            "int32",
                            DatabaseColumn.DataTypeNumber,
                            precision: 10,
                            scale    : 0,
                            labelSingular: "{res:fenladex_dummy_int32}"
                        )
                    );

                    // The description is the only documentation of the time zone. The column type
                    // itself carries no zone.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "dummy_datetime",
                            "datetime",
                            DatabaseColumn.DataTypeDateTime,
                            documentation: "A timestamp in UTC timezone.",
                            labelSingular: "{res:fenladex_dummy_datetime}"
                        )
                    );

                    // This column and dummy_decimal take their data type from DatabaseDataType
                    // members. The other columns in this block use the DatabaseColumn.DataType
                    // constants.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "dummy_double",
                            "double",
                            DatabaseDataType._double,
                            labelSingular: "{res:fenladex_dummy_double}"
                        )
                    );

                    // No precision or scale is given for this decimal column, unlike dummy_int32
                    // two columns earlier, so the constructor's own handling of omitted values
                    // applies.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "dummy_decimal",
                            "decimal",
                            DatabaseDataType._decimal,
                            labelSingular: "{res:fenladex_dummy_decimal}"
                        )
                    );

                    // The .NET type is guid, but the column is declared as a string data type.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "dummy_guid",
                            "guid",
                            DatabaseColumn.DataTypeString,
                            labelSingular: "{res:fenladex_dummy_guid}"
                        )
                    );
                }
                // For example, starting from idCounter 0, the six columns take ids 0 to 5 in the
                // order written, and the caller sees 6 afterward.
                return true;
            // The column names mix the plural prefix documents_ with the singular prefix
            // document_. Any lookup by name, such as GetPositionByColumnNameUnchecked in the
            // sorting code, must use them exactly as written here.
            case "documents":
                {
                    // Four columns follow, in this order: identifier, content, hash string and
                    // file name.
                    result = new DatabaseColumnDefinitionCollection(4);

                    // The identifier is typed as a string with a length of 240, not as a number.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "documents_id",
                            "string",
                            DatabaseColumn.DataTypeString,
                            240
                        )
                    );

                    // The content column is a blob with the .NET type byte[]. It takes no length
                    // argument, so its size is left to whatever the constructor gives it.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "documents_content",
                            "byte[]",
                            DatabaseDataType.blob
                        )
                    );

                    // A length of 32 fits an MD5 digest written in hexadecimal: 16 bytes at two
                    // characters each.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "document_md5",
                            "string",
                            DatabaseColumn.DataTypeString,
                            32
                        )
                    );

                    // The file name uses the same length of 240 as documents_id. For example, with
                    // idCounter at 0 on entry, this fourth column gets id 3.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "document_filename",
                            "string",
                            DatabaseColumn.DataTypeString,
                            240
                        )
                    );
                }
                return true;
            // documents_id has the same name and length (240) as in the documents table. If one
            // changes, keep the other in step.
            case "documentpaths":
                {
                    // Two columns follow, the shared documents_id key and then a path. With
                    // idCounter at 7 on entry, they take ids 7 and 8.
                    result = new DatabaseColumnDefinitionCollection(2);

                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "documents_id",
                            "string",
                            DatabaseColumn.DataTypeString,
                            240
                        )
                    );

                    // document_path gets no length argument, unlike the 240 given to documents_id
                    // in the same table.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "document_path",
                            "string",
                            DatabaseColumn.DataTypeString
                        )
                    );
                }
                return true;
            // Both names share one layout. Each call still builds a fresh collection and uses
            // fresh column ids.
            case "activitysectors":
            // Both labels fall through to one block, so a name that lowercases to either one gets
            // the same nine columns in the same order. For example, with idCounter at 10 on entry,
            // code_attr gets 10, id gets 15, rownum gets 18, and the caller then sees 19.
            case "activitysectors_dml":
                {
                    // Nine columns follow. All except id are marked IsRequired.
                    result = new DatabaseColumnDefinitionCollection(9);

                    // Nullable = false is applied through an object initializer. This runs after
                    // the constructor, so it takes effect whatever the constructor set. code_attr
                    // is the only column in this block with a length of 2.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "code_attr",
                            "string",
                            DatabaseColumn.DataTypeString,
                            2
                        )
                        {
                            Nullable = false
                        }
                    );

                    // description and parent_description both use a length of 240, the same length
                    // the documents tables give their string keys.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "description",
                            "string",
                            DatabaseColumn.DataTypeString,
                            240
                        )
                        {
                            Nullable = false
                        }
                    );

                    // parent_code_attr is one character long, while code_attr is two.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "parent_code_attr",
                            "string",
                            DatabaseColumn.DataTypeString,
                            1
                        )
                        {
                            Nullable = false
                        }
                    );

                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "parent_description",
                            "string",
                            DatabaseColumn.DataTypeString,
                            240
                        )
                        {
                            Nullable = false
                        }
                    );

                    // Unlike dummy_datetime in the table above, this datetime column carries no
                    // documentation about its time zone.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "date_created",
                            "datetime",
                            DatabaseColumn.DataTypeDateTime
                        )
                        {
                            Nullable = false
                        }
                    );

                    // This is the only column here without IsRequired, so it is the only one that
                    // may be left empty.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "id",
                            "int32",
                            DatabaseColumn.DataTypeNumber,
                            precision: 10,
                            scale    : 0
                        )
                    );

                    // Declared with the number data type even though its .NET type is decimal. The
                    // dummy_decimal column above uses DataTypeDecimal instead.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "example_decimal",
                            "decimal",
                            DatabaseColumn.DataTypeNumber
                        )
                        {
                            Nullable = false
                        }
                    );

                    // This is a blob like documents_content, but here Nullable is set to false.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "example_byte",
                            "byte[]",
                            DatabaseDataType.blob
                        )
                        {
                            Nullable = false
                        }
                    );

                    // The .NET type is int64, yet precision 10 and scale 0 are the same values
                    // given to the int32 id column two entries above.
                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "rownum",
                            "int64",
                            DatabaseColumn.DataTypeNumber,
                            precision: 10,
                            scale    : 0
                        )
                        {
                            Nullable = false
                        }
                    );
                }

                return true;
            // func has one column with the same name, type and label as dummy_string in the table
            // above, but it is built without the positional 1.
            case "func":
                {
                    // The argument 1 matches the single column added below. Each call for func
                    // takes exactly one id.
                    result = new DatabaseColumnDefinitionCollection(1);

                    result.Add(
                        owner,
                        executionOptions,
                        new DatabaseColumn
                        (
                            owner,
                            executionOptions,
                            idCounter++,
                            "dummy_string",
                            "string",
                            DatabaseColumn.DataTypeString,
                            labelSingular: "{res:fenladex_dummy_string}"
                        )
                    );
                }
                return true;

            // Unlike the earlier tables, these columns set NvqtExpression through an object
            // initializer rather than a constructor argument.
            case "binarytesttable":
                {
                    // Two columns follow, id then val. For example, with idCounter at 3 on entry,
                    // they take ids 3 and 4, and the caller sees 5.
                    result = new DatabaseColumnDefinitionCollection(2);

                    // This id column gets no precision or scale, unlike the id column of
                    // activitysectors, which passes 10 and 0. Its label is set through the
                    // LabelSingular property rather than the labelSingular constructor argument
                    // used in the earlier tables.
                    result.Add
                        (
                            owner,
                            executionOptions,
                            new DatabaseColumn
                                (
                                    owner,
                                    executionOptions,
                                    idCounter++,
                                    "id",
                                    "int32",
                                    DatabaseColumn.DataTypeNumber
                                )
                            {
                                LabelSingular = "{res:fenladex_id}"
                            }
                        );

                    // The label key given to val is also used by the value column of rls_test, so
                    // both columns show the same label.
                    result.Add
                        (
                            owner,
                            executionOptions,
                            new DatabaseColumn
                                (
                                    owner,
                                    executionOptions,
                                    idCounter++,
                                    "val",
                                    "byte[]",
                                    DatabaseDataType.blob
                                )
                                {
                                    LabelSingular = "{res:fenladex_value}"
                                }
                        );
                }

                return true;

            // Three columns follow: id, an access list string, and a value string. All three are
            // labelled through the LabelSingular property.
            case "rls_test":
                {
                    result = new DatabaseColumnDefinitionCollection(3);

                    // This id column matches the binarytesttable id in name, .NET type, data type
                    // and label.
                    result.Add
                        (
                            owner,
                            executionOptions,
                            new DatabaseColumn
                                (
                                    owner,
                                    executionOptions,
                                    idCounter++,
                                    "id",
                                    "int32",
                                    DatabaseColumn.DataTypeNumber
                                )
                                {
                                    LabelSingular = "{res:fenladex_id}"
                                }
                        );

                    // The column name includes a trailing $ sign, and it must be kept exactly as
                    // written.
                    result.Add
                        (
                            owner,
                            executionOptions,
                            new DatabaseColumn
                                (
                                    owner,
                                    executionOptions,
                                    idCounter++,
                                    "acl$",
                                    "string",
                                    DatabaseColumn.DataTypeString
                                )
                                {
                                    LabelSingular = "{res:fenladex_access_control_list}"
                                }
                        );

                    // value gets no length argument, like acl$ before it. For example, with
                    // idCounter at 0 on entry, the three columns take ids 0 to 2, and the caller
                    // sees 3.
                    result.Add
                        (
                            owner,
                            executionOptions,
                            new DatabaseColumn
                                (
                                    owner,
                                    executionOptions,
                                    idCounter++,
                                    "value",
                                    "string",
                                    DatabaseColumn.DataTypeString
                                )
                                {
                                    LabelSingular = "{res:fenladex_value}"
                                }
                        );
                }

                return true;

            // Any other table, every reference table, and a missing table name are all handled by
            // the base lookup. In that case both the return value and result come from the base
            // lookup.
            default:
                // The counter goes on to the base lookup by reference. Any ids it assigns
                // therefore also advance the caller's counter, in the same way the Add calls above
                // do.
                return base.GetObjectDefinitionFields(
                                                      owner,
                                                      executionOptions,
                                                      sqlExecutionStep,
                                                      objectDefinition,
                                                      ref idCounter,
                                                      out result
                                                     );
        }
    }
}
