using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Relations for MdePicklistR for the database Fenladex.
    /// </summary>
    public class FenladexMdePicklistRRelations : RelationCollection
    {
     
        #region Private static variables

        /// <summary>
        /// Stays null until Current is first read.
        /// </summary>
        private static FenladexMdePicklistRRelations current;

        #endregion
        
        #region Private constructor

        /// <summary>
        /// Adds no relations, so the collection for this entity stays empty.
        /// </summary>
        private FenladexMdePicklistRRelations()
        {            
        }

        #endregion

        /// <summary>
        /// Singleton to access the relations via strong names.
        /// </summary>
        public static FenladexMdePicklistRRelations Current
        {
            get
            {
                // Creation is lazy and unlocked, so concurrent first reads may build more than one
                // instance.
                if (current == null) current = new FenladexMdePicklistRRelations();

                return current;
            }
        }

        #region Relation properties
        
        #endregion      
    }
} // Draritix.Producer.Data
