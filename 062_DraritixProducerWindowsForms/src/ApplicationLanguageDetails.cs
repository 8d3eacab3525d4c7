namespace Draritix.Producer.Windows.Forms
{
    using Producer.Data;
    using System;
    using Data;

    /// <summary>
    /// Details of entity FenladexApnLanguagesVEntity
    /// </summary>
    public class ApplicationLanguageDetails : DetailsBase<
        FenladexApnLanguagesVCollection, 
        FenladexApnLanguagesVEntity, 
        FenladexApnLanguagesVFactory, 
        FenladexApnLanguagesVFields,
        FenladexApnLanguagesVRelations>
    {
        /// <summary>
        /// Built once in the static constructor and shared by every instance of this details view.
        /// </summary>
        private static DetailsCellDefinitionCollection cellDefinitions;

        static ApplicationLanguageDetails()
        {
            // Create cell definitions
            cellDefinitions = new DetailsCellDefinitionCollection();

            // Fields appear in the default group's column in the order they are added here.
            DetailsColumnDefinition cd = cellDefinitions.DefaultGroup.Add();
            cd.Add(FenladexApnLanguagesVFields.Current.apn_code);

            // lge_code is the only field added with the TitleField option.
            DetailsFieldDefinition unresolvedTemplate = cd.Add(
                FenladexApnLanguagesVFields.Current.lge_code,
                  null,
                  null,
                  DetailsFieldOptions.TitleField);

            cd.Add(FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag);
            cd.Add(FenladexApnLanguagesVFields.Current.ale_documentation);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ApplicationLanguageDetails() : base(cellDefinitions, "Draritix.Producer.Windows.Forms.ApplicationLanguageDetails")
        {
        }

        /// <summary>
        /// Possible help topic for this user control
        /// </summary>
        public override string HelpTopic
        {
            get { return "frm_details_applicationlanguage"; }
        }

        /// <summary>
        /// Create the edit version of your user interface
        /// </summary>
        /// <returns></returns>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            return new ApplicationLanguageEditForm();
        }

        /// <summary>
        /// Create the summary version (read only or not editable) of your user interface
        /// </summary>
        /// <returns></returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new ApplicationLanguageSummaryForm();
        }

        /// <summary>
        /// Further initialization once the entity has been initialized; checks the privileges of the user.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                // The privilege key is the full type name. It is the same string passed to the
                // base constructor and to the exception handler, so these must stay in step.
                bool aP_ALE_VERWIJDEREN = false;
                UtilityBase.Current.IsUserPrivileged(
                    "Draritix.Producer.Windows.Forms.ApplicationLanguageDetails", 
                    out aP_ALE_VERWIJDEREN);
            }
            catch (Exception ex)
            {
                // Any failure of the privilege check is handled here instead of propagating, so
                // document initialization still completes.
                UtilityBase.Current.HandleUnexpectedException(
                    ex,
                    false,
                    null,
                    true,
                    "Draritix.Producer.Windows.Forms.ApplicationLanguageDetails");
            }
        }
    }
}
