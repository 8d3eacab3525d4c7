using Draritix.Basics;

namespace Draritix.Data;



/// <summary>
/// Domain terms of the catalog os provider, informative about the Os driver, returned by the ZSCHEMAINFO package of SQL for Servers, Extensions and Command Line. Findings come from the sources only, not from the text of the generated documentation.
/// </summary>
public static class OsProviderGlossary
{
  /// <summary>
  /// The domain terms of the catalog os provider. Every term is documented here directly.
  /// </summary>
  public static readonly ProviderGlossary Glossary = new(new []
  {
    new ProviderGlossaryTerm
    (
      term: "Os Driver",
      definition: "The driver that reads and changes files and folders of the machine that runs the query, under the account that runs it.",
      documentation: "The Os driver, with the catalog FileSystem and the alias os, gives SQL access to the local file system: listing files and folders, reading their contents and properties, and copying, moving, renaming, deleting and writing files. It only exists where one user works in their own context, such as Draritix Query Tool, Draritix Data Hub or the Excel add-in. On shared services, such as Draritix Cloud, Bridge Online, App Online, the Data Access Point, Draritix UniversalSQL Server in Cloud mode and the MCP server, it is not registered, and a call is refused with itgencor034 or itgenopr028, so that one user cannot reach the files of the server or of others."
    ),
    new ProviderGlossaryTerm
    (
      term: "Local File Access",
      definition: "Whether a query may touch files of the machine at all, which the product decides; also needed for passing file in csvtable and alike.",
      documentation: "Next to the Os driver, the parsing functions such as csvtable, exceltable, jsontable, ndjsontable and xmltable can read a file directly with passing file, and a script can run another with execute file. They are refused with itgenfby132 where local file access is off, for the same reason as the Os driver. The package dbms_os, with functions to read environment variables, run programs and handle files from PSQL, is likewise only available to a single user in their own context."
    ),
    new ProviderGlossaryTerm
    (
      term: "File Listing",
      definition: "The table function files(path, search_pattern, all_directories, ...), which returns one row per file below a folder.",
      documentation: "files@os returns the full path of each file in the column file_path. path is the folder to search; a folder that does not exist gives no rows rather than an error. all_directories true also searches the folders below, false by default. ignore_unauthorized_exception true skips folders that may not be listed instead of failing, and ignore_case makes the pattern match without regard to case on file systems that distinguish it. The rows are the usual start of a query that reads many files, joined to read_file or read_file_text."
    ),
    new ProviderGlossaryTerm
    (
      term: "Search Pattern",
      definition: "A file name pattern in which * stands for any text and ? for one character, such as *.csv or invoice-2025-??.xml.",
      documentation: "The pattern must match the whole name of a file or folder; without one, every file matches. Names and patterns are compared in the same Unicode form, so a name made on one operating system is found with a pattern typed on another."
    ),
    new ProviderGlossaryTerm
    (
      term: "Directory Listing",
      definition: "The table function directories(path, search_pattern, all_directories), which returns one row per folder below a folder.",
      documentation: "directories@os returns the full path of each folder in the column directory_path, matching the search pattern, optionally including all levels below. Unlike files, it has no option to skip folders that may not be listed."
    ),
    new ProviderGlossaryTerm
    (
      term: "File Information",
      definition: "The table function file_info(path, ignore_errors), which returns one row with the properties of a file or folder.",
      documentation: "file_info@os tells whether the path exists and is a file or a folder, its size, directory and extension, when it was created, last read and last written, in UTC (the columns with and without _utc are the same), whether it can be written, and its attributes such as hidden, system, compressed and encrypted. With ignore_errors true an error is returned in exception_code and exception_message instead of stopping the query."
    ),
    new ProviderGlossaryTerm
    (
      term: "File Contents",
      definition: "The table function read_file(path, ignore_errors), which returns the bytes of one file as a blob in file_contents.",
      documentation: "read_file@os reads any file, such as a PDF, an image or an Excel workbook, as binary data, to pass on to exceltable, to an attachment of a mail or to a platform. Text in a known character set can be turned into text with blob_to_text(file_contents, 'UTF-8'). With ignore_errors true a missing file gives a row with is_existing false. A file is read as a whole, so it is limited to about 2 GB."
    ),
    new ProviderGlossaryTerm
    (
      term: "Text File",
      definition: "The table function read_file_text(path, encoding, ...), which returns the contents of one file as text, whole or one row per line.",
      documentation: "read_file_text@os decodes the file with the encoding given, UTF-8 by default. With separate_on_record true it returns one row per record, split on record_separator, which defaults to the line ending of the operating system. The text is the input of csvtable, ndjsontable, jsontable or xmltable, as in from read_file_text@os(path) rft join csvtable(passing rft.file_contents ...)."
    ),
    new ProviderGlossaryTerm
    (
      term: "Encoding",
      definition: "The character set in which the bytes of a text file are written, such as UTF-8, windows-1252 or IBM860.",
      documentation: "read_file_text and blob_to_text need the encoding of the file to turn its bytes into the right characters; a wrong one garbles letters with accents. The names are those of the .NET encodings; an unknown name is refused with itgencor025. Files from older Windows programs are often windows-1252, files of current programs mostly UTF-8."
    ),
    new ProviderGlossaryTerm
    (
      term: "File Action",
      definition: "A change of the file system made by an insert: copy, move, rename or delete a file, or write one.",
      documentation: "Files are changed by inserting a row into an action table: file_copy_actions (source, target, overwrite_existing, create_directory), file_move_actions and file_rename_actions (source and target; a wildcard in the source moves several files to a folder), file_delete_actions (path) and write_file (path and contents as a blob, which creates a missing folder and overwrites an existing file). An insert with a select performs one action per row. These tables cannot be selected, updated or deleted."
    ),
    new ProviderGlossaryTerm
    (
      term: "File Action Log",
      definition: "The table file_actions, which lists the file actions this session made through the driver, with their duration and errors.",
      documentation: "Each copy, move, rename, delete and write is recorded with its kind, start, duration, source and target path, and the code and text of an error, so that a script can check afterwards which actions succeeded. The log lives in memory for the session."
    ),
    new ProviderGlossaryTerm
    (
      term: "Text Splitting",
      definition: "The table functions csv_split_row and regexp_split_row, which split one text into up to 50 columns.",
      documentation: "csv_split_row(csv, max_entries_per_row) splits one line of separated values into the columns text_content_1 to text_content_50. regexp_split_row(row, regex) puts each match of a regular expression, or with capturing groups each group of each match, in the next of those columns and tells whether it matched. They help with lines that csvtable cannot read as a whole."
    )
  });
}
