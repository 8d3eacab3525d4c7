/*
 * Category of a managed file, numbered from ExternalApiCalls = 0 to Content = 12.
 */
namespace Draritix.Basics
{
    public enum ManagedFileTypes
    {
        ExternalApiCalls, HttpOutput, IncrementalTableFiles, Log, DataCacheFacts, FileTransfers, Exports, Other, InputAsynchronous, Local, TemporaryFile, TemporarySecondary, Content
    }
}
