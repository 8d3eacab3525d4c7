/*
 * Registers the dbms_audit package with one procedure, register_event, and implements that
 * procedure. RegisterPackage declares 17 named parameters whose names come from the constants
 * below, and RegisterEvent reads the arguments back by those same constants, so a name changed in
 * one place must change in both. RegisterEvent checks the argument count, parses each optional
 * argument and fills gaps from the application, the provider manager or execution options. It then
 * writes a local trace line and builds a customer-service logging message, which it sends through
 * CustomerServiceClientUtility. The trace line and the message carry the same message ID.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Utilities for auditing (the 'magic in the background').
/// </summary>
public static class DbmsAudit
{
  #region Fields, properties and constants

  /// <summary>
  /// Name of this package.
  /// </summary>
  private const string PackageName = "dbms_audit";

  /// <summary>
  /// Parameter with the message code.
  /// </summary>
  private const string PARAMETER_NAME_MESSAGE_CODE = "message_code";

  /// <summary>
  /// Parameter with the module of the graphical user interface (obsoleted by 'gui_module_name' and 'gui_module_version').
  /// </summary>
  private const string PARAMETER_NAME_GUI_MODULE = "gui_module";

  /// <summary>
  /// Parameter with the module name of the graphical user interface.
  /// </summary>
  private const string PARAMETER_NAME_GUI_MODULE_NAME = "gui_module_name";

  /// <summary>
  /// Parameter with the module version of the graphical user interface.
  /// </summary>
  private const string PARAMETER_NAME_GUI_MODULE_VERSION = "gui_module_version";

  /// <summary>
  /// Parameter with the name and version of the graphical user interface application.
  /// </summary>
  private const string PARAMETER_NAME_APPLICATION_NAME_VERSION = "application_name";
    
  /// <summary>
  /// Parameter with the graphical user interface user.
  /// </summary>
  private const string PARAMETER_NAME_APPLICATION_USER = "application_user";

  /// <summary>
  /// Parameter with the action of the graphical user interface.
  /// </summary>
  private const string PARAMETER_NAME_GUI_ACTION = "gui_action";

  /// <summary>
  /// Parameter with the natural key.
  /// </summary>
  private const string PARAMETER_NAME_NATURAL_KEY = "natural_key";

  /// <summary>
  /// Parameter with the partition.
  /// </summary>
  private const string PARAMETER_NAME_PARTITION = "partition";

  /// <summary>
  /// Parameter with the provider name.
  /// </summary>
  private const string PARAMETER_NAME_PROVIDER_NAME = "provider_name";

  /// <summary>
  /// Parameter with the reference key.
  /// </summary>
  private const string PARAMETER_NAME_REFERENCE_KEY = "reference_key";

  /// <summary>
  /// Parameter with the reference table code.
  /// </summary>
  private const string PARAMETER_NAME_REFERENCE_TABLE_CODE = "reference_table_code";

  /// <summary>
  /// Parameter with the text to add.
  /// </summary>
  private const string PARAMETER_NAME_TXT = "txt";

  /// <summary>
  /// Parameter with the session ID.
  /// </summary>
  private const string PARAMETER_NAME_SESSION_ID = "session_id";

  /// <summary>
  /// Parameter with the data container ID.
  /// </summary>
  private const string PARAMETER_NAME_DATA_CONTAINER_ID = "data_container_id";

  /// <summary>
  /// Parameter with the non-unique message ID.
  /// </summary>
  private const string PARAMETER_NAME_MESSAGE_UID = "message_uid";

  /// <summary>
  /// Parameter with the SQL statement.
  /// </summary>
  private const string PARAMETER_NAME_SQL_STATEMENT = "sql_statement";

  #endregion Fields, properties and constants

  #region Registration

  /// <summary>
  /// Adds the package to the predefined packages and binds register_event to RegisterEvent, so SQL
  /// can only call the procedure after this has run.
  /// </summary>
  public static void RegisterPackage(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages)
  {
    // The returned package object is the one whose Functions collection receives register_event
    // below.
    var package =
      packages.Add(owner, executionOptions, PackageName,
        "Audit utilities",
        "The dbms_audit package provides functions to increase serviceability by auditing events.");

    // The capacity of 17 matches both the 17 parameters added below and the maximum argument count
    // that RegisterEvent checks.
    var registerFunctionParameters = new TableFunctionParameterList(17);

    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_MESSAGE_CODE, "string", "varchar2", false, null,
      "Code of the message."));
    // txt is the only parameter in this list whose boolean flag is true; every other parameter
    // passes false.
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_TXT, "string", "varchar2", true, null,
      "Text of audit event."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_NATURAL_KEY, "string", "varchar2", false, null,
      "Natural key."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_REFERENCE_KEY, "string", "varchar2", false, null,
      "Key of referenced record."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_REFERENCE_TABLE_CODE, "string", "varchar2", false, null,
      "Table code of referenced record."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_GUI_ACTION, "string", "varchar2", false, null,
      "GUI action."));
    // The older combined gui_module is still declared next to gui_module_name and
    // gui_module_version. RegisterEvent fills all three independently, each with its own fallback.
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_GUI_MODULE, "string", "varchar2", false, null,
      "GUI module name and version (obsoleted)."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_GUI_MODULE_NAME, "string", "varchar2", false, null,
      "GUI module name."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_GUI_MODULE_VERSION, "string", "varchar2", false, null,
      "GUI module version."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_PARTITION, "string", "varchar2", false, null,
      "Partition code."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_PROVIDER_NAME, "string", "varchar2", false, null,
      "Name of the provider."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_SESSION_ID, "string", "varchar2", false, null,
      "Session ID."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_DATA_CONTAINER_ID, "string", "varchar2", false, null,
      "Data container ID."));
    // message_uid is the only parameter typed guid, and RegisterEvent converts it with
    // ConvertToGuid instead of ConvertToString.
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_MESSAGE_UID, "guid", "guid", false, null,
      "Non-unique message ID."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_SQL_STATEMENT, "string", "varchar2", false, null,
      "SQL statement."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_APPLICATION_NAME_VERSION, "string", "varchar2", false, null,
      "Application name and version."));
    registerFunctionParameters.Add(new TableFunctionParameter(owner, executionOptions,
      PARAMETER_NAME_APPLICATION_USER, "string", "varchar2", false, null,
      "Application user."));

    package.Functions
      .AddProcedure(owner, executionOptions, "register_event",
        "Register an audit event.",
        "Output the text supplied as parameter as a system message.",
        RegisterEvent, 
        registerFunctionParameters);
  }

  #endregion Registration

  #region Implementation

  /// <summary>
  /// Registers a message to provide an audit trail.
  /// </summary>
  /// <param name="owner">State owner.</param>
  /// <param name="executionOptions">Execution options in effect.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="sparseArrayPool">Optional required length indication.</param>
  /// <param name="queryStatePerExecution">Object to exchange iteration runtime state.</param>
  /// <param name="arguments">Array of function arguments.</param>
  /// <param name="callingProvider">Provider currently in scope.</param>
  /// <param name="tag">Unused optional parameter.</param>
  public static void RegisterEvent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SparseArrayPool sparseArrayPool,
    IQueryStatePerExecution queryStatePerExecution,
    Dictionary<string, object> arguments,
    IDataProvider callingProvider,
    object tag)
  {
    // The remote-database provider manager is fetched once and supplies the session ID,
    // application user, logon time, billing, pool, party and IP lookups used below.
    var manager =
      DefaultPSqlPackages.GetProviderManager_RemoteDb(
        owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

    // Calls with fewer than 1 or more than 17 arguments are rejected with code itgendat003 before
    // any argument is read.
    ExpressionUtility.CheckParametersMinMaxForFunction(owner, executionOptions, manager,
      "itgendat003",
      arguments, 1, 17,
      nameof(RegisterEvent));
        
    // These locals stay null unless an argument or a fallback below sets them. Every fallback sits
    // inside the arguments != null block.
    string messageCode = null;
    string applicationNameVersion = null;
    string guiModule = null;
    string guiModuleName = null;
    string guiModuleVersion = null;

    string lastNk = null;
    string gui_action = null;
    string application_user = null;
    string partition = null;
    string providerName = null;
    string refKey = null;
    string refTableCode = null;
    string text = null;
    // Starts from the manager's session ID so that an absent session_id argument keeps it; an
    // explicit null or empty argument also falls back to the manager's session below.
    string sessionId = manager.SessionId;
    string dataContainerId = null;
    // Starts with a new UUIDv7. This value is kept unless a message_uid argument converts to a
    // non-null Guid.
    Guid messageId = Uuid7Utility.CreateNew();
    // This single out variable is reused for every TryGetValue below, not only for message_uid.
    object messageUidValue;
    string sqlStatement = null;

    #region Parse function arguments

    // When arguments is null, none of the parsing or fallbacks run. The message is then sent with
    // a null message code, null GUI and application fields, the manager's session ID and the new
    // message ID.
    if (arguments != null)
    {
      if (arguments.TryGetValue(PARAMETER_NAME_MESSAGE_CODE, out messageUidValue))
      {
        messageCode = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      if (!string.IsNullOrEmpty(messageCode))
      {
        // Codes starting with fenladex, bubs or xxive are refused with itgendat002, and the code
        // is passed into the translated message. For example, "bubs42" throws, but "xbubs42"
        // passes because only the prefix is tested.
        if (messageCode.StartsWith("fenladex") || messageCode.StartsWith("bubs") || messageCode.StartsWith("xxive"))
        {
          throw new DraritixSqlException(owner, executionOptions,
            "itgendat002",
            StringifyFormat.FormatSafe(
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                "fenladex_dat002_msg_par1"),
              messageCode),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
              "fenladex_dat002_hint"),
            null,
            messageCode);
        }
      }
      
      // The default code is assigned after the prefix check, so itgendat001 itself is never tested
      // against the refused prefixes.
      if (string.IsNullOrEmpty(messageCode))
      {
        messageCode = "itgendat001";
      }

      if (arguments.TryGetValue(PARAMETER_NAME_GUI_MODULE, out messageUidValue))
      {
        guiModule = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      // A missing or empty gui_module falls back to the application name combined with its
      // version.
      if (string.IsNullOrEmpty(guiModule))
      {
        guiModule = Application.GetApplicationNameWithVersion(owner, executionOptions);
      }
      
      if (arguments.TryGetValue(PARAMETER_NAME_GUI_MODULE_NAME, out messageUidValue))
      {
        guiModuleName = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      // A missing or empty gui_module_name falls back to the bare application name.
      if (string.IsNullOrEmpty(guiModuleName))
      {
        guiModuleName = Application.GetApplicationName(owner, executionOptions);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_GUI_MODULE_VERSION, out messageUidValue))
      {
        guiModuleVersion = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      // A missing or empty gui_module_version falls back to the application version.
      if (string.IsNullOrEmpty(guiModuleVersion))
      {
        guiModuleVersion = Application.GetApplicationVersion(owner, executionOptions);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_APPLICATION_NAME_VERSION, out messageUidValue))
      {
        applicationNameVersion = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      // A missing or empty application_name falls back to GetApplicationName, the same call used
      // for guiModuleName.
      if (string.IsNullOrEmpty(applicationNameVersion))
      {
        applicationNameVersion = Application.GetApplicationName(owner, executionOptions);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_APPLICATION_USER, out messageUidValue))
      {
        application_user = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      // The fallback is the logon code of the manager's application user. If the user info is
      // null, application_user stays null.
      if (string.IsNullOrEmpty(application_user))
      {
        application_user = manager.GetApplicationUserInfo(owner, executionOptions)?.LogOnCode;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_MESSAGE_UID, out messageUidValue))
      {
        // A supplied message_uid that converts to null still gets a fresh UUIDv7, so the message
        // ID always has a value.
        messageId = DataUtility.ConvertToGuid(owner, executionOptions, messageUidValue) ?? Uuid7Utility.CreateNew();
      }

      // gui_action, natural_key, partition, provider_name, reference_key, reference_table_code,
      // txt, data_container_id and sql_statement have no fallback. Each stays null when absent.
      if (arguments.TryGetValue(PARAMETER_NAME_GUI_ACTION, out messageUidValue))
      {
        gui_action = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_NATURAL_KEY, out messageUidValue))
      {
        lastNk = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PARTITION, out messageUidValue))
      {
        partition = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_PROVIDER_NAME, out messageUidValue))
      {
        providerName = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_REFERENCE_KEY, out messageUidValue))
      {
        refKey = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_REFERENCE_TABLE_CODE, out messageUidValue))
      {
        refTableCode = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_TXT, out messageUidValue))
      {
        text = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      // An explicit session_id replaces the manager's session ID set at declaration.
      if (arguments.TryGetValue(PARAMETER_NAME_SESSION_ID, out messageUidValue))
      {
        sessionId = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      // An explicit null or empty session_id also falls back to the manager's session ID, so only
      // a non-empty argument overrides it.
      if (string.IsNullOrEmpty(sessionId))
      {
        sessionId = manager.SessionId;
      }

      if (arguments.TryGetValue(PARAMETER_NAME_DATA_CONTAINER_ID, out messageUidValue))
      {
        dataContainerId = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }

      if (arguments.TryGetValue(PARAMETER_NAME_SQL_STATEMENT, out messageUidValue))
      {
        sqlStatement = DataBasicUtility.ConvertToString(owner, executionOptions, messageUidValue);
      }
    }

    #endregion Parse function arguments

    // The message's Data dictionary is sent empty. It is created with capacity 0 because nothing
    // is added to it here.
    var additionalData = new Dictionary<string, object>(0);

    // The IUID lookup depends on the DRARETRO, so this order must be kept.
    string draretro = Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions);
    // The IUID is looked up with the DRARETRO just obtained. Both values also go into the message
    // and into the external-address lookups.
    string iuid = IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, manager, draretro);

    IPAddress addressExternal;
    ushort? portExternal;

    // When execution options carry an external GUI IPv6 address, that address and its port are
    // used as given.
    if (executionOptions.GuiExternalIpV6Address != null)
    {
      addressExternal = executionOptions.GuiExternalIpV6Address;
      portExternal = executionOptions.GuiExternalIpV6Port;
    }
    else
    {
      // Otherwise the address is looked up through BaseSystemHelper and the port is left null,
      // because the lookup returns only an address.
      addressExternal = BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, manager, draretro, iuid);
      portExternal = null;
    }

    // Writes the local trace line at Info level, with the text prefixed by "Audit: ", the message
    // code, the natural key and the same messageId sent to customer service. This lets the trace
    // line and the remote event be matched by ID.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Audit: " + text,
      messageCode,
      LoggingLevel.Info,
      null,
      lastNk,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      null,
      false,
      null,
      messageId);

    // The license info may be null. In that case the null-conditional reads below leave
    // LicenseCode and LicenseKeyIdentifier null.
    var licenseInfo =
      LicenseUtility.GetLicenseInfo(owner, executionOptions);

    // The message uses Level Warning while the trace line above uses Info. PartyUid prefers the
    // execution options' value over the manager's. IpV6AddressExternalSender always comes from a
    // fresh BaseSystemHelper lookup, even when GuiIpV6AddressExternal was taken from execution
    // options. The thread ID and task ID are captured from the thread running this call.
    var message = new CustomerServiceLoggingMessage()
    {
      ApplicationNameVersion = applicationNameVersion,
      ApplicationUser = application_user,
      GuiAction = gui_action,
      GuiModule = guiModule,
      GuiModuleName = guiModuleName,
      GuiModuleVersion = guiModuleVersion,
      LastNK = lastNk,
      Partition = partition,
      ProviderName = providerName,
      RefKey = refKey,
      RefTableCode = refTableCode,
      UserMessageWithoutCode = text,
      SessionId = sessionId,
      ManagedThreadId = Environment.CurrentManagedThreadId,
      TaskId = Task.CurrentId,
      LogonTimeUtc = manager.LastAuthenticatedTimeUtc,
      DataContainerId = dataContainerId,
      MessageUid = messageId,
      MessageCode = messageCode,
      Data = additionalData,
      LicenseCode = licenseInfo?.LicenseContractCode,
      LicenseKeyIdentifier = licenseInfo?.Id,
      BillingId = manager.GetBillingId(owner, executionOptions),
      BillingPoolIdentityId = manager.GetBillingPoolIdentityId(owner, executionOptions),
      BillingReference = manager.GetBillingReference(owner, executionOptions),
      Parameters = null,
      PoolIdentity = manager.GetPoolIdentity(owner, executionOptions),
      PartyUid = executionOptions.PartyUid ?? manager.GetPartyUid(owner, executionOptions),
      GuiIpV6AddressExternal = addressExternal,
      GuiIpV6PortExternal = portExternal,
      GuiIpV6AddressInternal = BaseSystemHelper.GetIpV6AddressUserInternal(owner, executionOptions, manager),
      GuiMachine = DeviceInfoUtility.GetMachineNameFullWhenAccessible(owner, executionOptions),
      GuiOsUser = DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions),
      Draretro = draretro,
      IsApplicationManaged = true,
      Iuid = iuid,
      Level = LoggingLevel.Warning,
      ShownToUser = false,
      SqlStatement = sqlStatement,
      TimeOccurredUtc = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions),
      WindowTitle = null,
      IpV6AddressExternalSender = BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, manager, draretro, iuid),
      IpV6PortExternalSender = null,
      StackTrace = null,
      ExceptionRaised = null,
      ProviderObjectId = null, 
      ClientId = null, 
      RequestId = executionOptions.RequestId,
      InboundCorrelationIds = executionOptions.InboundCorrelationIds,
    };

    // Hands the assembled message to CustomerServiceClientUtility together with the same provider
    // manager, passing null as the final argument.
    CustomerServiceClientUtility.SendEventLoggingMessageToCustomerService(
      owner,
      executionOptions,
      manager,
      message,
      null);
  }

  #endregion Implementation
}
