/*
 * Defines the starter's exception, which writes a trace line with its message code as soon as it
 * is constructed. When no code is given, a fixed default code is used instead. Creation is
 * therefore traced even if the exception is never thrown.
 */
using System;

namespace Draritix.Office.Starter
{
    class OfficeStarterException : Exception
    {
        public OfficeStarterException(string messageCode, string message) : base(message)
        {
            if (string.IsNullOrEmpty(messageCode))
            {
                messageCode = MessageCodes.itgenosr081;
            }

            DraritixTrace.WriteLine($"Instantiate exception for '{message}'.",
                messageCode);
        }

        public OfficeStarterException(string messageCode, string message, Exception innerException)
            : base(message, innerException)
        {
            if (string.IsNullOrEmpty(messageCode))
            {
                messageCode = MessageCodes.itgenosr082;
            }

            DraritixTrace.WriteLine($"Instantiate exception for '{message}'.",
                messageCode);
        }
    }
}
