using Draritix.Basics;

namespace Draritix.Producer.Data
{
    /// <summary>
    ///     Determines whether the product is licensed.
    /// </summary>
    public class FunctionLicenseRequirements : FunctionLicenseRequirementsBase
    {
        private static IFunctionLicenseRequirements _current;
        private static readonly object currentLock = new object();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">State of the owner to allow multiple instances.</param>
        /// <param name="executionOptions">Options in executing queries.</param>
        public FunctionLicenseRequirements(GlobalState owner, ExecutionOptions executionOptions) : base(owner, executionOptions)
        {
        }

        /// <summary>
        ///     Determines whether the specified function has been licensed.
        /// </summary>
        /// <param name="owner">State of the owner to allow multiple instances.</param>
        /// <param name="executionOptions">Options in executing queries.</param>
        /// <param name="currentApplication">Current Application.</param>
        /// <param name="functionCode">The function.</param>
        /// <param name="allowEdit">if set to <c>true</c> then editing is allowed.</param>
        /// <returns>
        ///     <c>true</c> if the specified function code is licensed; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsLicensed(GlobalState owner, ExecutionOptions executionOptions, Application currentApplication, string functionCode, out bool allowEdit)
        {
            return base.IsLicensed(owner, executionOptions, currentApplication, functionCode, out allowEdit);
        }

        /// <summary>
        ///     Gets the current IFunctionLicenseRequirements.
        /// </summary>
        /// <returns>IFunctionLicenseRequirements object.</returns>
        public static IFunctionLicenseRequirements GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Unlocked fast path: once the instance exists, later calls return it without taking
            // the lock.
            if (_current == null)
            {
                lock (currentLock)
                {
                    // Checked again inside the lock so two threads that both saw null create only
                    // one instance.
                    if (_current == null)
                    {
                        // Only the first call's owner and executionOptions are used; arguments
                        // passed on later calls are ignored.
                        _current = new FunctionLicenseRequirements(owner, executionOptions);
                        // Also handed to SetCurrent in the same locked step, so it is registered
                        // exactly once.
                        SetCurrent(owner, executionOptions, _current);
                    }
                }
            }

            return _current;
        }
    }
}
