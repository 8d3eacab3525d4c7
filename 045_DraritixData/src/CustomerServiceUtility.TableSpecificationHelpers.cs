/*
 * Builds the failure messages sent to customer service and the table specifications for the
 * customer service store. SendCustomerRequest collects user, application, network and caller
 * details from its arguments, the ExecutionOptions and the provider manager into one logging
 * message, then hands it to CustomerServiceClientUtility. Party contract lookups by license
 * contract code go through a shared cache that is filled under a lock, and the database fetch can
 * also be serialized by a semaphore the caller passes in. The table helpers create specifications
 * with a key column and add audit columns whose SQL default expressions depend on the provider
 * name taken from the manager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Helper for customer service.
/// </summary>
public static partial class CustomerServiceUtility
{
  /// <summary>
  /// Turns a support request into a CustomerServiceLoggingMessage at Failure level and sends it.
  /// The data dictionary carries the free-form fields. The Gui* properties describe the user's
  /// front end, taken from ExecutionOptions where set and from this device otherwise. The Caller*
  /// properties describe this process and its incoming call.
  /// </summary>
  public static void SendCustomerRequest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string messageCode, string userMessageWithoutCode, string supportProgram, string userLogonCode, string userFullDescription, string lastLanguage, string applicationNameWithVersion, string applicationVersion, string draretro, string iuid, string emailAddress, string phoneNumber, string supportProgramSessionId, string dataContainerId, string sessionId, string billingId, string billingReference, string poolIdentity, string applicationName, Guid? providerObjectId, string clientId)
  {
    // Returns early so that sending to customer service cannot trigger another send and loop.
    if (CustomerServiceClientUtility.GetNeverCallsCustomerService(owner, executionOptions))
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Skip 'SendCustomerRequest' to avoid recursive loops.", "itgencuy014");
      return;
    }

    var data = new Dictionary<string, object>(32);
    // These nine entries are added whatever their values are, empty or null included.
    data.AddOrKeep(owner, executionOptions, "prg", supportProgram);
    data.AddOrKeep(owner, executionOptions, "src", applicationNameWithVersion);
    data.AddOrKeep(owner, executionOptions, "v", applicationVersion);
    data.AddOrKeep(owner, executionOptions, "lang", lastLanguage);
    data.AddOrKeep(owner, executionOptions, "p_appl_user", userLogonCode);
    data.AddOrKeep(owner, executionOptions, "fullName", userFullDescription);
    data.AddOrKeep(owner, executionOptions, "email", emailAddress);
    data.AddOrKeep(owner, executionOptions, "phoneNumber", phoneNumber);
    data.AddOrKeep(owner, executionOptions, "draretro", draretro);

    // The support program session id is added only when it has a value, so an empty id leaves no
    // "tvsid" key.
    if (!string.IsNullOrEmpty(supportProgramSessionId))
    {
      data.AddOrKeep(owner, executionOptions, "tvsid", supportProgramSessionId);
    }

    AddDefaultCentralLoggingMetrics(owner, executionOptions, data);

    var ve = new ValidationException(owner, executionOptions, messageCode, userMessageWithoutCode);

    // An external IPv6 address set in ExecutionOptions drives all three values: its port, the
    // address itself, and its database string as the machine name. Without it the port stays null,
    // the address is looked up for the device, and the machine is the local full machine name.
    var guiIpv6Port = executionOptions.GuiExternalIpV6Address != null
      ? executionOptions.GuiExternalIpV6Port
      : null;
    var guiIpv6Address = executionOptions.GuiExternalIpV6Address != null
      ? executionOptions.GuiExternalIpV6Address
      : BaseSystemHelper
        .GetIpV6AddressDeviceExternal(owner, executionOptions, manager, draretro, iuid);
    var guiMachine = executionOptions.GuiExternalIpV6Address != null
      ? executionOptions.GuiExternalIpV6Address.GetDatabaseString()
      : DeviceInfoUtility.MachineNameFull;

    string guiModule;
    string guiModuleName;
    string guiModuleVersion;

    // Each part of the module falls back to the application's own name or version. For example, a
    // GuiModuleName of "Portal" with no GuiModuleVersion takes the application version, say "7.3",
    // and gives the module "Portal 7.3". When both are missing, the application's combined
    // name-with-version string is used as is.
    if (!string.IsNullOrEmpty(executionOptions.GuiModuleName) && !string.IsNullOrEmpty(executionOptions.GuiModuleVersion))
    {
      guiModuleName = executionOptions.GuiModuleName;
      guiModuleVersion = executionOptions.GuiModuleVersion;
      guiModule = $"{guiModuleName} {guiModuleVersion}";
    }
    else if (!string.IsNullOrEmpty(executionOptions.GuiModuleName))
    {
      guiModuleName = executionOptions.GuiModuleName;
      guiModuleVersion = Application.GetApplicationVersion(owner, executionOptions);
      guiModule = $"{guiModuleName} {guiModuleVersion}";
    }
    else if (!string.IsNullOrEmpty(executionOptions.GuiModuleVersion))
    {
      guiModuleName = Application.GetApplicationName(owner, executionOptions);
      guiModuleVersion = executionOptions.GuiModuleVersion;
      guiModule = $"{guiModuleName} {guiModuleVersion}";
    }
    else
    {
      guiModuleName = Application.GetApplicationName(owner, executionOptions);
      guiModuleVersion = Application.GetApplicationVersion(owner, executionOptions);
      guiModule = Application.GetApplicationNameWithVersion(owner, executionOptions);
    }

    // An empty GuiOsUser counts as missing, so the local logon code with domain is used instead.
    var guiOsUser = !string.IsNullOrEmpty(executionOptions.GuiOsUser)
      ? executionOptions.GuiOsUser
      : DeviceInfoUtility.UserLogonCodeWithDomain;

    // The action is taken from ExecutionOptions first, then from the manager's logging action, and
    // finally from the method name. This keeps GuiAction from being empty.
    var callerAction = executionOptions.GuiAction;
    if (string.IsNullOrEmpty(callerAction))
    {
      callerAction = manager?.LoggingGuiAction;
    }

    if (string.IsNullOrEmpty(callerAction))
    {
      callerAction = "SendCustomerRequest";
    }

    // When no license info is found, the license key identifier and the license code on the
    // message both stay null.
    var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);


    // The message is marked as not shown to the user and carries no exception, SQL or stack trace.
    // LastNK receives the e-mail address. The sender's external address is looked up again here,
    // even when the GUI address came from ExecutionOptions.
    var message = new CustomerServiceLoggingMessage
    {
      LicenseKeyIdentifier = licenseInfo?.Id,
      ApplicationNameVersion = applicationNameWithVersion,
      ApplicationUser = userLogonCode,
      Data = data,
      DataContainerId = dataContainerId,
      BillingId = billingId,
      BillingReference = billingReference,
      PoolIdentity = poolIdentity,
      ExceptionRaised = null,
      GuiIpV6AddressExternal = guiIpv6Address,
      GuiIpV6AddressInternal = BaseSystemHelper.GetIpV6AddressUserInternal(owner, executionOptions, manager),
      GuiIpV6PortExternal = guiIpv6Port,
      GuiMachine = guiMachine,
      GuiModule = guiModule,
      GuiModuleName = guiModuleName,
      GuiModuleVersion = guiModuleVersion,
      GuiOsUser = guiOsUser,
      GuiAction = callerAction,
      Draretro = draretro,
      Iuid = iuid,
      IpV6AddressExternalSender =
        BaseSystemHelper.GetIpV6AddressDeviceExternal(owner, executionOptions, manager, draretro, iuid),
      IpV6PortExternalSender = null,
      IsApplicationManaged = true,
      LastNK = emailAddress,
      Level = LoggingLevel.Failure,
      LicenseCode = licenseInfo?.LicenseContractCode,
      MessageCode = messageCode,
      Parameters = null,
      Partition = null,
      ProviderName = null,
      RefKey = null,
      RefTableCode = null,
      SessionId = sessionId,
      ShownToUser = false,
      SqlStatement = null,
      StackTrace = null,
      TimeOccurredUtc = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions)
    };

    // Without a manager the logon time stays null.
    message.LogonTimeUtc = manager?.LastAuthenticatedTimeUtc;
    message.UserMessageWithoutCode = userMessageWithoutCode;
    message.WindowTitle = supportProgram;
    message.CallerAction = null;
    message.CallerMachineName = DeviceInfoUtility.MachineNameFull;
    message.CallerModule = "Customer Service Utility";
    message.CallerLanguage = null;
    message.ManagedThreadId = Environment.CurrentManagedThreadId;
    message.TaskId = Task.CurrentId;
    message.CallerOsUser = DeviceInfoUtility.UserLogonCodeWithDomain;
    // Falls back to the OS user with domain when there is no manager or it returns no logon code.
    message.CallerUser = manager?.GetUserLogOnCode(owner, executionOptions) ?? DeviceInfoUtility.UserLogonCodeWithDomain;
    message.ProviderObjectId = providerObjectId;
    message.ClientId = clientId;
    message.BillingPoolIdentityId = executionOptions.BillingPoolIdentityId;
    message.RequestId = executionOptions.RequestId;
    message.TraceId = TraceActivity.GetTraceId();
    message.InboundCorrelationIds = executionOptions.InboundCorrelationIds;
    message.CallerClientInfo = executionOptions.CallerClientInfo;
    message.CallerAudSid = executionOptions.CallerAudSid;
    message.CallerSid = executionOptions.CallerSid;
    message.CallerPort = executionOptions.CallerPort;
    message.CallerContext = executionOptions.CallerContext;
    message.CallerClientCharset = executionOptions.CallerClientCharset;
    message.CallerClientDriver = executionOptions.CallerClientDriver;
    message.CallerClientIdentifier = executionOptions.CallerClientIdentifier;
    message.CallerClientVersion = executionOptions.CallerClientVersion;
    message.CallerDatabase = executionOptions.CallerDatabase;
    message.CallerEvent = executionOptions.CallerEvent;
    message.CallerLogonTime = executionOptions.CallerLogonTime;
    message.CallerProcess = executionOptions.CallerProcess;
    message.CallerProgram = executionOptions.CallerProgram;
    message.PartyUid = executionOptions.PartyUid;


    CustomerServiceClientUtility.SendEventLoggingMessageToCustomerService(owner, executionOptions, manager, message, true);
  }

  /// <summary>
  /// Adds ten audit columns to tbl: four for creation, four for the last change, and two for rows
  /// loaded from another system. The creation and change columns are nullable only when
  /// discretionToo is true; by default they are not null. The origin columns are nullable unless
  /// origTooo is false.
  /// </summary>
  private static void AddDefaultCentralLoggingMetrics(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, TableSpecification tbl, bool discretionToo = false, bool origTooo = true)
  {
    var pfm = GetProviderNameFromManager(owner, executionOptions, manager);

    // Only PostgreSql and SqlServer get SQL default expressions. Any other provider name leaves
    // the time, address and user defaults null, so those columns get no default.
    var nowLiteral = pfm switch
    {
      "PostgreSql" => "now()",
      "SqlServer" => "getdate()",
      _ => null
    };

    var ipLocalLiteral = pfm switch
    {
      "PostgreSql" => "inet_client_addr()",
      "SqlServer" => "host_name()",
      _ => null
    };

    var userLiteral = pfm switch
    {
      "PostgreSql" => "current_user",
      "SqlServer" => "suser_sname()",
      _ => null
    };

    AddColumn(owner, executionOptions, tbl, "date_created", "datetime", nullable: discretionToo, defaultValue: nowLiteral, documentation: "Moment the row was created.");
    AddColumn(owner, executionOptions, tbl, "created_by", "string", 60, nullable: discretionToo, defaultValue: userLiteral, documentation: "User that created the row.");
    AddColumn(owner, executionOptions, tbl, "created_at", "string", 60, nullable: discretionToo, defaultValue: ipLocalLiteral, documentation: "Machine or network address the row was created from.");
    // The session columns have no default expression, so whoever writes the row must fill them
    // unless the column is nullable.
    AddColumn(owner, executionOptions, tbl, "session_created", "string", Data.CustomerServiceUtility.IUID_COLUMN_MAX_LENGTH, nullable: discretionToo, documentation: "Session the row was created in.");

    AddColumn(owner, executionOptions, tbl, "date_modified", "datetime", nullable: discretionToo, defaultValue: nowLiteral, documentation: "Moment the row was last changed.");
    AddColumn(owner, executionOptions, tbl, "modified_by", "string", 60, nullable: discretionToo, defaultValue: userLiteral, documentation: "User that last changed the row.");
    AddColumn(owner, executionOptions, tbl, "modified_at", "string", 60, nullable: discretionToo, defaultValue: ipLocalLiteral, documentation: "Machine or network address the row was last changed from.");
    AddColumn(owner, executionOptions, tbl, "session_modified", "string", Data.CustomerServiceUtility.IUID_COLUMN_MAX_LENGTH, nullable: discretionToo, documentation: "Session the row was last changed in.");

    AddColumn(owner, executionOptions, tbl, "orig_system_group", "string", Data.CustomerServiceUtility.IUID_COLUMN_MAX_LENGTH, nullable: origTooo, documentation: "Group of the source system the row was loaded from, when it came from another system.");
    AddColumn(owner, executionOptions, tbl, "orig_system_reference", "string", Data.CustomerServiceUtility.IUID_COLUMN_MAX_LENGTH, nullable: origTooo, documentation: "Reference of the row in the source system it was loaded from, when it came from another system.");
  }

  /// <summary>
  /// Returns null both when the code has no party contract and when the cached contract has a null
  /// id.
  /// </summary>
  public static decimal? GetPctIdForLicenseContractCode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SemaphoreSlimInstrumented databaseAccessLocker, IProviderManager manager, string licenseContractCode)
  {
    return GetPartyContractForContractCode(owner, executionOptions, sqlExecutionStep, databaseAccessLocker, manager, licenseContractCode)?.pct_id;
  }

  public static CsPartyContractData GetPartyContractForContractCode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SemaphoreSlimInstrumented databaseAccessLocker, IProviderManager manager, string licenseContractCode)
  {
    return GetPartyContractForLicenseContractCode(owner, executionOptions, sqlExecutionStep, databaseAccessLocker, manager, licenseContractCode);
  }

  private static CsPartyContractData GetPartyContractForLicenseContractCode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SemaphoreSlimInstrumented databaseAccessLocker, IProviderManager manager, string licenseContractCode)
  {
    // Double-checked locking: the first read skips the lock on a cache hit. The second read inside
    // the lock stops two threads that missed at the same time from both querying. Every miss waits
    // on CacheLock01, including misses for different codes.
    if (!PartyContractDataCache.TryGetValue(licenseContractCode, out var result))
    {
      lock (CacheLock01)
      {
        if (!PartyContractDataCache.TryGetValue(licenseContractCode, out result))
        {
          var s_f_pct_id = new DatabaseColumn(owner, executionOptions, "id", "decimal");
          var s_f_forward_active_end_on_use_flag = new DatabaseColumn(owner, executionOptions, "forward_active_end_on_use_flag", "boolean");
          var s_f_forward_active_days_on_use = new DatabaseColumn(owner, executionOptions, "forward_active_days_on_use", "decimal");
          var s_f_activate_on_use = new DatabaseColumn(owner, executionOptions, "activate_on_use", "decimal");
          var s_f_license_contract_code = new DatabaseColumn(owner, executionOptions, "license_contract_code", "string");

          // Filters on license_contract_code equal to the given code and asks for at most one row.
          var queryObject = new QueryObject();
          queryObject.NumberOfRows = 1;
          queryObject.AddFilter(owner, executionOptions, new SimpleFilter(owner, executionOptions, s_f_license_contract_code, CompareOperator.Equals, licenseContractCode));
          queryObject.SelectFields =
            new DatabaseColumnList(
              new List<DatabaseColumn>
              {
                s_f_pct_id, s_f_forward_active_end_on_use_flag, s_f_forward_active_days_on_use, s_f_activate_on_use
              }.ToArray());

          // The selected columns are in the same order as the index reads below (0 id, 1 end flag,
          // 2 days, 3 activate), so the two lists must be changed together.
          var entityFields =
            new DynamicEntityFieldCollection(owner, executionOptions, CsPartyContractsTableName,
              new List<DatabaseColumn>
              {
                s_f_pct_id, s_f_forward_active_end_on_use_flag, s_f_forward_active_days_on_use, s_f_activate_on_use
              }, s_f_pct_id.Name);

          ResultSet resultSet;

          // When a semaphore is passed, the fetch runs while holding it and releases it in
          // finally, even if Fetch throws. Without one the fetch runs directly.
          if (databaseAccessLocker != null)
          {
            databaseAccessLocker.Wait(owner, executionOptions, "itgencsy273");
            try
            {
              resultSet = manager.Fetch(owner, executionOptions, sqlExecutionStep, entityFields, queryObject);
            }
            finally
            {
              databaseAccessLocker.Release(owner, executionOptions, "itgencsy274");
            }
          }
          else
          {
            resultSet = manager.Fetch(owner, executionOptions, sqlExecutionStep, entityFields, queryObject);
          }

          decimal? pptId;
          bool pforwardActiveEndOnUseFlag;
          decimal? pforwardActiveDaysOnUse;
          bool pactivateOnUseFlag;

          // A missing row is still cached, with a null id and false flags. Later calls for the
          // same code return that empty result without querying again, for as long as the entry
          // stays in the cache.
          if (resultSet == null || resultSet.Data.Count == 0)
          {
            pptId = null;

            pforwardActiveEndOnUseFlag = false;
            pforwardActiveDaysOnUse = null;
            pactivateOnUseFlag = false;

            DraritixTrace.WriteLine(owner, executionOptions, $"Memorize that license contract code '{licenseContractCode}' has yet no registered Party Contract. The party contract may be available tomorrow.", "itgencuy508");
          }
          else
          {
            pptId = DataUtility.ConvertToDecimal(owner, executionOptions, resultSet.Data[0][0]);

            // Null booleans are read as false, while a null days value stays null.
            pforwardActiveEndOnUseFlag = DataUtility.ConvertToBoolean(owner, executionOptions, resultSet.Data[0][1]) ?? false;
            pforwardActiveDaysOnUse = DataUtility.ConvertToDecimal(owner, executionOptions, resultSet.Data[0][2]);
            pactivateOnUseFlag = DataUtility.ConvertToBoolean(owner, executionOptions, resultSet.Data[0][3]) ?? false;

            DraritixTrace.WriteLine(owner, executionOptions, $"Memorize that license contract code '{licenseContractCode}' has Party Contract ID {pptId:N0}. Forward active end on use: {pforwardActiveEndOnUseFlag:N0} by {pforwardActiveDaysOnUse:N0} days.", "itgencuy509");
          }

          result = new CsPartyContractData
          {
            pct_id = pptId,
            forward_active_end_on_use_flag = pforwardActiveEndOnUseFlag,
            forward_active_days_on_use = pforwardActiveDaysOnUse,
            activate_on_use_flag = pactivateOnUseFlag
          };

          PartyContractDataCache.AddSafe(owner, executionOptions, licenseContractCode, result);
        }
      }
    }

    return result;
  }

  public static List<TableSpecification> GetTableSpecificationsLatest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager)
  {
    SetCustomerServiceDataContainerMetadataLatest(owner, executionOptions, sqlExecutionStep, manager);

    // Relies on the call above to have set the shared customerServiceTableSpecifications; if it is
    // still null, the method throws instead of returning null.
    if (customerServiceTableSpecifications == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencsy238", "Table specification missing.");
    }

    return customerServiceTableSpecifications;
  }

  private static string GetProviderNameFromManager(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // The provider name is chosen in this order: PostgreSql when there is no manager, then the
    // active connection provider's name, then the provider of the active database's first data
    // container, and PostgreSql as the final default.
    if (manager == null)
    {
      return "PostgreSql";
    }

    if (manager.ActiveConnectionProvider != null)
    {
      return manager.ActiveConnectionProvider.Name;
    }

    var providerName = manager.GetActiveDatabase(owner, executionOptions)?.DataContainers?.FirstOrDefault()?.ProviderName;

    if (!string.IsNullOrEmpty(providerName))
    {
      return providerName;
    }

    return "PostgreSql";
  }

  private static TableSpecification NewTableSpecification(GlobalState owner, ExecutionOptions executionOptions, string schemaName, string tableName)
  {
    // Every specification built here gets a decimal(15,0) key named "id" in the "cs" group. The
    // same column is also added explicitly, because the constructor arguments only name the key.
    var spec = new TableSpecification(
      "cs",
      schemaName,
      tableName,
      null,
      null,
      "id",
      "decimal",
      15,
      0
    );

    AddColumn(owner, executionOptions, spec, "id", "decimal", precision: 15, scale: 0, documentation: "Unique ID of the row, assigned on insert.");

    return spec;
  }

  private static TableSpecification NewUnmappedIuidsTableSpecification(GlobalState owner, ExecutionOptions executionOptions, string schemaName, string tableName)
  {
    // The key column name comes from CsUnmappedIuidsTableCode and is typed guid, with no
    // precision. Values are therefore supplied by the writer, not generated as numbers.
    var spec = new TableSpecification(
      "cs",
      schemaName,
      tableName,
      null,
      null,
      CsUnmappedIuidsTableCode,
      "guid"
    );

    AddColumn(owner, executionOptions, spec, CsUnmappedIuidsTableCode, "guid", documentation: "Unique identifier of the row, assigned by whoever writes it.");

    return spec;
  }

  /// <summary>
  /// When no discretion type is given, it is looked up by column name in FieldsWithPersonalDataOfOrganization; a name not found there
  /// leaves it null.
  /// </summary>
  private static void AddColumn(GlobalState owner, ExecutionOptions executionOptions, TableSpecification tableSpecification, string columnName, string dotnetDataType, int? maxLength = null, short? precision = null, short? scale = null, bool nullable = false, string defaultValue = null, string columnLabelsString = null, string conversion = null, string reference = null, string documentation = null, string example = null, DiscretionType? discretionType = null)
  {
    // Columns are not null unless nullable is passed. A discretion type passed in explicitly wins
    // over the lookup in FieldsWithPersonalDataOfOrganization.
    tableSpecification.Columns.Add(
      new ColumnSpecification(
        owner,
        executionOptions,
        columnName,
        dotnetDataType,
        null,
        maxLength,
        precision,
        scale,
        nullable,
        defaultValue,
        columnLabelsString,
        conversion,
        reference,
        documentation,
        example)
      {
        DiscretionType = discretionType ??
                         (FieldsWithPersonalDataOfOrganization.TryGetValue(columnName, out var dt)
                           ? dt
                           : null)
      }
    );
  }
}
