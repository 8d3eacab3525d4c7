/*
 * Action on a managed file store, numbered from Read = 0 to StorageOnly = 3.
 */
namespace Draritix.Basics
{
    public enum ManagedFileStoreAction
    {
        Read, Write, Delete, StorageOnly
    }
}
