using PhoneNumbers;

using System.ComponentModel.Design;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Mail;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Data provider providing information about available data dictionary.
    /// </summary>
    public partial class DataDictionaryProvider : GenericServiceDataProvider
    {

    #region Most Inner Scope

    #region Table: FENLADEX_DATA_DICTIONARY : FENLADEX_DATA_DICTIONARY

        /// <summary>
        /// Appends the fourteen columns of FENLADEX_DATA_DICTIONARY to lColumns, in the fixed order
        /// ID, RECORD_TYPE, TABLE_NAME, POSITION, NAME, LABEL, JSON_TYPE, JSON_FORMAT, NULLABLE,
        /// DESCRIPTION, EXAMPLE, CLR_TYPE, CLR_PROPERTY, ENUM_VALUES. iSequenceNr is passed by ref
        /// and each column takes the current value and then increments it, so the call always
        /// advances it by exactly 14. For example, entering with 0 gives the columns 0 through 13
        /// and leaves the caller with 14, ready for the next table's columns. Reordering the Add
        /// calls below changes the sequence number each column gets. Adding or removing one shifts
        /// every later column and the caller's counter.
        /// </summary>
        private static void FillFenladexDataDictionaryColumnDefinition(GlobalState lsState, ExecutionOptions teoOptions, DatabaseColumnDefinitionCollection lColumns, ref int iSequenceNr)
        {
            // The locals below only alias the parameters. lTable is the same collection as
            // lColumns, so every Add lands in the caller's collection.
            var lTable = lColumns;
            // lsState1 and lsState2 refer to the same state, as do teoOptions1 and teoOptions2.
            // The "1" pair goes to Add and the "2" pair to the DatabaseColumn constructor, so both
            // receive identical state and options.
            var lsState1= lsState;
            // These are the options handed to Add for every column of this table.
            var teoOptions1 = teoOptions;
            // This is the state handed to each DatabaseColumn constructor.
            var lsState2 = lsState;
            // These are the options handed to each DatabaseColumn constructor.
            var teoOptions2 = teoOptions;

            #region Column 0: ID

            // ID takes the first sequence number of this table. Its value counts columns over all
            // record types, so it is unique across the catalogue, unlike POSITION, which restarts
            // for each record type. It is declared int32 with format "number" and no size.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "ID",
                    "int32",
                    "number" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    /* DataType constructor */ null /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "Sequence number of the column over all record types.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_id}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ false,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 1: RECORD_TYPE

            // RECORD_TYPE holds the full .NET type name of the records, up to 240 characters.
            // Together with POSITION or NAME, it identifies one property row.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "RECORD_TYPE",
                    "string",
                    "varchar2" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    240 /* DataType constructor */ /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "Full name of the .NET type whose instances are the records.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_record_type}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ false,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 2: TABLE_NAME

            // TABLE_NAME is the name under which the Big Data JSON driver exposes the files, and
            // it may differ from RECORD_TYPE. It has the same 240-character limit as the other
            // name columns.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "TABLE_NAME",
                    "string",
                    "varchar2" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    240 /* DataType constructor */ /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "Name of the table the files are read as by the Big Data JSON driver.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_table_name}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ false,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 3: POSITION

            // POSITION counts from 1 within one record type, in the order the serializer writes
            // the properties. It must not be mixed up with the iSequenceNr value passed here,
            // which numbers the catalogue columns themselves and starts wherever the caller's
            // counter stands.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "POSITION",
                    "int32",
                    "number" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    /* DataType constructor */ null /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "Position of the column, counted from 1 in the order the serializer writes the properties.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_position}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ false,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 4: NAME

            // NAME is the JSON property name, not the .NET name. When the two differ, the .NET
            // name goes into CLR_PROPERTY.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "NAME",
                    "string",
                    "varchar2" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    240 /* DataType constructor */ /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "Name of the column, which is the JSON name of the property.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_name}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ false,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 5: LABEL

            // LABEL is the text a user interface shows for the column. Unlike NAME, it is not a
            // key into the JSON.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "LABEL",
                    "string",
                    "varchar2" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    240 /* DataType constructor */ /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "Label of the column, as a user interface shows it.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_label}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ null,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
            #endregion

            #region Column 6: JSON_TYPE

            // JSON_TYPE and JSON_FORMAT get length 60 rather than 240 because they hold short
            // OpenAPI keywords, such as "integer" or "date-time", not names.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "JSON_TYPE",
                    "string",
                    "varchar2" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    60 /* DataType constructor */ /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "OpenAPI type of the value: string, integer, number, boolean, array or object.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_json_type}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ false,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
            #endregion

            #region Column 7: JSON_FORMAT

            // JSON_FORMAT is only filled when the type alone does not fix the representation. For
            // example, an integer property may carry "int64" while a plain string carries no
            // format.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "JSON_FORMAT",
                    "string",
                    "varchar2" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    60 /* DataType constructor */ /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "OpenAPI format of the value, such as date-time, uuid or int64, when the type alone does not say it.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_json_format}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ null,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 8: NULLABLE

            // NULLABLE is declared with both type and format "boolean" and no size. It records
            // whether the property may be absent or null in the stored JSON. It does not describe
            // this catalogue column, which itself is not declared mandatory.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "NULLABLE",
                    "boolean",
                    "boolean" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    /* DataType constructor */ null /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "Whether the value may be absent or null.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_nullable}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ false,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 9: DESCRIPTION

            // DESCRIPTION is the only column declared as "clob", and it has no length argument.
            // Specification text therefore is not bounded by a varchar2 size the way the other
            // string columns are.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "DESCRIPTION",
                    "string",
                    "clob" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    /* DataType constructor */ null /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "What the value holds, as written in the specification.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_description}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ null,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 10: EXAMPLE

            // EXAMPLE holds a sample value as text, whatever the JSON type of the property. It is
            // given 1024 characters, more than the 240 used for names and types.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "EXAMPLE",
                    "string",
                    "varchar2" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    1024 /* DataType constructor */ /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "An example value, as text.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_example}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ null,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 11: CLR_TYPE

            // CLR_TYPE is the full .NET type of the property, while RECORD_TYPE is the type that
            // owns it. Both are limited to 240 characters.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "CLR_TYPE",
                    "string",
                    "varchar2" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    240 /* DataType constructor */ /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "Full name of the .NET type of the property.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_clr_type}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ null,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 12: CLR_PROPERTY

            // CLR_PROPERTY is only meant to be filled when the .NET property name differs from the
            // JSON name in NAME.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "CLR_PROPERTY",
                    "string",
                    "varchar2" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    240 /* DataType constructor */ /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "Name of the .NET property, when it differs from the JSON name.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_clr_property}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ null,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));
        #endregion

        #region Column 13: ENUM_VALUES

            // ENUM_VALUES is the last column, so after this Add the ref counter points one past
            // it. Its 4000 length is the largest varchar2 size used in this table because all
            // members of an enumeration are joined with commas into one value. The value is empty
            // for properties that are not enumerations.
            lTable.Add(
                lsState1, teoOptions1,
                new DatabaseColumn(
                    lsState2,
                    teoOptions2,
                    iSequenceNr++,
                    "ENUM_VALUES",
                    "string",
                    "varchar2" /* FormatType verwacht, bij Oracle: VARCHAR2 */,
                    4000 /* DataType constructor */ /* Oracle __oraclecolumntype */,
                    true /* Hidden*/,
                    /* comment */ "The members of an enumeration as written, separated by commas; empty for other values.",
                    /* unit */ null,
                    /* columntitle */ null,
                    /* calculation_width */ null,
                    /* display_as_percentage */ null,
                    /* fenladex_column_title    */ "{res:fenladex_enum_values}",
                    /* menu_validation_ejs */ null,
                    /* help_page_uri */ null,
                    /* tooltip */ null,
                    /* base_unit */ null,
                    /* unit_from_base ejs*/ null,
                    /* readonly */ null,
                    false /* mandatory */,
                    false /* structured value */,
                    false,
                    null /* DefaultValue */,
                    null /* minvalue_column:Or ColumnName */,
                    null /* maxvalue_column:Or ColumnName */,
                    null /* source_overriding_condition:*/,
                    false /* sensitive */,
                    false /* Internal */,
                    false /* ReadWritePrimaryKey */,
                    false /* "calculated_as_null */,
                    false,
                    false,
                    0 /* calculation_caption_netkeys */,
                    TextPadding.Left /* calculation_caption_padding */,
                    /* fenladex_column_title */ null,
                    /* uniquevalueset */ null,
                    /* AppApi_EntryForm */ null,
                    /* AppApi_Component */ null,
                    /* editable */ null,
                    /* filterable */ null,
                    /* updatable */ null,
                    /* filterable_by_query */ null,
                    /* foldable */ null,
                    /* writer_only */ null,
                    /* sortable */ null,
                    /* movableinui */ null,
                    /* sizeableinui */ null,
                    /* interpreted_by_ki_as_low_cost */ null,
                    /* searchable */ null,
                    null /* CollectionElementDataType */,
                    null
                ));

        #endregion

    #endregion 
   #endregion
        }
    }
}
