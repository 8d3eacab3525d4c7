/*
 * Server description read from JSON: base URL, version string and version numbers, deployment
 * type, build number and date, server time, scmInfo and title. Dates and times stay strings, so no
 * parsing or time-zone handling happens during deserialization.
 */
using Draritix.Data.Core;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;

namespace Draritix.Data.Providers.Atlassian.Server
{
  [DRABEDEX.HVX(HideFlags.None)]
  [DRABEDEX.QVX(PropertyFlags.Navigation)]
  public class ServerInfo
  {
    [JsonPropertyAttribute("baseUrl")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string baseUrl
    {
      get;
      set;
    }

    [JsonPropertyAttribute("version")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string version
    {
      get;
      set;
    }

    /// <summary>
    /// Kept separate from the version string, and nothing here checks that the two agree.
    /// </summary>
    [JsonPropertyAttribute("versionNumbers")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public List<int> versionNumbers
    {
      get;
      set;
    }

    [JsonPropertyAttribute("deploymentType")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string deploymentType
    {
      get;
      set;
    }

    /// <summary>
    /// Non-nullable int: a missing key gives 0, and a JSON null makes Newtonsoft.Json throw.
    /// </summary>
    [JsonPropertyAttribute("buildNumber")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int buildNumber
    {
      get;
      set;
    }

    [JsonPropertyAttribute("buildDate")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string buildDate
    {
      get;
      set;
    }

    /// <summary>
    /// Read as raw text, so any comparison with local time has to parse it first.
    /// </summary>
    [JsonPropertyAttribute("serverTime")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string serverTime
    {
      get;
      set;
    }

    [JsonPropertyAttribute("scmInfo")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string scmInfo
    {
      get;
      set;
    }

    [JsonPropertyAttribute("serverTitle")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string serverTitle
    {
      get;
      set;
    }
  }
}
