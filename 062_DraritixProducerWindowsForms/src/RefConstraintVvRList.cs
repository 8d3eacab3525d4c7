/*
 * Defines a grid list of reference-constraint rows with fourteen columns, which opens
 * RefConstraintVvRSummaryForm or RefConstraintVvREditForm through the ListBase factory overrides
 * and can be bound to an application. SetDataSource hands the application, an optional relation
 * and an optional data item straight to SetDataSourceObject. Convert, the member required by
 * IDataSourceEntityToCollection, turns an application into a QueryObject with a single equality
 * filter on the constraint's from-application id, or into null when there is no application.
 */
using System;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The six ListBase type arguments fix the collection, entity, factory, fields, relations and
    /// entity-information types the base works with, and the second interface names application
    /// entities as the source type that Convert accepts.
    /// </summary>
    public class RefConstraintVvRList : ListBase<FenladexRefConstraintsVvRCollection, FenladexRefConstraintsVvREntity, FenladexRefConstraintsVvRFactory, FenladexRefConstraintsVvRFields, FenladexRefConstraintsVvRRelations, FenladexRefConstraintsVvREntityInformation>, IDataSourceEntityToCollection<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations>
    {
        
        /// <summary>
        /// Builds a new column set on every call, and the collection gets the columns in the order
        /// of the Add calls. The 'from' side fields (apn_code, tbe_code, tcn_name) come before the
        /// matching 'other' side fields.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            var result = new DisplayColumnDefinitionCollection();

            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.rct_name,
              isSortable : true
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.rct_role_code,
              isSortable : true
            );
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.rct_sorting_order,
              isSortable : true
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.apn_code,
              isSortable : true
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.tbe_code,
              isSortable : true
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.tcn_name,
              isSortable : true
            );
            
            // The two role labels, both flags and the documentation are added without isSortable,
            // unlike the other nine columns.
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.rct_role_label_from
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.apn_other_code,
              isSortable : true
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.tbe_other_code,
              isSortable : true
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.tcn_other_name,
              isSortable : true
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.rct_role_label_to
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.rct_create_flag
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.rct_display_flag
            );
            
            // The four nulls fill the optional parameters that come before the column options, so
            // the documentation column alone gets ColumnOptions.CellMultiline.
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRefConstraintsVvRFields.Current.rct_documentation,
              null,
              null,
              null,
              null,
              ColumnOptions.CellMultiline
            );
            
            return result;
        }
        
        public override string HelpTopic { get { return "fenladex_producer_ref_constraint_vvr_list"; } }
        
        /// <summary>
        /// Each call returns a new form, and the owner and execution options are not passed on to
        /// it.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new RefConstraintVvRSummaryForm();
        }
        
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new RefConstraintVvREditForm();
        }
        
        /// <summary>
        /// relation and dataItem default to null. There is no exception handling here, unlike the
        /// SetDataSource overloads in RoleFunctionList.
        /// </summary>
        public void SetDataSource(FenladexApplicationsVEntity application, EntityRelation relation = null, object dataItem = null)
        {
            SetDataSourceObject(application,relation,dataItem);
        }
        
        public QueryObject Convert(FenladexApplicationsVEntity source)
        {
            // A null application yields a null query rather than an unfiltered one.
            if(source == null) { return null; }
            var q = new QueryObject();
            // The filter field comes from FenladexRefConstraintsVFields, not from the VvR fields
            // shown in the grid, and matches the constraint's from-application against the source
            // apn_id.
            q.AddFilter(ownerClass,executionOptionsClass, FenladexRefConstraintsVFields.Current.apn_from_id, CompareOperator.Equals, source.apn_id);
            // Example: an application with apn_id 5 yields a query holding one Equals filter,
            // apn_from_id = 5, and no sort.
            return q;
        }
    }
}
