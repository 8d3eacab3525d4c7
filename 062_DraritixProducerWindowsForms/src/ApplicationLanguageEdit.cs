/*
 * Defines the editor for one application's supported-language record by describing its fields once
 * and handing that description to the generic details editor base. A static constructor fills one
 * shared cell-definition collection with a default group of four editable fields: the application
 * code and language code as picklists, then the UI-usable flag and the documentation text. Every
 * instance passes that same collection and its title to the base constructor, so a change to the
 * definitions reaches every editor of this type. The language picklist gets its rows through
 * lge_code_GetFilterObject. The overridden hooks send exceptions to the shared
 * unexpected-exception handler instead of letting them propagate.
 */
using System;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows;
using Draritix.Windows.Forms;


namespace Draritix.Producer.Windows.Forms
{
   /// <summary>
   /// Edit a supported language for a single application.
   /// </summary>
   public class ApplicationLanguageEdit : DetailsEditBase<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations>
      {
        /// <summary>
        /// Static and filled once by the static constructor before any instance exists, so every
        /// editor shares one definition object.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Initializes static members of the <see cref="ApplicationLanguageEdit"/> class.
        /// </summary>
        static ApplicationLanguageEdit ()
        {
            cellDefinitions = new DetailsEditCellDefinitionCollection ();

            // All four fields go into the default group's single column definition, in the order
            // they are added here.
            DetailsEditColumnDefinition addGeneralGroup =
               cellDefinitions.DefaultGroup.Add ()
               ;

            // Application code picklist rows come from the application picklist factory, built
            // with its label and code fields, with no filter.
            addGeneralGroup.Add (
               FenladexApnLanguagesVFields.Current.apn_code, (string) null, (string) null, (string) null,
               DetailsEditFieldOptions.AllowEdit,
               1, 1, (string) null, (string) null, (GetContentEventHandler) null, (GetDataSourceEventHandler) null, true, null
               , new PicklistOptions (
                 DataContext.Current.FenladexApnPicklistRFactory
                  , FenladexApnPicklistRFields.Current.apn_label,
                  FenladexApnPicklistRFields.Current.apn_code)
               );
            // The language code picklist reads from the same language view this editor edits, and
            // lge_code_GetFilterObject supplies the row filter and sort.
            addGeneralGroup.Add (
               FenladexApnLanguagesVFields.Current.lge_code, (string) null, (string) null, (string) null,
               DetailsEditFieldOptions.AllowEdit,
               1, 1, (string) null, (string) null, (GetContentEventHandler) null, (GetDataSourceEventHandler) null, true, null
               , new PicklistOptions (
                 DataContext.Current.FenladexApnLanguagesVFactory
                  , FenladexApnLanguagesVFields.Current.lge_label,
                  FenladexApnLanguagesVFields.Current.lge_code,
                  null, lge_code_GetFilterObject
                 )
               )
               ;


            addGeneralGroup.Add (
               FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag, (string) null, (string) null, (string) null,
               DetailsEditFieldOptions.AllowEdit,
               1, 1, (string) null, (string) null, (GetContentEventHandler) null, (GetDataSourceEventHandler) null, true, null
               );

            addGeneralGroup.Add (
               FenladexApnLanguagesVFields.Current.ale_documentation, (string) null, (string) null, (string) null,
               DetailsEditFieldOptions.AllowEdit,
               1, 1, (string) null, (string) null, (GetContentEventHandler) null, (GetDataSourceEventHandler) null, true, null
               );
         }

#region Constructors and Destructors


         /// <summary>
         /// Initializes a new instance of the <see cref="ApplicationLanguageEdit"/> class.
         /// </summary>
         public ApplicationLanguageEdit ()
            : base (cellDefinitions, "Edit Administration Language")
         {
         }

            #endregion


            #region Public Properties

            #region HelpTopic

            public override string HelpTopic
               {
               get
                  {
                    return "Hosting.Nav.UserContacts";}
                  }

            #endregion


            #endregion


            #region Private Methods and Operators
         #region ConvertDataItemToEntity

         /// <summary>
         /// A null data item returns null before the base conversion runs. Any exception during
         /// conversion goes to the handler and also yields null, so callers must accept a null
         /// entity.
         /// </summary>
         protected override FilterObject ConvertDataItemToEntity(object dataItem)
            {
            try
               {
               if (dataItem == null)
                  {
                  return null;
                  }

               return base.ConvertDataItemToEntity (dataItem);
               }
            catch (Exception ex)
               {
               bool boResult = UtilityBase.Current.HandleUnexpectedException (ex, true, null, true, "Unable to write expected data item to control");
               }
            return null;
            }

         #endregion


         #region InitializeDocument

         protected override void InitializeDocument ()
            {
            try
               {
               bool privileged = false;

               // The privilege check uses the same name given as the title in the constructor.
               bool valid = UtilityBase.Current.IsUserPrivileged ("Edit Administration Language", out privileged);
               }
            catch (Exception ex)
               {
               bool boResult = UtilityBase.Current.HandleUnexpectedException (ex, true, null, true, "Unable to write expected data item to control");
               }
            }


         #endregion
         #endregion

        /// <summary>
        /// Keeps only language rows whose ale_usable_in_ui_flag equals true and sorts them by
        /// lge_code ascending. For example, with codes "fr", "de" and "en" where only "de" and "en"
        /// are usable, the picklist shows "de" then "en".
        /// </summary>
        private static Draritix.Data.FilterObject lge_code_GetFilterObject(object sender, GetFilterObjectEventArgs e)
        {
            Draritix.Data.FilterObject result = new Draritix.Data.FilterObject();

            Draritix.Data.Filter filter = result.Add(Draritix.Producer.Data.FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag, Draritix.Data.CompareOperator.Equals, (object) true, (object) null, default(Draritix.Data.LogicalOperator), default(Draritix.Data.EquationOperation));
            result.AddSort(Draritix.Producer.Data.FenladexApnLanguagesVFields.Current.lge_code, Draritix.Data.SortDirection.Ascending);
            return result;
        }

        #region Class Properties

        #region IconSmall

        /// <summary>
        /// Gets IconSmall.
        /// </summary>
        public override Image IconSmall
        {
            get
            {
                // No small icon is supplied for this editor.
                return null;
            }
        }

        #endregion

        #endregion
    }
}
