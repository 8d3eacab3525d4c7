/*
 * Sets up the connection side of an Odoo provider over JSON-RPC. It holds fixed rate-limit,
 * discovery and paging settings, and it turns a user-given server name into a JSON-RPC endpoint
 * and a database name. CheckUrls derives the endpoint, fills DatabaseName when it is empty, then
 * probes the URL. It accepts the URL only when the server answers with the Bad Request that marks
 * invalid JSON, and otherwise throws with a code naming the kind of failure. ServerName,
 * DatabaseName, the language map and the context language live in inherited base properties, so
 * they share state with base-class code using those properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Odoo.JsonRpc.Request;
using Draritix.Data.Providers.Odoo.JsonRpc.Response;
using Draritix.Data.Providers.Odoo.JsonRpc.Response.SearchRead;
using Microsoft.OData.Edm;
using Newtonsoft.Json;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.Odoo;

/// <summary>
/// <para xml:lang="en">Driver for Odoo (https://github.com/odoo/odoo), over JSON-RPC.
/// Every model of the database is a table, for instance sale.order, res.partner or account.move,
/// and rows are read with the rights of the connecting user.</para>
/// 
/// <para xml:lang="nl">Driver voor Odoo (https://github.com/odoo/odoo), over JSON-RPC.
/// Elk model van de database is een tabel, bijvoorbeeld sale.order, res.partner of account.move,
/// en rijen worden gelezen met de rechten van de aanmeldende gebruiker.</para>
/// </summary>
public partial class OdooProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
	/// <summary>
	/// Together with the slot count below, rate limiting uses windows of 60000 ms with 600 slots
	/// each.
	/// </summary>
	public override long DefaultSlotbasedRateLimitLengthMs =>
		60000;

	public override long
		DefaultSlotbasedRateLimitLengthSpecificationMs =>
		60000;

	public override int? DefaultSlotbasedRateLimitSlots =>
		600;

	public override Guid DiscoveryGroupId =>
		SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

	public override string DiscoveryGroupName =>
		"{res:fenladex_business_apps}";

	public override int DiscoveryGroupSortingOrder =>
		3000;

	public override string DiscoveryGroupIconResourceName16 =>
		"business_apps_16.png";

	public override string DiscoveryGroupIconResourceName32 =>
		"business_apps_32.png";

	public override int DiscoveryDatabaseSortingOrder =>
		2510;

	public override bool SupportsSimpleFilterUpdate =>
		false;

	public override bool SupportsSimpleFilterDelete =>
		false;

	public override int PageSize =>
		500;

	protected override void ResetCache(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep
	)
	{
		base.ResetCache(
			owner,
			executionOptions,
			sqlExecutionStep
		);

		// Tracks whether anything was cleared, so the trace line is written only when a cached
		// value existed; resetting an already empty cache stays silent.
		Boolean reset = false;

		if (NullableLongValue != null)
		{
			reset = true;

			NullableLongValue = null;
		}

		if (reset)
		{
			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				"Reset Odoo caches.",
				"itgenodo001"
			);
		}
	}

	private readonly Object packagesLock = new();

	/// <summary>
	/// <para xml:lang="en">Create an Odoo provider.</para>
	/// 
	/// <para xml:lang="nl">Levert een Odoo provider af.</para>
	/// </summary>
	/// <param name="owner">
	///   <para xml:lang="en">Context in which is executed.</para>
	/// 
	///   <para xml:lang="nl">Context waarin uitgevoerd wordt.</para>
	/// </param>
	/// <param name="executionOptions">
	///   <para xml:lang="en">Options for execution.
	///   Tracing is done to <paramref name="executionOptions"/>.Tracer.</para>
	/// 
	///   <para xml:lang="nl">Opties voor uitvoering.
	///   Het traceren wordt gedaan naar <paramref name="executionOptions"/>.Tracer.</para>
	/// </param>
	/// <param name="sqlExecutionStep">
	///   <para xml:lang="en">Parent for logging.</para>
	/// 
	///   <para xml:lang="nl">Ouder voor logboekregistratie.</para>
	/// </param>
	/// <returns>
	///   <para xml:lang="en">Odoo provider.</para>
	/// 
	///   <para xml:lang="nl">Odoo provider.</para>
	/// </returns>
	public OdooProvider(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep
	)
		: base(
			owner,
			executionOptions,
			sqlExecutionStep
		)
	{
	}

	public override void CheckUrls(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep
	)
	{
		DraritixTrace.WriteLine(
			owner,
			executionOptions,
			"Configure URLs of Odoo provider.",
			"itgenodo002",
			ServerName
		);

		// Nothing can be derived from an empty server name, so this is a validation error before
		// any URL work.
		if (String.IsNullOrEmpty(ServerName))
		{
			throw new ValidationException(
				owner,
				executionOptions,
				"itgenodo005",
				Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_odo005_msg"
				),
				Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_odo005_hint"
				)
			);
		}

		// Lowercased first, so URL matching and any database name taken from the server name are
		// lowercase.
		String serverNameLower = ServerName.ToLower();

		String url;

		if (
			Uri.TryCreate(
				serverNameLower,
				UriKind.Absolute,
				out Uri? validatedUri
			)
		)
		{
			// For a URL on the hosted Odoo domain, group 2 takes what lies between the scheme and
			// that domain; for example host 'acme' gives database 'acme', and any typed path is
			// replaced by /jsonrpc.
			Match match =
				Regex.Match(
					validatedUri.AbsoluteUri,
					@"(.*\/\/)?(.*)\.odoo\.com.*"
				);

			if (match.Success)
			{
				String databaseName =
					match.Result("$2");

				url =
					$"https://{databaseName}.odoo.com/jsonrpc";

				if (String.IsNullOrEmpty(DatabaseName))
				{
					DatabaseName =
						databaseName;
				}
			}
			else
			{
				// A URL already containing /jsonrpc anywhere is used unchanged, query included.
				Match
					matchJsonRpcImplicit =
					Regex.Match(
						validatedUri.AbsoluteUri,
						@"(.*\/\/)?.*\/jsonrpc.*"
					);

				if (matchJsonRpcImplicit.Success)
				{
					url =
						validatedUri.AbsoluteUri;
				}
				else
				{
					// Because the relative part starts with a slash, it replaces the whole path
					// instead of being appended; a server given with path /erp still gets /jsonrpc
					// at the root.
					Uri jsonRpcUri =
						new(
							validatedUri,
							"/jsonrpc"
						);

					url =
						jsonRpcUri
							.AbsoluteUri;
				}
			}
		}
		else
		{
			// Not an absolute URI: a dotted name is used as an HTTPS host, while a bare name such
			// as 'acme' becomes a subdomain of the hosted Odoo domain.
			if (serverNameLower.Contains("."))
			{
				url =
					$"https://{serverNameLower}/jsonrpc";
			}
			else
			{
				url =
					$"https://{serverNameLower}.odoo.com/jsonrpc";
			}

			// The default database name here is the whole lowercased name, dots included.
			if (String.IsNullOrEmpty(DatabaseName))
			{
				DatabaseName =
					serverNameLower;
			}
		}

		// Catches names whose characters make the built URL invalid; for example 'a b' has no dot
		// and yields a host containing a space.
		if (!Uri.IsWellFormedUriString(
				url,
				UriKind.Absolute
			))
		{
			throw new DraritixSqlException(
				owner,
				executionOptions,
				"itgenodo095",
				Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_odo095_msg_par1"
				).FormatSafe(
					url
				),
				Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_odo095_hint"
				)
			);
		}

		// Absolute URLs outside the hosted domain never fill in a database name, so for them a
		// name must have been set beforehand.
		if (String.IsNullOrEmpty(DatabaseName))
		{
			throw new DraritixSqlException(
				owner,
				executionOptions,
				"itgenodo014",
				Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_odo014_msg"
				),
				Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_odo014_hint"
				)
			);
		}

		// Determine failure type.

		Boolean success;
		String
			link,
			reason,
			body;

		// A normal answer means the URL served something other than a JSON-RPC endpoint, so every
		// successful return counts as failure, coded by body: empty, containing
		// 'current-password', or anything else.
		try
		{
			body =
				GetProbeAnswer(
					owner,
					executionOptions,
					Manager,
					url,
					null,
					out _,
					"application/json",
					"application/json",
					null,
					null
				);

			success =
				false;

			reason =
				body;

			if (String.IsNullOrEmpty(body))
			{
				link =
					"itgenodo152";
			}
			else if (body.Contains("current-password"))
			{
				link =
					"itgenodo153";
			}
			else
			{
				link = "itgenodo092";
			}
		}
		catch (Exception eGetFailed)
		{
			// Only the message codes itgenhhr019 and itgenhhr127 that wrap a DraritixHttpException
			// with a payload can lead to success; each other case gets its own code so the cause
			// can be told apart.
			if (eGetFailed is ValidationException validationException)
			{
				if (
					validationException.MessageCode == "itgenhhr019"
					|| validationException.MessageCode == "itgenhhr127"
				)
				{
					if (validationException.InnerException is
						DraritixHttpException innerException)
					{
						if (innerException.ResponsePayload != null)
						{
							body =
								innerException.ResponseBody;

							// A Bad Request whose body is or contains 'Invalid JSON data' marks a
							// live endpoint; the two cases differ only in message code.
							if (innerException.StatusCode ==
								HttpStatusCode.BadRequest)
							{
								if (body == "Invalid JSON data")
								{
									success =
										true;
									link =
										"itgenodo112";
									reason =
										body;
								}
								else if (
									!String.IsNullOrEmpty(body)
									&& body.Contains(
										"Invalid JSON data"
									)
								)
								{
									success =
										true;
									link =
										"itgenodo120";
									reason =
										body;
								}
								else
								{
									success =
										false;
									link =
										"itgenodo113";
									reason =
										body;
								}
							}
							else if (innerException.StatusCode ==
								HttpStatusCode.Forbidden)
							{
								success =
									false;
								link =
									"itgenodo114";
								reason =
									@"Forbidden";
							}
							else
							{
								success =
									false;
								link =
									"itgenodo115";
								reason =
									@"Other";
							}
						}
						else
						{
							success =
								false;
							link =
								"itgenodo116";
							reason =
								@"No response payload";
						}
					}
					else
					{
						success =
							false;
						link =
							"itgenodo117";
						reason =
							@"Not an HTTP failure";
					}
				}
				else
				{
					success =
						false;
					link =
						"itgenodo118";
					reason =
						validationException.MessageCode;
				}
			}
			else
			{
				success =
					false;
				link =
					"itgenodo119";
				reason =
					@"Not ValidationException";
			}
		}

		// The message text is the same for all failures; the code in link and the reason stored in
		// the exception data show which branch was taken.
		if (!success)
		{
			DraritixSqlException exception = new(
				owner,
				executionOptions,
				link,
				Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_odo_odo119_msg"
				),
				Translations.GetTranslationOfKey(
					owner,
					executionOptions,
					"fenladex_odo_odo119_hint"
				),
				null,
				url
			);

			exception
				.Data
					.AddOrKeepUntyped(
						owner,
						executionOptions,
						"draritix-odoo-open-fail-explanation",
						reason
					);

			throw
				exception;
		}

		// The API base URL is set only after a successful probe and before base.CheckUrls, so the
		// base checks run against the derived endpoint.
		SetApiBaseUrl(
			owner,
			executionOptions,
			url
		);

		base.CheckUrls(
			owner,
			executionOptions,
			sqlExecutionStep
		);
	}

	/// <summary>
	/// Stored in the inherited ServerUrl property, so it shares that value with the base class.
	/// </summary>
	public String? ServerName
	{
		get => ServerUrl;
		private set => ServerUrl = value;
	}

	/// <summary>
	/// Stored in the inherited UserLogin property; CheckUrls may fill it through the private
	/// setter.
	/// </summary>
	public String? DatabaseName
	{
		get => UserLogin;
		private set => UserLogin = value;
	}

	public Boolean SkipErrorOnNoAccess { get; set; } = true;

	/// <summary>
	/// Lookup for SetContextLanguage, kept in the inherited LanguagesByCode property; while it is
	/// null, languages are not checked.
	/// </summary>
	private Dictionary<string, ResLang>? LanguageMap
	{
		get => LanguagesByCode;
		set => LanguagesByCode = value;
	}

	/// <summary>
	/// Returns the value SetContextLanguage stored in the inherited SessionKey property.
	/// </summary>
	public String? GetContextLanguage(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep
	)
	{
		return SessionKey;
	}

	public void SetContextLanguage(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		string? value
	)
	{
		// Clearing the language, or setting it before the map is loaded, stores the value as given
		// without validation.
		if (String.IsNullOrEmpty(value) || LanguageMap == null)
		{
			SessionKey =
				value;

			return;
		}

		if (LanguageMap.TryGetValue(
				value,
				out ResLang? resLang
			))
		{
			// Stores the matched entry's Code, which may differ from the key used for the lookup.
			SessionKey =
				resLang.Code;

			return;
		}

		String suggestions;

		// With at most 16 languages the whole sorted key list is suggested; larger maps suggest
		// only keys similar to the given value.
		if (LanguageMap.Count <= 16)
		{
			String[] xmlIds =
				LanguageMap.Keys.ToArray();

			Array.Sort(
				xmlIds
			);

			suggestions = StringifyFormat.JoinNull(
				", ",
				xmlIds
			);
		}
		else
		{
			suggestions = value.GetSimilarAlternatives(
				owner,
				executionOptions,
				LanguageMap.Keys
			);
		}

		throw new DraritixSqlException(
			owner,
			executionOptions,
			"itgenodo150",
			Translations.GetTranslationOfKey(
				owner,
				executionOptions,
				"fenladex_odo_odo150_msg_par1"
			).FormatSafe(
				value
			),
			Translations.GetTranslationOfKey(
				owner,
				executionOptions,
				"fenladex_odo_odo150_hint_par2"
			).FormatSafe(
				value,
				suggestions
			)
		);
	}
}
