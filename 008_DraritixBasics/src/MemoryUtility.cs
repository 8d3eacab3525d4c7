using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Draritix.Basics
{
    /// <summary>
    /// Utility operations for memory optimization, e.g. the optional interning of long-lived strings.
    /// </summary>
    public class MemoryUtility
    {
        /// <summary>
        /// Flag to remember recently interned strings, enabled through configuration setting
        /// 'Sql:V1:PlanReuse:InternRecentlyEnabled'. Read once since it is configuration.
        /// </summary>
        private static readonly bool rememberRecentlyInternedEnabled = RuntimeSettings.Current.Sql.V1.PlanReuse.InternRecentlyEnabled;

        /// <summary>
        /// Whether recently interned strings are remembered.
        /// </summary>
        public static bool RememberRecentlyInternedEnabled
        {
            // Fixed for the process lifetime because the static field is read once when the type
            // initializes.
            get { return rememberRecentlyInternedEnabled; }
        }

        /// <summary>
        /// Small array with recently returned interned strings per thread, since interning is expensive.
        /// </summary>
        [ThreadStatic]
        private static string[] rememberRecentlyInterned;

        /// <summary>
        /// Dictionary for more extensive administration of interned strings per thread.
        /// </summary>
        [ThreadStatic]
        private static Dictionary<string, string> remextRecentlyInterned;

        /// <summary>
        /// Size of small array with recently interned strings.
        /// </summary>
        private const int MaximumRecentlyInterned = 1024;

        /// <summary>
        /// Maximum size of the dictionary for more extensive administration of interned strings.
        /// </summary>
        private const int MaximumExtensiveRecentlyInterned = 4096;

        /// <summary>
        /// Optionally interns a string if it is non empty. The long lived returned reference may be kept in a plan cache.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [return: NotNullIfNotNull("txt")]
        public static string StringInternOptional(string txt, bool allowInterning = true)
        {
            // Discards the flag that reports whether this call added the string to the intern
            // pool.
            return StringInternOptional(txt, allowInterning, out _);
        }

        /// <summary>
        /// Optionally interns a string if it is non empty. The long lived returned reference may be kept in a plan cache.
        /// </summary>
        [return: NotNullIfNotNull("txt")]
        public static string StringInternOptional(string txt, bool allowInterning, out bool addedToInterned)
        {
            if (string.IsNullOrEmpty(txt))
            {
                addedToInterned = false;
                return txt;
            }

            // No need keeping track of empty strings since they have the same value regardless of reference.

            if (rememberRecentlyInternedEnabled)
            {
                // Thread-static fields start as null on every new thread, so each thread allocates
                // its own array on first use.
                if (rememberRecentlyInterned == null)
                {
                    rememberRecentlyInterned = new string[MaximumRecentlyInterned];
                }

                // Identity comparison by reference: a hit means this exact instance was already
                // returned as interned, so the string interns to itself. The mask works because
                // 1024 is a power of two, e.g. a hash of 5000 selects slot 5000 & 1023 = 904.
                if (Object.ReferenceEquals(rememberRecentlyInterned[RuntimeHelpers.GetHashCode(txt) & (MaximumRecentlyInterned - 1)], txt))
                {
                    addedToInterned = false;
                    return txt;
                }

                if (remextRecentlyInterned != null)
                {
                    string interned;

                    // The dictionary is keyed ordinally, so an equal string stored under a
                    // different reference still finds the interned instance.
                    if (remextRecentlyInterned.TryGetValue(txt, out interned))
                    {
                        // Promote the instance to the array so the next lookup of that same
                        // reference hits without hashing its contents.
                        rememberRecentlyInterned[RuntimeHelpers.GetHashCode(interned) & (MaximumRecentlyInterned - 1)] = interned;

                        addedToInterned = false;
                        return interned;
                    }
                }
            }


            // Strings already in the pool are returned even when allowInterning is false, since
            // using them adds no memory.
            string result = string.IsInterned(txt);

            if (result != null)
            {
                addedToInterned = false;

                RememberRecentlyInterned(result);

                return result;
            }

            if (!allowInterning)
            {
                addedToInterned = false;
                return txt;
            }

            // Never intern extremely long strings since they will be kept in memory forever.

            if (txt.Length > 4000)
            {
                // Strings longer than 4000 characters skip interning; the caller gets the original
                // reference.
                addedToInterned = false;
                return txt;
            }

            // Use interning to reduce resource usage.

            addedToInterned = true;

            // Intern may return an instance other than txt, so callers must use the returned
            // reference.
            string result1 = string.Intern(txt);

            RememberRecentlyInterned(result1);

            return result1;
        }

        /// <summary>
        /// Remember the interned string for quick comparison with new text in methopd <see cref="StringInternOptional(string,bool)"/>
        /// and <see cref="StringInternOptional(string, bool, out bool)"/>.
        /// </summary>
        private static void RememberRecentlyInterned(string interned)
        {
            if (!rememberRecentlyInternedEnabled)
            {
                return;
            }

            (rememberRecentlyInterned ??= new string[MaximumRecentlyInterned])
            [RuntimeHelpers.GetHashCode(interned) & (MaximumRecentlyInterned - 1)] =
                interned;

            if (remextRecentlyInterned == null)
            {
                remextRecentlyInterned = new Dictionary<string, string>(StringComparer.Ordinal);
            }

            // On reaching 4096 entries the whole dictionary is dropped rather than evicting single
            // entries, which keeps memory per thread bounded.
            if (remextRecentlyInterned.Count >= MaximumExtensiveRecentlyInterned)
            {
                remextRecentlyInterned.Clear();
            }

            remextRecentlyInterned[interned] = interned;
        }
    }
}
