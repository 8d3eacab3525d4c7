/*
 * Keeps one shared relation collection, built on first use, with a single named EntityRelation
 * that links FenladexTablesV rows to FenladexLovTbeDataR rows by matching tbe_data_ind to code.
 * The constructor registers the relation with AddSafe under a string key, and the property fetches
 * it back through the collection indexer with that same key.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Relations for LovTbeDataR for the database Fenladex.
    /// </summary>
    public partial class FenladexLovTbeDataRRelations : RelationCollection
    {
     
        #region Private static variables

        /// <summary>
        /// The one shared instance; it stays null until Current is first read.
        /// </summary>
        private static FenladexLovTbeDataRRelations current;
        /// <summary>
        /// One key serves two purposes: it is the name the relation is registered under, and it is
        /// the lookup key used by the property below.
        /// </summary>
        private const string TBE_FENLADEX_TABLES_VUSING_TBE_DATA_IND = "TBE_FENLADEX_TABLES_VUSING_TBE_DATA_IND";

        #endregion
        
        #region Private constructor

        private FenladexLovTbeDataRRelations()
        {            
            // The field arrays pair by position, so FenladexTablesV tbe_data_ind must equal
            // FenladexLovTbeDataR code for two rows to be related.
            this.AddSafe(TBE_FENLADEX_TABLES_VUSING_TBE_DATA_IND, new EntityRelation(     TBE_FENLADEX_TABLES_VUSING_TBE_DATA_IND, 
                                                                       false,
                                                                       DataContext.Current.FenladexTablesVFactory, 
                                                                       new [] { FenladexTablesVFields.Current.tbe_data_ind  },     TBE_FENLADEX_TABLES_VUSING_TBE_DATA_IND, 
                                                                       DataContext.Current.FenladexLovTbeDataRFactory,
                                                                       new [] { FenladexLovTbeDataRFields.Current.code },
                                                                      "A relation to FenladexTablesV using the reversed side of the foreign key TbeDataInd" ));
        }

        #endregion

        /// <summary>
        /// Singleton to access the relations via strong names.
        /// </summary>
        public static FenladexLovTbeDataRRelations Current
        {
            get
            {
                // The first read runs the constructor, which registers the relation; every later
                // read returns the stored instance.
                if (current == null) current = new FenladexLovTbeDataRRelations();

                return current;
            }
        }

        #region Relation properties
        
        /// <summary>
        /// A relation to FenladexTablesV using the reversed side of the foreign key TbeDataInd.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation LdyToFenladexTablesVUsingTbeDataInd
        {
            // The indexer finds the relation by the key that the constructor gave to AddSafe.
            get { return this[TBE_FENLADEX_TABLES_VUSING_TBE_DATA_IND]; }
        }                

        #endregion      
    }
} // Draritix.Producer.Data
