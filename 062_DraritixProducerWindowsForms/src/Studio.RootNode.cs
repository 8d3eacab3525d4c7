/*
 * Adds top-level nodes to the studio's tree view, either one node rebuilt from an existing tree
 * node or the standard sections the current user is allowed to manage. When a node is given, its
 * DisplayCache tag is read to set the shared application, table, column, index, view, module,
 * glossary, language, code, user, function and role fields of Studio. The context comes from the
 * fetch kind and the node's ancestors, or from the entity stored on the node. Each added node gets
 * a single loading child so the tree can show it as expandable. Any exception is passed to the
 * utility's unexpected-exception handler and not raised again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Draritix.Windows.Forms.General;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The studio.
  /// </summary>
  public partial class Studio : Control, IDocumentManager
  {
    /// <summary>
    /// The older Studio's form, with a text for the tree's state (its icon's or a failed connection's), which the roots
    /// that the tree shows have no place for.
    /// </summary>
    public void SetRootNode(TreeNode rootNode, string text)
    {
      // The cast is needed because a bare null would match both the string and the dictionary
      // overload, so the call would not compile. With the cast, this form calls the main overload
      // with no dictionary, and text is not passed on.
      SetRootNode(rootNode, (Dictionary<string, string>)null);
    }

    /// <summary>
    /// Sets the root node.
    /// </summary>
    /// <param name="rootNode">The root node.</param>
    /// <param name="rootNodes">The root nodes.</param>
    public void SetRootNode(TreeNode rootNode = null, Dictionary<string, string> rootNodes = null)
    {
      // Every failure below, including a bad cast of the node's Tag, ends in the catch block. The
      // method then returns normally, so callers can't tell whether a node was added.
      try
      {
        // With a node, a single top-level node is added for it and the context fields are updated
        // first. Without one, the standard sections are built instead and the context fields are
        // left untouched.
        if (rootNode != null)
        {
          // Stays empty, so the node rebuilt from rootNode is created with no privilege code,
          // unlike the section nodes below.
          string privilegeCode = "";

          // Dictionary.TryGetValue sets its out argument to null when the key is missing. A
          // dictionary without, say, "fenladex_views" therefore clears viewCodeRoot instead of
          // keeping its earlier value. With no dictionary at all, every field keeps its value
          // until the steps below overwrite it.
          if (rootNodes != null)
          {
            // The application root is loaded first, but any branch below that finds an entity
            // overwrites it. The dictionary value only survives when no later branch assigns
            // applicationCodeRoot.
            rootNodes.TryGetValue("fenladex_applications", out applicationCodeRoot);
            rootNodes.TryGetValue("fenladex_tables", out tableCodeRoot);
            rootNodes.TryGetValue("fenladex_table_columns", out tableColumnNameRoot);
            rootNodes.TryGetValue("fenladex_indexes", out indexNameRoot);
            rootNodes.TryGetValue("fenladex_views", out viewCodeRoot);
            rootNodes.TryGetValue("fenladex_modules", out moduleCodeRoot);
            rootNodes.TryGetValue("fenladex_glossaries", out glossaryCodeRoot);
            rootNodes.TryGetValue("fenladex_languages", out languageCodeRoot);
            rootNodes.TryGetValue("fenladex_codes", out codeCodeRoot);
            rootNodes.TryGetValue("fenladex_users", out userCodeRoot);
            rootNodes.TryGetValue("fenladex_functions", out functionCodeRoot);
            rootNodes.TryGetValue("fenladex_roles", out roleCodeRoot);
          }

          // Holds the fetch kind when the node's FetchTag is a string. It stays empty for entity
          // nodes, and the switch below is only reached when it has been set.
          string fetch = "";

          // A Tag that is not a DisplayCache throws InvalidCastException here. A null Tag gives a
          // null syncConfiguration, which fails on the next member access. Both failures end in
          // the catch block, so no node is added.
          DisplayCache syncConfiguration = (DisplayCache)rootNode.Tag;

          // Becomes the key handed to CreateNode for the rebuilt node. For a category node that is
          // the fetch string, and for an entity node it is the entity itself, so the rebuilt node
          // carries the same kind of key as the original.
          object secondaryKey = null;

          // A string FetchTag marks a category node whose children are fetched by kind. Any other
          // FetchTag, including null, sends control to the entity branch, which reads
          // syncConfiguration.Tag instead.
          if ((syncConfiguration.FetchTag as string) != null)
          {
            fetch = syncConfiguration.FetchTag.ToString();

            secondaryKey = syncConfiguration.FetchTag;

            // Remember selections for subsequent fetches.
            if (rootNode.Parent != null)
            {
              // Each group of fetch kinds sets the fields needed to fetch that category's
              // children. For example, a table-columns node under a table fills the application
              // and table codes from the nearest FenladexTablesVEntity. A fetch kind not listed
              // here changes nothing, and a node with no parent skips the switch altogether.
              switch (fetch)
              {
                case Constants.FetchFenladexApplicationRootTreeNodes:
                case Constants.FetchFenladexApplicationApplicationModuleTreeNodes:
                case Constants.FetchFenladexApplicationApplicationModuleUsageTreeNodes:
                case Constants.FetchFenladexApplicationApplicationGlossaryTreeNodes:
                case Constants.FetchFenladexApplicationCodeTreeNodes:
                case Constants.FetchFenladexApplicationLanguageTreeNodes:

                  // When the helper finds no FenladexApplicationsVEntity, the result is null and
                  // applicationCodeRoot keeps whatever the dictionary or an earlier call left in
                  // it.
                  var validApplications = GetParentNodeAs<FenladexApplicationsVEntity>(rootNode);

                  if (validApplications != null)
                  {
                    applicationCodeRoot = validApplications.apn_code;
                  }

                  break;
                case Constants.FetchFenladexApplicationTableTreeNodes:
                case Constants.FetchFenladexApplicationTableIndexTreeNodes:
                case Constants.FetchFenladexApplicationTableColumnTreeNodes:
                case Constants.FetchFenladexApplicationTableDependentTreeNodes:
                case Constants.FetchFenladexApplicationTableForeignKeyTreeNodes:
                case Constants.FetchFenladexApplicationTableChildReferencesTreeNodes:

                  // All six table sub-categories take their context from the same table entity.
                  // Index, column, dependent, foreign-key and child-reference lists therefore
                  // share one application and table pair.
                  var validTables = GetParentNodeAs<FenladexTablesVEntity>(rootNode);

                  if (validTables != null)
                  {
                    applicationCodeRoot = validTables.apn_code;
                    tableCodeRoot = validTables.tbe_code;
                  }

                  break;
                case Constants.FetchFenladexApplicationTableIndexColumnTreeNodes:

                  // The index-column list needs all three keys (application, table and index
                  // name), so it reads them from the enclosing index entity instead of a table.
                  var validIndexes = GetParentNodeAs<FenladexIndexesVEntity>(rootNode);

                  if (validIndexes != null)
                  {
                    applicationCodeRoot = validIndexes.apn_code;
                    tableCodeRoot = validIndexes.tbe_code;
                    indexNameRoot = validIndexes.idx_name;
                  }

                  break;
                case Constants.FetchFenladexApplicationTableColumnReferencesTreeNodes:

                  // Column references are keyed by the column, so its table and column name are
                  // stored together with the application code.
                  var validColumns = GetParentNodeAs<FenladexTableColumnsVEntity>(rootNode);

                  if (validColumns != null)
                  {
                    applicationCodeRoot = validColumns.apn_code;
                    tableCodeRoot = validColumns.tbe_code;
                    tableColumnNameRoot = validColumns.tcn_name;
                  }

                  break;
                case Constants.FetchFenladexApplicationViewTreeNodes:
                case Constants.FetchFenladexApplicationViewElementTreeNodes:
                case Constants.FetchFenladexApplicationViewColumnTreeNodes:
                case Constants.FetchFenladexApplicationViewColumnReferencesTreeNodes:

                  // View elements, view columns and view column references all use the enclosing
                  // view. Only the application and view codes are set; table fields keep their
                  // previous values.
                  var validViews = GetParentNodeAs<FenladexViewsVEntity>(rootNode);

                  if (validViews != null)
                  {
                    applicationCodeRoot = validViews.apn_code;
                    viewCodeRoot = validViews.viw_code;
                  }

                  break;
                case Constants.FetchFenladexApplicationModuleParameterTreeNodes:

                  // Module parameters and module view usages, just below, read the same module
                  // entity and set the same two fields. The two cases are kept separate but behave
                  // the same.
                  var validModulesParameter = GetParentNodeAs<FenladexModulesVEntity>(rootNode);

                  if (validModulesParameter != null)
                  {
                    applicationCodeRoot = validModulesParameter.apn_code;
                    moduleCodeRoot = validModulesParameter.mde_code;
                  }

                  break;
                case Constants.FetchFenladexApplicationApplicationModuleViewUsageTreeNodes:

                  var validModulesViewUsage = GetParentNodeAs<FenladexModulesVEntity>(rootNode);

                  if (validModulesViewUsage != null)
                  {
                    applicationCodeRoot = validModulesViewUsage.apn_code;
                    moduleCodeRoot = validModulesViewUsage.mde_code;
                  }

                  break;
                case Constants.FetchFenladexApplicationGlossaryTermTreeNodes:

                  // Glossary terms are fetched per glossary, so both the application and glossary
                  // codes are taken from the parent glossary entity.
                  var validApplicationGlossary = GetParentNodeAs<FenladexGlossariesVEntity>(rootNode);

                  if (validApplicationGlossary != null)
                  {
                    applicationCodeRoot = validApplicationGlossary.apn_code;
                    glossaryCodeRoot = validApplicationGlossary.gsy_code;
                  }

                  break;
                case Constants.FetchFenladexApplicationTranslationTreeNodes:

                  // Translations are keyed by application and language, read from the
                  // application-language entity above the node.
                  var validApplicationLanguage = GetParentNodeAs<FenladexApnLanguagesVEntity>(rootNode);

                  if (validApplicationLanguage != null)
                  {
                    applicationCodeRoot = validApplicationLanguage.apn_code;
                    languageCodeRoot = validApplicationLanguage.lge_code;
                  }

                  break;
                case Constants.FetchFenladexApplicationCodeValueTreeNodes:

                  // Code values belong to a code within an application, so both codes are copied
                  // from the parent code entity.
                  var validCodeCode = GetParentNodeAs<FenladexCodesVEntity>(rootNode);

                  if (validCodeCode != null)
                  {
                    applicationCodeRoot = validCodeCode.apn_code;
                    codeCodeRoot = validCodeCode.cde_code;
                  }

                  break;
                case Constants.FetchFenladexApplicationUserTreeNodes:
                case Constants.FetchFenladexApplicationUserRoleTreeNodes:
                case Constants.FetchFenladexApplicationUserPrivilegeTreeNodes:

                  var validUsers = GetParentNodeAs<FenladexUsersVEntity>(rootNode);

                  if (validUsers != null)
                  {
                    // User-related lists set the application root to "*" instead of a single
                    // application code. The same happens for functions and roles below.
                    applicationCodeRoot = "*";
                    userCodeRoot = validUsers.usr_code;
                  }

                  break;
                case Constants.FetchFenladexApplicationFunctionTreeNodes:

                  var validFunctions = GetParentNodeAs<FenladexFunctionsVEntity>(rootNode);

                  if (validFunctions != null)
                  {
                    applicationCodeRoot = "*";
                    functionCodeRoot = validFunctions.ftn_code;
                  }

                  break;
                case Constants.FetchFenladexApplicationRoleTreeNodes:
                case Constants.FetchFenladexApplicationRoleMemberTreeNodes:

                  // Both role lists and role-member lists use the enclosing role. The application
                  // root is "*" as for users and functions.
                  var validRoles = GetParentNodeAs<FenladexRolesVEntity>(rootNode);

                  if (validRoles != null)
                  {
                    applicationCodeRoot = "*";
                    roleCodeRoot = validRoles.rle_code;
                  }

                  break;

              }
            }
          }
          else
          {
            // Entity node: the entity itself becomes the key. The tests below run in order, and
            // the first type that matches sets the fields. If no type matches, every field keeps
            // its current value.
            secondaryKey = syncConfiguration.Tag;

            var applicationTag = syncConfiguration.Tag as FenladexApplicationsVEntity;
            var hasApplication = applicationTag;

            if (hasApplication != null)
            {
              // An application node only sets the application code. Table, view and the other
              // fields keep their previous values.
              applicationCodeRoot = hasApplication.apn_code;
            }
            else
            {
              var tableTag = syncConfiguration.Tag as FenladexTablesVEntity;
              var hasTable = tableTag;

              if (hasTable != null)
              {
                applicationCodeRoot = hasTable.apn_code;
                tableCodeRoot = hasTable.tbe_code;
              }
              else
              {
                var viewTag = syncConfiguration.Tag as FenladexViewsVEntity;
                var hasView = viewTag;

                if (hasView != null)
                {
                  applicationCodeRoot = hasView.apn_code;
                  viewCodeRoot = hasView.viw_code;
                }
                else
                {
                  var moduleTag = syncConfiguration.Tag as FenladexModulesVEntity;
                  var hasModule = moduleTag;

                  if (hasModule != null)
                  {
                    applicationCodeRoot = hasModule.apn_code;
                    moduleCodeRoot = hasModule.mde_code;
                  }
                  else
                  {
                    var glossaryTag = syncConfiguration.Tag as FenladexGlossariesVEntity;
                    var hasGlossary = glossaryTag;

                    if (hasGlossary != null)
                    {
                      // A glossary node only updates the application code and leaves
                      // glossaryCodeRoot as it was. The glossary-term case further down does set
                      // the glossary code.
                      applicationCodeRoot = hasGlossary.apn_code;
                    }
                    else
                    {
                      var languageTag = syncConfiguration.Tag as FenladexApnLanguagesVEntity;
                      var hasLanguage = languageTag;

                      if (hasLanguage != null)
                      {
                        applicationCodeRoot = hasLanguage.apn_code;
                        languageCodeRoot = hasLanguage.lge_code;
                      }
                      else
                      {
                        var codeTag = syncConfiguration.Tag as FenladexCodesVEntity;
                        var hasCode = codeTag;

                        if (hasCode != null)
                        {
                          applicationCodeRoot = hasCode.apn_code;
                          codeCodeRoot = hasCode.cde_code;
                        }
                        else
                        {
                          var applicationUserTag = syncConfiguration.Tag as FenladexApplicationUsersVEntity;
                          var hasApplicationUser = applicationUserTag;

                          if (hasApplicationUser != null)
                          {
                            // An application-user entity gives both the application and the user
                            // code, unlike the user fetch kinds above, which use "*".
                            applicationCodeRoot = hasApplicationUser.apn_code;
                            userCodeRoot = hasApplicationUser.usr_code;
                          }
                          else
                          {
                            var tableColumnTag = syncConfiguration.Tag as FenladexTableColumnsVEntity;
                            var hasTableColumnName = tableColumnTag;

                            if (hasTableColumnName != null)
                            {
                              applicationCodeRoot = hasTableColumnName.apn_code;
                              tableCodeRoot = hasTableColumnName.tbe_code;
                              tableColumnNameRoot = hasTableColumnName.tcn_name;
                            }
                            else
                            {
                              var indexTag = syncConfiguration.Tag as FenladexIndexesVEntity;
                              var hasIndexName = indexTag;

                              if (hasIndexName != null)
                              {
                                applicationCodeRoot = hasIndexName.apn_code;
                                tableCodeRoot = hasIndexName.tbe_code;
                                indexNameRoot = hasIndexName.idx_name;
                              }
                              else
                              {
                                var foreignKeyTag = syncConfiguration.Tag as FenladexRefConstraintsVEntity;
                                var hasForeignKey = foreignKeyTag;

                                if (hasForeignKey != null)
                                {
                                  // A reference constraint is stored with its "from" side, meaning
                                  // the application and table that hold the foreign key.
                                  applicationCodeRoot = hasForeignKey.apn_from_code;
                                  tableCodeRoot = hasForeignKey.tbe_from_code;
                                }
                                else
                                {
                                  var childReferenceTag = syncConfiguration.Tag as FenladexRefConstraintsVvREntity;
                                  var hasTableChildReferences = childReferenceTag;

                                  if (hasTableChildReferences != null)
                                  {
                                    applicationCodeRoot = hasTableChildReferences.apn_code;
                                    tableCodeRoot = hasTableChildReferences.tbe_code;
                                  }
                                  else
                                  {
                                    var indexColumnTag = syncConfiguration.Tag as FenladexIndexColumnsVEntity;
                                    var hasIndexColumn = indexColumnTag;

                                    if (hasIndexColumn != null)
                                    {
                                      // For an index column the application code comes from
                                      // apn_idx_code and the table code from apn_tbe_code, not
                                      // from plain apn_code and tbe_code fields.
                                      applicationCodeRoot = hasIndexColumn.apn_idx_code;
                                      tableCodeRoot = hasIndexColumn.apn_tbe_code;
                                      indexNameRoot = hasIndexColumn.idx_name;
                                    }
                                    else
                                    {
                                      var viewElementTag = syncConfiguration.Tag as FenladexViewElementsVEntity;
                                      var hasViewElement = viewElementTag;

                                      if (hasViewElement != null)
                                      {
                                        // Desired application for the specified view could be different than the
                                        // view.
                                        if (hasViewElement.apn_viw_code != null)
                                        {
                                          // A view element's own view application wins. The
                                          // table's application is the fallback when apn_viw_code
                                          // is null.
                                          applicationCodeRoot = hasViewElement.apn_viw_code;
                                        }
                                        else
                                        {
                                          applicationCodeRoot = hasViewElement.apn_tbe_code;
                                        }

                                        // The view code is set in both cases, so only the
                                        // application code depends on which side is filled.
                                        viewCodeRoot = hasViewElement.viw_code;
                                      }
                                      else
                                      {
                                        var viewColumnTag = syncConfiguration.Tag as FenladexViewColumnsVEntity;
                                        var hasViewColumn = viewColumnTag;

                                        if (hasViewColumn != null)
                                        {
                                          // The same view-column entity can point two ways. With
                                          // the references fetch kind it sets the underlying table
                                          // column (application, table and column name). Otherwise
                                          // it sets the view side (application and view code).
                                          if (syncConfiguration.FetchTag != null && syncConfiguration.FetchTag.ToString().Equals(Constants.FetchFenladexApplicationViewColumnReferencesTreeNodes))
                                          {
                                            applicationCodeRoot = hasViewColumn.apn_tbe_code;
                                            tableCodeRoot = hasViewColumn.tbe_code;
                                            tableColumnNameRoot = hasViewColumn.tcn_name;
                                          }
                                          else
                                          {
                                            applicationCodeRoot = hasViewColumn.apn_viw_code;
                                            viewCodeRoot = hasViewColumn.viw_code;
                                          }
                                        }
                                        else
                                        {
                                          var attributeRuleTag = syncConfiguration.Tag as FenladexAttributeRulesVEntity;
                                          var hasAttributeRule = attributeRuleTag;

                                          if (hasAttributeRule != null)
                                          {
                                            // An attribute rule only affects the application and
                                            // table fields.
                                            applicationCodeRoot = hasAttributeRule.apn_code;
                                            tableCodeRoot = hasAttributeRule.tbe_code;
                                          }
                                          else
                                          {
                                            var moduleViewUsageTag = syncConfiguration.Tag as FenladexModuleViewUsagesVEntity;
                                            var hasModuleViewUsage = moduleViewUsageTag;

                                            if (hasModuleViewUsage != null)
                                            {
                                              // A module view usage resolves to its module when
                                              // the fetch kind is the module view usage list.
                                              // Otherwise it resolves to the used view, each with
                                              // the matching application code.
                                              if (syncConfiguration.FetchTag != null && syncConfiguration.FetchTag.ToString().Equals(Constants.FetchFenladexApplicationApplicationModuleViewUsageTreeNodes))
                                              {
                                                applicationCodeRoot = hasModuleViewUsage.apn_mde_code;
                                                moduleCodeRoot = hasModuleViewUsage.mde_code;
                                              }
                                              else
                                              {
                                                applicationCodeRoot = hasModuleViewUsage.apn_viw_code;
                                                viewCodeRoot = hasModuleViewUsage.viw_code;
                                              }
                                            }
                                            else
                                            {
                                              var moduleParameterTag = syncConfiguration.Tag as FenladexModuleParametersVEntity;
                                              var hasModuleParameter = moduleParameterTag;

                                              if (hasModuleParameter != null)
                                              {
                                                // Module parameters set the same two fields as a
                                                // module node, so the module context is kept for any
                                                // further fetch.
                                                applicationCodeRoot = hasModuleParameter.apn_code;
                                                moduleCodeRoot = hasModuleParameter.mde_code;
                                              }
                                              else
                                              {
                                                var glossaryTermTag = syncConfiguration.Tag as FenladexGlossaryTermsVEntity;
                                                var hasGlossaryTerm = glossaryTermTag;

                                                if (hasGlossaryTerm != null)
                                                {
                                                  // Unlike a bare glossary node, a glossary-term
                                                  // entity sets the glossary code as well as the
                                                  // application.
                                                  applicationCodeRoot = hasGlossaryTerm.apn_code;
                                                  glossaryCodeRoot = hasGlossaryTerm.gsy_code;
                                                }
                                                else
                                                {
                                                  var translationTag = syncConfiguration.Tag as FenladexTranslationsVEntity;
                                                  var hasTranslation = translationTag;

                                                  if (hasTranslation != null)
                                                  {
                                                    // Translations give the application and language
                                                    // pair. Code values, next, give the application and
                                                    // code pair in the same way.
                                                    applicationCodeRoot = hasTranslation.apn_code;
                                                    languageCodeRoot = hasTranslation.lge_code;
                                                  }
                                                  else
                                                  {
                                                    var codeValueTag = syncConfiguration.Tag as FenladexCodeValuesVEntity;
                                                    var hasCodeValue = codeValueTag;

                                                    if (hasCodeValue != null)
                                                    {
                                                      applicationCodeRoot = hasCodeValue.apn_code;
                                                      codeCodeRoot = hasCodeValue.cde_code;
                                                    }
                                                    else
                                                    {
                                                      var userRoleTag = syncConfiguration.Tag as FenladexUserRolesVEntity;
                                                      var hasUserRole = userRoleTag;

                                                      if (hasUserRole != null)
                                                      {
                                                        // A user-role entity sets the user and role codes
                                                        // and leaves applicationCodeRoot unchanged.
                                                        userCodeRoot = hasUserRole.usr_code;
                                                        roleCodeRoot = hasUserRole.rle_code;
                                                      }
                                                      else
                                                      {
                                                        var roleFunctionTag = syncConfiguration.Tag as FenladexRoleFunctionsVEntity;
                                                        var hasRoleFunction = roleFunctionTag;

                                                        if (hasRoleFunction != null)
                                                        {
                                                          // A role-function entity sets the role and function
                                                          // codes and leaves applicationCodeRoot unchanged.
                                                          roleCodeRoot = hasRoleFunction.rle_code;
                                                          functionCodeRoot = hasRoleFunction.ftn_code;
                                                        }
                                                        else
                                                        {
                                                          var partitionUserTag = syncConfiguration.Tag as FenladexPartitionUsersVEntity;
                                                          var hasPartitionUser = partitionUserTag;

                                                          if (hasPartitionUser != null)
                                                          {
                                                            // The last test in the chain. A partition user only
                                                            // sets the user code, and any Tag type not tested
                                                            // above changes no field.
                                                            userCodeRoot = hasPartitionUser.usr_code;
                                                          }
                                                        }
                                                      }
                                                    }
                                                  }
                                                }
                                              }
                                            }
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }

          // The new node copies the text and image indexes of rootNode, takes secondaryKey as its
          // key and has an empty privilege code. It is built with image indexes, while the
          // sections below pass image resources.
          TreeNode loadingTreeNode = CreateNode(
            rootNode.Text,
            privilegeCode,
            secondaryKey,
            "",
            rootNode.ImageIndex,
            rootNode.SelectedImageIndex);

          // A single child with the translated loading text makes the tree view draw an expander
          // on a node whose real children have not been fetched yet.
          TreeNode temp = loadingTreeNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

          // The node is always added at the top level of treeView1, whatever depth rootNode had in
          // its own tree.
          var node = treeView1.Nodes.Add(loadingTreeNode);
        }
        else
        {
          // Each section is added only when the user holds its privilege, so a user with none of
          // them gets an empty tree. The order of these blocks sets the display order:
          // applications, security, setup, administration.
          if (UtilityBase.Current.IsUserPrivileged(Constants.XlIsFenladexApnApplicationsManage))
          {
            // The privilege code is passed along with the fetch kind, so the section node carries
            // the privilege that allowed it to be added.
            TreeNode applicationsTreeNode = CreateNode(
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_applications,
              Constants.XlIsFenladexApnApplicationsManage,
              Constants.FetchFenladexApplicationRootTreeNodes,
              "",
              Properties.Resources.applications_16,
              Properties.Resources.applications_32);

            // As with the rebuilt node, the loading child makes the section expandable before its
            // content is fetched.
            TreeNode tempApplications = applicationsTreeNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

            var nodeA = treeView1.Nodes.Add(applicationsTreeNode);
          }

          if (UtilityBase.Current.IsUserPrivileged(Constants.XlIsFenladexApnSecurityManage))
          {
            // Security is gated by its own privilege and uses the security root fetch kind.
            TreeNode securityTreeNode = CreateNode(
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_security,
              Constants.XlIsFenladexApnSecurityManage,
              Constants.FetchFenladexApplicationSecurityRootTreeNodes,
              "",
              Properties.Resources.key_16,
              Properties.Resources.key_32);

            TreeNode tempSecurity = securityTreeNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

            var nodeS = treeView1.Nodes.Add(securityTreeNode);
          }

          if (UtilityBase.Current.IsUserPrivileged(Constants.XlIsFenladexSetupManage))
          {
            // Setup and administration, below, both check Constants.XlIsFenladexSetupManage. A
            // user either sees both sections or neither.
            TreeNode setupTreeNode = CreateNode(
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_setup,
              Constants.XlIsFenladexSetupManage,
              Constants.FetchFenladexApplicationSetupRootTreeNodes,
              "",
              Properties.Resources.setup_16,
              Properties.Resources.setup_32);

            TreeNode tempSetup = setupTreeNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

            var nodes = treeView1.Nodes.Add(setupTreeNode);
          }

          if (UtilityBase.Current.IsUserPrivileged(Constants.XlIsFenladexSetupManage))
          {
            // The administration node passes the setup privilege code to CreateNode, the same code
            // that gated it above.
            TreeNode administrationTreeNode = CreateNode(
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_administration,
              Constants.XlIsFenladexSetupManage,
              Constants.FetchFenladexApplicationAdministrationRootTreeNodes,
              "",
              Properties.Resources.administration_16,
              Properties.Resources.administration_32);

            TreeNode tempAdministration = administrationTreeNode.Nodes.Add(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_studio_loading);

            var nodea = treeView1.Nodes.Add(administrationTreeNode);
          }
        }
      }
      catch (Exception ex)
      {
        // The handler is given the exception. Its result is stored but not used, so the exception
        // is not thrown again and the method returns normally.
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }
  }
}
