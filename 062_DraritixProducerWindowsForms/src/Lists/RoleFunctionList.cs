using System;
using System.Drawing;
using System.Linq;

using Draritix.Data;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// Container for type-safe movement between forms.
    /// </summary>
    public class RoleFunctionList : ListBase<FenladexRoleFunctionsVCollection, FenladexRoleFunctionsVEntity, FenladexRoleFunctionsVFactory, FenladexRoleFunctionsVFields, FenladexRoleFunctionsVRelations>
    {
        /// <summary>
        /// Built once in the static constructor and shared by every RoleFunctionList instance, so
        /// changing it at runtime would affect all open lists of this type.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        static RoleFunctionList()
        {
            RoleFunctionList.columnDefinitions = new ColumnDefinitionCollection();
            // Columns appear in the order they are added here: function code, role code,
            // changes-allowed flag, then documentation.
            RoleFunctionList.columnDefinitions.Add(FenladexRoleFunctionsVFields.Current.ftn_code, null, null, null, null, ColumnOptions.None, null, null,false,false,false, null, null, null, null, null, null, null, null, null, null, null);
            RoleFunctionList.columnDefinitions.Add(FenladexRoleFunctionsVFields.Current.rle_code, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null);
            RoleFunctionList.columnDefinitions.Add(FenladexRoleFunctionsVFields.Current.rfn_changes_allowed_flag, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null);
            RoleFunctionList.columnDefinitions.Add(FenladexRoleFunctionsVFields.Current.rfn_documentation, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// Constructor.
        public RoleFunctionList()
            : base(RoleFunctionList.columnDefinitions, "role_function")
        {
        }

        /// <summary>
        /// Help topic ID to display when user presses Help button.
        /// </summary>
        public override string HelpTopic 
        { 
            get { return @"explore_inventory"; }
        }
        
        /// <summary>
        /// Create a new summary form for this this type of record.
        /// </summary>
        /// <returns>Summary form for this type of record</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new RoleFunctionSummaryForm();
        }

        /// <summary>
        /// Create a new edit form for this this type of record.
        /// </summary>
        /// <returns>Edit form for this type of record</returns>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new RoleFunctionEditForm();
        }

        /// <summary>
        /// Sets the data source on this Form.
        /// </summary>
        /// <param name="role">Parent role being used to generate this list</param>
        /// <param name="relation">Relationship instance defining context being used</param>
        /// <param name="dataItem">The object instance from which this form was invoked.</param>
        public void SetDataSource(FenladexRolesVEntity role, EntityRelation relation = null, object dataItem = null)
        {
            // Exceptions are routed to the shared handler instead of propagating, so a failed data
            // source leaves the list open rather than crashing the caller.
            try
            {
                SetDataSourceObject(role, relation, dataItem);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, string.Empty);
            }
        }

        /// <summary>
        /// Sets the data source on this Form.
        /// </summary>
        /// <param name="function">Parent function being used to generate this list</param>
        /// <param name="relation">Relationship instance defining context being used</param>
        /// <param name="dataItem">The object instance from which this form was invoked.</param>
        public void SetDataSource(FenladexFunctionsVEntity function, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                SetDataSourceObject(function, relation, dataItem);
            }
            catch (Exception ex)
            {
              UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, string.Empty);
            }
        }
        
        /// <summary>
        /// Converts an object of this type to a FilterObject, to be used 
        /// to create a new List object with the corresponding populated list of current records.
        /// </summary>
        /// <param name="source">A this type of object</param>
        /// <returns>A FilterObject representing this record</returns>
        public FilterObject Convert(FenladexRolesVEntity source)
        {
            if (source == null)
            {
                return null;
            }
            // A role without an id yields no filter, so an unsaved role never produces a list
            // matching a null id.
            if (!source.rle_id.HasValue)
            {
                return null;
            }
            FilterObject output = new FilterObject();
            // Restricts the list to rows for this role; the single condition makes the logical
            // operator irrelevant here.
            output.Add(FenladexRoleFunctionsVFields.Current.rle_id, CompareOperator.Equals, source.rle_id, null, LogicalOperator.And, EquationOperation.None);
            // Sort is by role code first, then function code; for a single role this effectively
            // orders by function code.
            output.AddSort(FenladexRoleFunctionsVFields.Current.rle_code);
            output.AddSort(FenladexRoleFunctionsVFields.Current.ftn_code);
            return output;
        }        
        
        /// <summary>
        /// Converts an object of this type to a FilterObject, to be used 
        /// to create a new List object with the corresponding populated list of current records.
        /// </summary>
        /// <param name="source">A this type of object</param>
        /// <returns>A FilterObject representing this record</returns>
        public FilterObject Convert(FenladexFunctionsVEntity source)
        {
            if (source == null)
            {
                return null;
            }
            if (!source.ftn_id.HasValue)
            {
                return null;
            }
            FilterObject output = new FilterObject();
            // Restricts the list to rows for this function; the same two-level sort as the role
            // overload is kept so both views order rows identically.
            output.Add(FenladexRoleFunctionsVFields.Current.ftn_id, CompareOperator.Equals, source.ftn_id, null, LogicalOperator.And, EquationOperation.None);
            output.AddSort(FenladexRoleFunctionsVFields.Current.rle_code);
            output.AddSort(FenladexRoleFunctionsVFields.Current.ftn_code);
            return output;
        }    

        /// <summary>
        /// Allows some initialization of document properties after creation
        /// </summary>
        protected override void InitializeDocument()
        {
            // The empty try block has no effect; any initialization added here gets the same
            // exception handling as the other entry points.
            try
            {
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, string.Empty);
            }
        }

        public override Image IconSmall
        {
            // Small icon shown for this list, taken from the project resources.
            get { return Resources.folder_frm_rfn_all; }
        }

        public override string BaseTitle
        {
            get {
                // Title comes from the translation table, so it follows the current language of
                // the data context.
                return DataContext.Current.Translations.fenladex_role_functions;
            }
        }
    }

}
