/*
 * Builds a console menu titled with the translated preferences text. Its single entry opens the
 * personal information form with the email question enabled and returns that form's result.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Menu for the preferences of the user: the personal information.
    /// </summary>
    public class PreferencesTextForm : ConsoleMenuForm
    {
        public PreferencesTextForm(
            GlobalState owner,
            ExecutionOptions? executionOptions)
            : base(owner, executionOptions, DataContext.Current.Translations.fenladex_preferences, null, null, null)
        {
            // Each time entry "1" is chosen, a new form is created, so its prefilled values are
            // read again from the current settings.
            MenuItems = new List<ConsoleMenuItem>
            {
                new ConsoleMenuItem(owner, executionOptions, "1", DataContext.Current.Translations.fenladex_discretion_type_person_contact, (o, e) => new PersonalInformationTextForm(o, e, true).Show(o, e))
            };
        }
    }
}
