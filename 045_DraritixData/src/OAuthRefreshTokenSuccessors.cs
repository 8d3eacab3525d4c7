using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Registry that bridges the gap between an OAuth(2.0) token response that omits
    /// the refresh token (RFC 6749 section 5.1 makes it optional) and an identity
    /// provider with refresh token rotation, for example Azure AD/Entra v2.0.
    /// <para/>
    /// By associating the immediate successor of a previously used refresh token with
    /// that previous refresh token, it becomes possible to find the
    /// successor when a newer access and refresh token are already cached.
    /// </summary>
    public static class OAuthRefreshTokenSuccessors
    {
        /// <summary>
        /// Maximum number of rotations followed within one request to find the newest
        /// successor.
        /// </summary>
        public const int MAXIMUM_CHAIN_LENGTH = 64;

        /// <summary>
        /// Number of shared refresh locks.
        /// </summary>
        private const int REFRESH_LOCK_COUNT = 64;

        /// <summary>
        /// Minutes to keep the successor relationship registered, from rotation.
        /// </summary>
        public static int RetentionMinutes
        {
            // Read from the runtime settings on every access, so a settings change takes effect on
            // the next lookup or prune without a restart.
            get
            {
                // A zero or negative setting falls back to the default of a fresh settings object
                // rather than expiring everything immediately.
                return DefaultIfNotStrictlyPositive
                (RuntimeSettings.Current.Data.OAuthRefreshTokenSuccessors.RetentionMinutes,
                 new OAuthRefreshTokenSuccessorsRuntimeSettings().RetentionMinutes);
            }
        }

        /// <summary>
        /// Maximum number of successors to keep registered.
        /// </summary>
        public static int MaximumEntries
        {
            get
            {
                // A zero or negative maximum would make every registration trigger pruning and
                // trim the registry to nothing, so it is replaced by the default.
                return DefaultIfNotStrictlyPositive
                (RuntimeSettings.Current.Data.OAuthRefreshTokenSuccessors.MaximumEntries,
                 new OAuthRefreshTokenSuccessorsRuntimeSettings().MaximumEntries);
            }
        }

        private static int DefaultIfNotStrictlyPositive(int value, int defaultValue)
        {
            // One is the smallest accepted value; for example 0 or -5 both yield the default.
            if (value < 1)
            {
                return defaultValue;
            }

            return value;
        }
        
        /// <summary>
        /// Number of successors currently registered.
        /// </summary>
        public static int Count
        {
            get
            {
                return successorByPreviousRefreshTokenKey.Count;
            }
        }
        
        /// <summary>
        /// Computes the registry key for a given refresh token, resulting from a given
        /// token endpoint and client.
        /// </summary>
        private static string ComputeKey(GlobalState owner, ExecutionOptions? executionOptions, string tokenUrl, string clientId, string refreshToken)
        {
            // Keep no bearer token, not even in a memory dump.
            return Encryption.DetermineSha256Hash(owner, executionOptions, Encoding.UTF8.GetBytes(tokenUrl + "\n" + clientId + "\n" + refreshToken));
        }
        
        /// <summary>
        /// Registers a token response as the successor of a previously used refresh
        /// token, when the successor introduces a new refresh token.
        /// No successor is registered when it does not introduce a new refresh token.
        /// </summary>
        public static void Register(GlobalState owner, ExecutionOptions? executionOptions, string tokenUrl, string clientId, string previousRefreshToken, Successor successor)
        {
            // Empty tokens and unchanged tokens are skipped; registering a token as its own
            // successor would make FindNewest loop until MAXIMUM_CHAIN_LENGTH.
            if (String.IsNullOrEmpty(previousRefreshToken) ||
                String.IsNullOrEmpty(successor.RefreshToken) ||
                previousRefreshToken == successor.RefreshToken)
            {
                return;
            }

            // A later rotation of the same previous token overwrites the earlier successor, so
            // each previous token has at most one successor.
            successorByPreviousRefreshTokenKey[ComputeKey(owner, executionOptions, tokenUrl, clientId, previousRefreshToken)] = successor;
            
            DraritixTrace.WriteLine
            (owner,
             executionOptions,
             "Registered the successor of an OAuth refresh token for client ID '" + clientId + "', now " + successorByPreviousRefreshTokenKey.Count.ToString("N0") + " successors.",
             "itgenoda929",
             tags : LoggingTags.OAuthTags,
             numberOfRecordsAny: successorByPreviousRefreshTokenKey.Count);

            // Pruning runs only once the limit is exceeded, so the count may briefly stand one
            // above MaximumEntries, or more under concurrent registrations.
            if (successorByPreviousRefreshTokenKey.Count > MaximumEntries)
            {
                // The successor's registration time serves as "now" for expiry, so the caller's
                // clock decides what counts as expired.
                PruneExpiredAndTrim(owner, executionOptions, successor.RegisteredUtc);
            }
        }
        
        /// <summary>
        /// Finds the newest registered successor of a refresh token.
        /// Chains are followed for at most <see cref="MAXIMUM_CHAIN_LENGTH"/> rotations.
        /// </summary>
        /// <returns>The successor, or <c>null</c> when none is registered.</returns>
        public static Successor FindNewest(GlobalState owner, ExecutionOptions? executionOptions, string tokenUrl, string clientId, string refreshToken, DateTime utcNow)
        {
            // Returning null here avoids hashing and looking up an empty token.
            if (String.IsNullOrEmpty(refreshToken))
            {
                return null;
            }

            Successor newest       = null;
            string    searchedToken = refreshToken;
            int       retention     = RetentionMinutes;
            
            // The cap bounds the walk even if a cycle of tokens has been registered, e.g. A to B
            // and B to A.
            for (int i = 0; i < MAXIMUM_CHAIN_LENGTH; i++)
            {
                if (!successorByPreviousRefreshTokenKey.TryGetValue(ComputeKey(owner, executionOptions, tokenUrl, clientId, searchedToken), out Successor successor))
                {
                    break;
                }
                
                // An expired link ends the walk, but the newest still valid successor found before
                // it is returned.
                if (successor.RegisteredUtc.AddMinutes(retention) < utcNow)
                {
                    break;
                }
                
                newest        = successor;
                // Each step follows the new refresh token, so A to B to C returns the successor
                // that carries C.
                searchedToken = successor.RefreshToken;
            }

            return newest;
        }

        /// <summary>
        /// Returns the shared lock object for a refresh token.
        /// Attempts to acquire an access token using the same refresh token share a lock.
        /// </summary>
        public static object GetRefreshLock(GlobalState owner, ExecutionOptions? executionOptions, string tokenUrl, string clientId, string refreshToken)
        {
            // The key hashes token URL, client ID and token, so callers for different endpoints or
            // clients rarely share a lock.
            string key = ComputeKey(owner, executionOptions, tokenUrl, clientId, refreshToken);

            // The key is the hexadecimal representation of a SHA-256 hash.
            // Its first four digits select one of the shared locks.
            return successorLockByKeyHashCode[Convert.ToInt32(key.Substring(0, 4), 16) % REFRESH_LOCK_COUNT]; }

        private static void PruneExpiredAndTrim(GlobalState owner, ExecutionOptions? executionOptions, DateTime utcNow)
        {
            // The lock keeps two concurrent prunes from removing the same entries twice;
            // registrations and lookups continue without it.
            lock (pruneLock)
            {
                int countBeforePruning = successorByPreviousRefreshTokenKey.Count;
                int retention          = RetentionMinutes;
                int maximum            = MaximumEntries;
                
                // The filter is materialised with ToList before removal so the dictionary is not
                // changed while being enumerated.
                foreach (KeyValuePair<string, Successor> entry in successorByPreviousRefreshTokenKey.Where(e => e.Value.RegisteredUtc.AddMinutes(retention) < utcNow).ToList())
                {
                    successorByPreviousRefreshTokenKey.TryRemove(entry.Key, out Successor _);
                }
                
                // Trimming happens after expiry removal, so only the remaining overflow is cut,
                // oldest registration first.
                int overflow = successorByPreviousRefreshTokenKey.Count - maximum;
                if (overflow > 0)
                {
                    foreach (KeyValuePair<string, Successor> entry in successorByPreviousRefreshTokenKey.OrderBy(e => e.Value.RegisteredUtc).Take(overflow).ToList())
                    {
                        successorByPreviousRefreshTokenKey.TryRemove(entry.Key, out Successor _);
                    }
                }
                
                // The reported number is the net change, which concurrent registrations during
                // pruning can lower.
                DraritixTrace.WriteLine
                (owner,
                 executionOptions,
                 "Pruned " + (countBeforePruning - successorByPreviousRefreshTokenKey.Count).ToString("N0") + " successors of OAuth refresh tokens, " + successorByPreviousRefreshTokenKey.Count.ToString("N0") + " left.",
                 "itgenoda930",
                 tags : LoggingTags.OAuthTags,
                 numberOfRecordsAny: countBeforePruning - successorByPreviousRefreshTokenKey.Count);
            }
        }
        
        /// <summary>
        /// Token response of a successful token endpoint call, captured for a refresh
        /// token rotation.
        /// </summary>
        public sealed class Successor
        {
            public Successor
            (string    refreshToken,
             string    accessToken,
             DateTime? accessTokenExpiresUtc,
             Dictionary<string, object> additionalData,
             DateTime  registeredUtc)
            {
                RefreshToken          = refreshToken;
                AccessToken           = accessToken;
                AccessTokenExpiresUtc = accessTokenExpiresUtc;
                AdditionalData        = additionalData;
                RegisteredUtc         = registeredUtc;
            }
            
            public string                   RefreshToken          { get; }
            public string                   AccessToken           { get; }
            public DateTime?                AccessTokenExpiresUtc { get; }
            public Dictionary<string, object> AdditionalData        { get; }
            public DateTime                 RegisteredUtc         { get; }

            /// <summary>
            /// Indicates whether the access token is still usable with a safety margin.
            /// </summary>
            public bool HasUsableAccessToken(DateTime utcNow, int marginSec)
            {
                if (String.IsNullOrEmpty(AccessToken))
                {
                    return false;
                }

                // A missing expiry counts as unusable; with a 60 second margin, a token expiring
                // at 12:00:30 is usable only before 11:59:30.
                return AccessTokenExpiresUtc != null && ((DateTime)AccessTokenExpiresUtc).AddSeconds(-marginSec) > utcNow;
            }
        }

        /// <summary>
        /// Ordinal comparison suits the hexadecimal hash keys.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Successor> successorByPreviousRefreshTokenKey = new ConcurrentDictionary<string, Successor>(StringComparer.Ordinal);
        
        private static readonly object                                   pruneLock                               = new object();
        
        /// <summary>
        /// A fixed set of 64 lock objects bounds memory however many tokens are seen; unrelated
        /// tokens can share a lock and then wait for each other.
        /// </summary>
        private static readonly object[]                                 successorLockByKeyHashCode              = Enumerable.Range(0, REFRESH_LOCK_COUNT).Select(i => new object()).ToArray();
    }
}
