/*
 * Collects user feedback at the console and, if the user agrees, sends it and stores the contact
 * details. Show checks function access and reads the current user settings to prefill the name,
 * company, email and work phone. It then asks for each of these and for the feedback text. On a
 * Yes answer it gathers PC and assembly metrics, adds the answers to them, wraps everything in a
 * validation exception and passes it to the unexpected-exception handler at audit level. Non-empty
 * answers are then written back to the settings and saved.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Form for giving feedback.
    /// </summary>
    public class FeedbackTextForm: ConsoleForm
    {
        public override bool Show(
            GlobalState       owner,
            ExecutionOptions? executionOptions)
        {
            UtilityBaseCore.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_feedback");

            GlobalUserSettings userSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);

            GenericUIHelper.ReportMessage(
                owner,
                executionOptions,
                null,
                DataContext.Current.Translations.fenladex_introduction_give_feedback,
                null,
                null,
                MessageType.Information,
                "itgenftt001"
              );

            // Each question starts from the stored value, so the user can accept it as it is. The
            // helper's return value is ignored, and whatever it leaves in the variable is used.
            // The questions are asked in this order: first name, last name, company, feedback
            // text, email, telephone.
            string firstName = userSettings?.PersonFirstName;
            GenericUIHelper.AskQuestionString(
                owner,
                executionOptions,
                programName: "itgenftt004",
                question: DataContext.Current.Translations.fenladex_your_first_name,
                value: ref firstName
              );

            string lastName = userSettings?.PersonLastName;
            GenericUIHelper.AskQuestionString(
                owner,
                executionOptions,
                programName: "itgenftt005",
                question: DataContext.Current.Translations.fenladex_your_last_name,
                value: ref lastName
              );

            string company = userSettings?.PersonEmployer;
            GenericUIHelper.AskQuestionString(
                owner,
                executionOptions,
                programName: "itgenftt006",
                question: DataContext.Current.Translations.fenladex_company_name,
                value: ref company
              );

            string messageText = null;
            GenericUIHelper.AskQuestionString(
                owner,
                executionOptions,
                programName: "itgenftt007",
                question: DataContext.Current.Translations.fenladex_your_feedback,
                value: ref messageText
              );

            string emailAddress = userSettings?.PersonEmailAddress;
            GenericUIHelper.AskQuestionString(
                owner,
                executionOptions,
                programName: "itgenftt008",
                question: DataContext.Current.Translations.fenladex_your_email_address_for_feedback,
                value: ref emailAddress
              );

            string telephoneNumber = userSettings?.PersonPhoneWorkNumber;
            GenericUIHelper.AskQuestionString(
                owner,
                executionOptions,
                programName: "itgenftt009",
                question: DataContext.Current.Translations.fenladex_telephone_number,
                value: ref telephoneNumber
              );

            // Yes is the default decision. Only a Yes result, whether it comes from the default or
            // from the user, proceeds to send; No or a null result falls through and returns false
            // without saving anything.
            QuestionResult? resultSendUsage = GenericUIHelper.AskQuestionYesNo(
                owner,
                executionOptions,
                null,
                DataContext.Current.Translations.fenladex_send_feedback_to_draritix,
                defaultDecision: QuestionResult.Yes,
                messageCode: "itgenftt002"
              );

            if (resultSendUsage == QuestionResult.Yes)
            {
                string logAsText = null;

                string pcInfo = BaseSystemHelper.GetPcInfo(owner, executionOptions);

                AssemblyInfo assembly = AssemblyInfo.FromAssembly(
                    owner,
                    executionOptions,
                    AssemblyInfo.ExecutingAssembly
                  );

                // SetUserbaseMetrics fills the dictionary with the base metrics before the
                // feedback fields are added, so the base metrics and the answers reach the handler
                // in a single dictionary.
                Dictionary<string, object> additionalUserbaseMetrics = new Dictionary<string, object>();
                UtilityBaseCore.Current.SetUserbaseMetrics(owner, executionOptions, additionalUserbaseMetrics, assembly);

                additionalUserbaseMetrics.AddSafe(owner, executionOptions, "fname", firstName);
                additionalUserbaseMetrics.AddSafe(owner, executionOptions, "lname", lastName);
                additionalUserbaseMetrics.AddSafe(owner, executionOptions, "company", company);
                additionalUserbaseMetrics.AddSafe(owner, executionOptions, "tel", telephoneNumber);
                additionalUserbaseMetrics.AddSafe(owner, executionOptions, "email", emailAddress);
                additionalUserbaseMetrics.AddSafe(owner, executionOptions, "message", messageText);
                additionalUserbaseMetrics.AddSafe(owner, executionOptions, "pcinfo", pcInfo);
                additionalUserbaseMetrics.AddSafe(owner, executionOptions, "log", logAsText);

                // The six answers are formatted into the translated message in this order: first
                // name, last name, company, telephone, email, feedback text. The placeholders in
                // that translation must follow the same order.
                Exception msg = new ValidationException(
                    owner,
                    executionOptions,
                    "itgenftt003",
                    StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_ftt003_user_message_par6,
                        firstName,
                        lastName,
                        company,
                        telephoneNumber,
                        emailAddress,
                        messageText
                      )
                  );

                // The PC info and the log text are also attached to the exception's Data, so they
                // travel with the exception as well as inside the metrics dictionary.
                msg.Data.AddOrKeepUntyped(owner, executionOptions, "feedback-pcinfo", pcInfo);
                msg.Data.AddOrKeepUntyped(owner, executionOptions, "feedback-log", logAsText);

                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    msg,
                    false,
                    null,
                    false,
                    null,
                    LoggingLevel.Audit,
                    additionalUserbaseMetrics
                  );

                // Only non-empty answers overwrite the stored values, so clearing a field during
                // the questions keeps the earlier stored value instead of erasing it. The feedback
                // text itself is never stored in the settings.
                if (!string.IsNullOrEmpty(emailAddress))
                {
                    userSettings.PersonEmailAddress = emailAddress;
                }

                if (!string.IsNullOrEmpty(telephoneNumber))
                {
                    userSettings.PersonPhoneWorkNumber = telephoneNumber;
                }

                if (!string.IsNullOrEmpty(firstName))
                {
                    userSettings.PersonFirstName = firstName;
                }

                if (!string.IsNullOrEmpty(lastName))
                {
                    userSettings.PersonLastName = lastName;
                }

                if (!string.IsNullOrEmpty(company))
                {
                    userSettings.PersonEmployer = company;
                }

                // Saving happens only on the send path, so answers given before a No are not kept.
                userSettings.Save(owner, executionOptions);

                // True signals that feedback was sent; the No path below returns false.
                return true;
            }

            return false;
        }
    }
}
