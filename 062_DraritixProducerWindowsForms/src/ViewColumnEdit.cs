/*
 * Builds the editing form for view column records by giving a generic details-edit base class a
 * field layout, a data key, a help topic and an icon. A static constructor fills one shared cell
 * definition collection once, and every instance constructor passes that same collection to the
 * base. The string "view_columns" links the base constructor, the privilege check and the help
 * topic. The two overridden methods send any exception to the shared utility handler and do not
 * let it propagate, so callers get a default value or nothing instead of an exception. Compiler
 * warning 1591, about missing XML comments on public members, is switched off for the whole file
 * and restored at its end.
 */
#pragma warning disable 1591

namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    
    using Draritix.Producer.Windows.Forms;
    using Draritix.Windows.Forms;
    using Draritix.Data;
    using Draritix.Producer.Data;

    public  class ViewColumnEdit : DetailsEditBase <  Draritix.Producer.Data.FenladexViewColumnsVCollection,
                                                        Draritix.Producer.Data.FenladexViewColumnsVEntity,
                                                        Draritix.Producer.Data.FenladexViewColumnsVFactory, 
                                                        Draritix.Producer.Data.FenladexViewColumnsVFields,
                                                        Draritix.Producer.Data.FenladexViewColumnsVRelations >
    {
        /// <summary>
        /// Static, so all form instances read one layout, and it is built only once rather than
        /// each time a form opens.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions = new DetailsEditCellDefinitionCollection();
        
        /// <summary>
        /// The runtime runs this before the first instance is created, so the collection is full
        /// before the instance constructor passes it to the base.
        /// </summary>
        static ViewColumnEdit()
        {
            DetailsEditColumnDefinition columnGroup;

            // Every field is added to this single column group under the collection's default
            // group.
            columnGroup = cellDefinitions.DefaultGroup.Add();

            // Each Add registers one field with a numeric control style cast to
            // DetailsEditFieldOptions. Fields of one kind share a value: 4 for the name, label and
            // prefix fields, 3 for type, length, precision, scale, order, display length and flag
            // fields, and 5 for definition, example, conversion, select clause and documentation.
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_name,  preferredControlStyle: (DetailsEditFieldOptions)( 4), defaultEmbeddingOnRequest: true);
            // This field gets picklist options built from the data type list factory on the
            // current data context, using that list's label and code fields.
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_type,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true    , uiComponentOptions:new PicklistOptions(DataContext.Current.FenladexLovDataTypeRFactory,  FenladexLovDataTypeRFields.Current.label,  FenladexLovDataTypeRFields.Current.code));
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_length,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            // The length type uses the same data type list and the same label and code fields as
            // the data type field.
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_length_type,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true    , uiComponentOptions:new PicklistOptions(DataContext.Current.FenladexLovDataTypeRFactory,  FenladexLovDataTypeRFields.Current.label,  FenladexLovDataTypeRFields.Current.code));
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_precision,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_scale,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_singular,  preferredControlStyle: (DetailsEditFieldOptions)( 4), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_singular_prefix,  preferredControlStyle: (DetailsEditFieldOptions)( 4), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_plural,  preferredControlStyle: (DetailsEditFieldOptions)( 4), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_plural_prefix,  preferredControlStyle: (DetailsEditFieldOptions)( 4), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_heading,  preferredControlStyle: (DetailsEditFieldOptions)( 4), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_order,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_length_avg,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_length_sd,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_definition,  preferredControlStyle: (DetailsEditFieldOptions)( 5), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_example,  preferredControlStyle: (DetailsEditFieldOptions)( 5), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_conversion,  preferredControlStyle: (DetailsEditFieldOptions)( 5), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_create_flag,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_nullable_flag,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_filter_flag,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_results_flag,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_lov_flag,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_record_flag,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_confidential_flag,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_derived_flag,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_user_changeable_flag,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_influences_insert_flag,  preferredControlStyle: (DetailsEditFieldOptions)( 3), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_select_clause,  preferredControlStyle: (DetailsEditFieldOptions)( 5), defaultEmbeddingOnRequest: true);
            columnGroup.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_documentation,  preferredControlStyle: (DetailsEditFieldOptions)( 5), defaultEmbeddingOnRequest: true);
        }
        
        /// <summary>
        /// Passes the static layout and the "view_columns" key to the base constructor; instances
        /// add no layout of their own.
        /// </summary>
        public ViewColumnEdit ()
            : base(cellDefinitions, "view_columns")
        {
        }

        /// <summary>
        /// The topic string is the key text with "Edit " in front.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "Edit view_columns";
            }
        }
        
        /// <summary>
        /// A null item returns the default value at once and skips the base conversion. Any other
        /// item goes through the base conversion.
        /// </summary>
        protected override FilterObject ConvertDataItemToEntity ( object dataItem)
        {
            try
            {
                if (dataItem == null)
                {
                    // It was already null; no error reporting and processing possible or useful.
                    //
                return default(FilterObject);                }
                else
                {
                    return base.ConvertDataItemToEntity ( dataItem );
                }
            }
            catch (Exception exception)
            {
                // The handler is called with false and null arguments. After it returns, control
                // falls through to the final return, so a failed conversion gives the default
                // value rather than an exception.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException ( exception, false, null, false, null );
            }
            
            return default(FilterObject);        }

        /// <summary>
        /// Asks the shared utility whether the current user is privileged for "view_columns" while
        /// the document is set up.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                // Starts as false, so the local value stays false if the call throws before
                // setting it.
                bool currentUserIsPrivileged = false;
                
                UtilityBase.Current.IsUserPrivileged (
                     "view_columns"
                ,  out currentUserIsPrivileged );
            }
            catch (Exception exception)
            {
                // A failure in the privilege check goes to the same handler and is not rethrown,
                // so document setup carries on.
                bool throwForDebugging = UtilityBase.Current.HandleUnexpectedException ( exception, false, null, false, null );
            }
        }
        
        public override Image IconSmall
        {
            get
            {
                // Returns the view_column_16 image from the project's resources.
                return  Draritix.Producer.Windows.Forms.Properties.Resources.view_column_16;
            }
        }
    }
}

#pragma warning restore 1591
