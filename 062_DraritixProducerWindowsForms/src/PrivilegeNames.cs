using Draritix.Basics;

namespace Draritix.Producer.Authorization
{
    /// <summary>
    /// The privileges that the older details screens check by name (the functions of 008's KnownFunctions).
    /// </summary>
    public static class PrivilegeNames
    {
        /// <summary>
        /// The right to run the Producer.
        /// </summary>
        public const string Producer = KnownFunctions.fenladex_producer_runtime;
    }
}
