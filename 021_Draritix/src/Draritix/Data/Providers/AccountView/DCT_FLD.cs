/*
 * Holds one field row of the accounting package's dictionary and can describe it in a single
 * readable line. ToString passes the raw type letter, length and decimals to AccountViewDataTypes
 * to get a database type name and up to three size values. It then appends the nullability,
 * activity and virtual flags to that line. Both owner and executionOptions are only forwarded to
 * those helper calls.
 */
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.AccountView
{
    internal class DCT_FLD
    {
        [ObtaRelbaseColumnName]
        public string DBF_NAME { get; set; }
        [ObtaRelbaseColumnName]
        public string FIELD_NAME { get; set; }
        [ObtaRelbaseColumnName]
        public string FIELD_TYPE { get; set; }
        [ObtaRelbaseColumnName]
        public short? FIELD_LEN { get; set; }
        [ObtaRelbaseColumnName]
        public short? FIELD_DEC { get; set; }
        [ObtaRelbaseColumnName]
        public int? FLD_ORDER { get; set; }
        [ObtaRelbaseColumnName]
        public bool? FLD_OPT { get; set; }
        [ObtaRelbaseColumnName]
        public string FLD_DESC { get; set; }
        [ObtaRelbaseColumnName]
        public bool FLD_ACTIVE { get; set; }
        [ObtaRelbaseColumnName]
        public bool FLD_VIRT { get; set; }

        /// <summary>
        /// Builds "DBF_NAME.FIELD_NAME (type...)": the sizes follow the type, then ", optional" or
        /// ", required", ", inactive" and ", virtual" in that order, and a closing parenthesis ends
        /// the string.
        /// </summary>
        public string ToString(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            StringBuilder sb = new StringBuilder(64);
            // Memo fields ("M") drop their stored length, so FIELD_TYPE "M" with FIELD_LEN 10
            // passes a null length to GetDataTypeProperties.
            int? dataTypeLength = (FIELD_TYPE != "M") ? FIELD_LEN : (short?) null;
            int? length = dataTypeLength != null
                ? dataTypeLength
                : (int?)null;
            short? decimals = FIELD_DEC;

            string dataType = AccountViewDataTypes.AccountViewDataTypeToDatabaseDataType(
                owner,
                executionOptions,
                FIELD_TYPE,
                FIELD_NAME,
                DBF_NAME);

            (int?, short?, short?) dataTypeInfo = AccountViewDataTypes.GetDataTypeProperties(
                owner,
                executionOptions,
                FIELD_TYPE,
                length,
                decimals);

            int? length2 = dataTypeInfo.Item1;
            short? length1 = dataTypeInfo.Item2;
            short? decimals1 = dataTypeInfo.Item3;

            sb.Append(DBF_NAME);
            sb.Append(".");
            sb.Append(FIELD_NAME);
            sb.Append(" (");
            sb.Append(dataType);

            // The first size value prints on its own, as "(n)".
            if (length2 != null)
            {
                sb.Append("(");
                sb.Append(length2);
                sb.Append(")");
            }

            // The second size value prints with the decimals when they are non-null, as "(12, 2)".
            // If the first value is also non-null, both groups appear one after the other.
            if (length1 != null)
            {
                sb.Append("(");
                sb.Append(length1);

                if (decimals1 != null)
                {
                    sb.Append(", ");
                    sb.Append(decimals1);
                }

                sb.Append(")");
            }

            // A null FLD_OPT adds neither word, so only an explicit true or false shows up.
            if (FLD_OPT == true)
            {
                sb.Append(", optional");
            }
            else if (FLD_OPT == false)
            {
                sb.Append(", required");
            }

            if (!FLD_ACTIVE)
            {
                sb.Append(", inactive");
            }

            if (FLD_VIRT)
            {
                sb.Append(", virtual");
            }

            sb.Append(")");

            return sb.ToString();
        }
    }
}
