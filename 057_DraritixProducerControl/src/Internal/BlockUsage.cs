/*
 * Declares internal usage-counting types: a CountScope choosing current or cumulative counts, a
 * counter interface, and an Off/On toggle.
 */
using Draritix.Basics;

namespace Draritix.Producer.Control.Internal
{
    internal enum CountScope
    {
        Current = 0,
        Cumulative = 1,
    }

    internal interface IBlockUsageCounter
    {
        long GetCount();

        long GetLimit();

        long GetRemaining();

        Draritix.Producer.Control.iea_blocks_v GetBlock();

        long GetMaximum();

        /// <summary>
        /// This overload takes state, options, scope and block explicitly, unlike the parameterless
        /// GetCount above.
        /// </summary>
        long GetCount(GlobalState globalState, ExecutionOptions executionOptions, CountScope scope, Draritix.Producer.Control.iea_blocks_v block);

        long GetLimit(GlobalState globalState, ExecutionOptions executionOptions, CountScope scope, Draritix.Producer.Control.iea_blocks_v block);

        long GetTotal();
    }

    internal enum ToggleState
    {
        Off = 0,
        On = 1,
    }
}
