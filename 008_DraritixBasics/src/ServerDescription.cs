/*
 * Builds one line describing the server: the machine name, then the operating system, cores,
 * memory in GiB and runtime, each worded through translatable templates that have built-in
 * defaults. GetLine gathers memory and processor figures, looks up the four templates, derives the
 * operating system name and passes everything to Compose, which skips any part that is empty or
 * zero. The first line composed in the process is also traced, guarded by a flag shared across
 * threads. Any exception is traced as a warning and yields null instead of a line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

using Draritix.Basics;
namespace Draritix.Basics
{
	/// <summary>
	/// Composes the bit of server information below the application title.
	/// </summary>
	public static class ServerDescription
	{
		/// <summary>
		/// Translation keys.
		/// </summary>
		public const string LINE_RESOURCE_KEY   = "fenladex_application_server_line_par2";
        /// <summary>
        /// Line takes the machine name and the joined parts, Cores and Memory take one value, and
        /// Share takes the slice and then the host total.
        /// </summary>
        public const string LINE_DEFAULT        = "Server {0}: {1}.";
        public const string CORES_RESOURCE_KEY  = "fenladex_application_server_cores_par1";
        public const string CORES_DEFAULT       = "{0} cores";
        public const string MEMORY_RESOURCE_KEY = "fenladex_application_server_memory_par1";
        public const string MEMORY_DEFAULT      = "{0} memory";
        public const string SHARE_RESOURCE_KEY   = "fenladex_application_server_share_par2";
        public const string SHARE_DEFAULT       = "{0} of {1}";

		/// <summary>
		/// Translated texts used when composing the line.
		/// </summary>
		public sealed class Texts
		{
			/// <summary>
			/// Each text starts at its default, so an untranslated Texts still composes a readable
			/// line.
			/// </summary>
			public string Line { get; set; } = LINE_DEFAULT;
			public string Cores { get; set; } = CORES_DEFAULT;
			public string Memory { get; set; } = MEMORY_DEFAULT;
			public string Share { get; set; } = SHARE_DEFAULT;
		}

		/// <summary>
		/// Bytes in one GiB.
		/// </summary>
		private const double BytesPerGiB = 1024.0 * 1024.0 * 1024.0;

		/// <summary>
		/// Guard making sure the line is sent to the trace only once.
		/// </summary>
		private static int traceWritten;

		/// <summary>
		/// Composes the line for this server.
		/// </summary>
		public static string GetLine(
			GlobalState owner,
			ExecutionOptions executionOptions)
		{
			// The probes and lookups sit inside the try, so a failure becomes a null line for the
			// caller instead of an exception.
			try
			{
				var availability = MemoryAvailability.DetermineOnce(owner, executionOptions);
				var processorAvailability = ProcessorAvailability.DetermineOnce(owner, executionOptions);

				var texts = new Texts();
				texts.Line   = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, LINE_RESOURCE_KEY, LINE_DEFAULT);
				texts.Cores  = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, CORES_RESOURCE_KEY, CORES_DEFAULT);
				texts.Memory = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, MEMORY_RESOURCE_KEY, MEMORY_DEFAULT);
				texts.Share  = TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, SHARE_RESOURCE_KEY, SHARE_DEFAULT);

				var machineName      = Environment.MachineName;
				var operatingSystem  = GetOperatingSystemName(owner, executionOptions);
				var runtime          = RuntimeInformation.FrameworkDescription.Trim();
				var result           = Compose(texts, machineName, operatingSystem, processorAvailability.LogicalProcessors, processorAvailability.HostLogicalProcessors, availability.PhysicalBytes, availability.HostPhysicalBytes, runtime);

                // Trace only once.
				if (Interlocked.Exchange(ref traceWritten, 1) == 0)
				{
					// Exchange returns the old value, so only the first call that flips the flag
					// from 0 to 1 traces, even when calls run concurrently. The flag is never
					// reset, so later lines are not traced.
					DraritixTrace.WriteLine(
						owner,
						executionOptions,
						result,
						"itgenshr116",
						LoggingLevel.Info,
						null, null, null, null, null, null, null, null, null, null,
						machineName,
						operatingSystem,
						processorAvailability.LogicalProcessors,
						processorAvailability.HostLogicalProcessors,
						availability.PhysicalBytes,
						availability.HostPhysicalBytes,
						runtime);
				}

				return result;
			}
			catch (Exception ex)
			{
				DraritixTrace.WriteLine(owner, executionOptions, "The server line below the application title could not be composed: " + ex.GetAllMessages(owner, executionOptions), "itgenshr117", LoggingLevel.Warning);

				return null;
			}
		}

		/// <summary>
		/// Composes the server line from the already gathered facts.
		/// </summary>
		public static string Compose(
			Texts texts,
			string machineName,
			string operatingSystem,
			int logicalProcessors,
			int? hostLogicalProcessors,
			ulong? physicalBytes,
			ulong? hostPhysicalBytes,
			string runtime)
		{
			// Parts keep a fixed order of operating system, cores, memory and runtime, and each is
			// added only when it has content.
			var parts = new List<string>();

			var osPart = (operatingSystem ?? string.Empty).Trim();

			if (osPart.Length > 0)
			{
				parts.Add(osPart);
			}

			if (logicalProcessors > 0)
			{
				var coresText = logicalProcessors.ToString(CultureInfo.InvariantCulture);

				// With the defaults, 4 of 16 processors gives '4 of 16 cores'. A host count that
				// is equal or smaller gives just '4 cores'.
				if (hostLogicalProcessors.HasValue && hostLogicalProcessors.Value > logicalProcessors)
				{
					coresText = texts.Share.FormatSafe(coresText, hostLogicalProcessors.Value.ToString(CultureInfo.InvariantCulture));
				}

				parts.Add(texts.Cores.FormatSafe(coresText));
			}

			// For example, 8589934592 bytes is 8.0 GiB, and a 34359738368-byte host gives '8.0 of
			// 32.0 GiB memory'.
			if (physicalBytes.HasValue && physicalBytes.Value > 0)
			{
				var sliceText = GetInGiB(physicalBytes.Value);

				var totalText = sliceText + " GiB";

				if (hostPhysicalBytes.HasValue && hostPhysicalBytes.Value > physicalBytes.Value)
				{
					var totalPhysicalText = GetInGiB(hostPhysicalBytes.Value);

					// When both values round to the same one-decimal text, for example 8.01 and
					// 8.04 GiB, the share wording is dropped.
					if (!string.Equals(totalPhysicalText, sliceText, StringComparison.Ordinal))
					{
						// The GiB suffix is added outside the Share and Memory templates, so it is
						// not translated.
						totalText = texts.Share.FormatSafe(sliceText, totalPhysicalText) + " GiB";
					}
				}

				parts.Add(texts.Memory.FormatSafe(totalText));
			}

			var runtimePart = (runtime ?? string.Empty).Trim();

			if (runtimePart.Length > 0)
			{
				parts.Add(runtimePart);
			}

			var joinedParts = string.Join(", ", parts);

			// With the defaults, machine 'web1' and parts 'Linux X64, 4 cores' give 'Server web1:
			// Linux X64, 4 cores.'.
			return texts.Line.FormatSafe(machineName, joinedParts);
		}

		/// <summary>
		/// Composes the operating system name from the observed facts.
		/// </summary>
		public static string GetOperatingSystemName(
			GlobalState owner,
			ExecutionOptions executionOptions)
		{
			string platform;
			string operatingSystemRelease = null;

			// Only Linux reads /etc/os-release. Any read error is swallowed and leaves the release
			// text null.
			if (OsPlatformUtility.IsLinux(owner, executionOptions))
			{
				platform = "linux";

				try
				{
					operatingSystemRelease = File.Exists("/etc/os-release") ? File.ReadAllText("/etc/os-release") : null;
				}
				catch (Exception)
				{
					operatingSystemRelease = null;
				}
			}
			else if (OsPlatformUtility.IsMacOS(owner, executionOptions))
			{
				platform = "macos";
			}
			else
			{
				platform = "other";
			}

			// The raw facts go to ComposeOperatingSystemName, which holds all the choices and can
			// be called with fixed inputs.
			return ComposeOperatingSystemName(
				platform,
				RuntimeInformation.OSDescription,
				operatingSystemRelease,
				Environment.OSVersion.Version.ToString(),
				RuntimeInformation.OSArchitecture.ToString());
		}

		/// <summary>
		/// Pure composition of the operating system name.
		/// </summary>
		public static string ComposeOperatingSystemName(
			string platform,
			string description,
			string osRelease,
			string version,
			string architecture)
		{
			var descriptionText = (description ?? string.Empty).Trim();

			string operatingSystemName;

			// On Linux the first two words of the description are kept, and a non-null parsed
			// release name leads. For example, a description starting 'Linux 5.15.0' with release
			// name 'Ubuntu 22.04' gives 'Ubuntu 22.04 (Linux 5.15.0)'.
			if (string.Equals(platform, "linux", StringComparison.Ordinal))
			{
				var distroPart = FirstWordsOf(descriptionText, 2);
				var prettyName = ContainerAvailability.ParseOsRelease(osRelease);

				operatingSystemName = prettyName == null ? distroPart : (distroPart.Length == 0 ? prettyName : prettyName + " (" + distroPart + ")");
			}
			else if (string.Equals(platform, "macos", StringComparison.Ordinal) && !string.IsNullOrEmpty(version))
			{
				// macOS uses the Environment version. An empty version falls through to the
				// description.
				operatingSystemName = "macOS " + version;
			}
			else
			{
				operatingSystemName = descriptionText;
			}

			// The trim removes the leading space when the name is empty, so '' and 'X64' give
			// 'X64'.
			return !string.IsNullOrEmpty(architecture) ? (operatingSystemName + " " + architecture).Trim() : operatingSystemName;
		}

		/// <summary>
		/// Returns the first words of a text.
		/// </summary>
		private static string FirstWordsOf(
			string text,
			int count)
		{
			// Runs of spaces collapse. Fewer words than count returns them all, and empty text
			// returns empty.
			var words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

			return string.Join(" ", words, 0, Math.Min(count, words.Length));
		}

		/// <summary>
		/// Converts bytes to GiB with one decimal.
		/// </summary>
		private static string GetInGiB(
			ulong bytes)
		{
			// The invariant culture always gives a dot as the decimal mark, so 1610612736 bytes
			// formats as '1.5'.
			return (bytes / BytesPerGiB).ToString("0.0", CultureInfo.InvariantCulture);
		}
	}
}
