using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Relations for MlePicklistR for the database Fenladex.
    /// </summary>
    public class FenladexMlePicklistRRelations : RelationCollection
    {
     
        #region Private static variables

        /// <summary>
        /// Stays null until Current is first read.
        /// </summary>
        private static FenladexMlePicklistRRelations current;

        #endregion
        
        #region Private constructor

        /// <summary>
        /// Adds no relations, so the collection for this entity stays empty.
        /// </summary>
        private FenladexMlePicklistRRelations()
        {            
        }

        #endregion

        /// <summary>
        /// Singleton to access the relations via strong names.
        /// </summary>
        public static FenladexMlePicklistRRelations Current
        {
            get
            {
                // Creation is lazy and unlocked, so concurrent first reads may build more than one
                // instance.
                if (current == null) current = new FenladexMlePicklistRRelations();

                return current;
            }
        }

        #region Relation properties
        
        #endregion      
    }
} // Draritix.Producer.Data
