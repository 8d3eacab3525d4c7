/*
 * Holds the outcome of a privilege check for one function code: whether viewing and editing are
 * allowed, the reason, and a message code. GetText turns the reason into a text from the current
 * translations. Reasons that concern a specific function insert FunctionCode into a one-parameter
 * format, while the other reasons return fixed text. Each value is set once in the constructor and
 * exposed read-only.
 */
using System;

using Draritix.Basics;
using DataContext = Draritix.Producer.Data.DataContext;
using Translations = Draritix.Producer.Data.Translations;

namespace Draritix.Producer;

/// <summary>
/// An explanation of the authorization of a function code.
/// </summary>
public sealed class FunctionPrivilegeExplanation
{
    private readonly String _functionCode;
    private readonly Boolean _allowView;
    private readonly Boolean _allowEdit;
    private readonly FunctionPrivilegeReason _reason;
    private readonly String _messageCode;

    public FunctionPrivilegeExplanation(
        String functionCode
    ,   Boolean allowView
    ,   Boolean allowEdit
    ,   FunctionPrivilegeReason reason
    ,   String messageCode)
    {
        _functionCode = functionCode;
        _allowView = allowView;
        _allowEdit = allowEdit;
        _reason = reason;
        _messageCode = messageCode;
    }

    public String FunctionCode => _functionCode;
    public Boolean AllowView => _allowView;
    public Boolean AllowEdit => _allowEdit;
    public FunctionPrivilegeReason Reason => _reason;
    public String MessageCode => _messageCode;

    public String GetText(GlobalState owner, ExecutionOptions executionOptions)
    {
        Translations translations = DataContext.Current.Translations;

        // The text depends only on Reason and FunctionCode; AllowView, AllowEdit and MessageCode
        // do not affect it.
        switch (Reason)
        {
            case FunctionPrivilegeReason.NoFunctionCode:
                return translations.fenladex_ftn_why_no_function;
            case FunctionPrivilegeReason.RightsNotLoaded:
                return translations.fenladex_ftn_why_not_loaded;
            case FunctionPrivilegeReason.LicensedBeforeLogOn:
                // FormatSafe fills the single placeholder of the translated text with
                // FunctionCode.
                return StringifyFormat.FormatSafe(translations.fenladex_ftn_why_pre_logon_par1, FunctionCode);
            case FunctionPrivilegeReason.NotLicensedBeforeLogOn:
                return StringifyFormat.FormatSafe(translations.fenladex_ftn_why_pre_logon_no_par1, FunctionCode);
            case FunctionPrivilegeReason.NotLicensed:
                return StringifyFormat.FormatSafe(translations.fenladex_ftn_why_not_licensed_par1, FunctionCode);
            case FunctionPrivilegeReason.SystemUser:
                return translations.fenladex_ftn_why_system_user;
            case FunctionPrivilegeReason.NotGranted:
                return StringifyFormat.FormatSafe(translations.fenladex_ftn_why_not_granted_par1, FunctionCode);
            case FunctionPrivilegeReason.GrantedReadOnly:
                return StringifyFormat.FormatSafe(translations.fenladex_ftn_why_read_only_par1, FunctionCode);
            case FunctionPrivilegeReason.GrantedForChangesLicensedReadOnly:
                return StringifyFormat.FormatSafe(translations.fenladex_ftn_why_edit_unlicensed_par1, FunctionCode);
            // Any Reason value not listed above, including any added to the enumeration later,
            // gets the edit-granted text.
            default:
                return StringifyFormat.FormatSafe(translations.fenladex_ftn_why_edit_granted_par1, FunctionCode);
        }
    }
}
