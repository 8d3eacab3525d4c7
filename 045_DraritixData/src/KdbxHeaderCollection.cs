/*
 * The KDBX file format is used by the KeePass and KeePassXC password manager applications.
 */

using System;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Collection of header data (only header, no database).
    /// Sources:
    /// https://dev.keepassxc.org/kdbx/kdbx_format.html
    /// https://netsec.ethz.ch/publications/papers/kdbx_usenix_ws_woot20.pdf
    /// </summary>
    public class KdbxHeaderCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KdbxHeaderCollection"/> class.
        /// </summary>
        public KdbxHeaderCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KdbxHeaderCollection"/> class.
        /// </summary>
        /// <param name="data">Raw data; currently not used.</param>
        public KdbxHeaderCollection(byte[] data)
        {
        }

        /// <summary>
        /// Gets or sets the total header length.
        /// </summary>
        public int TotalHeaderLength { get; private set; }

        /// <summary>
        /// Gets a <see cref="ValidationException"/> instance for a header that ends unexpectedly.
        /// </summary>
        /// <param name="owner">The database.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="file">File (name) that gave the issue, e.g. only file part or full path.</param>
        /// <param name="position">Position where the issue occured.</param>
        /// <returns>New <see cref="ValidationException"/> exception object that we can throw up the stack as a nice client level exception.</returns>
        private static ValidationException GetUnexpectedKdbxHeaderEnd(
            GlobalState owner, ExecutionOptions executionOptions, string file, int position)
        {
            // Built for both truncation checks in LoadFromBytes, so a header cut short inside a
            // field's id and length or inside its data gives the same client-level error, with the
            // byte offset shown in the message.
            return new ValidationException(
                owner, executionOptions, "itgenkuy055",
                StringifyFormat.FormatSafe("The KeePass file ends unexpectedly within its header, at position {0:N0}.", position),
                "Check that the file is a complete KeePass database in KDBX format, for example by opening it in KeePass.",
                parameter1: file
                );
        }

        /// <summary>
        /// Load a KeePass KDBX file.
        /// </summary>
        /// <param name="owner">The database to bind the log call to.</param>
        /// <param name="executionOptions">The execution options of the parent log call.</param>
        /// <param name="filePath">File to read from.</param>
        /// <returns>Header information from the KDBX file.</returns>
        public static KdbxHeaderCollection LoadFromFile(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string filePath)
        {
            // Up to 3 retries spaced by the given intervals, so a file that is briefly locked by
            // another process can still be read.
            var rawData = FileBasicUtility.ReadAllBytesFromFile(
                owner, executionOptions, filePath, System.IO.FileShare.Read, numberOfRetries: 3, averageSleepMsBetweenTries: 250, maxDeviationSleepMsBetweenTries: 100
            );

            // A null read is treated as an empty file, which gives a collection with every field
            // null and a TotalHeaderLength of 0 instead of an exception.
            return LoadFromBytes(owner, executionOptions, filePath, rawData ?? Array.Empty<byte>());
        }


        /// <summary>
        /// Load a raw sequence of bytes into a header data collection.
        /// </summary>
        /// <param name="owner">The database to bind the log call to.</param>
        /// <param name="executionOptions">The execution options of the parent log call.</param>
        /// <param name="filePath">File the data was read from.</param>
        /// <param name="rawData">Raw header data.</param>
        /// <returns>KDBX header information.</returns>
        /// <exception cref="DraritixSystemException"></exception>
        public static KdbxHeaderCollection LoadFromBytes(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string filePath,
            byte[] rawData)
        {
            // The loop reads fields in the form of 1 id byte, a 2 byte little endian length, then
            // that many data bytes, and stops at the first field with id 0.
            var headerCollection = new KdbxHeaderCollection();

            // Skip the starting bytes: signatures and version.
            var cursor = 12;

            // Input of 12 bytes or less never enters the loop and returns an empty collection, and
            // so does input that ends exactly after a field when no end marker has come yet.
            while (cursor < rawData.Length)
            {
                // Three bytes are needed for the id and the length, so the length bytes at cursor
                // and cursor + 1 are only read when both of them exist.
                if (cursor + 3 > rawData.Length)
                {
                    throw GetUnexpectedKdbxHeaderEnd(owner, executionOptions, filePath, cursor);
                }

                // 1 byte as number, no endianness, no issue.
                short headerId = rawData[cursor];
                // The id is taken from a single byte, so it always lies between 0 and 255.
                cursor += 1;

                // Little endian.
                int headerLength = (rawData[cursor] | (rawData[cursor + 1] << 8));
                // The length comes from two bytes and lies between 0 and 65535, for example bytes
                // 0x20 0x00 give 32, so adding it to the cursor cannot overflow.
                cursor += 2;

                // The error reports the position of the data start and not of the id byte, because
                // the cursor has already moved past the 3 byte prefix.
                if (cursor + headerLength > rawData.Length)
                {
                    throw GetUnexpectedKdbxHeaderEnd(owner, executionOptions, filePath, cursor);
                }

                // Raw, no endianness, no issue.
                var headerData = new byte[headerLength];
                // The field data is copied out, so later changes to rawData do not change the
                // stored field values.
                System.Buffer.BlockCopy(rawData, cursor, headerData, 0, headerLength);
                cursor += headerLength;

                if (headerId == 0)
                {
                    // This includes the end marker field and its data, for example 12 + 3 + 4 = 19
                    // when the end field holds 4 data bytes and no other field comes first.
                    headerCollection.TotalHeaderLength = cursor;

                    // Anything following the end of header marker is not processed.
                    cursor = rawData.Length;

                    // The end marker's own data is read and checked but never stored.
                    break; // End of header.
                }

                // When the same id appears twice, the later field replaces the earlier one.
                switch (headerId)
                {
                    case 2:
                        {
                            headerCollection.CiperPhrase = headerData;
                            break;
                        }
                    case 3:
                        {
                            headerCollection.CompressionFlags = headerData;
                            break;
                        }
                    case 4:
                        {
                            headerCollection.MasterSeed = headerData;
                            break;
                        }
                    case 5:
                        {
                            headerCollection.TransformSeed = headerData;
                            break;
                        }
                    case 6:
                        {
                            headerCollection.TransformRoundsBytes = headerData;
                            break;
                        }
                    case 7:
                        {
                            headerCollection.EncryptionIv = headerData;
                            break;
                        }
                    case 8:
                        {
                            headerCollection.ProtectedStreamKey = headerData;
                            break;
                        }
                    case 9:
                        {
                            headerCollection.StreamStartBytes = headerData;
                            break;
                        }
                    case 10:
                        {
                            headerCollection.InnerRandomStreamId = headerData;
                            break;
                        }
                    default:
                        {
                            // Ids 1 and 11 and above are rejected here, which stops loading the
                            // whole file instead of skipping the unknown field.
                            throw new DraritixSystemException(owner, executionOptions, "itgenkhn001", $"Unsupported KDBX header ID {headerId:N0}.");
                        }
                }
            }

            // Fields that never appeared remain null, so callers have to check each property
            // before they use it.
            return headerCollection;
        }

        /// <summary>
        /// Gets or sets the cipher phrase.
        /// </summary>
        public byte[] CiperPhrase { get; set; }

        /// <summary>
        /// Gets or sets the compression flags.
        /// </summary>
        public byte[] CompressionFlags { get; set; }

        /// <summary>
        /// Gets or sets the master seed.
        /// </summary>
        public byte[] MasterSeed { get; set; }

        /// <summary>
        /// Gets or sets the transform seed.
        /// </summary>
        public byte[] TransformSeed { get; set; }

        /// <summary>
        /// Gets or sets the transform rounds bytes.
        /// </summary>
        public byte[] TransformRoundsBytes { get; set; }

        /// <summary>
        /// Gets or sets the encryption initialization vector.
        /// </summary>
        public byte[] EncryptionIv { get; set; }

        /// <summary>
        /// Gets or sets the protected stream key.
        /// </summary>
        public byte[] ProtectedStreamKey { get; set; }

        /// <summary>
        /// Gets or sets the stream start bytes.
        /// </summary>
        public byte[] StreamStartBytes { get; set; }

        /// <summary>
        /// Gets or sets the inner random stream id.
        /// </summary>
        public byte[] InnerRandomStreamId { get; set; }
    }
}
