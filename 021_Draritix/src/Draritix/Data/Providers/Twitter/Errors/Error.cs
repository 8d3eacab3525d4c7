/*
 * Two string properties, error and message, hold an error reply's fields.
 */
namespace Draritix.Data.Providers.Twitter.Errors
{
    public class Error
    {
        public string error { get; set; }

        public string message { get; set; }
    }
}
