/*
 * Lifetime of a managed file, numbered Temporary = 0 and Permanent = 1.
 */
namespace Draritix.Basics
{
    public enum ManagedFileLifeCycleTypes
    {
        Temporary, Permanent
    }
}
