/*
 * Record kinds numbered as powers of two but without [Flags], so a combined value prints as a
 * plain number.
 */
namespace AddressBlocking
{
    internal enum CloudRecordKind
    {
        Party = 1,
        PartyLite = 2,
        Database = 4,
        DatabaseLite = 8,
        Container = 16,
        ContainerLite = 32,
        License = 128,
        LicenseLite = 256,
        Connection = 512,
        ConnectionLite = 1024
    }
}
