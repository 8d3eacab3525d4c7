/*
 * Defines eight parties numbered 0 to 7; Nobody is the zero default.
 */
namespace Draritix.Producer.Data
{
    public enum DiscretionParty
    {
        Nobody=0,
        You,
        Organisation,
        Administrator,
        File,
        Script,
        Ai,
        Several,
    }
}
