/*
 * Serves the data dictionary provider's read and insert paths and keeps a bounded, lock-guarded
 * history of internet fetch results. A fetch resolves the requested object's definition, opens a
 * session IO context and finishes with an Incapable status, discarding that context. An insert
 * passes through license, argument and opened-state checks and then dispatches on the resolved
 * table name: "EMPTY" is answered directly, the audit-events table is turned into a
 * customer-service logging message, and every other table goes to the base provider. The internet
 * fetch list is shared state that is touched only while holding its lock, and a static helper
 * decides whether a provider's OS-level queries are allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Draritix.Basics;
using Draritix.Sql.V1;

namespace Draritix.Data;

#pragma warning disable CS1591

/// <summary>
/// Provides access to Draritix Data Dictionary. These are some very generic functions which are very nice
/// to use within Draritix SQL.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
#pragma warning restore CS1591

	/// <summary>
	/// Resolves the object definition for the requested fields, checks required table parameters,
	/// then closes or discards the session IO context in finally. The try block leaves the status
	/// at Incapable and nothing changes it afterwards, so a normal return yields (Incapable, null,
	/// 0).
	/// </summary>
	protected override (ActionResultStatus, ResultSet, long) FetchInternal(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		EntityFieldCollection entityFields,
		QueryObject queryObject,
		ParameterList parameters,
		bool fetchSingle,
		bool fetchCountFirst,
		int pagingSteps,
		bool fetchCount)
	{
		if (entityFields == null)
			throw new DraritixSystemException(owner, executionOptions, "itgenddr002", "The list of fields to retrieve is missing.");

		// The lookup uses the fields' full qualified name, and the result may be null, so later
		// uses go through the null-conditional operator.
		var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
			.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep,
				entityFields.GetFullQualifiedName(owner, executionOptions));

		// Runs before the IO context is opened, so a missing table parameter fails without any
		// session IO being recorded.
		CheckRequiredTableParameter(owner, executionOptions, objectDefinition, parameters);

		var summarizeActionResultStatus = ActionResultStatus.Incapable;

		var result = (ResultSet)null;
		var itemCount = 0L;

		// Disposed by the using declaration after finally has called either Complete or Discard on
		// it; the timing in finally depends on its StartedUtc.
		using var ioContext = BeginSessionIO(
			owner,
			executionOptions,
			sqlExecutionStep,
			"READ",
			"Fetch",
			scopeResourceName: null,
			objectDefinition,
			scopeOperationStatistics: null,
			parameters,
			executionStatistics: null,
			scopeFilter: null);

		var registerAsError = false;
		var networkRoundTrips = 1;           // Fake one as we are not sure.
		var correlationId = (string)null;
		var userMessagePartial = "UNSET-DataDictionaryProvider";
		var messageCode = (string)null;
		const bool respondFetchedSingleton = false;

		var tableName = objectDefinition?.TableName;

		// Every result variable is reset to its Incapable values before the audit call, so the
		// audit and finally see a consistent "not handled" state.
		try
		{
			itemCount = 0L;
			result = null;
			summarizeActionResultStatus = ActionResultStatus.Incapable;
			userMessagePartial = "Incapable.";
			messageCode = @"itgenddr037";
			registerAsError = false;

			// Audits the fetch with the null result and the definition's qualified name, tagged
			// with origin "fetch".
			Manager.CompleteAudit(
				owner,
				executionOptions,
				result,
				this,
				sqlStatement: null,
				objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
				origin: "fetch");
		}
		catch (Exception ex)
		{
			// Collects the message text including inner exceptions, so that finally has something
			// to report before the exception is rethrown.
			userMessagePartial = ex.GetAllMessages(
				owner,
				executionOptions,
				exceptionType: null,
				includeInnerExceptions: true);
			// Uses the exception's own message code when it has one and otherwise falls back to
			// itgenddr038.
			messageCode = ex.GetMessageCode(owner, executionOptions, "itgenddr038");
			registerAsError = false;
			throw;
		}
		finally
		{
			// Only a status other than Incapable records statistics; an Incapable outcome goes to
			// Discard instead.
			if (summarizeActionResultStatus != ActionResultStatus.Incapable)
			{
				var currentMoment = DateTime.UtcNow;
				// Durations are in milliseconds and measured from the IO context start. The CPU
				// share is the overall time scaled by a configured multiplier, and the rest counts
				// as estimated wait: with 200 ms overall and a multiplier of 0.25, CPU is 50 ms
				// and wait is 150 ms.
				var durationOverall = (currentMoment - ioContext.StartedUtc).TotalMilliseconds;
				var durationCpu = durationOverall * BaseSystemHelper.DurationCpuMultiplierCpu;
				var durationWaitEstimated = durationOverall - durationCpu;
				var durationWaitExact = 0d;
				var totalWriteSize = 0L;
				// Read size and item count fall back to zero when there is no result or no data.
				var totalReadSize = result?.GetEstimateSizeBytes(owner, executionOptions) ?? 0L;
				var totalReadItemCount = result?.Data?.Count ?? 0;

				ioContext.Complete(
					owner,
					executionOptions,
					durationOverall,
					durationCpu,
					durationWaitEstimated,
					durationWaitExact,
					successful: false, // registerAsError true is not enough.
					url: null,
					userMessagePartial,
					messageCode,
					partition: null,
					totalReadSize,
					totalWriteSize,
					networkRoundTrips,
					totalReadItemCount,
					remoteCorrelationIds: correlationId);
			}
			else
			{
				ioContext.Discard(owner, executionOptions);
			}
		}

		return (summarizeActionResultStatus, result, itemCount);
	}

	/// <summary>
	/// Handles an insert into a data dictionary table and returns the status together with an
	/// InsertResponse whose RowsInserted says whether anything was recorded.
	/// </summary>
	public override
		(
		ActionResultStatus actionResultStatus,
		InsertResponse insertResponse
		)
		InsertReturnAffectedCount(
			GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			EntityFieldCollection entityFields,
			ParameterList parameterList,
			string partitionCode,
			object identifiedBy,
			object attachTo)
	{
		var fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

		// The license check comes first, so an unlicensed module fails with itgenlic423 before any
		// argument is validated.
		if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
			throw new DraritixLicenceException(
				owner,
				executionOptions,
				errorMessage: Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
					@"fenladex_sql_lic423_user_message"),
				messageCode: "itgenlic423",
				naturalKey: fullQualifiedName,
				hint: Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
					@"fenladex_sql_lic423_hint"));

		if (entityFields == null)
			throw new DraritixSystemException(owner, executionOptions, "itgenddr029",
				"The list with entity fields is null.");

		if (parameterList == null)
			throw new DraritixSystemException(owner, executionOptions, "itgenddr030",
				"The list with values is null.");

		// An empty parameter list is refused, because every value the event is built from is read
		// from it.
		if (!parameterList.Any())
			throw new DraritixSystemException(owner, executionOptions, "itgenddr028",
				"The list with parameter values is empty.");

		// When the provider is not opened, the whole insert is delegated to the base
		// implementation without looking up the table.
		if (!IsOpened)
		{
			return base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields,
				parameterList, partitionCode, identifiedBy, attachTo);
		}

		try
		{
			var tableName = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
				.GetObjectDefinitionByName(
					owner, executionOptions, sqlExecutionStep, fullQualifiedName)
				?.TableName;

			//
			// The database connection is only used to gather session and user information.
			// Do not use the database time to define audit timestamps, as it may interfere with ordering.
			// Subsequent queries should be built using these audit timestamps handling time zones.
			//
			switch (tableName)
			{
				// An "EMPTY" table reports success with a count of one without building or sending
				// any event.
				case "EMPTY":
					return (ActionResultStatus.Successful, new(null, 1, null));

				// Only the audit-events table continues past the switch, and it needs Manager
				// because session, billing and user data are read from it below.
				case DD_AUDIT_EVENTS_UC:
					if (Manager == null)
						throw new DraritixSystemException(owner, executionOptions, "itgenddr009",
							"Connection manager missing.");

					break;

				// Any other table name, including null when no definition was found, is handled by
				// the base provider.
				default:
					return base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields,
						parameterList, partitionCode, identifiedBy, attachTo);
			}

			// message_code is optional, but when present it is checked against the prefixes below
			// and later becomes the event's MessageCode.
			var messageCode = parameterList.GetValueOrDefault<string>(owner, executionOptions, "message_code");

			if (!string.IsNullOrEmpty(messageCode))
			{
				// Codes starting with "fenladex", "bubs" or "xxive" are refused with itgenddr003,
				// and the offending code is passed as the natural key.
				if (messageCode.StartsWith("fenladex") ||
				    messageCode.StartsWith("bubs") ||
				    messageCode.StartsWith("xxive"))
					throw new DraritixSqlException(
						owner,
						executionOptions,
						"itgenddr003",
						StringifyFormat.FormatSafe(
							Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
								"fenladex_sql_ddr003_user_message_par1"), messageCode),
						kindRequest: Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
							@"fenladex_sql_ddr003_hint"),
						naturalKey: messageCode);
			}

			// Falls back to the application name without its version when the caller supplies no
			// application_name.
			var applicationNameVersion = parameterList.GetValueOrDefault<string>(owner, executionOptions,
				"application_name") ?? Application.GetApplicationName(owner, executionOptions);

			DraritixTrace.WriteLine(owner, executionOptions,
				$"Register audit event '{messageCode}' for '{applicationNameVersion}'.", "itgenddr016");

			// Holds the extra key/value pairs sent as the event's Data; keys use the "draritix-"
			// prefix with hyphens.
			var data = new Dictionary<string, object>(23);

			// A missing is_monitoring value counts as false, so monitoring validation runs only
			// when it is explicitly true.
			var isMonitoringRaw = parameterList.GetValueOrDefault<bool?>(owner, executionOptions, "is_monitoring");
			var isMonitoring = isMonitoringRaw != null && (bool)isMonitoringRaw;

			if (isMonitoring)
			{
				DraritixTrace.WriteLine(owner, executionOptions, @"Audit event is for monitoring.", @"itgenddr017");

				data.AddOrKeep(owner, executionOptions, @"draritix-is-monitoring", isMonitoring);

				var metricName = parameterList.GetValueOrDefault<string>(owner, executionOptions, @"metric_name");

				// A monitoring event needs metric_name, metric_value and service_name, which fail
				// with itgenddr010, 011 and 012 respectively; unit_of_measure and service_state
				// are optional.
				if (string.IsNullOrEmpty(metricName))
					throw new ValidationException(owner, executionOptions, @"itgenddr010",
						errorMessage: Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
							"fenladex_sql_ddr010_user_message"));

				var metricValue = parameterList.GetValueOrDefault<string>(owner, executionOptions, "metric_value");

				if (string.IsNullOrEmpty(metricValue))
					throw new ValidationException(owner, executionOptions, @"itgenddr011",
						errorMessage: Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
							"fenladex_sql_ddr011_user_message"), parameter1: metricName);

				var unitOfMeasure = parameterList.GetValueOrDefault<string>(owner, executionOptions, "unit_of_measure");

				if (!string.IsNullOrEmpty(unitOfMeasure))
					data.AddOrKeep(owner, executionOptions, @"draritix-unit-of-measure", unitOfMeasure);

				var serviceName = parameterList.GetValueOrDefault<string>(owner, executionOptions, "service_name");

				if (string.IsNullOrEmpty(serviceName))
					throw new ValidationException(owner, executionOptions, @"itgenddr012",
						errorMessage: Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
							"fenladex_sql_ddr012_user_message"), parameter1: metricName);

				var serviceState = parameterList.GetValueOrDefault<string>(owner, executionOptions, "service_state");

				if (!string.IsNullOrEmpty(serviceState))
					data.AddOrKeep(owner, executionOptions, @"draritix-service-state", serviceState);

				data.AddOrKeep(owner, executionOptions, @"draritix-metric-name", metricName);
				data.AddOrKeep(owner, executionOptions, @"draritix-service-name", serviceName);
				data.AddOrKeep(owner, executionOptions, @"draritix-metric-value", metricValue);
			}

			// Dimensions 1 to 20 are read independently by name and by value. For example,
			// dimension3_name "region" becomes key draritix-dimension3-name, and a value is added
			// even when its name is missing.
			for (var dimensionIndex = 1; dimensionIndex <= 20; dimensionIndex++)
			{
				var dimensionName = parameterList.GetValueOrDefault<string>(owner, executionOptions,
					$"dimension{dimensionIndex}_name");

				if (!string.IsNullOrEmpty(dimensionName))
					data.AddOrKeep(owner, executionOptions, $"draritix-dimension{dimensionIndex}-name",
						dimensionName);

				dimensionName = parameterList.GetValueOrDefault<string>(owner, executionOptions,
					$"dimension{dimensionIndex}_value");

				if (!string.IsNullOrEmpty(dimensionName))
					data.AddOrKeep(owner, executionOptions, $"draritix-dimension{dimensionIndex}-value",
						dimensionName);
			}

			//
			// Measure: let the caller overrule name and version of the experience component.
			// Always use the name and version of the enabling model to monitor/measure the errors.
			//
			var guiExperiencePackage =
				parameterList.GetValueOrDefault<string>(owner, executionOptions, "gui_module");

			var guiExperiencePackageName =
				parameterList.GetValueOrDefault<string>(owner, executionOptions,
					"gui_module_name");

			var guiExperiencePackageVersion =
				parameterList.GetValueOrDefault<string>(owner, executionOptions,
					"gui_module_version");

			// Draretro must be computed before Iuid, because Iuid is derived from it.
			var draretro = DraretroUtility.GetDraretro(owner, executionOptions);
			var iuid = IuidUtility.GetIuid(owner, executionOptions, sqlExecutionStep, Manager, draretro);

			// Each GUI module field the caller leaves empty falls back separately to the running
			// application's name with version, name, or version.
			if (string.IsNullOrEmpty(guiExperiencePackage))
				guiExperiencePackage = Application.GetApplicationNameWithVersion(owner, executionOptions);

			if (string.IsNullOrEmpty(guiExperiencePackageName))
				guiExperiencePackageName = Application.GetApplicationName(owner, executionOptions);

			if (string.IsNullOrEmpty(guiExperiencePackageVersion))
				guiExperiencePackageVersion = Application.GetApplicationVersion(owner, executionOptions);

			IPAddress guiIpV6AddressExternal;
			ushort? guiIpV6PortExternal;

			// A caller-supplied external address is used together with its port; otherwise the
			// address is derived from Manager, Draretro and Iuid, and no port is known.
			if (executionOptions.GuiExternalIpV6Address != null)
			{
				guiIpV6AddressExternal = executionOptions.GuiExternalIpV6Address;
				guiIpV6PortExternal = executionOptions.GuiExternalIpV6Port;
			}
			else
			{
				guiIpV6AddressExternal = BaseSystemHelper.GetIpV6AddressDeviceExternal(
					owner,
					executionOptions,
					Manager,
					draretro,
					iuid);
				guiIpV6PortExternal = null;
			}

			// Only the license contract code and id are used, and both become null when no license
			// info is returned.
			var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);
			// Most fields prefer a caller parameter and fall back to session or application
			// values, for example session_id before Manager.SessionId and message_uid before a new
			// UUIDv7. Level is Info and IsApplicationManaged is true.
			var loggingMessage =
				new CustomerServiceLoggingMessage
				{
					ApplicationNameVersion = applicationNameVersion,
					ApplicationUser = parameterList
						.GetValueOrDefault<string>(owner, executionOptions, "application_user") ??
					                  Manager.GetApplicationUserInfo(owner, executionOptions)?.LogOnCode,
					GuiAction = parameterList.GetValueOrDefault<string>(owner, executionOptions, "gui_action"),
					GuiModule = guiExperiencePackage,
					GuiModuleName = guiExperiencePackageName,
					GuiModuleVersion = guiExperiencePackageVersion,
					LastNK = parameterList.GetValueOrDefault<string>(owner, executionOptions, "last_natural_key"),
					Partition = parameterList.GetValueOrDefault<string>(owner, executionOptions, "partition"),
					ProviderName = parameterList.GetValueOrDefault<string>(owner, executionOptions,
						"provider_name") ?? "DataDictionary",
					RefKey = parameterList.GetValueOrDefault<string>(owner, executionOptions, "reference_key"),
					RefTableCode = parameterList.GetValueOrDefault<string>(owner, executionOptions,
						"reference_table_code"),
					UserMessageWithoutCode = parameterList.GetValueOrDefault<string>(owner, executionOptions,
						"user_message"),
					SessionId = parameterList.GetValueOrDefault<string>(owner, executionOptions, "session_id") ??
					            Manager.SessionId,
					LogonTimeUtc = Manager.LastAuthenticatedTimeUtc,
					DataContainerId = parameterList.GetValueOrDefault<string>(owner, executionOptions,
						"data_container_id") ?? DataContainerId,
					MessageUid = parameterList.GetValueOrDefault<Guid?>(owner, executionOptions, "message_uid") ??
					             Uuid7Utility.CreateNew(),
					MessageCode = messageCode,
					RequestId = executionOptions.RequestId,
					InboundCorrelationIds = executionOptions.InboundCorrelationIds,
					Data = data,
					BillingId = Manager.GetBillingId(owner, executionOptions),
					BillingPoolIdentityId = Manager.GetBillingPoolIdentityId(owner, executionOptions),
					BillingReference = Manager.GetBillingReference(owner, executionOptions),
					GuiIpV6AddressExternal = guiIpV6AddressExternal,
					GuiIpV6PortExternal = guiIpV6PortExternal,
					GuiIpV6AddressInternal = BaseSystemHelper.GetIpV6AddressUserInternal(
						owner,
						executionOptions,
						Manager),
					GuiMachine = DeviceInfoUtility.GetMachineNameFullWhenAccessible(owner, executionOptions),
					GuiOsUser =
						DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions),
					Draretro = draretro,
					IsApplicationManaged = true,
					Iuid = iuid,
					Level = LoggingLevel.Info,
					LicenseCode = licenseInfo?.LicenseContractCode,
					LicenseKeyIdentifier = licenseInfo?.Id,
					Parameters = null,
					PoolIdentity = Manager.GetPoolIdentity(owner, executionOptions),
					PartyUid = executionOptions.PartyUid ?? Manager.GetPartyUid(owner, executionOptions),
					ShownToUser = false,
					SqlStatement = null,
					TimeOccurredUtc = CustomerServiceClientUtility.GetUtcNowCorrected(owner, executionOptions),
					WindowTitle = null,
					IpV6AddressExternalSender = BaseSystemHelper.GetIpV6AddressDeviceExternal(
						owner,
						executionOptions,
						Manager,
						draretro,
						iuid),
					IpV6PortExternalSender = null,
					StackTrace = null,
					ExceptionRaised = null,
					ProviderObjectId = ObjectId,
					ClientId = null
				};

			// Sends the message through Manager; the boolean result decides the reported row
			// count.
			var sent = CustomerServiceClientUtility
				.SendEventLoggingMessageToCustomerService(owner, executionOptions, Manager,
					loggingMessage, null);

			// The status is Successful whether or not the send succeeded; only RowsInserted, 1
			// when sent and 0 otherwise, tells the difference.
			var response = new InsertResponse(null, 0, null);

			if (sent)
				response.RowsInserted = 1;

			return (ActionResultStatus.Successful, response);
		}
		catch (Exception ex)
		{
			// Attaches the parameter list text and the qualified table name to the exception data
			// before rethrowing, so whoever handles it can see which insert failed.
			ex.Data.AddOrKeepUntyped(owner, executionOptions,
				"draritix-data-dictionary-insert-parameter-list", parameterList.ToString(), false);
			ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-data-dictionary-insert-table-name",
				fullQualifiedName,
				false);
			throw;
		}
	}

	internal void AddInternetFetchResult(GlobalState owner, ExecutionOptions executionOptions, InternetFetchResult internetFetchResult)
	{
		// Every access to internetFetchResults holds the internetFetchResultsLock lock, which is what keeps the list consistent across
		// threads.
		lock (internetFetchResultsLock)
		{
			if (internetFetchResults.Count >= MaximumInternetFetchResults)
			{
				// Trims the oldest entries so the list holds at most MaximumInternetFetchResults items once the new one is
				// added. Example: with MaximumInternetFetchResults = 5 and 5 items held, 5 - 5 + 1 = 1 item is removed,
				// leaving room for one. If the count somehow exceeds MaximumInternetFetchResults, the extra entries are
				// removed too.
				internetFetchResults.RemoveRange(0, internetFetchResults.Count - MaximumInternetFetchResults + 1);
			}

			internetFetchResults.Add(internetFetchResult);
		}
	}

	/// <summary>
	/// Returns a new list copied while holding the lock, so callers can enumerate it without the
	/// lock while other threads keep adding entries; the items themselves are shared, not copied.
	/// </summary>
	private List<InternetFetchResult> GetInternetFetchResults()
	{
		lock (internetFetchResultsLock)
		{
			return new List<InternetFetchResult>(internetFetchResults);
		}
	}

	/// <summary>
	/// Returns false only when OS-level access is not allowed and the named provider is an OS-level
	/// provider. Otherwise it returns true, and when isOsLevelAllowed is true the provider is not
	/// checked at all.
	/// </summary>
	private static bool RestrictOsQueries(GlobalState owner, ExecutionOptions executionOptions, bool isOsLevelAllowed,
		string providerName)
	{
		return isOsLevelAllowed || !KnownProviders.IsOsLevelProvider(owner, executionOptions, providerName);
	}
}
