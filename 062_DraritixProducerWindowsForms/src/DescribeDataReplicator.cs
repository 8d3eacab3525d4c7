/*
 * Hosts the replicator views for one data container in a tab control. An event log tab and a
 * table-partition-versions tab each hold a child control that is fed the same object definition
 * and alias, and there is also a configure tab. The constructor replaces the designer's tab texts
 * with translated ones. SetDataSource stores the definition and alias and pushes them to both
 * child controls. Tab switches forward Deactivate and Activate to the IDocument controls placed
 * directly on the affected page, and exceptions in these paths go to ApplicationErrorHelper.
 */
using System;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Extensibility;

namespace Draritix.Producer.Windows.Forms
{
    public partial class DescribeDataReplicator : AdvancedControl, IDocument
    {
        /// <summary>
        /// Kept together with odFdidAlias so UpdateControls can send both to the child controls.
        /// </summary>
        private ObjectDefinition odDefinition;
        private string odFdidAlias;

        public DescribeDataReplicator()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            // Runs after InitializeComponent, so the translated texts overwrite the captions the
            // designer set.
            configureTabPage.Text = DataContext.Current.Translations.fenladex_configure;
            tablePartitionVersionsTabPage.Text = DataContext.Current.Translations.fenladex_table_partition_versions;
            eventLogTabPage.Text = DataContext.Current.Translations.fenladex_event_log;
}
        
        private void tabControl1_Deselected(object sender, TabControlEventArgs e)
        {
            try
            {
                if (e.TabPage != null)
                {
                    foreach (Control c in e.TabPage.Controls)
                    {
                        // Deactivate's bool result is ignored here, so a child cannot keep its tab
                        // selected this way; only direct children of the page are visited, not
                        // nested ones.
                        if (c is IDocument)
                        {
                            ((IDocument) c).Deactivate();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Mirrors the deselect handler: each IDocument placed directly on the newly shown page is
        /// activated.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            try
            {
                if (e.TabPage != null)
                {
                    foreach (Control c in e.TabPage.Controls)
                    {
                        if (c is IDocument)
                        {
                            ((IDocument)c).Activate();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, executionOptionsClass, null, ex);
            }
        }

        public void SetDataSource(ObjectDefinition objectDefinition, string dataContainerAlias)
        {
            try
            {
                odDefinition = objectDefinition;
                odFdidAlias = dataContainerAlias;

                UpdateControls();
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, e);
            }
        }

        private void UpdateControls()
        {
            try
            {
                // Both children get identical inputs; because both calls share one try, an
                // exception in the first skips the second.
                dataReplicatorEventLog.SetDataSource(odDefinition, odFdidAlias);
                dataReplicatorTablePartitionVersions.SetDataSource(odDefinition, odFdidAlias);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.ownerClass, this.executionOptionsClass, null, e);
            }
        }

        #region IDocument 
        private IDocumentManager _documentManager;
        
        public IDocumentManager DocumentManager
        {
            get
            {
                return _documentManager;
            }
            private set
            {
                _documentManager = value;
            }
        }

        /// <summary>
        /// Follows the WinForms ShouldSerialize pattern, so the designer never serializes
        /// DocumentManager.
        /// </summary>
        public bool ShouldSerializeDocumentManager()
        {
            return false;
        }

        public void Activate()
        {
        }

        public bool Deactivate()
        {
            return true;
        }

        /// <summary>
        /// Only stores the manager; nothing else in this control reads it.
        /// </summary>
        public void Initialize(IDocumentManager documentManager)
        {
            DocumentManager = documentManager;
        }

        #endregion
    }
}
