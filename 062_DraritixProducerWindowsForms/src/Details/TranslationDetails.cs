using System;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// Information on the ProducerTranslations table.
    /// </summary>
    public class TranslationDetails : DetailsBase<FenladexTranslationsVCollection, FenladexTranslationsVEntity, FenladexTranslationsVFactory, FenladexTranslationsVFields, FenladexTranslationsVRelations>
    {
        /// <summary>
        /// This collection is static, so any change to it after the static constructor affects
        /// every open translation details instance.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// This runs once per type, before the first instance is built, so every TranslationDetails
        /// shares the one cell definition collection set up here.
        /// </summary>
        static TranslationDetails()
        {
            cellDefinitions = new DetailsCellDefinitionCollection();

            DetailsColumnDefinition detailsColumnDefinition = cellDefinitions.DefaultGroup.Add();

            // The language code comes first, and the four text fields follow the resource flags in
            // the order added here, in a single column of the default group.
            detailsColumnDefinition.Add(FenladexTranslationsVFields.Current.lge_code);
            detailsColumnDefinition.Add(FenladexTranslationsVFields.Current.tln_resource_code);
            detailsColumnDefinition.Add(FenladexTranslationsVFields.Current.tln_resource_flag);
            detailsColumnDefinition.Add(FenladexTranslationsVFields.Current.tln_glossary_flag);
            detailsColumnDefinition.Add(FenladexTranslationsVFields.Current.tln_language_independent_flag);
            detailsColumnDefinition.Add(FenladexTranslationsVFields.Current.tln_text);
            detailsColumnDefinition.Add(FenladexTranslationsVFields.Current.tln_text_2);
            detailsColumnDefinition.Add(FenladexTranslationsVFields.Current.tln_text_3);
            detailsColumnDefinition.Add(FenladexTranslationsVFields.Current.tln_text_4);
            detailsColumnDefinition.Add(FenladexTranslationsVFields.Current.tln_documentation);
        }

        /// <summary>
        /// Creates the details instance information on the ProducerTranslations table.
        /// </summary>
        public TranslationDetails() : base(cellDefinitions, "PTG10R")
        {
        }

        /// <summary>
        /// Returns the help topic to use for the details of this object.
        /// </summary>
        public override string HelpTopic
        {
            get { return "PTG10R"; }
        }

        /// <summary>
        /// Create a form to manage translations.
        /// </summary>
        /// <returns>New detail form.</returns>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            return new TranslationEditForm();
        }

        /// <summary>
        /// Creates a form to summarize translations.
        /// </summary>
        /// <returns>New summary form.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // A new summary form is returned on each call, and none is cached here.
            return new TranslationSummaryForm();
        }

        /// <summary>
        /// Triggered at creation of a new form.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool availble = false;

                // The same code is passed to the base constructor and returned as HelpTopic, so a
                // change to one of the three should be made to all of them.
                UtilityBase.Current.IsUserPrivileged("PTG10R", out availble);
            }
            catch (Exception e)
            {
                // Any exception from the privilege check is passed to the shared handler and not
                // rethrown, so InitializeDocument always returns normally.
                UtilityBase.Current.HandleUnexpectedException(e);
            }
        }

        /// <summary>
        /// Returns the 16x16 icon for the property grid.
        /// </summary>
        public override System.Drawing.Image IconSmall
        {
            get { return Properties.Resources.frm_tln_all; }
        }
    }
}
