/*
 * Defines the sixteen columns of a dictionary table whose rows describe record types declared in
 * assemblies. The columns cover identity and assembly version data, the schema and table a JSON
 * driver reads, display labels, and generated specification and Markdown text. Each column is a
 * DatabaseColumn built from a long positional argument list and appended to the caller's
 * collection, with gs and eo passed to both the constructor and Add. One counter, passed by
 * reference, numbers the columns in the order the Add calls run. It leaves the caller's counter
 * just past the last column, so definitions added afterwards continue the numbering.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data
{
  /// <summary>
  /// Provider of a data dictionary.
  /// </summary>
  public partial class DataDictionaryProvider
    : GenericServiceDataProvider
  {
    /// <summary>
    /// Appends the columns to dtd in a fixed order and returns nothing, so its only other effect is
    /// the advanced counter. seq is read and then incremented once per column. With seq = 5 on
    /// entry, ID gets 5, RECORD_TYPE gets 6, and so on up to MARKDOWN_PAGE with 20, and the caller
    /// sees 21 afterwards. Moving, adding or removing a block renumbers every column after it.
    /// Nothing here checks dtd or seq, so a null collection or a repeated column name is handled,
    /// if at all, by Add or the DatabaseColumn constructor.
    /// </summary>
    private static void GenerateDataDictionaryAssemblyTypeViewsExamples
    (GlobalState gs,
     ExecutionOptions eo,
     DatabaseColumnDefinitionCollection dtd,
     ref int seq
    )
    {
      // The only column with the int32 .NET type and the number database type, and the only
      // non-clob column with null in the slot after the database type. Being first, it takes the
      // counter's value on entry. The seq passed here numbers this column definition. Per its
      // description, the ID value in each row is a sequence number of the record type, which is a
      // different thing.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                (gs
                 , eo
                 , seq++
                 , "ID"
                 , "int32"
                 , "number"
                 , null
                 , true
                 , "Sequence number of the record type."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_id}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
      // Each column's resource key is "fenladex_" followed by the column name in lower case, as in
      // "{res:fenladex_record_type}". If a column is renamed without its key, the name and key no
      // longer match. A new column fits the others when it follows the same pattern.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "RECORD_TYPE"
                 , "string"
                 , "varchar2"
                 , 240
                 , true
                 , "Full name of the .NET type whose instances are the records."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_record_type}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
               )
              );
      // Third column. From the description onward, its argument list matches RECORD_TYPE except
      // for the description text and the resource key. Most later columns repeat the same pattern.
      // A change to one of these shared arguments, such as the final run of nulls or the
      // TextPadding.Right value, has to be repeated in every block to keep the columns alike.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "ASSEMBLY_NAME"
                 , "string"
                 , "varchar2"
                 , 240
                 , true
                 , "Name of the assembly which declares the type."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_assembly_name}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
      // One of only two columns with 60, rather than 240 or 1024, in the slot after varchar2. The
      // other is SPECIFICATION_VERSION. Its description gives the form major.minor.build.revision,
      // which is four dot-separated numbers such as 1.2.3.4.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "ASSEMBLY_VERSION"
                 , "string"
                 , "varchar2"
                 , 60
                 , true
                 , "Version of the assembly, as major.minor.build.revision."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_assembly_version}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "SPECIFICATION_VERSION"
                 , "string"
                 , "varchar2"
                 , 60
                 , true
                 , "Version of the specification, as major.minor of the assembly."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_specification_version}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
      // Its description ties this column to the Big Data JSON driver. Together with TABLE_NAME
      // below, it names the table under which that driver reads the files. The two columns are
      // declared with identical arguments apart from name, description and resource key.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "SCHEMA_NAME"
                 , "string"
                 , "varchar2"
                 , 240
                 , true
                 , "Schema of the table the files are read as by the Big Data JSON driver."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_schema_name}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
      // Second half of the schema and table pair. Declaring it right after SCHEMA_NAME gives the
      // two columns adjacent sequence numbers, for example 10 and 11 when seq starts at 5.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "TABLE_NAME"
                 , "string"
                 , "varchar2"
                 , 240
                 , true
                 , "Name of the table the files are read as by the Big Data JSON driver."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_table_name}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
      // A plain text column with the same shape as the other 240 varchar2 columns. Its description
      // draws the title from the specification, not from the .NET type, which sets it apart from
      // RECORD_TYPE.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "TITLE"
                 , "string"
                 , "varchar2"
                 , 240
                 , true
                 , "Title of the specification."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_title}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
      // By its description, this is the plural label a user interface shows as the table's name.
      // It sits next to TITLE so the two display texts get consecutive sequence numbers.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "LABEL_PLURAL"
                 , "string"
                 , "varchar2"
                 , 240
                 , true
                 , "Label of the records, as a user interface names the table."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_label_plural}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
      // The first of three clob columns, with SPECIFICATION and MARKDOWN_PAGE. Like the ID column
      // it has null in the slot that varchar2 columns fill with 240, 60 or 1024. Its description
      // says the text is taken as written in the specification.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "DESCRIPTION"
                 , "string"
                 , "clob"
                 , null
                 , true
                 , "Description of the records and their files, as written in the specification."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_description}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );

      // One of two columns with 1024 after varchar2, the largest value used for any varchar2
      // column here. Its own description states that the value stays empty in these views, because
      // they describe types rather than written files.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "FILE_NAME_MASK"
                 , "string"
                 , "varchar2"
                 , 1024
                 , true
                 , "Mask of the names of the files, as documented by the process which writes them; empty here, since the views describe the types."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_file_name_mask}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );

      // Shares the 1024 setting with FILE_NAME_MASK. By its description, the value is a driver
      // connection string with placeholders for the specification and the directory, so it is a
      // template to fill in rather than a ready connection.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "CONNECTION_STRING_EXAMPLE"
                 , "string"
                 , "varchar2"
                 , 1024
                 , true
                 , "Connection string of the Big Data JSON driver which reads the files, with placeholders for the specification and the directory."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_connection_string_example}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );

      // By its description, the file name leaves out the version. The version is kept apart in
      // SPECIFICATION_VERSION, so a full versioned name would be built from both columns.
      dtd.Add ( gs,
                eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "SPECIFICATION_FILE_NAME"
                 , "string"
                 , "varchar2"
                 , 240
                 , true
                 , "Name of the specification file as the products write it beside their files, without the version."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_specification_file_name}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
      // A clob column holding OpenAPI JSON text generated from the type. By their descriptions,
      // MARKDOWN_PAGE is rendered from this text, so the two columns describe the same content in
      // two forms.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "SPECIFICATION"
                 , "string"
                 , "clob"
                 , null
                 , true
                 , "The OpenAPI specification as JSON text, generated from the type by this process."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_specification}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );

      // Names the documentation page. Its description gives one page per type, which links this
      // column to RECORD_TYPE one to one.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "MARKDOWN_FILE_NAME"
                 , "string"
                 , "varchar2"
                 , 240
                 , true
                 , "Name of the documentation page of the type, one page per type."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_markdown_file_name}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
      // The last column, and the last of the three clob columns. After this Add, seq is 16 higher
      // than on entry. With seq = 5 on entry this column gets 20 and the caller continues at 21.
      dtd.Add ( gs
              , eo
              , new DatabaseColumn
                ( gs
                 , eo
                 , seq++
                 , "MARKDOWN_PAGE"
                 , "string"
                 , "clob"
                 , null
                 , true
                 , "The documentation page of the type as Markdown for the product documentation, rendered from the specification."
                 , null
                 , null
                 , null
                 , null
                 , "{res:fenladex_markdown_page}"
                 , null
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , null
                 , null
                 , null
                 , null
                 , false
                 , false
                 , false
                 , false
                 , false
                 , false
                 , 0
                 , TextPadding.Right
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                 , null
                )
              );
    }
  }
}
