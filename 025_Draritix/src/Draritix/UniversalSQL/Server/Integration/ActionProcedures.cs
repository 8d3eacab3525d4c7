/*
 * Implements the action procedures for this server integration, and only logging actually runs.
 * InsertInLogging maps the logging level to a stored procedure name, binds 42 positionally named
 * parameters, and executes them through ExecuteAction against "fenladex_logging". It returns true
 * only when the reported count is positive. On a failure it attaches the procedure name, the log
 * text and the parameters to the exception and rethrows it. The LOB and profile option lookups
 * always throw a DraritixSystemException, each with its own code.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.UniversalSQL.Server.Integration;

public class ActionProcedures : ActionProceduresBase
{
  public override bool InsertInLogging(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    Basics.LoggingLevel level,
    string p_line,
    string p_appl_user,
    string p_message_code,
    string p_gui_context,
    string p_gui_os_user,
    string p_gui_machine,
    string p_gui_module,
    string p_gui_action,
    string p_sql_statement,
    string p_parameters,
    string p_ref_table,
    string p_ref_key,
    DateTime? p_time_utc,
    string p_stack,
    IPAddress p_gui_ip_address_internal,
    IPAddress p_gui_ip_address_external,
    string p_window_title,
    string p_partition,
    bool? p_shown_to_user,
    string p_last_nk,
    string p_site_id,
    string billingId,
    string billingPoolIdentityId,
    string billingReference,
    string poolIdentity,
    bool? applicationManaged,
    string userMessage,
    string providerName,
    string draretro,
    string licenseCode,
    string licenseKeyIdentifier,
    IPAddress ipAddressExternalSender,
    ushort? ipPortExternalSender,
    string sessionId,
    string iuid,
    Guid messageUid,
    string p_gui_module_name,
    string p_gui_module_version,
    string clientId,
    Guid? partyUid,
    string requestId,
    int? managedThreadId,
    int? taskId
    )
  {
    // Declared before the try block so the catch block can record which procedure was being
    // called.
    string procedureName = null;

    // Also declared outside the try block, so the catch block can serialize whatever parameters
    // were bound before the failure.
    ParameterList allParameters = new ParameterList(42);

    try
    {
      // Each listed level has its own procedure, and any level not listed here falls through to
      // LogError.
      switch(level)
      {
        case Basics.LoggingLevel.Debug:
          procedureName = "LogDebug";
          break;

        case Basics.LoggingLevel.Info:
          procedureName = "LogInformation";
          break;

        case Basics.LoggingLevel.Warning:
          procedureName = "LogWarning";
          break;

        case Basics.LoggingLevel.Security:
          procedureName = "LogSecurity";
          break;

        case Basics.LoggingLevel.Audit:
          procedureName = "LogAudit";
          break;

        case Basics.LoggingLevel.License:
          procedureName = "LogLicense";
          break;

        case Basics.LoggingLevel.Failure:
          procedureName = "LogFailure";
          break;

        case Basics.LoggingLevel.Unknown:
          procedureName = "LogUnknown";
          break;

        default:
          procedureName = "LogError";
          break;
      }

      // The parameters are named by position, "1" to "42", and this order is not the method's
      // argument order: site id is 2, p_last_nk is 11 and billingPoolIdentityId is 40. Keep each
      // name tied to its value when editing.
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "1", "string", p_line));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "2", "string", p_site_id));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "3", "string", p_appl_user));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "4", "string", p_message_code));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "5", "string", p_gui_context));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "6", "string", p_gui_os_user));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "7", "string", p_gui_machine));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "8", "string", p_gui_module));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "9", "string", p_gui_action));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "10", "string", p_sql_statement));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "11", "string", p_last_nk));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "12", "string", p_ref_table));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "13", "string", p_ref_key));
      // The nullable UTC time is bound as a datetime; a null value is passed through as null.
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "14", "datetime", p_time_utc));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "15", "string", p_stack));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "16", "string", p_parameters));
      // The null-conditional call makes a missing IP address bind as a null string instead of
      // throwing.
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "17", "string", p_gui_ip_address_internal?.GetDatabaseString(false)));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "18", "string", p_gui_ip_address_external?.GetDatabaseString(false)));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "19", "string", p_window_title));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "20", "string", p_partition));
      // Both flags are nullable booleans, so an unknown state reaches the procedure as null.
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "21", "boolean", p_shown_to_user));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "22", "boolean", applicationManaged));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "23", "string", userMessage));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "24", "string", providerName));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "25", "string", draretro));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "26", "string", licenseCode));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "27", "string", licenseKeyIdentifier));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "28", "string", ipAddressExternalSender?.GetDatabaseString(false)));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "29", "string", sessionId));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "30", "string", iuid));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "31", "string", billingId));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "32", "string", billingReference));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "33", "string", poolIdentity));
      // messageUid is a non-nullable Guid, so it always carries a value, whereas partyUid at 38
      // can be null.
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "34", "guid", messageUid));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "35", "string", p_gui_module_name));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "36", "string", p_gui_module_version));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "37", "string", clientId));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "38", "guid", partyUid));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "39", "string", requestId));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "40", "string", billingPoolIdentityId));
      // The thread and task ids are nullable ints bound as int32.
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "41", "int32", managedThreadId));
      allParameters.Add(owner, executionOptions, new Parameter(owner, executionOptions, "42", "int32", taskId));

      // A zero or negative count from ExecuteAction counts as failure; the caller gets false
      // instead of an exception.
      bool rowCount =
        ExecuteAction(owner, executionOptions, procedureName, "fenladex_logging", allParameters) > 0;

      if (!rowCount)
      {
        // The warning names the message code and the log line, so the lost entry stays traceable
        // while the method still returns normally.
        Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Message with code '{p_message_code}' not registered through provider: {p_line}", "itgentvr048", Basics.LoggingLevel.Warning, null, null, null, null, Basics.LoggingTags.UniversalSqlServerTags);
      }

      return rowCount;
    }
    catch (Exception ex)
    {
      // The context goes into the exception's Data under fixed keys. The bare throw afterwards
      // rethrows the same exception with its original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datacontext-log-action", procedureName);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datacontext-log-text", p_line);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-datacontext-log-parameters", allParameters.ToString());
      throw;
    }
  }

  /// <summary>
  /// Always throws, so callers never receive bytes; the catch block passes the exception on
  /// unchanged.
  /// </summary>
  public override byte[] GetLobFromUrl(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string url)
  {
    try
    {
      throw new Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgentvr049",
        "Get LOB from URL not available.");
    }
    catch (Exception)
    {
      throw;
    }
  }

  /// <summary>
  /// Always throws with its own code, so no profile option value is ever returned.
  /// </summary>
  public override object GetProfileOption(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string profileOption)
  {
    try
    {
      throw new Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgentvr050",
        "Get profile option not available.");
    }
    catch (Exception)
    {
      throw;
    }
  }

  /// <summary>
  /// Always throws, so no dictionary of defaults is ever returned.
  /// </summary>
  public override Dictionary<string, object> GetDefaultProfileOptions(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
  {
    try
    {
      throw new Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgentvr051",
        "Get default profile options Not available.");
    }
    catch (Exception)
    {
      throw;
    }
  }
}
