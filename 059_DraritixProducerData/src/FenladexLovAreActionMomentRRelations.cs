/*
 * Suppresses the CS1591 warning for the file and defines the relation set for
 * FenladexLovAreActionMomentR, created once and shared through Current. The private constructor
 * registers a single inner-join relation that matches are_action_moment_ind on
 * FenladexAttributeRulesV against code on FenladexLovAreActionMomentR. A read-only property
 * returns that relation by the same key.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using System.ComponentModel;

    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    public class FenladexLovAreActionMomentRRelations : RelationCollection
    {
        #region Declarations

        static FenladexLovAreActionMomentRRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        private FenladexLovAreActionMomentRRelations()
            : base()
        {
            // The key and the relation name must equal the string the property below passes to the
            // indexer. For example, an attribute rule whose are_action_moment_ind equals a list
            // row's code pairs with that row; under INNERJOIN, rules with no matching code are
            // left out.
            this.AddSafe(
                "LatToFenladexAttributeRulesVUsingAreActionMomentInd",
                new EntityRelation(
                    "LatToFenladexAttributeRulesVUsingAreActionMomentInd",
                    false,
                    DataContext.Current.FenladexAttributeRulesVFactory,
                    new EntityField[] { FenladexAttributeRulesVFields.Current.are_action_moment_ind },
                    "FenladexLovAreActionMomentR",
                    DataContext.Current.FenladexLovAreActionMomentRFactory,
                    new EntityField[] { FenladexLovAreActionMomentRFields.Current.code },
                    "INNERJOIN"));                        
        }

        #endregion // Constructor
        public static FenladexLovAreActionMomentRRelations Current
        {
            get
            {
                // The first read builds the instance and registers the relation; later reads reuse
                // it.
                if (current == null)
                {
                    current = new FenladexLovAreActionMomentRRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


        #region Relations


        [Browsable(false)]

        public EntityRelation LatToFenladexAttributeRulesVUsingAreActionMomentInd
        {
            get 
            {
                return this["LatToFenladexAttributeRulesVUsingAreActionMomentInd"];
            }
        }


        #endregion // Relations
    }
}

#pragma warning restore CS1591
