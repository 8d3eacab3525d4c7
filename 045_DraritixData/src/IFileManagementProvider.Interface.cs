/*
 * Declares a connection provider for files and folders: listing a folder, reading and writing byte
 * ranges, creating, deleting and moving entries, and polling changes from a cursor. Writing,
 * creating and moving return a FileManagementEntry describing the affected entry, while Delete
 * returns nothing. IsReadOnly lets callers check before trying to change anything.
 */
using System.Collections.Generic;


namespace Draritix.Data;


public interface
  IFileManagementProvider : IConnectionDataProvider
{
  IReadOnlyList
    <FileManagementEntry> ListFolder(GlobalState        owner,
                 ExecutionOptions executionOptions,
                 string folderPath);

  /// <summary>
  /// Reads a byte range at offset for a given version. Because length is an int, one call cannot
  /// ask for more than int.MaxValue bytes, although a long offset can reach further into large
  /// files.
  /// </summary>
  byte[] ReadFile(GlobalState        owner,
                  ExecutionOptions executionOptions,
                  string filePath,
                  string version,
                  long offset,
                  int length);

  /// <summary>
  /// size is passed separately from data, and newVersion asks for the write to be made as a new
  /// version.
  /// </summary>
  FileManagementEntry
    WriteFile(GlobalState        owner,
              ExecutionOptions executionOptions,
            string       filePath,
            long         offset,
            long         size,
            byte[]       data,
            bool         newVersion);

  FileManagementEntry
    CreateFolder(GlobalState        owner,
                 ExecutionOptions executionOptions,
               string       folderPath);

  void
    Delete(GlobalState        owner,
           ExecutionOptions executionOptions,
         string       path);

  FileManagementEntry
    Move(GlobalState        owner,
         ExecutionOptions   executionOptions,
       string         sourcePath,
       string         targetPath);

  /// <summary>
  /// The cursor is a plain string that callers keep between calls to ask for changes since that
  /// point.
  /// </summary>
  FileManagementChanges GetChanges(GlobalState        owner,
                                   ExecutionOptions executionOptions,
                                 string cursor);

  bool
    IsReadOnly(GlobalState        owner,
               ExecutionOptions   executionOptions);
}
