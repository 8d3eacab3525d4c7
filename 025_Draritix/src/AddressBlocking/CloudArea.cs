/*
 * Cloud areas as single-bit flags, so one value can name several areas at once; the bits from 16
 * through 4096 are unused.
 */
using System;

namespace AddressBlocking
{
    [Flags]
    internal enum CloudArea
    {
        Users = 1,
        UserStatuses = 2,
        Parties = 4,
        PartyDatabases = 8,
        Applications = 8192,
        ApplicationModules = 16384,
        Audit = 32768,
        Marketing = 65536,
        Security = 131072,
        SystemEvents = 262144,
        Configuration = 524288
    }
}
