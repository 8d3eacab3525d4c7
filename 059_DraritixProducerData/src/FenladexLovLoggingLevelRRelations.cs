/*
 * Suppresses the CS1591 warning for the file and provides FenladexLovLoggingLevelR with a single
 * relation collection, built lazily and handed out through the static Current property.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Relation collection for FenladexLovLoggingLevelR. The constructor registers no relations, so it
    /// is empty.
    /// </summary>
    public class FenladexLovLoggingLevelRRelations : RelationCollection
    {
        #region Declarations

        static FenladexLovLoggingLevelRRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        /// <summary>
        /// Private, which makes Current the only way to obtain an instance.
        /// </summary>
        private FenladexLovLoggingLevelRRelations()
            : base()
        {            
        }

        #endregion // Constructor
        public static FenladexLovLoggingLevelRRelations Current
        {
            get
            {
                // The field is null only until the first read creates the instance; after that the
                // stored object is returned to every caller.
                if (current == null)
                {
                    current = new FenladexLovLoggingLevelRRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


    }
}

#pragma warning restore CS1591
