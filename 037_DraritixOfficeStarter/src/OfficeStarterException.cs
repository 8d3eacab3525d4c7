using System;

namespace Draritix.Office.Starter
{
    /// <summary>
    /// Thrown whenever errors occur in the Draritix.Office.Starter assemblies.
    /// </summary>
    internal class OfficeStarterException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeStarterException"/> class.
        /// </summary>
        /// <param name="messageCode">Code that describes the situation in which this error occurred.</param>
        /// <param name="message">Human readable description.</param>
        public OfficeStarterException(string messageCode, string message)
            : base(message)
        {
            if (string.IsNullOrEmpty(messageCode))
            {
                messageCode = MessageCodes.itgenosr081;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficeStarterException"/> class.
        /// </summary>
        /// <param name="messageCode">Code that describes the situation in which this error occurred.</param>
        /// <param name="message">Human readable description.</param>
        /// <param name="innerException">Exception that prompted this exception.</param>
        public OfficeStarterException(string messageCode, string message, Exception innerException)
            : base(message, innerException)
        {
            if (string.IsNullOrEmpty(messageCode))
            {
                messageCode = MessageCodes.itgenosr082;
            }
        }
    }
}
