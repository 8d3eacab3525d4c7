/*
 * Suppresses the CS1591 warning for the file and supplies FenladexLoggingV with one relation
 * collection, built on first use and shared through the static Current property.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Relation collection for FenladexLoggingV. The constructor registers no relations, so it is
    /// empty.
    /// </summary>
    public class FenladexLoggingVRelations : RelationCollection
    {
        #region Declarations

        static FenladexLoggingVRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        /// <summary>
        /// Private, so instances come only from Current.
        /// </summary>
        private FenladexLoggingVRelations()
            : base()
        {            
        }

        #endregion // Constructor
        public static FenladexLoggingVRelations Current
        {
            get
            {
                // On the first read the field is null and the instance is created; later reads
                // skip creation and return that stored object to every caller.
                if (current == null)
                {
                    current = new FenladexLoggingVRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


    }
}

#pragma warning restore CS1591
