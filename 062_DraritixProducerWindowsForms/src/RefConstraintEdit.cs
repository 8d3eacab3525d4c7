/*
 * Builds a details editor for reference-constraint rows on top of DetailsEditBase, typed by the
 * FenladexRefConstraintsV collection, entity, factory, fields and relations classes. A static
 * constructor fills one shared cell-definition collection with a single column of fields, some of
 * them backed by picklists. Every instance passes that collection and the ROOT tag to the base
 * constructor. Overrides supply a fixed help topic and icon, map a null data item to a null
 * entity, and query the user's privilege on ROOT when the document initializes, reporting
 * exceptions through UtilityBase.Current.HandleUnexpectedException instead of letting them
 * propagate.
 */
using System;

using Draritix.Producer.Data;
using Draritix.Producer.Misc;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
    {
    public class RefConstraintEdit: DetailsEditBase < FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations >
        {
        /// <summary>
        /// Runs once, before the first instance is created, so cellDefinitions is already filled
        /// when the instance constructor hands it to the base class; every instance therefore
        /// shares the same field definitions, and changes here affect all of them.
        /// </summary>
        static RefConstraintEdit ()
            {
            cellDefinitions = new DetailsEditCellDefinitionCollection ();

            // Every field below is added to this one column, created in the collection's default
            // group.
            DetailsEditColumnDefinition column = cellDefinitions.DefaultGroup.Add ();
            // Each Add call passes the field, then a DetailsEditFieldOptions value cast from an
            // integer read through Lookups.EmbeddedDataReader.ReadInt32, then nulls, then a
            // boolean that is true when a second read value is nonzero. Each field takes its own
            // pair of read arguments, stepping by 4 from 28004/28008 here up to 28108/28112 for
            // the documentation field, so a new field needs its own pair.
            DetailsEditFieldDefinition fieldRctName = column.Add
                (
                FenladexRefConstraintsVFields.Current.rct_name, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28004)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28008) != 0, null
                );
            DetailsEditFieldDefinition fieldRctRoleCode = column.Add
                (
                FenladexRefConstraintsVFields.Current.rct_role_code, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28012)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28016) != 0, null
                );
            DetailsEditFieldDefinition fieldRctSortingOrder = column.Add
                (
                FenladexRefConstraintsVFields.Current.rct_sorting_order, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28020)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28024) != 0, null
                );
            // Picklist-backed field: PicklistOptions receives the picklist factory from
            // DataContext.Current, the picklist field used as label and the picklist field holding
            // the code; apn_to_code further down uses the same picklist source.
            DetailsEditFieldDefinition fieldApnFromCode = column.Add
                (
                FenladexRefConstraintsVFields.Current.apn_from_code, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28028)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28032) != 0, null
                , new PicklistOptions
                    (
                    DataContext.Current.FenladexApnPicklistRFactory,
                    FenladexApnPicklistRFields.Current.apn_label,
                    FenladexApnPicklistRFields.Current.apn_code
                    )
                );
            // Same shape as the apn field, but drawing from the tbe picklist factory and its
            // tbe_label and tbe_code fields; tbe_to_code reuses this source.
            DetailsEditFieldDefinition fieldTbeFromCode = column.Add
                (
                FenladexRefConstraintsVFields.Current.tbe_from_code, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28036)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28040) != 0, null
                , new PicklistOptions
                    (
                    DataContext.Current.FenladexTbePicklistRFactory,
                    FenladexTbePicklistRFields.Current.tbe_label,
                    FenladexTbePicklistRFields.Current.tbe_code
                    )
                );
            // The tcn picklist takes its code from the field named code, not a tcn_-prefixed one
            // as in the apn and tbe picklists.
            DetailsEditFieldDefinition fieldTcnFromName = column.Add
                (
                FenladexRefConstraintsVFields.Current.tcn_from_name, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28044)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28048) != 0, null
                , new PicklistOptions
                    (
                    DataContext.Current.FenladexTcnPicklistRFactory,
                    FenladexTcnPicklistRFields.Current.tcn_label,
                    FenladexTcnPicklistRFields.Current.code
                    )
                );
            // Plain field without PicklistOptions: the argument list ends after the boolean and
            // the trailing null.
            DetailsEditFieldDefinition fieldRctRoleLabelFrom = column.Add
                (
                FenladexRefConstraintsVFields.Current.rct_role_label_from, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28052)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28056) != 0, null
                );
            // Mirrors the from-side apn field with the next pair of read arguments, so the from
            // and to columns offer the same choices.
            DetailsEditFieldDefinition fieldApnToCode = column.Add
                (
                FenladexRefConstraintsVFields.Current.apn_to_code, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28060)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28064) != 0, null
                , new PicklistOptions
                    (
                    DataContext.Current.FenladexApnPicklistRFactory,
                    FenladexApnPicklistRFields.Current.apn_label,
                    FenladexApnPicklistRFields.Current.apn_code
                    )
                );
            // Mirrors fieldTbeFromCode for the to side, with the same tbe picklist source.
            DetailsEditFieldDefinition fieldTbeToCode = column.Add
                (
                FenladexRefConstraintsVFields.Current.tbe_to_code, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28068)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28072) != 0, null
                , new PicklistOptions
                    (
                    DataContext.Current.FenladexTbePicklistRFactory,
                    FenladexTbePicklistRFields.Current.tbe_label,
                    FenladexTbePicklistRFields.Current.tbe_code
                    )
                );
            // Mirrors fieldTcnFromName for the to side, again using the code field of the tcn
            // picklist.
            DetailsEditFieldDefinition fieldTcnToName = column.Add
                (
                FenladexRefConstraintsVFields.Current.tcn_to_name, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28076)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28080) != 0, null
                , new PicklistOptions
                    (
                    DataContext.Current.FenladexTcnPicklistRFactory,
                    FenladexTcnPicklistRFields.Current.tcn_label,
                    FenladexTcnPicklistRFields.Current.code
                    )
                );
            DetailsEditFieldDefinition fieldRctRoleLabelTo = column.Add
                (
                FenladexRefConstraintsVFields.Current.rct_role_label_to, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28084)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28088) != 0, null
                );
            // Added with the same plain shape as the role label fields, with no picklist.
            DetailsEditFieldDefinition fieldRctCreateFlag = column.Add
                (
                FenladexRefConstraintsVFields.Current.rct_create_flag, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28092)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28096) != 0, null
                );
            DetailsEditFieldDefinition fieldRctDisplayFlag = column.Add
                (
                FenladexRefConstraintsVFields.Current.rct_display_flag, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28100)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28104) != 0, null
                );
            // Last Add call, so this field ends the column.
            DetailsEditFieldDefinition fieldRctDocumentation = column.Add
                (
                FenladexRefConstraintsVFields.Current.rct_documentation, null, null, null, (DetailsEditFieldOptions) Lookups.EmbeddedDataReader.ReadInt32 (28108)
                , null, null, null, null, null, null, Lookups.EmbeddedDataReader.ReadInt32 (28112) != 0, null
                );
            }

        /// <summary>
        /// Shared by all instances and assigned only in the static constructor.
        /// </summary>
        static DetailsEditCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Passes the shared definitions and the ROOT tag to the base class; no per-instance state
        /// is set up here.
        /// </summary>
        public RefConstraintEdit()
            : base (cellDefinitions, Tag.ROOT)
            {
            // Do nothing.
            }

        /// <summary>
        /// Returns the same constant topic string for every instance.
        /// </summary>
        public override string HelpTopic
            {
            get
                {
                return "service/wcag_definition_of_relationships";
                }
            }

        /// <summary>
        /// A null item returns null without calling the base conversion; otherwise the base does
        /// the work. If the base throws, the exception is reported with the fourth argument true
        /// and execution falls through to the final return, so callers get null both for a null
        /// item and for a failed conversion.
        /// </summary>
        protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
            {
            try
                {
                if (dataItem == null)
                    return null;
                else
                    return base.ConvertDataItemToEntity (dataItem);
                }
            catch (Exception e)
                {
                UtilityBase.Current.HandleUnexpectedException (e, false, null, true, Resources.msgAdministratorAssistance);
                }
            return null;
            }

        protected override void InitializeDocument()
            {
            try
                {
                Boolean hasFullAccess = false;
                // IsUserPrivileged is asked about the ROOT tag and sets hasFullAccess through its
                // out parameter.
                if (UtilityBase.Current.IsUserPrivileged (Tag.ROOT, out hasFullAccess))
                    {
                    if (hasFullAccess)
                        {
                        }
                    }
                }
            catch (Exception e)
                {
                // Reported with the fourth argument false, unlike ConvertDataItemToEntity, which
                // passes true; the exception is not rethrown, so initialization ends normally.
                UtilityBase.Current.HandleUnexpectedException (e, false, null, false, Resources.msgAdministratorAssistance);
                }
            }

        /// <summary>
        /// Returns the frm_rct_all image from the project resources.
        /// </summary>
        public override System.Drawing.Image IconSmall
            {
            get
                {
                return global::Draritix.Producer.Windows.Forms.Properties.Resources.frm_rct_all;
                }
            }

        /// <summary>
        /// The tags of this editor: ROOT, the function of the relations (reference constraints) whose privilege it checks.
        /// </summary>
        private static class Tag
        {
            /// <summary>
            /// The same string is passed to the base constructor and to IsUserPrivileged, so
            /// changing it changes both the editor's identity and the privilege check.
            /// </summary>
            internal const string ROOT = "fenladex_ref_constraints_v";
        }
    }
    }
