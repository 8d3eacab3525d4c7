using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Named value with a describing text and a flag.
    /// </summary>
    internal class NamedValue
    {
        private readonly string m_Name;
        private readonly object m_Value;
        private readonly string m_Description;
        private readonly bool m_IsEnabled;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="name">Name.</param>
        /// <param name="value">Value.</param>
        /// <param name="description">Describing text.</param>
        /// <param name="isEnabled">Flag.</param>
        public NamedValue(GlobalState owner, ExecutionOptions executionOptions, string name, object value, string description, bool isEnabled)
        {
            // Values are kept exactly as passed, null included; owner and executionOptions are not
            // stored.
            m_Name = name;
            m_Value = value;
            m_Description = description;
            // All fields are read-only, so an instance never changes after construction and can be
            // shared between threads.
            m_IsEnabled = isEnabled;
        }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name => m_Name;

        /// <summary>
        /// Value.
        /// </summary>
        public object Value => m_Value;

        /// <summary>
        /// Describing text.
        /// </summary>
        public string Description => m_Description;

        /// <summary>
        /// Flag.
        /// </summary>
        public bool IsEnabled => m_IsEnabled;
    }
}
