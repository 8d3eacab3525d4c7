/*
 * Model types for entries of the Spamhaus DROP lists, each exposing a Key string that is derived
 * from its deserialized fields on first use. An ASN entry keys on its autonomous system number
 * written in decimal. An IPv4 or IPv6 entry splits its CIDR text into an address and a prefix
 * length, and keys on the string NetworkUtility.IpAddressToBinaryPrefix returns for them. The key
 * and prefix length are computed when Key or PrefixLength is first read and then kept in private
 * fields, so the JSON-bound properties must be set before either is read; later changes to them
 * are not picked up. Missing or malformed input raises a DraritixSystemException with a distinct
 * message code for each failure.
 */
using Draritix.Basics;

using Newtonsoft.Json;

using System.Net;
using System.Text.Json.Serialization;
using static Draritix.Web.Core.AspNetCoreHelper;

namespace Draritix.Web.Core.SpamHaus;

/// <summary>
/// An entry of the Spamhaus ASN-DROP list of hijacked autonomous systems, see
/// https://www.spamhaus.org/drop .
/// </summary>
[JsonDocumentation(
     "A single autonomous system listed on the Spamhaus ASN-DROP list: its number, name, registrant country and registry."
   , Title = "Spamhaus Drop Asn"
   , AvailableSince = "25.0"
   )]
public class SpamHausDropAsn : SpamHausListItem
  {
    /// <summary>
    /// The Autonomous System Number, it has the "AS" prefix removed during download.
    /// </summary>
    [JsonDocumentation(
         "Autonomous System Number listed on the Spamhaus ASN-DROP list."
       , AvailableSince = "25.0"
       )]
    [JsonProperty("asn")]
    [JsonPropertyName("asn")]
    public int? AsnNumber
      { get; set; }

    /// <summary>
    /// The Regional Internet Registry.
    /// </summary>
    [JsonDocumentation(
         "Regional internet registry which allocated the autonomous system."
       , AvailableSince = "25.0"
       )]
    [JsonProperty("rir")]
    [JsonPropertyName("rir")]
    public string? RegionalInternetRegistry
      { get; set; }

    /// <summary>
    /// The domain name of the registrant.
    /// </summary>
    [JsonDocumentation(
         "Domain name of the registrant of the autonomous system."
       , AvailableSince = "25.0"
       )]
    [JsonProperty("domain")]
    [JsonPropertyName("domain")]
    public string? DomainName
      { get; set; }

    /// <summary>
    /// The country code of the registrant.
    /// </summary>
    [JsonDocumentation(
         "Country code of the registrant of the autonomous system."
       , Example = "NL"
       , AvailableSince = "25.0"
       )]
    [JsonProperty("cc")]
    [JsonPropertyName("cc")]
    public string? CountryCode
      { get; set; }

    /// <summary>
    /// The name of the autonomous system.
    /// </summary>
    [JsonDocumentation(
         "Name of the autonomous system."
       , AvailableSince = "25.0"
       )]
    [JsonProperty("asname")]
    [JsonPropertyName("asname")]
    public string? AsnName
      { get; set; }

    /// <summary>
    /// Computed from AsnNumber on the first read and cached in _key, so later reads return the
    /// cached text even if AsnNumber changes. For example, AsnNumber 64500 gives the key "64500".
    /// If AsnNumber is null and nothing is cached yet, it throws itgenshn001.
    /// </summary>
    public override string Key
      {
        get
          {
            if ( string.IsNullOrEmpty(_key) )
              {
                if ( !AsnNumber.HasValue )
                  {
                    throw new DraritixSystemException(
                            _owner
                          , _executionOptions
                          , "itgenshn001"
                          , "The ASN number is not defined." ,null);
                  }

                _key = AsnNumber.Value.ToString();
              }

            return _key;
          }
      }

    /// <summary>
    /// Returns the cached key, which holds a value only after Key has been read.
    /// </summary>
    public override string ToString()
      {
        return _key;
      }

    private string? _key;

    /// <summary>
    /// Owner and options passed to the exception thrown from Key.
    /// </summary>
    private static readonly GlobalState    _owner             =
      GlobalState.ForAuto($"{nameof(SpamHausDropAsn)}", "_owner");

    private static readonly ExecutionOptions _executionOptions =
       GetDefaultExecutionOptions(_owner);
  }

/// <summary>
/// An entry of a Spamhaus IPv4/IPv6 DROP list of hijacked network ranges, see
/// https://www.spamhaus.org/drop .
/// </summary>
[JsonDocumentation(
     "A single network listed on a Spamhaus IPv4/IPv6 DROP list: its CIDR range, registry and the Spamhaus Block List entry it stems from."
   , Title = "Spamhaus Drop Ip"
   , AvailableSince = "25.0"
   )]
public abstract class SpamHausDropIp : SpamHausListItem
  {
    /// <summary>
    /// The network in CIDR notation.
    /// </summary>
    [JsonDocumentation(
         "Network in CIDR notation."
       , Example = "216.9.224.0/22"
       , AvailableSince = "25.0"
       )]
    [JsonProperty("cidr")]
    [JsonPropertyName("cidr")]
    public string? NetworkCidr
      { get; set; }

    /// <summary>
    /// The Regional Internet Registry.
    /// </summary>
    [JsonDocumentation(
         "Regional internet registry which allocated the network."
       , AvailableSince = "25.0"
       )]
    [JsonProperty("rir")]
    [JsonPropertyName("rir")]
    public string? RegionalInternetRegistry
      { get; set; }

    /// <summary>
    /// The identifier of the Spamhaus Block List entry.
    /// </summary>
    [JsonDocumentation(
         "Identifier of the Spamhaus Block List entry the network stems from."
       , AvailableSince = "25.0"
       )]
    [JsonProperty("sblid")]
    [JsonPropertyName("sblid")]
    public string? SpamhausBlocklistId
      { get; set; }

    public abstract int PrefixLength
      {
        get;
      }
  }

/// <inheritdoc />
public class SpamHausDropIpV4 : SpamHausDropIp
  {
    /// <summary>
    /// Runs the same parse as Key, so reading either property fills both cached fields.
    /// </summary>
    public override int PrefixLength
      {
        get
          {
            // An empty cached prefix or a zero length both count as not yet computed, so an entry
            // written as "/0" is parsed again on every read.
            if ( string.IsNullOrEmpty(value: _binaryPrefix) || _prefixLength == 0 )
              {
                CalculatePrefix();
              }

            return _prefixLength;
          }
      }

    /// <summary>
    /// Returns the string NetworkUtility.IpAddressToBinaryPrefix produced for this entry's address
    /// and prefix length, computing it first if needed.
    /// </summary>
    public override string Key
      {
        get
          {
            if ( string.IsNullOrEmpty(value: _binaryPrefix) || _prefixLength == 0 )
              {
                CalculatePrefix();
              }

            // CalculatePrefix either assigns _binaryPrefix or throws, so this branch is reached
            // only when the utility returned null.
            if ( _binaryPrefix == null )
              {
                throw new DraritixSystemException(
                        _owner
                      , _executionOptions
                      , "itgenshp015"
                      , "Missing key of the SpamHaus IP V4 drop record." ,null);
              }

            return _binaryPrefix;
          }
      }

    private void CalculatePrefix()
      {
        if ( NetworkCidr == null )
          {
            throw new DraritixSystemException(
                    _owner
                  , _executionOptions
                  , "itgenshp001"
                  , "The network CIDR is not defined." ,null);
          }

        // Text without a slash gives one segment, and text such as "a/b/c" gives three; both are
        // rejected with itgenshp003.
        var segments = NetworkCidr.Split( '/');

        if ( segments.Length != 2 )
          {
            throw new DraritixSystemException(
                    _owner
                  , _executionOptions
                  , "itgenshp003"
                  , $"The network CIDR has an unexpected number {segments.Length} of segments instead of two." ,null);
          }

        // The address part must be text that IPAddress.TryParse accepts; anything else throws
        // itgenshp005 with the offending text in the message.
        if ( !IPAddress.TryParse( segments[ 0 ], out var ipAddressToUse ) )
          {
            throw new DraritixSystemException(
                    _owner
                  , _executionOptions
                  , "itgenshp005"
                  , $"The IP address '{segments[ 0 ]}' has an unexpected format." ,null);
          }

        if ( ipAddressToUse == null )
          {
            throw new DraritixSystemException(
                    _owner
                  , _executionOptions
                  , "itgenshp008"
                  , $"The IP address is missing." ,null);
          }

        // A prefix that is not an integer, such as "abc", is rejected, and its text is passed to
        // the exception as an extra argument.
        if ( !int.TryParse( segments[ 1 ], out var prefixLength ) )
          {
            throw new DraritixSystemException(
                    _owner
                  , _executionOptions
                  , "itgenshp004"
                  , $"The network CIDR prefix has an unexpected format." ,null, null, segments[ 1 ]);
          }


        // Assigned before _prefixLength, so if the utility call throws, neither field changes.
        _binaryPrefix = NetworkUtility.IpAddressToBinaryPrefix(
                _owner
              , _executionOptions
              , ipAddressToUse
              , prefixLength);

        _prefixLength = prefixLength;
      }

    /// <summary>
    /// Returns the cached prefix string, which holds a value only after Key or PrefixLength has
    /// been read.
    /// </summary>
    public override string ToString()
      {
        return _binaryPrefix;
      }

    private string? _binaryPrefix;

    private int _prefixLength;

    /// <summary>
    /// Owner and options passed to every exception this class throws.
    /// </summary>
    private static readonly GlobalState    _owner             =
      GlobalState.ForAuto($"{nameof(SpamHausDropAsn)}", "_owner");

    private static readonly ExecutionOptions _executionOptions =
      GetDefaultExecutionOptions(_owner);
  }

/// <inheritdoc />
public class SpamHausDropIpV6 : SpamHausDropIp
  {
    /// <summary>
    /// Works like the IPv4 variant, with the cached key held in _key; an empty key or a zero length
    /// starts CalculatePrefix again.
    /// </summary>
    public override int PrefixLength
      {
        get
          {
            if ( string.IsNullOrEmpty(value: _key) || _prefixLength == 0 )
              {
                CalculatePrefix();
              }

            return _prefixLength;
          }
      }

    /// <summary>
    /// Computes the key on demand and throws itgenshp016 if it is still null after CalculatePrefix.
    /// </summary>
    public override string Key
      {
        get
          {
            if ( string.IsNullOrEmpty(value: _key) || _prefixLength == 0 )
              {
                CalculatePrefix();
              }

            if ( _key == null )
              {
                throw new DraritixSystemException(
                        _owner
                      , _executionOptions
                      , "itgenshp016"
                      , "Missing key of the SpamHaus IP V6 drop record.", null);
              }

            return _key;
          }
      }

    /// <summary>
    /// Performs the same steps as the IPv4 parse but with its own message codes. IPv6 addresses use
    /// colons rather than slashes, so "2001:db8::/32" still splits into exactly two segments: the
    /// IPv6 address and the length 32.
    /// </summary>
    private void CalculatePrefix()
        {
        if ( NetworkCidr == null )
          {
            throw new DraritixSystemException(
                    _owner
                  , _executionOptions
                  , "itgenshp002"
                  , "The network CIDR is not defined." ,null);
          }

        var segments = NetworkCidr.Split( '/');

        // A missing slash or an extra slash is rejected here with itgenshp009.
        if ( segments.Length != 2 )
          {
            throw new DraritixSystemException(
                    _owner
                  , _executionOptions
                  , "itgenshp009"
                  , $"The network CIDR has an unexpected number {segments.Length} of segments instead of two." ,null);
          }

        if ( !IPAddress.TryParse( segments[ 0 ], out var ipAddressToUse ) )
          {
            throw new DraritixSystemException(
                    _owner
                  , _executionOptions
                  , "itgenshp010"
                  , $"The IP address '{segments[ 0 ]}' has an unexpected format." ,null);
          }

        if ( ipAddressToUse == null )
          {
            throw new DraritixSystemException(
                    _owner
                  , _executionOptions
                  , "itgenshp011"
                  , $"The IP address is missing." ,null);
          }

        // A non-numeric prefix throws itgenshp012, and the rejected text is passed along as an
        // extra argument.
        if ( !int.TryParse( segments[ 1 ], out var prefixLength ) )
          {
            throw new DraritixSystemException(
                    _owner
                  , _executionOptions
                  , "itgenshp012"
                  , $"The network CIDR prefix has an unexpected format." ,null, null, segments[ 1 ]);
          }


        // Assigned before _prefixLength, so a throwing utility call leaves both cached fields
        // unchanged.
        _key = NetworkUtility.IpAddressToBinaryPrefix(
                _owner
              , _executionOptions
              , ipAddressToUse
              , prefixLength);

        _prefixLength = prefixLength;
      }

    /// <summary>
    /// Returns _key, which is set only once Key or PrefixLength has triggered CalculatePrefix.
    /// </summary>
    public override string ToString()
      {
        return _key;
      }

    private string? _key;

    private int _prefixLength;

    /// <summary>
    /// Owner and options passed to each exception raised by this class.
    /// </summary>
    private static readonly GlobalState    _owner             =
      GlobalState.ForAuto($"{nameof(SpamHausDropAsn)}", "_owner");

    private static readonly ExecutionOptions _executionOptions =
      GetDefaultExecutionOptions(_owner);
  }
