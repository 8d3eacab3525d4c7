/*
 * Static handlers for the CryptoLicensing engine's events write a debug trace line for each event
 * under the License tag, then record when that kind of event last fired and how often. All
 * handlers share one set of static timestamp and counter fields on J. Each handler first calls
 * TraceEventStatistics, which at most once per 300 seconds dumps every counter and timestamp, and
 * then updates its own pair of fields. The handlers read the event arguments for logging and never
 * write to them, so the engine's handling of the event is left as it was.
 */
using LogicNP.CryptoLicensing;
using System;
using Draritix.Basics;
using System.Runtime.CompilerServices;

namespace a{
internal partial class J : ILicenceSystem {
	/// <summary>
	/// Writes a block of statistics lines: "Initialized" from J.D always, then one "Last ...
	/// #count: time" line for each event kind whose timestamp is non-null, so kinds that have not
	/// fired yet are left out.
	/// </summary>
	static void TraceEventStatistics(GlobalState owner, ExecutionOptions executionOptions,[CallerMemberName]String callerMemberName=null) {
		DateTime now=DateTime.UtcNow;
		// Cheap unlocked check so most calls return at once; for example, if J.fqe is 12:00:00
		// UTC, calls up to 12:05:00 skip the block and the first later call goes on to the lock.
		if((now-J.fqe).TotalSeconds>300){
			lock(J.fqf){
				// Re-check inside the lock on J.fqf: two threads may both pass the outer test with
				// the same old J.fqe, and only the first one to enter should log, because it moves
				// J.fqe forward before the second gets the lock.
				if((now-J.fqe).TotalSeconds>300){
					DraritixTrace.WriteLine(owner,executionOptions,"*** Crypto license event statistics ***","itgensln111",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					DraritixTrace.WriteLine(owner,executionOptions,$"Initialized: {J.D}","itgensln122",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.d is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last runtime exceeded #{J.fqg}: {J.d}","itgensln112",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.E is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last license lease expired #{J.fqh}: {J.E}","itgensln113",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.e is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last floating heart beat #{J.fqi}: {J.e}","itgensln114",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.F is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last cumulative runtime exceeded #{J.fqj}: {J.F}","itgensln115",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.f is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last on save evaluation info #{J.fqk}: {J.f}","itgensln116",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.G is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last on save custom info #{J.fql}: {J.G}","itgensln117",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.g is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last on load evaluation info #{J.fqm}: {J.g}","itgensln118",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.H is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last on load custom info #{J.fqn}: {J.H}","itgensln119",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.h is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last on is machine code valid #{J.fqo}: {J.h}","itgensln120",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.I is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last on get local machine code #{J.fqp}: {J.I}","itgensln121",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					if(J.i is not null)
					DraritixTrace.WriteLine(owner,executionOptions,$"Last on get local machine code #{J.fqq}: {J.i}","itgensln123",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
					// The throttle time is stamped only after all lines are written, so the next
					// dump can come no earlier than 300 seconds after this one.
					J.fqe=now;
				}
			}
		}
	}
	/// <summary>
	/// Every handler follows the same order: build a GlobalState for the event name and default
	/// options, log the event, run the throttled statistics, then set its timestamp and counter, so
	/// a dump taken here still shows the values from before this event.
	/// </summary>
	static void CryptoLicense_RunTimeExceeded(object sender,EventArgs args) {
		GlobalState owner=GlobalState.ForEvent("CryptoLicense_RunTimeExceeded");
		ExecutionOptions executionOptions=ExecutionOptions.GetDefaultExecutionOptions(owner);
		DraritixTrace.WriteLine(owner,executionOptions,"Crypto license engine runtime exceeded.","itgensln107",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
		J.TraceEventStatistics(owner,executionOptions);
		// The timestamp and counter are updated outside the fqf lock; only the statistics dump
		// itself is serialized.
		J.d=DateTime.UtcNow;
		J.fqg++;
	}
	static void CryptoLicense_LeaseExpired(object sender, EventArgs args) {
		GlobalState owner=GlobalState.ForEvent("CryptoLicense_LeaseExpired");
		ExecutionOptions executionOptions=ExecutionOptions.GetDefaultExecutionOptions(owner);
		DraritixTrace.WriteLine(owner,executionOptions,"Crypto license engine lease expired.","itgensln108",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
		J.TraceEventStatistics(owner,executionOptions);
		J.E=DateTime.UtcNow;
		J.fqh++;
	}
	/// <summary>
	/// The heart-beat arguments are accepted but not logged; only the time and count of heart beats
	/// are kept.
	/// </summary>
	static void CryptoLicense_FloatingHeartBeat(object sender,FloatingHeartBeatEventArgs args) {
		GlobalState owner=GlobalState.ForEvent("CryptoLicense_FloatingHeartBeat");
		ExecutionOptions executionOptions=ExecutionOptions.GetDefaultExecutionOptions(owner);
		DraritixTrace.WriteLine(owner,executionOptions,"Crypto license engine floating heart beat.","itgensln109",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
		J.TraceEventStatistics(owner,executionOptions);
		J.e=DateTime.UtcNow;
		J.fqi++;
	}
	static void CryptoLicense_CumulativeRunTimeExceeded(object sender, EventArgs args) {
		GlobalState owner=GlobalState.ForEvent("CryptoLicense_CumulativeRunTimeExceeded");
		ExecutionOptions executionOptions=ExecutionOptions.GetDefaultExecutionOptions(owner);
		DraritixTrace.WriteLine(owner,executionOptions,"Crypto license engine cumulative run time exceeded.","itgensln110",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
		J.TraceEventStatistics(owner,executionOptions);
		J.F=DateTime.UtcNow;
		J.fqj++;
	}
	/// <summary>
	/// The four load and save handlers log the size of args.Data and whether the engine reports the
	/// event as handled; they leave Data and Handled unchanged.
	/// </summary>
	static void CryptoLicense_OnSaveEvaluationInfo(object sender,LoadSaveEvaluationInfoEventArgs args) {
		GlobalState owner=GlobalState.ForEvent("CryptoLicense_OnSaveEvaluationInfo");
		ExecutionOptions executionOptions=ExecutionOptions.GetDefaultExecutionOptions(owner);
		// args.Data?.Length is null when Data is null, which prints as an empty size; otherwise N0
		// adds group separators, e.g. 20480 bytes prints as "20,480" under an English culture. The
		// same value is also passed separately as length.
		DraritixTrace.WriteLine(owner,executionOptions,$"Crypto license engine save evaluation info: {args.Data?.Length:N0} bytes (handled: {args.Handled}).","itgensln102",LoggingLevel.Debug,LoggingTags:LoggingTags.License,length:args.Data?.Length);
		J.TraceEventStatistics(owner,executionOptions);
		J.f=DateTime.UtcNow;
		J.fqk++;
	}
	static void CryptoLicense_OnSaveCustomInfo(object sender, LoadSaveCustomInfoEventArgs args) {
		GlobalState owner=GlobalState.ForEvent("CryptoLicense_OnSaveCustomInfo");
		ExecutionOptions executionOptions=ExecutionOptions.GetDefaultExecutionOptions(owner);
		DraritixTrace.WriteLine(owner,executionOptions,$"Crypto license engine save custom info: {args.Data?.Length:N0} bytes (handled: {args.Handled}).","itgensln101",LoggingLevel.Debug,LoggingTags:LoggingTags.License,length:args.Data?.Length);
		J.TraceEventStatistics(owner,executionOptions);
		J.G=DateTime.UtcNow;
		J.fql++;
	}
	static void CryptoLicense_OnLoadEvaluationInfo(object sender, LoadSaveEvaluationInfoEventArgs args) {
		GlobalState owner=GlobalState.ForEvent("CryptoLicense_OnLoadEvaluationInfo");
		ExecutionOptions executionOptions=ExecutionOptions.GetDefaultExecutionOptions(owner);
		DraritixTrace.WriteLine(owner,executionOptions,$"Crypto license engine load evaluation info: {args.Data?.Length:N0} bytes (handled: {args.Handled}).","itgensln106",LoggingLevel.Debug,LoggingTags:LoggingTags.License,length:args.Data?.Length);
		J.TraceEventStatistics(owner,executionOptions);
		J.g=DateTime.UtcNow;
		J.fqm++;
	}
	static void CryptoLicense_OnLoadCustomInfo(object sender, LoadSaveCustomInfoEventArgs args) {
		GlobalState owner=GlobalState.ForEvent("CryptoLicense_OnLoadCustomInfo");
		ExecutionOptions executionOptions=ExecutionOptions.GetDefaultExecutionOptions(owner);
		DraritixTrace.WriteLine(owner,executionOptions,$"Crypto license engine load custom info: {args.Data?.Length:N0} bytes (handled: {args.Handled}).","itgensln100",LoggingLevel.Debug,LoggingTags:LoggingTags.License,length:args.Data?.Length);
		J.TraceEventStatistics(owner,executionOptions);
		J.H=DateTime.UtcNow;
		J.fqn++;
	}
	/// <summary>
	/// Only logs the outcome the engine already has in args.IsValid; no value is assigned to
	/// IsValid or Handled, so this handler does not change the validation result.
	/// </summary>
	static void CryptoLicense_OnIsMachineCodeValid(object sender, IsMachineCodeValidEventArgs args) {
		GlobalState owner=GlobalState.ForEvent("CryptoLicense_OnIsMachineCodeValid");
		ExecutionOptions executionOptions=ExecutionOptions.GetDefaultExecutionOptions(owner);
		// Both machine codes are converted to text by Encryption.ByteArrayToHex so they can be
		// compared side by side in the trace line.
		string localMachineCode=Encryption.ByteArrayToHex(owner,executionOptions,args.LocalMachineCode);
		string licenseMachineCode=Encryption.ByteArrayToHex(owner,executionOptions,args.LicenseMachineCode);
		DraritixTrace.WriteLine(owner,executionOptions,$"Crypto license engine validate machine code '{localMachineCode}' with license '{licenseMachineCode}' (valid: {args.IsValid}, handled: {args.Handled}).","itgensln099",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
		J.TraceEventStatistics(owner,executionOptions);
		J.h=DateTime.UtcNow;
		J.fqo++;
	}
	/// <summary>
	/// Logs the machine code the engine computed for this machine; args.MachineCode is only read,
	/// so the code the engine uses stays as it is.
	/// </summary>
	static void CryptoLicense_OnGetLocalMachineCode(object sender, GetLocalMachineCodeEventArgs args) {
		GlobalState owner=GlobalState.ForEvent("CryptoLicense_OnGetLocalMachineCode");
		ExecutionOptions executionOptions=ExecutionOptions.GetDefaultExecutionOptions(owner);
		string machineCode=Encryption.ByteArrayToHex(owner,executionOptions,args.MachineCode);
		DraritixTrace.WriteLine(owner,executionOptions,$"Crypto license engine get local machine code '{machineCode}' (handled: {args.Handled}).","itgensln098",LoggingLevel.Debug,LoggingTags:LoggingTags.License);
		J.TraceEventStatistics(owner,executionOptions);
		J.I=DateTime.UtcNow;
		J.fqp++;
	}
}
}
