using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms.Mui;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Details: Editor for List of Tables (All Objects).
    /// </summary>
    public class TableEdit : DetailsEditBase<Draritix.Producer.Data.FenladexTablesVCollection, Draritix.Producer.Data.FenladexTablesVEntity, Draritix.Producer.Data.FenladexTablesVFactory, Draritix.Producer.Data.FenladexTablesVFields, Draritix.Producer.Data.FenladexTablesVRelations>
    {
        #region static constructor
        /// <summary>
        /// This is shared by all instances. It is filled only in the static constructor and never
        /// replaced afterwards.
        /// </summary>
        static private DetailsEditCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// The static constructor runs once, before the first TableEdit is created or the static
        /// field is touched. Every editor instance is handed this same collection through the base
        /// constructor, so changing it at runtime affects all open editors.
        /// </summary>
        static TableEdit()
        {
            // A new collection is built once here. The Add calls below must all run before any
            // instance is constructed, which the static constructor guarantees.
            TableEdit.cellDefinitions = new DetailsEditCellDefinitionCollection();

            // All fields go into one column of the default group. They are shown in the order they
            // are added here, so reordering the Add calls reorders the editor.
            DetailsEditColumnDefinition columnDefinition = TableEdit.cellDefinitions.DefaultGroup.Add();
            {
                // The stored value is apn_code, while the list shows apn_label from the
                // application picklist. With no filter and no order-bys, every row the factory
                // returns is offered, in the order it returns them.
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.apn_code, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ new PicklistOptions(/* factory */ DataContext.Current.FenladexApnPicklistRFactory, /* label field */ FenladexApnPicklistRFields.Current.apn_label, /* code field */ FenladexApnPicklistRFields.Current.apn_code, /* filter */ null, /* get filter event */ null, /* filter */ null, /* image */ null, /* order bys */ null));
            }
            {
                // Passing null as the last argument gives this field no picklist. The same holds
                // for every other Add call here except the application and data indicator fields.
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_code, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_name, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_legacy_name, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_default_ref_columns, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_label_singular, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_label_plural, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_label_singular_ref, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_label_plural_ref, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                // The create, interface, history and partition flags are added one after another
                // as a block, so they stay together in the layout.
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_create_flag, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_is_interface_flag, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_create_history_flag, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_show_history_flag, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_partition_flag, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                // This field has no picklist and uses the same default options as the text fields
                // around it.
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_number_rows, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_definition, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_example, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_documentation, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                // The four grant flags for select, insert, update and delete are kept adjacent so
                // they appear as one run in the layout. The attach-documents flag directly follows
                // them.
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_grant_select_flag, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_grant_insert_flag, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_grant_update_flag, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_grant_delete_flag, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_attach_documents_flag, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
            {
                // The data indicator is picked the same way: the list shows label and writes code
                // into tbe_data_ind. No filter or ordering is applied, so all entries the factory
                // yields appear as returned.
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_data_ind, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ new PicklistOptions(/* factory */ DataContext.Current.FenladexLovTbeDataRFactory, /* label field */ FenladexLovTbeDataRFields.Current.label, /* code field */ FenladexLovTbeDataRFields.Current.code, /* filter */ null, /* get filter event */ null, /* filter */ null, /* image */ null, /* order bys */ null));
            }
            {
                // The icon location is entered as plain text with no picklist. This is separate
                // from IconSmall, which always returns a fixed embedded resource.
                columnDefinition.Add(/* code */ FenladexTablesVFields.Current.tbe_icon_url, /* label */ null, /* label prefix */ null, /* summary */ null, /* options */ DetailsEditFieldOptions.None, /* padling left */ null, /* padding right */ null, /* tooltip header */ null, /* tooltip cell */ null, /* get content event */ null, /* get datasource event */ null, /* image enabled */ true, /* label prefix image type */ null, /* ui component options */ null);
            }
        }
        #endregion static constructor

        #region public TableEdit()
        /// <summary>
        /// Initializes a new instance of the <see cref="TableEdit"/> class.
        /// </summary>
        public TableEdit()
            : base(
                TableEdit.cellDefinitions,
                UtilityBase.Current.DetermineWindowTag(/* assembly name caption */ "Producer.Windows.Forms", /* with version */ false, /* form name caption */ "frm_tbe_all", /* windows forms suffix */ true)
            )
        {
        }
        #endregion public TableEdit

        #region public override string HelpTopic
        /// <summary>
        /// Gets the help system topic to display when help is requested for this window.
        /// </summary>
        /// <value>The help topic.</value>
        /// <returns>
        /// A string containing the Help system topic to display for this window.
        /// </returns>
        public override string HelpTopic
        {
            // The value is constant, so every call returns the same topic string for every
            // instance.
            get
            {
                // This is a literal rather than something derived from the type. A rename leaves
                // the help topic pointing at the old name unless it is changed here too.
                return "Draritix.Producer.Windows.Forms.TableEdit";
            }
        } // HelpTopic
        #endregion public override string HelpTopic

        #region protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
        /// <summary>
        /// This override only adds null handling and exception reporting around the base
        /// conversion. It does not change how non-null items are converted.
        /// </summary>
        protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
        {
            // The try block covers both branches, but only the base call can realistically throw.
            try
            {
                // A null item means the grid's add-row was touched, not that an entity exists. The
                // base conversion is therefore never reached with null, and callers must accept a
                // null filter for this case.
                if (dataItem == null)
                {
                    /*
                     * Return an empty filter since an empty row has been df by the add row from the ViewPart 
                     * like UltraGrid which is not necessary a new entity since it could be extended
                     * with an actual fact row.
                     */

                    return null;
                }
                else
                {
                    // Only non-null items reach the base conversion. Its result is passed through
                    // unchanged.
                    return base.ConvertDataItemToEntity(dataItem);
                }
            } catch (System.Exception e)
            {
                // Any failure in the base conversion is reported with a support issue requested.
                // It is then swallowed, so the caller gets the same null result as for an empty
                // row and cannot tell the two apart.
                UtilityBase.Current.HandleUnexpectedException(e, /* generate support issue */ true);
                // Returning null keeps the grid usable after a conversion failure instead of
                // letting the exception reach the form.
                return null;
            }
        } // ConvertDataItemToEntity
        #endregion protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)

        #region protected override void InitializeDocument()
        /// <summary>
        /// The only work done here is the privilege check. Any failure in it is contained so the
        /// document can still be set up.
        /// </summary>
        protected override void InitializeDocument()
        {
            // Exceptions from the utility call are caught here, so they never reach the framework
            // code that calls InitializeDocument.
            try
            {
                bool hasPrivilege = false;
                // The privilege key is a literal equal to the full type name and to HelpTopic.
                // Renaming or moving the class does not update it, so all three must be kept in
                // step by hand.
                bool allowed = UtilityBase.Current.IsUserPrivileged("Draritix.Producer.Windows.Forms.TableEdit", out hasPrivilege);
            } catch (System.Exception e)
            {
                // This handler is called without the support-issue argument, unlike the one in
                // ConvertDataItemToEntity. Any exception in the privilege check is swallowed, and
                // InitializeDocument returns normally.
                UtilityBase.Current.HandleUnexpectedException(e);
            }
        } // InitializeDocument
        #endregion protected override void InitializeDocument()

        #region public override System.Drawing.Image IconSmall
        /// <summary>
        /// Gets the image shown in the window in the left top if the window or document is not maximized.
        /// </summary>
        /// <value>The small icon.</value>
        /// <returns>
        /// A <see cref="T:System.Drawing.Image" /> containing the 16px optimized icon.
        /// </returns>
        /// <value>The small icon.</value>
        /// <returns>
        /// A <see cref="T:System.Drawing.Image" /> containing the 16px optimized icon.
        /// </returns>
        public override System.Drawing.Image IconSmall
        {
            // Each call returns whatever the generated resource accessor yields; nothing is cached
            // in this class.
            get
            {
                // The resource is named after the form name "frm_tbe_all" that is passed into the
                // window tag. A rename of either one must be mirrored in the other and in the
                // resource file.
                return global::Draritix.Producer.Windows.Forms.Properties.Resources.frm_tbe_all;
            }
        } // IconSmall
        #endregion public override System.Drawing.Image IconSmall
    }
}
