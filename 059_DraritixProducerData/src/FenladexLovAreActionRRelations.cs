/*
 * Suppresses the CS1591 warning for the file and defines the relation set for
 * FenladexLovAreActionR, built on the first read of Current and then reused. The constructor
 * registers two inner-join relations, and each has a read-only property that fetches it back by
 * its key. In the first, FenladexLovAreActionR is the referenced side, matched on code against
 * are_action_ind on FenladexAttributeRulesV. In the second it is the referencing side, joined to
 * FenladexCodesV on the pair apn_code and cde_code.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using System.ComponentModel;

    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    public class FenladexLovAreActionRRelations : RelationCollection
    {
        #region Declarations

        static FenladexLovAreActionRRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        private FenladexLovAreActionRRelations()
            : base()
        {
            this.AddSafe(
                "LayToFenladexAttributeRulesVUsingAreActionInd",
                new EntityRelation(
                    "LayToFenladexAttributeRulesVUsingAreActionInd",
                    false,
                    DataContext.Current.FenladexAttributeRulesVFactory,
                    new EntityField[] { FenladexAttributeRulesVFields.Current.are_action_ind },
                    "FenladexLovAreActionR",
                    DataContext.Current.FenladexLovAreActionRFactory,
                    new EntityField[] { FenladexLovAreActionRFields.Current.code },
                    "INNERJOIN"));
            // Both columns must match. The two field arrays list apn_code then cde_code in the
            // same order, so a row with apn_code A and cde_code C pairs only with the
            // FenladexCodesV row holding both A and C. Keep the arrays aligned if a column is
            // added or reordered.
            this.AddSafe(
                "LayFromFenladexCodesVUsingCdeId",
                new EntityRelation(
                    "LayFromFenladexCodesVUsingCdeId",
                    false,
                    DataContext.Current.FenladexLovAreActionRFactory,
                    new EntityField[] { FenladexLovAreActionRFields.Current.apn_code, FenladexLovAreActionRFields.Current.cde_code },
                    "FenladexLovAreActionR",
                    DataContext.Current.FenladexCodesVFactory,
                    new EntityField[] { FenladexCodesVFields.Current.apn_code, FenladexCodesVFields.Current.cde_code },
                    "INNERJOIN"));                        
        }

        #endregion // Constructor
        public static FenladexLovAreActionRRelations Current
        {
            get
            {
                // The first read creates the instance and runs both registrations; later reads
                // return the same object.
                if (current == null)
                {
                    current = new FenladexLovAreActionRRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


        #region Relations


        [Browsable(false)]

        public EntityRelation LayToFenladexAttributeRulesVUsingAreActionInd
        {
            get 
            {
                return this["LayToFenladexAttributeRulesVUsingAreActionInd"];
            }
        }


        [Browsable(false)]

        public EntityRelation LayFromFenladexCodesVUsingCdeId
        {
            get 
            {
                return this["LayFromFenladexCodesVUsingCdeId"];
            }
        }


        #endregion // Relations
    }
}

#pragma warning restore CS1591
