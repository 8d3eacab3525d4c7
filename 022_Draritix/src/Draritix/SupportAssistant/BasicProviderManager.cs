/*
 * Implements IBasicProviderManager for the support assistant, which has no open session, signed-in
 * user or billing setup. Most getters return null, false, zero or fixed values, and every setter
 * does nothing. Every translation method returns its input unchanged and reports the translation
 * as found. Session variables are created once with the default customer service session id, while
 * the application, version and instance id come from Utility. Unexpected exceptions are forwarded
 * to Utility.ReportException and always reported as handled.
 */
using System;

using Draritix.Basics;

namespace Draritix.SupportAssistant;

internal class BasicProviderManager : IBasicProviderManager
{
	/// <summary>
	/// The same empty UserInformation instance is returned by every GetPlatformUserInfo call.
	/// </summary>
	private readonly UserInformation _userInformation = new();

	public BasicProviderManager(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Created once, so every caller of SessionVariables shares this instance tied to the
		// default session id.
		SessionVariables = new SessionVariables(owner, executionOptions, CustomerServiceClientUtility.DefaultSessionId, null, null);
	}

	public SessionVariables SessionVariables { get; }
	public Application Application => Utility.SupportAssistantApplication;
	public string ApplicationName => "Draritix Support Assistant";
	public string ApplicationVersion(GlobalState owner, ExecutionOptions executionOptions) => Utility.GetAssemblyVersionLabel(owner, executionOptions);

	/// <summary>
	/// There is no signed-in user, so there is no log-on code.
	/// </summary>
	string IBasicProviderManager.GetUserLogOnCode(GlobalState owner, ExecutionOptions executionOptions) => null;

	UserInformation IBasicProviderManager.GetPlatformUserInfo(GlobalState owner, ExecutionOptions executionOptions) => _userInformation;

	public bool IsOpened => false;
	public bool IsOpening => false;

	public string SessionId => null;
	/// <summary>
	/// The instance id is the installation id, also exposed through the interface's Draretro.
	/// </summary>
	public string InstanceId => Utility.InstallationDraretro;
	string IBasicProviderManager.Draretro => InstanceId;
	public long LastUsedSessionIOId => 0;

	public string LastUsedGuiAction => null;
	public string LastUsedDatabase => null;
	public string LoggingGuiAction => null;
	public DateTime? LastAuthenticatedTimeUtc => null;

	/// <summary>
	/// Since GetBillingId here always returns null, the result is the license contract code, or
	/// "L-UNK" when the license info is null or its code is empty.
	/// </summary>
	public string GetBillingIdNotNull(GlobalState owner, ExecutionOptions executionOptions)
	{
		string billingId = GetBillingId(owner, executionOptions);

		if (string.IsNullOrEmpty(billingId))
		{
			billingId = LicenseUtility.GetLicenseInfo(owner, executionOptions)?.LicenseContractCode;
		}

		if (string.IsNullOrEmpty(billingId))
		{
			billingId = "L-UNK";
		}

		return billingId;
	}

	public string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text) => text;

	/// <summary>
	/// Sets foundTranslation to true although no lookup takes place, so callers never fall back to
	/// their own defaults.
	/// </summary>
	public string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, out bool foundTranslation)
	{
		foundTranslation = true;

		return text;
	}

	public string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode, out bool foundTranslation)
	{
		foundTranslation = true;

		return text;
	}

	public string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode) => text;

	public string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text) => text;

	public string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode) => text;

	public string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text, out bool foundTranslation)
	{
		foundTranslation = true;

		return text;
	}

	public string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string text, string languageCode, out bool foundTranslation)
	{
		foundTranslation = true;

		return text;
	}

	/// <summary>
	/// Only messageId and the exception are used; the flags for asking, showing the error and the
	/// level are ignored, and true is always returned.
	/// </summary>
	public bool HandleUnexpectedException(
		GlobalState owner, 
		ExecutionOptions executionOptions, 
		Guid? messageId,
		Exception exceptionRaised,
		bool                  askContinue                  = false, 
		string                customErrorMessage           = null, 
		bool                  showErrorToUser              = true, 
		string              parameters                   = null, 
		LoggingLevel       level                        = (LoggingLevel)7,
		string              applicationNameWithVersion   = null,
		string              applicationName              = null,
		string              applicationVersion           = null,
		IBasicProviderInfo originatingProvider          = null)
	{
		Utility.ReportException(owner, executionOptions, messageId, exceptionRaised);

		return true;
	}

	public void SendUsageStatistics(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Nothing to do.
	}

	/// <summary>
	/// Always "en", regardless of the language App.OnStartup may have set in
	/// Utility.CurrentLanguage.
	/// </summary>
	public string GetLanguageCode(GlobalState owner, ExecutionOptions executionOptions) => "en";

	public string GetBillingId(GlobalState owner, ExecutionOptions executionOptions) => null;

	public void SetBillingId(
		GlobalState owner,
		ExecutionOptions          executionOptions,
		string      value)
	{
		// No-op.
	}

	public string GetBillingPoolIdentityId(GlobalState owner, ExecutionOptions executionOptions) => null;

	public void SetBillingPoolIdentityId(
		GlobalState owner,
		ExecutionOptions          executionOptions,
		string      value)
	{
		// No-op.
	}

	public string GetIuidSourceAlias(GlobalState owner, ExecutionOptions executionOptions) => null;

	public void SetIuidSourceAlias(
		GlobalState owner,
		ExecutionOptions          executionOptions,
		string      value)
	{
		// No-op.
	}

	public string GetBillingReference(GlobalState owner, ExecutionOptions executionOptions) => null;

	public void SetBillingReference(
		GlobalState owner,
		ExecutionOptions          executionOptions,
		string      value)
	{
		// No-op.
	}

	public string GetPoolIdentity(GlobalState owner, ExecutionOptions executionOptions) => null;

	public void SetPoolIdentity(
		GlobalState owner,
		ExecutionOptions          executionOptions,
		string      value)
	{
		// No-op.
	}

	public Guid? GetPartyUid(GlobalState owner, ExecutionOptions executionOptions) => null;

	public void SetPartyUid(
		GlobalState owner,
		ExecutionOptions          executionOptions,
		Guid?       value)
	{
		// No-op.
	}

	/// <summary>
	/// Always false, so no date correction is requested.
	/// </summary>
	public bool CorrectInvalidDates => false;
}
