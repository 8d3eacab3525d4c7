/*
 * Defines the eight single-letter state codes used by partition versions, together with a lazily
 * built shared set of them. IsKnown tests membership in that set and is used by Verify. IsActive
 * returns true for I, L, P, S and V, and false for R, O, D and any other character.
 */
using System;
using System.Collections.Generic;

namespace DRABEDEX
{
    internal class TablePartitionVersionStates
    {
        public const char StateI = 'I';
        public const char StateV = 'V';
        public const char StateP = 'P';
        public const char StateS = 'S';
        public const char StateL = 'L';
        public const char StateR = 'R';
        public const char StateO = 'O';
        public const char StateD = 'D';
        /// <summary>
        /// The volatile field lets other threads see the fully built set once it is published,
        /// without taking the lock on every read.
        /// </summary>
        private static volatile HashSet<char> states = null;
        private static readonly object statesLock = new object();

        public static HashSet<char> All
        {
            get
            {
                // Double-checked locking builds the set once: the outer test skips the lock after
                // setup, and the inner test stops a second thread that waited on the lock from
                // building it again.
                if (states == null)
                {
                    lock (statesLock)
                    {
                        if (states == null)
                        {
                            // The set is filled in a local variable and assigned last, so no
                            // reader ever sees a partly filled set; the same instance is then
                            // returned to every caller.
                            HashSet<char> built = new HashSet<char>(8);
                            built.Add(StateD);
                            built.Add(StateI);
                            built.Add(StateL);
                            built.Add(StateO);
                            built.Add(StateP);
                            built.Add(StateR);
                            built.Add(StateS);
                            built.Add(StateV);
                            states = built;
                        }
                    }
                }

                return states;
            }
        }

        public static bool IsKnown(char state)
        {
            return All.Contains(state);
        }

        public static bool IsActive(char state)
        {
            // The literal cases match the constants StateI, StateL, StateP, StateS and StateV, so
            // changing a constant does not change this method.
            switch (state)
            {
                case 'I':
                case 'L':
                case 'P':
                case 'S':
                case 'V':
                    return true;
                default:
                    return false;
            }
        }
    }
}
