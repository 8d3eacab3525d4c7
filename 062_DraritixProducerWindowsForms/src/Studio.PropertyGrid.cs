/*
 * Turns a selected tree node into the pair of controls shown for it. It reads the DisplayCache
 * held in the node's Tag and walks one ordered if/else chain over the runtime type of the cached
 * object. Each branch builds a fresh list and grid and hands them to SetCollectionControls or
 * SetEntityControls, together with a privilege flag read from UtilityBase.Current; those helpers
 * fill the two out parameters. Several collection branches first test the DisplayCache FetchTag to
 * choose the type argument GetParentNodeAs uses to find the owning entity. The
 * reference-constraint branches also compare FetchTag strings, either on the node itself or on its
 * parent. UtilityBase.Current serves both the privilege checks and the error reporting in the
 * catch.
 */
using System;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Lists;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  public partial class Studio
  {
    /// <summary>
    /// Chooses the list and property grid for the selected tree node from the runtime type of the
    /// object cached in its DisplayCache. A collection gets a list plus a grid, and a single entity
    /// gets a grid only. Any failure is reported through the unexpected-exception handler, and both
    /// out controls then stay null.
    /// </summary>
    private void CreatePropertyGrid(TreeNode node, out Control contentControl, out Control secundaryContentControl)
      {

      // Both outs are set before the try because the catch swallows the exception. C# needs them
      // definitely assigned on that path, and callers then get null rather than a half-built pair.
      contentControl = null;
      // Any normal return from either helper overwrites both values, because C# requires a method
      // to assign each out parameter before it returns. These nulls can therefore survive only
      // when an exception is thrown.
      secundaryContentControl = null;

      // The try covers the DisplayCache cast and every FetchTag and Parent lookup. It also covers
      // each list and grid constructor, each IsUserPrivileged call and each helper call, so a
      // failure in any of them reaches the single catch at the end instead of the caller.
      try
      {
        // The node's Tag must be a DisplayCache. Any other type throws InvalidCastException here.
        // A null Tag gives a null dc, which fails on the next line, and the catch below handles
        // both cases.
        DisplayCache dc = (DisplayCache)node.Tag;

        // Branches are tested in order and the first match wins. Each test uses "as", so a
        // subclass of a listed type matches its base's branch. A new type derived from one already
        // listed must therefore be placed above it.
        if (dc.Tag as Draritix.Producer.Data.FenladexApplicationsVCollection != null)
        {
          // Every selection creates a new list and grid. The privilege flag is read again on each
          // call, so a change in rights takes effect on the next pick. The last argument is null
          // because this collection is passed no parent entity.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexApplicationsVCollection)dc.Tag,
            new ApplicationList(),
            new ApplicationPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_APPLICATION"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexApplicationsVEntity != null)
        {
          // An entity gets only a property grid, so the secondary control is left to
          // SetEntityControls.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexApplicationsVEntity)dc.Tag,
            new ApplicationPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_APPLICATION"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexTablesVCollection != null)
        {
          // Tables use MODULE_TABLE, the same key the table column branches check further down the
          // chain, so one right governs both the table level and the column level.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexTablesVCollection)dc.Tag,
            new TableList(),
            new TablePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_TABLE"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexTablesVEntity != null)
        {
          // Arguments are evaluated left to right, so the grid is constructed before
          // IsUserPrivileged runs. The grid therefore exists whether the flag comes back true or
          // false, and what the flag restricts is left to SetEntityControls.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexTablesVEntity)dc.Tag,
            new TablePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_TABLE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexViewsVCollection != null)
        {
          // Views are checked against MODULE_VIEW. The view column branches below reuse that key,
          // while the view element branches use MODULE_META_COLUMN_FEATURE.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexViewsVCollection)dc.Tag,
            new ViewList(),
            new ViewPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_VIEW"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexViewsVEntity != null)
        {
          // The single view entity gets its own ViewPropertyGrid. No instance is shared with the
          // collection branch above, because each branch that runs constructs its own grid.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexViewsVEntity)dc.Tag,
            new ViewPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_VIEW"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexModulesVCollection != null)
        {
          // Modules use MODULE_MODULE_MOD, which the module language branches later in the chain
          // share. Module parameters check MODULE_MODULE_PARAM instead.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexModulesVCollection)dc.Tag,
            new ModuleList(),
            new ModulePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_MODULE_MOD"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexModulesVEntity != null)
        {
          // As in every entity branch, the cast repeats the type already tested with "as". It
          // cannot fail here, because the test above matched only if dc.Tag is of this type.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexModulesVEntity)dc.Tag,
            new ModulePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_MODULE_MOD"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexGlossariesVCollection != null)
        {
          // Glossaries and glossary terms both check MODULE_GLOSSARY. The space before each
          // argument list is formatting only and does not change the call.
          SetCollectionControls (
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexGlossariesVCollection)dc.Tag,
            new GlossaryList (),
            new GlossaryPropertyGrid (),
            UtilityBase.Current.IsUserPrivileged ("MODULE_GLOSSARY"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexGlossariesVEntity != null)
        {
          // A glossary entity uses the same GlossaryPropertyGrid type that the collection branch
          // above passes, so a change to that grid class affects both cases.
          SetEntityControls (node,
            out contentControl,
            out secundaryContentControl,
            (FenladexGlossariesVEntity)dc.Tag,
            new GlossaryPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged ("MODULE_GLOSSARY"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexApnLanguagesVCollection != null)
          {
          // Application language collections are guarded by MODULE_APPLICATION, the key used for
          // applications. Top-level languages further down check MODULE_META_LANGUAGE_FEATURE.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexApnLanguagesVCollection)dc.Tag,
            new ApplicationLanguageList(),
            new ApplicationLanguagePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_APPLICATION"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexApnLanguagesVEntity != null)
          {
          // Each entity call passes six arguments. Unlike SetCollectionControls, there is no
          // owning-entity argument, so a single entity never triggers a parent lookup.
          SetEntityControls (node,
            out contentControl,
            out secundaryContentControl,
            (FenladexApnLanguagesVEntity)dc.Tag,
            new ApplicationLanguagePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged ("MODULE_APPLICATION"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexCodesVCollection != null)
        {
          // Codes and code values share MODULE_CODE, and both collection branches pass null as the
          // owning entity.
          SetCollectionControls (
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexCodesVCollection)dc.Tag,
            new CodeList (),
            new CodePropertyGrid (),
            UtilityBase.Current.IsUserPrivileged ("MODULE_CODE"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexCodesVEntity != null)
        {
          // The privilege string matches the one in the collection branch above. Both literals
          // must change together if a code-specific key is ever renamed.
          SetEntityControls (node,
            out contentControl,
            out secundaryContentControl,
            (FenladexCodesVEntity)dc.Tag,
            new CodePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged ("MODULE_CODE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexTableColumnsVCollection != null)
          {
          // Table columns come after tables in the chain. Both pass null as the owner, so this
          // call hands the column list no table entity.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexTableColumnsVCollection)dc.Tag,
            new TableColumnList(),
            new TableColumnPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_TABLE"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexTableColumnsVEntity != null)
          {
          // A single table column node is matched by type alone. Its parent node is not inspected
          // here, unlike in the reference-constraint entity branches.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexTableColumnsVEntity)dc.Tag,
            new TableColumnPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_TABLE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexIndexesVCollection != null)
          {
          // Indexes are guarded by MODULE_FOREIGN. The same key is used for index columns and for
          // the FENLADEX_REF_CONSTRAINTS variant of reference constraints.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexIndexesVCollection)dc.Tag,
            new IndexList(),
            new IndexPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_FOREIGN"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexIndexesVEntity != null)
          {
          // If dc.Tag itself is null, every "as" test in the chain yields null and no branch
          // matches. Control then reaches the final throw, and the catch reports it like any other
          // failure.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexIndexesVEntity)dc.Tag,
            new IndexPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_FOREIGN"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexIndexColumnsVCollection != null)
          {
          // Index columns pass IndexColumnList and IndexColumnPropertyGrid. Because arguments run
          // left to right, the list is constructed before the grid, and both are constructed
          // before the privilege check.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexIndexColumnsVCollection)dc.Tag,
            new IndexColumnList(),
            new IndexColumnPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_FOREIGN"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexIndexColumnsVEntity != null)
          {
          // This branch is reached only after every earlier type test has failed. Its place in the
          // chain matters only if its type is related to a type tested above.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexIndexColumnsVEntity)dc.Tag,
            new IndexColumnPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_FOREIGN"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexRefConstraintsVCollection != null && dc.FetchTag.ToString() == "FENLADEX_REF_CONSTRAINTS")
            {
            // FenladexRefConstraintsVCollection backs two different tree nodes. The collection's
            // FetchTag tells them apart, and each one gets its own list, grid and privilege. If a
            // collection has neither FetchTag, it matches none of these branches and ends at the
            // "Unexpected catalog object" throw.
            SetCollectionControls(
              node,
              out contentControl,
              out secundaryContentControl,
              (FenladexRefConstraintsVCollection)dc.Tag,
              new RefConstraintList(),
              new RefConstraintPropertyGrid(),
              UtilityBase.Current.IsUserPrivileged ("MODULE_FOREIGN"),
              null);
            }
        else if (dc.Tag as Draritix.Producer.Data.FenladexRefConstraintsVEntity != null && (node.Parent.Tag as DisplayCache).FetchTag.ToString() == "FENLADEX_REF_CONSTRAINTS")
            {
            // A single constraint carries no FetchTag of its own, so the parent node's
            // DisplayCache decides which grid to use. A node without a parent, or a parent whose
            // Tag is not a DisplayCache, causes a NullReferenceException that is caught below.
            SetEntityControls(node,
              out contentControl,
              out secundaryContentControl,
              (FenladexRefConstraintsVEntity)dc.Tag,
              new RefConstraintPropertyGrid(),
              UtilityBase.Current.IsUserPrivileged("MODULE_FOREIGN"));
            }
        else if (dc.Tag as Draritix.Producer.Data.FenladexRefConstraintsVCollection != null && dc.FetchTag.ToString() == "FENLADEX_REF_CONSTRAINTS_VV_R")
            {
            // This is the same collection type as the branch above, reached under the
            // FENLADEX_REF_CONSTRAINTS_VV_R fetch. It uses the VvR list and grid and is guarded by
            // MODULE_VIEW_RELATION instead of MODULE_FOREIGN.
            SetCollectionControls(
              node,
              out contentControl,
              out secundaryContentControl,
              (FenladexRefConstraintsVCollection)dc.Tag,
              new RefConstraintVvRList(),
              new RefConstraintVvRPropertyGrid(),
              UtilityBase.Current.IsUserPrivileged ("MODULE_VIEW_RELATION"),
              null);
            }
        else if (dc.Tag as Draritix.Producer.Data.FenladexRefConstraintsVEntity != null && (node.Parent.Tag as DisplayCache).FetchTag.ToString() == "FENLADEX_REF_CONSTRAINTS_VV_R")
            {
            // This entity also matches on the parent's FetchTag. It must stay after the
            // FENLADEX_REF_CONSTRAINTS entity test, because the two differ only in that string.
            SetEntityControls(node,
              out contentControl,
              out secundaryContentControl,
              (FenladexRefConstraintsVEntity)dc.Tag,
              new RefConstraintVvRPropertyGrid(),
              UtilityBase.Current.IsUserPrivileged("MODULE_VIEW_RELATION"));
            }
        else if (dc.Tag as Draritix.Producer.Data.FenladexViewElementsVCollection != null)
          {
          // View elements use MODULE_META_COLUMN_FEATURE. The view column branches just below
          // check MODULE_VIEW.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexViewElementsVCollection)dc.Tag,
            new ViewElementList(),
            new ViewElementPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_META_COLUMN_FEATURE"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexViewElementsVEntity != null)
          {
          // The entity branch repeats MODULE_META_COLUMN_FEATURE, so one privilege covers both the
          // element list and a single element's grid.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexViewElementsVEntity)dc.Tag,
            new ViewElementPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_META_COLUMN_FEATURE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexViewColumnsVCollection != null)
          {
          // View columns reuse MODULE_VIEW from the view branches near the top of the chain, and
          // they pass null for the owner.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexViewColumnsVCollection)dc.Tag,
            new ViewColumnList(),
            new ViewColumnPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_VIEW"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexViewColumnsVEntity != null)
          {
          // A single view column gets its own ViewColumnPropertyGrid, the same type the collection
          // branch above passes.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexViewColumnsVEntity)dc.Tag,
            new ViewColumnPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_VIEW"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexAttributeRulesVCollection != null)
          {
          // Attribute rules are checked against MODULE_SPECIAL_RULE. The key string does not
          // follow the type name, so a search by type name will not find it.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexAttributeRulesVCollection)dc.Tag,
            new AttributeRuleList(),
            new AttributeRulePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_SPECIAL_RULE"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexAttributeRulesVEntity != null)
          {
          // This key is repeated as a literal in both attribute rule branches, so renaming it
          // means editing both places.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexAttributeRulesVEntity)dc.Tag,
            new AttributeRulePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_SPECIAL_RULE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexTranslationsVCollection != null)
          {
          // Translations check MODULE_TRANSLATION. Both module view usage branches that follow
          // also pass that key.
          SetCollectionControls (
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexTranslationsVCollection)dc.Tag,
            new TranslationList (),
            new TranslationPropertyGrid (),
            UtilityBase.Current.IsUserPrivileged ("MODULE_TRANSLATION"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexTranslationsVEntity != null)
          {
          // A translation selected on its own is shown through TranslationPropertyGrid under the
          // same MODULE_TRANSLATION flag as its collection.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexTranslationsVEntity)dc.Tag,
            new TranslationPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_TRANSLATION"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexModuleViewUsagesVCollection != null)
          {
          // Module view usages appear under either a view or a module. The FetchTag says which
          // one, so it also says which parent entity type is looked up.
          IEntity parentEntity;
          // For example, a FetchTag of FENLADEX_MODULE_VIEW_USAGES_VV takes the else path and
          // looks for a module. Any other FetchTag, including one not expected here, looks for a
          // view. A null FetchTag throws on ToString, and the catch below reports it.
          if (dc.FetchTag.ToString() != "FENLADEX_MODULE_VIEW_USAGES_VV")
            {
            // The type argument names the owner expected above this node. What GetParentNodeAs
            // returns when the ancestor is of another type is decided inside that helper.
            parentEntity = GetParentNodeAs<FenladexViewsVEntity>(node);
            }
          else
            {
            // This is the module owner for the FENLADEX_MODULE_VIEW_USAGES_VV fetch. The result
            // goes into the same IEntity variable as the view owner.
            parentEntity = GetParentNodeAs<FenladexModulesVEntity>(node);
            }
          // Like the user-role, application-user, role-function and partition-user branches,
          // this call passes the owning entity found above.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexModuleViewUsagesVCollection)dc.Tag,
            new ModuleViewUsageList(),
            new ModuleViewUsagePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_TRANSLATION"),
            parentEntity);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexModuleViewUsagesVEntity != null)
          {
          // A single usage entity gets no parent lookup, so the view-or-module distinction made
          // for the collection does not apply here.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexModuleViewUsagesVEntity)dc.Tag,
            new ModuleViewUsagePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_TRANSLATION"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexModuleParametersVCollection != null)
          {
          // Module parameters use MODULE_MODULE_PARAM, a different key from the MODULE_MODULE_MOD
          // checked for modules, and they pass null for the owner.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexModuleParametersVCollection)dc.Tag,
            new ModuleParameterList(),
            new ModuleParameterPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_MODULE_PARAM"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexModuleParametersVEntity != null)
          {
          // A single module parameter gets the same grid type and the same MODULE_MODULE_PARAM key
          // as its collection.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexModuleParametersVEntity)dc.Tag,
            new ModuleParameterPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_MODULE_PARAM"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexGlossaryTermsVCollection != null)
          {
          // Glossary terms share MODULE_GLOSSARY with glossaries and pass null as the owning
          // entity.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexGlossaryTermsVCollection)dc.Tag,
            new GlossaryTermList(),
            new GlossaryTermPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_GLOSSARY"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexGlossaryTermsVEntity != null)
          {
          // One glossary term is shown through GlossaryTermPropertyGrid under the glossary
          // privilege.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexGlossaryTermsVEntity)dc.Tag,
            new GlossaryTermPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_GLOSSARY"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexCodeValuesVCollection != null)
          {
          // Code values share MODULE_CODE with codes. Their list is CodeValueList, and the owner
          // argument is null.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexCodeValuesVCollection)dc.Tag,
            new CodeValueList(),
            new CodeValuePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_CODE"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexCodeValuesVEntity != null)
          {
          // A single code value uses the same MODULE_CODE key as its collection branch.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexCodeValuesVEntity)dc.Tag,
            new CodeValuePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_CODE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexUsersVCollection != null)
          {
          // Users check MODULE_USER, which also guards the user role and application user branches
          // further down.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexUsersVCollection)dc.Tag,
            new UserList(),
            new UserPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_USER"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexUsersVEntity != null)
          {
          // A single user entity is matched by runtime type only, so a user node lands here
          // whatever its parent is.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexUsersVEntity)dc.Tag,
            new UserPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_USER"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexFunctionsVCollection != null)
          {
          // Functions check MODULE_FUNCTION. The role function branches further down check
          // MODULE_ROLE instead.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexFunctionsVCollection)dc.Tag,
            new FunctionList(),
            new FunctionPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_FUNCTION"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexFunctionsVEntity != null)
          {
          // A single function entity is shown with FunctionPropertyGrid and the MODULE_FUNCTION
          // flag.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexFunctionsVEntity)dc.Tag,
            new FunctionPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_FUNCTION"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexRolesVCollection != null)
          {
          // Roles use MODULE_ROLE, the same key the role function branches pass.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexRolesVCollection)dc.Tag,
            new RoleList(),
            new RolePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_ROLE"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexRolesVEntity != null)
          {
          // A single role entity lands here. FenladexRolesVEntity is also the owner type the user
          // role branch looks for under FENLADEX_ROLE_USERS.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexRolesVEntity)dc.Tag,
            new RolePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_ROLE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexInteractionsVCollection != null)
          {
          // Interactions are guarded by MODULE_COMMENT, a key whose name differs from the type
          // name.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexInteractionsVCollection)dc.Tag,
            new InteractionList(),
            new InteractionPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_COMMENT"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexInteractionsVEntity != null)
          {
          // A single interaction gets InteractionPropertyGrid and the same MODULE_COMMENT flag.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexInteractionsVEntity)dc.Tag,
            new InteractionPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_COMMENT"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexTransactionsVCollection != null)
          {
          // Transactions use MODULE_TRANSACTION and pass null for the owner.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexTransactionsVCollection)dc.Tag,
            new TransactionList(),
            new TransactionPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_TRANSACTION"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexTransactionsVEntity != null)
          {
          // A single transaction entity gets the same grid type and key as its collection.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexTransactionsVEntity)dc.Tag,
            new TransactionPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_TRANSACTION"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexUserRolesVCollection != null)
          {
          // User roles appear under a user or under a role. Any FetchTag other than
          // FENLADEX_ROLE_USERS is treated as the user side.
          IEntity parentEntity;
          // For example, a FetchTag of FENLADEX_ROLE_USERS takes the else path and resolves a
          // role, and any other value resolves a user. ToString is called on FetchTag, so a null
          // FetchTag raises an exception that the catch reports.
          if (dc.FetchTag.ToString() != "FENLADEX_ROLE_USERS")
            {
            // On the user side, the owner is looked up as a FenladexUsersVEntity.
            parentEntity = GetParentNodeAs<FenladexUsersVEntity>(node);
            }
          else
            {
            // The role side is reached only when FetchTag equals FENLADEX_ROLE_USERS exactly. The
            // == operator on strings compares ordinally and is case-sensitive.
            parentEntity = GetParentNodeAs<FenladexRolesVEntity>(node);
            }

          // The owning entity found above is passed on to SetCollectionControls. The owner's type
          // therefore depends on FetchTag and not on the collection type.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexUserRolesVCollection)dc.Tag,
            new UserRoleList(),
            new UserRolePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_USER"),
            parentEntity);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexUserRolesVEntity != null)
          {
          // A single user role entity gets no owner lookup, whichever side of the tree it sits on.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexUserRolesVEntity)dc.Tag,
            new UserRolePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_USER"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexApplicationUsersVCollection != null)
          {
          // The variable is declared without a value. Both arms of the if below assign it, which
          // C# requires before it is passed on.
          IEntity parentEntity;
          // Any FetchTag other than FENLADEX_APPLICATION_USERS is taken to mean the collection hangs
          // under a user.
          if (dc.FetchTag.ToString() != "FENLADEX_APPLICATION_USERS")
            {
            // On the user side, the owner is resolved as a FenladexUsersVEntity.
            parentEntity = GetParentNodeAs<FenladexUsersVEntity>(node);
            }
          else
            {
            // The application side is taken only for the exact FetchTag
            // FENLADEX_APPLICATION_USERS.
            parentEntity = GetParentNodeAs<FenladexApplicationsVEntity>(node);
            }

          // Application users check MODULE_USER, whichever owner type was found above.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexApplicationUsersVCollection)dc.Tag,
            new ApplicationUserList(),
            new ApplicationUserPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_USER"),
            parentEntity);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexApplicationUsersVEntity != null)
          {
          // A single application user entity gets the same MODULE_USER flag and grid type as its
          // collection.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexApplicationUsersVEntity)dc.Tag,
            new ApplicationUserPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_USER"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexRoleFunctionsVCollection != null)
          {
          // Both arms of the if below assign this variable, so it is definitely assigned when it
          // is passed to SetCollectionControls.
          IEntity parentEntity;
          // The test follows the sibling branches. FENLADEX_FUNCTION_ROLES selects
          // the function parent, and every other FetchTag selects the role parent.
          if (dc.FetchTag.ToString() != "FENLADEX_FUNCTION_ROLES")
            {
            // The owner is a role for every FetchTag except FENLADEX_FUNCTION_ROLES.
            parentEntity = GetParentNodeAs<FenladexRolesVEntity>(node);
            }
          else
            {
            // The owner is a function only for FENLADEX_FUNCTION_ROLES.
            parentEntity = GetParentNodeAs<FenladexFunctionsVEntity>(node);
            }

          // Role functions check MODULE_ROLE for both owner types.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexRoleFunctionsVCollection)dc.Tag,
            new RoleFunctionList(),
            new RoleFunctionPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_ROLE"),
            parentEntity);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexRoleFunctionsVEntity != null)
          {
          // A single role function entity is shown with the MODULE_ROLE flag.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexRoleFunctionsVEntity)dc.Tag,
            new RoleFunctionPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_ROLE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexSettingsVCollection != null)
          {
          // Settings use MODULE_SETTING and pass null for the owner.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexSettingsVCollection)dc.Tag,
            new SettingsList(),
            new SettingsPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_SETTING"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexSettingsVEntity != null)
          {
          // A single setting entity uses SettingsPropertyGrid, the same type the collection branch
          // passes.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexSettingsVEntity)dc.Tag,
            new SettingsPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_SETTING"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexLicensesVCollection != null)
          {
          // Licenses check MODULE_LICENSE, which the WsCache branches below also pass.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexLicensesVCollection)dc.Tag,
            new LicenseList(),
            new LicensePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_LICENSE"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexLicensesVEntity != null)
          {
          // A single license entity is shown under MODULE_LICENSE.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexLicensesVEntity)dc.Tag,
            new LicensePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_LICENSE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexWsCacheVCollection != null)
          {
          // WsCache collections are gated by MODULE_LICENSE, and the call passes null for the
          // owner.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexWsCacheVCollection)dc.Tag,
            new WsCacheList(),
            new WsCachePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_LICENSE"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexWsCacheVEntity != null)
          {
          // A single WsCache entity gets the same MODULE_LICENSE flag.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexWsCacheVEntity)dc.Tag,
            new WsCachePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_LICENSE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexLanguagesVCollection != null)
          {
          // Top-level languages check MODULE_META_LANGUAGE_FEATURE, while application languages
          // check MODULE_APPLICATION.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexLanguagesVCollection)dc.Tag,
            new LanguageList(),
            new LanguagePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_META_LANGUAGE_FEATURE"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexLanguagesVEntity != null)
          {
          // A single language entity is shown under the same MODULE_META_LANGUAGE_FEATURE key.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexLanguagesVEntity)dc.Tag,
            new LanguagePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_META_LANGUAGE_FEATURE"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexModuleLanguagesVCollection != null)
          {
          // Module languages reuse MODULE_MODULE_MOD from the module branches and pass null for
          // the owner.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexModuleLanguagesVCollection)dc.Tag,
            new ModuleLanguageList(),
            new ModuleLanguagePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_MODULE_MOD"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexModuleLanguagesVEntity != null)
          {
          // A single module language entity gets the MODULE_MODULE_MOD flag.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexModuleLanguagesVEntity)dc.Tag,
            new ModuleLanguagePropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_MODULE_MOD"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexPartitionsVCollection != null)
          {
          // Partitions use MODULE_PARTITION and pass null for the owner.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexPartitionsVCollection)dc.Tag,
            new PartitionList(),
            new PartitionPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_PARTITION"),
            null);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexPartitionsVEntity != null)
          {
          // A single partition entity lands here. FenladexPartitionsVEntity is also the owner type
          // looked for under the FENLADEX_PARTITION_USERS fetch.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexPartitionsVEntity)dc.Tag,
            new PartitionPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_PARTITION"));
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexPartitionUsersVCollection != null)
          {
          // Both arms of the following if assign this variable before it is passed on.
          IEntity parentEntity;
          // Any FetchTag other than FENLADEX_PARTITION_USERS makes the parent a user. That FetchTag
          // makes it a partition.
          if (dc.FetchTag.ToString() != "FENLADEX_PARTITION_USERS")
            {
            // The owner is a user for every FetchTag other than FENLADEX_PARTITION_USERS.
            parentEntity = GetParentNodeAs<FenladexUsersVEntity>(node);
            }
          else
            {
            // The owner is a partition only for that exact FetchTag.
            parentEntity = GetParentNodeAs<FenladexPartitionsVEntity>(node);
            }

          // Partition users are checked against MODULE_PARTITION_USER, not the MODULE_PARTITION
          // privilege used for partitions themselves.
          SetCollectionControls(
            node,
            out contentControl,
            out secundaryContentControl,
            (FenladexPartitionUsersVCollection)dc.Tag,
            new PartitionUserList(),
            new PartitionUserPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_PARTITION_USER"),
            parentEntity);
          }
        else if (dc.Tag as Draritix.Producer.Data.FenladexPartitionUsersVEntity != null)
          {
          // This is the last entity branch. Any tag type not matched by this point falls through
          // to the else below.
          SetEntityControls(node,
            out contentControl,
            out secundaryContentControl,
            (FenladexPartitionUsersVEntity)dc.Tag,
            new PartitionUserPropertyGrid(),
            UtilityBase.Current.IsUserPrivileged("MODULE_PARTITION_USER"));
          }
        else
          {
          // A tag type with no branch is turned into an exception. It is reported by the same
          // handler as real failures and leaves both controls null.
          throw new Exception("Unexpected catalog object");
          }
        }
      catch (Exception ex)
        {
        // This catch covers every branch, including the throw above. The method therefore never
        // propagates an exception to the tree selection code.
        UtilityBase.Current.HandleUnexpectedException(ex, true, (string)null, true, (string)null);
        }
      }
  }
}
