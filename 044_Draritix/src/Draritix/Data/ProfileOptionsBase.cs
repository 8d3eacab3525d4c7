/*
 * Reads profile options through the data context's action procedures, keeps them in a per-instance
 * dictionary and converts each value to the requested type. The constructor subscribes to the
 * current provider's status change event, and a RefreshProfileOptions event drops the cache. The
 * next GetProfileOption call then reloads all default options in one call before looking up the
 * name. Names missing from the defaults are fetched one at a time and added. A failed fetch is
 * traced and leaves the value null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Draritix.Data
{
    public abstract class ProfileOptionsBase
    {
        /// <summary>
        /// Null means not loaded yet, or flushed by a refresh event; it is rebuilt lazily on the
        /// next lookup.
        /// </summary>
        private Dictionary<string, object> profileOptionCache;

        protected ProfileOptionsBase()
        {
            DataContextProvider.Current.StatusChange += Current_StatusChange;
        }

        /// <summary>
        /// Returns false for every event; only RefreshProfileOptions has an effect here.
        /// </summary>
        private bool Current_StatusChange(object sender, StatusChangeEventArgs e)
        {
            if (e.EventType == StatusChangeEvents.RefreshProfileOptions)
            {
                // Flush cache.
                profileOptionCache = null;
            }

            return false;
        }

        public T GetProfileOption<T>(string profileOption)
        {
            // Works on a local copy, so a flush that sets the field to null mid-call does not
            // affect this lookup; the lock below is taken on this same copy.
            var cache = profileOptionCache;
            if (cache == null)
            {
                var allProfileOptions = DataContextProvider.Current.DataContext.ActionProcedures.GetDefaultProfileOptions();

                cache = new Dictionary<string, object>();
                foreach (var kvp in allProfileOptions)
                {
                    cache.Add(kvp.Key, kvp.Value);
                }
                profileOptionCache = cache;
            }

            object value;

            lock (cache)
            {
                // On a miss the single option is fetched and cached, so later calls hit the
                // dictionary. If the fetch throws, nothing is cached and value stays null from
                // TryGetValue, so the next call tries again.
                if (!cache.TryGetValue(profileOption, out value))
                {
                    try
                    {
                        value = DataContextProvider.Current.DataContext.ActionProcedures.GetProfileOption(profileOption);
                        cache.Add(profileOption, value);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(string.Format("Profile option '{0}' not found; caused: {1}", profileOption, ex.Message));
                    }
                }
            }

            // The converter is chosen by T. Types not listed here are cast as stored, so the
            // stored object must already be a T.
            if (typeof(T) == typeof(bool) || typeof(T) == typeof(bool?))
            {
                value = DataUtility.ConvertToBoolean(value);
            }
            else if (typeof(T) == typeof(byte[]) || typeof(T) == typeof(byte?))
            {
                value = DataUtility.ConvertToByteArr(value);
            }
            else if (typeof(T) == typeof(DateTime) || typeof(T) == typeof(DateTime?))
            {
                value = DataUtility.ConvertToDateTime(value);
            }
            else if (typeof(T) == typeof(decimal) || typeof(T) == typeof(decimal?))
            {
                value = DataUtility.ConvertToDecimal(value);
            }
            else if (typeof(T) == typeof(string))
            {
                value = DataUtility.ConvertToString(value);
            }

            return (T)value;
        }
    }
}
