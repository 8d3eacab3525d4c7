/*
 * Parses a byte array holding an OLE 1 object and keeps its friendly name, class name, data block
 * size, preferred file name and a copy of the native data. The constructor runs the whole parse.
 * It rejects null input, calls IsOle1Object to check the leading bytes, and stores Contents so
 * OleType can read it. It then walks the header with GetLengthPrefixAnsiStringFromBytes, each call
 * handing its next position to a following read. Only embedded objects are accepted, and any
 * exception that escapes the parse is tagged with the state reached so far before it is rethrown.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// An OLE 1 object.
/// </summary>
public class Ole1Object
{
    /// <summary>
    /// The OLE 1 binary contents of this object.
    /// </summary>
    public byte[] Contents { get; private set; }

    /// <summary>
    /// True if the contents are a valid OLE 1 object so version and format ID bytes are as expected; false otherwise.
    /// </summary>
    public bool IsOle1Object(byte[] contents)
    {
        // Any exception from the checks below is tagged with the content length and rethrown
        // unchanged, so callers still see the original exception type.
        try
        {
            // Bytes 4 through 7 are read below, so anything shorter than 8 bytes is refused with a
            // warning rather than failing on an index.
            if (contents.Length < 8)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, "Contents is too short to be an OLE 1 object.", "itgenole011", loggingLevel: LoggingLevel.Warning);
                return false;
            }

            byte versionByte0 = contents[4];

            // Only 0, 1, 2 and 5 pass, the same four values that OleType maps to a named type; any
            // other value is refused here.
            if (versionByte0 != 0
                && versionByte0 != 1
                && versionByte0 != 2
                && versionByte0 != 5)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Format ID byte 0 has unsupported value {versionByte0:N0}.", "itgenole012", loggingLevel: LoggingLevel.Warning);
                return false;
            }

            // Bytes 5, 6 and 7 must each be zero; together with byte 4 they form the four-byte
            // field the trace messages call the format ID.
            byte versionByte1 = contents[5];

            if (versionByte1 != 0)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Format ID byte 1 has unsupported value {versionByte1:N0}.", "itgenole013", loggingLevel: LoggingLevel.Warning);
                return false;
            }

            byte versionByte2 = contents[6];

            if (versionByte2 != 0)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Format ID byte 2 has unsupported value {versionByte2:N0}.", "itgenole014", loggingLevel: LoggingLevel.Warning);
                return false;
            }

            byte versionByte3 = contents[7];

            if (versionByte3 != 0)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, $"Format ID byte 3 has unsupported value {versionByte3:N0}.", "itgenole015", loggingLevel: LoggingLevel.Warning);
                return false;
            }

            // Passing every check only proves that the eight leading bytes fit; nothing past byte
            // 7 is inspected here.
            return true;
        }
        catch (Exception e)
        {
            // A null array is reported as size 0, so tagging the exception cannot itself throw
            // inside the catch.
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-data-ole1object-is-ole1-contents-size", contents?.Length ?? 0);

            throw;
        }
    }

    /// <summary>
    /// The OLE version.
    /// </summary>
    public OleTypes OleType
    {
        get
        {
            // Reads byte 4 of Contents on each access, so Contents must already be set; the
            // constructor assigns it before reading this property. For example, a byte 4 of 2
            // gives EmbeddedObject and a byte 4 of 3 gives Unknown.
            byte versionByte0 = Contents[4];

            if (versionByte0 == 0)
            {
                return OleTypes.PresentationObjectWithoutClassName;
            }

            if (versionByte0 == 1)
            {
                return OleTypes.LinkedObject;
            }

            if (versionByte0 == 2)
            {
                return OleTypes.EmbeddedObject;
            }

            if (versionByte0 == 5)
            {
                return OleTypes.PresentationObjectWithClassName;
            }

            return OleTypes.Unknown;
        }
    }

    /// <summary>
    /// The different OLE types.
    /// </summary>
    public enum OleTypes {
        /// <summary>
        /// The linked object.
        /// </summary>
        LinkedObject,

        /// <summary>
        /// The embedded object, typically corresponding to an OLE Compound file.
        /// </summary>
        EmbeddedObject,

        /// <summary>
        /// A presentation object without a class name.
        /// </summary>
        PresentationObjectWithoutClassName,

        /// <summary>
        /// A presentation object with a class name.
        /// </summary>
        PresentationObjectWithClassName,

        /// <summary>
        /// An object with an unknown format identification.
        /// </summary>
        Unknown
    }

    /// <summary>
    /// Gets a length prefix ANSI encoded Windows-1252 twin byte length identified by the end bytes string.
    /// </summary>
    /// <param name="contents">The byte array to extract the length prefic ANSI encoded Windows-1252 string from.</param>
    /// <param name="positionStartLength">The position in the byte array to start reading the length.</param>
    /// <param name="positionStartContents">The position in the byte array to start reading the contents.</param>
    /// <param name="nextPosition">The next free position in the byte array, somewhat the position start of contents plus the directly following byte or two of length.</param>
    /// <returns>The string found within the byte array.</returns>
    public string GetLengthPrefixAnsiStringFromBytes(GlobalState owner, ExecutionOptions executionOptions, byte[] contents, int positionStartLength, int positionStartContents, out int nextPosition)
    {
        try
        {
            // The length is two bytes at positionStartLength, read in machine byte order by
            // BitConverter, and it counts the terminating zero byte. Length and text positions are
            // independent, so a caller can keep lengths in one place and text in another, as the
            // constructor does for the friendly and class names.
            int stringLength = BitConverter.ToUInt16(contents, positionStartLength);

            // A zero length yields an empty string. The next position is then the content start
            // itself, since no bytes follow.
            if (stringLength == 0)
            {
                nextPosition = positionStartContents;
                return string.Empty;
            }

            // Converts stringLength - 1 bytes so the trailing zero is left out. For example, a
            // stored length of 6 over the bytes of Hello plus a zero converts 5 bytes, returns
            // Hello and sets nextPosition to positionStartContents + 6.
            byte[] stringBytesWithoutFinalZero = Encoding.Convert(
                                                    StringifyFormat.GetEncoding(owner, executionOptions, "Windows-1252"),
                                                    EncodingUtility.Utf8NoBom,
                                                    contents,
                                                    positionStartContents,
                                                    stringLength - 1);

            // nextPosition skips the full stored length including the zero byte, and that is where
            // a caller starts its next read.
            nextPosition = positionStartContents + stringLength;

            // The converted bytes are decoded as UTF-8, which yields the original Windows-1252
            // characters as a .NET string.
            return EncodingUtility.Utf8NoBom.GetString(stringBytesWithoutFinalZero);
        }
        catch (Exception e)
        {
            // The length and both positions are attached, so an out-of-range read, such as a
            // contents position past the end of the array, can be traced back to the offsets that
            // caused it.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-ole1object-get-length-contents-size", contents?.Length ?? 0);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-ole1object-get-length-position-start-length", positionStartLength);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-ole1object-get-length-position-start-contents", positionStartContents);

            throw;
        }
    }

    /// <summary>
    /// The friendly name of the class if available, e.g. 'AcroExch.Document.11'.
    /// </summary>
    public string FriendlyName { get; private set;  }

    /// <summary>
    /// Class name, like 'Package'.
    /// </summary>
    public string ClassName { get; private set;  }

    /// <summary>
    /// Data block size as a UInt32, typically as closing part of the OLE structure.
    /// </summary>
    public UInt32 DataBlockSize { get; private set; }

    /// <summary>
    /// The native data of the object, e.g. an OLE2 Compound File.
    /// </summary>
    public byte[] NativeData { get; private set; }

    /// <summary>
    /// The preferred file name for the object file, including the extension, i.e. with a dot.
    /// </summary>
    public String FileNamePreferred { get; private set; }

    /// <summary>
    /// Shared by all instances for traces and exceptions, including in IsOle1Object and the
    /// constructor. Static initializers run in text order, so _owner must stay declared above
    /// _executionOptions, which is built from it; swapping them would pass a null owner.
    /// </summary>
    private static readonly GlobalState _owner = GlobalState.ForAuto();
    private static readonly ExecutionOptions _executionOptions = ProducerExecutionOptions.GetExecutionOptions(_owner, null, null, false, "executionOptions");

    /// <summary>
    /// Create an OLE 1 object.
    /// </summary>
    /// <param name="contents">The byte array containing the OLE 1 object.</param>
    public Ole1Object(byte[] contents)
    {
        // Start at -1 so the exception data shows -1 when a failure happens before the header
        // offsets are read.
        int positionFriendlyNameOffset = -1;
        int positionClassNameOffset = -1;

        // Kept as locals outside the try so the outer catch can attach whatever was parsed before
        // a failure; each stays null until its read succeeds.
        string friendlyName = null;
        string className = null;
        string oleTypeName = null;

        // Null is rejected before the try, so this ValidationException carries none of the parse
        // state that the outer catch adds.
        if (contents == null)
        {
            throw new ValidationException(
                _owner,
                _executionOptions,
                "itgenole001",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_object_provided_not_ole_1_object"),
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_please_provide_binary_ole_1_object"));
        }

        long contentsSize = contents.Length;

        DraritixTrace.WriteLine(_owner, _executionOptions, $"Instantiate OLE 1 object from {contentsSize:N0} bytes.", "itgenole016", null, null, null, contentsSize);

        try
        {
            // IsOle1Object logs the specific reason for a refusal; here the refusal becomes a
            // ValidationException with the same user messages as the null case.
            if (!IsOle1Object(contents))
            {
                throw new ValidationException(
                    _owner,
                    _executionOptions,
                    "itgenole002",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_object_provided_not_ole_1_object"),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_please_provide_binary_ole_1_object"));
            }
            
            DraritixTrace.WriteLine(_owner, _executionOptions, "OLE 1 object matches requirements of version and format ID.", "itgenole017");

            // Must be assigned before OleType is read on the next line, since that property reads
            // byte 4 from Contents.
            Contents = contents;

            OleTypes oleType = OleType;
            DraritixTrace.WriteLine(_owner, _executionOptions, $"OLE 1 type is {oleType}.", "itgenole018");

            // Linked and presentation objects pass IsOle1Object but are refused here, so parsing
            // continues only when byte 4 is 2.
            if (oleType != OleTypes.EmbeddedObject)
            {
                throw new ValidationException(
                    _owner,
                    _executionOptions,
                    "itgenole004",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_object_provided_not_ole_1_embedded_object_other_types_not_supported"),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_please_provide_binary_ole_1_object"));
            }

            // Inputs under 85 bytes are refused before any header field past byte 7 is read.
            if (contentsSize < 85)
            {
                throw new ValidationException(
                    _owner,
                    _executionOptions,
                    "itgenole003",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_object_provided_not_ole_1_object"),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_fenladex_please_provide_binary_ole_1_object_sufficient_size"));
            }

            // Bytes 12 and 14 hold the start positions of the friendly name and class name text,
            // while their lengths sit at bytes 8 and 10. For example, an offset of 16 with a
            // stored length of 9 reads eight characters from byte 16 and reports 25 as the next
            // position.
            positionFriendlyNameOffset = BitConverter.ToUInt16(Contents, 12);
            positionClassNameOffset = BitConverter.ToUInt16(Contents, 14);

            DraritixTrace.WriteLine(_owner, _executionOptions, $"First friendly name offset is {positionFriendlyNameOffset:N0}, first class name offset is {positionClassNameOffset:N0}.", "itgenole019");

            int positionFriendlyNameNext;

            friendlyName = GetLengthPrefixAnsiStringFromBytes(_owner, _executionOptions, Contents, 8, positionFriendlyNameOffset, out positionFriendlyNameNext);
            FriendlyName = friendlyName;

            // The friendly name's next position is only logged; parsing continues from the class
            // name's next position instead.
            DraritixTrace.WriteLine(_owner, _executionOptions, $"Second class name offset is {positionFriendlyNameNext:N0}, with friendly name '{FriendlyName}'.", "itgenole020");

            int positionClassNameNext;

            className = GetLengthPrefixAnsiStringFromBytes(_owner, _executionOptions, Contents, 10, positionClassNameOffset, out positionClassNameNext);
            ClassName = className;

            DraritixTrace.WriteLine(_owner, _executionOptions, $"OLE header offset is {positionClassNameNext:N0} with class name '{ClassName}'.", "itgenole021");

            // The eight bytes after the class name hold two 32-bit values that are only logged.
            // The type name follows with its length at +8 and its text at +12, so a class name
            // ending at 40 puts the length at 48 and the text at 52.
            UInt32 oleVersion = BitConverter.ToUInt32(Contents, positionClassNameNext);
            UInt32 oleFormat = BitConverter.ToUInt32(Contents, positionClassNameNext + 4);

            int positionNextTypeName;

            oleTypeName = GetLengthPrefixAnsiStringFromBytes(_owner, _executionOptions, Contents, positionClassNameNext + 8, positionClassNameNext + 12, out positionNextTypeName);

            DraritixTrace.WriteLine(_owner, _executionOptions, $"OLE version is {oleVersion:N0} with format {oleFormat:N0}, object type name '{oleTypeName}'.", "itgenole022");

            int positionCurrent = positionNextTypeName;

            // Exactly eight bytes after the type name must be zero, and any other value aborts
            // with a DraritixSystemException naming the position. The loop leaves positionCurrent
            // on the first byte after them, where the data block size is read.
            for (; positionCurrent < positionNextTypeName + 8; positionCurrent++)
            {
                if (Contents[positionCurrent] != 0)
                {
                    throw new DraritixSystemException(_owner, _executionOptions, "itgenole007", $"Invalid byte in OLE header at position {positionCurrent}. Should be zero.");
                }
            }
            
            int dataBlockSize = BitConverter.ToInt32(Contents, positionCurrent);

            DraritixTrace.WriteLine(_owner, _executionOptions,   $"Size of data block is {dataBlockSize:N0} bytes.", "itgenole023", null, null, null, dataBlockSize);

            // The signed size is reinterpreted as unsigned, so a negative value such as -1 becomes
            // 4,294,967,295 and fails the size check below.
            DataBlockSize = (UInt32) dataBlockSize;

            // A block larger than the whole input is refused. A block that fits the input size but
            // runs past the end of the array from its start position is handled later by a partial
            // copy.
            if (DataBlockSize > contentsSize)
            {
                throw new ValidationException(
                    _owner,
                    _executionOptions,
                    "itgenole005",
                    StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_ole005_user_message_par2, DataBlockSize, contentsSize),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_please_provide_binary_ole_1_object"));
            }

            if (DataBlockSize == 0)
            {
                throw new ValidationException(
                    _owner,
                    _executionOptions,
                    "itgenole006",
                    StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_ole006_user_message_par2, DataBlockSize, contentsSize),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(_owner, _executionOptions, "fenladex_please_provide_binary_ole_1_object"));
            }

            // Skips the four bytes of the size field; for classes other than Package the native
            // data starts right here.
            int positionStartBeforeByte = positionCurrent + 4;
            int positionStartData;

            // The comparison is exact and case-sensitive, so only the class name Package takes the
            // file name branch.
            bool isPackageClass = className == "Package";

            DraritixTrace.WriteLine(_owner, _executionOptions, $"Gamble on OLE structured storage: {isPackageClass}", "itgenole024");

            if (isPackageClass)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, "Extract list of possible OLE file names.", "itgenole025");

                int positionBeforeFileCount = positionStartBeforeByte;

                // The count is a signed 16-bit value; zero or a negative value skips the loop and
                // leaves FileNamePreferred null.
                int fileCount = BitConverter.ToInt16(Contents, positionBeforeFileCount);

                DraritixTrace.WriteLine(_owner, _executionOptions, $"There are {fileCount:N0} possible file names.", "itgenole026", null, null, null, fileCount);

                int positionVariableOffset = positionBeforeFileCount + 2;

                // Each name is a zero-terminated Windows-1252 string placed directly after the
                // previous one. The first name becomes FileNamePreferred and the rest are only
                // logged.
                for (int fileTimes = 0; fileTimes < fileCount; fileTimes++)
                {
                    int positionEndOffsetForFileCurrent = 0;

                    positionEndOffsetForFileCurrent = positionVariableOffset;

                    // Scans forward to the terminating zero, which is excluded from the name, so a
                    // zero in the first position gives an empty name. If no zero occurs before the
                    // end, the indexer throws and the outer catch tags and rethrows.
                    while (Contents[positionEndOffsetForFileCurrent] != 0)
                    {
                        positionEndOffsetForFileCurrent++;
                    }

                    byte[] stringBytesWithoutFinalZero = Encoding.Convert(StringifyFormat.GetEncoding(_owner, _executionOptions, "Windows-1252"), EncodingUtility.Utf8NoBom, contents, positionVariableOffset, positionEndOffsetForFileCurrent - positionVariableOffset);

                    string fileNameCurrent = EncodingUtility.Utf8NoBom.GetString(stringBytesWithoutFinalZero);

                    if (fileTimes == 0)
                    {
                        DraritixTrace.WriteLine(_owner, _executionOptions, $"Preferred OLE file name is '{fileNameCurrent}', registered at byte {positionVariableOffset:N0}.", "itgenole027");

                        FileNamePreferred = fileNameCurrent;
                    }
                    else
                    {
                        DraritixTrace.WriteLine(_owner, _executionOptions, $"A possible OLE file name is '{fileNameCurrent}', registered at byte {positionVariableOffset:N0}.", "itgenole028");
                    }

                    // Steps past the zero so that the next name, or the trailing fields, start on
                    // the following byte.
                    positionVariableOffset = positionEndOffsetForFileCurrent + 1;
                }

                // After the names, four bytes are skipped, a length sits at +4 and the text at +8,
                // and the string's next position becomes the start of the native data. For
                // example, names ending at 120 with a stored length of 10 put the text at 128 and
                // the data at 138.
                string possibleFileName = GetLengthPrefixAnsiStringFromBytes(_owner, _executionOptions, Contents, positionVariableOffset + 4, positionVariableOffset + 8, out positionStartData);

                DraritixTrace.WriteLine(_owner, _executionOptions, $"Another OLE file name is '{possibleFileName}', length registered at byte {positionVariableOffset + 4:N0}, content at byte {positionVariableOffset + 8}.", "itgenole029");
            }
            else
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, $"No possible OLE file names, data comes directly at data block start.", "itgenole030");

                positionStartData = positionStartBeforeByte;
            }

            DraritixTrace.WriteLine(_owner, _executionOptions, $"Size of OLE data block is {DataBlockSize:N0} bytes starting at position {positionStartData}.", "itgenole031", null, null, null, dataBlockSize);

            // https://stackoverflow.com/questions/67034833/how-to-open-ole-compound-document-and-extract-slide-from-ppt-file
            // https://learn.microsoft.com/en-us/openspecs/windows_protocols/ms-oshared/64d3b015-deec-4a03-80ee-c86fdbbde6fc
            // https://learn.microsoft.com/en-us/openspecs/windows_protocols/ms-oshared/0a04d16f-e343-4555-a2fa-235a0768c580
            // https://winprotocoldoc.blob.core.windows.net/productionwindowsarchives/MS-OLEDS/[MS-OLEDS].pdf
            bool isOle2 = false;

            // The first eight data bytes are compared with two fixed signatures that the trace
            // messages identify as compound file formats. A match sets isOle2, and anything else
            // is copied as raw data.
            if (Contents[positionStartData] == 0xD0 && Contents[positionStartData+1] == 0xCF && Contents[positionStartData + 2] == 0x11 && Contents[positionStartData + 3] == 0xE0 && Contents[positionStartData + 4] == 0xA1 && Contents[positionStartData + 5] == 0xB1 && Contents[positionStartData + 6] == 0x1A && Contents[positionStartData + 7] == 0xE1)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, "OLE refers to an OLE Compound file, also known as OLE2.", "itgenole032");
                isOle2 = true;
            }
            else if (Contents[positionStartData] == 0x0E && Contents[positionStartData + 1] == 0x11 && Contents[positionStartData + 2] == 0xFC && Contents[positionStartData + 3] == 0x0D && Contents[positionStartData + 4] == 0xD0 && Contents[positionStartData + 5] == 0xCF && Contents[positionStartData + 6] == 0x11 && Contents[positionStartData + 7] == 0x0E)
            {
                DraritixTrace.WriteLine(_owner, _executionOptions, "OLE refers to an OLE Compound file in beta format, also known as OLE2.", "itgenole033");
                isOle2 = true;
            }

            // Allocated at the full declared size up front, so a partial copy below leaves the
            // tail as zero bytes.
            NativeData = new byte[DataBlockSize];

            // The compound file header is read at fixed offsets from the data start only to
            // validate and log it. This branch ends in a ValidationException whatever the header
            // holds, so compound file data never reaches the copy below.
            if (isOle2)
            {
                // See: https://learn.microsoft.com/en-us/openspecs/windows_protocols/ms-cfb/
                int sizeSectorShift = BitConverter.ToUInt16(Contents, positionStartData + 30);
                double sectorSize = Math.Pow(2, sizeSectorShift);

                int sizeMiniSectorShift = BitConverter.ToUInt16(Contents, positionStartData + 32);
                double miniSectorSize = Math.Pow(2, sizeMiniSectorShift);

                UInt32 countCum0Based = BitConverter.ToUInt32(Contents, positionStartData + 44);
                UInt32 countFirstMasterSector = BitConverter.ToUInt32(Contents, positionStartData + 48);
                UInt32 countSectorMaster = BitConverter.ToUInt32(Contents, positionStartData + 60);
                UInt32 countFirstMiniSector = BitConverter.ToUInt32(Contents, positionStartData + 64);
                UInt32 countMiniSector = BitConverter.ToUInt32(Contents, positionStartData + 68);
                UInt32 countFirstFirstCumSector = BitConverter.ToUInt32(Contents, positionStartData + 72);

                // A nonzero value at offset 72 of the compound header stops parsing with a
                // DraritixSystemException.
                if (countFirstFirstCumSector != 0)
                {
                    throw new DraritixSystemException(_owner, _executionOptions, "itgenole008", "Master sector allocation table running outside of header not supported.");
                }

                if (countFirstFirstCumSector != 0)
                {
                    throw new DraritixSystemException(_owner, _executionOptions, "itgenole009", "Master sector allocation table running outside of header not supported.");
                }

                int positionAfterMasterSectorAllocationTableIds = 76; // Offset from start of OLE2 file.

                // Reads 91 consecutive 32-bit entries starting 76 bytes into the compound header
                // and logs, at Debug level, each entry that is not -1.
                for (int positionCumSectorId = 0; positionCumSectorId < 91; positionCumSectorId++)
                {
                    // Casting the unsigned value 0xFFFFFFFF to int gives -1, which is how empty
                    // entries are recognised and skipped.
                    int sectorId = (int) BitConverter.ToUInt32(Contents, positionStartData + positionAfterMasterSectorAllocationTableIds + 4 * positionCumSectorId);

                    if (sectorId != -1)
                    {
                        DraritixTrace.WriteLine(_owner, _executionOptions, $"Found OLE2 sector ID {sectorId:N0} in master allocation table.", "itgenole034", loggingLevel: LoggingLevel.Debug);
                    }
                }

                throw new ValidationException(
                    _owner,
                    _executionOptions,
                    "itgenole010",
                    DataContext.Current.Translations.fenladex_ole010_user_message);
            }

            try
            {
                int dataBlockSizeArray;

                // The sum is computed as long because DataBlockSize is unsigned, so it cannot
                // overflow int. For example, 200 bytes of input with data at 150 and a block of
                // 100 copies 50 bytes and leaves NativeData bytes 50 to 99 as zero.
                if (positionStartData + DataBlockSize > Contents.Length)
                {
                    DraritixTrace.WriteLine(_owner, _executionOptions, $"The data block of {DataBlockSize:N0} bytes starting at position {positionStartData:N0} does not fully fall within the contents of {Contents.Length:N0} bytes. Partial copy and leave the rest with zeros.", "itgenole035", loggingLevel: LoggingLevel.Debug);

                    dataBlockSizeArray = Contents.Length - positionStartData;
                }
                else
                {
                    dataBlockSizeArray = (int) DataBlockSize;
                }

                Array.Copy(Contents, positionStartData, NativeData, 0, dataBlockSizeArray);
            }
            catch (Exception e)
            {
                // Tagged here with the input size and rethrown into the outer catch, which
                // attaches the remaining parse state.
                e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-data-ole1object-array-copy-contents-size", contentsSize);

                throw;
            }
        }
        catch (Exception e)
        {
            // Every failure inside the try, including the validation exceptions thrown above,
            // leaves through here with offsets, sizes and names attached. Values not yet reached
            // keep their -1, zero or null.
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-data-ole1object-array-copy-contents-size", contentsSize);
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-data-ole1object-create-friendlyname-offset", positionFriendlyNameOffset);
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-data-ole1object-create-classname-offset", positionClassNameOffset);
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-data-ole1object-create-data-block-size", DataBlockSize);
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-data-ole1object-create-friendly-name", friendlyName);
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-data-ole1object-create-object-type-name", oleTypeName);
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-data-ole1object-create-class-name", className);
            // The first 16 bytes are attached as hyphen-separated hex pairs, or null when the
            // input is shorter than 16 bytes.
            e.Data.AddOrKeepUntyped(_owner, _executionOptions, "draritix-data-ole1object-leading-bytes", contentsSize < 16 ? null : BitConverter.ToString(contents, 0, 16));

            throw;
        }
    }
}
