/*
 * Serializes the type description of one result column into bytes for the TDS column metadata
 * token. BuildColumnTypeInfo first writes the column's data type code as a single byte. It then
 * appends a separately pooled buffer with the fields that type needs: a length byte, precision and
 * scale, a two- or four-byte length followed by a collation, or XML schema names. Each piece is
 * added to a list in output order, and the list is merged into one pooled buffer at the end. The
 * protocol version picks the layout for the date and time types, and missing or out-of-range
 * metadata throws instead of returning a result.
 */
using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.Buffer;
using System;
using System.Collections.Generic;
using System.Text;


namespace Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata
{
    public static partial class ColumnTypeInfoWriter
    {
        /// <summary>
        /// Returns a buffer holding the type code followed by the type-specific info taken from
        /// columnTypeInfo. owner, executionOptions and pool are passed through to every buffer
        /// creation and write. columnName is used to tag exceptions. tdsVersion picks between the
        /// pre-7.3A and the 7.3A layouts for DATEN, DATETIME2N and DATETIMEOFFSETN, rejects TIMEN
        /// below 7.3A, and is handed to BuildCollation. Example: an INTN column with LengthBytes 4
        /// produces two pieces, the INTN type code and then 0x04.
        /// </summary>
        public static ByteBuffer BuildColumnTypeInfo(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ColumnTypeInfo columnTypeInfo, string columnName, string[] baseTableName, TdsVersion tdsVersion)
        {
            // Collects the pieces in the order they are added, and the merge at the end combines
            // this list. Each case must therefore add its buffer after the type buffer, and a case
            // that adds two buffers (XML) must add them in field order.
            List<ByteBuffer> buffers = new List<ByteBuffer>();

            // The type code buffer is sized by MaxDataTypeSize and is always the first entry in
            // the list, so every result starts with the column's type code whichever case runs
            // below.
            ByteBuffer dataTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, MaxDataTypeSize);
            buffers.Add(dataTypeBuffer);
            // Offsets start at zero in every fresh buffer. Each write returns the offset just past
            // its bytes, and that offset is fed to the next write into the same buffer so fields
            // land one after another.
            int dataTypeIndex = 0;

            // The enum value is cast to a single byte, so only its low eight bits are written. The
            // code is written before any validation, but any exception thrown further down means
            // nothing is returned.
            dataTypeIndex = dataTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn274", (byte)columnTypeInfo.ColumnDataType, dataTypeIndex);

            // Each case checks the metadata its layout needs and writes it into its own buffer.
            // Cases that only break add nothing, so for those types the result is the type code
            // alone.
            switch (columnTypeInfo.ColumnDataType)
            {
                // INTN is followed by one length byte.
                case ColumnDataType.INTN:
                    {
                        // One byte, from NumericTypeSize, holds the length.
                        ByteBuffer numericTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, NumericTypeSize);
                        buffers.Add(numericTypeBuffer);
                        int numericTypeIndex = 0;

                        // Presence is checked before reading .Value, which would otherwise throw
                        // InvalidOperationException on an empty nullable.
                        if (!columnTypeInfo.LengthBytes.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr008", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                        }

                        // The length is stored in a single byte, so anything above 255 is
                        // rejected. For example, 8 is written as 0x08 and 256 throws with both
                        // numbers in the message.
                        if (columnTypeInfo.LengthBytes.Value > byte.MaxValue)
                        {
                            throw new DraritixTdsException
                            (owner
                            , executionOptions
                            , "itgenctr006"
                            , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ctr006_msg_par2}"), columnTypeInfo.LengthBytes.Value, byte.MaxValue)
                            , columnName: columnName
                            );
                        }

                        numericTypeIndex = numericTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn327", (byte)columnTypeInfo.LengthBytes.Value, numericTypeIndex);
                        break;
                    }
                // MONEYN also takes one length byte, but it is capped at 8 rather than 255. For
                // example, LengthBytes 4 writes 0x04 and 9 throws.
                case ColumnDataType.MONEYN:
                    {
                        ByteBuffer moneyTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, MoneyTypeSize);
                        buffers.Add(moneyTypeBuffer);
                        int moneyTypeIndex = 0;

                        if (!columnTypeInfo.LengthBytes.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr011", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                        }

                        // The upper bound of 8 is passed into the message together with the
                        // rejected value.
                        if (columnTypeInfo.LengthBytes.Value > 8)
                        {
                            throw new DraritixTdsException
                            ( owner
                            , executionOptions
                            , "itgenctr012"
                            , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ctr012_msg_par2}"), columnTypeInfo.LengthBytes.Value, 8)
                            , columnName: columnName
                            );
                        }

                        moneyTypeIndex = moneyTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn283", (byte)columnTypeInfo.LengthBytes.Value, moneyTypeIndex);



                        break;
                    }
                // DATETIMN has the same layout and the same cap of 8 as MONEYN, with its own error
                // codes.
                case ColumnDataType.DATETIMN:
                    {
                        ByteBuffer datetimeTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, DatetimeTypeSize);
                        buffers.Add(datetimeTypeBuffer);
                        int datetimeTypeIndex = 0;

                        if (!columnTypeInfo.LengthBytes.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr030", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                        }

                        if (columnTypeInfo.LengthBytes.Value > 8)
                        {
                            throw new DraritixTdsException
                            ( owner
                            , executionOptions
                            , "itgenctr031"
                            , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ctr012_msg_par2}"), columnTypeInfo.LengthBytes.Value, 8)
                            , columnName: columnName
                            );
                        }

                        datetimeTypeIndex = datetimeTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn740", (byte)columnTypeInfo.LengthBytes.Value, datetimeTypeIndex);

                        break;
                    }
                // GUID takes one length byte, limited only by the byte range, as INTN is.
                case ColumnDataType.GUID:
                    {
                        ByteBuffer guidBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, GuidTypeSize);
                        buffers.Add(guidBuffer);
                        int guidTypeIndex = 0;

                        if (!columnTypeInfo.LengthBytes.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr009", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                        }

                        if (columnTypeInfo.LengthBytes.Value > byte.MaxValue)
                        {
                            throw new DraritixTdsException
                            (owner
                            , executionOptions
                            , "itgenctr010"
                            , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ctr010_msg_par2}"), columnTypeInfo.LengthBytes.Value, byte.MaxValue)
                            , columnName: columnName
                            );
                        }

                        guidTypeIndex = guidBuffer.WriteUInt8(owner, executionOptions, "itgenogn414", (byte)columnTypeInfo.LengthBytes.Value, guidTypeIndex);
                        break;
                    }
                // DATEN adds a length byte only for versions before 7.3A.
                case ColumnDataType.DATEN:
                    {
                        // From 7.3A onward the case stops here, so the column is its type code
                        // alone and no length is required.
                        if (!tdsVersion.Before(TdsVersion.V7_3_A))
                        {
                            break;
                        }

                        ByteBuffer dateNTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, DateNTypeSize);
                        buffers.Add(dateNTypeBuffer);
                        int dateNTypeIndex = 0;

                        if (!columnTypeInfo.LengthBytes.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr013", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                        }

                        // In the pre-7.3A path the length must fit one byte. For example, 3 writes
                        // 0x03 and 300 throws.
                        if (columnTypeInfo.LengthBytes.Value > byte.MaxValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr014", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ctr014_msg_par2}"), columnTypeInfo.LengthBytes.Value, byte.MaxValue), columnName: columnName);
                        }

                        dateNTypeIndex = dateNTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn352", (byte)columnTypeInfo.LengthBytes.Value, dateNTypeIndex);
                        break;
                    }
                // TIMEN exists only from 7.3A and carries just a scale byte, with no length.
                case ColumnDataType.TIMEN:
                    {
                        // Below 7.3A the type is rejected outright, and the message includes
                        // tdsVersion.
                        if (!tdsVersion.AtLeast(TdsVersion.V7_3_A))
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr020", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_ctr020_msg_par1}"), tdsVersion), columnName: columnName);
                        }

                        ByteBuffer timeNTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, TimeNTypeSize);
                        buffers.Add(timeNTypeBuffer);

                        int timeNTypeIndex = 0;

                        // Scale is required, and it is written as the only byte of this buffer.
                        if (!columnTypeInfo.Scale.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr019", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_scale_dot}"), columnName: columnName);
                        }

                        timeNTypeIndex = timeNTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn393", columnTypeInfo.Scale.Value, timeNTypeIndex);

                        break;
                    }
                // DATETIME2N has two layouts: three bytes before 7.3A, and the scale byte alone
                // from 7.3A on.
                case ColumnDataType.DATETIME2N:
                    {
                        if (tdsVersion.Before(TdsVersion.V7_3_A))
                        {
                            ByteBuffer datetime2NTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, Datetime2NTypeSize);
                            buffers.Add(datetime2NTypeBuffer);
                            int datetime2NTypeIndex = 0;

                            // In the older layout, length, precision and scale must all be
                            // present. The first missing one, checked in that order, decides which
                            // error code is raised.
                            if (!columnTypeInfo.LengthBytes.HasValue)
                            {
                                throw new DraritixTdsException(owner, executionOptions, "itgenctr015", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                            }

                            if (!columnTypeInfo.Precision.HasValue)
                            {
                                throw new DraritixTdsException(owner, executionOptions, "itgenctr016", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_precision_dot}"), columnName: columnName);
                            }

                            if (!columnTypeInfo.Scale.HasValue)
                            {
                                throw new DraritixTdsException(owner, executionOptions, "itgenctr017", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_scale_dot}"), columnName: columnName);
                            }

                            // The bytes are written in the fixed order length, precision, scale.
                            // For example, length 8, precision 27 and scale 7 give 0x08 0x1B 0x07.
                            // The byte casts keep only the low eight bits.
                            datetime2NTypeIndex = datetime2NTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn353", (byte)columnTypeInfo.LengthBytes.Value, datetime2NTypeIndex);
                            datetime2NTypeIndex = datetime2NTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn358", (byte)columnTypeInfo.Precision.Value, datetime2NTypeIndex);
                            datetime2NTypeIndex = datetime2NTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn359", (byte)columnTypeInfo.Scale.Value, datetime2NTypeIndex);
                        }
                        else
                        {
                            // From 7.3A the buffer is one byte (Datetime2NTypeSizeWith730), and
                            // LengthBytes and Precision are not read at all.
                            ByteBuffer datetime2NWith730TypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, Datetime2NTypeSizeWith730);
                            buffers.Add(datetime2NWith730TypeBuffer);
                            int datetime2NTypeIndex = 0;

                            if (!columnTypeInfo.Scale.HasValue)
                            {
                                throw new DraritixTdsException(owner, executionOptions, "itgenctr018", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_scale_dot}"), columnName: columnName);
                            }

                            datetime2NTypeIndex = datetime2NWith730TypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn378", (byte)columnTypeInfo.Scale.Value, datetime2NTypeIndex);
                        }

                        break;
                    }
                // DATETIMEOFFSETN mirrors DATETIME2N: length, precision and scale before 7.3A, and
                // only the scale from 7.3A on.
                case ColumnDataType.DATETIMEOFFSETN:
                    {
                        if (tdsVersion.Before(TdsVersion.V7_3_A))
                        {
                            ByteBuffer datetimeOffsetNTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, DatetimeOffsetNTypeSize);
                            buffers.Add(datetimeOffsetNTypeBuffer);
                            int datetimeOffsetNTypeIndex = 0;

                            // All three fields are required in the older layout, in the same order
                            // as for DATETIME2N.
                            if (!columnTypeInfo.LengthBytes.HasValue)
                            {
                                throw new DraritixTdsException(owner, executionOptions, "itgenctr021", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                            }

                            if (!columnTypeInfo.Precision.HasValue)
                            {
                                throw new DraritixTdsException(owner, executionOptions, "itgenctr022", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_precision_dot}"), columnName: columnName);
                            }

                            if (!columnTypeInfo.Scale.HasValue)
                            {
                                throw new DraritixTdsException(owner, executionOptions, "itgenctr023", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_scale_dot}"), columnName: columnName);
                            }

                            datetimeOffsetNTypeIndex = datetimeOffsetNTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn411", (byte)columnTypeInfo.LengthBytes.Value, datetimeOffsetNTypeIndex);
                            datetimeOffsetNTypeIndex = datetimeOffsetNTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn412", (byte)columnTypeInfo.Precision.Value, datetimeOffsetNTypeIndex);
                            datetimeOffsetNTypeIndex = datetimeOffsetNTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn413", (byte)columnTypeInfo.Scale.Value, datetimeOffsetNTypeIndex);
                        }
                        else
                        {
                            // The 7.3A layout is one byte, so only Scale is checked.
                            ByteBuffer datetimeOffsetNWith730TypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, DatetimeOffsetNTypeSizeWith730);
                            buffers.Add(datetimeOffsetNWith730TypeBuffer);
                            int datetimeOffsetNWith730TypeIndex = 0;

                            if (!columnTypeInfo.Scale.HasValue)
                            {
                                throw new DraritixTdsException(owner, executionOptions, "itgenctr024", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_scale_dot}"), columnName: columnName);
                            }

                            datetimeOffsetNWith730TypeIndex = datetimeOffsetNWith730TypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn567", columnTypeInfo.Scale.Value, datetimeOffsetNWith730TypeIndex);
                        }

                        break;
                    }
                // DECIMALN and NUMERICN share one layout of three single bytes: length, precision,
                // scale.
                case ColumnDataType.DECIMALN:
                case ColumnDataType.NUMERICN:
                    {
                        ByteBuffer decimalNTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, DecimalNTypeSize);
                        buffers.Add(decimalNTypeBuffer);
                        int decimalNTypeIndex = 0;

                        // All three must be present. For example, LengthBytes 17, Precision 38 and
                        // Scale 2 give 0x11 0x26 0x02 after the type code.
                        if (!columnTypeInfo.LengthBytes.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr025", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                        }

                        if (!columnTypeInfo.Precision.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr026", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_precision_dot}"), columnName: columnName);
                        }

                        if (!columnTypeInfo.Scale.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr027", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_scale_dot}"), columnName: columnName);
                        }

                        decimalNTypeIndex = decimalNTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn721", (byte)columnTypeInfo.LengthBytes.Value, decimalNTypeIndex);
                        decimalNTypeIndex = decimalNTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn722", columnTypeInfo.Precision.Value, decimalNTypeIndex);
                        decimalNTypeIndex = decimalNTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn723", columnTypeInfo.Scale.Value, decimalNTypeIndex);

                        break;
                    }
                // NVARCHAR and NCHAR take a two-byte little-endian maximum length, then the
                // collation, in a buffer of 2 + CollationSize bytes.
                case ColumnDataType.NVARCHAR:
                case ColumnDataType.NCHAR:
                    {
                        ByteBuffer dataTypeWithCollationBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, NVarcharCharTypeSizeWithHeader);
                        buffers.Add(dataTypeWithCollationBuffer);
                        int dataTypeWithCollationIndex = 0;

                        // An empty LengthBytes is not rejected here. It is written as 65535 (0xFF
                        // 0xFF), while 200 becomes 0xC8 0x00. The length is written before the
                        // collation check, but a missing collation still throws, so nothing is
                        // returned.
                        dataTypeWithCollationIndex = dataTypeWithCollationBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn275", (ushort)columnTypeInfo.LengthBytes.GetValueOrDefault(ushort.MaxValue), dataTypeWithCollationIndex);

                        if (columnTypeInfo.Collation == null)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenrtr063", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_collation_dot}"), columnName: columnName);
                        }

                        // BuildCollation gets the offset just past the length field and returns
                        // the offset after the collation.
                        dataTypeWithCollationIndex = BuildCollation(owner, executionOptions, columnTypeInfo.Collation, tdsVersion, dataTypeWithCollationBuffer, dataTypeWithCollationIndex);
                        break;
                    }
                // TEXT and NTEXT take a four-byte little-endian length followed by the collation,
                // in a buffer of 4 + CollationSize bytes.
                case ColumnDataType.TEXT:
                case ColumnDataType.NTEXT:
                    {
                        ByteBuffer dataTypeWithCollationBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, TextNTextTypeSizeWithHeader);
                        buffers.Add(dataTypeWithCollationBuffer);
                        int dataTypeWithCollationIndex = 0;

                        // Unlike the two-byte length cases, there is no default here: a missing
                        // length throws.
                        if (!columnTypeInfo.LengthBytes.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenrtr128", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                        }

                        // The length is cast to int and written little-endian. For example,
                        // 2147483647 becomes 0xFF 0xFF 0xFF 0x7F.
                        dataTypeWithCollationIndex = dataTypeWithCollationBuffer.WriteInt32LE(owner, executionOptions, "itgenogn992", (int)columnTypeInfo.LengthBytes.Value, dataTypeWithCollationIndex);

                        if (columnTypeInfo.Collation == null)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenrtr132", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_collation_dot}"), columnName: columnName);
                        }

                        dataTypeWithCollationIndex = BuildCollation(owner, executionOptions, columnTypeInfo.Collation, tdsVersion, dataTypeWithCollationBuffer, dataTypeWithCollationIndex);
                        break;
                    }
                // IMAGE and SSVARIANT take only a four-byte little-endian length, with no
                // collation.
                case ColumnDataType.IMAGE:
                case ColumnDataType.SSVARIANT:
                    {
                        ByteBuffer dataTypeWithSchemaBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, ImageSsvariantTypeSizeWithHeader);
                        buffers.Add(dataTypeWithSchemaBuffer);

                        if (!columnTypeInfo.LengthBytes.HasValue)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenrtr136", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                        }

                        // The returned offset is not kept because this length is the only field in
                        // the buffer.
                        dataTypeWithSchemaBuffer.WriteInt32LE(owner, executionOptions, "itgenogn247", (int)columnTypeInfo.LengthBytes.Value, 0);

                        break;
                    }
                // This case and the cases down to INT8 add no buffer, so for these types the
                // result is the type code alone.
                case ColumnDataType.NULL:
                case ColumnDataType.INT1:
                case ColumnDataType.BIT:
                    {
                        break;
                    }
                case ColumnDataType.INT2:
                    {
                        break;
                    }
                case ColumnDataType.INT4:
                    {
                        break;
                    }
                case ColumnDataType.DATETIM4:
                    {
                        break;
                    }
                case ColumnDataType.FLT4:
                    {
                        break;
                    }
                case ColumnDataType.MONEY:
                    {
                        break;
                    }
                case ColumnDataType.DATETIME:
                    {
                        break;
                    }
                case ColumnDataType.FLT8:
                    {
                        break;
                    }
                case ColumnDataType.MONEY4:
                    {
                        break;
                    }
                case ColumnDataType.INT8:
                    {
                        break;
                    }
                // BITN and FLTN take one required length byte. For example, FLTN with length 8
                // writes 0x08.
                case ColumnDataType.BITN:
                case ColumnDataType.FLTN:
                    {
                        // Here presence is checked before the buffer is created, so a missing
                        // length throws before anything is added to the list.
                        if (columnTypeInfo.LengthBytes == null)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenctr028", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_length_dot}"), columnName: columnName);
                        }

                        ByteBuffer floatNTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, FloatNTypeSize);
                        buffers.Add(floatNTypeBuffer);
                        int floatNTypeInfo = 0;

                        floatNTypeInfo = floatNTypeBuffer.WriteUInt8(owner, executionOptions, "itgenogn730", (byte)columnTypeInfo.LengthBytes.Value, floatNTypeInfo);

                        break;
                    }
                // BIGVARBINARY and BIGBINARY take a two-byte little-endian length with no
                // collation. An empty LengthBytes becomes 65535, just as for NVARCHAR.
                case ColumnDataType.BIGVARBINARY:
                case ColumnDataType.BIGBINARY:
                    {
                        ByteBuffer bigBinaryTypeBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, BigBinaryTypeSizeWithHeader);
                        buffers.Add(bigBinaryTypeBuffer);
                        int bigBinaryTypeIndex = 0;

                        bigBinaryTypeIndex = bigBinaryTypeBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn729", (ushort)columnTypeInfo.LengthBytes.GetValueOrDefault(ushort.MaxValue), bigBinaryTypeIndex);
                        break;
                    }
                // BIGVARCHAR and BIGCHAR take the same two-byte length and 65535 default as the
                // binary case, followed by a collation that is required.
                case ColumnDataType.BIGVARCHAR:
                case ColumnDataType.BIGCHAR:
                    {
                        ByteBuffer dataTypeWithCollationBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, BigVarCharTypeSizeWithHeader);
                        buffers.Add(dataTypeWithCollationBuffer);
                        int dataTypeWithCollationIndex = 0;

                        dataTypeWithCollationIndex = dataTypeWithCollationBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn806", (ushort)columnTypeInfo.LengthBytes.GetValueOrDefault(ushort.MaxValue), dataTypeWithCollationIndex);

                        if (columnTypeInfo.Collation == null)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenrtr124", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_collation_dot}"), columnName: columnName);
                        }

                        dataTypeWithCollationIndex = BuildCollation(owner, executionOptions, columnTypeInfo.Collation, tdsVersion, dataTypeWithCollationBuffer, dataTypeWithCollationIndex);
                        break;
                    }
                // XML starts with a one-byte flag, followed by the schema names only when the flag
                // is 1.
                case ColumnDataType.XML:
                    {
                        ColumnTypeXmlInfo xmlInfo = columnTypeInfo.ColumnXmlInfo;
                        // A schema counts as present only when XmlSchemaCollection is set. A
                        // database name or owning schema on its own does not set the flag.
                        bool hasSchema = xmlInfo?.XmlSchemaCollection != null;

                        ByteBuffer xmlHasSchemaBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1);
                        buffers.Add(xmlHasSchemaBuffer);

                        // The flag is written whether or not a schema follows, so the XML info is
                        // always at least one byte.
                        xmlHasSchemaBuffer.WriteUInt8(owner, executionOptions, "itgenogn297", (byte)(hasSchema ? 1 : 0), 0);

                        // Without a schema the flag byte is the whole XML info, and no name fields
                        // follow.
                        if (!hasSchema)
                        {
                            break;
                        }

                        // Null names become empty strings, so they are written as a zero length
                        // prefix with no characters after it.
                        string databasename = xmlInfo?.DatabaseName ?? string.Empty;
                        string owningSchema = xmlInfo?.OwningSchema ?? string.Empty;
                        string xmlSchemaCollection = xmlInfo?.XmlSchemaCollection ?? string.Empty;

                        // Size: a one-byte prefix plus two bytes per UTF-16 character for both the
                        // database name and the owning schema, then a two-byte prefix plus the
                        // collection name. For example, "db", "dbo" and "c" give 1+4+1+6+2+2 = 16
                        // bytes.
                        ByteBuffer xmlSchemaBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1 + (databasename.Length * 2) + 1 + (owningSchema.Length * 2) + 2 + (xmlSchemaCollection.Length * 2));
                        buffers.Add(xmlSchemaBuffer);

                        int xmlSchemaIndex = 0;

                        // The prefixes count characters, not bytes. "db" is prefixed with 2 and
                        // followed by the 4 bytes that Encoding.Unicode (UTF-16 little-endian)
                        // produces.
                        xmlSchemaIndex = xmlSchemaBuffer.WriteUInt8(owner, executionOptions, "itgenogn298", (byte)databasename.Length, xmlSchemaIndex);
                        xmlSchemaIndex = xmlSchemaBuffer.Write(owner, executionOptions, "itgenogn299", Encoding.Unicode.GetBytes(databasename), xmlSchemaIndex);
                        // The owning schema follows the same pattern: a one-byte character count,
                        // then its UTF-16 bytes. For example, "dbo" is prefixed with 3 and takes 6
                        // bytes.
                        xmlSchemaIndex = xmlSchemaBuffer.WriteUInt8(owner, executionOptions, "itgenogn304", (byte)owningSchema.Length, xmlSchemaIndex);
                        xmlSchemaIndex = xmlSchemaBuffer.Write(owner, executionOptions, "itgenogn305", Encoding.Unicode.GetBytes(owningSchema), xmlSchemaIndex);
                        // The collection name is the only one with a two-byte little-endian
                        // character count. It still fits the buffer exactly because GetBytes
                        // yields two bytes per character.
                        xmlSchemaIndex = xmlSchemaBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn306", (ushort)xmlSchemaCollection.Length, xmlSchemaIndex);
                        xmlSchemaIndex = xmlSchemaBuffer.Write(owner, executionOptions, "itgenogn307", Encoding.Unicode.GetBytes(xmlSchemaCollection), xmlSchemaIndex);

                        break;
                    }
                // SYS_NAME writes two two-byte fields and then a collation.
                case ColumnDataType.SYS_NAME:
                    {
                        // Two ushorts of 2 bytes each plus CollationSize give 9 bytes.
                        const int sysNameLength = 4 + CollationSize;
                        ByteBuffer dataTypeWithCollationBuffer = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, sysNameLength);
                        buffers.Add(dataTypeWithCollationBuffer);
                        int dataTypeWithCollationIndex = 0;

                        // The constant 231 is written little-endian right after the SYS_NAME type
                        // code, before the length.
                        dataTypeWithCollationIndex = dataTypeWithCollationBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn313", 231, dataTypeWithCollationIndex);
                        // As with NVARCHAR, an empty LengthBytes is written as 65535, and a
                        // non-empty one is cast to ushort.
                        dataTypeWithCollationIndex = dataTypeWithCollationBuffer.WriteUInt16LE(owner, executionOptions, "itgenogn314", (ushort)columnTypeInfo.LengthBytes.GetValueOrDefault(ushort.MaxValue), dataTypeWithCollationIndex);

                        if (columnTypeInfo.Collation == null)
                        {
                            throw new DraritixTdsException(owner, executionOptions, "itgenrtr064", Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_expected_collation_dot}"), columnName: columnName);
                        }

                        dataTypeWithCollationIndex = BuildCollation(owner, executionOptions, columnTypeInfo.Collation, tdsVersion, dataTypeWithCollationBuffer, dataTypeWithCollationIndex);
                        break;
                    }
                // Any type code without a case above throws a ValidationException keyed by the
                // column name, and the message includes the type.
                default:
                    throw new ValidationException(owner, executionOptions, "itgenrtr127", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_rtr127_par1}"), columnTypeInfo.ColumnDataType), naturalKey: columnName);
            }

            // Merge these buffers and return a copy of the merged buffer. 
            return ByteBuffer.CreateWithPooling(owner, executionOptions, pool, buffers);
        }


        /// <summary>
        /// Only the type code goes into the first buffer of every result.
        /// </summary>
        private const int MaxDataTypeSize = 1; // bytes, including a column type byte
        /// <summary>
        /// Equals ushort.MaxValue, the value that the two-byte length fields fall back to when
        /// LengthBytes is empty.
        /// </summary>
        private const ushort NullLength = 0xffff; // 65535


        // text, ntext
        private const int TextNTextTypeSizeWithHeader = 4 + CollationSize; // bytes.


        // image, sql_variant
        private const int ImageSsvariantTypeSizeWithHeader = 4; // bytes.

        /// <summary>
        /// Single-byte buffers for the length field of BITN/FLTN, GUID, INTN, DATETIMN and MONEYN.
        /// </summary>
        private const int FloatNTypeSize = 1; // bytes.
        private const int GuidTypeSize = 1; // bytes.
        private const int NumericTypeSize = 1; // bytes.
        private const int DatetimeTypeSize = 1; // bytes.
        private const int MoneyTypeSize = 1; // bytes.

        /// <summary>
        /// Length, precision and scale, one byte each, for DECIMALN and NUMERICN.
        /// </summary>
        private const int DecimalNTypeSize = 3; // bytes.

        /// <summary>
        /// Length byte for DATEN, used only before 7.3A.
        /// </summary>
        private const int DateNTypeSize = 1; // bytes.

        /// <summary>
        /// Scale byte for TIMEN.
        /// </summary>
        private const int TimeNTypeSize = 1; // bytes.

        /// <summary>
        /// Length, precision and scale before 7.3A. From 7.3A only the scale byte is written, using
        /// the one-byte size that follows.
        /// </summary>
        private const int Datetime2NTypeSize = 3; // bytes.
        private const int Datetime2NTypeSizeWith730 = 1;

        /// <summary>
        /// The same pair of sizes as DATETIME2N: three bytes before 7.3A, one from 7.3A on.
        /// </summary>
        private const int DatetimeOffsetNTypeSize = 3; // bytes.
        private const int DatetimeOffsetNTypeSizeWith730 = 1;

        /// <summary>
        /// A two-byte length plus the collation, 7 bytes in all.
        /// </summary>
        private const int NVarcharCharTypeSizeWithHeader = 2 + CollationSize; // bytes.

        /// <summary>
        /// The two-byte length only, since binary types have no collation.
        /// </summary>
        private const int BigBinaryTypeSizeWithHeader = 2; // bytes.

        /// <summary>
        /// A two-byte length plus the collation, 7 bytes, as for NVARCHAR.
        /// </summary>
        private const int BigVarCharTypeSizeWithHeader = 2 + CollationSize; // bytes.


        // Size of SQLCOLLATION in TDS.
        // 4 bytes contain the LCID and Comparison flags (first 20 bits are LCID;
        // bits 21-24 comparison flags; bits 25-32 are version)
        // 1 byte contains sort id
        private const int CollationSize = 5;
    }
}
