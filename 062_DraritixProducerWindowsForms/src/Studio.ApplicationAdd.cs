/*
 * Adds one new item to the Studio's navigation tree, beside or under the node the user has
 * selected. The new entity gets its defaults from user settings, translated words and the codes of
 * its ancestor nodes. ApplicationAdd reads the selected node's DisplayCache, checks the factory's
 * insert right, then tries a fixed sequence of branches, one per kind, each guarded by an
 * insert-or-update privilege lookup. The branch that matches moves the selection from an entity to
 * its folder, builds the entity and a tree node with placeholder child folders, and adds the node
 * to the tree. It then simulates a click on the node and queues it in toSaveNodesList with its
 * position. After the branches, the property grid in secundaryContentPanel gets focus on its first
 * editable property; otherwise a message says why nothing was added.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Main user interface.
	/// </summary>
	public partial class Studio : System.Windows.Forms.Control, IDocumentManager
	{
	    /// <summary>
        /// Adds a new application/table/view.
        /// </summary>
        public void ApplicationAdd()
        {
            // Every exception raised while adding is handed to the shared handler with rethrow,
            // prompt and logging all turned off. A failure part-way through therefore leaves the
            // tree in whatever state it had reached, and the user sees no message.
            try
            {
                // Adding only works when the navigation tree has focus, because the selected tree
                // node decides what kind of item is created. If another control has focus, the
                // else branch sends Shift+Left instead.
                if (treeView1.Focused)
                {
                    // The selected node's Tag must be a DisplayCache. Its own Tag holds either a
                    // collection (a folder node) or a single entity (an item node).
                    DisplayCache cache = (DisplayCache)treeView1.SelectedNode.Tag;
                    // This is captured before any branch moves the selection to the parent folder.
                    // Each new node is therefore created with the name of the node that was
                    // selected originally.
                    string parentNodeName = treeView1.SelectedNode.Name;

                    // Starts false because the "&&" in each branch condition skips the privilege
                    // lookup when the Tag is not of that branch's kind. If no branch's kind
                    // matches the selected Tag, this stays false and the "update is not allowed"
                    // message is shown. Once a lookup runs, its out value replaces whatever an
                    // earlier lookup left here.
                    bool privilegedNow = false;
                    // Stays false unless the Tag is a collection or an entity; a DisplayCache
                    // holding anything else ends in the "insert is not allowed" message without
                    // any branch being tried.
                    bool insertAllowed = false;

                    // The insert right is read from the factory of whichever collection or entity
                    // is selected. Any other kind of Tag leaves insertAllowed false, and the
                    // "insert not allowed" message is shown.
                    if (cache.Tag is IEntityCollection)
                    {
                        // The pattern test on the line above guarantees this cast succeeds. The
                        // factory of the collection, not of any entity in it, decides whether a
                        // folder may receive new items.
                        IEntityCollection collection = (IEntityCollection)cache.Tag;
                        // For example, a folder whose factory fields report CanInsert false gets
                        // the "insert is not allowed" message. No privilege lookup is made, so
                        // neither message about update rights can appear for it.
                        insertAllowed = collection.Factory.EntityFields.CanInsert;
                    }
                    else if (cache.Tag is IEntity)
                    {
                        // An item node's entity is tested the same way, so selecting an existing
                        // item asks its own factory. The branches below then treat that entity as
                        // a request to add a sibling.
                        IEntity entity = (IEntity)cache.Tag;
                        // The entity's factory is read, not the parent folder's; the two can
                        // differ only if the tree holds entities whose factories differ from their
                        // folder's.
                        insertAllowed = entity.Factory.EntityFields.CanInsert;
                    }

                    // Passing this check is not enough by itself. Each branch below also asks
                    // IsUserPrivileged for insert/update (":i,u") on its own table before it
                    // creates anything.
                    if (insertAllowed)
                    {
                        // do/while(false) runs once and is used only as a block that "break" can
                        // leave. The first branch that adds an item breaks out, so at most one
                        // item is created per call. The branches are tested in the order written.
                        do
                        {
                            // Each branch applies when the selected Tag is the collection or an
                            // entity of its kind and the privilege lookup succeeds. The lookup's
                            // out value, privilegedNow, then decides whether anything is added.
                            // The same variable is also read after the loop, so a branch that
                            // matches but is not privileged leads to the "update not allowed"
                            // message.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexApplicationsVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexApplicationsVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexApplicationsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                // Applications follow the same pattern as every branch below. If
                                // an entity was selected, the selection moves up to its folder, so
                                // the new item becomes a sibling of the selected one and not its
                                // child.
                                if (privilegedNow)
                                {
                                    // Only an entity selection moves the selection. A selected
                                    // applications folder stays selected, and the new application
                                    // is then still placed under the "applications" root node, not
                                    // under that folder.
                                    if (cache.Tag is Draritix.Producer.Data.FenladexApplicationsVEntity)
                                    {
                                        // Changing SelectedNode also moves the visible selection.
                                        // The cache is then reloaded so that later checks look at
                                        // the folder, not the entity.
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        // Without this reload, cache would still hold the entity's
                                        // DisplayCache. Later reads in this branch, and the focus
                                        // code after the loop, would then see the wrong Tag.
                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }


                                    // The cast assumes that the parent of an application entity
                                    // node is the applications collection node. Any other layout
                                    // throws InvalidCastException, which the outer catch swallows.
                                    Draritix.Producer.Data.FenladexApplicationsVCollection applications = (Draritix.Producer.Data.FenladexApplicationsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    // The entity is created detached: it is only placed in the
                                    // tree and queued, and nothing here writes it to the database.
                                    Draritix.Producer.Data.FenladexApplicationsVEntity application = new Draritix.Producer.Data.FenladexApplicationsVEntity();

                                    // Defaults for a new application come from user settings. They
                                    // are copied one by one, so a setting added later has no
                                    // effect until it is assigned here.
                                    application.apn_ansi_joins_flag = Properties.Settings.Default.ApplicationCreateAnsiJoinsFlag;
                                    // Each flag and column-name default for a new application is a
                                    // separate user setting. Changing a default in the settings
                                    // changes every application created afterwards, but not those
                                    // already in the tree or queue.
                                    application.apn_autocompleted_flag = Properties.Settings.Default.ApplicationCreateAutocompletedFlag;
                                    application.apn_c_column_prefix = Properties.Settings.Default.ApplicationCreateColumnPrefix;
                                    application.apn_c_column_type = Properties.Settings.Default.ApplicationCreateColumnType;
                                    application.apn_c_created_by = Properties.Settings.Default.ApplicationCreateCreatedBy;
                                    application.apn_c_created_in = Properties.Settings.Default.ApplicationCreateCreatedIn;
                                    // The date, session, transaction and user audit columns below
                                    // (created, last updated, created by, updated in, and so on)
                                    // take their column names from settings, so each application
                                    // can name its own audit columns.
                                    application.apn_c_date_created = Properties.Settings.Default.ApplicationCreateDateCreated;
                                    application.apn_c_date_intrf_created = Properties.Settings.Default.ApplicationCreateDateInterfaceCreated;
                                    application.apn_c_date_intrf_last_updated = Properties.Settings.Default.ApplicationCreateDateInterfaceLastUpdated;
                                    application.apn_c_date_last_updated = Properties.Settings.Default.ApplicationCreateDateLastUpdated;
                                    // The history column names (active when filled, start and end
                                    // dates, event, identity) come from settings too, like the
                                    // audit columns above.
                                    application.apn_c_h_active_when_filled = Properties.Settings.Default.ApplicationCreateHActiveWhenFilled;
                                    application.apn_c_h_date_ends = Properties.Settings.Default.ApplicationCreateHDateEnds;
                                    application.apn_c_h_date_starts = Properties.Settings.Default.ApplicationCreateHDateStarts;
                                    application.apn_c_h_event = Properties.Settings.Default.ApplicationCreateHEvent;
                                    application.apn_c_h_identity = Properties.Settings.Default.ApplicationCreateHIdentity;
                                    application.apn_c_h_identity = Properties.Settings.Default.ApplicationCreateHIdentity;
                                    // The icon, identity, label and natural-key column names
                                    // follow, each from its own setting and assigned in the same
                                    // one-to-one way.
                                    application.apn_c_icon = Properties.Settings.Default.ApplicationCreateIcon;
                                    application.apn_c_identity = Properties.Settings.Default.ApplicationCreateIdentity;
                                    application.apn_c_label = Properties.Settings.Default.ApplicationCreateLabel;
                                    application.apn_c_nk = Properties.Settings.Default.ApplicationCreateNk;
                                    // The code column postfix and the two code view templates come
                                    // from settings; the view name template and the view template
                                    // are separate settings.
                                    application.apn_code_column_postfix = Properties.Settings.Default.ApplicationCreateCodeColumnPostFix;
                                    application.apn_code_view_name_template = Properties.Settings.Default.ApplicationCreateCodeViewNameTemplate;
                                    application.apn_code_view_template = Properties.Settings.Default.ApplicationCreateCodeViewTemplate;
                                    // The originating system group and reference, the partition
                                    // column and the session columns follow the same pattern of
                                    // one setting per field.
                                    application.apn_c_orig_system_group = Properties.Settings.Default.ApplicationCreateOriginatingSystemGroup;
                                    application.apn_c_orig_system_reference = Properties.Settings.Default.ApplicationCreateOriginatingSystemReference;
                                    application.apn_c_partition = Properties.Settings.Default.ApplicationCreatePartition;
                                    application.apn_c_session_created = Properties.Settings.Default.ApplicationCreateSessionCreated;
                                    application.apn_c_session_updated = Properties.Settings.Default.ApplicationCreateSessionUpdated;
                                    application.apn_c_transaction_created = Properties.Settings.Default.ApplicationCreateTransactionCreated;
                                    application.apn_c_transaction_updated = Properties.Settings.Default.ApplicationCreateTransactionUpdated;
                                    application.apn_c_updated_by = Properties.Settings.Default.ApplicationCreateUpdatedBy;
                                    application.apn_c_updated_in = Properties.Settings.Default.ApplicationCreateUpdatedIn;
                                    // The header text comes straight from its setting, as every
                                    // other field here does.
                                    application.apn_cvs_header = Properties.Settings.Default.ApplicationCreateCvsHeader;
                                    // The deployed flag of a new application is whatever the
                                    // setting holds, so with that setting on, a brand-new
                                    // application starts marked as deployed.
                                    application.apn_deployed_flag = Properties.Settings.Default.ApplicationCreateDeployedFlag;
                                    // The expression fields from here on read the
                                    // ApplicationCompile… settings, not the ApplicationCreate…
                                    // ones used for the column names above, so the two groups of
                                    // defaults are kept apart in the settings.
                                    application.apn_expr_effective_date = Properties.Settings.Default.ApplicationCompileExprParameterEffectiveDate;
                                    application.apn_expression_point_in_time = Properties.Settings.Default.ApplicationCompileExprParameterPointInTime;
                                    application.apn_expr_get_all_translations = Properties.Settings.Default.ApplicationCompileExprParameterGetAllTranslations;
                                    application.apn_expr_get_last_identity = Properties.Settings.Default.ApplicationCompileExprParameterGetLastIdentity;
                                    application.apn_expr_register_interaction = Properties.Settings.Default.ApplicationCompileExprParameterRegisterInteraction;
                                    application.apn_expr_restricted_logon = Properties.Settings.Default.ApplicationCompileExprParameterRestrictedLogon;
                                    application.apn_expr_session_user_identity = Properties.Settings.Default.ApplicationCompileExprParameterSessionUserIdentity;
                                    application.apn_expr_set_session_info = Properties.Settings.Default.ApplicationCompileExprParameterSetSessionInfo;
                                    application.apn_expr_translate_keys = Properties.Settings.Default.ApplicationCompileExprParameterTranslateKeys;
                                    application.apn_expr_unset_session_info = Properties.Settings.Default.ApplicationCompileExprParameterUnsetSessionInfo;
                                    // The flag column postfix and the two flag values below decide
                                    // how flag columns are named and what their yes and no values
                                    // are for this application.
                                    application.apn_flag_column_postfix = Properties.Settings.Default.ApplicationCreateFlagColumnPostfix;
                                    // The "no" and "yes" values are assigned as separate settings.
                                    // If both settings hold the same value, both states of a flag
                                    // read alike.
                                    application.apn_flag_value_no = Properties.Settings.Default.ApplicationFlagValueNo;
                                    application.apn_flag_value_yes = Properties.Settings.Default.ApplicationFlagValueYes;
                                    // The two include flags decide whether calculated-value and
                                    // natural-key columns are included by default.
                                    application.apn_include_calc_value_flag = Properties.Settings.Default.ApplicationCreateIncludeCalcValueFlag;
                                    application.apn_include_nk_column_flag = Properties.Settings.Default.ApplicationCreateIncludeNkColumnFlag;
                                    // The name is the translated word for "application". Using
                                    // lower and upper case of the same word below lets a new node
                                    // be told apart in the tree.
                                    application.apn_name = DataContext.Current.Translations.fenladex_application;
                                    // The separator used between the parts of a natural key comes
                                    // from its setting.
                                    application.apn_nk_separator_value = Properties.Settings.Default.ApplicationCreateNkSeparator;
                                    // The setting's name, ApplicationCreateNumberFreeColums, is
                                    // used as it stands; renaming it in the settings breaks this
                                    // line at compile time.
                                    application.apn_number_free_columns = Properties.Settings.Default.ApplicationCreateNumberFreeColums;
                                    // The names of the code cache, code, code value, interaction
                                    // and transaction tables are each taken from a setting. A new
                                    // application therefore refers to those tables by the names
                                    // configured when it is created.
                                    application.apn_table_name_code_cache = Properties.Settings.Default.ApplicationCreateTableNameCodeCache;
                                    application.apn_table_name_codes = Properties.Settings.Default.ApplicationCreateTableNameCodes;
                                    application.apn_table_name_code_values = Properties.Settings.Default.ApplicationCreateTableNameCodeValues;
                                    application.apn_table_name_interactions = Properties.Settings.Default.ApplicationCreateTableNameInteractions;
                                    application.apn_table_name_transactions = Properties.Settings.Default.ApplicationCreateTableNameTransactions;
                                    // The language code is set from the translation-language
                                    // setting, not from the language the Studio itself shows.
                                    application.lge_code = Properties.Settings.Default.ApplicationCreateTranslationLanguage;

                                    // The label is the translated word in lower case, a colon,
                                    // then the same word in upper case. For example, "application"
                                    // gives "application:APPLICATION". Every branch builds its
                                    // label this way.
                                    string label = string.Concat(DataContext.Current.Translations.fenladex_application.ToLower(), ":", DataContext.Current.Translations.fenladex_application.ToUpper());

                                    // Both trailing arguments are random numbers below 999999,
                                    // drawn separately for each node. Their meaning is defined by
                                    // CreateNode.
                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexApplicationsVEntity.Metadata.TableName, application, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // Each child folder is added only if the user may insert or
                                    // update in that folder's table. Folders the user has no right
                                    // to are simply absent, and no message is shown.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexTablesVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        // Child folders are built with node.Name as their parent
                                        // name, that is the new application's own node, whereas
                                        // the application node itself received the originally
                                        // selected node's name.
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_data_objects, Draritix.Producer.Data.FenladexTablesVEntity.Metadata.TableName, Resources.TABLE, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        // The single "loading" child gives the folder an expand
                                        // marker in the TreeView even though nothing has been
                                        // fetched yet. The returned node is not used further here.
                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        // The folders are appended in the order of these privilege
                                        // checks. With every right, the children run: data
                                        // objects, business objects, reporting objects, modules,
                                        // languages, codes, application users.
                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The business-objects folder has its own check. Without that
                                    // right, this folder and the reporting-objects folder below
                                    // are both left out, since both ask the same right.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexBusinessObjectsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        // The folder uses the TABLE_BO image, while the reporting
                                        // folder below uses TABLE_REP on the same table name.
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_business_objects, Draritix.Producer.Data.FenladexBusinessObjectsVEntity.Metadata.TableName, Resources.TABLE_BO, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // This folder checks the business-objects privilege and uses
                                    // the business-objects table name, but it shows the
                                    // reporting-objects caption and icon. It is therefore governed
                                    // by the same right as the folder above.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexBusinessObjectsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        // Two sibling folders thus share one table name and differ
                                        // only in caption and image, so code that tells them apart
                                        // must look at more than the table name.
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_reporting_objects, Draritix.Producer.Data.FenladexBusinessObjectsVEntity.Metadata.TableName, Resources.TABLE_REP, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The modules folder is offered only with the insert or update
                                    // right on the modules view.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexModulesVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_modules, Draritix.Producer.Data.FenladexModulesVEntity.Metadata.TableName, Resources.TABLE_MDE, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // This languages folder is tied to the application-languages
                                    // view, not the global languages view, so it lists languages
                                    // per application.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexApnLanguagesVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_languages, Draritix.Producer.Data.FenladexApnLanguagesVEntity.Metadata.TableName, Resources.TABLE_LGE, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The codes folder, like the others, starts with only a
                                    // loading child and gets its real contents later.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexCodesVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_codes, Draritix.Producer.Data.FenladexCodesVEntity.Metadata.TableName, Resources.TABLE_CDE, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // Application users appear here under the application and also
                                    // under each new user, so the same view is reachable from both
                                    // sides.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexApplicationUsersVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_application_users, Draritix.Producer.Data.FenladexApplicationUsersVEntity.Metadata.TableName, Resources.USERS, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // Unlike the other branches, a new application is always
                                    // appended under the root node keyed "applications", not under
                                    // the selected node. A missing key makes the indexer return
                                    // null and the call throw.
                                    int index = treeView1.Nodes["applications"].Nodes.Add(node);

                                    // A left click is simulated on the new node so the same
                                    // handler that shows an existing item's properties shows this
                                    // one. The focus code after the loop depends on this handler
                                    // having filled secundaryContentPanel.
                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    // The node and its position in its parent's collection are
                                    // queued together. The index is the value returned by
                                    // Nodes.Add, so it is only correct while no sibling is
                                    // inserted before it.
                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    // Leaving here skips every later branch. Because privilegedNow
                                    // is true, the focus code after the loop runs next.
                                    break;
                                }
                            }

                            // Tables use the same pattern: the new table joins the selected
                            // table's folder, or the selected folder.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexTablesVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexTablesVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexTablesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                // Tables are reached only when the application branch did not
                                // break, that is when the Tag is not an application or the user
                                // lacks the application right.
                                if (privilegedNow)
                                {
                                    // A selected table means the new table goes into that table's
                                    // folder; a selected tables folder is used as it is.
                                    if (cache.Tag is Draritix.Producer.Data.FenladexTablesVEntity)
                                    {
                                        // Setting SelectedNode here changes what every later
                                        // treeView1.SelectedNode read in this branch refers to:
                                        // the cast, the ancestor search and the node's insertion
                                        // point.
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        // The reload keeps cache in step with the selection, so
                                        // the focus code after the loop reads the folder's
                                        // DisplayCache.
                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }


                                    // The cast runs before the table entity and node are made. A
                                    // folder whose Tag is not a tables collection throws here,
                                    // leaving the tree unchanged apart from the selection move.
                                    Draritix.Producer.Data.FenladexTablesVCollection tables = (Draritix.Producer.Data.FenladexTablesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    // The new table is filled only with fields known before the
                                    // user edits anything; its own properties are filled later in
                                    // the property grid.
                                    Draritix.Producer.Data.FenladexTablesVEntity table = new Draritix.Producer.Data.FenladexTablesVEntity();

                                    // The name keeps the translation's case while the code below
                                    // is lower-cased. For example, "Table" gives name "Table" and
                                    // code "table".
                                    table.tbe_name = DataContext.Current.Translations.fenladex_table;
                                    // ToLower without an argument uses the current culture, so the
                                    // code can differ between cultures. In a Turkish culture, for
                                    // example, an upper-case "I" lower-cases to a dotless "ı".
                                    table.tbe_code = DataContext.Current.Translations.fenladex_table.ToLower();

                                    // The application code is inherited from the nearest ancestor
                                    // application node. With none found, applicationCodeRoot is
                                    // used.
                                    Draritix.Producer.Data.FenladexApplicationsVEntity application = GetParentNodeAs<Draritix.Producer.Data.FenladexApplicationsVEntity>(treeView1.SelectedNode);

                                    // The ancestor search starts from the folder now selected, so
                                    // a table added beside another table finds the same
                                    // application as that table.
                                    if (application == null)
                                    {
                                        // applicationCodeRoot is the Studio's field for this case.
                                        // A table created outside any application node takes
                                        // whatever that field holds.
                                        table.apn_code = applicationCodeRoot;
                                    }
                                    else
                                    {
                                        // Copying the ancestor's apn_code ties the new table to
                                        // that application's code as it stands now; a later change
                                        // of that code does not reach the table.
                                        table.apn_code = application.apn_code;
                                    }

                                    // The create flag and the flags below are read one by one from
                                    // settings, so each default can be switched on its own.
                                    table.tbe_create_flag = Properties.Settings.Default.TableCreateFlag;
                                    table.tbe_autocompleted_flag = Properties.Settings.Default.TableCreateAutocompletedFlag;
                                    table.tbe_derived_flag = Properties.Settings.Default.TableCreateDerivedFlag;
                                    table.tbe_is_interface_flag = Properties.Settings.Default.TableCreateIsInterfaceFlag;
                                    // The two history flags are separate settings: one for
                                    // creating history, one for showing it.
                                    table.tbe_create_history_flag = Properties.Settings.Default.TableCreateCreateHistoryFlag;
                                    table.tbe_show_history_flag = Properties.Settings.Default.TableCreateShowHistoryFlag;
                                    // The four grant flags give select, insert, update and delete
                                    // separately, each from its own setting.
                                    table.tbe_grant_select_flag = Properties.Settings.Default.TableCreateGrantSelectFlag;
                                    table.tbe_grant_insert_flag = Properties.Settings.Default.TableCreateGrantInsertFlag;
                                    table.tbe_grant_update_flag = Properties.Settings.Default.TableCreateGrantUpdateFlag;
                                    table.tbe_grant_delete_flag = Properties.Settings.Default.TableCreateGrantDeleteFlag;
                                    // The default reference columns setting is copied as is into
                                    // the table.
                                    table.tbe_default_ref_columns = Properties.Settings.Default.TableCreateDefaultRefColumns;
                                    // The partition flag of a new table comes from its own
                                    // setting, independent of the application's partition column
                                    // name.
                                    table.tbe_partition_flag = Properties.Settings.Default.TableCreatePartitionFlag;

                                    // For example, if the translation is "Table", the label
                                    // becomes "table:TABLE".
                                    string label = string.Concat(DataContext.Current.Translations.fenladex_table.ToLower(), ":", DataContext.Current.Translations.fenladex_table.ToUpper());

                                    // The node is made before its child folders so that their
                                    // parent name can be node.Name.
                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexTablesVEntity.Metadata.TableName, table, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // A new table's folders follow the order of the checks here:
                                    // used by business objects, columns, indexes, constraints,
                                    // used by constraints, attribute rules.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexBusinessObjectsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_used_by_business_objects, Draritix.Producer.Data.FenladexBusinessObjectsVEntity.Metadata.TableName, Resources.TABLE_BO, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The columns folder is what later lets table columns be added
                                    // under this table, through the table-column branch.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexTableColumnsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_table_columns, Draritix.Producer.Data.FenladexTableColumnsVEntity.Metadata.TableName, Resources.TABLE_TCN, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // Indexes added under this folder later take their application
                                    // and table codes from this table, through the ancestor search
                                    // in the index branch.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexIndexesVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_indexes, Draritix.Producer.Data.FenladexIndexesVEntity.Metadata.TableName, Resources.TABLE_IDX, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The outgoing constraints folder and the "used by" folder
                                    // below share the TABLE_RCT image and differ by view and
                                    // caption.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexRefConstraintsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_ref_constraints, Draritix.Producer.Data.FenladexRefConstraintsVEntity.Metadata.TableName, Resources.TABLE_RCT, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // Nothing can be added under this folder: its branch breaks
                                    // before building anything.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexUsedByRefConstraintsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_used_by_ref_constraints, Draritix.Producer.Data.FenladexUsedByRefConstraintsVEntity.Metadata.TableName, Resources.TABLE_RCT, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // Attribute rules added here later take their codes from this
                                    // table.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexAttributeRulesVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_attribute_rules, Draritix.Producer.Data.FenladexAttributeRulesVEntity.Metadata.TableName, Resources.TABLE_ARE, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // This and all later branches add the new node under the
                                    // folder now selected, which is the parent folder when an
                                    // entity had been selected.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    // The click runs only after the node is in the tree, so the
                                    // handler sees it with its parent.
                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    // If the click handler throws, the outer catch runs first and
                                    // this line is skipped, so the node stays in the tree without
                                    // being queued.
                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    // Ends the search for this call; the view and later branches
                                    // are not tried.
                                    break;
                                }
                            }

                            // The view branch behaves differently depending on which folder holds
                            // the views, as read from the folder cache's FetchTag.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexViewsVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexViewsVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexViewsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                // Views get here only if none of the earlier branches broke out.
                                if (privilegedNow)
                                {
                                    // An entity selection moves up to the views folder, as in the
                                    // other branches, before the folder's FetchTag is read.
                                    if (cache.Tag is Draritix.Producer.Data.FenladexViewsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        // The FetchTag reads below use this reloaded cache, so
                                        // they describe the folder, not the view that was
                                        // selected.
                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // Views are not added under a folder whose FetchTag is "MDE".
                                    // The branch leaves the loop with nothing created, but
                                    // privilegedNow stays true, so the focus code still runs and
                                    // no message is shown. FetchTag must not be null here, because
                                    // ToString is called on it.
                                    if (cache.FetchTag.ToString().Equals("MDE"))
                                    {
                                        break;
                                    }

                                    // The cast takes place after the module-folder check, so a
                                    // folder with FetchTag "MDE" is left before it could throw.
                                    Draritix.Producer.Data.FenladexViewsVCollection views = (Draritix.Producer.Data.FenladexViewsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    // The view's name and code are set from the same translation,
                                    // but with different separators, as the next two lines show.
                                    Draritix.Producer.Data.FenladexViewsVEntity view = new Draritix.Producer.Data.FenladexViewsVEntity();

                                    // Dots in the translated word become colons in the name, and
                                    // colons become dots in the lower-cased code. The two fields
                                    // are therefore built from different separators.
                                    view.viw_name = DataContext.Current.Translations.fenladex_view.Replace('.', ':');
                                    // For example, a translation "a.b:c" gives the name "a:b:c"
                                    // and the code "a.b.c". A translation such as "View" with
                                    // neither separator gives "View" and "view".
                                    view.viw_code = DataContext.Current.Translations.fenladex_view.Replace(':', '.').ToLower();

                                    // A view under a table's folder takes its application code
                                    // from that table. Anywhere else, it takes the code from the
                                    // nearest application.
                                    if (cache.FetchTag.ToString().Equals(Draritix.Producer.Studio.SharedModel.FenladexTablesTableName))
                                    {
                                        // Under a table folder the search looks for a table, so
                                        // the view takes the code of the table it belongs to,
                                        // which may differ from the nearest application only if
                                        // the tree nests them so.
                                        Draritix.Producer.Data.FenladexTablesVEntity table = GetParentNodeAs<Draritix.Producer.Data.FenladexTablesVEntity>(treeView1.SelectedNode);

                                        // Without a table ancestor the view still falls back to
                                        // applicationCodeRoot, as the application search below
                                        // does.
                                        if (table == null)
                                        {
                                            view.apn_code = applicationCodeRoot;
                                        }
                                        else
                                        {
                                            // The table's apn_code is copied, not its tbe_code;
                                            // only the application code reaches the view.
                                            view.apn_code = table.apn_code;
                                        }
                                    }
                                    else
                                    {
                                        // Every other folder, including the views folder, looks
                                        // for the nearest application instead.
                                        Draritix.Producer.Data.FenladexApplicationsVEntity application = GetParentNodeAs<Draritix.Producer.Data.FenladexApplicationsVEntity>(treeView1.SelectedNode);

                                        if (application == null)
                                        {
                                            view.apn_code = applicationCodeRoot;
                                        }
                                        else
                                        {
                                            view.apn_code = application.apn_code;
                                        }
                                    }

                                    // Views listed under the users table get the ViewHardCodedFlag
                                    // default. All others get ViewCreateHardCodedFlag.
                                    if (cache.FetchTag.ToString().Equals(DraritixProducerFormsSharedModel.FenladexUsersTableName))
                                    {
                                        // The check compares FetchTag with
                                        // DraritixProducerFormsSharedModel.FenladexUsersTableName,
                                        // a different holder from the SharedModel used for the
                                        // tables and views comparisons.
                                        view.viw_hard_coded_flag = Properties.Settings.Default.ViewHardCodedFlag;
                                    }
                                    else
                                    {
                                        // Every view not under the users folder gets this default,
                                        // including views under a table folder.
                                        view.viw_hard_coded_flag = Properties.Settings.Default.ViewCreateHardCodedFlag;
                                    }

                                    // The create flag and the four grant flags each come from
                                    // their own view settings, separate from the table settings of
                                    // the same kind.
                                    view.viw_create_flag = Properties.Settings.Default.ViewCreateFlag;
                                    view.viw_grant_select_flag = Properties.Settings.Default.ViewGrantSelectFlag;
                                    view.viw_grant_insert_flag = Properties.Settings.Default.ViewGrantInsertFlag;
                                    view.viw_grant_update_flag = Properties.Settings.Default.ViewGrantUpdateFlag;
                                    view.viw_grant_delete_flag = Properties.Settings.Default.ViewGrantDeleteFlag;
                                    // The temporary-table flag is set by the same rule whatever
                                    // folder holds the view.
                                    view.viw_create_temp_table_flag = Properties.Settings.Default.ViewCreateTempTableFlag;

                                    // For example, a translation "View" gives "view:VIEW". The
                                    // label comes from the raw translation, not from the name or
                                    // the code built above.
                                    string label = string.Concat(DataContext.Current.Translations.fenladex_view.ToLower(), ":", DataContext.Current.Translations.fenladex_view.ToUpper());


                                    // The node is built with the originally selected node's name
                                    // even when the selection has moved to the folder.
                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexViewsVEntity.Metadata.TableName, view, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The set of child folders depends on where the view sits.
                                    // Under a table it gets elements, columns and object usages.
                                    // Under the views table it gets only columns, with a different
                                    // icon. Anywhere else it gets no child folders.
                                    if (cache.FetchTag.ToString().Equals(Draritix.Producer.Studio.SharedModel.FenladexTablesTableName))
                                    {
                                        // Each of the three folders under a table's view has its
                                        // own privilege check, so any subset can appear.
                                        if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexViewElementsVEntity.Metadata.TableName + ":i,u"))
                                        {
                                            TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_elements, Draritix.Producer.Data.FenladexViewElementsVEntity.Metadata.TableName, Resources.TABLE_VET, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                            TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                            int addedIndex = node.Nodes.Add(tableNode);
                                        }

                                        // This columns folder uses the SELECTION image; the one
                                        // under the views folder below uses SELECTION_LIST.
                                        if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexViewColumnsVEntity.Metadata.TableName + ":i,u"))
                                        {
                                            TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_columns, Draritix.Producer.Data.FenladexViewColumnsVEntity.Metadata.TableName, Resources.SELECTION, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                            TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                            int addedIndex = node.Nodes.Add(tableNode);
                                        }

                                        // The object usages folder here uses the IMPACT_ANALYSIS
                                        // image; a module's usages folder uses CODE_SYNTAX.
                                        if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexObjectUsagesVEntity.Metadata.TableName + ":i,u"))
                                        {
                                            TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_object_usages, Draritix.Producer.Data.FenladexObjectUsagesVEntity.Metadata.TableName, Resources.IMPACT_ANALYSIS, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                            TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                            int addedIndex = node.Nodes.Add(tableNode);
                                        }
                                    }
                                    else if (cache.FetchTag.ToString().Equals(Draritix.Producer.Studio.SharedModel.FenladexViewsTableName))
                                    {
                                        // Under the views folder only the columns folder is
                                        // offered; elements and object usages are not.
                                        if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexViewColumnsVEntity.Metadata.TableName + ":i,u"))
                                        {
                                            TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_columns, Draritix.Producer.Data.FenladexViewColumnsVEntity.Metadata.TableName, Resources.SELECTION_LIST, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                            TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                            int addedIndex = node.Nodes.Add(tableNode);
                                        }
                                    }

                                    // The node joins the folder now selected. With a view entity
                                    // selected, that is its folder, so the new view becomes a
                                    // sibling.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    // The click makes the property panel show the new view before
                                    // the grid focus step after the loop.
                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    // Leaves the loop with privilegedNow true, so the property
                                    // grid gets focus.
                                    break;
                                }
                            }


                            // A new module inherits its application code from the nearest
                            // application node, with applicationCodeRoot as the fallback.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexModulesVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexModulesVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexModulesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                // With privilegedNow false the branch is skipped and the next
                                // branches are tried with the same cache.
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexModulesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }


                                    // The cast confirms that the folder holds a modules
                                    // collection. Otherwise the InvalidCastException reaches the
                                    // outer catch and no module is made.
                                    Draritix.Producer.Data.FenladexModulesVCollection modules = (Draritix.Producer.Data.FenladexModulesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    // A new module's description and code come from the "module"
                                    // translation, not from settings.
                                    Draritix.Producer.Data.FenladexModulesVEntity module = new Draritix.Producer.Data.FenladexModulesVEntity();

                                    // The description keeps the translation's case; for example
                                    // "Module" gives "Module".
                                    module.mde_description = DataContext.Current.Translations.fenladex_module;
                                    // The code is the lower-cased translation, "module" in that
                                    // example. A second module added under the same folder gets
                                    // the same code.
                                    module.mde_code = DataContext.Current.Translations.fenladex_module.ToLower();

                                    // The search starts at the modules folder, so the module takes
                                    // the code of the application that holds that folder.
                                    Draritix.Producer.Data.FenladexApplicationsVEntity application = GetParentNodeAs<Draritix.Producer.Data.FenladexApplicationsVEntity>(treeView1.SelectedNode);

                                    if (application == null)
                                    {
                                        module.apn_code = applicationCodeRoot;
                                    }
                                    else
                                    {
                                        module.apn_code = application.apn_code;
                                    }

                                    // Only two module defaults come from settings: the
                                    // autocompleted flag and the create flag.
                                    module.mde_autocompleted_flag = Properties.Settings.Default.ModuleCreateAutocompletedFlag;
                                    module.mde_create_flag = Properties.Settings.Default.ModuleCreateFlag;

                                    // For example, "Module" gives the label "module:MODULE".
                                    string label = string.Concat(DataContext.Current.Translations.fenladex_module.ToLower(), ":", DataContext.Current.Translations.fenladex_module.ToUpper());

                                    // The node carries the module entity, so the folders below can
                                    // find it later as an ancestor module.
                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexModulesVEntity.Metadata.TableName, module, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // Module parameters added later under this folder take their
                                    // application and module codes from this module.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexModuleParametersVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_module_parameters, Draritix.Producer.Data.FenladexModuleParametersVEntity.Metadata.TableName, Resources.VARIABLE_LIST, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // Object usages under a module use the CODE_SYNTAX image; the
                                    // same view under a table's view uses IMPACT_ANALYSIS.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexObjectUsagesVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_object_usages, Draritix.Producer.Data.FenladexObjectUsagesVEntity.Metadata.TableName, Resources.CODE_SYNTAX, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The new module is appended at the end of the folder's
                                    // children; Nodes.Add returns its position there.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    // Ends the search, with privilegedNow true for the focus step.
                                    break;
                                }
                            }

                            // A new glossary inherits its application code in the same way, with
                            // applicationCodeRoot as the fallback.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexGlossariesVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexGlossariesVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexGlossariesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexGlossariesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires the folder to hold a glossaries
                                    // collection, checked before the glossary is created.
                                    Draritix.Producer.Data.FenladexGlossariesVCollection glossaries = (Draritix.Producer.Data.FenladexGlossariesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexGlossariesVEntity glossary = new Draritix.Producer.Data.FenladexGlossariesVEntity();
                                    // The description keeps the translation's case; the code below
                                    // lower-cases it. For example, "Glossary" gives "Glossary" and
                                    // "glossary".
                                    glossary.gsy_description = DataContext.Current.Translations.fenladex_glossary;
                                    // ToLower follows the current culture, as the other code
                                    // fields do.
                                    glossary.gsy_code = DataContext.Current.Translations.fenladex_glossary.ToLower();

                                    // The glossary takes its application from the nearest
                                    // application node, or applicationCodeRoot when there is none.
                                    Draritix.Producer.Data.FenladexApplicationsVEntity application = GetParentNodeAs<Draritix.Producer.Data.FenladexApplicationsVEntity>(treeView1.SelectedNode);

                                    if (application == null)
                                    {
                                        glossary.apn_code = applicationCodeRoot;
                                    }
                                    else
                                    {
                                        glossary.apn_code = application.apn_code;
                                    }

                                    string label = string.Concat(DataContext.Current.Translations.fenladex_glossary.ToLower(), ":", DataContext.Current.Translations.fenladex_glossary.ToUpper());

                                    // No glossary field comes from settings; only the code,
                                    // description and application code are set.
                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexGlossariesVEntity.Metadata.TableName, glossary, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // Glossary terms added later under this folder take their
                                    // codes from this glossary.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexGlossaryTermsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_glossary_terms, Draritix.Producer.Data.FenladexGlossaryTermsVEntity.Metadata.TableName, Resources.DATA_DICTIONARY, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The position returned here is what is queued with the node.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // Application languages also get ale_usable_in_ui_flag from settings
                            // and a translations folder.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexApnLanguagesVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexApnLanguagesVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexApnLanguagesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexApnLanguagesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires an application-languages collection; the
                                    // global languages folder is handled by the next branch, with
                                    // its own collection type.
                                    Draritix.Producer.Data.FenladexApnLanguagesVCollection languages = (Draritix.Producer.Data.FenladexApnLanguagesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;
                                    Draritix.Producer.Data.FenladexApnLanguagesVEntity language = new Draritix.Producer.Data.FenladexApnLanguagesVEntity();

                                    // The language's description and code come from the "language"
                                    // translation: "Language" gives "Language" and "language".
                                    language.lge_description = DataContext.Current.Translations.fenladex_language;
                                    // The lower-cased translation becomes the language code,
                                    // whatever language the user means to add; the user changes it
                                    // afterwards in the property grid.
                                    language.lge_code = DataContext.Current.Translations.fenladex_language.ToLower();

                                    // An application language is tied to the nearest application,
                                    // with applicationCodeRoot as the fallback.
                                    Draritix.Producer.Data.FenladexApplicationsVEntity application = GetParentNodeAs<Draritix.Producer.Data.FenladexApplicationsVEntity>(treeView1.SelectedNode);

                                    if (application == null)
                                    {
                                        language.apn_code = applicationCodeRoot;
                                    }
                                    else
                                    {
                                        language.apn_code = application.apn_code;
                                    }

                                    // Whether the language is offered in the user interface comes
                                    // from its setting.
                                    language.ale_usable_in_ui_flag = Properties.Settings.Default.ApplicationLanguageUsableInUiFlag;

                                    string label = string.Concat(DataContext.Current.Translations.fenladex_language.ToLower(), ":", DataContext.Current.Translations.fenladex_language.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexApnLanguagesVEntity.Metadata.TableName, language, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The translations folder lets translations be added under
                                    // this language; the translation branch requires exactly such
                                    // an ancestor.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexTranslationsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_translations, Draritix.Producer.Data.FenladexTranslationsVEntity.Metadata.TableName, Resources.TRANSLATION_GRID, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }


                                    // The language node joins the selected folder and is queued
                                    // after the click.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // Global languages carry no application code and no child folders.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexLanguagesVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexLanguagesVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexLanguagesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                // Global languages use the same translated description and code as
                                // application languages but carry no apn_code.
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexLanguagesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires the global languages collection.
                                    Draritix.Producer.Data.FenladexLanguagesVCollection languages = (Draritix.Producer.Data.FenladexLanguagesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexLanguagesVEntity language = new Draritix.Producer.Data.FenladexLanguagesVEntity();

                                    // For example, "Language" gives description "Language" and
                                    // code "language".
                                    language.lge_description = DataContext.Current.Translations.fenladex_language;
                                    language.lge_code = DataContext.Current.Translations.fenladex_language.ToLower();

                                    // The label has the same form as an application language's, so
                                    // the two kinds look alike in the tree.
                                    string label = string.Concat(DataContext.Current.Translations.fenladex_language.ToLower(), ":", DataContext.Current.Translations.fenladex_language.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexLanguagesVEntity.Metadata.TableName, language, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // With no child folders, the node is added to the folder right
                                    // after it is built.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // A new code inherits its application code, and it gets a code-values
                            // folder when the user has the right.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexCodesVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexCodesVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexCodesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexCodesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires a codes collection in the folder.
                                    Draritix.Producer.Data.FenladexCodesVCollection codes = (Draritix.Producer.Data.FenladexCodesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexCodesVEntity code = new Draritix.Producer.Data.FenladexCodesVEntity();

                                    // Description "Code" and code "code" for a translation "Code".
                                    code.cde_description = DataContext.Current.Translations.fenladex_code;
                                    code.cde_code = DataContext.Current.Translations.fenladex_code.ToLower();

                                    // The code takes its application from the nearest application
                                    // node, or applicationCodeRoot when there is none.
                                    Draritix.Producer.Data.FenladexApplicationsVEntity application = GetParentNodeAs<Draritix.Producer.Data.FenladexApplicationsVEntity>(treeView1.SelectedNode);

                                    if (application == null)
                                    {
                                        code.apn_code = applicationCodeRoot;
                                    }
                                    else
                                    {
                                        code.apn_code = application.apn_code;
                                    }


                                    string label = string.Concat(DataContext.Current.Translations.fenladex_code.ToLower(), ":", DataContext.Current.Translations.fenladex_code.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexCodesVEntity.Metadata.TableName, code, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The code values folder uses the LANGUAGE image.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexCodeValuesVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_code_values, Draritix.Producer.Data.FenladexCodeValuesVEntity.Metadata.TableName, Resources.LANGUAGE, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }


                                    // Code values added later under this folder take their codes
                                    // from this code through the ancestor search.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // An index inherits both application and table codes from the nearest
                            // table ancestor. Without one, both root values are used.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexIndexesVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexIndexesVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexIndexesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexIndexesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires an indexes collection; a mismatch throws
                                    // before any entity is made.
                                    Draritix.Producer.Data.FenladexIndexesVCollection indexes = (Draritix.Producer.Data.FenladexIndexesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexIndexesVEntity table = new Draritix.Producer.Data.FenladexIndexesVEntity();

                                    // The index name is the lower-cased translation, with no
                                    // counter added. Adding twice under the same table gives the
                                    // same name twice.
                                    table.idx_name = DataContext.Current.Translations.fenladex_index.ToLower();

                                    // The search is for a table, not an application, since an
                                    // index needs both the application code and the table code.
                                    Draritix.Producer.Data.FenladexTablesVEntity tablesV = GetParentNodeAs<Draritix.Producer.Data.FenladexTablesVEntity>(treeView1.SelectedNode);

                                    if (tablesV == null)
                                    {
                                        table.apn_code = applicationCodeRoot;
                                        // tableCodeRoot is paired with applicationCodeRoot when no
                                        // table is found, so both keys come from Studio fields.
                                        table.tbe_code = tableCodeRoot;
                                    }
                                    else
                                    {
                                        table.apn_code = tablesV.apn_code;
                                        table.tbe_code = tablesV.tbe_code;
                                    }

                                    // The unique flag and the create flag are the only index
                                    // defaults from settings.
                                    table.idx_unique_flag = Properties.Settings.Default.IndexUniqueFlag;
                                    table.idx_create_flag = Properties.Settings.Default.IndexCreateFlag;

                                    string label = string.Concat(DataContext.Current.Translations.fenladex_index.ToLower(), ":", DataContext.Current.Translations.fenladex_index.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexIndexesVEntity.Metadata.TableName, table, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // Index columns added later under this folder take their codes
                                    // from this index.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexIndexColumnsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_index_columns, Draritix.Producer.Data.FenladexIndexColumnsVEntity.Metadata.TableName, Resources.LIST, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The new index joins the selected folder, normally the
                                    // indexes folder of a table.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // A table column inherits application and table codes from the nearest
                            // table ancestor. Without one, the root values are used.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexTableColumnsVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexTableColumnsVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexTableColumnsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexTableColumnsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires a table-columns collection; a mismatch
                                    // throws before the column is made.
                                    Draritix.Producer.Data.FenladexTableColumnsVCollection tableColumns = (Draritix.Producer.Data.FenladexTableColumnsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexTableColumnsVEntity tableColumn = new Draritix.Producer.Data.FenladexTableColumnsVEntity();

                                    // The column takes both keys from the nearest table, so it
                                    // belongs to that table's application.
                                    Draritix.Producer.Data.FenladexTablesVEntity tablesV = GetParentNodeAs<Draritix.Producer.Data.FenladexTablesVEntity>(treeView1.SelectedNode);

                                    if (tablesV == null)
                                    {
                                        tableColumn.apn_code = applicationCodeRoot;
                                        tableColumn.tbe_code = tableCodeRoot;
                                    }
                                    else
                                    {
                                        tableColumn.apn_code = tablesV.apn_code;
                                        tableColumn.tbe_code = tablesV.tbe_code;
                                    }

                                    // The column name is the lower-cased translation. For example,
                                    // "Table column" gives "table column", with its space kept.
                                    tableColumn.tcn_name = DataContext.Current.Translations.fenladex_table_column.ToLower();
                                    // From here on, each column default is its own setting:
                                    // translatable, create, nullable, the four display flags,
                                    // conversion, user-changeable, confidential, derived and spell
                                    // check.
                                    tableColumn.tcn_translatable_flag = Properties.Settings.Default.TableColumnTranslatableFlag;
                                    tableColumn.tcn_create_flag = Properties.Settings.Default.TableColumnCreateFlag;
                                    tableColumn.tcn_nullable_flag = Properties.Settings.Default.TableColumnNullableFlag;
                                    tableColumn.tcn_display_filter_flag = Properties.Settings.Default.TableColumnDisplayFilterFlag;
                                    tableColumn.tcn_display_results_flag = Properties.Settings.Default.TableColumnDisplayResultsFlag;
                                    tableColumn.tcn_display_lov_flag = Properties.Settings.Default.TableColumnDisplayLovFlag;
                                    tableColumn.tcn_display_record_flag = Properties.Settings.Default.TableColumnDisplayRecordFlag;
                                    // The conversion value is copied from its setting as is; every
                                    // other default in this list is a flag.
                                    tableColumn.tcn_conversion = Properties.Settings.Default.TableColumnConversion;
                                    tableColumn.tcn_user_changeable_flag = Properties.Settings.Default.TableColumnUserChangeableFlag;
                                    tableColumn.tcn_confidential_flag = Properties.Settings.Default.TableColumnConfidentialFlag;
                                    tableColumn.tcn_derived_flag = Properties.Settings.Default.TableColumnDerivedFlag;
                                    tableColumn.tcn_spell_check_flag = Properties.Settings.Default.TableColumnSpellCheckFlag;

                                    string label = string.Concat(DataContext.Current.Translations.fenladex_table_column.ToLower(), ":", DataContext.Current.Translations.fenladex_table_column.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexTableColumnsVEntity.Metadata.TableName, tableColumn, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The "used by view columns" folder lets the tree show which
                                    // view columns use this table column.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexViewColumnsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_used_by_view_columns, Draritix.Producer.Data.FenladexViewColumnsVEntity.Metadata.TableName, Resources.SELECTION_LIST, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The column node joins the selected folder, normally the
                                    // table's columns folder.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // A referential constraint takes its "from" side from the nearest
                            // table ancestor. The "to" side is not set here.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexRefConstraintsVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexRefConstraintsVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexRefConstraintsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexRefConstraintsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires a constraints collection; a mismatch
                                    // throws before the constraint is made.
                                    Draritix.Producer.Data.FenladexRefConstraintsVCollection constraints = (Draritix.Producer.Data.FenladexRefConstraintsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexRefConstraintsVEntity constraint = new Draritix.Producer.Data.FenladexRefConstraintsVEntity();

                                    constraint.rct_full_name = DataContext.Current.Translations.fenladex_referential_constraint;
                                    // The full name keeps the translation's case and the short
                                    // name is lower-cased; for example, "Referential constraint"
                                    // gives both forms.
                                    constraint.rct_name = DataContext.Current.Translations.fenladex_referential_constraint.ToLower();

                                    // Only the "from" keys are filled from the nearest table; with
                                    // no table, both come from the root fields.
                                    Draritix.Producer.Data.FenladexTablesVEntity table = GetParentNodeAs<Draritix.Producer.Data.FenladexTablesVEntity>(treeView1.SelectedNode);

                                    if (table == null)
                                    {
                                        constraint.apn_from_code = applicationCodeRoot;
                                        constraint.tbe_from_code = tableCodeRoot;
                                    }
                                    else
                                    {
                                        constraint.apn_from_code = table.apn_code;
                                        constraint.tbe_from_code = table.tbe_code;
                                    }

                                    // The on-delete indicator is always set to the literal "I"
                                    // here, not read from settings.
                                    constraint.rct_on_delete_ind = "I";
                                    // The create flag and the display flag come from settings,
                                    // unlike the on-delete indicator above.
                                    constraint.rct_create_flag = Properties.Settings.Default.RefConstraintCreateFlag;
                                    constraint.rct_display_flag = Properties.Settings.Default.RefConstraintDisplayFlag;

                                    string label = string.Concat(DataContext.Current.Translations.fenladex_referential_constraint.ToLower(), ":", DataContext.Current.Translations.fenladex_referential_constraint.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexRefConstraintsVEntity.Metadata.TableName, constraint, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The constraint joins the selected folder, normally the
                                    // constraints folder of a table.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // Choosing a "used by" constraint folder or item ends the search with
                            // nothing added. privilegedNow is true in that case, so the property
                            // grid still receives focus and no message appears.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexUsedByRefConstraintsVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexUsedByRefConstraintsVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexUsedByRefConstraintsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    // The "used by" folder takes no new items, so a matching Tag
                                    // with the right ends the loop here with nothing built.
                                    break;
                                }
                            }


                            // Attribute rules inherit application and table codes from the nearest
                            // table ancestor.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexAttributeRulesVEntity ||
                                cache.Tag is Draritix.Producer.Data.FenladexAttributeRulesVCollection) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexAttributeRulesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexAttributeRulesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    Draritix.Producer.Data.FenladexAttributeRulesVCollection rules = (Draritix.Producer.Data.FenladexAttributeRulesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexAttributeRulesVEntity rule = new Draritix.Producer.Data.FenladexAttributeRulesVEntity();

                                    // Only the code is set from the translation; for example,
                                    // "Attribute rule" gives "attribute rule".
                                    rule.are_code = DataContext.Current.Translations.fenladex_attribute_rule.ToLower();

                                    // Rules take both keys from the nearest table, falling back to
                                    // the root fields.
                                    Draritix.Producer.Data.FenladexTablesVEntity table = GetParentNodeAs<Draritix.Producer.Data.FenladexTablesVEntity>(treeView1.SelectedNode);

                                    if (table == null)
                                    {
                                        rule.apn_code = applicationCodeRoot;
                                        rule.tbe_code = tableCodeRoot;
                                    }
                                    else
                                    {
                                        rule.apn_code = table.apn_code;
                                        rule.tbe_code = table.tbe_code;
                                    }

                                    // The create flag is the only rule default from settings.
                                    rule.are_create_flag = Properties.Settings.Default.AttributeRuleCreateFlag;

                                    string label = string.Concat(DataContext.Current.Translations.fenladex_attribute_rule.ToLower(), ":", DataContext.Current.Translations.fenladex_attribute_rule.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexAttributeRulesVEntity.Metadata.TableName, rule, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The position returned by Nodes.Add is what is queued with
                                    // the node, as in the other branches.
                                    int columnsIndex = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    // The node and its position are queued after the click, as in
                                    // every branch.
                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, columnsIndex));

                                    break;
                                }
                            }

                            // A view element inherits its view code from the nearest view. Both
                            // application codes are set from that view's apn_code, so the
                            // element's table is assumed to belong to the view's application.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexViewElementsVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexViewElementsVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexViewElementsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexViewElementsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    Draritix.Producer.Data.FenladexViewElementsVCollection elements = (Draritix.Producer.Data.FenladexViewElementsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexViewElementsVEntity element = new Draritix.Producer.Data.FenladexViewElementsVEntity();

                                    // The alias is the lower-cased "view element" translation.
                                    element.vet_alias = DataContext.Current.Translations.fenladex_view_element.ToLower();

                                    // The search looks for the nearest view, which gives both the
                                    // view code and the application code.
                                    Draritix.Producer.Data.FenladexViewsVEntity viewsV = GetParentNodeAs<Draritix.Producer.Data.FenladexViewsVEntity>(treeView1.SelectedNode);

                                    if (viewsV == null)
                                    {
                                        // With no view ancestor, the view code falls back to
                                        // viewCodeRoot and both application codes to
                                        // applicationCodeRoot.
                                        element.viw_code = viewCodeRoot;
                                        element.apn_viw_code = applicationCodeRoot;
                                        element.apn_tbe_code = applicationCodeRoot;
                                    }
                                    else
                                    {
                                        element.viw_code = viewsV.viw_code;
                                        element.apn_viw_code = viewsV.apn_code;
                                        element.apn_tbe_code = viewsV.apn_code;
                                    }

                                    // The left outer join flag comes from its setting.
                                    element.vet_left_outer_join_flag = Properties.Settings.Default.ViewElementLeftOuterJoin;

                                    string label = string.Concat(DataContext.Current.Translations.fenladex_view_element.ToLower(), ":", DataContext.Current.Translations.fenladex_view_element.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexViewElementsVEntity.Metadata.TableName, element, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The element joins the selected folder, normally a view's
                                    // elements folder.
                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }


                            // View columns are not added under a folder whose FetchTag is the
                            // tables table name. The branch leaves with nothing created and
                            // privilegedNow still true.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexViewColumnsVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexViewColumnsVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexViewColumnsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexViewColumnsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // This test uses the folder's FetchTag after the reload, so a
                                    // view-columns folder under a table's view matches and is left
                                    // here.
                                    if (cache.FetchTag.ToString().Equals(SharedModel.FenladexTablesTableName))
                                    {
                                        break;
                                    }

                                    // The cast follows the break above, so a folder left by that
                                    // break is never cast.
                                    Draritix.Producer.Data.FenladexViewColumnsVCollection viewColumns = (Draritix.Producer.Data.FenladexViewColumnsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexViewColumnsVEntity viewColumn = new Draritix.Producer.Data.FenladexViewColumnsVEntity();

                                    // The name is the lower-cased "view column" translation.
                                    viewColumn.vcn_name = DataContext.Current.Translations.fenladex_view_column.ToLower();

                                    // Declared without a value; only the branch of the FetchTag
                                    // test that uses it assigns it.
                                    Draritix.Producer.Data.FenladexTableColumnsVEntity tableColumnsV;
                                    // Likewise assigned only on the view side of the test below.
                                    Draritix.Producer.Data.FenladexViewsVEntity viewsV;

                                    // This compares FetchTag with the tables entity's metadata
                                    // name, while the check above compares it with
                                    // SharedModel.FenladexTablesTableName. Only when these two names
                                    // differ can this branch be reached, filling the table-side
                                    // keys from the nearest table column. Otherwise the view-side
                                    // keys are filled from the nearest view.
                                    if (cache.FetchTag.ToString().Equals(Draritix.Producer.Data.FenladexTablesVEntity.Metadata.TableName))
                                    {
                                        // On this side the nearest table column supplies the table
                                        // keys and the column name, and the view keys stay unset.
                                        tableColumnsV = GetParentNodeAs<Draritix.Producer.Data.FenladexTableColumnsVEntity>(treeView1.SelectedNode);

                                        if (tableColumnsV == null)
                                        {
                                            viewColumn.apn_tbe_code = applicationCodeRoot;
                                            viewColumn.tbe_code = tableCodeRoot;
                                            // tableColumnNameRoot is used only here, as the column
                                            // name when no table column is found.
                                            viewColumn.tcn_name = tableColumnNameRoot;
                                        }
                                        else
                                        {
                                            viewColumn.apn_tbe_code = tableColumnsV.apn_code;
                                            viewColumn.tbe_code = tableColumnsV.tbe_code;
                                            viewColumn.tcn_name = tableColumnsV.tcn_name;
                                        }
                                    }
                                    else
                                    {
                                        // On this side the nearest view supplies the view keys,
                                        // and the table-side keys stay unset.
                                        viewsV = GetParentNodeAs<Draritix.Producer.Data.FenladexViewsVEntity>(treeView1.SelectedNode);

                                        if (viewsV == null)
                                        {
                                            viewColumn.apn_viw_code = applicationCodeRoot;
                                            viewColumn.viw_code = viewCodeRoot;
                                        }
                                        else
                                        {
                                            viewColumn.apn_viw_code = viewsV.apn_code;
                                            viewColumn.viw_code = viewsV.viw_code;
                                        }
                                    }

                                    // The autocompleted and create flags come from settings
                                    // whichever side was filled.
                                    viewColumn.vcn_autocompleted_flag = Properties.Settings.Default.ViewColumnAutocompletedFlag;
                                    viewColumn.vcn_create_flag = Properties.Settings.Default.ViewColumnCreateFlag;

                                    string label = string.Concat(DataContext.Current.Translations.fenladex_view_column.ToLower(), ":", DataContext.Current.Translations.fenladex_view_column.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexViewColumnsVEntity.Metadata.TableName, viewColumn, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    int index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // A module view usage inherits its application and module codes from
                            // the nearest module. Its view code starts as the lower-cased
                            // translated word for "view".
                            if ((cache.Tag is Draritix.Producer.Data.FenladexModuleViewUsagesVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexModuleViewUsagesVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexModuleViewUsagesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexModuleViewUsagesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires a module view usages collection.
                                    var usages = (Draritix.Producer.Data.FenladexModuleViewUsagesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    var usage = new Draritix.Producer.Data.FenladexModuleViewUsagesVEntity();

                                    // The usage starts with the lower-cased "view" translation as
                                    // its view code, which the user sets afterwards.
                                    usage.viw_code = DataContext.Current.Translations.fenladex_view.ToLower();

                                    // The nearest module gives both the application code and the
                                    // module code.
                                    var module = GetParentNodeAs<Draritix.Producer.Data.FenladexModulesVEntity>(treeView1.SelectedNode);

                                    if (module == null)
                                    {
                                        usage.apn_mde_code = applicationCodeRoot;
                                        // moduleCodeRoot is the fallback module code when no
                                        // module is found.
                                        usage.mde_code = moduleCodeRoot;
                                    }
                                    else
                                    {
                                        usage.apn_mde_code = module.apn_code;
                                        usage.mde_code = module.mde_code;
                                    }

                                    // The six usage flags (autocompleted, select, insert, update,
                                    // delete, lookup) and the create flag each come from their own
                                    // setting.
                                    usage.mve_autocompleted_flag = Properties.Settings.Default.ModuleViewUsageAutocompletedFlag;
                                    usage.mve_select_flag = Properties.Settings.Default.ModuleViewUsageSelectFlag;
                                    usage.mve_insert_flag = Properties.Settings.Default.ModuleViewUsageInsertFlag;
                                    usage.mve_update_flag = Properties.Settings.Default.ModuleViewUsageUpdateFlag;
                                    usage.mve_delete_flag = Properties.Settings.Default.ModuleViewUsageDeleteFlag;
                                    usage.mve_lookup_flag = Properties.Settings.Default.ModuleViewUsageLookupFlag;
                                    // The create flag is the last usage default read from
                                    // settings.
                                    usage.mve_create_flag = Properties.Settings.Default.ModuleViewUsageCreateFlag;

                                    var label = string.Concat(DataContext.Current.Translations.fenladex_module_view_usage.ToLower(), ":", DataContext.Current.Translations.fenladex_module_view_usage.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexModuleViewUsagesVEntity.Metadata.TableName, usage, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // A module parameter inherits its application and module codes from
                            // the nearest module, with the root values as the fallback.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexModuleParametersVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexModuleParametersVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexModuleParametersVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexModuleParametersVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires a module parameters collection.
                                    var parameters = (Draritix.Producer.Data.FenladexModuleParametersVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    var parameter = new Draritix.Producer.Data.FenladexModuleParametersVEntity();

                                    // The name is the lower-cased "module parameter" translation.
                                    parameter.mpr_name = DataContext.Current.Translations.fenladex_module_parameter.ToLower();

                                    // The search starts at the parameters folder, so the module is
                                    // the one that holds that folder.
                                    var module = GetParentNodeAs<Draritix.Producer.Data.FenladexModulesVEntity>(treeView1.SelectedNode);

                                    if (module == null)
                                    {
                                        parameter.apn_code = applicationCodeRoot;
                                        parameter.mde_code = moduleCodeRoot;
                                    }
                                    else
                                    {
                                        parameter.apn_code = module.apn_code;
                                        parameter.mde_code = module.mde_code;
                                    }

                                    // The autocompleted flag is the only parameter default from
                                    // settings.
                                    parameter.mpr_autocompleted_flag = Properties.Settings.Default.ModuleParameterAutocompletedFlag;

                                    var label = string.Concat(DataContext.Current.Translations.fenladex_module_parameter.ToLower(), ":", DataContext.Current.Translations.fenladex_module_parameter.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexModuleParametersVEntity.Metadata.TableName, parameter, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // A glossary term inherits its application and glossary codes from the
                            // nearest glossary, with the root values as the fallback.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexGlossaryTermsVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexGlossaryTermsVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexGlossaryTermsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexGlossaryTermsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires a glossary terms collection.
                                    var terms = (Draritix.Producer.Data.FenladexGlossaryTermsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    var term = new Draritix.Producer.Data.FenladexGlossaryTermsVEntity();

                                    // The term is the lower-cased "glossary term" translation.
                                    term.gtm_term = DataContext.Current.Translations.fenladex_glossary_term.ToLower();

                                    // The nearest glossary gives both the application code and the
                                    // glossary code.
                                    var glossary = GetParentNodeAs<Draritix.Producer.Data.FenladexGlossariesVEntity>(treeView1.SelectedNode);

                                    if (glossary == null)
                                    {
                                        term.apn_code = applicationCodeRoot;
                                        // glossaryCodeRoot is the glossary code used without a
                                        // glossary ancestor.
                                        term.gsy_code = glossaryCodeRoot;
                                    }
                                    else
                                    {
                                        term.apn_code = glossary.apn_code;
                                        term.gsy_code = glossary.gsy_code;
                                    }

                                    // Whether the term is independent of language comes from its
                                    // setting.
                                    term.gtm_language_independent_flag = Properties.Settings.Default.GlossaryTermTranslationLanguageIndependentFlag;

                                    var label = string.Concat(DataContext.Current.Translations.fenladex_glossary_term.ToLower(), ":", DataContext.Current.Translations.fenladex_glossary_term.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexGlossaryTermsVEntity.Metadata.TableName, term, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }


                            // Translations follow the same pattern, but they need an application
                            // language above the folder.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexTranslationsVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexTranslationsVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexTranslationsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexTranslationsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires a translations collection; a mismatch
                                    // throws before the translation is made.
                                    var translations = (Draritix.Producer.Data.FenladexTranslationsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    var translation = new Draritix.Producer.Data.FenladexTranslationsVEntity();

                                    // The text keeps the translation's case and the resource code
                                    // lower-cases it; for example, "Translation" gives
                                    // "Translation" and "translation".
                                    translation.tln_text = DataContext.Current.Translations.fenladex_translation;
                                    // Every translation added this way starts with the same
                                    // resource code until the user changes it.
                                    translation.tln_resource_code = DataContext.Current.Translations.fenladex_translation.ToLower();

                                    // A translation needs its language and application from an
                                    // ancestor application language.
                                    Draritix.Producer.Data.FenladexApnLanguagesVEntity applicationLanguage = GetParentNodeAs<Draritix.Producer.Data.FenladexApnLanguagesVEntity>(treeView1.SelectedNode);

                                    // Without an application-language ancestor, nothing is added.
                                    // There is no root fallback here, unlike the other branches,
                                    // and privilegedNow stays true, so no message is shown.
                                    if (applicationLanguage == null)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // Both the language and the application come from the same
                                        // application-language ancestor, so they always belong
                                        // together.
                                        translation.lge_code = applicationLanguage.lge_code;
                                        translation.apn_code = applicationLanguage.apn_code;
                                    }

                                    // The resource, glossary and language-independent flags each
                                    // come from their own setting.
                                    translation.tln_resource_flag = Properties.Settings.Default.TranslationResourceFlag;
                                    translation.tln_glossary_flag = Properties.Settings.Default.TranslationGlossaryFlag;
                                    translation.tln_language_independent_flag = Properties.Settings.Default.TranslationLanguageIndependentFlag;

                                    var label = string.Concat(DataContext.Current.Translations.fenladex_translation.ToLower(), ":", DataContext.Current.Translations.fenladex_translation.ToUpper());
                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexTranslationsVEntity.Metadata.TableName, translation, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // Code values need the nearest code node for their keys.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexCodeValuesVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexCodeValuesVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexCodeValuesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexCodeValuesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires a code values collection.
                                    Draritix.Producer.Data.FenladexCodeValuesVCollection codeValues = (Draritix.Producer.Data.FenladexCodeValuesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexCodeValuesVEntity codeValue = new Draritix.Producer.Data.FenladexCodeValuesVEntity();

                                    // Description and code come from the "code value" translation:
                                    // "Code value" gives "Code value" and "code value".
                                    codeValue.cve_description = DataContext.Current.Translations.fenladex_code_value;
                                    codeValue.cve_code = DataContext.Current.Translations.fenladex_code_value.ToLower();

                                    // A code value inherits its application and code from the
                                    // nearest code node, with the root values as the fallback.
                                    Draritix.Producer.Data.FenladexCodesVEntity code = GetParentNodeAs<Draritix.Producer.Data.FenladexCodesVEntity>(treeView1.SelectedNode);

                                    // Without a code ancestor, both keys come from Studio fields.
                                    if (code == null)
                                    {
                                        codeValue.apn_code = applicationCodeRoot;
                                        // codeCodeRoot is the code used when no code node is
                                        // found.
                                        codeValue.cde_code = codeCodeRoot;
                                    }
                                    else
                                    {
                                        codeValue.apn_code = code.apn_code;
                                        codeValue.cde_code = code.cde_code;
                                    }

                                    var label = string.Concat(DataContext.Current.Translations.fenladex_code_value.ToLower(), ":", DataContext.Current.Translations.fenladex_code_value.ToUpper());
                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexCodeValuesVEntity.Metadata.TableName, codeValue, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // Index columns take every key from the nearest index.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexIndexColumnsVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexIndexColumnsVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexIndexColumnsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexIndexColumnsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires an index columns collection.
                                    Draritix.Producer.Data.FenladexIndexColumnsVCollection indexColumns = (Draritix.Producer.Data.FenladexIndexColumnsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexIndexColumnsVEntity indexColumn = new Draritix.Producer.Data.FenladexIndexColumnsVEntity();


                                    // A new index column always starts at position 1, whatever
                                    // positions its siblings already hold.
                                    indexColumn.icn_position = 1;
                                    // Unlike most name fields, tcn_name is the translation as is,
                                    // not lower-cased.
                                    indexColumn.tcn_name = DataContext.Current.Translations.fenladex_index_column;

                                    // Both application codes and both table codes are taken from
                                    // the same ancestor index, so the column is assumed to belong
                                    // to the index's own table.
                                    Draritix.Producer.Data.FenladexIndexesVEntity index = GetParentNodeAs<Draritix.Producer.Data.FenladexIndexesVEntity>(treeView1.SelectedNode);

                                    // The index's position in the tree is held in indexNode
                                    // further down, because index already names the ancestor index
                                    // entity in this scope.
                                    if (index == null)
                                    {
                                        indexColumn.apn_tbe_code = applicationCodeRoot;
                                        indexColumn.apn_idx_code = applicationCodeRoot;
                                        indexColumn.tbe_idx_code = tableCodeRoot;
                                        indexColumn.tbe_tcn_code = tableCodeRoot;
                                        // indexNameRoot is the index name used without an index
                                        // ancestor.
                                        indexColumn.idx_name = indexNameRoot;
                                    }
                                    else
                                    {
                                        indexColumn.apn_tbe_code = index.apn_code;
                                        indexColumn.apn_idx_code = index.apn_code;
                                        indexColumn.tbe_idx_code = index.tbe_code;
                                        indexColumn.tbe_tcn_code = index.tbe_code;
                                        indexColumn.idx_name = index.idx_name;
                                    }


                                    var label = string.Concat(DataContext.Current.Translations.fenladex_index_column.ToLower(), ":", DataContext.Current.Translations.fenladex_index_column.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexIndexColumnsVEntity.Metadata.TableName, indexColumn, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // Nodes.Add returns the new node's position here, not a node,
                                    // despite the variable's name.
                                    var indexNode = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    // The queued position is the one returned just above.
                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, indexNode));

                                    break;
                                }
                            }

                            // A partition gets a partition-users folder when the user has the
                            // right. The partition number is not set here.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexPartitionsVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexPartitionsVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexPartitionsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                // Partitions are not tied to an application; no ancestor is
                                // searched.
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexPartitionsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires a partitions collection.
                                    Draritix.Producer.Data.FenladexPartitionsVCollection partitions = (Draritix.Producer.Data.FenladexPartitionsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexPartitionsVEntity partition = new Draritix.Producer.Data.FenladexPartitionsVEntity();


                                    // The description is the lower-cased "partition" translation;
                                    // no number is assigned.
                                    partition.ptn_description = DataContext.Current.Translations.fenladex_partition.ToLower();

                                    var label = string.Concat(DataContext.Current.Translations.fenladex_partition.ToLower(), ":", DataContext.Current.Translations.fenladex_partition.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexPartitionsVEntity.Metadata.TableName, partition, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The partition users folder uses the USERS image.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexPartitionUsersVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_partition_users, Draritix.Producer.Data.FenladexPartitionUsersVEntity.Metadata.TableName, Resources.USERS, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }


                                    // The returned position is what gets queued with the partition
                                    // node.
                                    var partitionNode = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, partitionNode));

                                    break;
                                }
                            }

                            // Partition users take their keys from up to two ancestors, a user and
                            // a partition.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexPartitionUsersVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexPartitionUsersVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexPartitionUsersVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexPartitionUsersVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    Draritix.Producer.Data.FenladexPartitionUsersVCollection partitionUsers = (Draritix.Producer.Data.FenladexPartitionUsersVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexPartitionUsersVEntity partitionUser = new Draritix.Producer.Data.FenladexPartitionUsersVEntity();

                                    // Both ancestors are optional. A missing user falls back to
                                    // the translated "user" word, and a missing partition leaves
                                    // ptn_partition_number unset, filling only the description.
                                    Draritix.Producer.Data.FenladexUsersVEntity userVEntity = GetParentNodeAs<Draritix.Producer.Data.FenladexUsersVEntity>(treeView1.SelectedNode);

                                    // With a user ancestor, its name and code are copied;
                                    // otherwise the "user" translation is used, lower-cased for
                                    // the code.
                                    if (userVEntity != null)
                                    {
                                        partitionUser.usr_name = userVEntity.usr_name;
                                        partitionUser.usr_code = userVEntity.usr_code;
                                    }
                                    else
                                    {
                                        partitionUser.usr_name = DataContext.Current.Translations.fenladex_user;
                                        partitionUser.usr_code = DataContext.Current.Translations.fenladex_user.ToLower();
                                    }

                                    Draritix.Producer.Data.FenladexPartitionsVEntity partitionVEntity = GetParentNodeAs<Draritix.Producer.Data.FenladexPartitionsVEntity>(treeView1.SelectedNode);

                                    // With a partition ancestor, its number and description are
                                    // copied.
                                    if (partitionVEntity != null)
                                    {
                                        // The partition number is copied only here; the fallback
                                        // path leaves it at its default.
                                        partitionUser.ptn_partition_number = partitionVEntity.ptn_partition_number;
                                        partitionUser.ptn_description = partitionVEntity.ptn_description;
                                    }
                                    else
                                    {
                                        // Without a partition ancestor, the description is the
                                        // lower-cased "partition" translation, the same text a new
                                        // partition gets.
                                        partitionUser.ptn_description = DataContext.Current.Translations.fenladex_partition.ToLower();
                                    }

                                    var label = string.Concat(DataContext.Current.Translations.fenladex_partition_user.ToLower(), ":", DataContext.Current.Translations.fenladex_partition_user.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexPartitionUsersVEntity.Metadata.TableName, partitionUser, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The new partition user joins the selected folder.
                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }



                            // A new user gets up to three child folders: roles, application users
                            // and partition users, each subject to its own privilege check.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexUsersVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexUsersVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexUsersVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                // A new user gets no ancestor lookups; its name and code come from
                                // the translation.
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexUsersVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }


                                    // The cast requires a users collection.
                                    Draritix.Producer.Data.FenladexUsersVCollection users = (Draritix.Producer.Data.FenladexUsersVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexUsersVEntity user = new Draritix.Producer.Data.FenladexUsersVEntity();
                                    // For example, "User" gives the name "User" and the code
                                    // "user".
                                    user.usr_name = DataContext.Current.Translations.fenladex_user;
                                    user.usr_code = DataContext.Current.Translations.fenladex_user.ToLower();


                                    var label = string.Concat(DataContext.Current.Translations.fenladex_user.ToLower(), ":", DataContext.Current.Translations.fenladex_user.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexUsersVEntity.Metadata.TableName, user, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The roles folder has its own check and uses the ROLE image.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexUserRolesVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_user_roles, Draritix.Producer.Data.FenladexUserRolesVEntity.Metadata.TableName, Resources.ROLE, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // Application users under a user show which applications the
                                    // user reaches.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexApplicationUsersVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_application_users, Draritix.Producer.Data.FenladexApplicationUsersVEntity.Metadata.TableName, Resources.USERS, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The partition users folder has the same view and image as
                                    // the one under a partition.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexPartitionUsersVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_partition_users, Draritix.Producer.Data.FenladexPartitionUsersVEntity.Metadata.TableName, Resources.USERS, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The user joins the selected folder.
                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }



                            // An application user takes its user from the nearest user node and
                            // its application from the nearest application node. Each falls back
                            // to a translated word when that ancestor is absent.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexApplicationUsersVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexApplicationUsersVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexApplicationUsersVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexApplicationUsersVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires an application users collection.
                                    Draritix.Producer.Data.FenladexApplicationUsersVCollection applicationUsers = (Draritix.Producer.Data.FenladexApplicationUsersVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexApplicationUsersVEntity applicationUser = new Draritix.Producer.Data.FenladexApplicationUsersVEntity();

                                    // The user side comes from the nearest user node, as for
                                    // partition users.
                                    Draritix.Producer.Data.FenladexUsersVEntity userVEntity = GetParentNodeAs<Draritix.Producer.Data.FenladexUsersVEntity>(treeView1.SelectedNode);

                                    if (userVEntity != null)
                                    {
                                        applicationUser.usr_name = userVEntity.usr_name;
                                        applicationUser.usr_code = userVEntity.usr_code;
                                    }
                                    else
                                    {
                                        applicationUser.usr_name = DataContext.Current.Translations.fenladex_user;
                                        applicationUser.usr_code = DataContext.Current.Translations.fenladex_user.ToLower();
                                    }

                                    // The application side comes from the nearest application
                                    // node.
                                    Draritix.Producer.Data.FenladexApplicationsVEntity applicationVEntity = GetParentNodeAs<Draritix.Producer.Data.FenladexApplicationsVEntity>(treeView1.SelectedNode);

                                    if (applicationVEntity != null)
                                    {
                                        applicationUser.apn_code = applicationVEntity.apn_code;
                                    }
                                    else
                                    {
                                        // The fallback application code is the lower-cased
                                        // "application" translation, not applicationCodeRoot as in
                                        // other branches.
                                        applicationUser.apn_code = DataContext.Current.Translations.fenladex_application.ToLower();
                                    }

                                    // The changes-allowed flag comes from its setting.
                                    applicationUser.aur_changes_allowed_flag = Properties.Settings.Default.ApplicationUserChangesAllowedFlag;


                                    var label = string.Concat(DataContext.Current.Translations.fenladex_application_user.ToLower(), ":", DataContext.Current.Translations.fenladex_application_user.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexApplicationUsersVEntity.Metadata.TableName, applicationUser, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }


                            // Unlike most branches, the role code is the translation as is, not
                            // lower-cased.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexRolesVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexRolesVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexRolesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                // Roles use no ancestor lookups; description and code come from
                                // the translation.
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexRolesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }


                                    Draritix.Producer.Data.FenladexRolesVCollection roles = (Draritix.Producer.Data.FenladexRolesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexRolesVEntity role = new Draritix.Producer.Data.FenladexRolesVEntity();
                                    // The description and the code get the same text.
                                    role.rle_description = DataContext.Current.Translations.fenladex_role;
                                    role.rle_code = DataContext.Current.Translations.fenladex_role;
                                    // The change-all-applications and see-all-applications flags
                                    // each come from their own setting.
                                    role.rle_change_all_apn_flag = Properties.Settings.Default.RoleChangeAllApplicationsFlag;
                                    role.rle_see_all_apn_flag = Properties.Settings.Default.RoleSeeAllApplicationsFlag;


                                    var label = string.Concat(DataContext.Current.Translations.fenladex_role.ToLower(), ":", DataContext.Current.Translations.fenladex_role.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexRolesVEntity.Metadata.TableName, role, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // The user roles folder under a role uses the USER_GRID image;
                                    // the one under a user uses ROLE.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexUserRolesVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_user_roles, Draritix.Producer.Data.FenladexUserRolesVEntity.Metadata.TableName, Resources.USER_GRID, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    // The functions folder under a role uses the COG_GRID image.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexRoleFunctionsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_functions, Draritix.Producer.Data.FenladexRoleFunctionsVEntity.Metadata.TableName, Resources.COG_GRID, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // A new function gets a role-functions folder, using the same caption
                            // and icon as the one under a role.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexFunctionsVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexFunctionsVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexFunctionsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexFunctionsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }


                                    // The cast requires a functions collection.
                                    Draritix.Producer.Data.FenladexFunctionsVCollection functions = (Draritix.Producer.Data.FenladexFunctionsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexFunctionsVEntity function = new Draritix.Producer.Data.FenladexFunctionsVEntity();
                                    // The function_label translation gives the description, and
                                    // its lower-cased form gives the code.
                                    function.ftn_description = DataContext.Current.Translations.fenladex_function_label;
                                    function.ftn_code = DataContext.Current.Translations.fenladex_function_label.ToLower();


                                    var label = string.Concat(DataContext.Current.Translations.fenladex_function_label.ToLower(), ":", DataContext.Current.Translations.fenladex_function_label.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexFunctionsVEntity.Metadata.TableName, function, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    // This folder has the same caption, view and image as the
                                    // functions folder under a role.
                                    if (UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexRoleFunctionsVEntity.Metadata.TableName + ":i,u"))
                                    {
                                        TreeNode tableNode = CreateNode(DataContext.Current.Translations.fenladex_functions, Draritix.Producer.Data.FenladexRoleFunctionsVEntity.Metadata.TableName, Resources.COG_GRID, node.Name, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                        TreeNode removeNode = tableNode.Nodes.Add(DataContext.Current.Translations.fenladex_studio_loading);

                                        int addedIndex = node.Nodes.Add(tableNode);
                                    }

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // A user role needs both sides. Each is taken from its nearest
                            // ancestor, with translated words as the fallback.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexUserRolesVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexUserRolesVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexUserRolesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexUserRolesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }

                                    // The cast requires a user roles collection.
                                    Draritix.Producer.Data.FenladexUserRolesVCollection userRoles = (Draritix.Producer.Data.FenladexUserRolesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexUserRolesVEntity userRole = new Draritix.Producer.Data.FenladexUserRolesVEntity();

                                    // The user side comes from the nearest user node.
                                    Draritix.Producer.Data.FenladexUsersVEntity userVEntity = GetParentNodeAs<Draritix.Producer.Data.FenladexUsersVEntity>(treeView1.SelectedNode);

                                    if (userVEntity != null)
                                    {
                                        userRole.usr_name = userVEntity.usr_name;
                                        userRole.usr_code = userVEntity.usr_code;
                                    }
                                    else
                                    {
                                        userRole.usr_name = DataContext.Current.Translations.fenladex_user;
                                        userRole.usr_code = DataContext.Current.Translations.fenladex_user.ToLower();
                                    }

                                    // The role side comes from the nearest role node.
                                    Draritix.Producer.Data.FenladexRolesVEntity roleVEntity = GetParentNodeAs<Draritix.Producer.Data.FenladexRolesVEntity>(treeView1.SelectedNode);


                                    if (roleVEntity != null)
                                    {
                                        userRole.rle_description = roleVEntity.rle_description;
                                        userRole.rle_code = roleVEntity.rle_code;
                                    }
                                    else
                                    {
                                        userRole.rle_description = DataContext.Current.Translations.fenladex_role;
                                        // This fallback code is lower-cased ("Role" gives "role"),
                                        // while a new role keeps the translation's case in its
                                        // code ("Role").
                                        userRole.rle_code = DataContext.Current.Translations.fenladex_role.ToLower();
                                    }


                                    var label = string.Concat(DataContext.Current.Translations.fenladex_user_role.ToLower(), ":", DataContext.Current.Translations.fenladex_user_role.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexUserRolesVEntity.Metadata.TableName, userRole, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }


                            // A role function likewise takes the role and the function from
                            // ancestors, falling back to translated words.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexRoleFunctionsVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexRoleFunctionsVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexRoleFunctionsVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexRoleFunctionsVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }


                                    // The cast requires a role functions collection.
                                    Draritix.Producer.Data.FenladexRoleFunctionsVCollection roleFunctions = (Draritix.Producer.Data.FenladexRoleFunctionsVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexRoleFunctionsVEntity roleFunction = new Draritix.Producer.Data.FenladexRoleFunctionsVEntity();


                                    // The role side comes from the nearest role node.
                                    Draritix.Producer.Data.FenladexRolesVEntity roleVEntity = GetParentNodeAs<Draritix.Producer.Data.FenladexRolesVEntity>(treeView1.SelectedNode);

                                    if (roleVEntity != null)
                                    {
                                        roleFunction.rle_description = roleVEntity.rle_description;
                                        roleFunction.rle_code = roleVEntity.rle_code;
                                    }
                                    else
                                    {
                                        roleFunction.rle_description = DataContext.Current.Translations.fenladex_role;
                                        roleFunction.rle_code = DataContext.Current.Translations.fenladex_role.ToLower();
                                    }

                                    // The function side comes from the nearest function node.
                                    Draritix.Producer.Data.FenladexFunctionsVEntity functionVEntity = GetParentNodeAs<Draritix.Producer.Data.FenladexFunctionsVEntity>(treeView1.SelectedNode);


                                    if (functionVEntity != null)
                                    {
                                        roleFunction.ftn_description = functionVEntity.ftn_description;
                                        roleFunction.ftn_code = functionVEntity.ftn_code;
                                    }
                                    else
                                    {
                                        roleFunction.ftn_description = DataContext.Current.Translations.fenladex_function_label;
                                        // Without a function ancestor, the code is the lower-cased
                                        // function_label translation, the same code a new function
                                        // gets.
                                        roleFunction.ftn_code = DataContext.Current.Translations.fenladex_function_label.ToLower();
                                    }


                                    // The label uses the role_function translation, not the role
                                    // or function words.
                                    var label = string.Concat(DataContext.Current.Translations.fenladex_role_function.ToLower(), ":", DataContext.Current.Translations.fenladex_role_function.ToUpper());

                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexRoleFunctionsVEntity.Metadata.TableName, roleFunction, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                    break;
                                }
                            }

                            // This is the last branch, so it needs no break. The loop condition
                            // ends the block anyway.
                            if ((cache.Tag is Draritix.Producer.Data.FenladexModuleLanguagesVCollection ||
                                cache.Tag is Draritix.Producer.Data.FenladexModuleLanguagesVEntity) &&
                                UtilityBase.Current.IsUserPrivileged(Draritix.Producer.Data.FenladexModuleLanguagesVEntity.Metadata.TableName + ":i,u", out privilegedNow))
                            {
                                // Module languages have no ancestor lookups and no child folders.
                                if (privilegedNow)
                                {
                                    if (cache.Tag is Draritix.Producer.Data.FenladexModuleLanguagesVEntity)
                                    {
                                        treeView1.SelectedNode = treeView1.SelectedNode.Parent;

                                        cache = (DisplayCache)treeView1.SelectedNode.Tag;
                                    }


                                    // The cast requires a module languages collection.
                                    Draritix.Producer.Data.FenladexModuleLanguagesVCollection moduleLanguages = (Draritix.Producer.Data.FenladexModuleLanguagesVCollection)((DisplayCache)treeView1.SelectedNode.Tag).Tag;

                                    Draritix.Producer.Data.FenladexModuleLanguagesVEntity moduleLanguage = new Draritix.Producer.Data.FenladexModuleLanguagesVEntity();
                                    // The description is the translation as is.
                                    moduleLanguage.mle_description = DataContext.Current.Translations.fenladex_module_language;
                                    // The code is the lower-cased translation.
                                    moduleLanguage.mle_code = DataContext.Current.Translations.fenladex_module_language.ToLower();


                                    var label = string.Concat(DataContext.Current.Translations.fenladex_module_language.ToLower(), ":", DataContext.Current.Translations.fenladex_module_language.ToUpper());

                                    // The module language node joins the selected folder and is
                                    // queued after the click, and the do/while(false) block then
                                    // ends.
                                    TreeNode node = CreateNode(label, Draritix.Producer.Data.FenladexModuleLanguagesVEntity.Metadata.TableName, moduleLanguage, parentNodeName, UtilityBase.Current.GetRandomInt(999999), UtilityBase.Current.GetRandomInt(999999));

                                    var index = treeView1.SelectedNode.Nodes.Add(node);

                                    treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

                                    toSaveNodesList.Add(new KeyValuePair<TreeNode, int>(node, index));

                                }
                            }
                        }
                        while (false);

                        // This runs when the last privilege value was true, which includes the
                        // branches that left without adding. It also requires a control in the
                        // panel, placed there by the simulated click. That first control must
                        // implement IPropertyGridBase, or the cast throws.
                        if (privilegedNow && secundaryContentPanel.Controls.Count > 0)
                        {
                            // If the grid has no selected item, nothing more is done and focus
                            // stays where the click handler left it.
                            System.Windows.Forms.GridItem selectedItem = ((IPropertyGridBase)secundaryContentPanel.Controls[0]).SelectedGridItem;

                            // A null selected item skips the focus step.
                            if (selectedItem != null)
                            {
                                // Select gives the panel's first control focus before the grid
                                // item is chosen, so the key presses below reach it.
                                secundaryContentPanel.Controls[0].Select();

                                // The walk starts from the selected item but must reach the root
                                // to scan every top-level property.
                                System.Windows.Forms.GridItem gridItem = selectedItem;

                                // The walk climbs Parent links up to the Root item so the search
                                // starts at the top of the grid, not inside whatever category was
                                // selected.
                                while (gridItem.GridItemType != System.Windows.Forms.GridItemType.Root)
                                {
                                    // Each step climbs one level; the loop stops at the first item
                                    // whose type is Root.
                                    gridItem = gridItem.Parent;
                                }

                                // The first direct child of the root whose descriptor is not
                                // read-only is selected. Only root children are examined, not
                                // items nested inside categories.
                                foreach (System.Windows.Forms.GridItem subItem in gridItem.GridItems)
                                {
                                    // This assumes every root child has a PropertyDescriptor. A
                                    // category item without one would throw here.
                                    if (!subItem.PropertyDescriptor.IsReadOnly)
                                    {
                                        ((IPropertyGridBase)secundaryContentPanel.Controls[0]).SelectedGridItem = subItem;

                                        ((IPropertyGridBase)secundaryContentPanel.Controls[0]).SelectedGridItem.Select();

                                        // With the counter rising from 0 to 90 in steps of 10,
                                        // this sends the Right key 10 times and pauses 10 ms after
                                        // each, roughly 100 ms in all. SendWait waits for each key
                                        // to be processed before the pause.
                                        for (int i = 0; i < 100; i += 10)
                                        {
                                            // Each key goes to the window that has focus, which
                                            // after Select is the property grid.
                                            System.Windows.Forms.SendKeys.SendWait("{RIGHT}");
                                            // Each sleep blocks the UI thread for 10 ms.
                                            Thread.Sleep(10);
                                        }

                                        // Stops the scan after the first editable item, so only
                                        // one item is selected.
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // This message appears whenever no privileged branch ran, either
                            // because no branch matched the selected kind or because the privilege
                            // lookup returned false.
                            ShowMessage(DataContext.Current.Translations.fenladex_update_is_not_allowed, caption: null, buttons: MessageBoxButtons.OK, messageImage: MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        // This message appears when the selected collection or entity's factory
                        // reports that inserts are not allowed.
                        ShowMessage(DataContext.Current.Translations.fenladex_insert_is_not_allowed, caption: null, buttons: MessageBoxButtons.OK, messageImage: MessageBoxIcon.Information);
                    }
                }
                else
                {
                    // When the tree lacks focus, Shift+Left is sent to the focused control
                    // instead. Flush processes the pending message queue so the keys take effect
                    // before the method returns.
                    System.Windows.Forms.SendKeys.SendWait("+{LEFT}");
                    // Flush makes the sent keys take effect before the method returns.
                    System.Windows.Forms.SendKeys.Flush();
                }
            }
            catch (Exception x)
            {
                // The result is kept only in a local variable and is not used.
                bool ignored = UtilityBase.Current.HandleUnexpectedException(x, showErrorToUser: false);
            }
        }
	}
}
