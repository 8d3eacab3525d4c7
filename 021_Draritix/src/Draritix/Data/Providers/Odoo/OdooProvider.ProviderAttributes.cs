/*
 * Describes the provider to the host: its identity strings, support links, credential modes, icons
 * and the four connection settings it adds to the base class's list. Each setting is an attribute
 * object whose getter and setter delegates forward to accessor methods of this class, so the
 * attribute list holds no values itself. Error responses from the HTTP layer are parsed here as
 * JSON messages and turned into OData-style errors the base class can act on, or left unmapped
 * when the text does not fit. Requests carry the stored password as a bearer token, and the login
 * step does nothing beyond reporting success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Odoo.Errors;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo;

/// <summary>
/// Data provider for Odoo.
/// </summary>
public partial class OdooProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
	#region Privates

	/// <summary>
	/// Second name for LastRecordId: get and set pass straight through, so a write through either
	/// name changes the same stored value.
	/// </summary>
	private long? NullableLongValue
	{
		get => LastRecordId;
		set => LastRecordId = value;
	}

	#endregion Privates

	#region Overrides of ProviderBase

	/// <inheritdoc />
	public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
	{
		// Starts from the base class's attributes, so the entries added below extend that list
		// rather than replace it.
		var toReturn = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

		// Server host attribute. Its value lives behind GetServerHostName and SetServerHostName,
		// and the attribute only forwards to them. Like the database entry, it passes no category,
		// unlike the two later entries placed under Advanced.
		toReturn.Add(
			owner,
			executionOptions,
			new ProviderAttribute<string>(
				owner,
				executionOptions,
				sqlExecutionStep,
				typeof(OdooProvider),
				"server",
				"{res:fenladex_odoo_server_name}",
				"{res:fenladex_pae_odo_server_desc}",
				null,
				(_, _, _) => null,
				(owner, executionOptions, sqlExecutionStep) => GetServerHostName(owner, executionOptions, sqlExecutionStep),
				(owner, executionOptions, sqlExecutionStep, value) => SetServerHostName(owner, executionOptions, sqlExecutionStep, value),
				false,
				true,
				true,
				true,
				default(ProviderAttributeValueDisplaySecurityLevel),
				null,
				10,
				null,
				true,
				false,
				false,
				false,
				false,
				default(ProviderAttributeValueKind),
				null,
				true
			));

		// Database attribute, built the same way as the server entry, with GetDatabase and
		// SetDatabase as its accessors.
		toReturn.Add(
			owner,
			executionOptions,
			new ProviderAttribute<string>(
				owner,
				executionOptions,
				sqlExecutionStep,
				typeof(OdooProvider),
				"database",
				"{res:fenladex_odoo_database}",
				"{res:fenladex_pae_odo_database_desc}",
				null,
				(_, _, _) => null,
				(owner, executionOptions, sqlExecutionStep) => GetDatabase(owner, executionOptions, sqlExecutionStep),
				(owner, executionOptions, sqlExecutionStep, value) => SetDatabase(owner, executionOptions, sqlExecutionStep, value),
				false,
				true,
				true,
				true,
				default(ProviderAttributeValueDisplaySecurityLevel),
				null,
				20,
				null,
				true,
				false,
				false,
				false,
				false,
				default(ProviderAttributeValueKind),
				null,
				true
			));

		// Context language attribute in the Advanced category. Compared with the server and
		// database entries, the first boolean after the setter and the final argument are both
		// flipped.
		toReturn.Add(
			owner,
			executionOptions,
			new ProviderAttribute<string>(
				owner,
				executionOptions,
				sqlExecutionStep,
				typeof(OdooProvider),
				"context-language",
				"{res:fenladex_odoo_context_language}",
				"{res:fenladex_pae_odo_context_language_dsc}",
				null,
				(_, _, _) => null,
				(owner, executionOptions, sqlExecutionStep) => GetContextLanguage(owner, executionOptions, sqlExecutionStep),
				(owner, executionOptions, sqlExecutionStep, value) => SetContextLanguage(owner, executionOptions, sqlExecutionStep, value),
				true,
				true,
				true,
				true,
				default(ProviderAttributeValueDisplaySecurityLevel),
				null,
				30,
				ProviderAttributeCategories.Advanced,
				true,
				false,
				false,
				false,
				false,
				default(ProviderAttributeValueKind),
				null,
				false
			));

		// Boolean attribute whose first delegate yields true where the string entries above yield
		// null. Reads and writes go through GetSkipErrorOnNoAccess and SetSkipErrorOnNoAccess.
		toReturn.Add(
			owner,
			executionOptions,
			new ProviderAttribute<bool>(
				owner,
				executionOptions,
				sqlExecutionStep,
				typeof(OdooProvider),
				"skip-error-on-no-access",
				"Skip error on no access",
				"Skip the rows of a model on which Odoo reports an access error instead of raising an error.",
				null,
				(_, _, _) => true,
				(owner, executionOptions, sqlExecutionStep) => GetSkipErrorOnNoAccess(owner, executionOptions, sqlExecutionStep),
				(owner, executionOptions, sqlExecutionStep, value) => SetSkipErrorOnNoAccess(owner, executionOptions, sqlExecutionStep, value),
				true,
				true,
				true,
				true,
				default(ProviderAttributeValueDisplaySecurityLevel),
				null,
				40,
				ProviderAttributeCategories.Advanced,
				true,
				false,
				false,
				false,
				false,
				default(ProviderAttributeValueKind),
				null,
				false
			));

		return toReturn;
	}

	#region Id's

	/// <inheritdoc />
	public override string Name => "Odoo";

	/// <inheritdoc />
	public override string DisplayName => "Odoo";

	/// <inheritdoc />
	public override string ShortName => "odoo";

	/// <inheritdoc />
	public override string Abbreviation => "odo";

	/// <inheritdoc />
	public override string Description => "{res:fenladex_odoo_provider_description_text}";

	#endregion

	#region Links

	/// <inheritdoc />
	public override string Documentation => "";

	/// <inheritdoc />
	public override string PlatformTechnicalDocumentationURL => "https://www.odoo.com/documentation/16.0/developer/api/external_api.html";

	/// <inheritdoc />
	public override string PlatformTechnicalSupportEmailAddress => null;

	/// <inheritdoc />
	public override string PlatformTechnicalSupportUrl => null;

	/// <inheritdoc />
	public override string PlatformTechnicalSupportPhoneNumber => null;

	/// <inheritdoc />
	public override string PlatformTechnicalSupportDiscordCommunity => null;

	/// <inheritdoc />
	public override string PlatformFunctionalDocumentationURL => null;

	/// <inheritdoc />
	public override string PlatformFunctionalSupportEmailAddress => null;

	/// <inheritdoc />
	public override string PlatformFunctionalSupportUrl => null;

	/// <inheritdoc />
	public override string PlatformFunctionalSupportPhoneNumber => null;

	/// <inheritdoc />
	public override string PlatformFunctionalSupportDiscordCommunity => null;

	/// <inheritdoc />
	public override string PlatformMarketplaceUrl => null;

	#endregion

	#region Credentials

	/// <inheritdoc />
	public override string DefaultUserLogonCode => null;

	/// <inheritdoc />
	public override string DefaultPassword => null;

	/// <inheritdoc />
	public override Editability UserLogonCodeMode => Editability.Editable;

	/// <inheritdoc />
	public override Editability PasswordMode => Editability.Editable;

	/// <inheritdoc />
	public override Guid DefaultConnectionId => Guid.Parse("9DF1540A-C0FE-41CC-93FA-9CD905CADC71");

	/// <inheritdoc />
	public override string UserLogOnCodeLabel => null;

	/// <inheritdoc />
	public override string PasswordLabel => null;

	/// <inheritdoc />
	public override string PasswordHint => null;

	#endregion

	#region Ui

	/// <inheritdoc />
	public override string IconResourceName16 => "odoo_16.png";

	/// <inheritdoc />
	public override string IconResourceName32 => "odoo_32.png";

	/// <inheritdoc />
	public override string UserLogonCodeHint => null;

	#endregion Ui

	/// <inheritdoc />
	public override string DocumentationURL => null;

	/// <inheritdoc />
	public override string DownloadImplementationURL => null;

	/// <inheritdoc />
	public override bool IsProductionUseAllowed => true;

	/// <inheritdoc />
	public override bool IsPublicDataSource => false;

	/// <inheritdoc />
	public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => global::App.Discretion.FieldTypeMap.TypesByFieldName;

	/// <inheritdoc />
	public override bool IsCommunityEdition => false;

	/// <inheritdoc />
	public override bool IsInfluencerMaximumNumberOfJoins => true;

	/// <inheritdoc />
	public override int? SupportedEdmVersion => null;

	/// <inheritdoc />
	public override ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string responseText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
	{
		// Only text that might be JSON is parsed. Anything else goes straight to the debug trace
		// below and yields null, so the caller gets no mapped error instructions.
		if (DataUtility.IsTextPossiblyJson(responseText))
		{
			// The qualified object name is put into the mapped error for context. It stays null
			// when no object definition is passed.
			var fullName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

			Message theMessage;

			try
			{
				// Deserialization can still yield null, for example for the literal text null. The
				// pattern check below covers that case.
				theMessage = JsonConvert.DeserializeObject<Message>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings)!;
			}
			catch (JsonReaderException)
			{
				// Text that looks like JSON but fails to read is raised as an exception rather
				// than mapped. The raw response goes into the message, and a copy cut to 4096
				// characters is attached under the data key for diagnosis.
				var toThrow = new DraritixSqlException(owner, executionOptions, "itgenodo087", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo087_msg_par1"), responseText));
				toThrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-json", responseText?.CutOutWithEllipsis(4096));

				throw toThrow;
			}

			// A message that parses but has no error list, or an empty one, falls through to the
			// unmapped path and returns null.
			if (theMessage is { Errors: not null } && theMessage.Errors is not null && theMessage.Errors.Count > 0)
			{
				var builder = new StringBuilder(256);

				// All error messages are joined with a comma and a space. For example, the
				// messages "Denied" and "Missing" become "Denied, Missing".
				builder.Append(StringifyFormat.JoinNull(", ", theMessage.Errors.Select(i => i.Message)));

				// Only the field of the first error is kept, even if later errors name other
				// fields. The result is null if that first error has none.
				var theField = theMessage.Errors.Select(i => i.Field).FirstOrDefault();

				// The provider name, object name and partition code are passed along so the error
				// can be traced to where it came from.
				var toReturn = new OData3Error(owner, executionOptions, theField, builder.ToString(), null, null, null, occurredUtc, Name, fullName, partitionCode);

				DraritixTrace.WriteLine(owner, executionOptions, $"Mapped Odoo error to {toReturn.Label}, from {responseText?.CutOutWithEllipsis(512)}", "itgenodo022", LoggingLevel.Debug);

				return new ODataErrorProcessingInstructions(toReturn);
			}
		}

		// Reached both for non-JSON text and for JSON that carries no errors. The trace shows at
		// most 512 characters of the response.
		DraritixTrace.WriteLine(owner, executionOptions, "Could not map text to Odoo error: " + responseText?.CutOutWithEllipsis(512), "itgenodo021", LoggingLevel.Debug);

		return null;
	}

	#endregion Overrides of ProviderBase

	#region DataProviderForObject

	/// <inheritdoc />
	public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
	{
		// Every object is reported as licensed. No check is made on the definition or the query.
		return true;
	}

	#endregion DataProviderForObject

	#region Overrides of JsonProviderFromHttpBase

	/// <inheritdoc />
	protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
	{
		// No login request is sent and the credentials are not read. Authentication happens on
		// each request in AddAuthenticationToRequest instead.
		return true;
	}

	/// <inheritdoc />
	protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
	{
		// Every outgoing request carries the Password property as a bearer token. A null or empty
		// password still produces the header, with nothing after "Bearer ".
		request.Headers.Add("Authorization", $"Bearer {Password}");
	}

	#endregion
}
