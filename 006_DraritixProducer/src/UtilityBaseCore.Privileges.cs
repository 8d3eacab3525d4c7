using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Exception = System.Exception;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Contains common utility code.
/// </summary>
public abstract partial class UtilityBaseCore
{
    /// <summary>
    /// Sets all privileges for the default response object.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    public virtual void SetUserPrivileges(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (bke)
        {
            try
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , "Retrieve user privileges."
                    , "itgenube195"
                    , LoggingLevel.Debug
                );

                DatabaseColumnList columns =
                    new DatabaseColumnList
                    {
                        FenladexMyFunctionsRFields.Current.id
                        , FenladexMyFunctionsRFields.Current.ftn_code
                        , FenladexMyFunctionsRFields.Current.rfn_changes_allowed_flag
                        , FenladexMyFunctionsRFields.Current.ftn_icon_url
                        , FenladexMyFunctionsRFields.Current.ftn_description
                        , FenladexMyFunctionsRFields.Current.ftn_description_i18n
                    };

                QueryObject query =
                    new QueryObject(null, null, columns, true);

                FenladexMyFunctionsRCollection functions =
                    DataContext.Current
                               .FenladexMyFunctionsRFactory
                               .FetchMulti(owner, executionOptions, query, false, 0, true);

                int functionCount = functions.Count;

                if (functionCount == 0)
                {
                    throw new DraritixSystemException(
                        owner
                        , executionOptions
                        , "itgenube353"
                        , "No functions defined."
                    );
                }

                MyFunctionAuthorizations =
                    new Dictionary<string, FenladexMyFunctionsREntity>(functionCount);

                int teller = 0;
                foreach (FenladexMyFunctionsREntity function in functions)
                {
                    if (function?.ftn_code != null)
                    {
                        string functionCode = function.ftn_code;

                        if (teller < 10 || functionCode == "fenladex_connect")
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , $"Register authorized Producer-function '{functionCode}'."
                                , "itgenube196"
                                , LoggingLevel.Debug
                                , parameter1: functionCode
                            );
                        }
                        else if (teller == 10)
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , $"Register authorized Producer-function '{functionCode}'. Rest will not be printed."
                                , "itgenube197"
                                , LoggingLevel.Debug
                                , parameter1: functionCode
                            );
                        }

                        MyFunctionAuthorizations.AddSafe(owner, executionOptions, functionCode, function);
                    }

                    teller++;
                }

                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Registered {teller:N0} authorized Producer-functions."
                    , "itgenube258"
                    , LoggingLevel.Debug
                    , counter: teller
                );
            }
            catch (Exception x)
            {
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , "Loading Draritix Producer privileges failed: " + x.Message
                    , "itgenube259"
                );

                throw;
            }

            // Init these values.
            IsUserPrivilegedDiagnostics(owner, executionOptions);
            IsUserPrivilegedOnlineAssistance(owner, executionOptions);
        }
    }

    /// <summary>
    /// Determines whether a function is licensed to a user or not.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Code to check for any privilege.</param>
    /// <returns>True if the function is licensed, false otherwise.</returns>
    public virtual bool IsFunctionLicensed(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
    {
        return IsFunctionLicensed(owner, executionOptions, functionCode, out _);
    }

    /// <summary>
    /// Determines whether a function is licensed to a user or not.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Code to check for any privilege.</param>
    /// <returns>True if the function is licensed, false otherwise.</returns>
    public virtual bool IsFunctionLicensedForChanges(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
    {
        IsFunctionLicensed(owner, executionOptions, functionCode, out var forChanges);
        return forChanges;
    }

    /// <summary>
    /// Determines whether a function is licensed to a user or not.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Code to check for any privilege.</param>
    /// <param name="allowEdit">IIs it allowed to change the underlying data?</param>
    /// <returns>True if the function is licensed, false otherwise.</returns>
    public virtual bool IsFunctionLicensed(GlobalState owner, ExecutionOptions executionOptions, string functionCode, out bool allowEdit)
    {
        return FunctionLicenseRequirements.GetCurrent(owner, executionOptions).IsLicensed(owner, executionOptions, Application.GetMyApp(owner, executionOptions), functionCode, out allowEdit);
    }

    /// <summary>
    /// Determines whether a function is licensed without authorizations being loaded.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Code to check for any privilege.</param>
    /// <param name="allowEdit">IIs it allowed to change the underlying data?</param>
    /// <returns>True if the function is licensed, false otherwise.</returns>
    public virtual bool IsFunctionLicensedBeforeAuthorizationsLoaded(GlobalState owner, ExecutionOptions executionOptions, string functionCode, out bool allowEdit)
    {
        return FunctionLicenseRequirements.GetCurrent(owner, executionOptions).IsLicensed(owner, executionOptions, ApplicationHelper.GetApplication(owner, executionOptions), functionCode, out allowEdit);
    }

    /// <summary>
    /// Verifies whether the current user is privileged on the given function.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Form code to check.</param>
    /// <param name="needsChangePrivileges">Does the link have change privileges?</param>
    /// <param name="messageCode">Message code to use.</param>
    /// <exception cref="Draritix.Basics.ValidationException">Thrown when not allowed.</exception>
    public void CheckFormFunctionAccess(GlobalState owner, ExecutionOptions executionOptions, string functionCode, bool needsChangePrivileges = false, string messageCode = null)
    {
        if (needsChangePrivileges)
        {
            // Check change privileges.
            if (!IsUserPrivilegedForChanges(owner, executionOptions, functionCode))
            {
                ValidationException vx =
                    new ValidationException(
                        owner
                        , executionOptions
                        , messageCode ?? "itgenube092"
                        , DataContext.Current.Translations.fenladex_no_access_on_form_for_edits
                        , StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_acquire_privs_first_par1, functionCode)
                    );

                vx.Data?.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", functionCode);
                throw vx;
            }
        }
        else
        {
            // Check privileges.
            if (!IsUserPrivileged(owner, executionOptions, functionCode))
            {
                ValidationException vx =
                    new ValidationException(
                        owner
                        , executionOptions
                        , messageCode ?? "itgenube093"
                        , DataContext.Current.Translations.fenladex_no_access_on_form
                        , StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_acquire_privs_first_par1, functionCode)
                    );

                vx.Data?.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", functionCode);
                throw vx;
            }
        }
    }

    /// <summary>
    /// Verifies whether the current user is privileged on the given function.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Function code to check.</param>
    /// <param name="needsChangePrivileges">Does the link have change privileges?</param>
    /// <exception cref="Draritix.Basics.ValidationException">Thrown when not allowed.</exception>
    public void CheckBasicFunctionAccess(GlobalState owner, ExecutionOptions executionOptions, string functionCode, bool needsChangePrivileges = false)
    {
        if (needsChangePrivileges)
        {
            // Check change privileges.
            if (!IsUserPrivilegedForChanges(owner, executionOptions, functionCode))
            {
                bool? licensed = IsUserLicensed(owner, executionOptions, functionCode);
                if (licensed == false)
                {
                    ValidationException vx =
                        new ValidationException(
                            owner
                            , executionOptions
                            , "itgenube126"
                            , StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_edit_access_to_unlicensed_function_with_code_par2, functionCode, ApplicationHelper.GetCurrentlyUsedUserLogonCode(owner, executionOptions))
                            , DataContext.Current.Translations.fenladex_requires_license
                            , parameter1: functionCode
                        );

                    vx.Data?.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", functionCode);
                    throw vx;
                }

                ValidationException validationException =
                    new ValidationException(
                        owner
                        , executionOptions
                        , "itgenube095"
                        , StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_edit_access_to_function_with_code_par2, functionCode, ApplicationHelper.GetCurrentlyUsedUserLogonCode(owner, executionOptions))
                        , StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_acquire_privs_first_par1, functionCode)
                        , parameter1: functionCode
                    );

                validationException.Data?.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", functionCode);
                throw validationException;
            }
        }
        else
        {
            // Check privileges.
            if (!IsUserPrivileged(owner, executionOptions, functionCode))
            {
                bool? licensed = IsUserLicensed(owner, executionOptions, functionCode);
                if (licensed == false)
                {
                    ValidationException vx =
                        new ValidationException(
                            owner
                            , executionOptions
                            , "itgenube127"
                            , StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_access_to_unlicensed_function_with_code_par2, functionCode, ApplicationHelper.GetCurrentlyUsedUserLogonCode(owner, executionOptions))
                            , DataContext.Current.Translations.fenladex_requires_license
                            , parameter1: functionCode
                        );

                    vx.Data?.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", functionCode);
                    throw vx;
                }

                ValidationException validationException =
                    new ValidationException(
                        owner
                        , executionOptions
                        , "itgenube016"
                        , StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_access_to_function_with_code_par2, functionCode, ApplicationHelper.GetCurrentlyUsedUserLogonCode(owner, executionOptions))
                        , StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_acquire_privs_first_par1, functionCode)
                        , parameter1: functionCode
                    );

                validationException.Data?.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", functionCode);
                throw validationException;
            }
        }
    }

    /// <summary>
    /// Determines whether the current user is privileged on the given function or reports
    /// localized messages.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Code to check for any privilege.</param>
    /// <returns>True if the user has privileges to use the function, false otherwise.</returns>
    public bool IsUserPrivilegedOrReport(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
    {
        if (IsUserPrivileged(owner, executionOptions, functionCode))
        {
            return true;
        }

        FunctionPrivilegeExplanation fpe = ExplainUserPrivilege(owner, executionOptions, functionCode);

        string messageCode;
        string hint;

        switch (fpe.Reason)
        {
            case FunctionPrivilegeReason.NotGranted:
                messageCode = "itgenube436";
                hint = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_ube436_hint_par1, functionCode);
                break;
            case FunctionPrivilegeReason.NotLicensed:
                messageCode = "itgenube437";
                hint = DataContext.Current.Translations.fenladex_ube437_hint;
                break;
            case FunctionPrivilegeReason.NotLicensedBeforeLogOn:
                messageCode = "itgenube438";
                hint = DataContext.Current.Translations.fenladex_ube438_hint;
                break;
            case FunctionPrivilegeReason.RightsNotLoaded:
                messageCode = "itgenube439";
                hint = DataContext.Current.Translations.fenladex_ube439_hint;
                break;
            default:
                messageCode = "itgenube440";
                hint = null;
                break;
        }

        GenericUIHelper.ReportMessage(owner
                                      , executionOptions
                                      , null
                                      , fpe.GetText(owner, executionOptions)
                                      , hint
                                      , null
                                      , MessageType.Error
                                      , messageCode
        );

        return false;
    }

    /// <summary>
    /// Determines whether the current user is privileged for on-line assistance.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <returns>Returns true if privileged, false otherwise. Independent of RUBe/PRUBe! Recall when changed!</returns>
    public bool IsUserPrivilegedOnlineAssistance(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            bkf = IsUserPrivileged(owner, executionOptions, "fenladex_online_assistance_teamviewer");
        }
        catch (Exception)
        {
            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , "Determining privileges on on-line assistance failed, return last value seen."
                , "itgenube260"
                , LoggingLevel.Warning
            );

            return bkf.GetValueOrDefault(true);
        }

        return bkf.GetValueOrDefault(true);
    }

    /// <summary>
    /// Determines whether the current user is privileged for on-line assistance.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <returns>Returns true if privileged, false otherwise.</returns>
    public bool IsUserPrivilegedVisitForums(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            bkg = IsUserPrivileged(owner, executionOptions, "fenladex_online_assistance_forums");
        }
        catch (Exception)
        {
            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , "Determining privileges on forums failed, return last value seen."
                , "itgenube261"
                , LoggingLevel.Warning
            );

            return bkg.GetValueOrDefault(true);
        }

        return bkg.GetValueOrDefault(true);
    }

    /// <summary>
    /// Determines whether the current user is privileged for diagnostics.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <returns>Returns true if privileged, false otherwise. Independent of RUBe/PRUBe! Recall when changed!</returns>
    public bool IsUserPrivilegedDiagnostics(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            bkh = IsUserPrivileged(owner, executionOptions, "fenladex_diagnostics");
        }
        catch (Exception e)
        {
            // Almost tabula rasa, far too late in stage. Return immediately.
            if (e is ValidationException ve && ve.MessageCode == "itgenlre002")
            {
                throw;
            }

            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , "Determining privileges on diagnostics failed, return last value seen."
                , "itgenube262"
                , LoggingLevel.Warning
            );

            return bkh.GetValueOrDefault(true);
        }

        return bkh.GetValueOrDefault(true);
    }

    /// <summary>
    /// Determines whether the current user is privileged for keychain.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <returns>Returns true if privileged, false otherwise. Independent of RUBe/PRUBe! Recall when changed!</returns>
    public bool IsUserPrivilegedKeychain(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            bki = IsUserPrivileged(owner, executionOptions, "fenladex_keychain");
        }
        catch (Exception e)
        {
            // Almost tabula rasa, far too late in stage. Return immediately.
            if (e is ValidationException ve && ve.MessageCode == "itgenlre002")
            {
                throw;
            }

            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , "Determining privileges on keychain failed, return last value seen."
                , "itgenube263"
                , LoggingLevel.Warning
            );

            return bki.GetValueOrDefault(false);
        }

        return bki.GetValueOrDefault(false);
    }

    /// <summary>
    /// Determines whether the current user is privileged on the given function.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Code to check for any privilege.</param>
    /// <returns>True if the user is privileged to use the function, false otherwise.</returns>
    public virtual bool IsUserPrivileged(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
    {
        bool allowEdit;
        return IsUserPrivileged(owner, executionOptions, functionCode, out allowEdit, out _);
    }

    /// <summary>
    /// Determines whether a function is licensed to a user or not.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Code to check for any privilege.</param>
    /// <returns>True if the function is licensed, false otherwise.</returns>
    public virtual bool? IsUserLicensed(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
    {
        bool allowEdit;
        bool? licensed;
        IsUserPrivileged(owner, executionOptions, functionCode, out allowEdit, out licensed);
        return licensed;
    }

    /// <summary>
    /// Determines whether the current user is privileged for changes on the given function.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Code to check for any privilege for changes.</param>
    /// <returns>True if the user is privileged to change data with the function, false otherwise.</returns>
    public virtual bool IsUserPrivilegedForChanges(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
    {
        bool allowEdit;
        bool? licensed;
        IsUserPrivileged(owner, executionOptions, functionCode, out allowEdit, out licensed);
        return allowEdit;
    }

    /// <summary>
    /// Determines whether the current user is privileged for changes on any function.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <returns>True if the user is privileged to change data with a function, false otherwise.</returns>
    public virtual bool IsUserPrivilegedForChangesOnAnyFunction(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (IsCurrentUserSystemUser(owner, executionOptions))
        {
            return true;
        }

        if (MyFunctionAuthorizations == null)
        {
            return false;
        }

        return MyFunctionAuthorizations.Values.Any(f => f.rfn_changes_allowed_flag.GetValueOrDefault());
    }

    /// <summary>
    /// Determines whether the current user is privileged on the given function.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">ExecutionOptions of the request.</param>
    /// <param name="functionCode">Code to check for any privilege.</param>
    /// <param name="allowEdit">Is the function function allowed to edit data?</param>
    /// <param name="licensed">Is the function function licensed?</param>
    /// <returns>True if the user is privileged to use the function, false otherwise.</returns>
    public bool IsUserPrivileged(GlobalState owner, ExecutionOptions executionOptions, string functionCode, out bool allowEdit, out bool? licensed)
    {
        // First call after logging on? If not: proceed.
        bool firstCallAfterLogOnOfFunction = functionCode != bkk;
        bkk = functionCode;

        if (functionCode == "fenladex_ngen_optimize")
        {
            firstCallAfterLogOnOfFunction = true;
        }

        bool privileged =
            IsUserPrivilegedInternal(owner, executionOptions, functionCode, out allowEdit, out licensed, firstCallAfterLogOnOfFunction);

        if (!nameCounts.ContainsKey(functionCode))
        {
            nameCounts[functionCode] = 0;
            return privileged;
        }

        nameCounts[functionCode]++;

        return privileged;
    }

    /// <summary>
    /// Function authorizations for the current user.
    /// </summary>
    protected Dictionary<string, FenladexMyFunctionsREntity> MyFunctionAuthorizations
    {
        get => myFunctions;
        private set => myFunctions = value;
    }
}
