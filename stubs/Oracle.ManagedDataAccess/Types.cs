// Stand-in for the Oracle driver's decimal (Oracle.ManagedDataAccess.Types.OracleDecimal): a number or null, over
// System.Decimal (the driver's own holds 38 digits; this one what System.Decimal holds).
using System;

namespace Oracle.ManagedDataAccess.Types
{
    public struct OracleDecimal
    {
        public static readonly OracleDecimal Zero = new OracleDecimal(0m);

        public static readonly OracleDecimal Null = default;

        private readonly decimal? value;

        public OracleDecimal(decimal value)
        {
            this.value = value;
        }

        public bool IsNull => value == null;

        /// <summary>
        /// Throws InvalidOperationException on null, where Oracle's driver throws
        /// OracleNullValueException.
        /// </summary>
        public decimal Value => value ?? throw new InvalidOperationException("The OracleDecimal is null.");

        public static OracleDecimal Abs(OracleDecimal number) => number.IsNull ? Null : new OracleDecimal(Math.Abs(number.Value));

        public static OracleDecimal Round(OracleDecimal number, int decimalPlaces)
            => number.IsNull ? Null : new OracleDecimal(Math.Round(number.Value, Math.Max(0, Math.Min(28, decimalPlaces)), MidpointRounding.AwayFromZero));

        public static OracleDecimal Log(OracleDecimal number, int logBase) => number.IsNull ? Null : new OracleDecimal((decimal)Math.Log((double)number.Value, logBase));

        /// <summary>
        /// These give bool, false when either side is null, where Oracle's operators give an
        /// OracleBoolean that is null.
        /// </summary>
        public static bool operator ==(OracleDecimal left, OracleDecimal right) => !left.IsNull && !right.IsNull && left.Value == right.Value;

        public static bool operator !=(OracleDecimal left, OracleDecimal right) => !(left == right);

        public static bool operator <=(OracleDecimal left, OracleDecimal right) => !left.IsNull && !right.IsNull && left.Value <= right.Value;

        public static bool operator >=(OracleDecimal left, OracleDecimal right) => !left.IsNull && !right.IsNull && left.Value >= right.Value;

        public override bool Equals(object obj) => obj is OracleDecimal other && this == other;

        public override int GetHashCode() => value.GetHashCode();
    }
}
