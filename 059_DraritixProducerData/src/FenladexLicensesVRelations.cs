/*
 * Suppresses the CS1591 warning for the file and provides a single relation collection for
 * FenladexLicensesV, created lazily and handed out by the static Current property.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Relation collection for FenladexLicensesV. It holds no relations because the constructor adds
    /// none.
    /// </summary>
    public class FenladexLicensesVRelations : RelationCollection
    {
        #region Declarations

        static FenladexLicensesVRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        /// <summary>
        /// Private, which leaves Current as the only way to reach an instance.
        /// </summary>
        private FenladexLicensesVRelations()
            : base()
        {            
        }

        #endregion // Constructor
        public static FenladexLicensesVRelations Current
        {
            get
            {
                // The first access builds the instance; after that the stored object is returned,
                // so every caller gets the same collection.
                if (current == null)
                {
                    current = new FenladexLicensesVRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


    }
}

#pragma warning restore CS1591
