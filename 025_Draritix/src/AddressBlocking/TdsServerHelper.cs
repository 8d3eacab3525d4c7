/*
 * Decides whether to block an IP address after a log-on with a name that is never an account, and
 * checks whether an address is blocked now. ApplyLogOnBlock first rules out exempt addresses
 * (Draritix servers and infrastructure, break-glass operators, customers). It then stores a local
 * block until a computed time, passes the block to IpAddressListClient and traces the outcome.
 * GetActiveBlock reads the same IpAddressLists store but always lets break-glass addresses
 * through. HostEnvironment is a separate record of a host's OS platform, version, edition, build
 * and pointer size, with two ready-made instances.
 */
using System;
using System.Net;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core;

namespace AddressBlocking
{
	internal static class IpBlockPolicy
	{
		/// <summary>
		/// Used when the configured duration is null, zero or negative: one hour.
		/// </summary>
		internal const int DefaultBlockSeconds = 3600;

		internal static DateTime? ApplyLogOnBlock(GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddress, string logOnName, ServerConfig serverConfig, DateTime now)
		{
			// A null config yields null limits and a null duration, so the block lasts
			// DefaultBlockSeconds and the break-glass check gets null rules.
			return ApplyLogOnBlock(owner, executionOptions, ipAddress, logOnName, serverConfig?.LoadLimits, serverConfig?.AttackPrevention?.BlockDurationSec, now);
		}

		/// <summary>
		/// Returns the block's end time, or null when no block was made because the address is null
		/// or exempt.
		/// </summary>
		internal static DateTime? ApplyLogOnBlock(GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddress, string logOnName, ServiceLoadLimits limits, int? blockDurationSec, DateTime now)
		{
			if (ipAddress == null)
			{
				// There is nothing to block: the address is unknown.
				return null;
			}

			string reason = GetBlockExemptionReason(owner, executionOptions, ipAddress, limits, now);

			// An exempt address is only traced at Warning level, with the reason also passed as a
			// separate trace value. Nothing is stored.
			if (reason != null)
			{
				DraritixTrace.WriteLine
				( owner
				, executionOptions
				, $"Not blocking '{ipAddress}' after log-on name '{logOnName}', which is never an account: the address is {reason}."
				, "itgenusr127"
				, LoggingLevel.Warning
				, null
				, ipAddress.ToString()
				, null
				, null
				, LoggingTags.UniversalSqlServerTags
				, null, null, null, null, null
				, reason
				, null, null, null, null, null, null, null, null, null
				, null, null, null
				, ipAddress
				, null
				, false
				, null
				, null
				);

				return null;
			}

			// For example, 600 gives now plus ten minutes, while null, 0 or -5 all give now plus
			// 3600 seconds.
			var until = now.AddSeconds(blockDurationSec is > 0 ? blockDurationSec.Value : DefaultBlockSeconds);

			// The local block is stored before the report, and both calls get the same until.
			IpAddressLists.AddLocalBlock(ipAddress, until, now, "itgenusr127");

			IpAddressListClient.ReportBlock(ipAddress, until, "itgenusr127", now);

			// The Debug trace passes the log-on name in the slot that the Warning trace uses for
			// the reason.
			DraritixTrace.WriteLine
			( owner
			, executionOptions
			, $"Blocked '{ipAddress}' until {until:yyyy-MM-dd HH:mm:ss} (UTC) on every server after log-on name '{logOnName}', which is never an account."
			, "itgenusr127"
			, LoggingLevel.Debug
			, null
			, ipAddress.ToString()
			, null
			, null
			, LoggingTags.UniversalSqlServerTags
			, null, null, null, null, null
			, logOnName
			, null, null, null, null, null, null, null, null, null
			, null, null, null
			, ipAddress
			, null
			, false
			, null
			, null
			);

			return until;
		}

		/// <summary>
		/// Returns the stored block for the address at now, or null if there is none or the address
		/// is exempt.
		/// </summary>
		internal static BlockedAddressEntry GetActiveBlock(GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddress, ServiceLoadLimits limits, DateTime now)
		{
			if (ipAddress == null || AdmissionLanes.IsBreakGlass(owner, executionOptions, limits?.BreakGlass, ipAddress))
			{
				// Break-glass is an explicit declaration. A poisoned list never locks it out.
				return null;
			}

			return IpAddressLists.GetBlock(ipAddress, now);
		}

		// Null when the address may be blocked: no mass lockout of Draritix, of a break-glass operator, or of a customer.
		private static string GetBlockExemptionReason(GlobalState owner, ExecutionOptions executionOptions, IPAddress ipAddress, ServiceLoadLimits limits, DateTime now)
		{
			// The checks run in a fixed order, and the first match gives the reason. That reason
			// completes the trace text, as in "the address is of a customer".
			if (NetworkUtility.IsDraritixInfrastructureIpAddress(owner, executionOptions, ipAddress) || NetworkUtility.IsDraritixServerIpAddress(owner, executionOptions, ipAddress))
			{
				return "of Draritix";
			}

			if (AdmissionLanes.IsBreakGlass(owner, executionOptions, limits?.BreakGlass, ipAddress))
			{
				return "of a break-glass operator";
			}

			if (IpAddressLists.IsCustomer(ipAddress, now))
			{
				return "of a customer";
			}

			return null;
		}
	}

	/// <summary>
	/// Its values are set only by the constructor, because every setter is private.
	/// </summary>
	internal class HostEnvironment
	{
		private string osPlatform;

		private string osVersion;

		public string GetOsPlatform(GlobalState owner, ExecutionOptions executionOptions)
		{
			// An empty or null stored platform falls back to OsPlatformUtility.GetOSPlatformName
			// for each call, without storing the result.
			if (string.IsNullOrEmpty(osPlatform))
			{
				return OsPlatformUtility.GetOSPlatformName(owner, executionOptions);
			}

			return osPlatform;
		}

		private void SetOsPlatform(GlobalState owner, ExecutionOptions executionOptions, string value)
		{
			osPlatform = value;
		}

		public string GetOsVersion(GlobalState owner, ExecutionOptions executionOptions)
		{
			// An empty stored version is reported as null.
			if (string.IsNullOrEmpty(osVersion))
			{
				return null;
			}

			return osVersion;
		}

		private void SetOsVersion(GlobalState owner, ExecutionOptions executionOptions, string value)
		{
			osVersion = value;
		}

		/// <summary>
		/// Static initializers run in textual order, so Owner and DefaultExecutionOptions must stay
		/// above the instances that use them. Otherwise those instances would receive null.
		/// </summary>
		private static readonly GlobalState Owner = GlobalState.ForAuto("HostVersion", "_owner");

		private static readonly ExecutionOptions DefaultExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(Owner, null, null, false, "_executionOptions");

		/// <summary>
		/// In constructor order: revision 8, pointer size 8 bytes, build 14393, no service pack.
		/// </summary>
		public static readonly HostEnvironment Windows2016 = new HostEnvironment(Owner, DefaultExecutionOptions, "Windows", "Microsoft Windows 2016", "Datacenter", "10.0", null, 8, 8, 14393);

		/// <summary>
		/// Only the pointer size is known, taken from the running process, which gives 4 or 8.
		/// </summary>
		public static readonly HostEnvironment Unspecified = new HostEnvironment(Owner, DefaultExecutionOptions, null, null, null, null, null, null, IntPtr.Size, null);

		private string edition;

		public string Edition
		{
			get
			{
				return edition;
			}

			private set
			{
				edition = value;
			}
		}

		private string version;

		public string Version
		{
			get
			{
				return version;
			}

			private set
			{
				version = value;
			}
		}

		private string servicePack;

		public string ServicePack
		{
			get
			{
				return servicePack;
			}

			private set
			{
				servicePack = value;
			}
		}

		private int pointerSize;

		public int PointerSize
		{
			get
			{
				return pointerSize;
			}

			private set
			{
				pointerSize = value;
			}
		}

		private int? revision;

		public int? Revision
		{
			get
			{
				return revision;
			}

			private set
			{
				revision = value;
			}
		}

		private ushort? buildNumber;

		public ushort? BuildNumber
		{
			get
			{
				return buildNumber;
			}

			private set
			{
				buildNumber = value;
			}
		}

		public HostEnvironment(GlobalState owner, ExecutionOptions executionOptions, string osPlatform, string osVersion, string edition, string version, string? servicePack, int? revision, int pointerSize, ushort? buildNumber)
		{
			BuildNumber = buildNumber;
			PointerSize = pointerSize;
			SetOsVersion(owner, executionOptions, osVersion);
			Edition = edition;
			SetOsPlatform(owner, executionOptions, osPlatform);
			Version = version;
			ServicePack = servicePack;
			Revision = revision;
		}
	}
}
