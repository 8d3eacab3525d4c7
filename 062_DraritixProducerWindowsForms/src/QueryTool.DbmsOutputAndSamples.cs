/*
 * Handles four jobs for the query tool: naming a saved grid layout file, closing the tool,
 * switching database output on or off, and offering sample SQL scripts. The layout name is the
 * user layout directory plus a prefix and an MD5 hex digest of the first band's column headers, so
 * the same header set maps to the same file. The output switch keeps its on/off flag in the toggle
 * button's Tag and shows it with a green or red image; ToggleDbmsOutput calls the database first
 * and then updates that flag. Each sample menu entry's click handler passes one embedded SQL
 * resource to LoadSqlFile, which inserts it into the editor and resets the editor's modified
 * tracking.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Configuration;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using ScintillaNET;

using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    public partial class QueryTool : UserControl
    {
        /// <summary>
        /// Builds a layout file path from the grid's column headers, or returns an empty string
        /// when the rows' band has no columns. The path is the user layout directory plus
        /// "prefix-HASH.xml", where HASH is 32 uppercase hex characters. The same headers in the
        /// same order always give the same name, and a different header set gives a different name.
        /// </summary>
        private string GetUniqueFilenameQueryLayout(
            string prefix = "headers")
        {
            // The guard reads the column count through Rows.Band, while the loop below walks
            // DisplayLayout.Bands[0].
            if (ultraGrid1.Rows.Band.Columns.Count > 0)
            {
                StringBuilder builder = new StringBuilder();

                foreach (UltraGridColumn column in ultraGrid1.DisplayLayout.Bands[0].Columns)
                {
                    // Append(int) writes the number's decimal digits, so each header is preceded
                    // by the same five characters "65400". For example, if two headers render as A
                    // and B, the key text is "65400A65400B".
                    builder.Append(65400);

                    // The header object goes through Append(object), so its ToString() result is
                    // what enters the key.
                    builder.Append(column.Header);
                }

                StringBuilder sb = new StringBuilder();
                using (var md5 = System.Security.Cryptography.MD5.Create())
                {
                    // Encoding.Unicode is UTF-16 little-endian, so the same text always yields the
                    // same bytes; the MD5 result is 16 bytes.
                    byte[] hash = md5.ComputeHash(Encoding.Unicode.GetBytes(builder.ToString()));
                    for (int i = 0; i < hash.Length; i += 1)
                    {
                        // "X2" gives two uppercase hex digits per byte, for example 10 becomes
                        // "0A", so 16 bytes become a 32-character name part.
                        sb.Append(hash[i].ToString("X2"));
                    }
                }

                // With the default prefix the result looks like "<layout dir>\headers-<32
                // hex>.xml". Path.Combine adds the separator between the directory and the file
                // name.
                return Path.Combine(UtilityBase.Current.DraritixUserLayoutDirectory, string.Format("{0}-{1}.xml", prefix, sb.ToString()));
            }
            // Callers get an empty string rather than null when there are no columns, so they must
            // check for it before using the value as a path.
            return "";
        }

        /// <summary>
        /// Closing is cancelled when the SQL editor refuses to close, and the method returns at
        /// once in that case. Otherwise, if database output is on, it is switched off and
        /// Dispose(false) is called; both happen only in that branch. Any exception is passed to
        /// the shared handler, and e.Cancel stays as it was.
        /// </summary>
        public void QueryTool_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The editor is asked first so that a cancelled close leaves the output state and
                // the control untouched.
                if (!sqlEditor.Close())
                {
                    e.Cancel = true;
                    return;
                }

                if (IsDbmsOutputEnabled())
                {
                    // Because output is on here, ToggleDbmsOutput takes its disable path.
                    ToggleDbmsOutput();
                    Dispose(false);
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false, null, false, string.Empty);
            }
        }

        /// <summary>
        /// Indicates whether the DBMS Output is active or not. Default not.
        /// </summary>
        private bool IsDbmsOutputEnabled()
        {
            // A null Tag means the flag was never set, which counts as off. When it is set, the
            // cast expects a boxed bool like the one SetDbmsOutputEnabled stores.
            if (dbmsEnableToggleButton.Tag != null)
            {
                return (bool)dbmsEnableToggleButton.Tag;
            }

            return false;
        }

        /// <summary>
        /// Updates only the button: the Tag flag and the green or red image. It does not call the
        /// database, so callers must make the matching EnableDbmsOutput or DisableDbmsOutput call
        /// themselves, as ToggleDbmsOutput does.
        /// </summary>
        private void SetDbmsOutputEnabled(bool enabled)
        {
            try
            {
                if (enabled)
                {
                    dbmsEnableToggleButton.Tag = true;
                    dbmsEnableToggleButton.Image = Resources.green_16;
                }
                else
                {
                    dbmsEnableToggleButton.Tag = false;
                    dbmsEnableToggleButton.Image = Resources.red_16;
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false, null, false, string.Empty);
            }
        }

        /// <summary>
        /// The click handler only forwards to ToggleDbmsOutput; exceptions are caught in both
        /// places.
        /// </summary>
        private void toggleDbmsOutput_Click(object sender, EventArgs e)
        {
            try
            {
                ToggleDbmsOutput();
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false, null, false, string.Empty);
            }
        }

        /// <summary>
        /// Toggle the state of the DBMS Output.
        /// </summary>
        private void ToggleDbmsOutput()
        {
            // The database call comes before the flag update. If Enable or Disable throws,
            // SetDbmsOutputEnabled is skipped, so the button keeps showing the previous state, and
            // the exception is handled here instead of reaching the caller.
            try
            {
                if (!IsDbmsOutputEnabled())
                {
                    DataContext.Current.ActionProcedures.EnableDbmsOutput();
                    SetDbmsOutputEnabled(true);
                }
                else
                {
                    DataContext.Current.ActionProcedures.DisableDbmsOutput();
                    SetDbmsOutputEnabled(false);
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception, false, null, false, string.Empty);
            }
        }

        /// <summary>
        /// Adds a submenu with database specific samples.
        /// </summary>
        private void AddSamplesMenu()
        {
            // Builds ten product submenus under samplesToolStripMenuItem; captions come from
            // DataContext.Current.Translations, which must be ready before this runs. SQL Server,
            // Oracle and MySQL each get two entries, a samples script and a data type script, and
            // every other submenu gets one. Each leaf entry is wired to its own click handler
            // below.
            ToolStripMenuItem sqlServerToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_microsoft_sql_server,
                Resources.sqlserver_16);
            ToolStripMenuItem sqlServerSample1ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_samples,
                Resources.sqlserver_16,
                sqlServerSample1ToolStripMenuItem_Click);
            sqlServerToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { sqlServerSample1ToolStripMenuItem });

            ToolStripMenuItem sqlServerSample2ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_data_type_support,
                Resources.sqlserver_16,
                sqlServerSample2ToolStripMenuItem_Click);
            sqlServerToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { sqlServerSample2ToolStripMenuItem });

            ToolStripMenuItem oracleToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_oracle_rdbms,
                Resources.oracle_16);
            ToolStripMenuItem oracleSample1ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_samples,
                Resources.oracle_16,
                oracleSample1ToolStripMenuItem_Click);
            oracleToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { oracleSample1ToolStripMenuItem });

            ToolStripMenuItem oracleSample2ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_data_type_support,
                Resources.oracle_16,
                oracleSample2ToolStripMenuItem_Click);
            oracleToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { oracleSample2ToolStripMenuItem });

            ToolStripMenuItem mySQLToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_oracle_mysql,
                Resources.mysql_16);
            ToolStripMenuItem mySQLSample1ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_simple_sql_queries,
                Resources.mysql_16,
                mySQLSample1ToolStripMenuItem_Click);
            mySQLToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { mySQLSample1ToolStripMenuItem });

            ToolStripMenuItem mysqlSample2ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_data_type_support,
                Resources.mysql_16,
                mySQLSample2ToolStripMenuItem_Click);
            mySQLToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { mysqlSample2ToolStripMenuItem });

            ToolStripMenuItem teraDataToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_ncr_teradata,
                Resources.teradata_16);
            ToolStripMenuItem teraDataSample1ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_samples,
                Resources.teradata_16,
                teraDataSample1ToolStripMenuItem_Click);
            teraDataToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { teraDataSample1ToolStripMenuItem });

            ToolStripMenuItem ibmDb2UdbToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_ibm_db2_udb,
                Resources.db2_16);
            ToolStripMenuItem ibmDb2UdbSample1ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_samples,
                Resources.db2_16,
                ibmDb2UdbSample1ToolStripMenuItem_Click);
            ibmDb2UdbToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { ibmDb2UdbSample1ToolStripMenuItem });

            ToolStripMenuItem microsoftOdbcToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_microsoft_odbc,
                Resources.odbc);
            ToolStripMenuItem odbcSample1ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_samples,
                Resources.odbc,
                odbcSample1ToolStripMenuItem_Click);
            microsoftOdbcToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { odbcSample1ToolStripMenuItem });

            ToolStripMenuItem draritixVisionToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_draritix_vision,
                Resources.vision_32);
            ToolStripMenuItem draritixVisionSample1ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_draritix_vision_samples,
                Resources.vision_32,
                draritixVisionSample1ToolStripMenuItem_Click);
            draritixVisionToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { draritixVisionSample1ToolStripMenuItem });

            ToolStripMenuItem draritixEstateToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_draritix_estate,
                Resources.estate_32);
            ToolStripMenuItem draritixEstateSample1ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_draritix_estate_samples,
                Resources.estate_32,
                draritixEstateSample1ToolStripMenuItem_Click);
            draritixEstateToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { draritixEstateSample1ToolStripMenuItem });

            ToolStripMenuItem draritixStudioToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_draritix_studio,
                Resources.studio_32);
            ToolStripMenuItem draritixStudioSample1ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_draritix_studio_samples,
                Resources.studio_32,
                draritixStudioSample1ToolStripMenuItem_Click);
            draritixStudioToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { draritixStudioSample1ToolStripMenuItem });

            ToolStripMenuItem exactOnlineToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_exact_online,
                Resources.exact_online_16);
            ToolStripMenuItem exactOnlineSample1ToolStripMenuItem = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_exact_online_samples,
                Resources.exact_online_16,
                exactOnlineSample1ToolStripMenuItem_Click);
            exactOnlineToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { exactOnlineSample1ToolStripMenuItem });

            // The existing samplesToolStripMenuItem gets its image and caption here. AddRange
            // appends rather than replaces, so each call adds another full set of submenus; call
            // this once per control.
            samplesToolStripMenuItem.Image = Resources.samples_16;
            samplesToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_samples;
            // The six database submenus come first, then a separator, then the four application or
            // service submenus, in this order.
            samplesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                sqlServerToolStripMenuItem,
                oracleToolStripMenuItem,
                mySQLToolStripMenuItem,
                teraDataToolStripMenuItem,
                ibmDb2UdbToolStripMenuItem,
                microsoftOdbcToolStripMenuItem,
                new ToolStripSeparator(),
                exactOnlineToolStripMenuItem,
                draritixVisionToolStripMenuItem,
                draritixEstateToolStripMenuItem,
                draritixStudioToolStripMenuItem
            });
        }

        /// <summary>
        /// Load the given SQL file contents.
        /// </summary>
        /// <param name="fileContents"></param>
        private void LoadSqlFile(
            string fileContents)
        {
            // IsLoaded stays false while text is inserted, and TextModified is cleared, so the
            // insertion itself is not counted as a user edit.
            sqlEditor.IsLoaded = false;
            sqlEditor.TextModified = false;

            // The caret is read before inserting, because the new caret position is computed from
            // it.
            int previousCaretPosition = sqlEditor.Editor.Caret.Position;

            sqlEditor.Editor.InsertText(fileContents);

            // The new position is the old caret plus the inserted length. For example, caret 10
            // and a 200-character script give position 210, and the caret is then set to match.
            sqlEditor.Editor.CurrentPos = previousCaretPosition + fileContents.Length;
            sqlEditor.Editor.Caret.Position = sqlEditor.Editor.CurrentPos;

            // The baseline for change tracking becomes the whole editor text after insertion,
            // including any text that was there before. IsLoaded is restored only after that.
            sqlEditor.OriginalText = sqlEditor.Editor.Text;
            sqlEditor.IsLoaded = true;
        }

        /// <summary>
        /// Each sample handler passes one embedded resource string to LoadSqlFile. The script is
        /// added to the editor's existing text, not swapped in for it.
        /// </summary>
        private void sqlServerSample1ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.sql_server_sample_queries_sql);
        }

        /// <summary>
        /// The second SQL Server entry loads the data type script, matching the caption set in
        /// AddSamplesMenu.
        /// </summary>
        private void sqlServerSample2ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.sql_server_test_data_type_support_sql);
        }

        private void oracleSample1ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.oracle_sample_queries_sql);
        }

        private void oracleSample2ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.oracle_test_data_type_support_sql);
        }

        private void mySQLSample1ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.mysql_sample_queries_sql);
        }

        private void mySQLSample2ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.mysql_test_data_type_support_sql);
        }

        private void teraDataSample1ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.teradata_sample_queries_sql);
        }

        private void ibmDb2UdbSample1ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.ibm_db2_udb_sample_queries_sql);
        }

        private void odbcSample1ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.odbc_sample_queries_sql);
        }

        /// <summary>
        /// The Exact Online entry works the same way; it sits after the separator in the samples
        /// menu.
        /// </summary>
        private void exactOnlineSample1ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.exact_online_sql);
        }

        private void draritixVisionSample1ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.draritix_vision_sql);
        }

        private void draritixEstateSample1ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            LoadSqlFile(Resources.draritix_estate_sql);
        }

        private void draritixStudioSample1ToolStripMenuItem_Click(
            object sender,
            EventArgs e)
        {
            // The last handler follows the same pattern, so a new sample needs a resource, a
            // handler like this one, and an entry added in AddSamplesMenu.
            LoadSqlFile(Resources.draritix_studio_sql);
        }
    }
}
