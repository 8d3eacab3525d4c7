/*
 * Single-bit permission flags combined with |; bit 64 between DeleteExtended and Admin is unused.
 */
using System;

namespace AddressBlocking
{
    [Flags]
    internal enum CloudPermissions
    {
        Read = 1,
        ReadExtended = 2,
        Write = 4,
        WriteExtended = 8,
        Delete = 16,
        DeleteExtended = 32,
        Admin = 128
    }
}
