/*
 * Holds one session log entry for a single insert, update or delete as a plain data object. The
 * constructor copies its 18 arguments into settable properties of the same meaning without
 * checking or converting them.
 */
using System;

namespace Draritix.Data
{
    /// <summary>
    /// Session log entry representing a data modification using I/U/D.
    /// </summary>
    public class SessionChangedRow
    {
        #region Constructors and Destructors

        /// <summary>
        /// No argument is validated or null-checked, so every string property may end up null; the
        /// value arguments are named oldTalueText1 and newTalueText1 but are stored in
        /// OldValueText1 and NewValueText1.
        /// </summary>
        public SessionChangedRow(long id, long transactionId, string tableName, string partition,
            DateTime executionDateUtc, double durationMs, bool successful, string uniqueKey1, string uniqueKey2, string uniqueKey3,
            string uniqueKey4, string uniqueKey5, string uniqueKey6, string column1, string oldTalueText1,
            string newTalueText1, string sqlRevert, string errorMessage)
        {
            this.Id = id;
            this.TransactionId = transactionId;
            TableName = tableName;
            this.Partition = partition;
            // The date is stored as given; its DateTime kind is not checked or converted to UTC
            // here.
            this.ExecutionDateUtc = executionDateUtc;
            this.DurationMs = durationMs;
            this.Successful = successful;
            UniqueKey1 = uniqueKey1;
            UniqueKey2 = uniqueKey2;
            UniqueKey3 = uniqueKey3;
            UniqueKey4 = uniqueKey4;
            UniqueKey5 = uniqueKey5;
            UniqueKey6 = uniqueKey6;
            Column1 = column1;
            // oldTalueText1 goes into OldValueText1, and the next line maps newTalueText1 to
            // NewValueText1.
            this.OldValueText1 = oldTalueText1;
            this.NewValueText1 = newTalueText1;
            SqlRevert = sqlRevert;
            ErrorMessage = errorMessage;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Id of the entry.
        /// </summary>
        public long Id
        {
            get;
            set;
        }
        /// <summary>
        /// Paired with OldValueText1 and NewValueText1 through the shared suffix 1.
        /// </summary>
        public string Column1
        {
            get;
            set;
        }

        /// <summary>
        /// Number of milliseconds of the network operation.
        /// </summary>
        public double DurationMs
        {
            get;
            set;
        }

        /// <summary>
        /// Error message, possibly NULL.
        /// </summary>
        public string ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Set only from the constructor argument or by callers.
        /// </summary>
        public DateTime ExecutionDateUtc
        {
            get;
            set;
        }
        public string NewValueText1
        {
            get;
            set;
        }

        /// <summary>
        /// Potentially masked old value in string representation when available.
        /// </summary>
        public string OldValueText1
        {
            get;
            set;
        }

        public string Partition
        {
            get;
            set;
        }
        public string SqlRevert
        {
            get;
            set;
        }

        /// <summary>
        /// Was the operation successful.
        /// </summary>
        public bool Successful
        {
            get;
            set;
        }
        public string TableName
        {
            get;
            set;
        }
        public long TransactionId
        {
            get;
            set;
        }
        /// <summary>
        /// UniqueKey1 to UniqueKey6 are six separate string slots for key values, filled in the
        /// constructor's argument order.
        /// </summary>
        public string UniqueKey1
        {
            get;
            set;
        }
        public string UniqueKey2
        {
            get;
            set;
        }
        public string UniqueKey3
        {
            get;
            set;
        }
        public string UniqueKey4
        {
            get;
            set;
        }
        public string UniqueKey5
        {
            get;
            set;
        }
        public string UniqueKey6
        {
            get;
            set;
        }

        #endregion
    }
}
