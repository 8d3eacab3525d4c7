/*
 * Sets up a property grid for context-settings rows, then supplies its factory and help topic,
 * converts items and checks privilege. A static constructor builds one category collection, shared
 * by all instances, whose single general category holds five fields. The instance constructor
 * passes it to the base class together with an embedded string. Two fields depend on other views:
 * the user name on a user picklist, and the language code on a languages view. The language list
 * is also narrowed and sorted by a callback that reads the grid from its event arguments.
 * Exceptions in the overrides go to the shared handler.
 */
using System;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Presents the details of a current <see cref="FenladexContextSettingsVEntity"/>.
    /// </summary>
    ///
    public class PreferencesPropertyGrid:
      PropertyGridBase
      <
        FenladexContextSettingsVCollection,
        FenladexContextSettingsVEntity,
        FenladexContextSettingsVFactory,
        FenladexContextSettingsVFields,
        FenladexContextSettingsVRelations
      >
    {
        /// <summary>
        /// Filled once by the static constructor and reused by every grid instance through the base
        /// constructor.
        /// </summary>
        private static PropertyCategoryDefinitionCollection
          cellDefinitions;

        static PreferencesPropertyGrid()
        {
            cellDefinitions =
               new PropertyCategoryDefinitionCollection();

            // Same general category as other grids: the same embedded caption and the same
            // translation key.
            PropertyCategoryDefinition
              categoryGeneral =
                cellDefinitions.Add
                (Lookups.EmbeddedStringReader.ReadString(32899),
                 DataContext.Current.TranslationKeys.fenladex_general);

            // Each field first sets a nullable flag to null, then lets the shared resetter set it
            // by reference, and passes the result as the reset argument.
            bool? usrNameReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref usrNameReset);

            // Besides linking the user-picklist factory with its label and code fields, this field
            // is the only one here that also fills the sixth slot, with an embedded string.
            categoryGeneral.Add
            (FenladexContextSettingsVFields.Current.usr_name,
             null,
             (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33796),
             null,
             null,
             Lookups.EmbeddedStringReader.ReadString(2478),
             null,
             null,
             DataContext.Current.FenladexUsrPicklistRFactory,
             FenladexUsrPicklistRFields.Current.usr_label,
             FenladexUsrPicklistRFields.Current.usr_code,
             null,
             usrNameReset,
             Lookups.EmbeddedDataReader.ReadInt32(33800) != 0,
             Lookups.GenericUIOptionsHolder.Value);

            bool? lgeCodeReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref lgeCodeReset);

            // The language code draws its choices from the languages view. The filter callback in
            // the slot before the reset argument is static, so it receives only the sender and
            // event arguments and no instance state.
            categoryGeneral.Add
            (FenladexContextSettingsVFields.Current.lge_code,
             null,
             (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33804),
             null,
             null,
             null,
             null,
             null,
             DataContext.Current.FenladexApnLanguagesVFactory,
             FenladexApnLanguagesVFields.Current.lge_label,
             FenladexApnLanguagesVFields.Current.lge_code,
             new GetPropertyGridFilterObjectEventHandler(lge_code_GetFilterObject),
             lgeCodeReset,
             Lookups.EmbeddedDataReader.ReadInt32(33808) != 0,
             Lookups.GenericUIOptionsHolder.Value);

            bool? csgDateReportingReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref csgDateReportingReset);

            // The three date fields are plain: the field, options, reset flag, a boolean from
            // embedded data and the UI options, with null elsewhere.
            categoryGeneral.Add
            (FenladexContextSettingsVFields.Current.csg_date_reporting,
             null,
             (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33812),
             null,
             null,
             null,
             null,
             null,
             null,
             null,
             null,
             null,
             csgDateReportingReset,
             Lookups.EmbeddedDataReader.ReadInt32(33816) != 0,
             Lookups.GenericUIOptionsHolder.Value);

            bool? csgDateFirstLogonReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref csgDateFirstLogonReset);

            categoryGeneral.Add
            (FenladexContextSettingsVFields.Current.csg_date_first_logon,
             null,
             (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33820),
             null,
             null,
             null,
             null,
             null,
             null,
             null,
             null,
             null,
             csgDateFirstLogonReset,
             Lookups.EmbeddedDataReader.ReadInt32(33824) != 0,
             Lookups.GenericUIOptionsHolder.Value);

            bool? csgDateLastLogonReset = null;
            Lookups.BoolNullableResetter.ResetValue(ref csgDateLastLogonReset);

            categoryGeneral.Add
            (FenladexContextSettingsVFields.Current.csg_date_last_logon,
             null,
             (PropertyFieldOptions)Lookups.EmbeddedDataReader.ReadInt32(33828),
             null,
             null,
             null,
             null,
             null,
             null,
             null,
             null,
             null,
             csgDateLastLogonReset,
             Lookups.EmbeddedDataReader.ReadInt32(33832) != 0,
             Lookups.GenericUIOptionsHolder.Value);
        }

        /// <summary>
        /// Initializes <see cref="PreferencesPropertyGrid"/>.
        /// </summary>
        public PreferencesPropertyGrid()
          : base(cellDefinitions,
                 Lookups.EmbeddedStringReader.ReadString(42510))
        {
        }

        /// <summary>
        /// Returns a factory for the rows in this view.
        /// </summary>
        public override FenladexContextSettingsVFactory Factory
        {
            // The context is queried on each get, so the factory always belongs to the current
            // data context.
            get { return DataContext.Current.FenladexContextSettingsVFactory; }
        }

        /// <summary>
        /// Help topic of this property grid.
        /// </summary>
        public override string HelpTopic
        {
            get { return Lookups.EmbeddedStringReader.ReadString(42449); }
        }

        /// <summary>
        /// Direct link of XamDataGrid-like item to an Entity object.
        /// </summary>
        /// 
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            // A null item or a failed base conversion both end in a null result. The failure is
            // first reported to the handler.
            try
            {
                if (dataItem == null)
                {
                    return null;
                }
                else
                {
                    return base.ConvertDataItemToEntity(dataItem);
                }
            }
            catch (Exception ex)
            {
                bool handled =
                  UtilityBase.Current.HandleUnexpectedException(ex);
            }
            return null;
        }

        /// <summary>
        /// Checks whether the user is privileged for this grid.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                bool hasAccess =
                  false;

                // The embedded string passed here is read from the same offset as the one given to
                // the base constructor, so both calls use the same key.
                bool userPrivileged =
                  UtilityBase.Current.IsUserPrivileged
                    (Lookups.EmbeddedStringReader.ReadString(42510),
                      out hasAccess);

                if (userPrivileged)
                {
                }
            }
            catch (Exception ex)
            {
                bool handled =
                  UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Builds the criteria for the language choices each time it is called. The sort is always
        /// present, but the usability condition appears only when the grid has a current item.
        /// </summary>
        private static FilterObject lge_code_GetFilterObject(
          object sender,
          GetPropertyGridFilterObjectEventArgs e)
        {
            FilterObject result =
              new FilterObject();

            // With no current item the condition is skipped, and the result carries only the sort
            // on the language code.
            if (e.PropertyGridBase.Item != null)
            {    
                // The condition compares the usable-in-UI flag against a boolean, which is true
                // when the embedded integer is non-zero. The compare operator, the logical
                // operator and the equation operation are embedded integers cast to their enum
                // types.
                result.Add(FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag,
                           (CompareOperator)Lookups.EmbeddedDataReader.ReadInt32(33776),
                           Lookups.EmbeddedDataReader.ReadInt32(33780) != 0,
                           null,
                           (LogicalOperator)Lookups.EmbeddedDataReader.ReadInt32(33784),
                           (EquationOperation)Lookups.EmbeddedDataReader.ReadInt32(33788));
            }

            // The sort direction is an embedded integer cast to SortDirection.
            result.AddSort(FenladexApnLanguagesVFields.Current.lge_code,
                           (SortDirection)Lookups.EmbeddedDataReader.ReadInt32(33792));
            
            return result;
        }
    }
}
