using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Utility class for dealing with Exact Online and related OData APIs.
    /// </summary>
    public static class EolUtility
    {
        /// <summary>
        /// Parses the XML returned by Exact on errors for determing the error based on the code and message. See
        /// https://start.exactonline.nl/docs/HlpRestAPIResourcesDetails.aspx?name=XmlErrorCodes
        /// Use {x + 1} on the code for the matching index in messages and codes.
        /// </summary>
        static readonly List<string> codes = new List<string>
        {
            "AccessTokenInvalid",
            "TemporaryToken",
            "ParamListWithDataNotAllowed",
            "RequestBodyIsNotValid",
            "InvalidLanguageCode",
            "InvalidParameterCombination",
            "TooManyRequests",
            "CategoriesNotOfSameParentCategory",
            "ScheduleAlreadySigned",
            "AccountantAdministrationRelationNotAuthorized",
            "ChangesNotAllowed",
            "ApiUserCreationFailed",
            "HRMCandidateNotAuthorized",
            "InvalidInputFormat",
            "InvalidElementFormat",
            "InvalidParameterFormat",
            "InvalidElementValue",
            "InvalidParameterValue",
            "InvalidEmptyOrMissingNode",
            "InvalidEmptyOrMissingElement",
            "InvalidEmptyOrMissingAttribute",
            "IncompatibleElementCombination",
            "IncompatibleParameterCombination",
            "ParametersMissing",
            "InvalidLengthColor",
            "InvalidLengthNotes",
            "MandatoryFieldEntryRequired",
            "FileSizeTooBig",
            "FileQuotaReached",
            "WeeklyDataVolumeExceeded",
            "SubscriptionLaunchesNumberExceeded",
            "SubscriptionEndReached",
            "ScriptDeactivatedUntil",
            "FiscalYearNotInPeriodOfSubscription",
            "SubscriptionCountryRestricted",
            "SubscriptionAdminMenuNotAssigned",
            "FreeTrialDueToCustomerExpired",
            "TechnicalProductConnectionRevoked",
            "SubscriptionExpired",
            "ReadErrorFile",
            "XmlIsInvalid",
            "XmlRootNodeNotFound",
            "NoFileFound",
            "ScheduleNotBalanced",
            "TooFewAccountsInSchedule",
            "InvalidEmptyOrMissingElementInEntity",
            "DivisionRestricted",
            "BankParamsNotFound",
            "ScheduleForbiddenFromExternal",
            "MultipleElementsNotAllowed",
            "AgreementExpired",
            "InvalidXmlElementNameCheck",
            "AccountCreationNotAuthorized",
            "InvalidValueForEntity",
            "OverlappingAgreements",
            "InvalidCreationUpdateElement",
            "AccountNotFound",
            "NoEdi",
            "HrmAdministrationNotFound",
            "NoAdministrationForSignedTransactions",
            "ExternalApplication",
            "UnknownCommandHandlerException",
            "UnknownInternalException"
        };

        /// <summary>
        /// Indication if a authentication failed error message has been returned.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">General Exact Online Provider options.</param>
        /// <param name="errorCode">Extracted error code.</param>
        /// <param name="msg">Raw error message.</param>
        public static bool IsAuthenticationFailed(GlobalState owner, ExecutionOptions executionOptions, string errorCode, string msg)
        {
          if ("AuthenticationFailed" == errorCode)
          {
            return true;
          }

          // The error code is checked before the null test, so a null message still counts as
          // failed when the code says so.
          if (null == msg)
          {
            return false;
          }

          // Each language needs both sentences to be present, so a message holding only one of
          // them is not taken as a failed login. Matching is ordinal and case-sensitive, so the
          // exact punctuation and apostrophe forms matter.
          if (msg.Contains("Het inloggen is mislukt.") && msg.Contains("Controleer uw gebruikersnaam en wachtwoord."))
          {
            return true;
          }

          if (msg.Contains("Logging in has failed.") && msg.Contains("Please check your username and password."))
          {
            return true;
          }

          if (msg.Contains("Anmelden misslungen.") && msg.Contains("Überprüfen Sie bitte Ihren Anwendernamen und Ihr Passwort."))
          {
            return true;
          }

          if (msg.Contains("La connexion a échouée.") && msg.Contains("Contrôler votre code d’utilisateur et le mot de passe."))
          {
            return true;
          }

          if (msg.Contains("No se ha podido iniciar sesión.") && msg.Contains("Compruebe sus datos de acceso."))
          {
            return true;
          }

          return false;
        }

        /// <summary>
        /// Indication if an invalid callback URL has been detected.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">General Exact Online Provider options.</param>
        /// <param name="msg">Error message.</param>
        /// <returns>true if an invalid callback URL was detected.</returns>
        /// <remarks>
        /// The day callback URL of http://localhost/ppp and http://localhost/ppp/ are received and blocked by the
        /// system. Probably related to POST to http://localhost/ppp/ with an empty postback.
        /// </remarks>
        public static bool IsInvalidCallbackUrl(GlobalState owner, ExecutionOptions executionOptions, string msg)
        {
          if (null == msg)
          {
            return false;
          }

          // The pattern has no Singleline option, so "." does not cross line breaks and the
          // callback text has to sit on one line of the message. The url group stops at the first
          // single quote.
          Match match = MatchInvalidCallbackUrl.Match(msg);

          if (!match.Success)
          {
            return false;
          }

          // The captured URL is passed separately so the trace carries the offending address
          // alongside the full matched text.
          DraritixTrace.WriteLine(owner, executionOptions, "An invalid callback URL is indicated by the message: " + match.Value, "itgeneuy107", null, match.Groups["url"].Value);

          return true;
        }

        /// <summary>
        /// Expression to match invalid callbacks.
        /// </summary>
        static readonly Regex MatchInvalidCallbackUrl = new Regex(@"^.*The callback url '(?<url>[^']+)' is invalid.*$");

        /// <summary>
        /// Extracts an error message from an ExactOnline login page.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">General Exact Online Provider options.</param>
        /// <param name="htmlText">Contents of the HTML file.</param>
        /// <returns>Login error to use.</returns>
        public static (string Number, string ErrorMessage) GetLoginPageErrorMessage(GlobalState owner, ExecutionOptions executionOptions, string htmlText)
        {
         string rsNumber;
         string rsErrorMessage;
         
            // A missing page gets its own code, distinct from a page that matched none of the
            // known markers.
            if (null == htmlText)
            {
              rsNumber = "itgeneuy098";
              rsErrorMessage = null;
            }
            else if (htmlText.Contains("div id=\"ErrorMessages\""))
            {
                // Username and/or login issue.
                // Based on: https://forums.asp.net/t/1954648.aspx?getting+contents+of+div+by+id+using+regex

                var postValidationMessage = System.Text.RegularExpressions.Regex.Replace(htmlText, ".*div id=\"ErrorMessages\".*?<span>(.*?)</span>.*", "$1", RegexOptions.Singleline);

                // Regex.Replace returns the input unchanged when the pattern finds no match, so
                // equality means no span followed the ErrorMessages div. The greedy leading and
                // trailing ".*" under Singleline make a match replace the whole page with the
                // captured span text alone.
                if (postValidationMessage != htmlText)
                {
                    // Line breaks inside the span become spaces so the message reads as one line,
                    // and the ends are trimmed so the prefix checks below are not thrown off by
                    // surrounding whitespace.
                    postValidationMessage = postValidationMessage?.Replace("<br />", " ")?.Trim();
                    rsNumber = "itgeneuy104";
                    rsErrorMessage = postValidationMessage;
                }
                else
                {
                    rsNumber = "itgeneuy099";
                    rsErrorMessage = null;
                }
            }
            else if (htmlText.Contains("div id=\"ResponseTokenTotp_ErrorMessages\""))
            {
                // Time based PIN is not fine.

                var postValidationMessage = System.Text.RegularExpressions.Regex.Replace(htmlText, ".*div id=\"ResponseTokenTotp_ErrorMessages\".*?<span>(.*?)<a .*", "$1", RegexOptions.Singleline);

                // Same unchanged-input test as above, but this pattern needs the span to be
                // followed by an anchor tag; a TOTP error block with no link after its text
                // therefore gives the fallback code rather than a message.
                if (postValidationMessage != htmlText)
                {
                    postValidationMessage = postValidationMessage?.Replace("<br />", " ")?.Trim();
                    rsNumber = "itgeneuy100";
                    rsErrorMessage = postValidationMessage;
                }
                else
                {
                    rsNumber = "itgeneuy101";
                    rsErrorMessage = null;
                }
            }
            else if (htmlText.Contains("<title>System Error</title>"))
            {
                // Drop everything from here as they did not deliver an error message.
                rsNumber = "itgeneuy102";
                // No text is taken from a system error page; a fixed message is used so callers
                // still get something readable. Being non-empty, it still passes through the
                // prefix checks below without matching any of them.
                rsErrorMessage = "Exact Online internal error";
            }
            else
            {
                // Any page without a known error marker lands here, including ones that may not be
                // error pages at all.
                rsNumber = "itgeneuy103";
                rsErrorMessage = null;
            }

            // Only pages that produced text reach this refinement; when the text begins with a
            // known Dutch sentence, the generic extraction code is replaced by a more specific
            // one. The comparison is ordinal and case-sensitive, so other languages keep the
            // extraction code.
            if (!String.IsNullOrEmpty(rsErrorMessage))
            {
              // This prefix also takes precedence when it came from the TOTP block, since the
              // source div is not consulted here.
              if (rsErrorMessage.StartsWith("Het inloggen is mislukt. Controleer uw gebruikersnaam en wachtwoord."))
              {
                rsNumber = "itgeneuy105";
              }
              else if (rsErrorMessage.StartsWith("De ingevoerde verificatiecode is onjuist of verlopen. Probeer het nog een keer."))
              {
                rsNumber = "itgeneuy106";
              }
              else if (rsErrorMessage.StartsWith("Uw One Exact Identity-account is geconfigureerd voor meerdere gebruikers. Dit type account wordt niet ondersteund door API Connections. Maak een aparte One Exact Identity-account aan voor elke gebruiker."))
              {
                rsNumber = "itgeneuy147";
              }
            }

          return (rsNumber, rsErrorMessage);
        }
    }
}
