/*
 * Names account kinds, each by its own distinct single-bit numeric value.
 */
namespace Draritix.Producer.Windows.Forms
{
    public enum AccountType {

        TemporaryDuplicateAccount = 256,

        NormalAccount = 512,
        
        InterdomainTrustAccount = 2048,

        WorkstationTrustAccount = 4096,

        ServerTrustAccount = 8192,
    }
}
