using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Windows.Forms.Properties;


namespace Draritix.Producer.Windows.Forms
{
    partial class QueryTool
    {
        #region Events avoiding annoying delegate methods.

        private void ExportMsExcel(object sender, EventArgs e)
        {
          if (ultraGrid1.Rows.Count > 0)
          {
              QueryExportForm dlg = new QueryExportForm();

              dlg.SetDataSource(this, ultraGrid1, sqlEditor.Editor.Text, MsExcel);

              DialogResult result = dlg.ShowDialog();
          }
        }

        private void ExportAdobePdf(object sender, EventArgs e)
        {
          if (ultraGrid1.Rows.Count > 0)
          {
              QueryExportForm dlg = new QueryExportForm();

              dlg.SetDataSource(this, ultraGrid1, sqlEditor.Editor.Text, AdobePdf);

              DialogResult result = dlg.ShowDialog();
          }
        }

        private void ExportMsXps(object sender, EventArgs e)
        {
            if (ultraGrid1.Rows.Count > 0)
            {
              QueryExportForm dlg = new QueryExportForm();

              dlg.SetDataSource(this, ultraGrid1, sqlEditor.Editor.Text, MsXps);

              DialogResult result = dlg.ShowDialog();
            }
        }

        private void ExportCsv(object sender, EventArgs e)
        {
            if (ultraGrid1.Rows.Count > 0)
            {
                QueryExportForm dlg = new QueryExportForm();

                dlg.SetDataSource(this, ultraGrid1, sqlEditor.Editor.Text, Csv);

                DialogResult result = dlg.ShowDialog();
            }
        }

        private void ExportSqlInsert(object sender, EventArgs e)
        {
            if (ultraGrid1.Rows.Count > 0)
            {
                QueryExportForm dlg = new QueryExportForm();

                dlg.SetDataSource(this, ultraGrid1, sqlEditor.Editor.Text, SqlInsert);

                DialogResult result = dlg.ShowDialog();
            }
        }

        private void LoadQueryLayout(object sender, EventArgs e)
        {
            if (ultraGrid1.Rows.Band.Columns.Count > 0)
            {
                string resultLayoutFileName = GetUniqueFilenameQueryLayout(Settings.Default.ProducerSqlEditorResultLayout);

                if (System.IO.File.Exists(resultLayoutFileName))
                {
                    ultraGrid1.DisplayLayout.LoadFromXml(resultLayoutFileName,
                                                         PropertyCategories.HiddenColumns | PropertyCategories.Nested | PropertyCategories.SortIndicators | PropertyCategories.Sorting | PropertyCategories.Style | PropertyCategories.Summary);
                }
                else
                {
                    ultraGrid1.DisplayLayout.CopyFrom(defaultLayout, PropertyCategories.HiddenColumns | PropertyCategories.Nested | PropertyCategories.SortIndicators | PropertyCategories.Sorting | PropertyCategories.Style | PropertyCategories.Summary);

                    ultraGrid1.DisplayLayout.PerformAutoResizeColumns(false,
                                                                      PerformAutoSizeType.VisibleRows);
                }
            }
        }

        private void SaveQueryLayout(object sender, EventArgs e)
        {
            if (ultraGrid1.Rows.Band.Columns.Count > 0)
            {
                ultraGrid1.DisplayLayout.SaveAsXml(GetUniqueFilenameQueryLayout(Settings.Default.ProducerSqlEditorResultLayout),
                                                   PropertyCategories.HiddenColumns | PropertyCategories.Nested | PropertyCategories.SortIndicators | PropertyCategories.Sorting | PropertyCategories.Style | PropertyCategories.Summary);
            }
        }

        private void ResetQueryLayout(object sender, EventArgs e)
        {
            if (ultraGrid1.Rows.Band.Columns.Count > 0)
            {
                ultraGrid1.DisplayLayout.CopyFrom(defaultLayout, PropertyCategories.HiddenColumns | PropertyCategories.Nested | PropertyCategories.SortIndicators | PropertyCategories.Sorting | PropertyCategories.Style | PropertyCategories.Summary);

                ultraGrid1.DisplayLayout.PerformAutoResizeColumns(false,
                                                                  PerformAutoSizeType.VisibleRows);
            }
        }

      #endregion

      #region Instructions.

      void SetAllTranslations()
      {
        this.SetTranslations();
        this.traceActionList1.SetTranslations();
        this.explainPlan.SetTranslations();
        this.sqlHistoryList1.SetTranslations();
      }

      #endregion

      #region Sql query execution.

        private void RefreshUntilStable()
        {
            do
            {
                needsRefetch = false;
                automaticRefreshed = true;

                IsRefreshing = true;
                FetchData();
                IsRefreshing = false;

                if (needsRefetch)
                {
                    Trace.WriteLine(string.Format("{0} {1}: {2}",
                                                  DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                                  this.Name,
                                                  "data changed during refresh; fetching again."));
                }
            }
            while (needsRefetch);
        }

        private delegate void SetTextCallback(string text);

        #endregion

        private sealed class ExportMenuState
        {
            public QueryTool queryTool;
            public UltraGrid ultraGrid;

            public void PrintGrid(object sender, EventArgs e)
            {
                queryTool.printGrid(ultraGrid);
            }
        }

        private sealed class QueryExecutionHandler
        {
            public BackgroundWorker applyQueryExecutionBackgroundWorker;
            public ProgressExecutionForm progressExecutionForm;
            public QueryTool queryTool;

            public void CancelQuery(object sender, EventArgs e)
            {
                applyQueryExecutionBackgroundWorker.CancelAsync();
            }

            public void OnDoWork(object sender, DoWorkEventArgs e)
            {
                queryTool.Invoke(new MethodInvoker(RunWorkThread));
            }

            public void RunWorkThread()
            {
                queryTool.WorkThread(progressExecutionForm);

                if (progressExecutionForm.IsHandleCreated
                    && !progressExecutionForm.IsDisposed
                    && progressExecutionForm.Visible)
                {
                    progressExecutionForm.Close();
                }

                queryTool.sqlHistoryList1.RefreshContent();
                queryTool.traceActionList1.RefreshContent();

                if (queryTool.IsDbmsOutputEnabled())
                {
                    string output = Draritix.Producer.Data.DataContext.Current.ActionProcedures.GetAllOutput();

                    if (!string.IsNullOrEmpty(output))
                    {
                        string trimmedOutput = output.Trim(new char[] { '\r', '\n' });

                        queryTool.dbms_outputRichTextBox.Text = queryTool.dbms_outputRichTextBox.Text + trimmedOutput + Environment.NewLine;
                    }
                }
            }
        }
    }
}
