/*
 * Suppresses the CS1591 warning for the file and exposes a single relation collection for
 * FenladexLovDataTypeR, created lazily and returned by the static Current property.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Relation collection for FenladexLovDataTypeR. The constructor registers no relations, so it
    /// stays empty.
    /// </summary>
    public class FenladexLovDataTypeRRelations : RelationCollection
    {
        #region Declarations

        static FenladexLovDataTypeRRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        /// <summary>
        /// Private, so Current is the only place an instance is made.
        /// </summary>
        private FenladexLovDataTypeRRelations()
            : base()
        {            
        }

        #endregion // Constructor
        public static FenladexLovDataTypeRRelations Current
        {
            get
            {
                // Null only before the first read; that read stores a new instance, and every
                // later read returns the stored object, so callers share one collection.
                if (current == null)
                {
                    current = new FenladexLovDataTypeRRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


    }
}

#pragma warning restore CS1591
