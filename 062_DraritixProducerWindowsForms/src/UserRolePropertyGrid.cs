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
    /// Presents a consistent way to generate user interfaces for the FENLADEX_USER_ROLES_V object.
    /// </summary>
    public class UserRolePropertyGrid : PropertyGridBase<
        FenladexUserRolesVCollection,
        FenladexUserRolesVEntity,
        FenladexUserRolesVFactory,
        FenladexUserRolesVFields,
        FenladexUserRolesVRelations>
    {
        /// <summary>
        /// Cell definitions.
        /// </summary>
        private static PropertyCategoryDefinitionCollection cellDefinitions;

        /// <summary>
        /// Instantiates to order.
        /// </summary>
        static UserRolePropertyGrid()
        {
            // Built once per type and shared by every user role grid instance.
            cellDefinitions = new PropertyCategoryDefinitionCollection();

            PropertyCategoryDefinition itemsCategoryDefinition = cellDefinitions.Add(
                "$fenladex_general",
                DataContext.Current.TranslationKeys.fenladex_general);

            // The user code cell is a pick list: rows come from the user pick list factory,
            // showing the label field and storing the code field.
            itemsCategoryDefinition.Add(
                FenladexUserRolesVFields.Current.usr_code,null, PropertyFieldOptions.None,null,null,null,null,null,DataContext.Current.FenladexUsrPicklistRFactory,FenladexUsrPicklistRFields.Current.usr_label,FenladexUsrPicklistRFields.Current.usr_code,null,null,true,null);
            // The role code cell works the same way, displaying the role label while the role code
            // is what is stored.
            itemsCategoryDefinition.Add(
                FenladexUserRolesVFields.Current.rle_code,null, PropertyFieldOptions.None,null,null,null,null,null,DataContext.Current.FenladexRlePicklistRFactory,FenladexRlePicklistRFields.Current.rle_label,FenladexRlePicklistRFields.Current.rle_code,null,null,true,null);
            // Documentation has no pick list source and is entered as free text.
            itemsCategoryDefinition.Add(
                FenladexUserRolesVFields.Current.ure_documentation,null, PropertyFieldOptions.None,null,null,null,null,null,null,null,null,null,null,true,null);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UserRolePropertyGrid()
        : base(cellDefinitions, "$fenladex_user_roles_v")
        { }

        /// <summary>
        /// Returns the factory for the fields in this entity.
        /// </summary>
        public override
        FenladexUserRolesVFactory Factory
        {
            get
            {
                return DataContext.Current.FenladexUserRolesVFactory;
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
                return "$fenladex_user_roles_v";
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
                // A null selection returns null before the base conversion is tried.
                if ( dataItem == null )
                {
                    return null;
                }

                return base.ConvertDataItemToEntity(dataItem);
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed; the caller sees null.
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
                // The result alone decides whether nodes are built; the out flag is never
                // consulted.
                bool queryPrivilegesAreSatisfied = UtilityBase.Current.IsUserPrivileged("$fenladex_user_roles_v", out userIsPrivilegedForComponent);

                if (queryPrivilegesAreSatisfied)
                {
                    IList<IHierarchicalGridNode<FenladexUserRolesVCollection, FenladexUserRolesVEntity>>
                    baseEntityNodes = this.DocumentManager.AppendBaseEntityNodes(
                        this.MainRootNode,
                            new [] { new HierarchicalManagerBaseEntityInput(
                                FenladexUserRolesVEntity.Meta
                                , FenladexUserRolesVEntity.Meta.PkFields
                                , "$base_fenladex_user_roles_v"
                                , this.DataContext.TranslationKeys.fenladex_user_roles_v
                                , this.MainDocumentComponentKind) }
                    );

                    // Assumes one node comes back for the one base input; an empty list would
                    // throw and be handled below.
                    IHierarchicalGridNode<FenladexUserRolesVCollection, FenladexUserRolesVEntity> baseNode = baseEntityNodes.First();

                    // The entity is excluded from its own related nodes and no other relations are
                    // added.
                    this.DocumentManager.AppendRelatedEntityNodes(
                        baseNode,
                        new HierarchicalManagerRelatedEntityInput[] { },
                        new HierarchicalManagerExcludedRelatedEntityInput[] { new HierarchicalManagerExcludedRelatedEntityInput(FenladexUserRolesVEntity.Meta, null ) }
                    );
                }
            }
            catch (Exception ex)
            {
                // Initialization errors are reported without rethrowing.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null);
            }
        }
    }
}
