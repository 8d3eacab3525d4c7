using System;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;
using Draritix.Basics;

namespace Draritix.Data.Providers.Mkg
{

    /// <summary>
    /// Provider for MKG.
    /// </summary>
    public class MkgProvider : DummyProvider
    {
        /// <summary>
        /// Created On
        /// </summary>
        private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2024, 8, 26);

        /// <summary>
        /// Last Full Review On
        /// </summary>
        private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2024, 8, 26);

        /// <summary>
        /// Initializes a new instance of the <see cref="MkgProvider" /> class.
        /// </summary>
        public MkgProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }
    }
}
