/*
 * Keeps one shared relation collection, built on first use, with a single EntityRelation from
 * FenladexModuleParametersV to FenladexModulesV over a two-column key. The constructor registers
 * that relation under a string key, and the property reads it back by that same key. Because
 * Current creates the instance, reading Current before the property guarantees the relation is
 * already present.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Relations for ModuleParametersV for the database Fenladex.
    /// </summary>
    public partial class FenladexModuleParametersVRelations : RelationCollection
    {
     
        #region Private static variables

        /// <summary>
        /// Stays null until Current is first read, then holds the instance that every caller
        /// shares.
        /// </summary>
        private static FenladexModuleParametersVRelations current;
        private const string MPR_FROM_FENLADEX_MODULES_VUSING_MDE_ID = "MPR_FROM_FENLADEX_MODULES_VUSING_MDE_ID";
        /// <summary>
        /// This value is passed to EntityRelation as the relation type.
        /// </summary>
        private const string RELATION_TYPE_LINKED_SAME = "RELATION_TYPE_LINKED_SAME";

        #endregion
        
        #region Private constructor

        private FenladexModuleParametersVRelations()
        {            
            // The arrays pair by position: apn_code matches apn_code, and mde_code matches
            // mde_code. Rows relate only when both columns are equal, so a parameter row with
            // ("A","M1") matches a module row with ("A","M1") but not one with ("B","M1"). Both
            // arrays must keep the same length and order.
            this.AddSafe(MPR_FROM_FENLADEX_MODULES_VUSING_MDE_ID, new EntityRelation(     MPR_FROM_FENLADEX_MODULES_VUSING_MDE_ID, 
                                                                        false,
                                                                        DataContext.Current.FenladexModuleParametersVFactory,  
                                                                        new [] { FenladexModuleParametersVFields.Current.apn_code, FenladexModuleParametersVFields.Current.mde_code }, 
                                                                        RELATION_TYPE_LINKED_SAME,     
                                                                        DataContext.Current.FenladexModulesVFactory, 
                                                                        new [] { FenladexModulesVFields.Current.apn_code, FenladexModulesVFields.Current.mde_code },
                                                                        "A relation to FenladexModulesV using the foreign key MdeId" ));
        }

        #endregion

        /// <summary>
        /// Singleton to access the relations via strong names.
        /// </summary>
        public static FenladexModuleParametersVRelations Current
        {
            get
            {
                // The constructor runs here, on the first read.
                if (current == null) current = new FenladexModuleParametersVRelations();

                return current;
            }
        }
       
        #region Relation properties
        
        /// <summary>
        /// A relation to FenladexModulesV using the foreign key MdeId.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation MprFromFenladexModulesVUsingMdeId
        {
            // This lookup finds the entry only because the constructor registered it under the
            // same constant.
            get { return this[MPR_FROM_FENLADEX_MODULES_VUSING_MDE_ID]; }
        }                

        #endregion      
    }
} // Draritix.Producer.Data
