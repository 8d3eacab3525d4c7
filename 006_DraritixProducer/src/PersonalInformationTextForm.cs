using System;
using Draritix.Basics;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Form asking the personal information of the user: first name, last name and work phone number, and the
    /// email address when asked for.
    /// </summary>
    public class PersonalInformationTextForm : ConsoleForm
    {
        private readonly bool askEmailAddress;

        public PersonalInformationTextForm(
            GlobalState owner,
            ExecutionOptions? executionOptions,
            bool askEmailAddress)
        {
            this.askEmailAddress = askEmailAddress;
        }

        /// <summary>
        /// Asks each value, prefilled from the settings, until it is acceptable, and saves them. Returns false when
        /// the user cancels a question; nothing is saved then.
        /// </summary>
        public override bool Show(
            GlobalState       owner,
            ExecutionOptions? executionOptions)
        {
            GlobalUserSettings userSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

            string firstName = userSettings.PersonFirstName;
            string lastName = userSettings.PersonLastName;
            string phoneNumber = userSettings.PersonPhoneWorkNumber;
            string emailAddress = userSettings.PersonEmailAddress;

            // The validations print their own hint for an unacceptable value, so the question is simply asked again.
            if (!Ask(owner, executionOptions, "itgenpit001", DataContext.Current.Translations.fenladex_your_first_name, ref firstName, v => Validation.CheckAcceptableFirstName(owner, executionOptions, v, false))
                || !Ask(owner, executionOptions, "itgenpit002", DataContext.Current.Translations.fenladex_your_last_name, ref lastName, v => Validation.CheckAcceptableLastName(owner, executionOptions, v, false))
                || !Ask(owner, executionOptions, "itgenpit003", DataContext.Current.Translations.fenladex_telephone_number, ref phoneNumber, v => Validation.CheckAcceptablePhoneNumber(owner, executionOptions, v, false))
                || (askEmailAddress && !Ask(owner, executionOptions, "itgenpit004", DataContext.Current.Translations.fenladex_discretion_type_person_email_address, ref emailAddress, v => Validation.CheckAcceptableEmailAddress(owner, executionOptions, v, false, false, userSettings.LastLanguage).Valid)))
            {
                return false;
            }

            userSettings.PersonFirstName = firstName;
            userSettings.PersonLastName = lastName;
            userSettings.PersonPhoneWorkNumber = phoneNumber;

            if (askEmailAddress)
            {
                userSettings.PersonEmailAddress = emailAddress;
            }

            userSettings.Save(owner, executionOptions);

            return true;
        }

        private static bool Ask(GlobalState owner, ExecutionOptions? executionOptions, string programName, string question, ref string value, Func<string, bool> acceptable)
        {
            while (GenericUIHelper.AskQuestionString(owner, executionOptions, programName: programName, question: question, value: ref value))
            {
                value = value?.Trim();

                if (acceptable(value))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
