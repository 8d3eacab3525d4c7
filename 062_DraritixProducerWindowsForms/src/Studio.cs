/*
 * Builds the studio control: a tree view beside two content areas, whose node icons come from an
 * image list filled in a fixed order, so that the index constants below name positions in that
 * list. The constructor runs in a set order. It creates the node-tracking lists, lets
 * InitializeComponent build the controls, and fills the image list and hands it to the tree. It
 * then creates one document manager proxy for each content area, binds data, and subscribes to
 * data context status changes. Per-node data is a DisplayCache object stored in the node's Tag,
 * and DisplayCacheTag reads it back. Some settings, such as tree check boxes, overlay flags and
 * default icon indexes, are read as integers from an embedded data reader at fixed offsets.
 */
using Infragistics.Win.UltraWinTree;
using Draritix.Configuration;
using Draritix.Data;
using Draritix.Data.Annotation;
using Draritix.Data.Integration;
using Draritix.Data.Querying;
using Draritix.Data.Security;
using Draritix.Producer.ExpressionParser;
using Draritix.Producer.Windows.Forms.Merge;
using Draritix.Utilities;
using Draritix.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Deployment.Application;
using System.Windows.Forms;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Draritix.Producer.Windows.Forms
    {
    /// <summary>
    /// Studio Control.
    /// </summary>
    public partial class Studio : Control, IDocumentManager
        {
        /// <summary>
        /// Index 0 is the plain folder_open image, the first one added in the constructor, so
        /// default nodes show a folder whether or not they are selected.
        /// </summary>
        private const int DEFAULT_UNSELECTED = 0;
        private const int DEFAULT_SELECTED = 0;
        private const int DEFAULT_FOLDER = 29;

        /// <summary>
        /// Each entity kind takes two adjacent image positions: its own icon, and a folder_open
        /// overlay made from that icon for its folder node. UNSELECTED and SELECTED share one
        /// index, so a node's icon does not change when it is selected. For example, tables use 3
        /// (frm_tbe_all, the fourth image added) and 4 (its overlay, the fifth).
        /// </summary>
        private const int APPLICATION_UNSELECTED = 1;
        private const int APPLICATION_SELECTED = 1;
        private const int APPLICATION_FOLDER = 2;

        private const int TABLE_UNSELECTED = 3;
        private const int TABLE_SELECTED = 3;
        private const int TABLE_FOLDER = 4;

        private const int TABLE_COLUMN_UNSELECTED = 5;
        private const int TABLE_COLUMN_SELECTED = 5;
        private const int TABLE_COLUMN_FOLDER = 6;

        private const int INDEX_UNSELECTED = 7;
        private const int INDEX_SELECTED = 7;
        private const int INDEX_FOLDER = 8;

        private const int INDEX_COLUMN_UNSELECTED = 9;
        private const int INDEX_COLUMN_SELECTED = 9;
        private const int INDEX_COLUMN_FOLDER = 10;

        private const int REF_CONSTRAINT_UNSELECTED = 11;
        private const int REF_CONSTRAINT_SELECTED = 11;
        private const int REF_CONSTRAINT_FOLDER = 12;

        private const int VIEW_UNSELECTED = 13;
        private const int VIEW_SELECTED = 13;
        private const int VIEW_FOLDER = 14;
        private const int VIEW_ELEMENT_UNSELECTED = 15;
        private const int VIEW_ELEMENT_SELECTED = 15;
        private const int VIEW_ELEMENT_FOLDER = 16;
        private const int ATTRIBUTE_RULE_UNSELECTED = 17;
        private const int ATTRIBUTE_RULE_SELECTED = 17;
        private const int ATTRIBUTE_RULE_FOLDER = 18;
        private const int MODULE_UNSELECTED = 19;
        private const int MODULE_SELECTED = 19;
        private const int MODULE_FOLDER = 20;
        private const int MODULE_VIEW_USAGE_UNSELECTED = 21;
        private const int MODULE_VIEW_USAGE_SELECTED = 21;
        private const int MODULE_VIEW_USAGE_FOLDER = 22;
        private const int LANGUAGE_UNSELECTED = 23;
        private const int LANGUAGE_SELECTED = 23;
        private const int LANGUAGE_FOLDER = 24;
        private const int TRANSLATION_UNSELECTED = 25;
        private const int TRANSLATION_SELECTED = 25;
        private const int TRANSLATION_FOLDER = 26;
        private const int CODE_UNSELECTED = 27;
        private const int CODE_SELECTED = 27;
        private const int CODE_FOLDER = 28;
        private const int CODE_VALUE_UNSELECTED = 29;
        private const int CODE_VALUE_SELECTED = 29;
        private const int CODE_VALUE_FOLDER = 30;
        /// <summary>
        /// Index 31 is the foldergreen image, which is added on its own with no overlay. It shifts
        /// every pair after it, so from glossaries on each icon sits at an even index and its
        /// folder at the next odd one.
        /// </summary>
        private const int DOCUMENT_EXPLORER_IMG = 31;
        private const int GLOSSARY_UNSELECTED = 32;
        private const int GLOSSARY_SELECTED = 32;
        private const int GLOSSARY_FOLDER = 33;
        private const int GLOSSARY_TERM_UNSELECTED = 34;
        private const int GLOSSARY_TERM_SELECTED = 34;
        private const int GLOSSARY_TERM_FOLDER = 35;
        /// <summary>
        /// Index 36 is a plain folder_open image added just before the user icons. SETUP_FOLDER
        /// (51), VERSION_CONTROL_FOLDER (62) and ADMINISTRATION_FOLDER (67) are placed the same
        /// way, and each of them moves the pairing by one position.
        /// </summary>
        private const int SECURITY_FOLDER = 36;

        private const int USER_UNSELECTED = 37;
        private const int USER_SELECTED = 37;
        private const int USER_FOLDER = 38;
        private const int USER_ROLE_UNSELECTED = 39;
        private const int USER_ROLE_SELECTED = 39;
        private const int USER_ROLE_FOLDER = 40;
        private const int FUNCTION_UNSELECTED = 41;
        private const int FUNCTION_SELECTED = 41;
        private const int FUNCTION_FOLDER = 42;
        private const int ROLE_FUNCTION_UNSELECTED = 43;
        private const int ROLE_FUNCTION_SELECTED = 43;
        private const int ROLE_FUNCTION_FOLDER = 44;
        private const int ROLE_UNSELECTED = 45;
        private const int ROLE_SELECTED = 45;
        private const int ROLE_FOLDER = 46;
        private const int INTERACTION_UNSELECTED = 47;
        private const int INTERACTION_SELECTED = 47;
        private const int INTERACTION_FOLDER = 48;
        private const int TRANSACTION_UNSELECTED = 49;
        private const int TRANSACTION_SELECTED = 49;
        private const int TRANSACTION_FOLDER = 50;

        private const int SETUP_FOLDER = 51;
        private const int SETTING_UNSELECTED = 52;
        private const int SETTING_SELECTED = 52;
        private const int SETTING_FOLDER = 53;
        private const int LICENSE_UNSELECTED = 54;
        private const int LICENSE_SELECTED = 54;
        private const int LICENSE_FOLDER = 55;
        private const int MODULE_LANGUAGE_UNSELECTED = 56;
        private const int MODULE_LANGUAGE_SELECTED = 56;
        private const int MODULE_LANGUAGE_FOLDER = 57;
        private const int VIEW_COLUMN_UNSELECTED = 58;
        private const int VIEW_COLUMN_SELECTED = 58;
        private const int VIEW_COLUMN_FOLDER = 59;
        private const int APPLICATION_USER_UNSELECTED = 60;
        private const int APPLICATION_USER_SELECTED = 60;
        private const int APPLICATION_USER_FOLDER = 61;
        private const int VERSION_CONTROL_FOLDER = 62;
        private const int MODULE_PARAMETER_UNSELECTED = 63;
        private const int MODULE_PARAMETER_SELECTED = 63;
        private const int MODULE_PARAMETER_FOLDER = 64;
        /// <summary>
        /// The 65 and 66 positions hold the new_16 icon and its overlay, the first of three new_16
        /// pairs in the list.
        /// </summary>
        private const int WS_CACHE_UNSELECTED = 65;
        private const int WS_CACHE_SELECTED = 65;
        private const int WS_CACHE_FOLDER = 66;

        private const int ADMINISTRATION_FOLDER = 67;
        /// <summary>
        /// Partitions use 68 and 69 and partition users use 70 and 71, all built from new_16. These
        /// are the last four images added, so the list ends at index 71.
        /// </summary>
        private const int PARTITION_UNSELECTED = 68;
        private const int PARTITION_SELECTED = 68;
        private const int PARTITION_FOLDER = 69;
        private const int PARTITION_USER_UNSELECTED = 70;
        private const int PARTITION_USER_SELECTED = 70;
        private const int PARTITION_USER_FOLDER = 71;

        private const string OPEN_MORE_ITEMS_TAG = "$$OPEN_MORE_ITEMS_TAG$$";

        private const int PAGING_STEPS = 50000;

        private IStudioForm mainWindow;
        private TreeNode toCopy;
        /// <summary>
        /// Both fields are set in the constructor to proxies over the CP and SCP tool strip
        /// containers. Each proxy is given the field's own value as its first argument, and that
        /// value is still null at that point.
        /// </summary>
        private IDocumentManager documentManagerCP;
        private IDocumentManager documentManagerSCP;
        private GotoDefinitions gotoDefinitions;

        //In a dictionairy so that we can deal with
        //deleted items.
        private Dictionary<object, DisplayCache> displayCacheDictionary;

        private ContextMenuStrip contextMenuStrip;
        /// <summary>
        /// All three node lists are created at the very start of the constructor, so they are
        /// non-null unless a property setter later replaces them. Each pair holds a tree node and
        /// an integer.
        /// </summary>
        private List<KeyValuePair<TreeNode, int>> toSaveNodesList;
        private List<KeyValuePair<TreeNode, int>> expandedNodesList;
        private List<TreeNode> checkedNodesList;
        private SelectedEntityList selectedEntityList;

        /// <summary>
        /// Returns the toolstrip panel used for the bottom.
        /// </summary>
        public ToolStripPanel BottomToolStripPanel { get { return toolStripContainerTVW.BottomToolStripPanel; } }

        /// <summary>
        /// Created lazily on first read, so callers of this getter never see null.
        /// </summary>
        private SelectedEntityList SelectedEntityList
            {
            get
                {
                if (selectedEntityList == null)
                    {
                    selectedEntityList = new SelectedEntityList();
                    }

                return selectedEntityList;
                }
            }

        /// <summary>
        /// In order to save closed tables
        /// </summary>
        public List<KeyValuePair<TreeNode, int>> ToSaveNodesList
            {
            // Returns the list made in the constructor until the setter swaps it; the setter
            // stores any value as given, null included.
            get { return toSaveNodesList; }
            set { toSaveNodesList = value; }
            }

        /// <summary>
        /// Gets, sets the list checked nodes for saving them.
        /// </summary>
        public List<TreeNode> CheckedNodesList
            {
            // The same rule applies here: the list made in the constructor stays until the setter
            // replaces it.
            get { return checkedNodesList; }
            set { checkedNodesList = value; }
            }

        private string applicationCodeRoot, tableCodeRoot, tableColumnNameRoot, viewCodeRoot, indexNameRoot,
                moduleCodeRoot, glossaryCodeRoot, languageCodeRoot, codeCodeRoot, userCodeRoot,
                functionCodeRoot, roleCodeRoot;

        /// <summary>
        /// Static, so one value is shared by every Studio instance in the process, not kept per
        /// control.
        /// </summary>
        internal static IEntityCollection ComparedEntities;
        /// <summary>
        /// Static and shared like ComparedEntities; it starts as null until code assigns it.
        /// </summary>
        internal static PropertyCategoryDefinition CellDefinition = null;

        private bool languageChanged;
        private bool keyNavigated;

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer0;
        private SplitContainer splitContainer1;
        private TreeView treeView1;
        private SplitContainer splitContainer2;
        private Panel secundaryContentPanel;
        private ImageList imageList1;
        private Panel contentPanel;
        private ToolStripContainer toolStripContainerCP;
        private ToolStripContainer toolStripContainerSCP;
        private ToolStripContainer toolStripContainerTVW;
        private StatusStrip statusStripCP;
        private StatusStrip statusStripSCP;
        private StatusStrip statusStripTVW;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabelSCP1;
        private ToolStripStatusLabel toolStripStatusLabelSCP2;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;


        /// <summary> 
        /// Creates a new Studio control
        /// </summary>
        public Studio()
            {
            // Any exception raised during construction is caught below and shown in a message box,
            // not rethrown. The control is still created, and every step after the failing one is
            // skipped.
            try
                {
                // These lists are created before InitializeComponent runs, so nothing that handles
                // events during component setup finds them null.
                checkedNodesList = new List<TreeNode>();
                expandedNodesList = new List<KeyValuePair<TreeNode, int>>();
                toSaveNodesList = new List<KeyValuePair<TreeNode, int>>();
                gotoDefinitions = new GotoDefinitions();

                // This call is required by the designer.
                InitializeComponent();
                // statusStrip1 is one of the control fields declared without an initializer, so
                // this and the later steps can only run after InitializeComponent has assigned it.
                statusStrip1.Items.Add(connection);

                InitializeRibbon();

                #region Adding ImageList

                // The order of the Add calls below sets the image indexes that the constants above
                // refer to. For example, folder_open lands at 0 and frm_apn_all at 1, matching
                // APPLICATION_UNSELECTED. Inserting, removing or reordering a single Add shifts
                // every later index, so the constants must be changed along with it.
                imageList1.Images.Add(Properties.Resources.folder_open);
                imageList1.Images.Add(Properties.Resources.frm_apn_all);
                // The folder icon for a kind is built by CreateOverlay from folder_open and that
                // kind's icon. Its third argument is a boolean taken from the embedded data
                // reader, where a nonzero integer means true.
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_apn_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78908) != 0));

                imageList1.Images.Add(Properties.Resources.frm_tbe_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_tbe_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78912) != 0));

                imageList1.Images.Add(Properties.Resources.frm_tcn_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_tcn_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78916) != 0));

                imageList1.Images.Add(Properties.Resources.frm_idx_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_idx_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78920) != 0));

                imageList1.Images.Add(Properties.Resources.frm_icn_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_icn_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78924) != 0));

                imageList1.Images.Add(Properties.Resources.frm_rct_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_rct_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78928) != 0));

                imageList1.Images.Add(Properties.Resources.frm_viw_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_viw_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78932) != 0));

                imageList1.Images.Add(Properties.Resources.frm_vet_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_vet_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78936) != 0));

                imageList1.Images.Add(Properties.Resources.frm_are_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_are_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78940) != 0));

                imageList1.Images.Add(Properties.Resources.frm_mde_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_mde_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78944) != 0));

                imageList1.Images.Add(Properties.Resources.frm_mve_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_mve_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78948) != 0));

                imageList1.Images.Add(Properties.Resources.frm_lge_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_lge_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78952) != 0));

                imageList1.Images.Add(Properties.Resources.frm_tln_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_tln_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78956) != 0));

                imageList1.Images.Add(Properties.Resources.frm_cde_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_cde_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78960) != 0));

                imageList1.Images.Add(Properties.Resources.frm_cve_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_cve_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78964) != 0));

                // Added at 31 with no overlay; this is the image that DOCUMENT_EXPLORER_IMG names.
                imageList1.Images.Add(Properties.Resources.foldergreen);
                imageList1.Images.Add(Properties.Resources.frm_gsy_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_gsy_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78968) != 0));

                imageList1.Images.Add(Properties.Resources.frm_gtm_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_gtm_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78972) != 0));

                // This plain folder_open lands at 36, SECURITY_FOLDER, and the user icon follows
                // at 37.
                imageList1.Images.Add(Properties.Resources.folder_open);
                imageList1.Images.Add(Properties.Resources.frm_usr_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_usr_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78976) != 0));

                imageList1.Images.Add(Properties.Resources.frm_ure_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_ure_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78980) != 0));

                imageList1.Images.Add(Properties.Resources.frm_ftn_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_ftn_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78984) != 0));

                imageList1.Images.Add(Properties.Resources.frm_rfn_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_rfn_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78988) != 0));

                imageList1.Images.Add(Properties.Resources.frm_rle_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_rle_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78992) != 0));

                imageList1.Images.Add(Properties.Resources.frm_ian_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_ian_all,
                        Lookups.EmbeddedDataReader.ReadInt32(78996) != 0));

                imageList1.Images.Add(Properties.Resources.frm_tan_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_tan_all,
                        Lookups.EmbeddedDataReader.ReadInt32(79000) != 0));

                // This plain folder_open lands at 51, SETUP_FOLDER, and the setting icon follows
                // at 52.
                imageList1.Images.Add(Properties.Resources.folder_open);
                imageList1.Images.Add(Properties.Resources.frm_stg_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_stg_all,
                        Lookups.EmbeddedDataReader.ReadInt32(79004) != 0));

                imageList1.Images.Add(Properties.Resources.frm_lce_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_lce_all,
                        Lookups.EmbeddedDataReader.ReadInt32(79008) != 0));

                imageList1.Images.Add(Properties.Resources.frm_mle_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_mle_all,
                        Lookups.EmbeddedDataReader.ReadInt32(79012) != 0));

                imageList1.Images.Add(Properties.Resources.frm_vcn_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_vcn_all,
                        Lookups.EmbeddedDataReader.ReadInt32(79016) != 0));

                imageList1.Images.Add(Properties.Resources.frm_aur_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_aur_all,
                        Lookups.EmbeddedDataReader.ReadInt32(79020) != 0));

                // This plain folder_open lands at 62, VERSION_CONTROL_FOLDER. The next two images,
                // 63 and 64, reuse frm_mde_all, so module parameters show the same icons as
                // modules (19 and 20).
                imageList1.Images.Add(Properties.Resources.folder_open);
                imageList1.Images.Add(Properties.Resources.frm_mde_all);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.frm_mde_all,
                        Lookups.EmbeddedDataReader.ReadInt32(79024) != 0));

                // 65 and 66, the positions that the WS_CACHE constants name.
                imageList1.Images.Add(Properties.Resources.new_16);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.new_16,
                        Lookups.EmbeddedDataReader.ReadInt32(79028) != 0));

                // This folder_open lands at 67, ADMINISTRATION_FOLDER, and 68 and 69 follow for
                // partitions.
                imageList1.Images.Add(Properties.Resources.folder_open);
                imageList1.Images.Add(Properties.Resources.new_16);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.new_16,
                        Lookups.EmbeddedDataReader.ReadInt32(79032) != 0));

                // 70 and 71, the positions that the PARTITION_USER constants name.
                imageList1.Images.Add(Properties.Resources.new_16);
                imageList1.Images.Add(
                    UtilityBase.Current.CreateOverlay(
                        Properties.Resources.folder_open, Properties.Resources.new_16,
                        Lookups.EmbeddedDataReader.ReadInt32(79036) != 0));


                // The image list is attached only once it is full, and the index constants apply
                // only to this list.
                treeView1.ImageList = imageList1;
                // These become the tree's default image and selected image indexes, used by nodes
                // that set no index of their own. Both values are read from the embedded data
                // reader.
                treeView1.ImageIndex = Lookups.EmbeddedDataReader.ReadInt32(79040);
                treeView1.SelectedImageIndex = Lookups.EmbeddedDataReader.ReadInt32(79044);

                #endregion

                // The control's Text comes from the current data context's translations.
                Text = Producer.Data.DataContext.Current.Translations.fenladex_draritix_studio;

                // The dictionary starts empty.
                displayCacheDictionary = new Dictionary<object, DisplayCache>();

                // Tree check boxes are turned on when the embedded integer is nonzero.
                treeView1.CheckBoxes = Lookups.EmbeddedDataReader.ReadInt32(79048) != 0;

                // The content panel proxy is built from the CP tool strip container. Its bottom
                // tool strip panel is passed twice, in two argument positions.
                documentManagerCP = new DocumentManagerProxy
                    (documentManagerCP,
                     statusStripCP,
                     toolStripContainerCP.BottomToolStripPanel, toolStripContainerCP.BottomToolStripPanel,
                     null,
                     null,
                     null, toolStripContainerCP.ContentPanel, Lookups.ToolStripContainerCache.ToolStripContainerValue);

                // The same construction is used for the secondary content panel, built from the
                // SCP tool strip container.
                documentManagerSCP = new DocumentManagerProxy
                    (documentManagerSCP,
                     statusStripSCP,
                     toolStripContainerSCP.BottomToolStripPanel, toolStripContainerSCP.BottomToolStripPanel,
                     null,
                     null,
                     null, toolStripContainerSCP.ContentPanel, Lookups.ToolStripContainerCache.ToolStripContainerValue);

                // One context menu strip is created here and kept for the life of the control.
                contextMenuStrip = new ContextMenuStrip();

                // Bind runs only after the image list, proxies and context menu exist, so anything
                // it builds can use them.
                Bind();

                // The handler is attached after Bind, so status changes raised while Bind runs do
                // not reach Current_StatusChange.
                DataContextProvider.Current.StatusChange += Current_StatusChange;
                }
            catch (Exception ex)
                {
                // The full exception text, stack trace included, is shown. The buttons and icon
                // are enum values cast from integers read from the embedded data reader.
                ShowMessage(
                    ex.ToString(),
                    null,
                    null,
                    (MessageBoxButtons)Lookups.EmbeddedDataReader.ReadInt32(79052),
                    null,
                    (MessageBoxIcon)Lookups.EmbeddedDataReader.ReadInt32(79056));
                }
            }

        /// <summary>
        /// Returns the display cache tag.
        /// </summary>
        /// <param name="node">The node to lookup the display cache tag.</param>
        /// <returns>Display cache tag.</returns>
        public object DisplayCacheTag(TreeNode node)
            {
            // The node's Tag must hold a DisplayCache. A Tag of any other type makes the cast
            // throw InvalidCastException, and a null Tag makes the next line throw
            // NullReferenceException.
            DisplayCache displayCache = (DisplayCache)node.Tag;
            return
                displayCache.Tag;
            }
        }
    }
