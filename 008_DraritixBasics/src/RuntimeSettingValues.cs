using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;

namespace Draritix.Basics;

	/// <summary>
	/// Shows the values of the runtime settings now in effect.
	/// The settings of the products: retrieve from the property <code>Current</code> of the runtime settings class of the product.
	///
	/// To run: one shows the values for instance with
	///
	///		PrintToConsole(RuntimeSettingValues.GetSettings(DraritixRuntimeSettings.Current));
	///
	/// Beside the settings are values that a setting does not hold, but that become known while the program runs; they are shown
	/// with GetCurrentValues.
	/// </summary>
	public static class RuntimeSettingValues
	{
		/// <summary>The suffix of the setting name of a value that becomes known while the program runs.</summary>
		public const string CURRENT_SUFFIX = ".Current";

		/// <summary>
		/// The values that are not a setting, they become known while the program runs, from shared components like Draritix.Communication.
		/// </summary>
		private static readonly ConcurrentDictionary<string, (string ClassName, string Description, Func<GlobalState, ExecutionOptions, object?> Value)> currentValues = new ConcurrentDictionary<string, (string ClassName, string Description, Func<GlobalState, ExecutionOptions, object?> Value)>(StringComparer.Ordinal);

		private const string basicsPrefix = "Draritix.Basics.";

		/// <summary>
		/// Registers the values that become known while running in Draritix.Basics.
		/// </summary>
		static RuntimeSettingValues()
		{
			// These run once, when the class is first touched, so every listing also holds the
			// values of Draritix.Basics; other components add theirs with RegisterCurrentValue.
			RegisterCurrentValue($"{basicsPrefix}Trace.MaxQueuedRecords", typeof(DraritixTrace).FullName, "The number of trace records waiting now for the forwarder; beyond the maximum the debug records are dropped.", delegate
				{
					return $"{DraritixTrace.QueuedTraceRecordCount} of {DraritixTrace.MaxQueuedTraceRecords}, {DraritixTrace.DroppedTraceRecordCount} dropped since the start";
				});
			RegisterCurrentValue($"{basicsPrefix}Trace.Otlp.FlushMs", typeof(TraceActivityExporter).FullName, "The interval in milliseconds between two shipments of spans in effect now.", (GlobalState _, ExecutionOptions _) => TraceActivityExporter.FlushIntervalMs);
			RegisterCurrentValue($"{basicsPrefix}Trace.File.DeleteAgeSec", typeof(TraceUtility).FullName, "The age in seconds from which a trace file is deleted, in effect now.", (GlobalState _, ExecutionOptions _) => TraceUtility.TraceFileDeleteAgeSec);
			// Minimum worker threads and minimum asynchronous I/O threads are two separate
			// entries, each reading the pair from GetMinThreads and keeping one half.
			RegisterCurrentValue(basicsPrefix + "ThreadPool.MinWorkerThreads", typeof(ThreadPool).FullName, "The minimum number of worker threads of the thread pool now.", delegate
				{
					ThreadPool.GetMinThreads(out var workerThreads, out var completionPortThreads);
					return workerThreads;
				});
			RegisterCurrentValue(basicsPrefix + "ThreadPool.MinAsyncIoThreads", typeof(ThreadPool).FullName, "The minimum number of threads for asynchronous I/O of the thread pool now.", delegate
				{
					ThreadPool.GetMinThreads(out var _, out var completionPortThreads2);
					return completionPortThreads2;
				});
			RegisterCurrentValue($"{basicsPrefix}OsPlatform.ForcedPlatform", typeof(OsPlatformUtility).FullName, "The platform of the operating system in use, forced or found.", (GlobalState globalState, ExecutionOptions executionOptions) => OsPlatformUtility.GetOSPlatformName(globalState, executionOptions));
			RegisterCurrentValue(basicsPrefix + "CustomerService.BaseUrl", typeof(CustomerServiceClientUtility).FullName, "The base URL of Customer Service in use; empty until the first message to Customer Service.", (GlobalState _, ExecutionOptions _) => CustomerServiceClientUtility.BaseUrlInUse);
			RegisterCurrentValue($"{basicsPrefix}Http.Decompression.GzipEnabled", typeof(DraritixHttpClientFactory).FullName, "Whether new HTTP clients accept gzip now.", (GlobalState _, ExecutionOptions _) => DraritixHttpClientFactory.GetAutomaticDecompression().HasFlag(DecompressionMethods.GZip));
			RegisterCurrentValue($"{basicsPrefix}Http.Decompression.DeflateEnabled", typeof(DraritixHttpClientFactory).FullName, "Whether new HTTP clients accept deflate now.", (GlobalState _, ExecutionOptions _) => DraritixHttpClientFactory.GetAutomaticDecompression().HasFlag(DecompressionMethods.Deflate));
			RegisterCurrentValue($"{basicsPrefix}Trace.Otlp.CompressionEnabled", typeof(TraceActivityExporter).FullName, "Whether the spans are shipped compressed now; empty while no spans are shipped.", delegate
				{
					// While the exporter is not running the value is null, so the entry shows as
					// empty rather than an outdated compression flag.
					if (!TraceActivityExporter.IsRunning)
					{
						return (object?)null;
					}
					return $"{TraceActivityExporter.CompressShipments}, {TraceActivityExporter.QueueLength} spans waiting";
				});
			RegisterCurrentValue($"{basicsPrefix}Trace.CloudWatch.Region", typeof(DraritixTrace).FullName, "The AWS region to which the trace goes now; empty while it does not go to CloudWatch.", (GlobalState _, ExecutionOptions _) => DraritixTrace.TraceCloudWatchRegionInUse);
			RegisterCurrentValue($"{basicsPrefix}Trace.CloudWatch.Group", typeof(DraritixTrace).FullName, "The log group to which the trace goes now, the setting or the one derived from the license; empty while it does not go to CloudWatch.", (GlobalState _, ExecutionOptions _) => DraritixTrace.TraceCloudWatchGroupInUse);
			RegisterCurrentValue($"{basicsPrefix}Trace.OwnExceptionDetailsEnabled", typeof(ValidationException).FullName, "Whether the details of an own exception go to the trace, as read at the first exception; empty before it.", (GlobalState _, ExecutionOptions _) => ValidationException.OwnExceptionDetailsToTraceInUse);
			RegisterCurrentValue($"{basicsPrefix}OsPlatform.SystemCompatibilityCheckEnabled", typeof(OsPlatformUtility).FullName, "Whether the compatibility of the system is validated, with the default of the product; empty before the product asked.", (GlobalState _, ExecutionOptions _) => OsPlatformUtility.SystemCompatibilityCheckInUse);
			RegisterCurrentValue($"{basicsPrefix}OsPlatform.VstoMaintenanceEnabled", typeof(OsPlatformUtility).FullName, "Whether the configurations of the VSTO add-ins are maintained, with the default of the product; empty before the product asked.", (GlobalState _, ExecutionOptions _) => OsPlatformUtility.VstoMaintenanceInUse);
			RegisterCurrentValue($"{basicsPrefix}Checks.AllEnabled", typeof(LicenseUtility).FullName, "Whether every check is on or off by this setting, as read at the first check; empty when it does not decide or no check was asked for yet.", (GlobalState _, ExecutionOptions _) => LicenseUtility.ChecksAllEnabledInUse);
			// The decisions are formatted at the time of the request, so the text shows the checks
			// decided up to that moment.
			RegisterCurrentValue($"{basicsPrefix}Checks.ByMessageCode", typeof(LicenseUtility).FullName, "The checks decided so far by message code, with whether each runs; at most the first 100.", (GlobalState _, ExecutionOptions _) => FormatCheckDecisions(LicenseUtility.GetCheckDecisions()));
			RegisterCurrentValue("Draritix.Sql.V1.PlanReuse.InternRecentlyEnabled", typeof(MemoryUtility).FullName, "Whether a recently interned string is answered from memory without asking the intern pool, in effect now.", (GlobalState _, ExecutionOptions _) => MemoryUtility.RememberRecentlyInternedEnabled);
			RegisterCurrentValue($"{basicsPrefix}Http.Decompression.BrotliEnabled", typeof(DraritixHttpClientFactory).FullName, "Whether new HTTP clients accept Brotli now.", (GlobalState _, ExecutionOptions _) => DraritixHttpClientFactory.GetAutomaticDecompression().HasFlag(DecompressionMethods.Brotli));
		}

		/// <summary>
		/// Returns the values that show the runtime settings as they are now, in effect.
		/// The settings come through reflection of the getters of the setting class with the documentation of the setting, that is defined
		/// with JsonDocumentationAttribute on each property.
		/// </summary>
		/// <example>
		/// for example to log the settings at the start of the program:
		/// <code>PrintToConsole(RuntimeSettingValues.GetSettings(DraritixRuntimeSettings.Current));</code>
		/// </example>
		/// <param name="settings">The values with which the program runs; for instance DraritixRuntimeSettings.Current.</param>
		/// <returns>For every setting the name of the setting, its value, the documentation of the setting and the class in which it is defined.</returns>
		public static IEnumerable<RuntimeSettingValue> GetSettings(DraritixRuntimeSettings settings)
		{
			// The top name is "Draritix", so every setting name begins with "Draritix." followed
			// by the property path.
			return GetSettings(settings, typeof(DraritixRuntimeSettings), "Draritix");
		}

		/// <summary>
		/// Registers an additional value that becomes known while the program runs.
		/// It is added to the values that GetCurrentValues returns, with the setting name plus the suffix <see cref="CURRENT_SUFFIX"/>,
		/// the description and the class in which it is decided. A registration with the same name replaces the earlier one.
		/// </summary>
		/// <param name="settingName">The name under which the value is shown, without the suffix.</param>
		/// <param name="className">The full name of the class in which the value is decided, for grouping.</param>
		/// <param name="description">The description of the value, shown later.</param>
		/// <param name="value">The value, evaluated when the values are requested; an exception in it gives no value, but the description notes it.</param>
		public static void RegisterCurrentValue(string settingName, string className, string description, Func<GlobalState, ExecutionOptions, object?> value)
		{
			// Last registration wins for the same name; the dictionary makes this safe from
			// several threads.
			currentValues[settingName] = (ClassName: className, Description: description, Value: value);
		}

		/// <summary>
		/// Returns the values that become known while the program runs, as they are now, ordered by name.
		/// </summary>
		/// <param name="owner">The global state that gives the possible cache of the license.</param>
		/// <param name="executionOptions">The execution options in use.</param>
		/// <returns>For every registered value the name plus a suffix, its value, the description and the name of the class.</returns>
		public static IEnumerable<RuntimeSettingValue> GetCurrentValues(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The snapshot is ordered by ordinal name so the output is stable across calls,
			// whatever order the registrations came in.
			IOrderedEnumerable<KeyValuePair<string, (string ClassName, string Description, Func<GlobalState, ExecutionOptions, object?> Value)>> orderedEnumerable = currentValues.OrderBy((KeyValuePair<string, (string ClassName, string Description, Func<GlobalState, ExecutionOptions, object?> Value)> p) => p.Key, StringComparer.Ordinal);
			foreach (KeyValuePair<string, (string ClassName, string Description, Func<GlobalState, ExecutionOptions, object?> Value)> item in orderedEnumerable)
			{
				object? value;
				string description = item.Value.Description;
				// A failing value must not stop the listing; it shows as empty with the reason
				// appended to its description.
				try
				{
					value = item.Value.Value(owner, executionOptions);
				}
				catch (Exception ex)
				{
					value = null;
					description = description + " Not available: " + ex.Message;
				}
				// The registered name never carries the suffix; it is added only here.
				yield return new RuntimeSettingValue(item.Key + ".Current", value, description, item.Value.ClassName);
			}
		}

		/// <summary>
		/// Creates the setting names and values that are in effect for an instance; goes deeper for nested settings classes,
		/// while dictionaries give one value per entry and lists one joined value.
		/// </summary>
		/// <param name="instance">The instance; null when absent.</param>
		/// <param name="type">The type of the instance.</param>
		/// <param name="prefix">The name of the setting at this level.</param>
		/// <returns>The setting names and values.</returns>
		private static IEnumerable<RuntimeSettingValue> GetSettings(object? instance, Type type, string prefix)
		{
			foreach (PropertyInfo settingProperty in type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where((PropertyInfo _p) => _p.CanRead && _p.GetIndexParameters().Length == 0))
			{
				string settingName = prefix + "." + settingProperty.Name;
				// With an absent instance every nested setting still shows its name and
				// documentation, with an empty value, so the list of names is the same whatever is
				// configured.
				object? obj = instance == null ? null : settingProperty.GetValue(instance);
				// A nullable property is judged by its underlying type, so an int? is a plain
				// value and not a class to recurse into.
				Type type2 = Nullable.GetUnderlyingType(settingProperty.PropertyType) ?? settingProperty.PropertyType;
				JsonDocumentationAttribute? customAttribute = settingProperty.GetCustomAttribute<JsonDocumentationAttribute>();
				string? description = GetDescription(customAttribute);
				string className = type.Name;
				// Secrets are checked before any other branch, so a secret collection or nested
				// class is never expanded; only whether it has a value shows, as "***" or empty.
				if (ConfigurationSampleWriter.IsSecret(settingProperty, customAttribute))
				{
					yield return new RuntimeSettingValue(settingName, string.IsNullOrEmpty(obj?.ToString()) ? null : "***", description, className);
					continue;
				}
				if (IsValue(type2))
				{
					yield return new RuntimeSettingValue(settingName, obj, description, className);
					continue;
				}
				if (obj is System.Collections.IDictionary dictionary)
				{
					// An empty dictionary still gives one row with the setting name, so the
					// setting does not vanish from the list.
					if (dictionary.Count == 0)
					{
						yield return new RuntimeSettingValue(settingName, null, description, className);
						continue;
					}
					List<System.Collections.DictionaryEntry> list = new List<System.Collections.DictionaryEntry>();
					foreach (System.Collections.DictionaryEntry element in dictionary)
					{
						list.Add(element);
					}
					// Keys are sorted as invariant text with ordinal comparison, so the order does
					// not depend on the culture or on the dictionary's own order; keys 10 and 9
					// sort as "10" before "9".
					IOrderedEnumerable<System.Collections.DictionaryEntry> orderedEnumerable = list.OrderBy((System.Collections.DictionaryEntry _e) => Convert.ToString(_e.Key, CultureInfo.InvariantCulture), StringComparer.Ordinal);
					{
						foreach (System.Collections.DictionaryEntry item in orderedEnumerable)
						{
							// Each entry is a setting of its own, named by the key, and shares the
							// documentation of the dictionary.
							yield return new RuntimeSettingValue(settingName + "." + Convert.ToString(item.Key, CultureInfo.InvariantCulture), item.Value, description, className);
						}
						continue;
					}
				}
				System.Collections.IEnumerable? enumerable;
				// A string is IEnumerable too, but it never reaches here: IsValue takes string
				// first, so only real collections are joined, e.g. a list of 1 and 2 gives "1, 2";
				// a null list or dictionary gives one empty row with the setting name.
				if (!((enumerable = obj as System.Collections.IEnumerable) is null))
				{
					yield return new RuntimeSettingValue(settingName, string.Join(", ", enumerable.Cast<object>().Select((object _v) => Convert.ToString(_v, CultureInfo.InvariantCulture))), description, className);
				}
				else if (typeof(System.Collections.IEnumerable).IsAssignableFrom(type2))
				{
					yield return new RuntimeSettingValue(settingName, null, description, className);
				}
				else if (type2.IsClass)
				{
					foreach (RuntimeSettingValue item2 in GetSettings(obj, type2, settingName))
					{
						yield return item2;
					}
				}
				else
				{
					yield return new RuntimeSettingValue(settingName, obj, description, className);
				}
			}
		}

		/// <summary>
		/// Returns the decisions of the checks in a form to show.
		/// </summary>
		/// <param name="checks">The decisions as message code and whether the check runs.</param>
		/// <returns>The decisions, not more than 100.</returns>
		private static string FormatCheckDecisions(IReadOnlyList<KeyValuePair<string, bool>> checks)
		{
			// At most 100 decisions are listed, while the count is always the full one; with 150
			// decisions the text starts with "150 checks:" and ends with ", ...".
			string diagnostics = string.Join(", ", checks.Take(100).Select((KeyValuePair<string, bool> _c) => _c.Key + "=" + (_c.Value ? "true" : "false")));
			if (checks.Count <= 100)
			{
				return $"{checks.Count} checks: {diagnostics}";
			}
			return $"{checks.Count} checks: {diagnostics}, ...";
		}

		/// <summary>
		/// Returns the documentation of a setting with its default in text.
		/// </summary>
		/// <param name="documentation">The documentation of the setting; empty when absent.</param>
		/// <returns>The documentation with the default, empty when there is no documentation.</returns>
		private static string? GetDescription(JsonDocumentationAttribute? documentation)
		{
			if (documentation == null)
			{
				return null;
			}
			// The default is written in invariant text, so for instance a default of 1.5 shows as
			// "1.5" in every culture.
			if (documentation.Default != null)
			{
				return documentation.Description + " Default: " + Convert.ToString(documentation.Default, CultureInfo.InvariantCulture) + ".";
			}
			return documentation.Description;
		}

		/// <summary>
		/// Returns a value for whether a type is a value by itself, that may show for one setting name; recursion does not go deeper.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>A value for whether a type is a value by itself.</returns>
		private static bool IsValue(Type type)
		{
			// These types show as one value each; every other type is a collection or a class to
			// look into.
			if (!type.IsPrimitive && !type.IsEnum && !(type == typeof(string)) && !(type == typeof(decimal)) && !(type == typeof(DateTime)) && !(type == typeof(DateTimeOffset)) && !(type == typeof(TimeSpan)) && !(type == typeof(Guid)))
			{
				return type == typeof(Uri);
			}
			return true;
		}
	}
