using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Relations for MasterTablePerViewR for the database Fenladex.
    /// </summary>
    public class FenladexMasterTablePerViewRRelations : RelationCollection
    {
     
        #region Private static variables

        /// <summary>
        /// Stays null until Current is first read.
        /// </summary>
        private static FenladexMasterTablePerViewRRelations current;

        #endregion
        
        #region Private constructor

        /// <summary>
        /// Adds no relations, so the collection for this entity stays empty.
        /// </summary>
        private FenladexMasterTablePerViewRRelations()
        {            
        }

        #endregion

        /// <summary>
        /// Singleton to access the relations via strong names.
        /// </summary>
        public static FenladexMasterTablePerViewRRelations Current
        {
            get
            {
                // Creation is lazy and unlocked, so concurrent first reads may build more than one
                // instance.
                if (current == null) current = new FenladexMasterTablePerViewRRelations();

                return current;
            }
        }

        #region Relation properties
        
        #endregion      
    }
} // Draritix.Producer.Data
