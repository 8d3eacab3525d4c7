using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Relations for ModuleViewUsagesV for the database Fenladex.
    /// </summary>
    public partial class FenladexModuleViewUsagesVRelations : RelationCollection
    {
     
        #region Private static variables

        /// <summary>
        /// Stays null until the first read of Current, which builds both relations.
        /// </summary>
        private static FenladexModuleViewUsagesVRelations current;
        private const string MVE_FROM_FENLADEX_MODULES_VUSING_MDE_ID = "MVE_FROM_FENLADEX_MODULES_VUSING_MDE_ID";
        private const string MVE_FROM_FENLADEX_VIEWS_VUSING_VIW_ID = "MVE_FROM_FENLADEX_VIEWS_VUSING_VIW_ID";
        private const string RELATION_TYPE_LINKED_SAME = "RELATION_TYPE_LINKED_SAME";

        #endregion
        
        #region Private constructor

        private FenladexModuleViewUsagesVRelations()
        {            
            // The source uses apn_mde_code, not apn_code, to match FenladexModulesV apn_code, because
            // this entity holds a separate application code for each side it references.
            this.AddSafe(MVE_FROM_FENLADEX_MODULES_VUSING_MDE_ID, new EntityRelation(     MVE_FROM_FENLADEX_MODULES_VUSING_MDE_ID, 
                                                                        false,
                                                                        DataContext.Current.FenladexModuleViewUsagesVFactory,  
                                                                        new [] { FenladexModuleViewUsagesVFields.Current.apn_mde_code, FenladexModuleViewUsagesVFields.Current.mde_code }, 
                                                                        RELATION_TYPE_LINKED_SAME,     
                                                                        DataContext.Current.FenladexModulesVFactory, 
                                                                        new [] { FenladexModulesVFields.Current.apn_code, FenladexModulesVFields.Current.mde_code },
                                                                        "A relation to FenladexModulesV using the foreign key MdeId" ));
            // For the view side, apn_viw_code pairs with FenladexViewsV apn_code and viw_code pairs
            // with viw_code by position; keep the order matched.
            this.AddSafe(MVE_FROM_FENLADEX_VIEWS_VUSING_VIW_ID, new EntityRelation(     MVE_FROM_FENLADEX_VIEWS_VUSING_VIW_ID, 
                                                                        false,
                                                                        DataContext.Current.FenladexModuleViewUsagesVFactory,  
                                                                        new [] { FenladexModuleViewUsagesVFields.Current.apn_viw_code, FenladexModuleViewUsagesVFields.Current.viw_code }, 
                                                                        RELATION_TYPE_LINKED_SAME,     
                                                                        DataContext.Current.FenladexViewsVFactory, 
                                                                        new [] { FenladexViewsVFields.Current.apn_code, FenladexViewsVFields.Current.viw_code },
                                                                        "A relation to FenladexViewsV using the foreign key ViwId" ));
        }

        #endregion

        /// <summary>
        /// Singleton to access the relations via strong names.
        /// </summary>
        public static FenladexModuleViewUsagesVRelations Current
        {
            get
            {
                // Creation is lazy and unlocked, so concurrent first reads may build more than one
                // instance.
                if (current == null) current = new FenladexModuleViewUsagesVRelations();

                return current;
            }
        }
       
        #region Relation properties
        
        /// <summary>
        /// A relation to FenladexModulesV using the foreign key MdeId.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation MveFromFenladexModulesVUsingMdeId
        {
            // Returns the module relation that the constructor stored under this key.
            get { return this[MVE_FROM_FENLADEX_MODULES_VUSING_MDE_ID]; }
        }                

        /// <summary>
        /// A relation to FenladexViewsV using the foreign key ViwId.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation MveFromFenladexViewsVUsingViwId
        {
            // Returns the view relation that the constructor stored under this key.
            get { return this[MVE_FROM_FENLADEX_VIEWS_VUSING_VIW_ID]; }
        }                

        #endregion      
    }
} // Draritix.Producer.Data
