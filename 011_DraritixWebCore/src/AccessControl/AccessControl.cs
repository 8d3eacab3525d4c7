/*
 * Decides whether a request may proceed by matching its log on code, client IP address, data
 * container ID, context and URL against an ordered list of rules. The first rule that is valid now
 * and matches on every aspect it sets decides, and DefaultAllow applies when no rule matches.
 * AccessAllowed first builds a composite key from the request values and looks it up in the shared
 * AccessControlCache singleton; a hit returns the stored outcome without walking the list. On a
 * miss the list is evaluated with each step traced, and the outcome is cached only when a rule
 * matched.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Draritix.Basics;
using System.Net;
using Newtonsoft.Json;

namespace Draritix.Web.Core.AccessControl
{
    /// <summary>
    /// Access control for web applications.
    /// </summary>
    [XmlRoot(ElementName = "AccessControl")]
    [Draritix.Basics.JsonDocumentation(
        "Access control of the web application: an ordered list of rules and the answer when none of them matches. Part of the web application settings.",
        Title = "Access Control",
        AvailableSince = "25.0"
    )]
    public class AccessControl
    {
        /// <summary>
        /// Answer given when the list is null or empty, or when no currently valid rule matches;
        /// true unless configuration sets it otherwise.
        /// </summary>
        private bool _defaultAllow = true;
        /// <summary>
        /// Null until configuration or deserialization sets it; AccessAllowed treats a null list
        /// like an empty one and falls back to DefaultAllow.
        /// </summary>
        private List<AccessControlElement> _accessControlList = null;

        [Draritix.Basics.JsonDocumentation(
            "Whether a request is allowed when no rule of the list matches.",
            Default = true,
            AvailableSince = "25.0"
        )]
        [XmlElement(ElementName = "DefaultAllow")]
        [JsonProperty("DefaultAllow")]
        [System.Text.Json.Serialization.JsonPropertyName("DefaultAllow")]
        [Microsoft.Extensions.Configuration.ConfigurationKeyName("DefaultAllow")]
        public bool DefaultAllow
        {
            get { return _defaultAllow; }
            set { _defaultAllow = value; }
        }

        [Draritix.Basics.JsonDocumentation(
            "Rules in order of evaluation; the first rule which is valid at the moment and matches the request decides whether it is allowed.",
            AvailableSince = "25.0"
        )]
        [XmlArray(ElementName = "AccessControlList", IsNullable = true)]
        [Newtonsoft.Json.JsonProperty("AccessControlList")]
        [System.Text.Json.Serialization.JsonPropertyName("AccessControlList")]
        [Microsoft.Extensions.Configuration.ConfigurationKeyName("AccessControlList")]
        public List<AccessControlElement> AccessControlList
        {
            get { return _accessControlList; }
            set { _accessControlList = value; }
        }

        /// <summary>
        /// Check whether a specific client identified by IP address is permitted.
        /// </summary>
        /// <param name="owner">GlobalState of the current execution.</param>
        /// <param name="ipAddressClient">IP address of the client.</param>
        /// <param name="lastRelevantAce">Returns the last relevant Access Control Element.</param>
        /// <returns>Whether the client is allowed.</returns>
        public bool AccessAllowed(
            Basics.GlobalState owner
        ,   Basics.ExecutionOptions executionOptions
        ,   string logOnCode
        ,   string dataContainerId
        , IPAddress ipAddressClient
        , string context
        , string httpVerb
        , string receivingUrl
        , out AccessControlElement lastRelevantAce
        )
        {
            // Starts false but is always overwritten, either from a cache hit or from the
            // evaluation below.
            bool finalAccessAllowed = false;
            // Stays null when the outcome comes from DefaultAllow, which lets callers see that no
            // rule decided.
            lastRelevantAce = null;

            StringBuilder sbKey = new StringBuilder(256);

            sbKey.Append(logOnCode);
            sbKey.Append('#');
            sbKey.Append(dataContainerId);
            sbKey.Append('#');
            sbKey.Append(ipAddressClient);
            sbKey.Append('#');
            sbKey.Append(context);
            sbKey.Append('#');
            sbKey.Append(executionOptions.CallerClientIdentifier);
            sbKey.Append('#');
            sbKey.Append(httpVerb);
            sbKey.Append('#');
            sbKey.Append(receivingUrl);

            var key = sbKey.ToString();

            // Lookup uses the exact key, so a difference in any of the seven values, even in
            // letter case, means a separate cache entry.
            var entry = AccessControlCache.Current.LookupEntry(key);
            var cacheEntry = false;

            AccessControlCacheEntryValue value;

            // An entry whose Value is null counts as a miss and leads to full evaluation below.
            if (entry != null)
            {
                value = entry.Value;

                if (value != null)
                {
                    // A hit reuses the stored rule and status without checking the rule's validity
                    // window or the current list again, for as long as the cache keeps the entry.
                    lastRelevantAce = value.AccessControlElement;

                    finalAccessAllowed = value.FinalAllowStatus;

                    cacheEntry = true;

                    // Denials served from the cache are traced at Error level, while allowed hits
                    // are traced only at Debug.
                    if (finalAccessAllowed)
                    DraritixTrace.WriteLine(
                        owner
                    ,   executionOptions
                    ,   $"Allow access from cache entry '" + key + "'."
                    ,   eventCode: "itgenacl001"
                    ,   loggingLevel: LoggingLevel.Debug
                    );
                    
                    else
                      DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $"DISALLOW access from cache entry '" + key + "'."
                        , eventCode: "itgenacl002"
                        , loggingLevel: LoggingLevel.Error
                    );
                }
            }

            // Evaluation runs only when no usable cache entry was found.
            if (!cacheEntry)
            {
                // Null means no rule has matched yet. Once a rule matches, this takes that rule's
                // Allow value, so null after the loop selects DefaultAllow.
                bool? anyAccessControlElementRelevant = null;
                // Zero-based position of the current rule, used in trace messages and as their
                // position number.
                var i = 0;

                {
                    if (AccessControlList != null)
                    {
                        foreach (var ace in AccessControlList)
                        {
                            // A rule with ValidFromUtc set applies only once the current UTC time
                            // has reached that moment; a null bound means no start limit. Skipped
                            // rules still advance i.
                            if (ace.ValidFromUtc != null && !(ace.ValidFromUtc <= DateTime.UtcNow))
                            {
                                DraritixTrace.WriteLine(
                                    owner
                                ,   executionOptions
                                ,   $"ACL #{i:N0} is not yet applicable, it is applicable starting {ace.ValidFromUtc}."
                                ,   eventCode: "itgenacl011"
                                ,   loggingLevel: LoggingLevel.Debug
                                ,   positionNumber: i
                                );
                            }
                            else if (ace.ValidToUtc != null && !(ace.ValidToUtc > DateTime.UtcNow))
                            {
                                // ValidToUtc is exclusive: a rule whose end equals the current UTC
                                // time already counts as expired, and a null end means no limit.
                                DraritixTrace.WriteLine(
                                    owner
                                ,   executionOptions
                                ,   $"ACL #{i:N0} has expired, it was applicable till {ace.ValidToUtc}."
                                ,   eventCode: "itgenacl010"
                                ,   loggingLevel: LoggingLevel.Debug
                                ,   positionNumber: i
                                );
                            }
                            else
                            {
                                // Each non-empty aspect of the rule must match the request, and an
                                // empty or null aspect matches anything. All aspects are checked
                                // even after a mismatch, so every failing aspect gets its own
                                // trace line.
                                var allFaceAspectsRelevant = true;
                                {
                                    // Plain string inequality, so the log on code must match
                                    // exactly, including letter case.
                                    if (!string.IsNullOrEmpty(ace.LogOnCode) && ace.LogOnCode != logOnCode)
                                    {
                                        var aspectName = "log on code";

                                        DraritixTrace.WriteLine(
                                            owner
                                        ,   executionOptions
                                        ,   $"ACL #{i:N0} does not match on '{aspectName}', required value is '{ace.LogOnCode}'."
                                        ,   eventCode: "itgenacl003"
                                        ,   loggingLevel: LoggingLevel.Debug
                                        ,   positionNumber: i
                                        );

                                        allFaceAspectsRelevant = false;
                                    }

                                    // The client address must fall inside the rule's CIDR range,
                                    // as NetworkUtility decides.
                                    if (!string.IsNullOrEmpty(ace.IpAddressClientCidr) && !NetworkUtility.IsIpAddressInCidrMaskRange(owner, executionOptions, ipAddressClient, ace.IpAddressClientCidr))
                                    {
                                        var aspectName = "IP address CIDR";

                                        DraritixTrace.WriteLine(
                                            owner
                                        ,   executionOptions
                                        ,   $"ACL #{i:N0} does not match on '{aspectName}', required CIDR is '{ace.IpAddressClientCidr}'."
                                        ,   eventCode: "itgenacl004"
                                        ,   loggingLevel: LoggingLevel.Debug
                                        ,   positionNumber: i
                                        );

                                        allFaceAspectsRelevant = false;
                                    }

                                    if (!string.IsNullOrEmpty(ace.DataContainerId) && ace.DataContainerId != dataContainerId)
                                    {
                                        var aspectName = "data container ID";

                                        DraritixTrace.WriteLine(
                                            owner
                                        ,   executionOptions
                                        ,   $"ACL #{i:N0} does not match on '{aspectName}', required value is '{ace.DataContainerId}'."
                                        ,   eventCode: "itgenacl005"
                                        ,   loggingLevel: LoggingLevel.Debug
                                        ,   positionNumber: i
                                        );

                                        allFaceAspectsRelevant = false;
                                    }

                                    // Context matches when it equals the rule exactly, or when the
                                    // rule ends in '*' and the context starts with the text before
                                    // the star. For example, 'api*' accepts 'api' and 'api/v1' but
                                    // not 'ap'. A rule of just '*' leaves an empty prefix and so
                                    // accepts every context.
                                    if (
                                            !string.IsNullOrEmpty(ace.Context)
                                        &&  !(
                                                ace.Context.EndsWith("*")
                                                &&  context.StartsWith(
                                                        ace.Context.Substring(
                                                            0
                                                        ,   ace.Context.Length - 1
                                                        )
                                                    )
                                            )
                                        && ace.Context != context)
                                    {
                                        var aspectName = "context";

                                        DraritixTrace.WriteLine(
                                            owner
                                        ,   executionOptions
                                        ,   $"ACL #{i:N0} does not match on '{aspectName}', required value is '{ace.Context}'."
                                        ,   eventCode: "itgenacl006"
                                        ,   loggingLevel: LoggingLevel.Debug
                                        ,   positionNumber: i
                                        );

                                        allFaceAspectsRelevant = false;
                                    }

                                    if (
                                            !string.IsNullOrEmpty(ace.Url)
                                        &&  !(
                                                ace.Url.EndsWith("*")
                                                &&  receivingUrl.StartsWith(
                                                        ace.Url.Substring(
                                                            0
                                                        ,   ace.Url.Length - 1
                                                        )
                                                    )
                                            )
                                        && ace.Url != receivingUrl)
                                    {
                                        var aspectName = "URL";

                                        DraritixTrace.WriteLine(
                                            owner
                                        ,   executionOptions
                                        ,   $"RCL #{i:N0} does not match on '{aspectName}', required value is '{ace.Url}'."
                                        ,   eventCode: "itgenacl007"
                                        ,   loggingLevel: LoggingLevel.Debug
                                        ,   positionNumber: i
                                        );

                                        allFaceAspectsRelevant = false;
                                    }
                                }

                                // First match wins: the rule's Allow value decides and the loop
                                // stops, so later rules, even more specific ones, are never
                                // consulted.
                                if (allFaceAspectsRelevant)
                                {
                                    lastRelevantAce = ace;

                                    anyAccessControlElementRelevant = ace.Allow;

                                    DraritixTrace.WriteLine(
                                        owner
                                    ,   executionOptions
                                    ,   $"ACL #{i:N0} matches on context '{context}', log on code '{logOnCode}', IP address '{ipAddressClient}', data container ID '{dataContainerId}': {ace.ToString()}."
                                    ,   eventCode: "itgenacl008"
                                    ,   loggingLevel: LoggingLevel.Debug
                                    ,   positionNumber: i
                                    );

                                    break;
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(
                                        owner
                                    ,   executionOptions
                                    ,   $"ACL #{i:N0} does NOT match on context '{context}', log on code '{logOnCode}', IP address '{ipAddressClient}', data container ID '{dataContainerId}': {ace.ToString()}. Continue evaluation."
                                    ,   eventCode: "itgenacl009"
                                    ,   loggingLevel: LoggingLevel.Debug
                                    ,   positionNumber: i
                                    );
                                }
                            }

                            // Reached for skipped and non-matching rules; the break on a match
                            // leaves i at the matching rule's position.
                            i++;
                        }
                    }
                }

                // No rule matched, which also covers a null or empty list.
                if (!anyAccessControlElementRelevant.HasValue)
                {
                    finalAccessAllowed = DefaultAllow;

                    DraritixTrace.WriteLine(
                        owner
                    ,   executionOptions
                    ,   $"Using ACL default allow state '" + finalAccessAllowed + "'."
                    ,   eventCode: "itgenacl012"
                    ,   loggingLevel: LoggingLevel.Debug
                    );
                }
                else
                {
                    // A matching rule decides in either direction; DefaultAllow plays no part once
                    // any rule matched.
                    finalAccessAllowed = anyAccessControlElementRelevant.Value;
                }

                // Only outcomes decided by a rule are cached, so default outcomes are evaluated
                // again on every call with the same key.
                if (lastRelevantAce != null)
                {
                    // The cache entry's size is estimated from the matching rule alone.
                    var estimateSize = SizeUtility.GetEstimateSizeBytes(
                        owner
                    ,   executionOptions
                    ,   lastRelevantAce
                    );

                    // Stores the key, the rule and the status, so a later call with the same key
                    // restores both the return value and lastRelevantAce.
                    var newEntry = new StorageEntry<AccessControlCacheEntryValue>(
                        new AccessControlCacheEntryValue(
                            key
                        ,   lastRelevantAce
                        ,   finalAccessAllowed
                        )
                    ,   null
                    ,   estimateSize
                    );

                    AccessControlCache.Current.Store(
                        owner
                    ,   executionOptions
                    ,   key
                    ,   newEntry
                    );
                }

                // Traced after every evaluation, including when nothing was stored, with the
                // current cache size as position number.
                DraritixTrace.WriteLine(
                    owner
                ,   executionOptions
                ,   $"Memorized ACL in cache with {AccessControlCache.Current.Count:N0} elements."
                ,   eventCode: "itgenacl013"
                ,   loggingLevel: LoggingLevel.Debug
                ,   positionNumber: AccessControlCache.Current.Count
                );
            }

            // Returns the cached, rule-decided or default outcome, with lastRelevantAce already
            // set to match it.
            return finalAccessAllowed;
        }
    }
}
