using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using Draritix.Basics;
using Newtonsoft.Json;
using DRABEDEX;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace Draritix.Data
{
	/// <summary>
	/// Open connection to a cached file.
	/// </summary>
	public class CachedFile
	{
		/// <summary>
		/// Builds the descriptor for one log part and writes its side file at once, so a bad path
		/// fails here rather than at the first flush.
		/// </summary>
		public CachedFile(GlobalState owner, ExecutionOptions executionOptions, string newFileName, int part)
		{
			try
			{
				this.Uid = Guid.NewGuid();
				this.FileName = newFileName;
				this.Part = part;
				this.TraceContextCounter = 0;
				this.MachineNameFull = DeviceInfoUtility.MachineNameFull;
				this.UserLogonCodeWithDomain = DeviceInfoUtility.UserLogonCodeWithDomain;
				this.StartDateUtc = DateTime.UtcNow;

				if (Helpers.SystemIsResolved)
				{
					this.ProcessId = BaseSystemHelper.CurrentProcessId;
				}
				else
				{
					this.ProcessId = null;
				}

				// Runs before TouchFile of the log name; WriteMetadata touches and writes the side
				// file, and if that fails the constructor throws before the log file is created.
				this.WriteMetadata(owner, executionOptions);

				// With an empty FileName this is empty, and both WriteMetadata and TouchFile do
				// nothing, so no file is created.
				var effectiveFileName = this.GetEffectiveFileName(owner, executionOptions);

				this.TouchFile(owner, executionOptions, effectiveFileName);
			}
			catch (Exception e)
			{
				// The file name and part are attached to the exception's Data before rethrowing.
				// The bare throw keeps the original stack trace.
				Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(e.Data, owner, executionOptions, DRABEDEX.StringTable.Get(205), newFileName, false);
				Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(e.Data, owner, executionOptions, DRABEDEX.StringTable.Get(270), part, false);
				throw;
			}

		}
		/// <summary>
		/// Gets the file name.
		/// </summary>
		[JsonProperty("FileName")]
		[JsonPropertyName("FileName")]
		public string FileName { get; private set; }

		/// <summary>
		/// Trace context counter to determine trace context uniqueness.
		/// </summary>
		[JsonProperty("TraceContextCounter")]
		[JsonPropertyName("TraceContextCounter")]
		public int TraceContextCounter { get; private set; }

		/// <summary>
		/// Full name of the computer running a process.
		/// </summary>
		/// <remarks>
		/// On .NET Core/5 the host name.
		/// </remarks>
		[JsonProperty("MachineNameFull")]
		[JsonPropertyName("MachineNameFull")]
		public string MachineNameFull { get; private set; }

		/// <summary>
		/// Gets the logged on user with the authentication domain where possible.
		/// </summary>
		[JsonProperty("UserLogonCodeWithDomain")]
		[JsonPropertyName("UserLogonCodeWithDomain")]
		public string UserLogonCodeWithDomain { get; private set; }

		/// <summary>
		/// Id of the current process when the system helpers are resolved; otherwise null.
		/// </summary>
		[JsonProperty("ProcessId")]
		[JsonPropertyName("ProcessId")]
		public uint? ProcessId { get; private set; }

		/// <summary>
		/// Uid of the instance to keep history of old instances.
		/// </summary>
		[JsonPropertyName("Uid")]
		[JsonProperty("Uid")]
		public Guid Uid { get; private set; }

		/// <summary>
		/// Date/time in UTC when the associated log was started.
		/// </summary>
		[JsonProperty("StartDateUtc")]
		[JsonPropertyName("StartDateUtc")]
		public DateTime StartDateUtc { get; private set; }

		/// <summary>
		/// Date/time in UTC when the associated log was closed.
		/// </summary>
		[JsonPropertyName("EndDateUtc")]
		[JsonProperty("EndDateUtc")]
		public DateTime? EndDateUtc { get; private set; }

		/// <summary>
		/// Cache file part number to prevent or split over file size limitation.
		/// </summary>
		[JsonPropertyName("Part")]
		[JsonProperty("Part")]
		public int Part { get; private set; }

		/// <summary>
		/// Touch the file by appending an empty string so we're generating an error if something is wrong.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="effectiveFileName"></param>
		private void TouchFile(GlobalState owner, ExecutionOptions executionOptions, string effectiveFileName)
		{
			// Appending empty text creates the file if it is missing and leaves existing content
			// alone, so access problems show up here.
			try
			{
				if (string.IsNullOrEmpty(effectiveFileName))
				{
					return;
				}

				var directoryName = Path.GetDirectoryName(effectiveFileName);

				// Directories are created only when missing, so repeated calls on the same path do
				// nothing more.
				if (!Directory.Exists(directoryName))
				{
					var directory = Directory.CreateDirectory(directoryName);
				}

				File.AppendAllText(effectiveFileName, DRABEDEX.KVJ.I);
			}
			catch (Exception e)
			{
				Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(e.Data, owner, executionOptions, DRABEDEX.StringTable.Get(60), effectiveFileName, false);
				throw;
			}
		}

		/// <summary>
		/// Register the end date/time and write the metadata of the file.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		internal void Close(GlobalState owner, ExecutionOptions executionOptions)
		{
			// Must be set before WriteMetadata so the serialized side file carries the end time.
			// Before Close it serializes as null.
			this.EndDateUtc = DateTime.UtcNow;

			WriteMetadata(owner, executionOptions);
		}

		/// <summary>
		/// Write the metadata of the file to the metadata file.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		private void WriteMetadata(GlobalState owner, ExecutionOptions executionOptions)
		{
			// Computed outside the try so the catch block can attach it to the exception.
			var effectiveFileName = GetEffectiveFileName(owner, executionOptions);

			try
			{
				if (!string.IsNullOrEmpty(effectiveFileName))
				{
					TouchFile(owner, executionOptions, effectiveFileName);
					// Serializes every JsonProperty member of this instance, so any property added
					// to CachedFile ends up in the side file.
					var json = JsonConvert.SerializeObject(this);

					FileUtility
						.WriteAllTextToFile(
							owner, executionOptions
							, effectiveFileName, json
							, false, null, false, 3, 250, 100
							, (DateTime?)null, (DateTime?)null);
				}
			}
			catch (Exception e)
			{
				Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(e.Data, owner, executionOptions, DRABEDEX.StringTable.Get(123), effectiveFileName, false);
				throw;
			}
		}

		/// <summary>
		/// Determines the effective file name of the writer.
		/// </summary>
		private string GetEffectiveFileName(GlobalState owner, ExecutionOptions executionOptions)
		{
			// An empty name yields an empty effective name, which callers treat as "no side file".
			if (string.IsNullOrEmpty(this.FileName))
			{
				return DRABEDEX.KVJ.I;
			}

			// The side file sits next to the log, under the log name plus a fixed suffix.
			return this.FileName + DRABEDEX.StringTable.Get(194);
		}

		internal void ApplyNextTraceContextNumber(GlobalState owner, ExecutionOptions executionOptions, TraceContext traceContext)
		{
			// Called once per internal trace entry, so each entry written to this part gets a
			// number one higher than the last. The count starts at 0 for every new part.
			this.TraceContextCounter = this.TraceContextCounter + 1;
		}
	}

	/// <summary>
	/// Appender for cached files allowing cached writes to enhance performance.
	/// </summary>
	public partial class CachedFileAppender : IDisposable
	{
		private static readonly bool TraceToInternalDebugFileForCachedFileAppender;

		private const int TraceFileDeleteIntervalSec = 3600;

		private const int MaxFileAgeSec = 14400;

		private const int DefaultWriteLockTimeoutMilliseconds = 1000;

		private const int MaxFileSizeChars = 100000000;

		private const int cachedMaxCharsDefault = 251000;

		private long totalChars;

		private int cachedChars;

		private long totalCharsFlushed;

		private int fileSequence = 0;

		private int partNumber = 1;

		private bool flushTimerRunning = false;

		private readonly object flushTimerLock = new object();

		private int flushTimerMilliSecondsDefault = 10000;

		private StringBuilder cacheForWriting = new StringBuilder(cachedMaxCharsDefault);

		private readonly object writerLock = new object();

		static CachedFileAppender()
		{
		}

		public CachedFileAppender(GlobalState owner, ExecutionOptions executionOptions,
			string fileNameMask, int traceFileDeleteAgeSec, string fileNameInternalDebugging = null)
		{
			this.InitializationDateTimeUtc = DateTime.UtcNow;
			this.FileNameMask = fileNameMask;
			this.TraceFileDeleteAgeSec = traceFileDeleteAgeSec;
			this.cachedChars = 0;
			this.totalChars = 0L;

			// If the lock is not acquired within the timeout, MaintainFileName is skipped and
			// CachedFile stays unset for this instance.
			if (System.Threading.Monitor.TryEnter(this.writerLock, DefaultWriteLockTimeoutMilliseconds))
			{
				try
				{
					this.MaintainFileName(owner, executionOptions);
				}
				finally
				{
					System.Threading.Monitor.Exit(this.writerLock);
				}
			}
			else
			{
				// Quit silently, another thread already did the work.
			}

			// Without an explicit debug file name, the name is derived from the current log file.
			// This needs CachedFile to have been set above.
			if (string.IsNullOrEmpty(fileNameInternalDebugging))
				FileNameInternalDebugging = this.CachedFile.FileName + global::DRABEDEX.StringTable.Get(5472);
			else
				FileNameInternalDebugging = fileNameInternalDebugging;

			if (TraceToInternalDebugFileForCachedFileAppender)
				System.IO.File.AppendAllText(FileNameInternalDebugging, global::DRABEDEX.KVJ.I);
		}

		/// <summary>
		/// Finalizer/destructor for all resources.
		/// </summary>
		~CachedFileAppender()
		{
			GlobalState owner = GlobalState.ForDestructor(global::DRABEDEX.StringTable.Get(2001));
			ExecutionOptions
				executionOptions = CAJ.I;
			Shutdown(owner, executionOptions
			);
		}

		/// <summary>
		/// Close all resources.
		/// </summary>
		public void Dispose()
		{
			GlobalState owner = GlobalState.ForDestructor(global::DRABEDEX.StringTable.Get(2001));
			ExecutionOptions
				executionOptions = CAJ.I;
			Shutdown(owner, executionOptions
			);
		}

		/// <summary>
		/// Cached file with the filename, metadata and opening date/time.
		/// </summary>
		public CachedFile CachedFile { get; private set; }

		/// <summary>
		/// File name mask when a resource uses rolling files.
		/// </summary>
		public string FileNameMask { get; set; }

		/// <summary>
		/// Maximum age in seconds of trace files.
		/// </summary>
		private int TraceFileDeleteAgeSec { get; set; }

		/// <summary>
		/// Last UTC date/time when trace files were deleted.
		/// </summary>
		private DateTime? LastTraceFileDeleteUtc { get; set; }

		/// <summary>
		/// Next UTC date/time when trace files must be deleted.
		/// </summary>
		private DateTime? NextTraceFileDeleteUtc { get; set; }

		/// <summary>
		/// Starting point to keep track of fileopeningdate/time.
		/// </summary>
		public DateTime InitializationDateTimeUtc { get; private set; }

		/// <summary>
		/// Name of internal file to trace invocation of this cache.
		/// </summary>
		public string FileNameInternalDebugging { get; set; }


		/// <summary>
		/// Pretty print flush to file with key support.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="includeMaintainFileName"></param>
		/// <param name="calledFromDestructor"></param>
		/// <param name="calledFromTimeBasedTrigger"></param>
		/// <param name="calledFromSizeBasedTrigger"></param>
		/// <param name="calledFromSwitchFile"></param>
		public void	FlushWithLocking(GlobalState owner, ExecutionOptions executionOptions,
			bool includeMaintainFileName,
			bool calledFromDestructor, bool calledFromTimeBasedTrigger,
			bool calledFromSizeBasedTrigger, bool calledFromSwitchFile
		)
		{
			// Clears flushTimerRunning in the finally even when the lock was not acquired, so the
			// next Write can schedule a new timer.
			this.LogInternally(global::DRABEDEX.StringTable.Get(3067));

			try
			{
				// Use locking to prevent concurrent access.

				if (System.Threading.Monitor.TryEnter(this.writerLock, DefaultWriteLockTimeoutMilliseconds))
				{

					try
					{
						this.Flush(owner, executionOptions, includeMaintainFileName, calledFromDestructor,
							calledFromTimeBasedTrigger,
							calledFromSizeBasedTrigger, calledFromSwitchFile);
					}
					finally
					{
						System.Threading.Monitor.Exit(this.writerLock);
					}
				}
				else
				{
					// Quit silently, another thread already did the work.
				}
			}
			finally
			{
				this.flushTimerRunning = false;
			}

		}

		/// <summary>
		/// Queue text for cached writes and don't flush immediatly.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="txt"></param>
		/// <param name="addNewLine"></param>
		/// <param name="allowFlush"></param>
		public void Write(GlobalState owner, ExecutionOptions executionOptions,
			string txt, bool addNewLine = false, bool allowFlush= true
			)
		{
			if (!string.IsNullOrEmpty(txt))
			{
				// Counts the newline too, so the size threshold reflects what will be written.
				var charsToAdd = txt.Length;

				if (addNewLine)
					charsToAdd += global::DRABEDEX.StringTable.Get(3231).Length;

				// If the lock cannot be taken within 1000 ms, this text is not cached at all; only
				// an internal log line records it.
				if (System.Threading.Monitor.TryEnter(this.writerLock, DefaultWriteLockTimeoutMilliseconds))
				{
					try
					{
						this.totalChars += charsToAdd;

						// The size check runs before the current text is appended, so the text
						// that crosses the threshold (251000 chars) starts the next batch.
						if (this.totalChars > cachedMaxCharsDefault)
						{
							// AddInternalTraceEntry passes false here. It runs inside Flush while
							// writerLock is already held, and Monitor is reentrant, so allowing a
							// flush would recurse into Flush.
							if (allowFlush)
							{
								this.LogInternally(
									string.Format(global::DRABEDEX.StringTable.Get(3234), cachedMaxCharsDefault));
								this.Flush(owner, executionOptions, true,
									false, false, true, false);
							}
						}

						this.cacheForWriting.Append(txt);
						// Counts Write calls that added text, not characters.
						this.cachedChars++;

						if (addNewLine)
							this.cacheForWriting.Append(global::DRABEDEX.StringTable.Get(3231));
					}
					finally
					{
						System.Threading.Monitor.Exit(this.writerLock);
					}
				}
				else
				{
					// Quit silently, another thread already did the work.

					this.LogInternally(global::DRABEDEX.StringTable.Get(3400));
				}

				// Double-checked under flushTimerLock so that only one delayed flush is pending at
				// a time. The flag is cleared in FlushWithLocking once that flush has run.
				if (!flushTimerRunning)
					lock (flushTimerLock)
					{
						if (!flushTimerRunning)
						{
							flushTimerRunning = true;
							var flushDelay = flushTimerMilliSecondsDefault;
							this.LogInternally(string.Format(global::DRABEDEX.StringTable.Get(3471), flushDelay));
							// The continuation runs on a pool thread after 10000 ms. It flushes
							// with the time-based flag and may rotate the file through
							// MaintainFileName.
							Task.Delay(flushDelay).ContinueWith(x =>
							{
								this.FlushWithLocking(owner, executionOptions, true, false, true, false, false);
							});
						}
					}
			}
		}

		/// <summary>
		/// Log an action internally to monitor anomalies. Parameter <paramref name="msg"/> has no limitations on LF or CR presence.
		/// </summary>
		/// <param name="msg"></param>
		private void LogInternally(string msg)
		{
			if (TraceToInternalDebugFileForCachedFileAppender)
				System.IO.File.AppendAllText(this.FileNameInternalDebugging,
					string.Format(global::DRABEDEX.StringTable.Get(3603),
					DateTime.UtcNow, msg, Environment.NewLine));
		}


		/// <summary>
		/// Flush the cache.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="includeMaintainFileName"></param>
		/// <param name="calledFromDestructor"></param>
		/// <param name="calledFromTimeBasedTrigger"></param>
		/// <param name="calledFromSizeBasedTrigger"></param>
		/// <param name="calledFromSwitchFile"></param>
		public void	Flush(GlobalState owner, ExecutionOptions executionOptions,
			bool includeMaintainFileName,
			bool calledFromDestructor, bool calledFromTimeBasedTrigger,
			bool calledFromSizeBasedTrigger, bool calledFromSwitchFile)
		{
			// Exceptions are logged internally and swallowed, so callers such as Write and the
			// timer never see a write failure.
			try
			{
				// Only flush when there is data and a valid file name.

				var fileName = this.CachedFile?.FileName ?? global::DRABEDEX.KVJ.I;

				// With an empty cache or no file name nothing is written, the counters are kept,
				// and MaintainFileName is not called.
				if (this.cacheForWriting.Length > 0 && !string.IsNullOrEmpty(fileName))
				{
					this.LogInternally(string.Format(
						global::DRABEDEX.StringTable.Get(3626), this.totalChars, this.cachedChars));

					// Add an unnoticeable indication why this trace point is used in the file to assist
					// in troubleshooting.

					if (calledFromDestructor)
					{
						// The reason entry is appended to cacheForWriting before the ToString
						// below, so it ends up in the same batch it describes.
						if (this.totalChars != 0)
						{
							this.AddInternalTraceEntry(owner, executionOptions, global::DRABEDEX.StringTable.Get(3816),
								string.Format(global::DRABEDEX.StringTable.Get(3839), this.totalChars));
						}
						else
						{
							this.AddInternalTraceEntry(owner, executionOptions, global::DRABEDEX.StringTable.Get(4037),
								global::DRABEDEX.StringTable.Get(4060));
						}
					}

					if (calledFromTimeBasedTrigger)
					{
						if (this.totalChars != 0)
						{
							this.AddInternalTraceEntry(owner, executionOptions, global::DRABEDEX.StringTable.Get(4141),
								string.Format(global::DRABEDEX.StringTable.Get(4164), this.totalChars));
						}
						else
						{
							this.AddInternalTraceEntry(owner, executionOptions, global::DRABEDEX.StringTable.Get(4404),
								global::DRABEDEX.StringTable.Get(4427));
						}
					}

					if (calledFromSizeBasedTrigger)
					{
						if (this.totalChars != 0)
						{
							this.AddInternalTraceEntry(owner, executionOptions, global::DRABEDEX.StringTable.Get(4548),
								string.Format(global::DRABEDEX.StringTable.Get(4571), this.totalChars));
						}
						else
						{
							this.AddInternalTraceEntry(owner, executionOptions, global::DRABEDEX.StringTable.Get(4811),
								global::DRABEDEX.StringTable.Get(4834));
						}
					}

					if (calledFromSwitchFile)
					{
						if (this.totalChars != 0)
						{
							this.AddInternalTraceEntry(owner, executionOptions, global::DRABEDEX.StringTable.Get(4955),
								string.Format(global::DRABEDEX.StringTable.Get(4978), this.totalChars));
						}
						else
						{
							this.AddInternalTraceEntry(owner, executionOptions, global::DRABEDEX.StringTable.Get(5220),
								global::DRABEDEX.StringTable.Get(5243));
						}
					}

					// The trace entries added above are part of this string.
					var cachedText = this.cacheForWriting.ToString();

					// Appends as UTF-8 and creates the file if it does not exist. If this throws,
					// the cache is not cleared, and the same text is retried on the next flush.
					System.IO.File.AppendAllText(
						fileName,
						cachedText,
						System.Text.Encoding.UTF8);

					// Cleared only after a successful write, so text is never lost between the
					// write and the clear.
					this.cacheForWriting.Clear();

					this.totalCharsFlushed += cachedText.Length;
					this.totalChars = 0;
					this.cachedChars = 0;

					// File rotation is checked only after data was actually written.
					if (includeMaintainFileName)
					{
						this.MaintainFileName(owner, executionOptions);
					}
				}
			}
			catch (Exception e)
			{
				this.LogInternally(
					global::DRABEDEX.StringTable.Get(5375) + e.GetType().FullName + global::DRABEDEX.StringTable.Get(5412) +
					e.Message + global::DRABEDEX.StringTable.Get(5469));
			}
		}

		/// <summary>
		/// Helper method to log an draritix parsable entry for internal debugging.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="txt"></param>
		/// <param name="message"></param>
		private void AddInternalTraceEntry(GlobalState owner, ExecutionOptions executionOptions,
			string txt, string message)
		{
			// Produces one JSON line in the same format as regular entries, tied to this part by
			// MetadataUid and the counter. This requires CachedFile to be set.
			var traceContext =
				new TraceContext(owner,
					executionOptions, message, txt
					, (DateTime?)null
					, (string)null
					, (int?)null
					, (long?)null
					, (string)null
					, (string)null
					, (string)null
					, null
					, null
					, null
					, null
					, null
					, null
					, null
					, null
					, null
					, global::DRABEDEX.NAJ.I);
			traceContext.MetadataUid = this.CachedFile.Uid;
			this.CachedFile.ApplyNextTraceContextNumber(owner, executionOptions, traceContext);
			var json = traceContext.ToJson(owner, executionOptions);
			// Appended with a newline, and with flushing disabled to avoid re-entering Flush.
			Write(owner, executionOptions, json, true,false);
		}

		/// <summary>
		/// Write text to cache including newline and possible flushing.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="txt"></param>
		public void WriteLine(GlobalState owner, ExecutionOptions executionOptions,
			string txt)
		{
			Write(owner, executionOptions, txt, true);
		}
	}

}

namespace DRABEDEX
{
	internal class AssemblyInfoAttribute : System.Attribute
	{
		public AssemblyInfoAttribute(string str)
		{

		}
	}

	internal class EmbeddedAssemblyResolver
	{
		private static readonly Assembly resourceAssembly;

		static EmbeddedAssemblyResolver()
		{
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(EmbeddedAssemblyResolver.ResolveResource);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(EmbeddedAssemblyResolver.ResolveAssembly);
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string
				text
				= EmbeddedAssemblyResolver.GetResourceName(executingAssembly)
				;
			// Loaded eagerly once per AppDomain; ResolveResource serves resources from this
			// assembly.
			EmbeddedAssemblyResolver.resourceAssembly = Assembly.Load(text);
		}

		internal static void Initialize()
		{
		}

		private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string
				text
				= EmbeddedAssemblyResolver.GetResourceName(executingAssembly)
				;
			// Matches by prefix, so any requested name that starts with the resource name is
			// served from the embedded stream.
			if (args.Name.StartsWith(text))
			{
				return Assembly.Load(TVJ.H(97L, executingAssembly.GetManifestResourceStream(text)));
			}
			return null;
		}

		private static string GetResourceName(Assembly assembly)
		{
			string fullName = assembly.FullName;
			// Keeps only the simple name before the first comma, dropping version, culture and
			// key. A name without a comma is used whole.
			int num = fullName.IndexOf(',');
			if (num >= 0)
			{
				fullName = fullName.Substring(0, num);
			}
			return HDX.I(fullName, '&', '&');
		}

		private static Assembly ResolveResource(object sender, ResolveEventArgs args)
		{
			if (EmbeddedAssemblyResolver.resourceAssembly != null)
			{
				foreach (string resourceName in EmbeddedAssemblyResolver.resourceAssembly.GetManifestResourceNames())
				{
					if (GFJ.I(resourceName, args.Name))
					{
						return EmbeddedAssemblyResolver.resourceAssembly;
					}
				}
				return null;
			}
			else
			{
				return EmbeddedAssemblyResolver.resourceAssembly;
			}
		}
	}

	internal class StringTable
	{
		static StringTable()
		{
			if (global::DRABEDEX.StringTable.Data == null)
			{
				string resourceName = "SW52YW50aXZlLkRhdGEuSW50ZXJmYWNlcyQ=";
				byte[] resourceNameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				global::DRABEDEX.StringTable.Data = global::DRABEDEX.TVJ.H(97L, stream);
			}
		}

		/// <summary>
		/// Data holds length-prefixed entries, and index is the offset of the prefix. A top bit of
		/// 0 means a one-byte length of 0..127. A 10 prefix means 14 bits over two bytes, so 0x81
		/// 0x2C gives (1&lt;&lt;8)|0x2C = 300. An 11 prefix means 30 bits over four bytes.
		/// </summary>
		internal static string Get(int index)
		{
			int length;
			byte first = global::DRABEDEX.StringTable.Data[index];

			if ((first & 0x80) == 0)
			{
				length = first;
				index += 1;
			}
			else if ((first & 0x40) == 0)
			{
				length = ((first & 0x7F) << 8)
					| global::DRABEDEX.StringTable.Data[index + 1];
				index += 2;
			}
			else
			{
				length = ((first & 0x3F) << 24)
					| (global::DRABEDEX.StringTable.Data[index + 1] << 16)
					| (global::DRABEDEX.StringTable.Data[index + 2] << 8)
					| global::DRABEDEX.StringTable.Data[index + 3];
				index += 4;
			}

			// A zero length returns an empty string without reading past the prefix.
			if (length < 1)
			{
				return string.Empty;
			}

			// length counts bytes of UTF-16 text, so 300 bytes give 150 characters.
			string text = Encoding.Unicode.GetString(global::DRABEDEX.StringTable.Data, index, length);
			// Interned so that repeated lookups of the same entry share one string instance.
			return string.Intern(text);
		}

		internal static readonly byte[] Data;

		internal readonly int Offset;
	}
}
