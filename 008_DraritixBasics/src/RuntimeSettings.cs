using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// The runtime settings of an Draritix process: a kernel parameter, read once when the
/// process starts, on .NET 10 only.
/// </summary>
public static class RuntimeSettings
{
	/// <summary>
	/// The section name in the configProperties of the runtimeconfig.json, and the
	/// ConfigurationJson name of the RuntimeHostConfigurationOption in the project file.
	/// </summary>
	public const string SECTION_NAME = "Draritix";

	/// <summary>
	/// The file name prefix of the sample.
	/// </summary>
	public const string SAMPLE_FILE_NAME_PREFIX = "runtimeconfig";

	private const string SAMPLE_INTRODUCTION =
		"These are runtime settings, which are almost never changed, like the kernel parameters of an operating system. They are read once when the process starts, on .NET 10 only. Put the section Draritix in the configProperties of the runtimeconfig.json of the application, or give a RuntimeHostConfigurationOption named Draritix in the project file the same JSON text as its value. A value which is absent keeps the value shown here.";

	private static readonly JsonSerializerOptions BIND_OPTIONS =
		new()
		{
			PropertyNameCaseInsensitive = true,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true
		};

	private static readonly JsonSerializerOptions WRITE_OPTIONS =
		new()
		{
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
		};

	private static readonly Lazy<DraritixRuntimeSettings> CURRENT =
		new(Bind);

	private static readonly List<(string Message, string MessageCode, LoggingLevel LoggingLevel)>
		DEFERRED_TRACES = [];

	private static GlobalState? globalState;

	private static ExecutionOptions? executionOptions;

	private static int traceScheduled;

	private static (GlobalState? GlobalState, ExecutionOptions ExecutionOptions) LOGGING_CONTEXT()
	{
		// The logging context is created on first use, not at startup, because logging may not be
		// ready while the settings are still being bound.
		globalState ??= GlobalState.ForAuto(nameof(RuntimeSettings), "TraceContext");

		var localExecutionOptions =
			ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalState, ref executionOptions, "TraceContext");

		return (globalState, localExecutionOptions);
	}

	/// <summary>
	/// The runtime settings of this process, read once from the section 'Draritix' of the
	/// configProperties of the runtimeconfig.json; when the section is missing, and for every
	/// value which is absent, the default shown in the sample is used.
	/// </summary>
	public static DraritixRuntimeSettings Current =>
		LaunchLoggingThread(
			CURRENT.Value);

	private static void LoggingThread()
	{
		// DEFERRED_TRACES is filled only inside the lazy Bind, which has finished before Current
		// can reach here, so the list no longer changes while it is walked.
		foreach (var (deferredMessage, deferredMessageCode, deferredLoggingLevel) in
		         DEFERRED_TRACES)
		{
			var (localGlobalState, localExecutionOptions) = LOGGING_CONTEXT();

			DraritixTrace.WriteLine(
				localGlobalState,
				localExecutionOptions,
				deferredMessage,
				deferredMessageCode,
				deferredLoggingLevel);
		}

		// Clearing is safe because the work item runs at most once; traces added after this point
		// are never written.
		DEFERRED_TRACES.Clear();
	}

	/// <summary>
	/// The JSON text with every secret of it masked out with <c>***</c>, for use in the traced
	/// messages of the runtime settings.
	/// </summary>
	public static string MaskedText(string json)
	{
		try
		{
			return
				Masked(
					JsonNode.Parse(
						json,
						null,
						new()
						{
							CommentHandling = JsonCommentHandling.Skip,
							AllowTrailingCommas = true
						}));
		}
		catch (JsonException)
		{
			// The message leaves out the text that could not be parsed, because that text may
			// still hold a secret.
			return "(not JSON)";
		}
	}

	/// <inheritdoc cref="MaskedText" />
	private static string Masked(JsonNode? node)
	{
		// A JSON literal null parses to a null node, which has no secrets and is written back as
		// "null".
		if (node == null)
		{
			return "null";
		}

		MaskSecrets(
			node,
			typeof(DraritixRuntimeSettings));

		return node.ToJsonString(WRITE_OPTIONS);
	}

	/// <inheritdoc cref="MaskedText" />
	private static void MaskSecrets(JsonNode? node, Type type)
	{
		if (node is not JsonObject jsonObject)
		{
			return;
		}

		foreach (var property in
		         type.GetProperties(
			         BindingFlags.Public | BindingFlags.Instance))
		{
			// The key is looked up case-insensitively, as BIND_OPTIONS binds it, so that a secret
			// written as "password" or "PASSWORD" is masked as well.
			var propertyName =
				jsonObject
					.Select(
						static keyValue => keyValue.Key)
					.FirstOrDefault(
						name => string.Equals(
							name,
							property.Name,
							StringComparison.OrdinalIgnoreCase));

			var propertyValue =
				propertyName == null ?
					null :
					jsonObject[propertyName];

			if (propertyName == null ||
			    propertyValue == null)
			{
				continue;
			}

			// A secret is masked only when it is a non-empty scalar; an empty string or a nested
			// object keeps its text, so an unset secret still shows as unset.
			if (ConfigurationSampleWriter.IsSecret(
				    property,
				    property.GetCustomAttribute<JsonDocumentationAttribute>()))
			{
				if (propertyValue is JsonValue &&
				    !string.IsNullOrEmpty(
					    propertyValue.ToString()))
				{
					jsonObject[propertyName] = "***";
				}
			}
			else if (propertyValue is JsonObject &&
			         property.PropertyType.IsClass &&
			         property.PropertyType != typeof(string))
			{
				MaskSecrets(
					propertyValue,
					property.PropertyType);
			}
		}
	}

	/// <summary>
	/// The deferred traces are written once from another thread, so that the caller is never
	/// blocked by the logging.
	/// </summary>
	private static DraritixRuntimeSettings LaunchLoggingThread(
		DraritixRuntimeSettings draritixRuntimeSettings)
	{
		// The cheap volatile read skips the interlocked exchange once the traces are scheduled;
		// the exchange makes sure only one caller ever queues the work item, even when many
		// threads read Current at the same time.
		if (
			Volatile.Read(ref traceScheduled) == 0 &&
			Interlocked.Exchange(ref traceScheduled, 1) == 0
		)
		{
			ThreadPool.UnsafeQueueUserWorkItem(
				_ =>
				{
					try
					{
						LoggingThread();
					}
					catch (Exception)
					{
						// Do nothing, because logging may not be available yet.
					}
				},
				null);
		}

		return
			draritixRuntimeSettings;
	}

	private static DraritixRuntimeSettings Bind()
	{
		try
		{
			// A section given in the runtime configuration reaches the process as a string; any
			// other type gives null and so the defaults.
			var json = AppContext.GetData(SECTION_NAME) as string;

			if (string.IsNullOrWhiteSpace(json))
			{
				DEFERRED_TRACES.Add(
					("No section 'Draritix' in the configProperties of the runtimeconfig.json; the defaults of the runtime settings are in use.",
						"itgenrts001", LoggingLevel.Debug));
			}
			else
			{
				DEFERRED_TRACES.Add(
					($"Read runtime settings from the configProperties of the runtimeconfig.json: {MaskedText(json)}",
						"itgenrts002", LoggingLevel.Debug));
			}

			var runtimeSettings =
				Bind(json, out var invalidJsonMessage);

			if (invalidJsonMessage != null)
			{
				DEFERRED_TRACES.Add(
					(invalidJsonMessage,
						"itgenrts003", LoggingLevel.Warning));
			}

			// The settings are serialised after normalising, so this trace shows the values in
			// use, defaults included, with secrets masked.
			DEFERRED_TRACES.Add(
				($"Use runtime settings: {Masked(JsonSerializer.SerializeToNode(runtimeSettings, WRITE_OPTIONS))}",
					"itgenrts004", LoggingLevel.Debug));

			return
				runtimeSettings;
		}
		catch (Exception e)
		{
			DEFERRED_TRACES.Add(
				($"The runtime settings could not be read; the defaults are in use: {e.Message}",
					"itgenrts006", LoggingLevel.Warning));

			return
				Normalised(
					new());
		}
	}

	/// <summary>
	/// The runtime settings from a JSON text. <paramref name="json" /> is the JSON text of the
	/// section <see cref="SECTION_NAME" /> of the <c>configProperties</c> of a
	/// <c>runtimeconfig.json</c>. A null or empty <paramref name="json" /> gives the defaults; a
	/// JSON text which cannot be read gives the defaults and a warning. A structure can never
	/// be absent from the result.
	/// </summary>
	public static DraritixRuntimeSettings Bind(string json)
	{
		var draritixRuntimeSettings =
			Bind(
				json,
				out var invalidJsonMessage);

		// The public overload traces the warning at once, unlike the startup path, which defers
		// it.
		if (invalidJsonMessage != null)
		{
			var (localGlobalState, localExecutionOptions) =
				LOGGING_CONTEXT();

			DraritixTrace.WriteLine(
				localGlobalState,
				localExecutionOptions,
				invalidJsonMessage,
				"itgenrts003",
				LoggingLevel.Warning);
		}

		return
			draritixRuntimeSettings;
	}

	/// <inheritdoc cref="Bind(string)" />
	private static DraritixRuntimeSettings Bind(string? json, out string? invalidJsonMessage)
	{
		invalidJsonMessage = null;

		// Null, empty or whitespace-only text gives the defaults without a warning.
		if (string.IsNullOrWhiteSpace(json))
		{
			return
				Normalised(
					new());
		}

		try
		{
			return
				Normalised(
					JsonSerializer.Deserialize<DraritixRuntimeSettings>(
						json,
						BIND_OPTIONS) ??
					new());
		}
		catch (JsonException e)
		{
			invalidJsonMessage =
				$"The section '{SECTION_NAME}' of the configProperties of the runtimeconfig.json cannot be read as JSON of the runtime settings; the defaults are in use: {e.Message}";

			return
				Normalised(
					new());
		}
	}

	/// <summary>
	/// Fills a structure which is still <c>null</c>, if any, with the default, so that the
	/// structures are always present on the result. The keys of the rule groups and of the
	/// checks by message code are trimmed and compared case-insensitively.
	/// </summary>
	private static DraritixRuntimeSettings Normalised(DraritixRuntimeSettings runtimeSettings)
	{
		// Every nested structure is filled in here, so that callers can read a path such as
		// Sql.V1.CostModel without null checks; a structure added to the settings must get a line
		// here too.
		runtimeSettings.Data ??= new();
		runtimeSettings.Data.ColumnMappingCache ??= new();
		runtimeSettings.Data.DenseRows ??= new();
		runtimeSettings.Data.StatementFixedCost ??= new();
		runtimeSettings.Data.ExpressionCache ??= new();
		runtimeSettings.Data.ParseTreeCache ??= new();
		runtimeSettings.Data.QueryPlanHistory ??= new();
		runtimeSettings.Data.Providers ??= new();
		runtimeSettings.Data.Providers.ExactOnline ??= new();
		runtimeSettings.Data.Providers.ExactOnline.IncrementalRead ??= new();
		runtimeSettings.Data.Providers.ExactOnline.IncrementalWrite ??= new();
		runtimeSettings.Data.Providers.Estate ??= new();
		runtimeSettings.Data.Providers.SlowStatement ??= new();
		runtimeSettings.Data.Providers.SlowStatement.Registry ??= new();
		runtimeSettings.Data.ProducerConsumer ??= new();
		runtimeSettings.Data.Dummy ??= new();
		runtimeSettings.Data.Dummy.SqlLogicTest ??= new();
		runtimeSettings.Data.OAuthRefreshTokenSuccessors ??= new();
		runtimeSettings.Sql ??= new();
		runtimeSettings.Sql.V1 ??= new();
		runtimeSettings.Sql.V1.JoinOptimization ??= new();
		runtimeSettings.Sql.V1.CostModel ??= new();
		runtimeSettings.Sql.V1.CorrelatedRewrite ??= new();
		runtimeSettings.Sql.V1.LayerSkipping ??= new();
		runtimeSettings.Sql.V1.PlanReuse ??= new();
		runtimeSettings.Sql.V1.SetOperatorKeys ??= new();
		runtimeSettings.Sql.V1.StepByteAccounting ??= new();
		runtimeSettings.Sql.V1.ExpressionSimplification ??= new();
		runtimeSettings.Sql.V1.DmlRowErrors ??= new();

		{
			// The rule groups are copied into a case-insensitive dictionary with trimmed keys;
			// when two keys match after trimming, the later entry wins, so " Foo" and "foo" give
			// one key.
			var ruleGroups =
				new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

			foreach (var entry in
			         runtimeSettings.Sql.V1.ExpressionSimplification.RuleGroups ?? new Dictionary<string, bool>())
			{
				ruleGroups[entry.Key.Trim()] = entry.Value;
			}

			runtimeSettings.Sql.V1.ExpressionSimplification.RuleGroups = ruleGroups;
		}

		runtimeSettings.Basics ??= new();
		runtimeSettings.Basics.Trace ??= new();
		runtimeSettings.Basics.Trace.Otlp ??= new();
		runtimeSettings.Basics.OsPlatform ??= new();
		runtimeSettings.Basics.Http ??= new();
		runtimeSettings.Basics.Http.Decompression ??= new();
		runtimeSettings.Basics.CustomerService ??= new();
		runtimeSettings.Basics.ThreadPool ??= new();
		runtimeSettings.Basics.Trace.CloudWatch ??= new();
		runtimeSettings.Basics.Trace.ElasticApm ??= new();
		runtimeSettings.Basics.Trace.File ??= new();
		runtimeSettings.Basics.Checks ??= new();

		{
			// Message codes follow the same rule as the rule groups: trimmed, case-insensitive,
			// and the last duplicate wins.
			var byMessageCode =
				new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

			foreach (var entry in
			         runtimeSettings.Basics.Checks.ByMessageCode ?? new Dictionary<string, bool>())
			{
				byMessageCode[entry.Key.Trim()] = entry.Value;
			}

			runtimeSettings.Basics.Checks.ByMessageCode = byMessageCode;
		}

		return
			runtimeSettings;
	}

	/// <summary>
	/// Writes the sample of the runtime settings next to the executables, with the
	/// runtimeconfig.json of the entry assembly as the configuration file. A failure is traced
	/// as a warning.
	/// </summary>
	public static void EnsureSampleWritten(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string productName)
	{
		try
		{
			var baseDirectory = AppContext.BaseDirectory;
			// The entry assembly can be null, for example in some hosts; the runtimeconfig name
			// then falls back to "application".
			var assemblyName = Assembly.GetEntryAssembly()?.GetName().Name;

			var configurationJsonFilePath =
				Path.Combine(
					baseDirectory,
					$"{assemblyName ?? "application"}.runtimeconfig.json");

			ConfigurationSampleWriter.EnsureWritten(
				owner,
				executionOptions,
				baseDirectory,
				[
					configurationJsonFilePath
				],
				typeof(DraritixRuntimeSettings),
				SECTION_NAME,
				productName,
				SAMPLE_FILE_NAME_PREFIX,
				SAMPLE_INTRODUCTION);
		}
		catch (Exception e)
		{
			DraritixTrace.WriteLine(
				owner,
				executionOptions,
				$"The sample of the runtime settings could not be written: {e.Message}",
				"itgenrts006",
				LoggingLevel.Warning);
		}
	}
}
