/*
 * Hosts a single docked QueryToolViewList and loads it with query tool views. SetDataSource
 * fetches the rows sorted by name, passes them to the list and then activates it. Initialize
 * forwards the document manager to the list. Activate and Deactivate also forward to the list, and
 * they report any exception through UtilityBase instead of letting it escape.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Lists;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public class QueryToolView : UserControl, IDocument
    {
        public QueryToolView()
        {
            InitializeComponent();
        }

        public void SetDataSource()
        {
            try
            {
                // Restricts the fetched columns to the list's default fields, converted into a
                // List<EntityField>.
                var filter = new FilterObject
                {
                    SelectFields = QueryToolViewList.GetDefaultFieldsStatic().ConvertAll<EntityField>(column => column)
                };

                filter.AddSort(FenladexQtViewlistRFields.Current.viw_name, SortDirection.Ascending);
                qtViews = DataContext.Current.FenladexQtViewlistRFactory.FetchMulti
                    (filter, true, 0, false);

                // The fetched collection is also kept in qtViews, and the list receives it along
                // with a translated string.
                queryToolViewList1.SetDataSource(qtViews, DataContext.Current.Translations.fenladex_querytool_views);

                Activate();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        public int RowCount
        {
            get
            {
                return (int)queryToolViewList1.RowCount;
            }
        }

        public void Initialize(IDocumentManager documentManager)
        {
            this.documentManager = documentManager;
            queryToolViewList1.Initialize(documentManager);
        }

        /// <summary>
        /// Reads the list's selected row on every access; nothing is cached here.
        /// </summary>
        public FenladexQtViewlistREntity qtView
        {
            get
            {
                return queryToolViewList1.SelectedRow;
            }
        }

        private FenladexQtViewlistRCollection qtViews;
        private IDocumentManager documentManager;

        public void Activate()
        {
            try
            {
                queryToolViewList1.Activate();
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Returns true whenever the list's Deactivate call completes without throwing, and false
        /// only when an exception was caught and reported.
        /// </summary>
        public bool Deactivate()
        {
            try
            {
                bool result = queryToolViewList1.Deactivate();
                return true;
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }

            return false;
        }

        private IContainer components = null;
        private QueryToolViewList queryToolViewList1;

        /// <summary>
        /// Only components is disposed here; the child list is released by the base Dispose through
        /// the Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.queryToolViewList1 = new global::Draritix.Producer.Windows.Forms.QueryToolViewList();
            this.SuspendLayout();
            // 
            // queryToolViewList1
            // 
            this.queryToolViewList1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.queryToolViewList1.Location = new global::System.Drawing.Point(0, 0);
            this.queryToolViewList1.Name = "queryToolViewList1";
            this.queryToolViewList1.Size = new global::System.Drawing.Size(640, 480);
            this.queryToolViewList1.TabIndex = 0;
            // 
            // QueryToolView
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.queryToolViewList1);
            this.Name = "QueryToolView";
            this.Size = new global::System.Drawing.Size(640, 480);
            this.ResumeLayout(false);

        }
    }
}
