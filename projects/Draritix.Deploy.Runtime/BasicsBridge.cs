// 005 calls several types of Draritix.Basics in the form of an older version: without the owner and execution
// options that the Basics members now take first (the runtime of an installer has none). No file of the first
// commit holds that form; these classes take it and hand on to the Basics types, with the options of the
// installer's process.
using System.Collections;
using System.Net;
using Microsoft.Deployment.WindowsInstaller;

namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// The owner and execution options under which the runtime calls the Basics members.
    /// </summary>
    internal static class BasicsContext
    {
        internal static readonly GlobalState Owner = GlobalState.ForAuto();

        internal static ExecutionOptions Options(IPAddress externalIpV6Address = null)
        {
            var options = ExecutionOptions.GetEmptyExecutionOptionsForBootstrapping(Owner, "Draritix.Deploy.Runtime");
            options.GuiExternalIpV6Address = externalIpV6Address;
            return options;
        }
    }

    /// <summary>
    /// A log entry of the installer: message, message code and time.
    /// </summary>
    public class TraceContext : Draritix.Basics.TraceContext
    {
        public TraceContext(string message, string messageCode, DateTime? occurredUtc = null, params object[] context)
            : base(BasicsContext.Owner, BasicsContext.Options(), message, messageCode, occurredUtc: occurredUtc ?? DateTime.UtcNow)
        {
        }

        public string ToJson() => ToJson(BasicsContext.Owner, BasicsContext.Options());

        /// <summary>
        /// The id of the process, as the names of the log files carry it.
        /// </summary>
        public static int CurrentProcessId { get; } = System.Diagnostics.Process.GetCurrentProcess().Id;
    }

    /// <summary>
    /// A labelled set of e-mail address patterns.
    /// </summary>
    public class EmailAddressPatterns : Draritix.Basics.EmailAddressPatterns
    {
        public EmailAddressPatterns(SessionState sessionState, string label)
            : base(BasicsContext.Owner, BasicsContext.Options(), label)
        {
        }

        public bool GetEmailAddressMatchesPattern(SessionState sessionState, string emailAddress, out EmailAddressPattern patternMatched)
            => GetEmailAddressMatchesPattern(BasicsContext.Owner, BasicsContext.Options(), emailAddress, out patternMatched);
    }

    /// <summary>
    /// A request to validate an e-mail address, from the requester's external address.
    /// </summary>
    public class EmailValidationRequest : Draritix.Basics.EmailValidationRequest
    {
        public EmailValidationRequest(string testedEmailAddress, bool verifyRfcConformance, bool verifyMxRecord, bool verifyARecord,
            bool allowNonBusiness, bool allowNonServiceArea, bool allowTemporary, bool allowAnonymous, bool allowDraritix,
            IPAddress externalIpAddressRequester)
            : base(BasicsContext.Owner, BasicsContext.Options(externalIpAddressRequester), testedEmailAddress, verifyRfcConformance, verifyMxRecord,
                verifyARecord, allowNonBusiness, allowNonServiceArea, allowTemporary, allowAnonymous, allowDraritix)
        {
        }
    }

    /// <summary>
    /// The display languages of the Basics by their codes, with the translation keys of their names.
    /// </summary>
    public static class KnownLanguages
    {
        public static string[] DisplayLanguages => Draritix.Basics.KnownLanguages.DisplayLanguages.Keys.ToArray();

        /// <summary>
        /// The translation key of a language's name: fenladex_msi_ and its English name ("nl" gives fenladex_msi_dutch).
        /// </summary>
        public static string GetResourceCode(SessionState sessionState, string languageCode)
        {
            string englishName = System.Globalization.CultureInfo.GetCultureInfo(languageCode).EnglishName;
            return "fenladex_msi_" + englishName.Split(' ')[0].ToLowerInvariant();
        }
    }

    /// <summary>
    /// The kernel calls of SystemUtility.UserDiscovery.cs, which NativeMethods declares.
    /// </summary>
    internal static class Kernel
    {
        internal const uint MUI_LANGUAGE_NAME = 0x8;

        internal static bool GetUserPreferredUILanguages(uint flags, out uint numLanguages, char[] languagesBuffer, ref uint languagesBufferLength)
            => NativeMethods.GetUserPreferredUILanguages(flags, out numLanguages, languagesBuffer, ref languagesBufferLength);
    }

    /// <summary>
    /// The extension methods that 005 calls in their older form.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Adds the value under the key, or keeps the value already there.
        /// </summary>
        public static void AddOrKeepUntyped(this IDictionary dictionary, SessionState sessionState, object key, object value, bool logFindingAsError = true)
            => Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(dictionary, BasicsContext.Owner, BasicsContext.Options(), key, value, logFindingAsError);

        /// <summary>
        /// Adds the item unless the collection holds it.
        /// </summary>
        public static bool AddOrKeep<T>(this ICollection<T> collection, SessionState sessionState, T item)
        {
            if (collection.Contains(item))
            {
                return false;
            }

            collection.Add(item);
            return true;
        }

        /// <summary>
        /// A property of the session, read through its indexer.
        /// </summary>
        public static string Property2(this Session session, string name) => session[name];
    }
}
