using System.Globalization;

namespace Draritix.Data.DataModel;

/// <summary>
///     One row of the change register, as <c>dataModelStatus()</c> returns it: the moment it started, what kind of row it is and how it ended.
/// </summary>
public sealed class DataModelRegisterRow
{
    #region fields

    private readonly string _dateStartedUtc;
    private readonly string _kind;
    private readonly string _changeCode;
    /// <summary>
    /// These are doubles because the driver values are read as double; they are shown without
    /// decimals in the text properties.
    /// </summary>
    private readonly double? _statements;
    private readonly double? _rowsChanged;
    private readonly double? _durationMs;
    private readonly string _environmentType;
    private readonly string _machineName;
    private readonly string _executedBy;
    private readonly string _message;
    private readonly string _outcome;

    #endregion

    /// <param name="dateStartedUtc">When it started, in UTC, as the register records it.</param>
    public DataModelRegisterRow(
        string dateStartedUtc,
        string kind,
        string changeCode,
        double? statements,
        double? rowsChanged,
        double? durationMs,
        string environmentType,
        string machineName,
        string executedBy,
        string message,
        string outcome)
    {
        // The date is kept as the text the register gives; it is converted only for display, in
        // DateStartedLocal.
        _dateStartedUtc   = dateStartedUtc;
        _kind             = kind;
        _changeCode       = changeCode;
        _statements       = statements;
        _rowsChanged      = rowsChanged;
        _durationMs       = durationMs;
        _environmentType  = environmentType;
        _machineName      = machineName;
        _executedBy       = executedBy;
        _message          = message;
        _outcome          = outcome;
    }

    /// <summary>
    ///     When it started, in UTC, as the register records it.
    /// </summary>
    public string DateStartedUtc => _dateStartedUtc;

    /// <summary>
    ///     When it started, in the local time of the computer the dialog is running on.
    /// </summary>
    public string DateStartedLocal => DataModelScreen.LocalTime(DateStartedUtc);

    /// <summary>
    ///     What kind of row it is, as the register records it.
    /// </summary>
    public string Kind => _kind;

    public string ChangeCode => _changeCode;

    public double? Statements => _statements;

    public double? RowsChanged => _rowsChanged;

    public double? DurationMs => _durationMs;

    public string EnvironmentType => _environmentType;

    public string MachineName => _machineName;

    public string ExecutedBy => _executedBy;

    public string Message => _message;

    public string Outcome => _outcome;

    /// <summary>
    ///     The number of Statements, with the thousands separators of the current culture; empty when there is none.
    /// </summary>
    public string StatementsText => Statements.HasValue ? Statements.Value.ToString("N0", CultureInfo.CurrentCulture) : string.Empty;

    /// <summary>
    ///     The number of rows changed, with the thousands separators of the current culture; empty when there is none.
    /// </summary>
    public string RowsChangedText => RowsChanged.HasValue ? RowsChanged.Value.ToString("N0", CultureInfo.CurrentCulture) : string.Empty;

    /// <summary>
    ///     How long it took, as text.
    /// </summary>
    public string DurationText => DataModelScreen.Duration(DurationMs);
}
