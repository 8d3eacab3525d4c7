using System.Collections.Generic;

namespace Draritix.Basics;

/// <summary>
/// Value administered for a DNS cache entry.
/// </summary>
public class DnsCacheEntryValue
{
  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="hostName">The DNS name in lower case, without leading/trailing white space.</param>
  /// <param name="dnsEntries">Entries for the DNS name, either the IP address or a redirection name. Ordered by priority.</param>
  /// <param name="timeToLiveSec">The number of seconds before a refresh of the data will be initiated.</param>
  /// <returns>An instance.</returns>
  public DnsCacheEntryValue(string hostName, List<string> dnsEntries, int? timeToLiveSec = default)
  {
    // Stored as given; lower casing and trimming of the name are the caller's duty.
    HostName = hostName;
    DnsEntries = dnsEntries;
    // Null means no lifetime was supplied; GetPurgeableAfterUtc then uses the default.
    TimeToLiveSec = timeToLiveSec;
  }


  /// <summary>
  /// Returns/sets the DNS name for this entry.
  /// </summary>
  public string HostName
  {
    get;
    set;
  }

  /// <summary>
  /// Returns/sets the DNS entries for this entry.
  /// </summary>
  public List<string> DnsEntries
  {
    get;
    set;
  }

  /// <summary>
  /// Returns/sets the maximum number of seconds before a refresh of the entry is initiated.
  /// </summary>
  public int? TimeToLiveSec
  {
    get;
    set;
  }
}
