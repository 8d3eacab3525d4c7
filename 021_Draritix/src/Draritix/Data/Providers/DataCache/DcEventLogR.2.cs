using System;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Logging entry (an instance of a logging category).
/// </summary>
public class DcEventLogR
{
    /// <summary>
    /// ID of the logging entry, use 'dcel-' as prefix to generate it.
    /// </summary>
    public decimal? ElgId { get; set; }

    public string ElgArchiveTable { get; set; }

    /// <summary>
    /// Core text of the logging entry.
    /// </summary>
    public string ElgTxt { get; set; }

    /// <summary>
    /// Mandatory category code. Preferably of form '&gt;catCode&gt;.&gt;subCatCode&gt;.&gt;xxxx&gt;ddd&lt;', adapt form to component/part
    /// of system.
    ///
    /// Standard prefixes: bal/dcc/dcq/nfo/rfn.
    /// </summary>
    public string ElgCategoryCode { get; set; }

    /// <summary>
    /// Program raising this log entry
    /// </summary>
    public string ElgRaisedInProgram { get; set; }

    /// <summary>
    /// User initiating the program.
    /// </summary>
    public string ElgRaisedByUser { get; set; }

    public string ElgRaisedInModule { get; set; }

    public decimal? ElgNumber { get; set; }

    /// <summary>
    /// Filler field to cater for difne field processing
    /// </summary>
    public string ElgFreeField1 { get; set; }

    /// <summary>
    /// Filler field to cater for difne field processing
    /// </summary>
    public string ElgFreeField2 { get; set; }

    /// <summary>
    /// Filler field to cater for difne field processing
    /// </summary>
    public string ElgFreeField3 { get; set; }

    /// <summary>
    /// Filler field to cater for difne field processing
    /// </summary>
    public string ElgFreeField4 { get; set; }

    /// <summary>
    /// Filler field to cater for difne field processing
    /// </summary>
    public string ElgFreeField5 { get; set; }

    public string ElgRaisedInMachine { get; set; }

    public string ElgRaisedInOsUser { get; set; }

    public string ElgRaisedInTerminal { get; set; }

    public decimal? ElgRaisedInPid { get; set; }

    public string ElgRaisedInAction { get; set; }

    public string ElgRaisedInClientInfo { get; set; }

    public decimal? ElgRaisedInSid { get; set; }

    public string ElgRaisedInService { get; set; }

    public string ElgRaisedInInstance { get; set; }

    /// <summary>
    /// Like every char flag in this class, this is '\0' when never assigned: it is not null, and it
    /// matches no letter code.
    /// </summary>
    public char ElgHighestSeverityFlag { get; set; }

    public string ElgHighestSeverityText { get; set; }

    public char ElgState { get; set; }

    public string ElgStateReason { get; set; }

    public string ElgFlashbackScnPeriodTime { get; set; }

    public decimal? ElgRaisedInSerialNumber { get; set; }

    public char ElgArchivedFlag { get; set; }

    public DateTime? ElgDateStarted { get; set; }

    public DateTime? ElgDateSpecified { get; set; }

    public DateTime? ElgDateLogged { get; set; }

    public DateTime? ElgSeverityDateHighest { get; set; }

    public DateTime? ElgSeverityDateLastSpecified { get; set; }

    public DateTime? ElgSeverityDateLastLogged { get; set; }

    public DateTime? ElgDateEnded { get; set; }

    public DateTime? ElgDateArchived { get; set; }

    public DateTime? ElgDateAtWhichIsDroppable { get; set; }

    public DateTime? ElgDateAtWhichMetadataIsDroppable { get; set; }

    public char ElgTimingFlag { get; set; }

    public decimal? ElgNoEventsSpecified { get; set; }

    public decimal? ElgNoEventsLogged { get; set; }

    public string ElgTimingDetails { get; set; }

    public string ElgCreatedAt { get; set; }

    public string ElgCreatedBy { get; set; }

    public DateTime? ElgDateCreated { get; set; }

    public string ElgModifiedAt { get; set; }

    public string ElgModifiedBy { get; set; }

    public string ElgModifiedOn { get; set; }

    public DateTime? ElgDateModified { get; set; }

    /// <summary>
    /// ID of the data container.
    /// </summary>
    public string DcrId { get; set; }

    /// <summary>
    /// ID of the partition.
    /// </summary>
    public string PtnId { get; set; }

    /// <summary>
    /// ID of the table.
    /// </summary>
    public string TbeId { get; set; }

    /// <summary>
    /// ID of the table partition.
    /// </summary>
    public string TpnId { get; set; }

    /// <summary>
    /// ID of the table partition version.
    /// </summary>
    public string TpvId { get; set; }

    /// <summary>
    /// Summary for logging. Null members interpolate as empty text, so an entry with nothing set
    /// still formats, as " category :  (-------)".
    /// </summary>
    public override string ToString()
    {
        // The text leaves out PtnId and TpvId. The five free fields follow the table partition ID
        // in order, joined by '-'. ElgDateStarted is formatted with the current culture.
        return $"{ElgDateStarted} category {ElgCategoryCode}: {ElgTxt} ({DcrId}-{TbeId}-{TpnId}-{ElgFreeField1}-{ElgFreeField2}-{ElgFreeField3}-{ElgFreeField4}-{ElgFreeField5})";
    }
}
