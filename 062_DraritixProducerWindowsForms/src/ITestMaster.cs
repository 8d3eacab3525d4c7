using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interface ITestMaster
    /// </summary>
    public interface ITestMaster
    {
        /// <summary>
        /// Appends to error log.
        /// </summary>
        /// <param name="controlType">Type of the control.</param>
        /// <param name="text">The text.</param>
        /// <param name="context">The context.</param>
        void AppendToErrorLog(Type controlType, string text, string context = null);

        /// <summary>
        /// Appends to error log.
        /// </summary>
        /// <param name="controlType">Type of the control.</param>
        /// <param name="ex">The ex.</param>
        /// <param name="context">The context.</param>
        void AppendToErrorLog(Type controlType, Exception ex, string context = null);

        /// <summary>
        /// Appends to overview log.
        /// </summary>
        /// <param name="text">The text.</param>
        void AppendToOverviewLog(string text);

        /// <summary>
        /// Appends the line to overview log.
        /// </summary>
        /// <param name="text">The text.</param>
        void AppendLineToOverviewLog(string text = null);
    }

    /// <summary>
    /// Enum ImageLocations
    /// </summary>
    public enum ImageLocations
    {
        /// <summary>
        /// The left
        /// </summary>
        Left,
        /// <summary>
        /// The right
        /// </summary>
        Right
    }
}
