/*
 * Defines the details editor for view element records, built on the generic DetailsEditBase with
 * the view-element collection, entity, factory, fields and relations types. The static constructor
 * builds one cell definition collection, shared by every instance, with a single column of eleven
 * editable fields. Two of those fields, apn_tbe_code and tbe_code, get picklists fed by their own
 * factories. Each instance passes that collection and the ProducerRuntime privilege identifier to
 * the base constructor. The overrides add a help topic, a title icon, a null-tolerant entity
 * conversion and a document initialization that checks the user's privilege first, and both of
 * those methods route exceptions to the shared unexpected-exception handler.
 */
namespace Draritix.Producer.Windows.Forms
{
    using Draritix.Producer.Data;
    using Draritix.Data;
    using System.Drawing;
    using System;
    using Draritix.Data.Query;
    using Draritix.Data.Providers;
    using Draritix.Windows.Forms;

    /// <summary>
    /// Editor of view elements.
    /// </summary>
    [CLSCompliant(false)]
    public class ViewElementEdit: DetailsEditBase<FenladexViewElementsVCollection, FenladexViewElementsVEntity, FenladexViewElementsVFactory, FenladexViewElementsVFields, FenladexViewElementsVRelations>
    {
        /// <summary>
        /// Cell definitions to use.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Initialization for the static part.
        /// </summary>
        static ViewElementEdit()
        {
            // The static constructor runs once, before the first use of the type, so every
            // ViewElementEdit instance reads this same collection and any change to it would show
            // in all open editors.
            cellDefinitions = new DetailsEditCellDefinitionCollection();

            // Only one column is added, to the default group, and each Add call below appends to
            // it, so the order of the calls sets the order of the fields in the column.
            DetailsEditColumnDefinition virtualColumn0 = cellDefinitions.DefaultGroup.Add();

            // Each field is added with the same fourteen positional arguments: the field from
            // FenladexViewElementsVFields, the editable option, true in the twelfth position and
            // null elsewhere, except for the picklist fields that fill the last slot.
            DetailsEditFieldDefinition vet_seqDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.vet_seq,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  null);

            // This field takes a picklist as its last argument, built from the Apn picklist
            // factory in the current DataContext, with apn_label passed before apn_code and the
            // remaining picklist arguments left null.
            DetailsEditFieldDefinition apn_tbe_codeDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.apn_tbe_code,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  new PicklistOptions(
                    DataContext.Current.FenladexApnPicklistRFactory,
                    FenladexApnPicklistRFields.Current.apn_label,
                    FenladexApnPicklistRFields.Current.apn_code,
                    null,
                    null,
                    null,
                    null,
                    null));

            // Same picklist pattern as apn_tbe_code, but fed by the Tbe picklist factory with
            // tbe_label and tbe_code, so the two code fields draw their choices from separate
            // sources.
            DetailsEditFieldDefinition tbe_codeDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.tbe_code,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  new PicklistOptions(
                    DataContext.Current.FenladexTbePicklistRFactory,
                    FenladexTbePicklistRFields.Current.tbe_label,
                    FenladexTbePicklistRFields.Current.tbe_code,
                    null,
                    null,
                    null,
                    null,
                    null));

            // From here on, every field is a plain editable entry with no picklist, differing from
            // the first one only in the field it binds.
            DetailsEditFieldDefinition vet_aliasDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.vet_alias,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  null);

            DetailsEditFieldDefinition vet_column_nameDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.vet_column_name,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  null);

            DetailsEditFieldDefinition vet_tbe_joined_codeDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.vet_tbe_joined_code,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  null);

            DetailsEditFieldDefinition vet_joined_column_nameDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.vet_joined_column_name,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  null);

            DetailsEditFieldDefinition vet_additional_where_clauseDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.vet_additional_where_clause,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  null);

            DetailsEditFieldDefinition vet_ref_columnsDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.vet_ref_columns,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  null);

            // Although named as a flag, this field is added with the same arguments as the text
            // fields, so no special options are set for it here.
            DetailsEditFieldDefinition vet_left_outer_join_flagDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.vet_left_outer_join_flag,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  null);

            DetailsEditFieldDefinition vet_documentationDefinition =
                virtualColumn0.Add(
                  FenladexViewElementsVFields.Current.vet_documentation,
                  null,
                  null,
                  null,
                  DetailsEditFieldOptions.OptionsEditable,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  true,
                  null,
                  null);
        }

        /// <summary>
        /// Construction of the details edit.
        /// </summary>
        public ViewElementEdit():
          base(cellDefinitions,
               ProductPrivilege.IdentifierProducerRuntime)
        {            
        }

        /// <summary>
        /// Help topic for the F1 key.
        /// </summary>
        public override string HelpTopic
        {
            // A fixed topic name is returned on every access, so every view element editor opens
            // the same help entry.
            get { return "Views"; }
        }

        /// <summary>
        /// Convert a data item into an entity.
        /// </summary>
        /// <param name="dataItem">The data item to convert.</param>
        /// <returns>The entity.</returns>
        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            // The try block covers both the null check and the base conversion, so any exception
            // thrown by the base goes to the handler instead of the caller.
            try
            {
                // A null data item returns null right away and never reaches the base conversion.
                if (dataItem == null)
                {
                    return null;
                }

                return (base.ConvertDataItemToEntity(dataItem));
            }
            catch (Exception exception)
            {
                // The exception is passed to the unexpected-exception handler with false and null
                // arguments and is then not thrown again, so control falls through to the final
                // return.
                bool rethrow =
                    UtilityBase.Current.HandleUnexpectedException(
                        exception,
                        false,
                        null,
                        false,
                        null);
            }

            // This line runs only after a caught exception, so callers get null for a failed
            // conversion just as they do for a null data item.
            return(null);
        }

        /// <summary>
        /// Initialize the document.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                // The privilege flag starts as false so it holds a defined value before
                // IsUserPrivileged fills it through its out parameter.
                bool priviliged = false;

                // Both the result of the privilege query and the out flag stay local, so base
                // initialization below runs the same way whatever the query returns.
                bool knowPriviliged =
                  UtilityBase.Current.IsUserPrivileged(ProductPrivilege.IdentifierProducerRuntime, out priviliged);

                // Base initialization runs after the privilege query, inside the same try block,
                // so an exception from either step is handled in the same way.
                base.InitializeDocument();
            }
            catch (Exception exception)
            {
                // As in ConvertDataItemToEntity, the exception is handed to the handler and not
                // thrown again, so a failure during initialization does not reach the caller.
                bool rethrow =
                    UtilityBase.Current.HandleUnexpectedException(
                        exception,
                        false,
                        null,
                        false,
                        null);
            }
        }

        /// <summary>
        /// De icoontje voor gebruik in de titel van deze window.
        /// </summary>
        /// <value>Het icoontje.</value>
        public override Image IconSmall
        {
            // The getter has no cache or condition and returns the resource property each time it
            // is called.
            get
            {
                // The image comes from the project's Properties.Resources under the name
                // view_element_16, so renaming or removing that resource breaks this getter.
                return Draritix.Producer.Windows.Forms.Properties.Resources.view_element_16;
            }
        }       
    }
}
