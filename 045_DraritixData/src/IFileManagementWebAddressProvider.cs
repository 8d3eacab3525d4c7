/*
 * Turns a file-management path into a web address string.
 */
namespace Draritix.Data;


public interface IFileManagementWebAddressProvider
{
  string
    GetWebAddress(GlobalState        owner,
               ExecutionOptions executionOptions,
                string       path);
}
