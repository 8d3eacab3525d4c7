/*
 * Declares the contract for a ribbon that exposes its RibbonFactory and reacts after a partition
 * change, given the global state and execution options.
 */
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Microsoft.Office.Tools.Ribbon;
namespace Draritix.Producer.Office
{
    public interface IActionRibbon
    {
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        RibbonFactory Factory
        {
            get;
        }
        void                OnAfterPartitionChange(
            GlobalState                           owner,
            ExecutionOptions                      executionOptions);
    }
}
