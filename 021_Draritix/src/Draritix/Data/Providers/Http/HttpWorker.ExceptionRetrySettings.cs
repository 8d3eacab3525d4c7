/*
 * Exposes, through AttributeHandlers, get and set methods for retry settings kept per error
 * category on the shared config object. The settings are a maximum try count (int), an initial
 * sleep and a maximum sleep in milliseconds (long), and a sleep multiplicator (double). The
 * categories are socket, IO, web, JSON, argument and other exceptions, plus internal server error,
 * server unavailable, bad gateway, bad request and unprocessable entity. A category's plain getter
 * and its setter read and write the same downloadError* member, so a value set is what the next
 * get on that config returns. The Fallback getters, and the GetDefaultError* getters, instead
 * return Default* members that no method here writes. Every method takes a GlobalState,
 * ExecutionOptions and SqlExecutionStep, and none of them reads these arguments.
 */
using Draritix.Basics;


namespace Draritix.Data.Providers.Http {
  /// <summary>
  /// Provides various tasks related to HTTP(s):
  /// - Synchronous and asynchronous
  /// - JSON, binary and streaming file download
  /// </summary>
  public static partial class HttpWorker {

    private sealed partial class AttributeHandlers  {
      /// <summary>
      /// Stores the value in config.internetDownOnDownloadSleepMultiplicator as given, with no
      /// range check, so zero, negative, NaN or infinity are all kept. The three context arguments
      /// are not read, so passing null for them has no effect on this method.
      /// </summary>
      internal void SetInternetDownSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.internetDownOnDownloadSleepMultiplicator = value;  }
      /// <summary>
      /// Returns config.DefaultErrorMaxTries, the same member that GetIoExceptionFallbackMaxTries,
      /// GetWebExceptionFallbackMaxTries and GetArgumentExceptionFallbackMaxTries return. These
      /// four getters therefore always agree with each other.
      /// </summary>
      internal int GetDefaultErrorMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaxTries;  }
      /// <summary>
      /// Reads the socket-specific limit from config.downloadErrorSocketExceptionMaxTries. It is
      /// independent of the generic default: changing one never changes the other through this
      /// class.
      /// </summary>
      internal int GetSocketExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorSocketExceptionMaxTries;  }
      /// <summary>
      /// Writes the socket try limit without validation, so zero or a negative int is stored and
      /// returned by later reads. For example, after SetSocketExceptionMaxTries(g, o, s, 5),
      /// GetSocketExceptionMaxTries returns 5 while GetDefaultErrorMaxTries still returns
      /// config.DefaultErrorMaxTries.
      /// </summary>
      internal void SetSocketExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorSocketExceptionMaxTries = value;  }
      /// <summary>
      /// Returns config.DefaultErrorInitialSleepMs. The initial-sleep Fallback getters for IO, web,
      /// argument, other, bad gateway and unprocessable entity return this same member.
      /// </summary>
      internal long GetDefaultErrorInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorInitialSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorSocketExceptionSleepInitialMs. The member name puts Sleep before
      /// Initial while the method name puts Initial before Sleep; the same ordering holds for every
      /// category below.
      /// </summary>
      internal long GetSocketExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorSocketExceptionSleepInitialMs;  }
      /// <summary>
      /// Stores any long, including zero or negative milliseconds, with no check against the socket
      /// maximum sleep.
      /// </summary>
      internal void SetSocketExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorSocketExceptionSleepInitialMs = value;  }
      /// <summary>
      /// Returns config.DefaultErrorMaximumSleepMs. The maximum-sleep Fallback getters for IO, web,
      /// argument, other, bad gateway and unprocessable entity return this same member.
      /// </summary>
      internal long GetDefaultErrorMaximumSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaximumSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorSocketExceptionSleepMaxMs, which the method name calls MaxSleep.
      /// </summary>
      internal long GetSocketExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorSocketExceptionSleepMaxMs;  }
      /// <summary>
      /// Nothing here keeps the maximum at or above the initial sleep. Setting 100 here after
      /// setting 500 through SetSocketExceptionInitialSleepMs leaves 100 and 500 stored exactly as
      /// given.
      /// </summary>
      internal void SetSocketExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorSocketExceptionSleepMaxMs = value;  }
      /// <summary>
      /// Returns config.DefaultErrorMultiplicator, the member that the multiplicator Fallback
      /// getters for IO, web, JSON, argument, other and bad gateway also return.
      /// </summary>
      internal double GetDefaultErrorMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMultiplicator;  }
      /// <summary>
      /// Reads the socket multiplicator from config.downloadErrorSocketExceptionSleepMultiplicator.
      /// The method name adds Sleep, unlike GetDefaultErrorMultiplicator above.
      /// </summary>
      internal double GetSocketExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorSocketExceptionSleepMultiplicator;  }
      /// <summary>
      /// Stores the double as given, so values at or below zero, NaN and infinity are all kept for
      /// later reads.
      /// </summary>
      internal void SetSocketExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.downloadErrorSocketExceptionSleepMultiplicator = value;  }
      /// <summary>
      /// The IO fallback limit comes from the generic config.DefaultErrorMaxTries, not from an
      /// IO-named default. It always equals GetDefaultErrorMaxTries.
      /// </summary>
      internal int GetIoExceptionFallbackMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaxTries;  }
      /// <summary>
      /// Reads config.downloadErrorIoExceptionMaxTries, the member that SetIoExceptionMaxTries
      /// writes.
      /// </summary>
      internal int GetIoExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorIoExceptionMaxTries;  }
      /// <summary>
      /// Unchecked write. After SetIoExceptionMaxTries(g, o, s, 7), GetIoExceptionMaxTries returns
      /// 7 while GetIoExceptionFallbackMaxTries keeps returning config.DefaultErrorMaxTries.
      /// </summary>
      internal void SetIoExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorIoExceptionMaxTries = value;  }
      /// <summary>
      /// Returns the generic config.DefaultErrorInitialSleepMs, so it matches
      /// GetDefaultErrorInitialSleepMs.
      /// </summary>
      internal long GetIoExceptionFallbackInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorInitialSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorIoExceptionSleepInitialMs in milliseconds.
      /// </summary>
      internal long GetIoExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorIoExceptionSleepInitialMs;  }
      /// <summary>
      /// Writes the IO initial sleep with no lower bound and no comparison to the IO maximum sleep.
      /// </summary>
      internal void SetIoExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorIoExceptionSleepInitialMs = value;  }
      /// <summary>
      /// Returns the generic config.DefaultErrorMaximumSleepMs shared with the other generic
      /// fallbacks.
      /// </summary>
      internal long GetIoExceptionFallbackMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaximumSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorIoExceptionSleepMaxMs, the value SetIoExceptionMaxSleepMs
      /// stores.
      /// </summary>
      internal long GetIoExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorIoExceptionSleepMaxMs;  }
      /// <summary>
      /// Stores any long, so the IO maximum may end up below the IO initial sleep.
      /// </summary>
      internal void SetIoExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorIoExceptionSleepMaxMs = value;  }
      /// <summary>
      /// Returns the generic config.DefaultErrorMultiplicator.
      /// </summary>
      internal double GetIoExceptionFallbackMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMultiplicator;  }
      /// <summary>
      /// Reads config.downloadErrorIoExceptionSleepMultiplicator.
      /// </summary>
      internal double GetIoExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorIoExceptionSleepMultiplicator;  }
      /// <summary>
      /// Unchecked double write to config.downloadErrorIoExceptionSleepMultiplicator.
      /// </summary>
      internal void SetIoExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.downloadErrorIoExceptionSleepMultiplicator = value;  }
      /// <summary>
      /// Web fallback tries read the generic config.DefaultErrorMaxTries, the same as the IO and
      /// argument fallbacks.
      /// </summary>
      internal int GetWebExceptionFallbackMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaxTries;  }
      /// <summary>
      /// Reads config.downloadErrorWebExceptionMaxTries.
      /// </summary>
      internal int GetWebExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorWebExceptionMaxTries;  }
      /// <summary>
      /// Unchecked int write. Setting 0 stores 0, and GetWebExceptionMaxTries then returns 0.
      /// </summary>
      internal void SetWebExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorWebExceptionMaxTries = value;  }
      /// <summary>
      /// Generic initial-sleep default, config.DefaultErrorInitialSleepMs.
      /// </summary>
      internal long GetWebExceptionFallbackInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorInitialSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorWebExceptionSleepInitialMs.
      /// </summary>
      internal long GetWebExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorWebExceptionSleepInitialMs;  }
      /// <summary>
      /// Writes the web initial sleep as given.
      /// </summary>
      internal void SetWebExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorWebExceptionSleepInitialMs = value;  }
      /// <summary>
      /// Generic maximum-sleep default, config.DefaultErrorMaximumSleepMs.
      /// </summary>
      internal long GetWebExceptionFallbackMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaximumSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorWebExceptionSleepMaxMs.
      /// </summary>
      internal long GetWebExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorWebExceptionSleepMaxMs;  }
      /// <summary>
      /// Writes the web maximum sleep with no check against the initial sleep.
      /// </summary>
      internal void SetWebExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorWebExceptionSleepMaxMs = value;  }
      /// <summary>
      /// Generic multiplicator default, config.DefaultErrorMultiplicator.
      /// </summary>
      internal double GetWebExceptionFallbackMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMultiplicator;  }
      /// <summary>
      /// Reads config.downloadErrorWebExceptionSleepMultiplicator.
      /// </summary>
      internal double GetWebExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorWebExceptionSleepMultiplicator;  }
      /// <summary>
      /// Stores the web multiplicator unchanged, including NaN or negative values.
      /// </summary>
      internal void SetWebExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.downloadErrorWebExceptionSleepMultiplicator = value;  }
      /// <summary>
      /// Unlike the IO, web and argument groups, the JSON fallback tries come from a JSON-named
      /// member, config.DefaultJsonExceptionMaxTries. It can therefore differ from
      /// GetDefaultErrorMaxTries.
      /// </summary>
      internal int GetJsonExceptionFallbackMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultJsonExceptionMaxTries;  }
      /// <summary>
      /// Reads config.downloadErrorJsonExceptionMaxTries.
      /// </summary>
      internal int GetJsonExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorJsonExceptionMaxTries;  }
      /// <summary>
      /// Unchecked int write to the JSON try limit.
      /// </summary>
      internal void SetJsonExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorJsonExceptionMaxTries = value;  }
      /// <summary>
      /// Returns the JSON-named default config.DefaultJsonExceptionSleepInitialMs rather than the
      /// generic initial sleep.
      /// </summary>
      internal long GetJsonExceptionFallbackInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultJsonExceptionSleepInitialMs;  }
      /// <summary>
      /// Reads config.downloadErrorJsonExceptionSleepInitialMs.
      /// </summary>
      internal long GetJsonExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorJsonExceptionSleepInitialMs;  }
      /// <summary>
      /// Writes the JSON initial sleep as given.
      /// </summary>
      internal void SetJsonExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorJsonExceptionSleepInitialMs = value;  }
      /// <summary>
      /// Returns the JSON-named default config.DefaultJsonExceptionSleepMaxMs. Its name uses
      /// SleepMax, while the generic member uses MaximumSleep.
      /// </summary>
      internal long GetJsonExceptionFallbackMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultJsonExceptionSleepMaxMs;  }
      /// <summary>
      /// Reads config.downloadErrorJsonExceptionSleepMaxMs.
      /// </summary>
      internal long GetJsonExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorJsonExceptionSleepMaxMs;  }
      /// <summary>
      /// Writes the JSON maximum sleep; nothing ties it to the JSON initial sleep.
      /// </summary>
      internal void SetJsonExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorJsonExceptionSleepMaxMs = value;  }
      /// <summary>
      /// The JSON multiplicator fallback uses the generic config.DefaultErrorMultiplicator, while
      /// the other three JSON fallbacks use JSON-named members. The JSON fallback set therefore
      /// mixes two sources.
      /// </summary>
      internal double GetJsonExceptionFallbackMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMultiplicator;  }
      /// <summary>
      /// Reads config.downloadErrorJsonExceptionSleepMultiplicator.
      /// </summary>
      internal double GetJsonExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorJsonExceptionSleepMultiplicator;  }
      /// <summary>
      /// Unchecked double write to the JSON multiplicator.
      /// </summary>
      internal void SetJsonExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.downloadErrorJsonExceptionSleepMultiplicator = value;  }
      /// <summary>
      /// Argument fallback tries read the generic config.DefaultErrorMaxTries.
      /// </summary>
      internal int GetArgumentExceptionFallbackMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaxTries;  }
      /// <summary>
      /// Reads config.downloadErrorArgumentExceptionMaxTries.
      /// </summary>
      internal int GetArgumentExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorArgumentExceptionMaxTries;  }
      /// <summary>
      /// Unchecked int write. After SetArgumentExceptionMaxTries(g, o, s, 1),
      /// GetArgumentExceptionMaxTries returns 1, and the fallback getter is unaffected.
      /// </summary>
      internal void SetArgumentExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorArgumentExceptionMaxTries = value;  }
      /// <summary>
      /// Generic initial-sleep default, config.DefaultErrorInitialSleepMs.
      /// </summary>
      internal long GetArgumentExceptionFallbackInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorInitialSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorArgumentExceptionSleepInitialMs.
      /// </summary>
      internal long GetArgumentExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorArgumentExceptionSleepInitialMs;  }
      /// <summary>
      /// Writes the argument initial sleep as given.
      /// </summary>
      internal void SetArgumentExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorArgumentExceptionSleepInitialMs = value;  }
      /// <summary>
      /// Generic maximum-sleep default, config.DefaultErrorMaximumSleepMs.
      /// </summary>
      internal long GetArgumentExceptionFallbackMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaximumSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorArgumentExceptionSleepMaxMs.
      /// </summary>
      internal long GetArgumentExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorArgumentExceptionSleepMaxMs;  }
      /// <summary>
      /// Writes the argument maximum sleep with no ordering check.
      /// </summary>
      internal void SetArgumentExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorArgumentExceptionSleepMaxMs = value;  }
      /// <summary>
      /// Generic multiplicator default, config.DefaultErrorMultiplicator.
      /// </summary>
      internal double GetArgumentExceptionFallbackMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMultiplicator;  }
      /// <summary>
      /// Reads config.downloadErrorArgumentExceptionSleepMultiplicator.
      /// </summary>
      internal double GetArgumentExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorArgumentExceptionSleepMultiplicator;  }
      /// <summary>
      /// Stores the argument multiplicator unchanged.
      /// </summary>
      internal void SetArgumentExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.downloadErrorArgumentExceptionSleepMultiplicator = value;  }
      /// <summary>
      /// The other-exception fallback tries come from config.DefaultOtherExceptionMaxTries, while
      /// its sleep and multiplicator fallbacks below use the generic members.
      /// </summary>
      internal int GetOtherExceptionFallbackMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultOtherExceptionMaxTries;  }
      /// <summary>
      /// Reads config.downloadErrorOtherExceptionMaxTries.
      /// </summary>
      internal int GetOtherExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorOtherExceptionMaxTries;  }
      /// <summary>
      /// Unchecked int write to the other-exception try limit.
      /// </summary>
      internal void SetOtherExceptionMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorOtherExceptionMaxTries = value;  }
      /// <summary>
      /// Generic initial-sleep default, config.DefaultErrorInitialSleepMs.
      /// </summary>
      internal long GetOtherExceptionFallbackInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorInitialSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorOtherExceptionSleepInitialMs.
      /// </summary>
      internal long GetOtherExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorOtherExceptionSleepInitialMs;  }
      /// <summary>
      /// Writes the other-exception initial sleep as given.
      /// </summary>
      internal void SetOtherExceptionInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorOtherExceptionSleepInitialMs = value;  }
      /// <summary>
      /// Generic maximum-sleep default, config.DefaultErrorMaximumSleepMs.
      /// </summary>
      internal long GetOtherExceptionFallbackMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaximumSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorOtherExceptionSleepMaxMs.
      /// </summary>
      internal long GetOtherExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorOtherExceptionSleepMaxMs;  }
      /// <summary>
      /// Writes the other-exception maximum sleep without comparison to the initial sleep.
      /// </summary>
      internal void SetOtherExceptionMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorOtherExceptionSleepMaxMs = value;  }
      /// <summary>
      /// Generic multiplicator default, config.DefaultErrorMultiplicator.
      /// </summary>
      internal double GetOtherExceptionFallbackMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMultiplicator;  }
      /// <summary>
      /// Reads config.downloadErrorOtherExceptionSleepMultiplicator.
      /// </summary>
      internal double GetOtherExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorOtherExceptionSleepMultiplicator;  }
      /// <summary>
      /// Stores the other-exception multiplicator unchanged.
      /// </summary>
      internal void SetOtherExceptionSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.downloadErrorOtherExceptionSleepMultiplicator = value;  }
      /// <summary>
      /// Internal server error is one of the groups whose four fallbacks all read category-named
      /// Default* members. Here that member is config.DefaultInternalServerErrorMaxTries.
      /// </summary>
      internal int GetInternalServerErrorFallbackMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultInternalServerErrorMaxTries;  }
      /// <summary>
      /// Reads config.downloadErrorInternalServerErrorMaxTries.
      /// </summary>
      internal int GetInternalServerErrorMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorInternalServerErrorMaxTries;  }
      /// <summary>
      /// Unchecked int write to the internal-server-error try limit.
      /// </summary>
      internal void SetInternalServerErrorMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorInternalServerErrorMaxTries = value;  }
      /// <summary>
      /// This method name drops Server (InternalError), as do the next two fallback getters, while
      /// the plain getters and setters keep it. Callers must use each exact name. It returns
      /// config.DefaultInternalErrorSleepInitialMs.
      /// </summary>
      internal long GetInternalErrorFallbackInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultInternalErrorSleepInitialMs;  }
      /// <summary>
      /// Reads config.downloadErrorInternalServerErrorSleepInitialMs.
      /// </summary>
      internal long GetInternalServerErrorInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorInternalServerErrorSleepInitialMs;  }
      /// <summary>
      /// Writes the internal-server-error initial sleep as given.
      /// </summary>
      internal void SetInternalServerErrorInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorInternalServerErrorSleepInitialMs = value;  }
      /// <summary>
      /// Returns config.DefaultInternalErrorSleepMaxMs, again under the shortened InternalError
      /// name.
      /// </summary>
      internal long GetInternalErrorFallbackMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultInternalErrorSleepMaxMs;  }
      /// <summary>
      /// Reads config.downloadErrorInternalServerErrorSleepMaxMs.
      /// </summary>
      internal long GetInternalServerErrorMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorInternalServerErrorSleepMaxMs;  }
      /// <summary>
      /// Writes the maximum sleep with no lower bound.
      /// </summary>
      internal void SetInternalServerErrorMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorInternalServerErrorSleepMaxMs = value;  }
      /// <summary>
      /// Returns config.DefaultInternalErrorSleepMultiplicator, not the generic multiplicator.
      /// </summary>
      internal double GetInternalErrorFallbackMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultInternalErrorSleepMultiplicator;  }
      /// <summary>
      /// Reads config.downloadErrorInternalServerErrorSleepMultiplicator.
      /// </summary>
      internal double GetInternalServerErrorSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorInternalServerErrorSleepMultiplicator;  }
      /// <summary>
      /// Stores the multiplicator unchanged.
      /// </summary>
      internal void SetInternalServerErrorSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.downloadErrorInternalServerErrorSleepMultiplicator = value;  }
      /// <summary>
      /// Server-unavailable fallbacks all read DefaultDownloadErrorServerUnavailable* members. This
      /// one returns the try count.
      /// </summary>
      internal int GetServerUnavailableFallbackMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultDownloadErrorServerUnavailableMaxTries;  }
      /// <summary>
      /// Reads config.downloadErrorServerUnavailableMaxTries.
      /// </summary>
      internal int GetServerUnavailableMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorServerUnavailableMaxTries;  }
      /// <summary>
      /// Unchecked int write to the server-unavailable try limit.
      /// </summary>
      internal void SetServerUnavailableMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorServerUnavailableMaxTries = value;  }
      /// <summary>
      /// Returns config.DefaultDownloadErrorServerUnavailableSleepInitialMs.
      /// </summary>
      internal long GetServerUnavailableFallbackInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultDownloadErrorServerUnavailableSleepInitialMs;  }
      /// <summary>
      /// Reads config.downloadErrorServerUnavailableSleepInitialMs.
      /// </summary>
      internal long GetServerUnavailableInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorServerUnavailableSleepInitialMs;  }
      /// <summary>
      /// Writes the server-unavailable initial sleep as given.
      /// </summary>
      internal void SetServerUnavailableInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorServerUnavailableSleepInitialMs = value;  }
      /// <summary>
      /// Returns config.DefaultDownloadErrorServerUnavailableSleepMaxMs.
      /// </summary>
      internal long GetServerUnavailableFallbackMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultDownloadErrorServerUnavailableSleepMaxMs;  }
      /// <summary>
      /// Reads config.downloadErrorServerUnavailableSleepMaxMs.
      /// </summary>
      internal long GetServerUnavailableMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorServerUnavailableSleepMaxMs;  }
      /// <summary>
      /// Writes the maximum sleep with no ordering check.
      /// </summary>
      internal void SetServerUnavailableMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorServerUnavailableSleepMaxMs = value;  }
      /// <summary>
      /// Returns config.DefaultDownloadErrorServerUnavailableSleepMultiplicator, not the generic
      /// multiplicator.
      /// </summary>
      internal double GetServerUnavailableFallbackMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultDownloadErrorServerUnavailableSleepMultiplicator;  }
      /// <summary>
      /// Reads config.downloadErrorServerUnavailableSleepMultiplicator.
      /// </summary>
      internal double GetServerUnavailableSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorServerUnavailableSleepMultiplicator;  }
      /// <summary>
      /// Stores the server-unavailable multiplicator unchanged.
      /// </summary>
      internal void SetServerUnavailableSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.downloadErrorServerUnavailableSleepMultiplicator = value;  }
      /// <summary>
      /// Only the bad-gateway try fallback is category-specific, reading
      /// config.DefaultHttp502MaximumTries; its sleep and multiplicator fallbacks use the generic
      /// members.
      /// </summary>
      internal int GetBadGatewayFallbackMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultHttp502MaximumTries;  }
      /// <summary>
      /// Reads config.downloadErrorBadGatewayMaxTries.
      /// </summary>
      internal int GetBadGatewayMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorBadGatewayMaxTries;  }
      /// <summary>
      /// Unchecked int write to the bad-gateway try limit.
      /// </summary>
      internal void SetBadGatewayMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorBadGatewayMaxTries = value;  }
      /// <summary>
      /// Generic initial-sleep default, config.DefaultErrorInitialSleepMs.
      /// </summary>
      internal long GetBadGatewayFallbackInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorInitialSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorBadGatewaySleepInitialMs.
      /// </summary>
      internal long GetBadGatewayInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorBadGatewaySleepInitialMs;  }
      /// <summary>
      /// Writes the bad-gateway initial sleep as given.
      /// </summary>
      internal void SetBadGatewayInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorBadGatewaySleepInitialMs = value;  }
      /// <summary>
      /// Generic maximum-sleep default, config.DefaultErrorMaximumSleepMs.
      /// </summary>
      internal long GetBadGatewayFallbackMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaximumSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorBadGatewaySleepMaxMs.
      /// </summary>
      internal long GetBadGatewayMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorBadGatewaySleepMaxMs;  }
      /// <summary>
      /// Writes the bad-gateway maximum sleep without comparison to the initial sleep.
      /// </summary>
      internal void SetBadGatewayMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorBadGatewaySleepMaxMs = value;  }
      /// <summary>
      /// Generic multiplicator default, config.DefaultErrorMultiplicator.
      /// </summary>
      internal double GetBadGatewayFallbackMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMultiplicator;  }
      /// <summary>
      /// Reads config.downloadErrorBadGatewaySleepMultiplicator.
      /// </summary>
      internal double GetBadGatewaySleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorBadGatewaySleepMultiplicator;  }
      /// <summary>
      /// Stores the bad-gateway multiplicator unchanged.
      /// </summary>
      internal void SetBadGatewaySleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.downloadErrorBadGatewaySleepMultiplicator = value;  }
      /// <summary>
      /// All four bad-request fallbacks read DefaultHttpBadRequest* members, named with Maximum
      /// rather than Max. This one returns config.DefaultHttpBadRequestMaximumTries.
      /// </summary>
      internal int GetBadRequestFallbackMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultHttpBadRequestMaximumTries;  }
      /// <summary>
      /// Reads config.downloadErrorBadRequestMaxTries.
      /// </summary>
      internal int GetBadRequestMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorBadRequestMaxTries;  }
      /// <summary>
      /// Unchecked int write. After SetBadRequestMaxTries(g, o, s, 3), GetBadRequestMaxTries
      /// returns 3, while GetBadRequestFallbackMaxTries still returns
      /// config.DefaultHttpBadRequestMaximumTries.
      /// </summary>
      internal void SetBadRequestMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorBadRequestMaxTries = value;  }
      /// <summary>
      /// Returns config.DefaultHttpBadRequestInitialSleepMs.
      /// </summary>
      internal long GetBadRequestFallbackInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultHttpBadRequestInitialSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorBadRequestSleepInitialMs.
      /// </summary>
      internal long GetBadRequestInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorBadRequestSleepInitialMs;  }
      /// <summary>
      /// Writes the bad-request initial sleep as given.
      /// </summary>
      internal void SetBadRequestInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorBadRequestSleepInitialMs = value;  }
      /// <summary>
      /// Returns config.DefaultHttpBadRequestMaximumSleepMs.
      /// </summary>
      internal long GetBadRequestFallbackMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultHttpBadRequestMaximumSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorBadRequestSleepMaxMs.
      /// </summary>
      internal long GetBadRequestMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorBadRequestSleepMaxMs;  }
      /// <summary>
      /// Writes the bad-request maximum sleep with no ordering check.
      /// </summary>
      internal void SetBadRequestMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorBadRequestSleepMaxMs = value;  }
      /// <summary>
      /// Returns config.DefaultHttpBadRequestMultiplicator, not the generic multiplicator.
      /// </summary>
      internal double GetBadRequestFallbackMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultHttpBadRequestMultiplicator;  }
      /// <summary>
      /// Reads config.downloadErrorBadRequestSleepMultiplicator.
      /// </summary>
      internal double GetBadRequestSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorBadRequestSleepMultiplicator;  }
      /// <summary>
      /// Stores the bad-request multiplicator unchanged.
      /// </summary>
      internal void SetBadRequestSleepMultiplicator (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,double value)  { config.downloadErrorBadRequestSleepMultiplicator = value;  }
      /// <summary>
      /// The unprocessable-entity try fallback reads config.DefaultHttp422MaximumTries, while its
      /// sleep fallbacks use the generic members.
      /// </summary>
      internal int GetUnprocessableEntityFallbackMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultHttp422MaximumTries;  }
      /// <summary>
      /// Reads config.downloadErrorUnprocessableEntityMaxTries.
      /// </summary>
      internal int GetUnprocessableEntityMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorUnprocessableEntityMaxTries;  }
      /// <summary>
      /// Unchecked int write to the unprocessable-entity try limit.
      /// </summary>
      internal void SetUnprocessableEntityMaxTries (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,int value)  { config.downloadErrorUnprocessableEntityMaxTries = value;  }
      /// <summary>
      /// Generic initial-sleep default, config.DefaultErrorInitialSleepMs, shared with the IO, web
      /// and argument fallbacks.
      /// </summary>
      internal long GetUnprocessableEntityFallbackInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorInitialSleepMs;  }
      /// <summary>
      /// Reads config.downloadErrorUnprocessableEntitySleepInitialMs.
      /// </summary>
      internal long GetUnprocessableEntityInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.downloadErrorUnprocessableEntitySleepInitialMs;  }
      /// <summary>
      /// Writes the unprocessable-entity initial sleep as given, with no lower bound.
      /// </summary>
      internal void SetUnprocessableEntityInitialSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep,long value)  { config.downloadErrorUnprocessableEntitySleepInitialMs = value;  }
      /// <summary>
      /// Generic maximum-sleep default, config.DefaultErrorMaximumSleepMs, so it always equals
      /// GetDefaultErrorMaximumSleepMs.
      /// </summary>
      internal long GetUnprocessableEntityFallbackMaxSleepMs (Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep _sqlExecutionStep)  { return config.DefaultErrorMaximumSleepMs;  }
    }    
  }
}
