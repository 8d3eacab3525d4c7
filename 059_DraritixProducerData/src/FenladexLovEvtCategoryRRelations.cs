/*
 * Suppresses the CS1591 warning for the file and gives FenladexLovEvtCategoryR one relation
 * collection, created on demand and shared by every caller through the static Current property.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Relation collection for FenladexLovEvtCategoryR. It holds no relations because the constructor
    /// adds none.
    /// </summary>
    public class FenladexLovEvtCategoryRRelations : RelationCollection
    {
        #region Declarations

        static FenladexLovEvtCategoryRRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        /// <summary>
        /// Private, so outside code cannot create a second instance.
        /// </summary>
        private FenladexLovEvtCategoryRRelations()
            : base()
        {            
        }

        #endregion // Constructor
        public static FenladexLovEvtCategoryRRelations Current
        {
            get
            {
                // The first read of Current stores a new instance; every read after that returns
                // the same stored object.
                if (current == null)
                {
                    current = new FenladexLovEvtCategoryRRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


    }
}

#pragma warning restore CS1591
