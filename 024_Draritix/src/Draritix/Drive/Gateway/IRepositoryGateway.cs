/*
 * Defines the COM interface, reached through IUnknown, that a native caller uses to browse and
 * change a drive repository. Directories are addressed by integer ids and files by version Guids,
 * and paths cross as wide strings. Every method returns void, so all results come back through out
 * or ref parameters.
 */
using System;
using System.Runtime.InteropServices;

namespace Draritix.Drive.Gateway
{
  // Do not change this GUID!
  //
  [ComVisible(true)]
  [Guid("5D47AF4C-3B31-487A-9B1B-2021585859D8")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IRepositoryGateway
  {
    /// <summary>
    /// Reports a directory's sub-directory count, names and ids, then its file count with each
    /// file's name, size, creation and modification times and version.
    /// </summary>
    void GetDirectoryContents(
      int            id,
      out int        nrSubDirectories,
      [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)]
      out string?[]? subDirectoryNames,
      [MarshalAs(UnmanagedType.LPArray)]
      out int[]?     subDirectoryIds,
      out int        nrFiles,
      [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)]
      out string?[]? fileNames,
      [MarshalAs(UnmanagedType.LPArray)]
      out long[]?    fileSizes,
      [MarshalAs(UnmanagedType.LPArray)]
      out DateTime[]? creationDates,
      [MarshalAs(UnmanagedType.LPArray)]
      out DateTime[]? lastModifiedDates,
      [MarshalAs(UnmanagedType.LPArray)]
      out Guid[]?    fileVersions);

    /// <summary>
    /// Reads from startOffset. bytesToRead is passed by ref, so the callee can change the count it
    /// reports.
    /// </summary>
    void GetFileContentsById(
      Guid      id,
      long      startOffset,
      ref int   bytesToRead,
      [MarshalAs(UnmanagedType.LPArray)]
      out byte[] fileContents);

    /// <summary>
    /// SizeParamIndex 3 is bytesToWrite, so with bytesToWrite 4096 the marshaller copies 4096 bytes
    /// of fileContents.
    /// </summary>
    void SetFileContents(
      [MarshalAs(UnmanagedType.LPWStr)]
      string filePath,
      Guid   fileVersion,
      long   offset,
      int    bytesToWrite,
      long   fileSize,
      [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)]
      byte[] fileContents);

    void DeleteFile(
      Guid fileVersion);

    void DeleteDirectory(
      int  id);

    void MoveFile(
      Guid fileVersion,
      [MarshalAs(UnmanagedType.LPWStr)]
      string targetPath);

    void MoveDirectory(
      int  id,
      [MarshalAs(UnmanagedType.LPWStr)]
      string targetPath);

    /// <summary>
    /// The new directory's id is returned through id.
    /// </summary>
    void CreateDirectory(
      [MarshalAs(UnmanagedType.LPWStr)]
      string path,
      out int id);

    void CreateFile(
      [MarshalAs(UnmanagedType.LPWStr)]
      string path,
      Guid   fileVersion,
      long   fileSize);

    void GetDirectoryPath(
      int id,
      [MarshalAs(UnmanagedType.LPWStr)]
      out string path);

    /// <summary>
    /// Takes a change marker and gives back the latest marker along with the ids of the changed
    /// directories.
    /// </summary>
    void GetChanges(
      long since,
      out long latest,
      out int nrDirectories,
      [MarshalAs(UnmanagedType.LPArray)]
      out int[]? directoryIds);

    /// <summary>
    /// UnmanagedType.Bool marshals readOnly as a four-byte Win32 BOOL.
    /// </summary>
    void IsReadOnly(
      [MarshalAs(UnmanagedType.Bool)]
      out bool readOnly);

    void Close();
  }
}
