/*
 * Builds the property grid for settings entities. The static constructor fills one shared,
 * type-wide list of cell definitions, a single general category with ten settings fields, and
 * every instance hands it to the base together with the "$fenladex_settings_v" key. The same key
 * serves as the help topic and as the privilege name checked in InitializeDocument. That method
 * adds one base-entity node under the main root when the check passes, then excludes the entity
 * from its own related nodes. Exceptions in the overrides go to
 * UtilityBase.Current.HandleUnexpectedException rather than propagating.
 */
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
    /// Presents a consistent way to generate user interfaces for the FENLADEX_SETTINGS_V object.
    /// </summary>
    public class SettingsPropertyGrid : PropertyGridBase<
        FenladexSettingsVCollection,
        FenladexSettingsVEntity,
        FenladexSettingsVFactory,
        FenladexSettingsVFields,
        FenladexSettingsVRelations>
    {
        /// <summary>
        /// Cell definitions.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        /// <summary>
        /// Instantiates to order.
        /// </summary>
        static SettingsPropertyGrid()
        {
            // Runs once, before the type is first used, so all instances share this collection; an
            // exception here, such as DataContext.Current being unavailable, surfaces as a
            // TypeInitializationException.
            cellDefinitions = new PropertyCategoryDefinitionCollection();

            // Add returns the new category, which receives the field definitions below; the first
            // argument is the key, the second the translated label.
            PropertyCategoryDefinition itemsCategoryDefinition = cellDefinitions.Add(
                "$fenladex_general",
                DataContext.Current.TranslationKeys.fenladex_general);

            // The ninth to eleventh arguments stay null for every field here; the user roles grid
            // fills these slots with a picklist factory and its label and code fields.
            itemsCategoryDefinition.Add(
                FenladexSettingsVFields.Current.stg_shared_flag,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexSettingsVFields.Current.stg_max_age_password_days,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexSettingsVFields.Current.stg_authentication_order,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexSettingsVFields.Current.stg_ldap_dn_system,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexSettingsVFields.Current.stg_ldap_dn,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexSettingsVFields.Current.stg_ldap_host,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexSettingsVFields.Current.stg_ldap_port,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexSettingsVFields.Current.stg_ldap_ssl_flag,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexSettingsVFields.Current.stg_ldap_wallet_file,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
            itemsCategoryDefinition.Add(
                FenladexSettingsVFields.Current.stg_ldap_wallet_pwd,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsPropertyGrid()
        : base(cellDefinitions, "$fenladex_settings_v")
        { }

        /// <summary>
        /// Returns the factory for the fields in this entity.
        /// </summary>
        public override
        FenladexSettingsVFactory Factory
        {
            get
            {
                // Read from DataContext.Current on every get rather than cached.
                return DataContext.Current.FenladexSettingsVFactory;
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
                // Must match the key passed to the base constructor and the privilege name in
                // InitializeDocument.
                return "$fenladex_settings_v";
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
                // A null item returns at once, so the base conversion never receives null.
                if ( dataItem == null )
                {
                    return null;
                }

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                // The handler's result is not acted on; control falls through to the final return
                // null.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex, true, null, false, null);
            }

            // Reached only when the base conversion threw.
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
                // Only the return value decides whether the document is built.
                bool queryPrivilegesAreSatisfied = UtilityBase.Current.IsUserPrivileged("$fenladex_settings_v", out userIsPrivilegedForComponent);

                // When the check fails, nothing is appended and the document stays without entity
                // nodes.
                if (queryPrivilegesAreSatisfied)
                {
                    // One input yields the node list; the primary key fields from the entity
                    // metadata identify its rows.
                    IList<IHierarchicalGridNode<FenladexSettingsVCollection, FenladexSettingsVEntity>>
                    baseEntityNodes = this.DocumentManager.AppendBaseEntityNodes(
                        this.MainRootNode,
                            new [] { new HierarchicalManagerBaseEntityInput(
                                FenladexSettingsVEntity.Meta
                                , FenladexSettingsVEntity.Meta.PkFields
                                , "$base_fenladex_settings_v"
                                , this.DataContext.TranslationKeys.fenladex_settings_v
                                , this.MainDocumentComponentKind) }
                    );

                    // First throws InvalidOperationException on an empty list, which the catch
                    // below then handles.
                    IHierarchicalGridNode<FenladexSettingsVCollection, FenladexSettingsVEntity> baseNode = baseEntityNodes.First();

                    // No related entities are added, and the entity's own metadata is excluded, so
                    // the base node gets no related child nodes.
                    this.DocumentManager.AppendRelatedEntityNodes(
                        baseNode,
                        new HierarchicalManagerRelatedEntityInput[] { },
                        new HierarchicalManagerExcludedRelatedEntityInput[] { new HierarchicalManagerExcludedRelatedEntityInput(FenladexSettingsVEntity.Meta, null ) }
                    );
                }
            }
            catch (Exception ex)
            {
                // Setup failures are reported here, and the method returns without throwing.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null);
            }
        }
    }
}
