/*
 * Names of error-page illustrations. Most are http followed by a status number, for example
 * Http404 holds http404. Unknown holds unknown-error rather than a number.
 */
namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Known error-page illustration image names.
    /// </summary>
    public static class ErrorPageImageNames
    {
        public const string Http400 = "http400";
        public const string Http401 = "http401";
        /// <summary>
        /// The 401 variants share the http401 stem, followed by a hyphen and a reason such as
        /// invoice-overdue.
        /// </summary>
        public const string Http401InvoiceOverdue = "http401-invoice-overdue";
        public const string Http401PartyBlocked = "http401-party-blocked";
        public const string Http401ProfileIncomplete = "http401-profile-incomplete";
        public const string Http402 = "http402";
        public const string Http403 = "http403";
        public const string Http404 = "http404";
        public const string Http405 = "http405";
        public const string Http408 = "http408";
        public const string Http415 = "http415";
        public const string Http429 = "http429";
        public const string Http451 = "http451";
        public const string Http499 = "http499";
        public const string Http500 = "http500";
        public const string Unknown = "unknown-error";
    }
}
