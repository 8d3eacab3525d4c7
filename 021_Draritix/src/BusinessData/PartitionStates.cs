/*
 * Defines the single-letter codes for the state of a table partition version, and answers whether
 * a letter is a valid state or one of the five working states. The full set of valid letters is
 * built lazily once and then shared by every caller.
 */
using System.Collections.Generic;

namespace BusinessData;

/// <summary>
/// States of a table partition version.
/// </summary>
internal class PartitionStates
{
    public const char StateIncomplete = 'I';
    public const char StateValid = 'V';
    public const char StatePending = 'P';
    public const char StateSuperseded = 'S';
    public const char StateLocked = 'L';
    public const char StateRetired = 'R';
    public const char StateObsolete = 'O';
    public const char StateDeleted = 'D';

    private static readonly object validStatesLock = new object();

    private static HashSet<char>? validStates;

    /// <summary>
    /// All valid states.
    /// </summary>
    public static HashSet<char> ValidStates
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the set exists, and the
            // inner test stops two threads that both saw null from each building it.
            if (validStates == null)
            {
                lock (validStatesLock)
                {
                    if (validStates == null)
                    {
                        validStates = new HashSet<char>(8)
                        {
                            StateDeleted,
                            StateIncomplete,
                            StateLocked,
                            StateObsolete,
                            StatePending,
                            StateRetired,
                            StateSuperseded,
                            StateValid
                        };
                    }
                }
            }

            return validStates;
        }
    }

    /// <summary>
    /// Whether the state is valid.
    /// </summary>
    public static bool IsValidState(char state)
    {
        return ValidStates.Contains(state);
    }

    /// <summary>
    /// Whether the state is one of the known working states.
    /// </summary>
    public static bool IsKnownState(char state)
    {
        // Excludes retired, obsolete and deleted, so these three letters are valid but are not
        // working states.
        return state is StateIncomplete or StateLocked or StatePending or StateSuperseded or StateValid;
    }
}
