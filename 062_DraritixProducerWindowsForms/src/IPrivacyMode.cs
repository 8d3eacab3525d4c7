using Draritix.Basics;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Supports showing in privacy mode.
    /// </summary>
    /// <remarks>
    /// Privacy mode implies tha certain values must be masked for privacy protection.
    /// </remarks>
    public interface IPrivacyMode
    {
        /// <summary>
        /// Perform the actual privacy mode switch.
        /// </summary>
        void SetPrivacyMode(GlobalState owner, ExecutionOptions executionOptions);
    }
}
