using System;
using System.Linq;
using System.Text;

namespace Discretion2
{
    /// <summary>
    /// Class holding a remote administration with its division statistics.
    /// </summary>
    class CustomerAdministration
    {
        /// <summary>
        /// Remote identification.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Code.
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Count of divisions.
        /// </summary>
        public int DivisionCount { get; set; }
        /// <summary>
        /// Count of inactive divisions.
        /// </summary>
        public int InactiveCount { get; set; }
        /// <summary>
        /// Total count.
        /// </summary>
        public int TotalCount { get; set; }
        /// <summary>
        /// Count of active divisions.
        /// </summary>
        public int ActiveCount { get; set; }
        /// <summary>
        /// Count of archived divisions.
        /// </summary>
        public int ArchivedCount { get; set; }
        /// <summary>
        /// Number of the first division.
        /// </summary>
        public int FirstDivisionNumber { get; set; }
        /// <summary>
        /// Name of the first division.
        /// </summary>
        public string FirstDivisionName { get; set; }
        /// <summary>
        /// First active division.
        /// </summary>
        public int? FirstActive { get; set; }
        /// <summary>
        /// First inactive division.
        /// </summary>
        public int? FirstInactive { get; set; }
        /// <summary>
        /// First archived division.
        /// </summary>
        public int? FirstArchived { get; set; }


        /// <summary>
        /// Details.
        /// </summary>
        public string Summary
        {
            get
            {
                // Starting capacity only. The builder grows past 256 characters when the name,
                // code or division name is long.
                StringBuilder result = new StringBuilder(256);

                result.Append(Name);
                result.Append(" - ");
                result.Append(Code);
                result.Append(" (ID ");
                // A Guid appends in its default hyphenated form.
                result.Append(Id);
                result.Append(", #divisions: ");
                // N0 follows the current culture, so 12345 prints as "12,345" under en-US and with
                // other group separators elsewhere.
                result.AppendFormat("{0:N0}", DivisionCount);
                result.Append(" with first ");
                result.AppendFormat("{0:N0}", FirstDivisionNumber);
                result.Append(": ");
                result.Append(FirstDivisionName);
                result.Append(", #active: ");
                result.AppendFormat("{0:N0}", ActiveCount);
                result.Append(" with first ");
                // FirstActive is nullable. A null value formats as an empty string, which leaves
                // "with first " with nothing after it.
                result.AppendFormat("{0:N0}", FirstActive);
                // The inactive and archived parts appear only for non-zero counts. The active part
                // is always written, even when its count is zero.
                if (InactiveCount != 0)
                {
                    result.Append(", #inactive: ");
                    result.AppendFormat("{0:N0}", InactiveCount);
                    result.Append(" with first ");
                    result.AppendFormat("{0:N0}", FirstInactive);
                }

                if (ArchivedCount != 0)
                {
                    result.Append(", #archived: ");
                    result.AppendFormat("{0:N0}", ArchivedCount);
                    result.Append(" with first ");
                    result.AppendFormat("{0:N0}", FirstArchived);
                }

                result.Append(")");
                return result.ToString();
            }
        }
    }
}
