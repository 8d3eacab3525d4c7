/*
 * Stores and reads a per-column value index as a pair of binary files: one lists each record's
 * dictionary indexes with occurrence counts, the other holds each distinct value once. The nested
 * writer builds these files while records are enumerated. BuildIndex creates one writer per
 * column, feeds every record to every writer in enumeration order, then calls Finish to patch the
 * record count into the header. Resume instead truncates existing files to their last committed
 * record and appends. Open reads both files whole, checks the headers against the requested column
 * name, records the start offset of every record and dictionary value, and rejects the pair when
 * any listed index falls outside the dictionary. Lookups then walk those offsets with the shared
 * LEB128 reader, caching decoded strings and value-to-index results on the instance.
 */
using Draritix.Basics;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.IO;
using System.IO.Hashing;
using System.Text;
using Draritix.Data.Providers.Swagger.File;

namespace App.Discretion;

/// <summary>
/// Value index for a single cached column, stored as two files. The values file holds, for each index record,
/// a list of dictionary indexes with their occurrence counts. The dictionary file holds each distinct value once
/// as UTF-8. Every number and length after the fixed header is an unsigned LEB128 value.
/// </summary>
internal sealed class ColumnIndex
{
  /// <summary>
  /// Checked at byte 0 by both header parsers, together with FormatVersion at byte 4; a file
  /// failing either check is treated as if it were absent.
  /// </summary>
  private const    int         Magic                = 0x56584946;
  private const    int         FormatVersion        = 1;
  private const    string      ValuesFilePrefix     = "val-";
  private const    string      DictionaryFilePrefix = "dict-";
  private const    string      FileExtension        = ".bin";
  private const    int         EntryCountOffset     = 8;         // magic + version precede the entry count
  private readonly byte[]      _values;               // contents of the values file
  private readonly int[]       _entryOffsets;         // value-section offset of each record's data
  private readonly byte[]      _dictionary;           // contents of the dictionary file
  private readonly int[]       _dictionaryOffsets;    // dictionary-section offset of each distinct value
  private readonly string?[]   _dictionaryStrings;    // per-index decoded string cache
  private readonly string      _columnName;

  /// <summary>
  /// Caches the results of IndexOfValue, including misses stored as -1, keyed by ordinal string
  /// comparison.
  /// </summary>
  private readonly ConcurrentDictionary<string, int>
                               _dictionaryIndexByValue
                                                      = new
                                                        (
                                                          StringComparer.Ordinal
                                                        );


  /// <summary>
  /// Takes the arrays already validated by Open; the string cache starts with one null slot per
  /// dictionary value and is filled lazily by ValueAt.
  /// </summary>
  private ColumnIndex(	string     columnName
                     , byte[]     values
                     , int[]      entryOffsets
                     , byte[]     dictionary
                     , int[]      dictionaryOffsets)
  {
    _columnName        = columnName;
    _values            = values;
    _entryOffsets      = entryOffsets;
    _dictionary        = dictionary;
    _dictionaryOffsets = dictionaryOffsets;
    _dictionaryStrings = new string?[dictionaryOffsets
                                       .Length];
  }


  /// <summary>Name of the column covered by the index.</summary>
  public string Path
  {
    get
    {
      return _columnName;
    }
  }


  /// <summary>Number of records covered (including deleted records, which carry an empty value list).</summary>
  public int RecordCount
  {
    get
    {
      return _entryOffsets
        .Length;
    }
  }


  /// <summary>Number of distinct values in the dictionary side file.</summary>
  public int ValueCount
  {
    get
    {
      return _dictionaryOffsets
        .Length;
    }
  }


  /// <summary>Index of the dictionary entry holding the given value; <c>-1</c> when absent.</summary>
  /// <param name="value">Value.</param>
  public int IndexOfValue(string value)
  {
    // Repeated lookups, including earlier misses, are answered without rescanning the dictionary.
    if (_dictionaryIndexByValue.TryGetValue(value
                                          , out int cachedIndex))
    {
      return cachedIndex;
    }

    // The search compares UTF-8 bytes against the stored bytes, so no dictionary entry has to be
    // decoded; the scan is linear in the number of distinct values.
    byte[] valueUtf8 = Encoding.UTF8.GetBytes(value);
    int    result    = -1;

    for (int dictionaryIndex = 0;
         dictionaryIndex < _dictionaryOffsets
                             .Length;
         dictionaryIndex++)
    {
      int  dictionaryOffset = _dictionaryOffsets[dictionaryIndex];
      // Each dictionary entry is a LEB128 length followed by that many bytes; reading the length
      // moves dictionaryOffset to the first byte of the text.
      int  valueLength      = (int)ReadVarint(_dictionary
                                            , ref dictionaryOffset);

      if (valueLength == valueUtf8.Length && _dictionary
                                               .AsSpan(dictionaryOffset
                                                     , valueLength)
                                               .SequenceEqual(valueUtf8))
      {
        result = dictionaryIndex;
        break;
      }
    }

    // The miss is cached too, so a value absent from the dictionary costs one scan per instance.
    _dictionaryIndexByValue[value] = result;

    return result;
  }


  /// <summary>String of the dictionary entry <paramref name="dictionaryIndex"/>.</summary>
  /// <param name="dictionaryIndex">Dictionary index.</param>
  public string ValueAt(int dictionaryIndex)
  {
    string?
      result
        = _dictionaryStrings[dictionaryIndex]
      ;

    // The value is decoded only on first request; later calls for the same index return the cached
    // string.
    if (result is null)
    {
      int dictionaryOffset = _dictionaryOffsets[dictionaryIndex];
      int valueLength      = (int)ReadVarint(_dictionary
                                           , ref dictionaryOffset);
      result = Encoding.UTF8.GetString(_dictionary
                                         , dictionaryOffset
                                         , valueLength);

      _dictionaryStrings[dictionaryIndex] = result;
    }

    return result;
  }


  /// <summary>
  /// Whether the given index record holds the value dictionary entry <paramref name="dictionaryIndex"/>.
  /// </summary>
  /// <param name="entryIndex">Index record.</param>
  /// <param name="dictionaryIndex">Dictionary entry index.</param>
  /// <param name="occurrenceCount">Occurrences of the value; <c>0</c> when unlisted.</param>
  public bool TryGetValueCount(	int  entryIndex
                              , int  dictionaryIndex
                              ,out long occurrenceCount)
  {
    occurrenceCount = 0;

    // A negative dictionary index can never match, and a record past the end has no list, so both
    // report false with a zero count.
    if (dictionaryIndex < 0 || entryIndex >= _entryOffsets.Length)
    {
      return false;
    }

    int valueListOffset = _entryOffsets[entryIndex];
    // A record is a LEB128 pair count followed by that many pairs of dictionary index and
    // occurrence count, both LEB128. For example, bytes 02 00 03 01 01 are two pairs: index 0 seen
    // 3 times and index 1 seen once.
    long valueListCount = (long)ReadVarint(_values
                                         , ref valueListOffset);

    for (long entryCursor = 0
       ;     entryCursor < valueListCount
       ;     entryCursor++)
    {
      int  candidateIndex
        = (int)ReadVarint(_values
                        , ref valueListOffset);
      long candidateOccurrences
        = (long)ReadVarint(_values
                         , ref valueListOffset);

      // Both varints of each pair are read before the comparison, because the cursor must step
      // past the count to reach the next pair.
      if (candidateIndex == dictionaryIndex)
      {
        occurrenceCount = candidateOccurrences;
        return true;
      }
    }

    return false;
  }


  /// <summary>
  /// Loads the index files of a column.
  /// </summary>
  /// <param name="directory">Directory holding the files.</param>
  /// <param name="columnName">Column name.</param>
  /// <param name="minimumEntryCount">Minimum number of records the index must cover.</param>
  /// <returns>The index; <c>null</c> when the files are missing, unreadable, inconsistent or too short.</returns>
  public static ColumnIndex? Open
  (
    string directory
   ,string columnName
   ,int    minimumEntryCount
  )
  {
    try
    {
      // Both files are read whole and kept in memory; every later lookup indexes straight into
      // these arrays.
      byte[] values
        = ReadWholeFile(ValuesFilePath(directory
                                     , columnName));
      byte[] dictionary
        = ReadWholeFile(DictionaryFilePath(directory
                                         , columnName));

      // The header count is the number of records committed by the last Finish. A count below the
      // caller's minimum means the index does not cover enough records.
      if (!TryParseHeader(values
                        , columnName
                        , out int valuesDataOffset
                        , out int entryCount)
          ||
          entryCount < minimumEntryCount)
      {
        return null;
      }

      // The count field of the dictionary header is ignored; only its magic, version and column
      // name are checked.
      if (!TryParseHeader(dictionary
                        , columnName
                        , out int dictionaryDataOffset
                        , out _))
      {
        return null;
      }

      List<int>
        dictionaryOffsets
          = [];
      int fileOffset = dictionaryDataOffset;

      // Walks the length-prefixed values to collect their start offsets. A truncated length reads
      // as ulong.MaxValue, which casts to -1, so the first incomplete or overrunning entry stops
      // the walk and the bytes after it are not counted as values.
      while (fileOffset < dictionary.Length)
      {
        int  valueOffset = fileOffset;
        long valueLength
          = (long)ReadVarint(dictionary
                           , ref fileOffset);

        if (valueLength < 0
            ||
            fileOffset + valueLength > dictionary.Length)
        {
          break;
        }

        dictionaryOffsets
          .Add(valueOffset);

        fileOffset
          += (int)valueLength;
      }

      // Only the first entryCount records are located; bytes after them in the values file are not
      // reached by any lookup.
      int[] entryOffsets = new int[entryCount];
      fileOffset = valuesDataOffset;

      for (int entryIndex = 0
         ;     entryIndex < entryCount
         ;     entryIndex++)
      {
        if (fileOffset >= values.Length)
        {
          return null;
        }

        entryOffsets[entryIndex] = fileOffset;

        long valueListCount
          = (long)ReadVarint(values
                           , ref fileOffset);

        for (long entryCursor = 0
           ;     entryCursor < valueListCount
           ;     entryCursor++)
        {
          // Each pair is checked: data must remain before the dictionary index, the index must
          // name a collected dictionary value, and data must remain before the occurrence count,
          // whose value is not limited.
          if (fileOffset >= values.Length
              ||
              ReadVarint(values
                       , ref fileOffset)
                >= (ulong)dictionaryOffsets.Count
              ||
              fileOffset >= values.Length)
          {
            return null;
          }

          ReadVarint(values
                   , ref fileOffset);
        }
      }

      return new ColumnIndex(columnName
                           , values
                           , entryOffsets
                           , dictionary
                           , dictionaryOffsets.ToArray());
    }
    catch (Exception
             exception)
    when (exception is IOException
          or UnauthorizedAccessException
          or IndexOutOfRangeException
          or ArgumentException)
    {
      // Truncated or malformed files surface as index or argument errors during parsing and, like
      // missing or locked files, produce a null result.
      return null;
    }
  }


  /// <summary>
  /// Builds index files for all columns from a full scan of the index section.
  /// </summary>
  /// <param name="cacheDirectory">Cache target directory.</param>
  /// <param name="columnsInScope">Column names to build files for.</param>
  /// <param name="entryEnumerable">Full scan of the index.</param>
  /// <returns>Number of scanned index records.</returns>
  public static int BuildIndex
  (
    string                                       cacheDirectory
   ,IReadOnlyList<string>                        columnsInScope
   ,IEnumerable<FileIndexFileRecord> entryEnumerable
  )
  {
    List<ColumnIndexWriter>
      builders
        = new (columnsInScope.Count);
    int
      entryCount
        = 0;

    try
    {
      // Create truncates any existing files for each column, so a full build always starts from
      // headers with count 0.
      foreach (string columnName in columnsInScope)
      {
        builders
          .Add(ColumnIndexWriter
                 .Create(cacheDirectory
                       , columnName));
      }

      // Records are numbered by enumeration order: record n of the scan becomes entry n in every
      // column's values file. For that reason every writer sees every record, deleted ones
      // included.
      foreach (FileIndexFileRecord
               fileIndexFileRecord in
               entryEnumerable)
      {
        foreach (ColumnIndexWriter
                 builder in
                 builders)
        {
          builder.AddRecord(fileIndexFileRecord);
        }

        entryCount
          ++;
      }

      foreach (ColumnIndexWriter
               builder in
               builders)
      {
        // Finish runs only after the scan completes. If enumeration throws, the headers keep count
        // 0 and Open rejects the files for any positive minimum.
        builder.Finish(entryCount);
      }

      return entryCount;
    }
    finally
    {
      // Every writer created so far is closed, on success and on failure alike.
      foreach (ColumnIndexWriter builder in builders)
      {
        builder.Dispose();
      }
    }
  }


  /// <summary>Lists the columns of a directory by discovering the value data file names.</summary>
  /// <param name="directory">Directory holding the files.</param>
  /// <returns>Names of the columns with data files in the directory.</returns>
  public static List<string> ListColumns(string directory)
  {
    List<string>
      result
        = [];

    if (!System.IO.Directory
                 .Exists(directory))
    {
      return result;
    }

    foreach
    (
      string
        filePath
      in
      System.IO.Directory.GetFiles(directory
        , searchPattern: $"{ValuesFilePrefix}*{FileExtension}"
        )
    )
    {
      try
      {
        // The column name is read from the header rather than from the file name, because the file
        // name holds only a shortened, character-replaced prefix plus a hash.
        byte[] headerBytes
          = ReadFileHead(filePath
                       , maximumBytes
                           : 4096
          );

        // This uses the header parser that does not compare names. A name longer than fits in the
        // first 4096 bytes fails the bounds check, and the file is skipped.
        if (TryParseHeader(fileBytes : headerBytes
                         , out string? columnName))
        {
          result
            .Add(columnName);
        }
      }
      catch (IOException)
      {
      }
    }

    return result;
  }


  /// <summary>Removes the index files of a column.</summary>
  /// <param name="directory">Directory holding the files.</param>
  /// <param name="columnName">Column name.</param>
  public static void DeleteIndex
  (
    string directory
   ,string columnName
  )
  {
    // Each file is deleted independently, so a failure on one does not stop the other.
    TryDeleteFile(ValuesFilePath(directory
                               , columnName));
    TryDeleteFile(DictionaryFilePath(directory
                                   , columnName));
  }


  /// <summary>
  /// Returns the byte position just after the last located record. Resume uses it to cut off
  /// anything written after the last committed count.
  /// </summary>
  private long GetValuesEnd()
  {
    // With no records, the data ends where the header ends. The name check passes because Path is
    // the name Open already verified.
    if (_entryOffsets.Length == 0)
    {
      TryParseHeader(_values
                   , Path
                   , out int dataOffset
                   , out _);

      return dataOffset;
    }

    int fileOffset = _entryOffsets[_entryOffsets.Length - 1];
    long valueListCount
      = (long)ReadVarint(_values
                       , ref fileOffset);

    // Each pair is two varints, hence twice the pair count.
    for (long cursor = 0
       ;     cursor < valueListCount * 2
       ;     cursor++)
    {
      ReadVarint(_values
               , ref fileOffset);
    }

    return fileOffset;
  }


  /// <summary>
  /// Returns the byte position just after the last complete dictionary value, found by skipping its
  /// length prefix and its bytes; with no values it is the end of the header.
  /// </summary>
  private long GetDictionaryEnd()
  {
    if (_dictionaryOffsets.Length == 0)
    {
      TryParseHeader(_dictionary
                   , Path
                   , out int dataOffset
                   , out _);

      return dataOffset;
    }

    int fileOffset = _dictionaryOffsets[_dictionaryOffsets.Length - 1];
    long valueLength
      = (long)ReadVarint(_dictionary
                       , ref fileOffset);

    return fileOffset + valueLength;
  }


  /// <summary>
  /// Writes the 12 fixed header bytes with BitConverter, which uses machine byte order and so
  /// matches the BitConverter reads in TryParseHeader. The column name follows as a LEB128 length
  /// plus UTF-8 bytes, and data starts right after it.
  /// </summary>
  private static void WriteFileHeader
  (
    FileStream    columnFile
   ,string columnName
   ,int    entryCount
  )
  {
    byte[] columnNameBytes
      = Encoding.UTF8
                .GetBytes(columnName);

    columnFile
      .Write(BitConverter
               .GetBytes(Magic)
           , 0, 4);

    columnFile
      .Write(BitConverter
               .GetBytes(FormatVersion)
           , 0, 4);

    // Finish later overwrites these four bytes, at EntryCountOffset, with the final count.
    columnFile
      .Write(BitConverter
               .GetBytes(entryCount)
           , 0, 4);

    WriteVarint(columnFile
              , (ulong)columnNameBytes.Length);

    columnFile
      .Write(columnNameBytes
           , 0, columnNameBytes.Length);
  }


  /// <summary>
  /// Validates magic and version and returns the stored record count. The file is accepted only
  /// when its embedded name equals columnName ordinally, so two names that map to the same file
  /// name cannot serve each other's data.
  /// </summary>
  private static bool TryParseHeader
  (
    byte[]    fileBytes
   ,string    columnName
   ,out int   dataOffset
   ,out int   entryCount
  )
  {
    dataOffset
      = 0;
    entryCount
      = 0;

    // Thirteen bytes is the smallest possible header: three 32-bit fields and a one-byte length
    // for an empty name.
    if (fileBytes
          .Length
        < 4 + 4 + 4 + 1)
    {
      return false;
    }

    if (BitConverter
          .ToInt32(fileBytes
                 , 0)
        != Magic
        ||
        BitConverter
          .ToInt32(fileBytes
                 , 4)
        != FormatVersion)
    {
      return false;
    }

    entryCount
      = BitConverter
        .ToInt32(fileBytes
               , 8);

    int fileOffset = 12;
    long columnNameLength
      = (long)ReadVarint(fileBytes
                       , ref fileOffset);

    // A truncated length varint yields ulong.MaxValue, which casts to -1 and is rejected here,
    // along with names that run past the buffer.
    if (columnNameLength < 0
        ||
        fileOffset + columnNameLength > fileBytes
                                            .Length)
    {
      return false;
    }

    if (!string.Equals(Encoding.UTF8
                             .GetString(fileBytes
                                      , fileOffset
                                      , (int)columnNameLength)
                     , columnName
                     , StringComparison.Ordinal))
    {
      return false;
    }

    dataOffset
      = fileOffset + (int)columnNameLength;

    return true;
  }


  /// <summary>
  /// Performs the same checks as the other overload but returns the embedded name instead of
  /// comparing it; ListColumns uses it to discover names.
  /// </summary>
  private static bool TryParseHeader
  (
    byte[]    fileBytes
   ,[NotNullWhen(returnValue: true)] out string? columnName
  )
  {
    columnName
      = null;

    if (fileBytes
          .Length < 4 + 4 + 4 + 1)
    {
      return false;
    }

    if (BitConverter
          .ToInt32(fileBytes
                 , 0)
        != Magic
        ||
        BitConverter
          .ToInt32(fileBytes
                 , 4)
        != FormatVersion)
    {
      return false;
    }

    int fileOffset = 12;
    long columnNameLength
      = (long)ReadVarint(fileBytes
                       , ref fileOffset);

    if (columnNameLength < 0
        ||
        fileOffset + columnNameLength > fileBytes
                                            .Length)
    {
      return false;
    }

    columnName
      = Encoding.UTF8
                .GetString(fileBytes
                         , fileOffset
                         , (int)columnNameLength);

    return true;
  }


  /// <summary>
  /// Both file names share the same name part and differ only in prefix, so a column's two files
  /// are located together.
  /// </summary>
  private static string ValuesFilePath
  (
    string directory
   ,string columnName
  )
  {
    return System.IO.Path
      .Combine(directory
             , $"{ValuesFilePrefix}{GetFileNamePart(columnName)}{FileExtension}");
  }


  private static string DictionaryFilePath
  (
    string directory
   ,string columnName
  )
  {
    return System.IO.Path
      .Combine(directory
             , $"{DictionaryFilePrefix}{GetFileNamePart(columnName)}{FileExtension}");
  }


  /// <summary>
  /// Replaces each character from the portable invalid set, and each dot, with '-', cuts the result
  /// to 60 characters, then appends the XxHash64 of the full UTF-8 name as 16 lowercase hex digits.
  /// For example, "a.b" and "a-b" both give the prefix "a-b", and only the hash suffix keeps their
  /// files apart.
  /// </summary>
  private static string GetFileNamePart(string columnName)
  {
    char[] chars
      = columnName
        .ToCharArray();
    char[] invalidCharacters = FileBasicUtility.GetPortableInvalidFileNameChars();

    for (int index = 0; index < chars.Length; index++)
    {
      if (Array.IndexOf(invalidCharacters
                      , chars[index])
            >= 0
          ||
          chars[index]
            == '.')
      {
        chars[index]
          = '-';
      }
    }

    // Truncation keeps file names bounded for long column names, while the hash still covers the
    // whole name.
    string safePrefix
      = chars.Length <= 60
        ? new string(chars)
        : new string(chars
                   , 0
                   , 60);

    return $"{safePrefix}-{XxHash64.HashToUInt64(Encoding.UTF8
                                                    .GetBytes(s: columnName)).ToString(format: "x16"
                                                                                     , provider: CultureInfo
                                                                                       .InvariantCulture)}";
  }


  /// <summary>
  /// Sharing read, write and delete lets this open succeed while a writer holds the file with write
  /// access, and lets the file be deleted while it is being read.
  /// </summary>
  private static byte[] ReadWholeFile(string filePath)
  {
    using
    (
      FileStream
        columnFile
      =
        new (
            filePath
          , FileMode.Open
          , FileAccess.Read
          // ReSharper disable once BitwiseOperatorOnEnumWithoutFlags
          , FileShare.Read | FileShare.Write
               // See https://learn.microsoft.com/en-us/windows/win32/api/fileapi/nf-fileapi-createfilea
               // allow file share delete.
               | FileShare.Delete
            )
    )
    {
      // The buffer is sized from the length at open time. The loop stops early if Read returns 0,
      // and the array is then shrunk to the bytes actually read.
      byte[] result = new byte[columnFile.Length];
      int    filled = 0;
      while (filled < result.Length)
      {
        int read = columnFile
          .Read(result
              , filled
              , result.Length - filled
               );

        if (read
            <= 0)
        {
          break;
        }

        filled
          += read;
      }

      if (filled < result.Length)
      {
        Array.Resize(ref result
                   , newSize
                       : filled);
      }

      return result;
    }
  }


  /// <summary>
  /// Reads at most maximumBytes from the start with a single Read call. A shorter read shrinks the
  /// array, so callers get a buffer that may be smaller than the header.
  /// </summary>
  private static byte[] ReadFileHead(string filePath    , int maximumBytes)
  {
    using
    (
      FileStream
        columnFile
      =
        new (
            filePath
          , FileMode.Open
          , FileAccess.Read
          // ReSharper disable once BitwiseOperatorOnEnumWithoutFlags
          , FileShare.Read | FileShare.Write
               // See https://learn.microsoft.com/en-us/windows/win32/api/fileapi/nf-fileapi-createfilea
               // allow file share delete.
               | FileShare.Delete
            )
    )
    {
      byte[] result = new byte[Math.Min(val1: maximumBytes
                                      , columnFile.Length
        )];

      int read = columnFile
        .Read(result
            , 0
            , result.Length
         );

      if (read
          < result.Length)
      {
        Array.Resize(ref result
                   , newSize
                       : read);
      }

      return result;
    }
  }


  /// <summary>
  /// Missing files are skipped, and I/O or permission errors are ignored, so deleting an index
  /// never throws for those reasons.
  /// </summary>
  private static void TryDeleteFile(string filePath)
  {
    try
    {
      if (System.IO.File
                 .Exists(filePath))
      {
        System.IO.File
          .Delete(filePath);
      }
    }
    catch (Exception
             exception
             // Do not fail a query for being unable to delete an obsolete column index file.
             )
    when (exception is IOException
          or System.UnauthorizedAccessException)
    {
    }
  }


  /// <summary>
  /// Writes unsigned LEB128: seven bits per byte, lowest group first, with the high bit set on
  /// every byte but the last. For example, 300 is written as 0xAC 0x02: the cast keeps the low
  /// seven bits 0x2C with the flag added, then 300 &gt;&gt; 7 = 2 ends the value.
  /// </summary>
  internal static void WriteVarint
  (
    Stream stream
   ,ulong  valueToWrite
  )
  {
    while (valueToWrite >= 128)
    {
      stream.WriteByte((byte)(valueToWrite | 0x80));
      valueToWrite >>= 7;
    }

    stream.WriteByte((byte)valueToWrite);
  }


  /// <summary>
  /// Decodes one LEB128 value starting at fileOffset and advances it past the bytes consumed;
  /// reading 0xAC 0x02 gives 0x2C plus 2 &lt;&lt; 7, which is 300. If the buffer ends, or ten bytes
  /// pass, before a byte without the high bit, the result is ulong.MaxValue, which callers casting
  /// to long see as -1.
  /// </summary>
  internal static ulong ReadVarint
  (
    byte[] source
   ,ref   int    fileOffset
  )
  {
    ulong  result = 0;

    for (int shift = 0
       ;    fileOffset
            <
            source.Length
         &&
         shift
         < 64
       ; shift
           +=
           7
        )
    {
      byte value = source[fileOffset++];
      result
        |=
        (ulong)(value & 0x7F) << shift;

      if ((value & 0x80) == 0)
      {
        return result;
      }
    }

    return ulong.MaxValue;
  }


  /// <summary>Dictionary indexes and occurrence counts listed for an index record.</summary>
  /// <param name="entryIndex">Index record.</param>
  public IEnumerable<KeyValuePair<int, long>> EnumeratePostings(int entryIndex)
  {
    // Because this is an iterator, this check and the reads below run only when enumeration
    // starts, not at the call.
    if (entryIndex >= _entryOffsets.Length)
    {
      yield break;
    }

    int valueListOffset = _entryOffsets[entryIndex];
    long valueListCount = (long)ReadVarint(_values
                                         , ref valueListOffset);

    for (long entryCursor = 0
         ;    entryCursor < valueListCount
         ;    entryCursor++)
    {
      int  candidateIndex
        = (int)ReadVarint(_values
                        , ref valueListOffset);
      long candidateOccurrences
        = (long)ReadVarint(_values
                         , ref valueListOffset);

      yield
        return
          new KeyValuePair<int, long>(candidateIndex
                                      , candidateOccurrences);
    }
  }


  /// <summary>
  /// Writes or extends the index files of one column while the file index is scanned.
  /// </summary>
  internal sealed class ColumnIndexWriter
    : IDisposable
  {
    /// <summary>
    /// Maps each value already written to the dictionary file to its index; its Count is the next
    /// index to assign.
    /// </summary>
    private readonly Dictionary<string, int>
      _dictionaryIndexByValue;

    private readonly FileStream
      _valuesFile;

    private readonly FileStream
      _dictionaryFile;

    private readonly string
      _columnName;

    /// <summary>
    /// Holds the number of records already in the files when writing began; Finish adds the newly
    /// appended count to it.
    /// </summary>
    private readonly int
      _startEntryCount;


    private ColumnIndexWriter
    (
      string                  columnName
     ,FileStream              valuesFile
     ,FileStream              dictionaryFile
     ,Dictionary<string, int> dictionaryIndexByValue
     ,int                     startEntryCount
    )
    {
      _columnName             = columnName;
      _valuesFile             = valuesFile;
      _dictionaryFile         = dictionaryFile;
      _dictionaryIndexByValue = dictionaryIndexByValue;
      _startEntryCount        = startEntryCount;
    }


    /// <summary>Creates empty index files for a column.</summary>
    /// <param name="directory">Cache target directory.</param>
    /// <param name="columnName">Column name to build index for.</param>
    public static ColumnIndexWriter Create
    (
      string directory
     ,string columnName
    )
    {
      // FileMode.Create truncates any existing file, and FileShare.Read lets readers open the
      // files while they are being written.
      FileStream
        valuesFile
          = new (ValuesFilePath(directory
                              , columnName)
               , FileMode.Create
               , FileAccess.ReadWrite
               , FileShare.Read);

      FileStream
        dictionaryFile
          = new (DictionaryFilePath(directory
                                  , columnName)
               , FileMode.Create
               , FileAccess.ReadWrite
               , FileShare.Read);

      // Headers are written with count 0 and patched by Finish, so files left by an unfinished
      // build report no records.
      WriteFileHeader(valuesFile
                    , columnName
                    , entryCount: 0);

      WriteFileHeader(dictionaryFile
                    , columnName
                    , entryCount: 0);

      return new ColumnIndexWriter(columnName
                                 , valuesFile
                                 , dictionaryFile
                                 , new Dictionary<string, int>(StringComparer.Ordinal)
                                 , 0);
    }


    /// <summary>
    /// Opens the existing index files of a column for appending records. When they do not cover exactly
    /// <paramref name="entryCount"/> records, the files are removed and <c>null</c> is returned.
    /// </summary>
    /// <param name="directory">Cache target directory.</param>
    /// <param name="columnName">Column name.</param>
    /// <param name="entryCount">Number of records the files must already cover.</param>
    public static ColumnIndexWriter? Resume
    (
      string directory
     ,string columnName
     ,int    entryCount
    )
    {
      // Passing entryCount as the minimum makes Open reject short indexes; the exact check below
      // also rejects indexes that already claim more records.
      ColumnIndex? columnIndex
        = Open(directory
             , columnName
             , entryCount);

      if (columnIndex is null
          ||
          columnIndex.RecordCount != entryCount)
      {
        DeleteIndex(directory
                  , columnName);

        return null;
      }

      Dictionary<string, int>
        dictionaryIndexByValue
          = new (columnIndex.ValueCount
               , StringComparer.Ordinal);

      // Rebuilding the value map from the stored dictionary makes repeated values reuse their old
      // indexes, while new ones continue numbering at ValueCount.
      for (int dictionaryIndex = 0
         ;     dictionaryIndex < columnIndex.ValueCount
         ;     dictionaryIndex++)
      {
        dictionaryIndexByValue[columnIndex.ValueAt(dictionaryIndex)]
          =
          dictionaryIndex;
      }

      FileStream
        valuesFile
          = new (ValuesFilePath(directory
                              , columnName)
               , FileMode.Open
               , FileAccess.ReadWrite
               , FileShare.Read);

      FileStream
        dictionaryFile
          = new (DictionaryFilePath(directory
                                  , columnName)
               , FileMode.Open
               , FileAccess.ReadWrite
               , FileShare.Read);

      // The values file is cut right after the last counted record, dropping records a run wrote
      // without reaching Finish. The dictionary is cut after its last complete value, so partial
      // value bytes are removed.
      valuesFile
        .SetLength(columnIndex.GetValuesEnd());
      dictionaryFile
        .SetLength(columnIndex.GetDictionaryEnd());

      // Writing continues at the end, after the truncated data.
      valuesFile
        .Position
        =
        valuesFile.Length;
      dictionaryFile
        .Position
        =
        dictionaryFile.Length;

      return new ColumnIndexWriter(columnName
                                 , valuesFile
                                 , dictionaryFile
                                 , dictionaryIndexByValue
                                 , entryCount);
    }


    /// <summary>Adds the contribution of one index record for this builder column.</summary>
    /// <param name="fileIndexFileRecord">Index record.</param>
    public void AddRecord(FileIndexFileRecord fileIndexFileRecord)
    {
      FileIndexColumnStatistics? fileIndexColumnStatistics
        = null;

      // Deleted records, and records without statistics for this column, still get an entry
      // holding an empty list, so record positions stay aligned with the scan order.
      if (!fileIndexFileRecord.Deleted
          &&
          fileIndexFileRecord.Columns
          is not null)
      {
        fileIndexFileRecord
          .Columns
          .TryGetValue(_columnName
                     , out fileIndexColumnStatistics);
      }

      List<string>?
        valueList
          = fileIndexColumnStatistics
            ?.Values;
      List<long>?
        countList
          = fileIndexColumnStatistics
            ?.Counts;

      if (valueList is null)
      {
        // nothing to add; empty value list.
        WriteVarint(_valuesFile
                  , 0);
        return;
      }

      // Occurrence counts are used only when the count list matches the value list in length;
      // otherwise every pair gets count 0.
      bool
        hasAllCounts
          = countList
            is not null
            &&
            countList.Count
            ==
            valueList.Count;

      WriteVarint(_valuesFile
                , (ulong)valueList.Count);

      for (int valueIndex = 0
         ;     valueIndex < valueList.Count
         ;     valueIndex++)
      {
        // A value seen for the first time is appended to the dictionary file and gets the next
        // index, the current map size. For example, a first record with values red and blue and
        // counts 3 and 1 adds red as 0 and blue as 1, and writes 02 00 03 01 01 to the values
        // file. A later record holding only blue, with no counts, writes 01 01 00.
        if (!_dictionaryIndexByValue.TryGetValue(valueList[valueIndex]
                                               , out int dictionaryIndex))
        {
          dictionaryIndex
            = _dictionaryIndexByValue.Count;
          byte[] valueBytes
            = Encoding.UTF8
                      .GetBytes(valueList[valueIndex]);

          WriteVarint(_dictionaryFile
                    , (ulong)valueBytes.Length);
          _dictionaryFile
            .Write(valueBytes
                 , 0
                 , valueBytes.Length);

          _dictionaryIndexByValue[valueList[valueIndex]]
            =
            dictionaryIndex;
        }

        WriteVarint(_valuesFile
                  , (ulong)dictionaryIndex);
        WriteVarint
        (
          _valuesFile
        , (ulong)(hasAllCounts
                    ? countList![valueIndex]
                    : 0)
        );
      }
    }


    /// <summary>Finalises the data files and updates the header entry count.
    /// Call after the enumeration finished.</summary>
    /// <param name="appendedEntryCount">Number of index records scanned in this run.</param>
    public void Finish(int appendedEntryCount)
    {
      _dictionaryFile.Flush();
      _valuesFile
        .Flush();
      // Seeks back into the header to replace the count with the total now in the file; a writer
      // resumed at 120 records that appended 5 writes 125. The stream is left inside the header,
      // so this must be the last write before Dispose.
      _valuesFile
        .Position
        =
        EntryCountOffset;
      // Entry count header is 8 bytes in to the file...

      byte[] sumBytes
        = BitConverter
          .GetBytes(_startEntryCount + appendedEntryCount);
      _valuesFile
        .Write(sumBytes
             , 0
             , sumBytes.Length);
      _valuesFile
        .Flush();
    }


    /// <inheritdoc />
    public void Dispose()
    {
      // Closes both files without touching the header, so a writer disposed without Finish leaves
      // the stored count unchanged.
      _valuesFile
        .Dispose();
      _dictionaryFile
        .Dispose();
    }
  }
}
