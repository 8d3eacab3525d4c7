/*
 * Holds one field row of a table definition and renders it as a one-line description. ToString
 * passes the field type, length, decimals and names to AccountViewDataTypes to get a database type
 * name plus its size, precision and scale. It then writes table, field, type and flags into one
 * string.
 */
using System.Text;

using Draritix.Basics;

#nullable enable

namespace Draritix.Data.Providers.AccountView
{
    /// <summary>
    /// Table Editor
    /// Field (column) definitions of File (table)
    /// </summary>
    internal class DCT_FLD
    {
        [ObtaRelbaseColumnNameAttribute]
        public string? DBF_NAME { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? FIELD_NAME { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? FIELD_TYPE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public short? FIELD_LEN { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public short? FIELD_DEC { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public int? FLD_ORDER { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool? FLD_OPT { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? FLD_DESC { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool FLD_ACTIVE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool FLD_VIRT { get; set; }

        /// <summary>
        /// Example: DBF_NAME "T" and FIELD_NAME "F", with a mapped type "numeric" of no size,
        /// precision 12 and scale 2, FLD_OPT false, active and not virtual. That row gives "T.F
        /// (numeric(12, 2), required)".
        /// </summary>
        public string ToString(GlobalState owner, ExecutionOptions executionOptions)
        {
            StringBuilder buffer = new StringBuilder(64);

            // Type "M" drops the length, so FIELD_LEN 10 with type "M" passes a null size, while
            // type "C" with FIELD_LEN 30 passes 30. The short? widens to int? implicitly.
            int? size = FIELD_TYPE != "M" ? FIELD_LEN : null;
            short? precision = FIELD_DEC;

            string postgresDataType = AccountViewDataTypes.AccountViewDataTypeToDatabaseDataType(owner, executionOptions, this.FIELD_TYPE, this.FIELD_NAME, this.DBF_NAME);
            var (dataTypeSize, dataTypePrecision, dataTypeScale) = AccountViewDataTypes.GetDataTypeProperties(owner, executionOptions, this.FIELD_TYPE, size, precision);

            buffer.Append(this.DBF_NAME);
            buffer.Append(".");
            buffer.Append(this.FIELD_NAME);
            buffer.Append(" (");
            buffer.Append(postgresDataType);

            if (dataTypeSize != null)
            {
                buffer.Append("(");
                buffer.Append(dataTypeSize);
                buffer.Append(")");
            }

            // If both size and precision come back non-null, both groups are written one after the
            // other, as in "(10)(12, 2)". A scale is printed only inside a precision group.
            if (dataTypePrecision != null)
            {
                buffer.Append("(");
                buffer.Append(dataTypePrecision);

                if (dataTypeScale != null)
                {
                    buffer.Append(", ");
                    buffer.Append(dataTypeScale);
                }

                buffer.Append(")");
            }

            // FLD_OPT is tri-state, and null writes neither optional nor required.
            if (this.FLD_OPT == true)
            {
                buffer.Append(", optional");
            }
            else if (this.FLD_OPT == false)
            {
                buffer.Append(", required");
            }

            if (FLD_ACTIVE == false)
            {
                buffer.Append(", inactive");
            }

            if (FLD_VIRT == true)
            {
                buffer.Append(", virtual");
            }

            buffer.Append(")");

            return buffer.ToString();
        }
    }
}
