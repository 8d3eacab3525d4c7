namespace Draritix.Data.Providers.DataCache
{
    using System;

    using Draritix.Basics;

    /// <summary>
    /// Entry for the event log of the data cache (dc_event_log): what happened, when, and on which data container,
    /// table, table partition version, table partition and partition.
    /// </summary>
    public class DcEventLog
    {
        /// <summary>
        /// Constructor for an event.
        /// </summary>
        /// <param name="owner">Registration of ownership.</param>
        /// <param name="executionOptions">Options used when executing the request.</param>
        /// <param name="categoryCode">Code of the event, such as 'itgendch061'.</param>
        /// <param name="txt">Text of the event.</param>
        /// <param name="dcrId">ID of the data container.</param>
        /// <param name="tbeId">ID of the table.</param>
        /// <param name="tpnId">ID of the table partition version.</param>
        /// <param name="tptId">ID of the table partition.</param>
        /// <param name="ptnId">ID of the partition.</param>
        /// <param name="dateStarted">Moment the event started in UTC; now when not given.</param>
        /// <param name="value1">Free field 1.</param>
        /// <param name="value2">Free field 2.</param>
        /// <param name="value3">Free field 3.</param>
        /// <param name="value4">Free field 4.</param>
        /// <param name="value5">Free field 5.</param>
        /// <param name="dcrLabel">Label of the data container.</param>
        /// <param name="tbeLabel">Label of the table.</param>
        /// <param name="tpnLabel">Label of the table partition version.</param>
        /// <param name="tptLabel">Label of the table partition.</param>
        /// <param name="ptnLabel">Label of the partition.</param>
        public DcEventLog(GlobalState owner, ExecutionOptions executionOptions,
            string categoryCode,
            string? txt,
            decimal? dcrId = null,
            decimal? tbeId = null,
            decimal? tpnId = null,
            decimal? tptId = null,
            decimal? ptnId = null,
            DateTime? dateStarted = null,
            string? value1 = null,
            string? value2 = null,
            string? value3 = null,
            string? value4 = null,
            string? value5 = null,
            string? dcrLabel = null,
            string? tbeLabel = null,
            string? tpnLabel = null,
            string? tptLabel = null,
            string? ptnLabel = null)
        {
            CategoryCode = categoryCode;
            Txt = txt;
            DcrId = dcrId;
            TbeId = tbeId;
            TpnId = tpnId;
            TptId = tptId;
            PtnId = ptnId;
            DateStartedUtc = dateStarted ?? DateTime.UtcNow;
            FreeField1 = value1;
            FreeField2 = value2;
            FreeField3 = value3;
            FreeField4 = value4;
            FreeField5 = value5;
            DcrLabel = dcrLabel;
            TbeLabel = tbeLabel;
            TpnLabel = tpnLabel;
            TptLabel = tptLabel;
            PtnLabel = ptnLabel;
        }

        /// <summary>
        /// Unique identification of the event, also across data caches.
        /// </summary>
        public Guid Guid { get; } = Guid.NewGuid();

        /// <summary>
        /// Code of the event.
        /// </summary>
        public string CategoryCode { get; }

        /// <summary>
        /// Text of the event.
        /// </summary>
        public string? Txt { get; }

        /// <summary>
        /// ID of the data container.
        /// </summary>
        public decimal? DcrId { get; set; }

        /// <summary>
        /// ID of the table.
        /// </summary>
        public decimal? TbeId { get; set; }

        /// <summary>
        /// ID of the table partition version.
        /// </summary>
        public decimal? TpnId { get; }

        /// <summary>
        /// ID of the table partition.
        /// </summary>
        public decimal? TptId { get; }

        /// <summary>
        /// ID of the partition.
        /// </summary>
        public decimal? PtnId { get; }

        /// <summary>
        /// Moment the event started in UTC.
        /// </summary>
        public DateTime DateStartedUtc { get; set; }

        /// <summary>
        /// Free field 1.
        /// </summary>
        public string? FreeField1 { get; set; }

        /// <summary>
        /// Free field 2.
        /// </summary>
        public string? FreeField2 { get; set; }

        /// <summary>
        /// Free field 3.
        /// </summary>
        public string? FreeField3 { get; set; }

        /// <summary>
        /// Free field 4.
        /// </summary>
        public string? FreeField4 { get; }

        /// <summary>
        /// Free field 5.
        /// </summary>
        public string? FreeField5 { get; set; }

        /// <summary>
        /// Label of the data container.
        /// </summary>
        public string? DcrLabel { get; }

        /// <summary>
        /// Label of the table.
        /// </summary>
        public string? TbeLabel { get; }

        /// <summary>
        /// Label of the table partition version.
        /// </summary>
        public string? TpnLabel { get; }

        /// <summary>
        /// Label of the table partition.
        /// </summary>
        public string? TptLabel { get; }

        /// <summary>
        /// Label of the partition.
        /// </summary>
        public string? PtnLabel { get; }

        /// <summary>
        /// Pretty printer: code and text.
        /// </summary>
        public override string ToString() => $"{CategoryCode}: {Txt}";
    }
}
