/*
 * Suppresses the CS1591 warning for the file and defines the relation set for
 * FenladexLovAreEventR, created once and shared through Current. The constructor registers one
 * inner-join relation that links are_event_ind on FenladexAttributeRulesV to code on
 * FenladexLovAreEventR. A read-only property returns that relation by its key.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using System.ComponentModel;

    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    public class FenladexLovAreEventRRelations : RelationCollection
    {
        #region Declarations

        static FenladexLovAreEventRRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        private FenladexLovAreEventRRelations()
            : base()
        {
            // The property below looks this relation up by the same string used as key and name,
            // so keep them identical. For example, an attribute rule whose are_event_ind equals a
            // list row's code joins to that row; under INNERJOIN, rules without a matching code
            // drop out.
            this.AddSafe(
                "LeyToFenladexAttributeRulesVUsingAreEventInd",
                new EntityRelation(
                    "LeyToFenladexAttributeRulesVUsingAreEventInd",
                    false,
                    DataContext.Current.FenladexAttributeRulesVFactory,
                    new EntityField[] { FenladexAttributeRulesVFields.Current.are_event_ind },
                    "FenladexLovAreEventR",
                    DataContext.Current.FenladexLovAreEventRFactory,
                    new EntityField[] { FenladexLovAreEventRFields.Current.code },
                    "INNERJOIN"));                        
        }

        #endregion // Constructor
        public static FenladexLovAreEventRRelations Current
        {
            get
            {
                // Built on the first read and reused after that.
                if (current == null)
                {
                    current = new FenladexLovAreEventRRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


        #region Relations


        [Browsable(false)]

        public EntityRelation LeyToFenladexAttributeRulesVUsingAreEventInd
        {
            get 
            {
                return this["LeyToFenladexAttributeRulesVUsingAreEventInd"];
            }
        }


        #endregion // Relations
    }
}

#pragma warning restore CS1591
