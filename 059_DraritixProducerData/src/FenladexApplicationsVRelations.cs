using System;
using System.Collections.Generic;
using Draritix.Data;


namespace Draritix.Producer.Data
{
    /// <summary>
    /// Relationships between columns and/or views of FENLADEX_APPLICATIONS_V.
    /// Object FENLADEX_APPLICATIONS_V.
    /// </summary>
    public class FenladexApplicationsVRelations : RelationCollection
    {
        /// <summary>
        /// Holds the single shared instance. It stays null until Current is first read and is
        /// reused after that.
        /// </summary>
        private static FenladexApplicationsVRelations current;

        /// <summary>
        /// Initializes the collection with the relations.
        /// </summary>
        private FenladexApplicationsVRelations()
            : base()
        {
            // Each relation is stored under the same string that its property getter below uses as
            // the lookup key. The first argument repeats that name, and so does the last. If any
            // of these copies is renamed without the others, the getter lookup will not find the
            // relation.
            this.AddSafe(
                "ApnToFenladexApnLanguagesVUsingApnId",
                new Draritix.Data.EntityRelation("ApnToFenladexApnLanguagesVUsingApnId", false, DataContext.Current.FenladexApnLanguagesVFactory, new Draritix.Data.EntityField[] { FenladexApnLanguagesVFields.Current.apn_code }, "ApnId => FenladexApnLanguagesV.ApnId", DataContext.Current.FenladexApplicationsVFactory, new Draritix.Data.EntityField[] { FenladexApplicationsVFields.Current.apn_code }, "ApnToFenladexApnLanguagesVUsingApnId"));
            this.AddSafe(
                "ApnToFenladexApplicationUsersVUsingApnId",
                new Draritix.Data.EntityRelation("ApnToFenladexApplicationUsersVUsingApnId", false, DataContext.Current.FenladexApplicationUsersVFactory, new Draritix.Data.EntityField[] { FenladexApplicationUsersVFields.Current.apn_code }, "ApnId => FenladexApplicationUsersV.ApnId", DataContext.Current.FenladexApplicationsVFactory, new Draritix.Data.EntityField[] { FenladexApplicationsVFields.Current.apn_code }, "ApnToFenladexApplicationUsersVUsingApnId"));
            // This is the only "From" relation, and its argument order is reversed.
            // FenladexApplicationsV and its lge_code field come first, and FenladexLanguagesV second. It
            // joins on lge_code and ties an application to its default prompt language.
            this.AddSafe(
                "ApnFromFenladexLanguagesVUsingLgeId",
                new Draritix.Data.EntityRelation("ApnFromFenladexLanguagesVUsingLgeId", false, DataContext.Current.FenladexApplicationsVFactory, new Draritix.Data.EntityField[] { FenladexApplicationsVFields.Current.lge_code }, "LgeId => DefaultPromptLanguageId", DataContext.Current.FenladexLanguagesVFactory, new Draritix.Data.EntityField[] { FenladexLanguagesVFields.Current.lge_code }, "ApnFromFenladexLanguagesVUsingLgeId"));
            // Building each relation reads DataContext.Current and the Current instance of each
            // fields class. Those must already be usable the first time
            // FenladexApplicationsVRelations.Current is read.
            this.AddSafe(
                "ApnToFenladexCodesVUsingApnId",
                new Draritix.Data.EntityRelation("ApnToFenladexCodesVUsingApnId", false, DataContext.Current.FenladexCodesVFactory, new Draritix.Data.EntityField[] { FenladexCodesVFields.Current.apn_code }, "ApnId => FenladexCodesV.ApnId", DataContext.Current.FenladexApplicationsVFactory, new Draritix.Data.EntityField[] { FenladexApplicationsVFields.Current.apn_code }, "ApnToFenladexCodesVUsingApnId"));
            this.AddSafe(
                "ApnToFenladexDatasetsVUsingApnId",
                new Draritix.Data.EntityRelation("ApnToFenladexDatasetsVUsingApnId", false, DataContext.Current.FenladexDatasetsVFactory, new Draritix.Data.EntityField[] { FenladexDatasetsVFields.Current.apn_code }, "ApnId => FenladexDatasetsV.ApnId", DataContext.Current.FenladexApplicationsVFactory, new Draritix.Data.EntityField[] { FenladexApplicationsVFields.Current.apn_code }, "ApnToFenladexDatasetsVUsingApnId"));
            // The description text here says GlossariesV rather than FenladexGlossariesV. The factory
            // and the field still refer to the FenladexGlossariesV view.
            this.AddSafe(
                "ApnToFenladexGlossariesVUsingApnId",
                new Draritix.Data.EntityRelation("ApnToFenladexGlossariesVUsingApnId", false, DataContext.Current.FenladexGlossariesVFactory, new Draritix.Data.EntityField[] { FenladexGlossariesVFields.Current.apn_code }, "ApnId => GlossariesV.ApnId", DataContext.Current.FenladexApplicationsVFactory, new Draritix.Data.EntityField[] { FenladexApplicationsVFields.Current.apn_code }, "ApnToFenladexGlossariesVUsingApnId"));
            this.AddSafe(
                "ApnToFenladexModulesVUsingApnId",
                new Draritix.Data.EntityRelation("ApnToFenladexModulesVUsingApnId", false, DataContext.Current.FenladexModulesVFactory, new Draritix.Data.EntityField[] { FenladexModulesVFields.Current.apn_code }, "ApnId => FenladexModulesV.ApnId", DataContext.Current.FenladexApplicationsVFactory, new Draritix.Data.EntityField[] { FenladexApplicationsVFields.Current.apn_code }, "ApnToFenladexModulesVUsingApnId"));
            this.AddSafe(
                "ApnToFenladexServerPagesVUsingApnId",
                new Draritix.Data.EntityRelation("ApnToFenladexServerPagesVUsingApnId", false, DataContext.Current.FenladexServerPagesVFactory, new Draritix.Data.EntityField[] { FenladexServerPagesVFields.Current.apn_code }, "ApnId => FenladexServerPagesV.ApnId", DataContext.Current.FenladexApplicationsVFactory, new Draritix.Data.EntityField[] { FenladexApplicationsVFields.Current.apn_code }, "ApnToFenladexServerPagesVUsingApnId"));
            this.AddSafe(
                "ApnToFenladexTablesVUsingApnId",
                new Draritix.Data.EntityRelation("ApnToFenladexTablesVUsingApnId", false, DataContext.Current.FenladexTablesVFactory, new Draritix.Data.EntityField[] { FenladexTablesVFields.Current.apn_code }, "ApnId => FenladexTablesV.ApnId", DataContext.Current.FenladexApplicationsVFactory, new Draritix.Data.EntityField[] { FenladexApplicationsVFields.Current.apn_code }, "ApnToFenladexTablesVUsingApnId"));
            this.AddSafe(
                "ApnToFenladexViewsVUsingApnId",
                new Draritix.Data.EntityRelation("ApnToFenladexViewsVUsingApnId", false, DataContext.Current.FenladexViewsVFactory, new Draritix.Data.EntityField[] { FenladexViewsVFields.Current.apn_code }, "ApnId => FenladexViewsV.ApnId", DataContext.Current.FenladexApplicationsVFactory, new Draritix.Data.EntityField[] { FenladexApplicationsVFields.Current.apn_code }, "ApnToFenladexViewsVUsingApnId"));
        }

        /// <summary>
        /// List of singleton instances, each representing a column or view of FENLADEX_APPLICATIONS_V.
        /// Use this instance to retrieve the members in this class.
        /// </summary>
        public static FenladexApplicationsVRelations Current
        {
            // The constructor is private, so this getter is the only way to obtain the collection.
            // Every caller shares the same relation objects.
            get
            {
                // The collection is built lazily, so none of the data context or field singletons
                // are touched until the relations are first requested.
                if (current == null)
                {
                    current = new FenladexApplicationsVRelations();
                }

                return current;
            }
        }

        #region Relations

        /// <summary>
        /// Entity 'FENLADEX_APP_LANGUAGES_V' has Related fields to this entity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Draritix.Data.EntityRelation ApnToFenladexApnLanguagesVUsingApnId
        {
            // Browsable(false) hides these relation properties from property grids and designers.
            // They stay usable from code.
            get
            {
                // This returns the entry added in the constructor under this exact key.
                return this["ApnToFenladexApnLanguagesVUsingApnId"];
            }
        }

        /// <summary>
        /// Entity 'FENLADEX_APPLICATION_USERS_V' has Related fields to this entity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Draritix.Data.EntityRelation ApnToFenladexApplicationUsersVUsingApnId
        {
            get
            {
                return this["ApnToFenladexApplicationUsersVUsingApnId"];
            }
        }

        /// <summary>
        /// Entity 'FENLADEX_APPLICATIONS_V' has Related fields from an entity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Draritix.Data.EntityRelation ApnFromFenladexLanguagesVUsingLgeId
        {
            get
            {
                // This relation points from applications to languages, unlike the others, which
                // point from related views to applications.
                return this["ApnFromFenladexLanguagesVUsingLgeId"];
            }
        }

        /// <summary>
        /// Entity 'FENLADEX_CODES_V' has Related fields to this entity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Draritix.Data.EntityRelation ApnToFenladexCodesVUsingApnId
        {
            get
            {
                // This returns the entry keyed "ApnToFenladexCodesVUsingApnId". The key must match
                // the one used in the constructor.
                return this["ApnToFenladexCodesVUsingApnId"];
            }
        }

        /// <summary>
        /// Entity 'FENLADEX_DATASETS_V' has Related fields to this entity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Draritix.Data.EntityRelation ApnToFenladexDatasetsVUsingApnId
        {
            get
            {
                return this["ApnToFenladexDatasetsVUsingApnId"];
            }
        }

        /// <summary>
        /// Entity 'FENLADEX_GLOSSARIES_V' has Related fields to this entity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Draritix.Data.EntityRelation ApnToFenladexGlossariesVUsingApnId
        {
            get
            {
                return this["ApnToFenladexGlossariesVUsingApnId"];
            }
        }

        /// <summary>
        /// Entity 'FENLADEX_MODULES_V' has Related fields to this entity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Draritix.Data.EntityRelation ApnToFenladexModulesVUsingApnId
        {
            get
            {
                return this["ApnToFenladexModulesVUsingApnId"];
            }
        }

        /// <summary>
        /// Entity 'FENLADEX_SERVER_PAGES_V' has Related fields to this entity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Draritix.Data.EntityRelation ApnToFenladexServerPagesVUsingApnId
        {
            get
            {
                return this["ApnToFenladexServerPagesVUsingApnId"];
            }
        }

        /// <summary>
        /// Entity 'FENLADEX_TABLES_V' has Related fields to this entity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Draritix.Data.EntityRelation ApnToFenladexTablesVUsingApnId
        {
            get
            {
                return this["ApnToFenladexTablesVUsingApnId"];
            }
        }

        /// <summary>
        /// Entity 'FENLADEX_VIEWS_V' has Related fields to this entity.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Draritix.Data.EntityRelation ApnToFenladexViewsVUsingApnId
        {
            get
            {
                // This is the last relation registered. Adding a new relation needs both an
                // AddSafe call in the constructor and a getter that uses the same key.
                return this["ApnToFenladexViewsVUsingApnId"];
            }
        }

        #endregion
    }
}
