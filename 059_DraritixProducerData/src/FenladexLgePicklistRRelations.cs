/*
 * Suppresses the CS1591 warning for the file and gives FenladexLgePicklistR a relation collection
 * that is created on demand and shared through the static Current property.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Relation collection for FenladexLgePicklistR. The constructor adds nothing, so it holds no
    /// relations.
    /// </summary>
    public class FenladexLgePicklistRRelations : RelationCollection
    {
        #region Declarations

        static FenladexLgePicklistRRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        /// <summary>
        /// Private, so no code outside the class can build a second collection.
        /// </summary>
        private FenladexLgePicklistRRelations()
            : base()
        {            
        }

        #endregion // Constructor
        public static FenladexLgePicklistRRelations Current
        {
            get
            {
                // Created on the first read of Current and returned unchanged on every later read,
                // so callers all see one shared object.
                if (current == null)
                {
                    current = new FenladexLgePicklistRRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


    }
}

#pragma warning restore CS1591
