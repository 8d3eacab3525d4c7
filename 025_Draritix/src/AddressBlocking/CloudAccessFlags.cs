/*
 * Cloud access levels as single-bit flags, combined with | and tested with HasFlag; the values
 * from 32 through 2048 are left unused.
 */
using System;

namespace AddressBlocking
{
    [Flags]
    internal enum CloudAccessFlags
    {
        Admin = 1,
        AdminRead = 2,
        Basic = 4,
        BasicRead = 8,
        Standard = 16,
        StandardRead = 4096,
        Premium = 8192,
        PremiumRead = 16384,
        Enterprise = 32768,
        EnterpriseRead = 65536,
        Trial = 131072,
        TrialRead = 262144,
        Guest = 524288,
        GuestRead = 1048576
    }
}
