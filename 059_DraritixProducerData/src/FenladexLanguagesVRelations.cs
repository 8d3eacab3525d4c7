/*
 * Suppresses the missing-XML-comment warning (CS1591) for the file and defines the relation set
 * for FenladexLanguagesV, which is built once and shared through the static Current property. The
 * private constructor registers four inner-join relations. Each one links the lge_code column of
 * another view (FenladexApnLanguagesV, FenladexApplicationsV, FenladexGlossariesV,
 * FenladexSettingsV) to lge_code on FenladexLanguagesV. Each relation is stored under a string
 * key, and the matching read-only property fetches it back through the collection indexer using
 * that same key. The constructor reads DataContext.Current and each Fields.Current, so those must
 * be usable when Current is first read.
 */
#pragma warning disable CS1591

namespace Draritix.Producer.Data
{
    using System.ComponentModel;

    using Draritix.Data;

    using System.Diagnostics.CodeAnalysis;


    public class FenladexLanguagesVRelations : RelationCollection
    {
        #region Declarations

        /// <summary>
        /// The single shared instance; it stays null until the first read of Current assigns it.
        /// </summary>
        static FenladexLanguagesVRelations current;

        #endregion // Declarations

        #region Constructor        



        #region Constructor

        /// <summary>
        /// Private, so Current is the only way to get the collection, and all relations are
        /// registered here when that instance is built.
        /// </summary>
        private FenladexLanguagesVRelations()
            : base()
        {
            // The key, the relation name and the string the property below passes to the indexer
            // are the same, so all three must change together. The first factory and field list
            // are the related view's side, and the second are FenladexLanguagesV's. For example, a
            // FenladexApnLanguagesV row with lge_code X pairs with the language row whose lge_code
            // is X, and under INNERJOIN rows with no match are left out.
            this.AddSafe(
                "LgeToFenladexApnLanguagesVUsingLgeId",
                new EntityRelation(
                    "LgeToFenladexApnLanguagesVUsingLgeId",
                    false,
                    DataContext.Current.FenladexApnLanguagesVFactory,
                    new EntityField[] { FenladexApnLanguagesVFields.Current.lge_code },
                    "FenladexLanguagesV",
                    DataContext.Current.FenladexLanguagesVFactory,
                    new EntityField[] { FenladexLanguagesVFields.Current.lge_code },
                    "INNERJOIN"));
            this.AddSafe(
                "LgeToFenladexApplicationsVUsingLgeId",
                new EntityRelation(
                    "LgeToFenladexApplicationsVUsingLgeId",
                    false,
                    DataContext.Current.FenladexApplicationsVFactory,
                    new EntityField[] { FenladexApplicationsVFields.Current.lge_code },
                    "FenladexLanguagesV",
                    DataContext.Current.FenladexLanguagesVFactory,
                    new EntityField[] { FenladexLanguagesVFields.Current.lge_code },
                    "INNERJOIN"));
            this.AddSafe(
                "LgeToFenladexGlossariesVUsingLgeId",
                new EntityRelation(
                    "LgeToFenladexGlossariesVUsingLgeId",
                    false,
                    DataContext.Current.FenladexGlossariesVFactory,
                    new EntityField[] { FenladexGlossariesVFields.Current.lge_code },
                    "FenladexLanguagesV",
                    DataContext.Current.FenladexLanguagesVFactory,
                    new EntityField[] { FenladexLanguagesVFields.Current.lge_code },
                    "INNERJOIN"));
            this.AddSafe(
                "LgeToFenladexSettingsVUsingLgeId",
                new EntityRelation(
                    "LgeToFenladexSettingsVUsingLgeId",
                    false,
                    DataContext.Current.FenladexSettingsVFactory,
                    new EntityField[] { FenladexSettingsVFields.Current.lge_code },
                    "FenladexLanguagesV",
                    DataContext.Current.FenladexLanguagesVFactory,
                    new EntityField[] { FenladexLanguagesVFields.Current.lge_code },
                    "INNERJOIN"));                        
        }

        #endregion // Constructor
        public static FenladexLanguagesVRelations Current
        {
            get
            {
                // The first read runs the constructor and its registrations; later reads return
                // that same object.
                if (current == null)
                {
                    current = new FenladexLanguagesVRelations();
                }

                return current;
            }
        }

        #endregion // Constructor


        #region Relations


        /// <summary>
        /// Browsable(false) keeps the property out of designer property grids; the value comes from
        /// the indexer using the key registered in the constructor.
        /// </summary>
        [Browsable(false)]

        public EntityRelation LgeToFenladexApnLanguagesVUsingLgeId
        {
            get 
            {
                return this["LgeToFenladexApnLanguagesVUsingLgeId"];
            }
        }


        [Browsable(false)]

        public EntityRelation LgeToFenladexApplicationsVUsingLgeId
        {
            get 
            {
                return this["LgeToFenladexApplicationsVUsingLgeId"];
            }
        }


        [Browsable(false)]

        public EntityRelation LgeToFenladexGlossariesVUsingLgeId
        {
            get 
            {
                return this["LgeToFenladexGlossariesVUsingLgeId"];
            }
        }


        [Browsable(false)]

        public EntityRelation LgeToFenladexSettingsVUsingLgeId
        {
            get 
            {
                return this["LgeToFenladexSettingsVUsingLgeId"];
            }
        }


        #endregion // Relations
    }
}

#pragma warning restore CS1591
