/*
 * Suppresses the CS1591 warning for the file and exposes one lazily built relation collection for
 * FenladexLceUsageR through the static Current property.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Relation collection for FenladexLceUsageR. It registers no relations, so it stays empty.
    /// </summary>
    public class FenladexLceUsageRRelations : RelationCollection
    {
        #region Declarations

        static FenladexLceUsageRRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        /// <summary>
        /// Private, so Current is the only source of instances.
        /// </summary>
        private FenladexLceUsageRRelations()
            : base()
        {            
        }

        #endregion // Constructor
        public static FenladexLceUsageRRelations Current
        {
            get
            {
                // The first read creates the instance; every later read returns that same object,
                // so all callers share one collection.
                if (current == null)
                {
                    current = new FenladexLceUsageRRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


    }
}

#pragma warning restore CS1591
