using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Relations for ModuleLanguagesV for the database Fenladex.
    /// </summary>
    public partial class FenladexModuleLanguagesVRelations : RelationCollection
    {
     
        #region Private static variables

        /// <summary>
        /// Stays null until the first read of Current, which builds the single shared relation set.
        /// </summary>
        private static FenladexModuleLanguagesVRelations current;
        private const string MLE_TO_FENLADEX_MODULES_VUSING_MLE_ID = "MLE_TO_FENLADEX_MODULES_VUSING_MLE_ID";

        #endregion
        
        #region Private constructor

        private FenladexModuleLanguagesVRelations()
        {            
            // The two field arrays pair up by position, so FenladexModulesV mle_code matches
            // FenladexModuleLanguagesV mle_code; both lists must keep the same length and order.
            this.AddSafe(MLE_TO_FENLADEX_MODULES_VUSING_MLE_ID, new EntityRelation(     MLE_TO_FENLADEX_MODULES_VUSING_MLE_ID, 
                                                                       false,
                                                                       DataContext.Current.FenladexModulesVFactory, 
                                                                       new [] { FenladexModulesVFields.Current.mle_code  },     MLE_TO_FENLADEX_MODULES_VUSING_MLE_ID, 
                                                                       DataContext.Current.FenladexModuleLanguagesVFactory,
                                                                       new [] { FenladexModuleLanguagesVFields.Current.mle_code },
                                                                      "A relation to FenladexModulesV using the reversed side of the foreign key MleId" ));
        }

        #endregion

        /// <summary>
        /// Singleton to access the relations via strong names.
        /// </summary>
        public static FenladexModuleLanguagesVRelations Current
        {
            get
            {
                // Creation is lazy and unlocked, so concurrent first reads may build more than one
                // instance.
                if (current == null) current = new FenladexModuleLanguagesVRelations();

                return current;
            }
        }

        #region Relation properties
        
        /// <summary>
        /// A relation to FenladexModulesV using the reversed side of the foreign key MleId.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation MleToFenladexModulesVUsingMleId
        {
            // Looks up the entry stored under the key that the constructor added; if the key
            // changes in only one place, this lookup misses.
            get { return this[MLE_TO_FENLADEX_MODULES_VUSING_MLE_ID]; }
        }                

        #endregion      
    }
} // Draritix.Producer.Data
