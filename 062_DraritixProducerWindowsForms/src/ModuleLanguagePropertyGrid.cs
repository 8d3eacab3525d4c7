using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Draritix.Data;
using Draritix.Data.Common;
using Infragistics.Win;


using Draritix.UserInterface;
using Draritix.UserInterface.Tools;
using Draritix.UserInterface.DataPresenter;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Presents a consistent way to generate user interfaces for the FENLADEX_MODULE_LANGUAGES_V object.
    /// </summary>
    public class ModuleLanguagePropertyGrid : PropertyGridBase<
        FenladexModuleLanguagesVCollection,
        FenladexModuleLanguagesVEntity,
        FenladexModuleLanguagesVFactory,
        FenladexModuleLanguagesVFields,
        FenladexModuleLanguagesVRelations>
    {
        /// <summary>
        /// Cell definitions.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        /// <summary>
        /// Instantiates to order.
        /// </summary>
        static ModuleLanguagePropertyGrid()
        {
            // The static constructor runs once per type, so every instance of this grid shares
            // these definitions; anything added here appears in all of them.
            cellDefinitions = new PropertyCategoryDefinitionCollection();

            // The category key and its translated caption come from the shared data context, which
            // therefore must be available before the first grid is created.
            PropertyCategoryDefinition itemsCategoryDefinition = cellDefinitions.Add(
                "$fenladex_general",
                DataContext.Current.TranslationKeys.fenladex_general);

            // Fields appear in the order they are added; the same trailing true is passed for each
            // of the three fields.
            itemsCategoryDefinition.Add(
                FenladexModuleLanguagesVFields.Current.mle_code,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexModuleLanguagesVFields.Current.mle_description,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexModuleLanguagesVFields.Current.mle_icon_url,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ModuleLanguagePropertyGrid()
        : base(cellDefinitions, "$fenladex_module_languages_v")
        { }

        /// <summary>
        /// Returns the factory for the fields in this entity.
        /// </summary>
        public override
        FenladexModuleLanguagesVFactory Factory
        {
            get
            {
                return DataContext.Current.FenladexModuleLanguagesVFactory;
            }
        }

        /// <summary>
        /// Returns the help topic for the user interface of this entity.
        /// </summary>
        public override
        string HelpTopic
        {
            get
            {
                return "$fenladex_module_languages_v";
            }
        }

        /// <summary>
        /// Converts the selected object data item in the grid to a searchable entity. If
        /// the object cannot be found or created, return null.
        /// </summary>
        /// <param name="dataItem">The selected data item in the UI which must be converted to a searchable entity</param>
        /// <returns>Searchable entity or null if not relevant.</returns>
        protected override
        FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null selection means nothing to search for, so the base conversion is not
                // reached.
                if ( dataItem == null )
                {
                    return null;
                }

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                // Failures are reported and swallowed, and the rethrow result is ignored, so
                // callers receive null rather than an exception.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex, true, null, false, null);
            }

            return null;
        }

        /// <summary>
        /// Initializes the document when the current user has appropriate privileges.
        /// </summary>
        protected override
        void InitializeDocument()
        {
            try
            {
                bool userIsPrivilegedForComponent = true;
                // Only the returned result gates the document; the out value is set by the call
                // and never read here.
                bool queryPrivilegesAreSatisfied = UtilityBase.Current.IsUserPrivileged("$fenladex_module_languages_v", out userIsPrivilegedForComponent);

                // Without the privilege the document is left empty and no nodes are appended.
                if (queryPrivilegesAreSatisfied)
                {
                    IList<IHierarchicalGridNode<FenladexModuleLanguagesVCollection, FenladexModuleLanguagesVEntity>>
                    baseEntityNodes = this.DocumentManager.AppendBaseEntityNodes(
                        this.MainRootNode,
                            new [] { new HierarchicalManagerBaseEntityInput(
                                FenladexModuleLanguagesVEntity.Meta
                                , FenladexModuleLanguagesVEntity.Meta.PkFields
                                , "$base_fenladex_module_languages_v"
                                , this.DataContext.TranslationKeys.fenladex_module_languages_v
                                , this.MainDocumentComponentKind) }
                    );

                    // First assumes the manager returned at least one node for the single input
                    // passed in; an empty list would throw and be handled below.
                    IHierarchicalGridNode<FenladexModuleLanguagesVCollection, FenladexModuleLanguagesVEntity> baseNode = baseEntityNodes.First();

                    // No related entities are added, and the entity itself is listed as excluded
                    // so it does not appear under its own node.
                    this.DocumentManager.AppendRelatedEntityNodes(
                        baseNode,
                        new HierarchicalManagerRelatedEntityInput[] { },
                        new HierarchicalManagerExcludedRelatedEntityInput[] { new HierarchicalManagerExcludedRelatedEntityInput(FenladexModuleLanguagesVEntity.Meta, null ) }
                    );
                }
            }
            catch (Exception ex)
            {
                // Initialization failures are reported and swallowed, leaving whatever part of the
                // document was already built.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null);
            }
        }
    }
}
