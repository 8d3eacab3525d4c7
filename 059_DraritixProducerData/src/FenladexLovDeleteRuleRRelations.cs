/*
 * Suppresses the CS1591 warning for the file and defines the relation set for
 * FenladexLovDeleteRuleR, built on first use and shared through Current. The constructor registers
 * one inner-join relation that matches rct_on_delete_ind on FenladexRefConstraintsV against code
 * on FenladexLovDeleteRuleR. A read-only property fetches that relation by its key.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using System.ComponentModel;

    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    public class FenladexLovDeleteRuleRRelations : RelationCollection
    {
        #region Declarations

        static FenladexLovDeleteRuleRRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        private FenladexLovDeleteRuleRRelations()
            : base()
        {
            // The key, the name and the property's indexer string must stay the same. For example,
            // a constraint whose rct_on_delete_ind equals a list row's code joins to that row;
            // under INNERJOIN, constraints with no matching code are left out.
            this.AddSafe(
                "LdeToFenladexRefConstraintsVUsingRctOnDeleteInd",
                new EntityRelation(
                    "LdeToFenladexRefConstraintsVUsingRctOnDeleteInd",
                    false,
                    DataContext.Current.FenladexRefConstraintsVFactory,
                    new EntityField[] { FenladexRefConstraintsVFields.Current.rct_on_delete_ind },
                    "FenladexLovDeleteRuleR",
                    DataContext.Current.FenladexLovDeleteRuleRFactory,
                    new EntityField[] { FenladexLovDeleteRuleRFields.Current.code },
                    "INNERJOIN"));                        
        }

        #endregion // Constructor
        public static FenladexLovDeleteRuleRRelations Current
        {
            get
            {
                // The first read creates the instance with its relation; later reads return it.
                if (current == null)
                {
                    current = new FenladexLovDeleteRuleRRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


        #region Relations


        [Browsable(false)]

        public EntityRelation LdeToFenladexRefConstraintsVUsingRctOnDeleteInd
        {
            get 
            {
                return this["LdeToFenladexRefConstraintsVUsingRctOnDeleteInd"];
            }
        }


        #endregion // Relations
    }
}

#pragma warning restore CS1591
