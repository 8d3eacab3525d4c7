// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: column descriptions by SQL type and the type name look-ups, beside the project's TdsDataModel tables.
using System;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Microsoft.Data.Tools.TdsLib
{
    public static partial class TdsDataModel
    {
        /// <summary>Length in bytes that marks a MAX type.</summary>
        private const int MaxLength = 0xFFFF;

        /// <summary>
        /// A column of the given type. Numbers, bits and dates that cannot be null get the
        /// fixed-length type, as clients read a column that cannot be null as such.
        /// </summary>
        private static ColumnDataInfo Column(string name, ColumnTypeInfo typeInfo, bool isNullable)
        {
            return new ColumnDataInfo(name ?? string.Empty, 0, typeInfo, null, null, isNullable, false, (ColumnUpdateable)UpdateableUnknown, false, false, false, false, false, false, false, false);
        }

        private static long Clamp(long value, long min, long max) => Math.Max(min, Math.Min(max, value));

        private static ColumnTypeInfo Type(ColumnDataType type, long? length, byte? precision = null, byte? scale = null, Collation collation = null)
            => new ColumnTypeInfo(type, length, collation, precision, scale, null, null);

        #region Character and binary

        /// <summary>nvarchar of the given number of characters; above 4000, or unknown, nvarchar(max).</summary>
        public static ColumnDataInfo NewNVarCharColumn(GlobalState owner, ExecutionOptions executionOptions, string name, int lengthCharacters = UndeterminedNVarCharLength, bool isNullable = true)
            => Column(name, Type(ColumnDataType.NVARCHAR, lengthCharacters > 4000 || lengthCharacters <= 0 ? MaxLength : lengthCharacters * 2, collation: Collation.Default), isNullable);

        public static ColumnDataInfo NewNVarCharColumn(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, long? lengthCharacters, bool isNullable)
        {
            // Before TDS 7.2 there is no nvarchar(max); the longest nvarchar is used instead.
            var max = tdsVersion.AtLeast(TdsVersion.V7_2) ? MaxLength : 8000;
            var length = lengthCharacters == null || lengthCharacters > 4000 || lengthCharacters <= 0 ? max : lengthCharacters.Value * 2;
            return Column(name, Type(ColumnDataType.NVARCHAR, length, collation: Collation.Default), isNullable);
        }

        public static ColumnDataInfo NewNCharColumn(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, int lengthCharacters, bool isNullable)
            => Column(name, Type(ColumnDataType.NCHAR, Clamp(lengthCharacters, 1, 4000) * 2, collation: Collation.Default), isNullable);

        /// <summary>char of the given length, e.g. the two-letter object type of sys.objects.</summary>
        public static ColumnDataInfo NewC2Column(GlobalState owner, ExecutionOptions executionOptions, string name, int length, bool isNullable = true)
            => Column(name, Type(ColumnDataType.BIGCHAR, Clamp(length, 1, 8000), collation: Collation.Default), isNullable);

        public static ColumnDataInfo NewNTextColumn(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, Type(ColumnDataType.NTEXT, int.MaxValue - 1, collation: Collation.Default), isNullable);

        /// <summary>varbinary of the given number of bytes; above 8000, or unknown, varbinary(max).</summary>
        public static ColumnDataInfo NewBigVarBinaryColumn(GlobalState owner, ExecutionOptions executionOptions, string name, int length, bool isNullable = true)
            => Column(name, Type(ColumnDataType.BIGVARBINARY, length > 8000 || length <= 0 ? MaxLength : length), isNullable);

        public static ColumnDataInfo NewBigVarBinaryColumn(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, long? length, bool isNullable)
        {
            var max = tdsVersion.AtLeast(TdsVersion.V7_2) ? MaxLength : 8000;
            return Column(name, Type(ColumnDataType.BIGVARBINARY, length == null || length > 8000 || length <= 0 ? max : length.Value), isNullable);
        }

        #endregion

        #region Numbers

        public static ColumnDataInfo NewBitColumn(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, isNullable ? Type(ColumnDataType.BITN, 1) : Type(ColumnDataType.BIT, 1), isNullable);

        public static ColumnDataInfo NewBitColumn(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, bool isNullable)
            => NewBitColumn(owner, executionOptions, name, isNullable);

        public static ColumnDataInfo NewInt1Column(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, isNullable ? Type(ColumnDataType.INTN, 1) : Type(ColumnDataType.INT1, 1), isNullable);

        public static ColumnDataInfo NewInt2Column(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, isNullable ? Type(ColumnDataType.INTN, 2) : Type(ColumnDataType.INT2, 2), isNullable);

        public static ColumnDataInfo NewInt2Column(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, bool isNullable)
            => NewInt2Column(owner, executionOptions, name, isNullable);

        public static ColumnDataInfo NewInt4Column(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, isNullable ? Type(ColumnDataType.INTN, 4) : Type(ColumnDataType.INT4, 4), isNullable);

        public static ColumnDataInfo NewInt4Column(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, bool isNullable)
            => NewInt4Column(owner, executionOptions, name, isNullable);

        public static ColumnDataInfo NewInt8Column(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, isNullable ? Type(ColumnDataType.INTN, 8) : Type(ColumnDataType.INT8, 8), isNullable);

        public static ColumnDataInfo NewInt8Column(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, bool isNullable)
            => NewInt8Column(owner, executionOptions, name, isNullable);

        /// <summary>bigint; precision and scale are those reported by the catalogue and do not change the type.</summary>
        public static ColumnDataInfo NewBigIntColumn(GlobalState owner, ExecutionOptions executionOptions, string name, int precision, int scale, bool isNullable = true)
            => NewInt8Column(owner, executionOptions, name, isNullable);

        public static ColumnDataInfo NewFlt4Column(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, bool isNullable)
            => Column(name, isNullable ? Type(ColumnDataType.FLTN, 4) : Type(ColumnDataType.FLT4, 4), isNullable);

        public static ColumnDataInfo NewFlt8Column(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, bool isNullable)
            => Column(name, isNullable ? Type(ColumnDataType.FLTN, 8) : Type(ColumnDataType.FLT8, 8), isNullable);

        public static ColumnDataInfo NewMoney4Column(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, isNullable ? Type(ColumnDataType.MONEYN, 4) : Type(ColumnDataType.MONEY4, 4), isNullable);

        /// <summary>decimal(precision, scale); the byte length follows from the precision.</summary>
        public static ColumnDataInfo NewDecimalColumn(GlobalState owner, ExecutionOptions executionOptions, string name, int precision, int scale, bool isNullable = true)
        {
            var p = (byte)Clamp(precision, 1, 38);
            var s = (byte)Clamp(scale, 0, p);
            var length = p <= 9 ? 5 : p <= 19 ? 9 : p <= 28 ? 13 : 17;
            return Column(name, Type(ColumnDataType.DECIMALN, length, p, s), isNullable);
        }

        public static ColumnDataInfo NewDecimalColumn(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, long precision, long scale, bool isNullable)
            => NewDecimalColumn(owner, executionOptions, name, (int)Clamp(precision, 1, 38), (int)Clamp(scale, 0, 38), isNullable);

        /// <summary>A column of nulls only, typed int as a server types SELECT NULL.</summary>
        public static ColumnDataInfo NewNullColumn(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name)
            => Column(name, Type(ColumnDataType.INTN, 4), true);

        #endregion

        #region Dates, times and identifiers

        public static ColumnDataInfo NewDateTimeColumn(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, isNullable ? Type(ColumnDataType.DATETIMN, 8) : Type(ColumnDataType.DATETIME, 8), isNullable);

        public static ColumnDataInfo NewSmallDateTimeColumn(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, isNullable ? Type(ColumnDataType.DATETIMN, 4) : Type(ColumnDataType.DATETIM4, 4), isNullable);

        public static ColumnDataInfo NewDateNColumn(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, Type(ColumnDataType.DATEN, 3), isNullable);

        /// <summary>Bytes of a time part: 3 up to scale 2, 4 up to scale 4, else 5.</summary>
        private static int TimeLength(int scale) => scale <= 2 ? 3 : scale <= 4 ? 4 : 5;

        public static ColumnDataInfo NewTimeColumn(GlobalState owner, ExecutionOptions executionOptions, string name, int scale, bool isNullable = true)
        {
            var s = (byte)Clamp(scale, 0, 7);
            return Column(name, Type(ColumnDataType.TIMEN, TimeLength(s), (byte)(s == 0 ? 8 : 9 + s), s), isNullable);
        }

        public static ColumnDataInfo NewDateTime2Column(GlobalState owner, ExecutionOptions executionOptions, string name, int scale, bool isNullable = true)
        {
            var s = (byte)Clamp(scale, 0, 7);
            return Column(name, Type(ColumnDataType.DATETIME2N, TimeLength(s) + 3, (byte)(s == 0 ? 19 : 20 + s), s), isNullable);
        }

        public static ColumnDataInfo NewDateTime2Column(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, int scale, bool isNullable)
            => NewDateTime2Column(owner, executionOptions, name, scale, isNullable);

        public static ColumnDataInfo NewDateTimeOffsetColumn(GlobalState owner, ExecutionOptions executionOptions, string name, int scale, bool isNullable = true)
        {
            var s = (byte)Clamp(scale, 0, 7);
            return Column(name, Type(ColumnDataType.DATETIMEOFFSETN, TimeLength(s) + 5, (byte)(s == 0 ? 26 : 27 + s), s), isNullable);
        }

        public static ColumnDataInfo NewDateTimeOffsetColumn(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, int scale, bool isNullable)
            => NewDateTimeOffsetColumn(owner, executionOptions, name, scale, isNullable);

        public static ColumnDataInfo NewGuidColumn(GlobalState owner, ExecutionOptions executionOptions, string name, bool isNullable = true)
            => Column(name, Type(ColumnDataType.GUID, 16), isNullable);

        public static ColumnDataInfo NewGuidColumn(GlobalState owner, ExecutionOptions executionOptions, TdsVersion tdsVersion, string name, bool isNullable)
            => NewGuidColumn(owner, executionOptions, name, isNullable);

        #endregion

        #region Type names

        /// <summary>The SQL Server name of a wire type, e.g. "nvarchar"; null when it has none.</summary>
        public static string MapDataTypeToSystemName(GlobalState owner, ExecutionOptions executionOptions, ColumnDataType columnDataType)
        {
            return sqlTypeNames.TryGetValue(columnDataType, out var name) ? name : null;
        }

        /// <summary>As the other overload, with the byte length choosing among the types of one nullable wire type.</summary>
        public static string MapDataTypeToSystemName(GlobalState owner, ExecutionOptions executionOptions, ColumnTypeInfo typeInfo)
        {
            switch (typeInfo.ColumnDataType, typeInfo.LengthBytes)
            {
                case (ColumnDataType.INTN, 1): return SqlServerDataTypes.tinyint;
                case (ColumnDataType.INTN, 2): return SqlServerDataTypes.smallint;
                case (ColumnDataType.INTN, 4): return SqlServerDataTypes.IntName;
                case (ColumnDataType.INTN, 8): return SqlServerDataTypes.bigint;
                case (ColumnDataType.FLTN, 4): return SqlServerDataTypes.real;
                case (ColumnDataType.FLTN, 8): return SqlServerDataTypes._float;
                case (ColumnDataType.MONEYN, 4): return SqlServerDataTypes.smallmoney;
                case (ColumnDataType.MONEYN, 8): return SqlServerDataTypes.money;
                case (ColumnDataType.DATETIMN, 4): return SqlServerDataTypes.smalldatetime;
                case (ColumnDataType.DATETIMN, 8): return SqlServerDataTypes.datetime;
                default: return MapDataTypeToSystemName(owner, executionOptions, typeInfo.ColumnDataType);
            }
        }

        /// <summary>
        /// The lower-case .NET type name of a SQL type name, e.g. "nvarchar(100)" gives "string".
        /// Sizes in parentheses are ignored.
        /// </summary>
        public static string MapSystemDataTypeNameToDotnetDataTypeName(GlobalState owner, ExecutionOptions executionOptions, string sqlTypeName)
        {
            var name = (sqlTypeName ?? string.Empty).Trim();
            var parenthesis = name.IndexOf('(');
            if (parenthesis >= 0)
            {
                name = name.Substring(0, parenthesis).Trim();
            }

            name = name.ToLowerInvariant();
            if (name == "sysname")
            {
                name = SqlServerDataTypes.nvarchar;
            }

            if (!clrTypeNamesBySqlTypeName.TryGetValue(name, out var result))
            {
                throw new DraritixTdsException(owner, executionOptions, "itgentds330", $"SQL type '{sqlTypeName}' has no .NET type.");
            }

            return result;
        }

        #endregion
    }
}
