// Written from its callers in 005, 038 and 053 (no file of the first commit holds it): the installer's calls of the
// Customer Service, handed on to the Customer Service client of Draritix.Basics.
using System.Net;
using Draritix.Basics;

namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// The installer's messages to the Customer Service and the installation's identifier (Draretro).
    /// </summary>
    public static class CustomerServiceUtility
    {
        /// <summary>
        /// Logs a message of the installer, and sends it to the Customer Service where logging to it is enabled.
        /// </summary>
        public static void LogMessage(SessionState sessionState, StaticValues staticValues, LoggingLevel level, string userName,
            OfficeUserInformation officeUserInformation, List<DiscoveredEmailAddress> discoveredEmailAddresses,
            string applicationName, string applicationVersion, int applicationBuild, string draretro, string messageCode,
            string text, Dictionary<string, object> data)
        {
            LogUtility.LogLine(sessionState, text, messageCode);

            if (!LogUtility.IsCustomerServiceLogEnabled)
            {
                return;
            }

            var message = new Draritix.Basics.CustomerServiceLoggingMessage
            {
                Level = level,
                MessageCode = messageCode,
                ApplicationNameWithoutVersion = applicationName,
                ApplicationVersion = applicationVersion,
                ApplicationNameVersion = $"{applicationName} {applicationVersion} ({applicationBuild})",
                ApplicationUser = officeUserInformation?.EmailAddress ?? userName,
                GuiOsUser = userName,
                Draretro = draretro,
                MessageUid = Guid.NewGuid(),
                TimeOccurredUtc = DateTime.UtcNow,
            };

            foreach (var discovered in discoveredEmailAddresses ?? new List<DiscoveredEmailAddress>())
            {
                message.Data[$"draritix-discovered-{discovered.Source}"] = discovered.EmailAddress;
            }

            foreach (var entry in data ?? new Dictionary<string, object>())
            {
                message.Data[entry.Key] = entry.Value;
            }

            CustomerServiceClientUtility.SendEventLoggingMessageToCustomerService(BasicsContext.Owner, BasicsContext.Options(), null, message, false);
        }

        /// <summary>
        /// The installation's identifier: the one of the values, else the one of this machine.
        /// </summary>
        public static string GetCurrentDraretro(SessionState sessionState, StaticValues staticValues, string context)
        {
            string draretro = staticValues?.Draretro;
            if (string.IsNullOrEmpty(draretro))
            {
                draretro = DraretroUtility.GetDraretro(BasicsContext.Owner, BasicsContext.Options());
                LogUtility.LogLine(sessionState, $"Draretro of this machine used for '{context}'.", "itgenmsi331");
            }

            return draretro;
        }

        /// <summary>
        /// Makes the machine's installation identifier the one of the values and gives it.
        /// </summary>
        public static string MaintainCentralDraretro(SessionState sessionState, StaticValues staticValues)
        {
            string draretro = DraretroUtility.GetDraretro(BasicsContext.Owner, BasicsContext.Options());
            if (staticValues != null)
            {
                staticValues.Draretro = draretro;
            }

            return draretro;
        }

        /// <summary>
        /// Enables the TLS versions that the Customer Service and the banner downloads need.
        /// </summary>
        public static void ConfigureSecurityProtocol(SessionState sessionState)
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
        }
    }
}
