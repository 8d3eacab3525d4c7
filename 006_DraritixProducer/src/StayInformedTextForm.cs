using System;
using Draritix.Basics;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Form asking the email address at which the user stays informed.
    /// </summary>
    public class StayInformedTextForm : ConsoleForm
    {
        private readonly PersonalInformationRequestType requestType;

        public StayInformedTextForm(
            GlobalState owner,
            ExecutionOptions? executionOptions,
            PersonalInformationRequestType requestType)
        {
            this.requestType = requestType;
        }

        /// <summary>
        /// Asks the email address, prefilled from the settings, and saves an acceptable one. Returns true only when
        /// an acceptable email address was saved; an empty answer is refused when the request type requires one.
        /// </summary>
        public override bool Show(
            GlobalState       owner,
            ExecutionOptions? executionOptions)
        {
            GlobalUserSettings userSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

            ConsoleUtility.PrintFormTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_draritix_news, false);

            string emailAddress = userSettings?.PersonEmailAddress;

            while (GenericUIHelper.AskQuestionString(
                owner,
                executionOptions,
                programName: "itgensit001",
                question: DataContext.Current.Translations.fenladex_discretion_type_person_email_address,
                value: ref emailAddress
              ))
            {
                if (string.IsNullOrWhiteSpace(emailAddress))
                {
                    // Staying informed is optional; the other request types require an address.
                    if (requestType == PersonalInformationRequestType.StayInformedEmailAddress)
                    {
                        return false;
                    }

                    GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_email_address_is_missing, null, null, MessageType.Warning, "itgensit002");

                    continue;
                }

                emailAddress = emailAddress.Trim();

                if (!Validation.CheckAcceptableEmailAddress(owner, executionOptions, emailAddress, false, false, userSettings?.LastLanguage).Valid)
                {
                    GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_please_enter_email_address_try_again, null, null, MessageType.Warning, "itgensit003");

                    continue;
                }

                userSettings.PersonEmailAddress = emailAddress;

                if (requestType == PersonalInformationRequestType.StayInformedEmailAddress)
                {
                    userSettings.PersonEmailAddressNews = emailAddress;
                }

                userSettings.Save(owner, executionOptions);

                return true;
            }

            return false;
        }
    }
}
