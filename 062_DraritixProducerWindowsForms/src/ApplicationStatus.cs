/*
 * A user control that shows how many modules, languages, business objects, reporting objects,
 * attribute rules, data objects and table columns belong to one application. A caller passes the
 * application entity to SetDataSource, which stores it and runs Bind. Bind filters each data set
 * by the application's apn_code and writes a translated caption and count into a label. Most
 * counts come from a filter's CountUnPaged after a fetch. The language count comes from a scalar
 * SQL query. InitializeComponent builds the grid of image panels, icons and labels, and it must
 * run before any label is touched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Lookups;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Shows the status of the currently selected application.
    /// </summary>
    public class ApplicationStatus : UserControl
    {
        /// <summary>
        /// Set by SetDataSource and read by Bind for its apn_code. If it is null, Bind throws and
        /// the exception goes to the handler.
        /// </summary>
        private FenladexApplicationsVEntity application;

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panelR2C1;
        private Panel panelR2C3;
        private Panel panelR4C1;
        private Panel panelR4C3;
        private Panel panelR6C1;
        private Panel panelR6C3;
        private Panel panelR8C1;
        private Panel panelR8C3;
        private Panel panelR9C3;
        private Panel panelR2C0;
        private Panel panelR2C5;
        private Panel panelR4C0;
        private Panel panelR4C5;
        private Panel panelR6C0;
        private Panel panelR6C5;
        private Panel panelR8C0;
        private Panel panelR8C5;
        private PictureBox pictureBox1;
        private Label languagesLabel;
        private Label modulesLabel;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox4;
        private Label columnsLabel;
        private Label dataObjectsLabel;
        private Label statusRepositoryLabel;
        private Label reportingObjectsLabel;
        private Label attributeRulesLabel;
        private Label businessObjectsLabel;
        private Panel panelR4C2;
        private Panel panelR4C4;
        private Panel panelR8C4;
        private Panel panelR6C4;
        private Panel panelR2C4;
        private Panel panelR8C2;
        private Panel panelR6C2;
        private Panel panelR2C2;
        private Panel panelR7C3;
        private Panel panelR5C3;
        private Panel panelR3C3;
        private Panel panelR1C3;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ApplicationStatus()
        {
            // Must come first, because the label fields below are created here.
            InitializeComponent();

            // Clears the text that InitializeComponent assigned, so these labels stay blank until
            // SetDataSource binds an application.
            languagesLabel.Text = "";
            attributeRulesLabel.Text = "";
            businessObjectsLabel.Text = "";
            columnsLabel.Text = "";
            dataObjectsLabel.Text = "";
            statusRepositoryLabel.Text = "";
        }

        /// <summary>
        /// Sets the application to use.
        /// </summary>
        /// <param name="application">Application entity.</param>
        public void SetDataSource(FenladexApplicationsVEntity application)
        {
            try
            {
                // The entity is stored before Bind runs, because Bind reads it through the field
                // and not through a parameter.
                this.application = application;

                Bind();
            }
            catch (Exception ex)
            {
                // Any failure in storing or binding is handed to the shared handler and is not
                // rethrown to the caller.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        private void Bind()
        {
            // Each block runs in order, so a failure partway leaves the earlier labels updated and
            // the later ones unchanged.
            try
            {
                FilterObject tableFilter = new FilterObject();
                tableFilter.Add(FenladexModulesVFields.Current.apn_code, CompareOperator.Equals, application.apn_code);

                FenladexModulesVCollection tables = DataContext.Current.FenladexModulesVFactory.FetchMulti(tableFilter);

                // The count shown is the filter's CountUnPaged, read after FetchMulti has run with
                // that filter, rather than the size of the returned collection.
                modulesLabel.Text = string.Format("{0}: {1}", DataContext.Current.Translations.fenladex_modules, tableFilter.CountUnPaged);

                //----------------------------
                string sql = string.Format(@"
SELECT COUNT(DISTINCT c.ilg_language)
from   fenladex_languages c
join   fenladex_applications app
on     app.vpe_id = c.vpe_id
where  app.apn_code = '{0}'
", (application.apn_code ?? string.Empty).Replace("'", "''"));

                // The passthrough query needs the concrete ActionProceduresBase type, so the
                // provider's ActionProcedures object is cast to it.
                ActionProceduresBase ap = (ActionProceduresBase)DataContextProvider.Current.DataContext.ActionProcedures;

                // For now, do it untyped.
                int languageCount = Convert.ToInt32(ap.PassthroughSqlActionScalar<decimal>(sql));

                languagesLabel.Text = string.Format("{0}: {1}", DataContext.Current.Translations.fenladex_languages_used, languageCount);

                //----------------------------
                FilterObject viewFilter = new FilterObject();
                // A business object is a view of this application whose hard-coded flag is not
                // true.
                viewFilter.Add(FenladexViewsVFields.Current.apn_code, CompareOperator.Equals, application.apn_code);
                viewFilter.Add(FenladexViewsVFields.Current.viw_hard_coded_flag, CompareOperator.NotEqual, true);    // Post-1.4.7 include NULL.

                FenladexViewsVCollection views = DataContext.Current.FenladexViewsVFactory.FetchMulti(viewFilter);

                businessObjectsLabel.Text = string.Format("{0}: {1}", DataContext.Current.Translations.fenladex_business_objects, viewFilter.CountUnPaged);

                //----------------------------
                FilterObject reportFilter = new FilterObject();
                reportFilter.Add(FenladexViewsVFields.Current.apn_code, CompareOperator.Equals, application.apn_code);
                // A reporting object is a view of the same application whose hard-coded flag is
                // true.
                reportFilter.Add(FenladexViewsVFields.Current.viw_hard_coded_flag, CompareOperator.Equals, true);    // Hard-coded views only.

                FenladexViewsVCollection reports = DataContext.Current.FenladexViewsVFactory.FetchMulti(reportFilter);

                reportingObjectsLabel.Text = string.Format("{0}: {1}", DataContext.Current.Translations.fenladex_reporting_objects, reportFilter.CountUnPaged);

                //----------------------------
                FilterObject attributeRuleFilter = new FilterObject();
                attributeRuleFilter.Add(FenladexAttributeRulesVFields.Current.apn_code, CompareOperator.Equals, application.apn_code);

                FenladexAttributeRulesVCollection attributeRules = DataContext.Current.FenladexAttributeRulesVFactory.FetchMulti(attributeRuleFilter);

                attributeRulesLabel.Text = string.Format("{0}: {1}", DataContext.Current.Translations.fenladex_attribute_rules, attributeRuleFilter.CountUnPaged);

                //----------------------------
                FilterObject dataObjectFilter = new FilterObject();
                // Data objects and table columns below are counted with the same pattern, each
                // filtered only on apn_code.
                dataObjectFilter.Add(FenladexTablesVFields.Current.apn_code, CompareOperator.Equals, application.apn_code);

                FenladexTablesVCollection dataObjects = DataContext.Current.FenladexTablesVFactory.FetchMulti(dataObjectFilter);

                dataObjectsLabel.Text = string.Format("{0}: {1}", DataContext.Current.Translations.fenladex_data_objects, dataObjectFilter.CountUnPaged);

                //----------------------------
                FilterObject columnFilter = new FilterObject();
                columnFilter.Add(FenladexTableColumnsVFields.Current.apn_code, CompareOperator.Equals, application.apn_code);

                FenladexTableColumnsVCollection columns = DataContext.Current.FenladexTableColumnsVFactory.FetchMulti(columnFilter);

                columnsLabel.Text = string.Format("{0}: {1}", DataContext.Current.Translations.fenladex_table_columns, columnFilter.CountUnPaged);
            }
            catch (Exception ex)
            {
                // Errors inside Bind are handled here as well, so SetDataSource's own catch only
                // sees errors raised before Bind runs.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // The base class releases the control and its child controls, whatever the value of
            // disposing.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every size, position, style, grid index and name is read from embedded data by offset.
        /// Layout is suspended on the table, the panels and the control itself while the children
        /// are added, and resumed at the end. The picture boxes are wrapped in BeginInit and
        /// EndInit.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panelR1C3 = new Panel();
            this.statusRepositoryLabel = new Label();
            this.panelR7C3 = new Panel();
            this.panelR5C3 = new Panel();
            this.panelR3C3 = new Panel();
            this.panelR8C4 = new Panel();
            this.panelR6C4 = new Panel();
            this.panelR2C4 = new Panel();
            this.panelR8C2 = new Panel();
            this.panelR6C2 = new Panel();
            this.panelR2C2 = new Panel();
            this.panelR4C4 = new Panel();
            this.panelR4C2 = new Panel();
            this.panelR2C0 = new Panel();
            this.panelR2C5 = new Panel();
            this.panelR2C1 = new Panel();
            this.pictureBox1 = new PictureBox();
            this.panelR2C3 = new Panel();
            this.languagesLabel = new Label();
            this.modulesLabel = new Label();
            this.panelR4C0 = new Panel();
            this.panelR4C5 = new Panel();
            this.panelR4C1 = new Panel();
            this.pictureBox2 = new PictureBox();
            this.panelR4C3 = new Panel();
            this.panelR6C0 = new Panel();
            this.panelR6C5 = new Panel();
            this.panelR6C1 = new Panel();
            this.pictureBox3 = new PictureBox();
            this.panelR6C3 = new Panel();
            this.reportingObjectsLabel = new Label();
            this.attributeRulesLabel = new Label();
            this.businessObjectsLabel = new Label();
            this.panelR8C0 = new Panel();
            this.panelR8C5 = new Panel();
            this.panelR8C1 = new Panel();
            this.pictureBox4 = new PictureBox();
            this.panelR8C3 = new Panel();
            this.columnsLabel = new Label();
            this.dataObjectsLabel = new Label();
            this.panelR9C3 = new Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelR1C3.SuspendLayout();
            this.panelR2C1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.panelR2C3.SuspendLayout();
            this.panelR4C1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox2).BeginInit();
            this.panelR6C1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox3).BeginInit();
            this.panelR6C3.SuspendLayout();
            this.panelR8C1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox4).BeginInit();
            this.panelR8C3.SuspendLayout();
            this.SuspendLayout();
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = EmbeddedDataReader.ReadInt32(69468);
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(69472), EmbeddedDataReader.ReadSingle(69476)));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(69480), EmbeddedDataReader.ReadSingle(69484)));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(69488), EmbeddedDataReader.ReadSingle(69492)));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(69496), EmbeddedDataReader.ReadSingle(69500)));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(69504), EmbeddedDataReader.ReadSingle(69508)));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(69512), EmbeddedDataReader.ReadSingle(69516)));
            this.tableLayoutPanel1.Controls.Add(this.panelR1C3, EmbeddedDataReader.ReadInt32(69520), EmbeddedDataReader.ReadInt32(69524));
            this.tableLayoutPanel1.Controls.Add(this.panelR7C3, EmbeddedDataReader.ReadInt32(69528), EmbeddedDataReader.ReadInt32(69532));
            this.tableLayoutPanel1.Controls.Add(this.panelR5C3, EmbeddedDataReader.ReadInt32(69536), EmbeddedDataReader.ReadInt32(69540));
            this.tableLayoutPanel1.Controls.Add(this.panelR3C3, EmbeddedDataReader.ReadInt32(69544), EmbeddedDataReader.ReadInt32(69548));
            this.tableLayoutPanel1.Controls.Add(this.panelR8C4, EmbeddedDataReader.ReadInt32(69552), EmbeddedDataReader.ReadInt32(69556));
            this.tableLayoutPanel1.Controls.Add(this.panelR6C4, EmbeddedDataReader.ReadInt32(69560), EmbeddedDataReader.ReadInt32(69564));
            this.tableLayoutPanel1.Controls.Add(this.panelR2C4, EmbeddedDataReader.ReadInt32(69568), EmbeddedDataReader.ReadInt32(69572));
            this.tableLayoutPanel1.Controls.Add(this.panelR8C2, EmbeddedDataReader.ReadInt32(69576), EmbeddedDataReader.ReadInt32(69580));
            this.tableLayoutPanel1.Controls.Add(this.panelR6C2, EmbeddedDataReader.ReadInt32(69584), EmbeddedDataReader.ReadInt32(69588));
            this.tableLayoutPanel1.Controls.Add(this.panelR2C2, EmbeddedDataReader.ReadInt32(69592), EmbeddedDataReader.ReadInt32(69596));
            this.tableLayoutPanel1.Controls.Add(this.panelR4C4, EmbeddedDataReader.ReadInt32(69600), EmbeddedDataReader.ReadInt32(69604));
            this.tableLayoutPanel1.Controls.Add(this.panelR4C2, EmbeddedDataReader.ReadInt32(69608), EmbeddedDataReader.ReadInt32(69612));
            this.tableLayoutPanel1.Controls.Add(this.panelR2C0, EmbeddedDataReader.ReadInt32(69616), EmbeddedDataReader.ReadInt32(69620));
            this.tableLayoutPanel1.Controls.Add(this.panelR2C5, EmbeddedDataReader.ReadInt32(69624), EmbeddedDataReader.ReadInt32(69628));
            this.tableLayoutPanel1.Controls.Add(this.panelR2C1, EmbeddedDataReader.ReadInt32(69632), EmbeddedDataReader.ReadInt32(69636));
            this.tableLayoutPanel1.Controls.Add(this.panelR2C3, EmbeddedDataReader.ReadInt32(69640), EmbeddedDataReader.ReadInt32(69644));
            this.tableLayoutPanel1.Controls.Add(this.panelR4C0, EmbeddedDataReader.ReadInt32(69648), EmbeddedDataReader.ReadInt32(69652));
            this.tableLayoutPanel1.Controls.Add(this.panelR4C5, EmbeddedDataReader.ReadInt32(69656), EmbeddedDataReader.ReadInt32(69660));
            this.tableLayoutPanel1.Controls.Add(this.panelR4C1, EmbeddedDataReader.ReadInt32(69664), EmbeddedDataReader.ReadInt32(69668));
            this.tableLayoutPanel1.Controls.Add(this.panelR4C3, EmbeddedDataReader.ReadInt32(69672), EmbeddedDataReader.ReadInt32(69676));
            this.tableLayoutPanel1.Controls.Add(this.panelR6C0, EmbeddedDataReader.ReadInt32(69680), EmbeddedDataReader.ReadInt32(69684));
            this.tableLayoutPanel1.Controls.Add(this.panelR6C5, EmbeddedDataReader.ReadInt32(69688), EmbeddedDataReader.ReadInt32(69692));
            this.tableLayoutPanel1.Controls.Add(this.panelR6C1, EmbeddedDataReader.ReadInt32(69696), EmbeddedDataReader.ReadInt32(69700));
            this.tableLayoutPanel1.Controls.Add(this.panelR6C3, EmbeddedDataReader.ReadInt32(69704), EmbeddedDataReader.ReadInt32(69708));
            this.tableLayoutPanel1.Controls.Add(this.panelR8C0, EmbeddedDataReader.ReadInt32(69712), EmbeddedDataReader.ReadInt32(69716));
            this.tableLayoutPanel1.Controls.Add(this.panelR8C5, EmbeddedDataReader.ReadInt32(69720), EmbeddedDataReader.ReadInt32(69724));
            this.tableLayoutPanel1.Controls.Add(this.panelR8C1, EmbeddedDataReader.ReadInt32(69728), EmbeddedDataReader.ReadInt32(69732));
            this.tableLayoutPanel1.Controls.Add(this.panelR8C3, EmbeddedDataReader.ReadInt32(69736), EmbeddedDataReader.ReadInt32(69740));
            this.tableLayoutPanel1.Controls.Add(this.panelR9C3, EmbeddedDataReader.ReadInt32(69744), EmbeddedDataReader.ReadInt32(69748));
            this.tableLayoutPanel1.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(69752);
            this.tableLayoutPanel1.Location = new Point(EmbeddedDataReader.ReadInt32(69756), EmbeddedDataReader.ReadInt32(69760));
            this.tableLayoutPanel1.Name = EmbeddedStringReader.ReadString(4684);
            this.tableLayoutPanel1.RowCount = EmbeddedDataReader.ReadInt32(69764);
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(69768), EmbeddedDataReader.ReadSingle(69772)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(69776), EmbeddedDataReader.ReadSingle(69780)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(69784), EmbeddedDataReader.ReadSingle(69788)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(69792), EmbeddedDataReader.ReadSingle(69796)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(69800), EmbeddedDataReader.ReadSingle(69804)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(69808), EmbeddedDataReader.ReadSingle(69812)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(69816), EmbeddedDataReader.ReadSingle(69820)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(69824), EmbeddedDataReader.ReadSingle(69828)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(69832), EmbeddedDataReader.ReadSingle(69836)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(69840), EmbeddedDataReader.ReadSingle(69844)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(EmbeddedDataReader.ReadInt32(69848), EmbeddedDataReader.ReadInt32(69852));
            this.tableLayoutPanel1.TabIndex = EmbeddedDataReader.ReadInt32(69856);
            //
            // panelR1C3
            //
            this.panelR1C3.BackColor = Color.Transparent;
            this.panelR1C3.BackgroundImage = Properties.Resources.verticaal_boven;
            this.panelR1C3.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(69860);
            this.panelR1C3.Controls.Add(this.statusRepositoryLabel);
            this.panelR1C3.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(69864);
            this.panelR1C3.Location = new Point(EmbeddedDataReader.ReadInt32(69868), EmbeddedDataReader.ReadInt32(69872));
            this.panelR1C3.Margin = new Padding(EmbeddedDataReader.ReadInt32(69876));
            this.panelR1C3.Name = EmbeddedStringReader.ReadString(84454);
            this.panelR1C3.Size = new Size(EmbeddedDataReader.ReadInt32(69880), EmbeddedDataReader.ReadInt32(69884));
            this.panelR1C3.TabIndex = EmbeddedDataReader.ReadInt32(69888);
            //
            // statusRepositoryLabel
            //
            this.statusRepositoryLabel.BackColor = Color.Transparent;
            this.statusRepositoryLabel.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(69892);
            this.statusRepositoryLabel.Font = new Font(EmbeddedStringReader.ReadString(34), EmbeddedDataReader.ReadSingle(69896), (FontStyle)EmbeddedDataReader.ReadInt32(69900), (GraphicsUnit)EmbeddedDataReader.ReadInt32(69904), (byte)EmbeddedDataReader.ReadInt32(69908));
            this.statusRepositoryLabel.Location = new Point(EmbeddedDataReader.ReadInt32(69912), EmbeddedDataReader.ReadInt32(69916));
            this.statusRepositoryLabel.Name = EmbeddedStringReader.ReadString(84473);
            this.statusRepositoryLabel.Size = new Size(EmbeddedDataReader.ReadInt32(69920), EmbeddedDataReader.ReadInt32(69924));
            this.statusRepositoryLabel.TabIndex = EmbeddedDataReader.ReadInt32(69928);
            this.statusRepositoryLabel.Text = EmbeddedStringReader.ReadString(84516);
            this.statusRepositoryLabel.TextAlign = (ContentAlignment)EmbeddedDataReader.ReadInt32(69932);
            //
            // panelR7C3
            //
            this.panelR7C3.BackColor = Color.Transparent;
            this.panelR7C3.BackgroundImage = Properties.Resources.verticaal_midden;
            this.panelR7C3.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(69936);
            this.panelR7C3.Location = new Point(EmbeddedDataReader.ReadInt32(69940), EmbeddedDataReader.ReadInt32(69944));
            this.panelR7C3.Margin = new Padding(EmbeddedDataReader.ReadInt32(69948));
            this.panelR7C3.Name = EmbeddedStringReader.ReadString(84551);
            this.panelR7C3.Size = new Size(EmbeddedDataReader.ReadInt32(69952), EmbeddedDataReader.ReadInt32(69956));
            this.panelR7C3.TabIndex = EmbeddedDataReader.ReadInt32(69960);
            //
            // panelR5C3
            //
            this.panelR5C3.BackColor = Color.Transparent;
            this.panelR5C3.BackgroundImage = Properties.Resources.verticaal_midden;
            this.panelR5C3.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(69964);
            this.panelR5C3.Location = new Point(EmbeddedDataReader.ReadInt32(69968), EmbeddedDataReader.ReadInt32(69972));
            this.panelR5C3.Margin = new Padding(EmbeddedDataReader.ReadInt32(69976));
            this.panelR5C3.Name = EmbeddedStringReader.ReadString(84570);
            this.panelR5C3.Size = new Size(EmbeddedDataReader.ReadInt32(69980), EmbeddedDataReader.ReadInt32(69984));
            this.panelR5C3.TabIndex = EmbeddedDataReader.ReadInt32(69988);
            //
            // panelR3C3
            //
            this.panelR3C3.BackColor = Color.Transparent;
            this.panelR3C3.BackgroundImage = Properties.Resources.verticaal_midden;
            this.panelR3C3.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(69992);
            this.panelR3C3.Location = new Point(EmbeddedDataReader.ReadInt32(69996), EmbeddedDataReader.ReadInt32(70000));
            this.panelR3C3.Margin = new Padding(EmbeddedDataReader.ReadInt32(70004));
            this.panelR3C3.Name = EmbeddedStringReader.ReadString(84589);
            this.panelR3C3.Size = new Size(EmbeddedDataReader.ReadInt32(70008), EmbeddedDataReader.ReadInt32(70012));
            this.panelR3C3.TabIndex = EmbeddedDataReader.ReadInt32(70016);
            //
            // panelR8C4
            //
            this.panelR8C4.BackgroundImage = Properties.Resources.horizontaal4_midden;
            this.panelR8C4.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70020);
            this.panelR8C4.Location = new Point(EmbeddedDataReader.ReadInt32(70024), EmbeddedDataReader.ReadInt32(70028));
            this.panelR8C4.Margin = new Padding(EmbeddedDataReader.ReadInt32(70032));
            this.panelR8C4.Name = EmbeddedStringReader.ReadString(84608);
            this.panelR8C4.Size = new Size(EmbeddedDataReader.ReadInt32(70036), EmbeddedDataReader.ReadInt32(70040));
            this.panelR8C4.TabIndex = EmbeddedDataReader.ReadInt32(70044);
            //
            // panelR6C4
            //
            this.panelR6C4.BackgroundImage = Properties.Resources.horizontaal3_midden;
            this.panelR6C4.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70048);
            this.panelR6C4.Location = new Point(EmbeddedDataReader.ReadInt32(70052), EmbeddedDataReader.ReadInt32(70056));
            this.panelR6C4.Margin = new Padding(EmbeddedDataReader.ReadInt32(70060));
            this.panelR6C4.Name = EmbeddedStringReader.ReadString(84627);
            this.panelR6C4.Size = new Size(EmbeddedDataReader.ReadInt32(70064), EmbeddedDataReader.ReadInt32(70068));
            this.panelR6C4.TabIndex = EmbeddedDataReader.ReadInt32(70072);
            //
            // panelR2C4
            //
            this.panelR2C4.BackgroundImage = Properties.Resources.horizontaal1_midden;
            this.panelR2C4.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70076);
            this.panelR2C4.Location = new Point(EmbeddedDataReader.ReadInt32(70080), EmbeddedDataReader.ReadInt32(70084));
            this.panelR2C4.Margin = new Padding(EmbeddedDataReader.ReadInt32(70088));
            this.panelR2C4.Name = EmbeddedStringReader.ReadString(84646);
            this.panelR2C4.Size = new Size(EmbeddedDataReader.ReadInt32(70092), EmbeddedDataReader.ReadInt32(70096));
            this.panelR2C4.TabIndex = EmbeddedDataReader.ReadInt32(70100);
            //
            // panelR8C2
            //
            this.panelR8C2.BackgroundImage = Properties.Resources.horizontaal4_midden;
            this.panelR8C2.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70104);
            this.panelR8C2.Location = new Point(EmbeddedDataReader.ReadInt32(70108), EmbeddedDataReader.ReadInt32(70112));
            this.panelR8C2.Margin = new Padding(EmbeddedDataReader.ReadInt32(70116));
            this.panelR8C2.Name = EmbeddedStringReader.ReadString(84665);
            this.panelR8C2.Size = new Size(EmbeddedDataReader.ReadInt32(70120), EmbeddedDataReader.ReadInt32(70124));
            this.panelR8C2.TabIndex = EmbeddedDataReader.ReadInt32(70128);
            //
            // panelR6C2
            //
            this.panelR6C2.BackgroundImage = Properties.Resources.horizontaal3_midden;
            this.panelR6C2.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70132);
            this.panelR6C2.Location = new Point(EmbeddedDataReader.ReadInt32(70136), EmbeddedDataReader.ReadInt32(70140));
            this.panelR6C2.Margin = new Padding(EmbeddedDataReader.ReadInt32(70144));
            this.panelR6C2.Name = EmbeddedStringReader.ReadString(84684);
            this.panelR6C2.Size = new Size(EmbeddedDataReader.ReadInt32(70148), EmbeddedDataReader.ReadInt32(70152));
            this.panelR6C2.TabIndex = EmbeddedDataReader.ReadInt32(70156);
            //
            // panelR2C2
            //
            this.panelR2C2.BackgroundImage = Properties.Resources.horizontaal1_midden;
            this.panelR2C2.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70160);
            this.panelR2C2.Location = new Point(EmbeddedDataReader.ReadInt32(70164), EmbeddedDataReader.ReadInt32(70168));
            this.panelR2C2.Margin = new Padding(EmbeddedDataReader.ReadInt32(70172));
            this.panelR2C2.Name = EmbeddedStringReader.ReadString(84703);
            this.panelR2C2.Size = new Size(EmbeddedDataReader.ReadInt32(70176), EmbeddedDataReader.ReadInt32(70180));
            this.panelR2C2.TabIndex = EmbeddedDataReader.ReadInt32(70184);
            //
            // panelR4C4
            //
            this.panelR4C4.BackgroundImage = Properties.Resources.horizontaal2_midden;
            this.panelR4C4.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70188);
            this.panelR4C4.Location = new Point(EmbeddedDataReader.ReadInt32(70192), EmbeddedDataReader.ReadInt32(70196));
            this.panelR4C4.Margin = new Padding(EmbeddedDataReader.ReadInt32(70200));
            this.panelR4C4.Name = EmbeddedStringReader.ReadString(84722);
            this.panelR4C4.Size = new Size(EmbeddedDataReader.ReadInt32(70204), EmbeddedDataReader.ReadInt32(70208));
            this.panelR4C4.TabIndex = EmbeddedDataReader.ReadInt32(70212);
            //
            // panelR4C2
            //
            this.panelR4C2.BackgroundImage = Properties.Resources.horizontaal2_midden;
            this.panelR4C2.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70216);
            this.panelR4C2.Location = new Point(EmbeddedDataReader.ReadInt32(70220), EmbeddedDataReader.ReadInt32(70224));
            this.panelR4C2.Margin = new Padding(EmbeddedDataReader.ReadInt32(70228));
            this.panelR4C2.Name = EmbeddedStringReader.ReadString(84741);
            this.panelR4C2.Size = new Size(EmbeddedDataReader.ReadInt32(70232), EmbeddedDataReader.ReadInt32(70236));
            this.panelR4C2.TabIndex = EmbeddedDataReader.ReadInt32(70240);
            //
            // panelR2C0
            //
            this.panelR2C0.BackgroundImage = Properties.Resources.horizontaal1_links;
            this.panelR2C0.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70244);
            this.panelR2C0.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70248);
            this.panelR2C0.Location = new Point(EmbeddedDataReader.ReadInt32(70252), EmbeddedDataReader.ReadInt32(70256));
            this.panelR2C0.Margin = new Padding(EmbeddedDataReader.ReadInt32(70260));
            this.panelR2C0.Name = EmbeddedStringReader.ReadString(84760);
            this.panelR2C0.Size = new Size(EmbeddedDataReader.ReadInt32(70264), EmbeddedDataReader.ReadInt32(70268));
            this.panelR2C0.TabIndex = EmbeddedDataReader.ReadInt32(70272);
            //
            // panelR2C5
            //
            this.panelR2C5.BackgroundImage = Properties.Resources.horizontaal1_rechts;
            this.panelR2C5.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70276);
            this.panelR2C5.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70280);
            this.panelR2C5.Location = new Point(EmbeddedDataReader.ReadInt32(70284), EmbeddedDataReader.ReadInt32(70288));
            this.panelR2C5.Margin = new Padding(EmbeddedDataReader.ReadInt32(70292));
            this.panelR2C5.Name = EmbeddedStringReader.ReadString(84779);
            this.panelR2C5.Size = new Size(EmbeddedDataReader.ReadInt32(70296), EmbeddedDataReader.ReadInt32(70300));
            this.panelR2C5.TabIndex = EmbeddedDataReader.ReadInt32(70304);
            //
            // panelR2C1
            //
            this.panelR2C1.BackgroundImage = Properties.Resources.horizontaal1_midden;
            this.panelR2C1.Controls.Add(this.pictureBox1);
            this.panelR2C1.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70308);
            this.panelR2C1.Location = new Point(EmbeddedDataReader.ReadInt32(70312), EmbeddedDataReader.ReadInt32(70316));
            this.panelR2C1.Margin = new Padding(EmbeddedDataReader.ReadInt32(70320));
            this.panelR2C1.Name = EmbeddedStringReader.ReadString(84798);
            this.panelR2C1.Size = new Size(EmbeddedDataReader.ReadInt32(70324), EmbeddedDataReader.ReadInt32(70328));
            this.panelR2C1.TabIndex = EmbeddedDataReader.ReadInt32(70332);
            //
            // pictureBox1
            //
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.BackgroundImage = Properties.Resources.user_interface;
            this.pictureBox1.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70336);
            this.pictureBox1.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70340);
            this.pictureBox1.Location = new Point(EmbeddedDataReader.ReadInt32(70344), EmbeddedDataReader.ReadInt32(70348));
            this.pictureBox1.Name = EmbeddedStringReader.ReadString(3700);
            this.pictureBox1.Size = new Size(EmbeddedDataReader.ReadInt32(70352), EmbeddedDataReader.ReadInt32(70356));
            this.pictureBox1.TabIndex = EmbeddedDataReader.ReadInt32(70360);
            this.pictureBox1.TabStop = EmbeddedDataReader.ReadInt32(70364) != 0;
            //
            // panelR2C3
            //
            this.panelR2C3.BackColor = Color.Transparent;
            this.panelR2C3.BackgroundImage = Properties.Resources.verticaal_midden;
            this.panelR2C3.Controls.Add(this.languagesLabel);
            this.panelR2C3.Controls.Add(this.modulesLabel);
            this.panelR2C3.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70368);
            this.panelR2C3.Location = new Point(EmbeddedDataReader.ReadInt32(70372), EmbeddedDataReader.ReadInt32(70376));
            this.panelR2C3.Margin = new Padding(EmbeddedDataReader.ReadInt32(70380));
            this.panelR2C3.Name = EmbeddedStringReader.ReadString(84817);
            this.panelR2C3.Size = new Size(EmbeddedDataReader.ReadInt32(70384), EmbeddedDataReader.ReadInt32(70388));
            this.panelR2C3.TabIndex = EmbeddedDataReader.ReadInt32(70392);
            //
            // languagesLabel
            //
            this.languagesLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(70396);
            this.languagesLabel.BackColor = Color.Transparent;
            this.languagesLabel.Location = new Point(EmbeddedDataReader.ReadInt32(70400), EmbeddedDataReader.ReadInt32(70404));
            this.languagesLabel.Name = EmbeddedStringReader.ReadString(84836);
            this.languagesLabel.Size = new Size(EmbeddedDataReader.ReadInt32(70408), EmbeddedDataReader.ReadInt32(70412));
            this.languagesLabel.TabIndex = EmbeddedDataReader.ReadInt32(70416);
            this.languagesLabel.Text = EmbeddedStringReader.ReadString(84865);
            this.languagesLabel.TextAlign = (ContentAlignment)EmbeddedDataReader.ReadInt32(70420);
            //
            // modulesLabel
            //
            this.modulesLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(70424);
            this.modulesLabel.BackColor = Color.Transparent;
            this.modulesLabel.Location = new Point(EmbeddedDataReader.ReadInt32(70428), EmbeddedDataReader.ReadInt32(70432));
            this.modulesLabel.Name = EmbeddedStringReader.ReadString(84904);
            this.modulesLabel.Size = new Size(EmbeddedDataReader.ReadInt32(70436), EmbeddedDataReader.ReadInt32(70440));
            this.modulesLabel.TabIndex = EmbeddedDataReader.ReadInt32(70444);
            this.modulesLabel.Text = EmbeddedStringReader.ReadString(84929);
            this.modulesLabel.TextAlign = (ContentAlignment)EmbeddedDataReader.ReadInt32(70448);
            //
            // panelR4C0
            //
            this.panelR4C0.BackgroundImage = Properties.Resources.horizontaal2_links;
            this.panelR4C0.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70452);
            this.panelR4C0.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70456);
            this.panelR4C0.Location = new Point(EmbeddedDataReader.ReadInt32(70460), EmbeddedDataReader.ReadInt32(70464));
            this.panelR4C0.Margin = new Padding(EmbeddedDataReader.ReadInt32(70468));
            this.panelR4C0.Name = EmbeddedStringReader.ReadString(84956);
            this.panelR4C0.Size = new Size(EmbeddedDataReader.ReadInt32(70472), EmbeddedDataReader.ReadInt32(70476));
            this.panelR4C0.TabIndex = EmbeddedDataReader.ReadInt32(70480);
            //
            // panelR4C5
            //
            this.panelR4C5.BackgroundImage = Properties.Resources.horizontaal2_rechts;
            this.panelR4C5.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70484);
            this.panelR4C5.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70488);
            this.panelR4C5.Location = new Point(EmbeddedDataReader.ReadInt32(70492), EmbeddedDataReader.ReadInt32(70496));
            this.panelR4C5.Margin = new Padding(EmbeddedDataReader.ReadInt32(70500));
            this.panelR4C5.Name = EmbeddedStringReader.ReadString(84975);
            this.panelR4C5.Size = new Size(EmbeddedDataReader.ReadInt32(70504), EmbeddedDataReader.ReadInt32(70508));
            this.panelR4C5.TabIndex = EmbeddedDataReader.ReadInt32(70512);
            //
            // panelR4C1
            //
            this.panelR4C1.BackgroundImage = Properties.Resources.horizontaal2_midden;
            this.panelR4C1.Controls.Add(this.pictureBox2);
            this.panelR4C1.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70516);
            this.panelR4C1.Location = new Point(EmbeddedDataReader.ReadInt32(70520), EmbeddedDataReader.ReadInt32(70524));
            this.panelR4C1.Margin = new Padding(EmbeddedDataReader.ReadInt32(70528));
            this.panelR4C1.Name = EmbeddedStringReader.ReadString(84994);
            this.panelR4C1.Size = new Size(EmbeddedDataReader.ReadInt32(70532), EmbeddedDataReader.ReadInt32(70536));
            this.panelR4C1.TabIndex = EmbeddedDataReader.ReadInt32(70540);
            //
            // pictureBox2
            //
            this.pictureBox2.BackColor = Color.Transparent;
            this.pictureBox2.BackgroundImage = Properties.Resources.connections;
            this.pictureBox2.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70544);
            this.pictureBox2.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70548);
            this.pictureBox2.Location = new Point(EmbeddedDataReader.ReadInt32(70552), EmbeddedDataReader.ReadInt32(70556));
            this.pictureBox2.Name = EmbeddedStringReader.ReadString(85013);
            this.pictureBox2.Size = new Size(EmbeddedDataReader.ReadInt32(70560), EmbeddedDataReader.ReadInt32(70564));
            this.pictureBox2.TabIndex = EmbeddedDataReader.ReadInt32(70568);
            this.pictureBox2.TabStop = EmbeddedDataReader.ReadInt32(70572) != 0;
            //
            // panelR4C3
            //
            this.panelR4C3.BackColor = Color.Transparent;
            this.panelR4C3.BackgroundImage = Properties.Resources.verticaal_midden;
            this.panelR4C3.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70576);
            this.panelR4C3.Location = new Point(EmbeddedDataReader.ReadInt32(70580), EmbeddedDataReader.ReadInt32(70584));
            this.panelR4C3.Margin = new Padding(EmbeddedDataReader.ReadInt32(70588));
            this.panelR4C3.Name = EmbeddedStringReader.ReadString(85036);
            this.panelR4C3.Size = new Size(EmbeddedDataReader.ReadInt32(70592), EmbeddedDataReader.ReadInt32(70596));
            this.panelR4C3.TabIndex = EmbeddedDataReader.ReadInt32(70600);
            //
            // panelR6C0
            //
            this.panelR6C0.BackgroundImage = Properties.Resources.horizontaal3_links;
            this.panelR6C0.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70604);
            this.panelR6C0.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70608);
            this.panelR6C0.Location = new Point(EmbeddedDataReader.ReadInt32(70612), EmbeddedDataReader.ReadInt32(70616));
            this.panelR6C0.Margin = new Padding(EmbeddedDataReader.ReadInt32(70620));
            this.panelR6C0.Name = EmbeddedStringReader.ReadString(85055);
            this.panelR6C0.Size = new Size(EmbeddedDataReader.ReadInt32(70624), EmbeddedDataReader.ReadInt32(70628));
            this.panelR6C0.TabIndex = EmbeddedDataReader.ReadInt32(70632);
            //
            // panelR6C5
            //
            this.panelR6C5.BackgroundImage = Properties.Resources.horizontaal3_rechts;
            this.panelR6C5.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70636);
            this.panelR6C5.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70640);
            this.panelR6C5.Location = new Point(EmbeddedDataReader.ReadInt32(70644), EmbeddedDataReader.ReadInt32(70648));
            this.panelR6C5.Margin = new Padding(EmbeddedDataReader.ReadInt32(70652));
            this.panelR6C5.Name = EmbeddedStringReader.ReadString(85074);
            this.panelR6C5.Size = new Size(EmbeddedDataReader.ReadInt32(70656), EmbeddedDataReader.ReadInt32(70660));
            this.panelR6C5.TabIndex = EmbeddedDataReader.ReadInt32(70664);
            //
            // panelR6C1
            //
            this.panelR6C1.BackgroundImage = Properties.Resources.horizontaal3_midden;
            this.panelR6C1.Controls.Add(this.pictureBox3);
            this.panelR6C1.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70668);
            this.panelR6C1.Location = new Point(EmbeddedDataReader.ReadInt32(70672), EmbeddedDataReader.ReadInt32(70676));
            this.panelR6C1.Margin = new Padding(EmbeddedDataReader.ReadInt32(70680));
            this.panelR6C1.Name = EmbeddedStringReader.ReadString(85093);
            this.panelR6C1.Size = new Size(EmbeddedDataReader.ReadInt32(70684), EmbeddedDataReader.ReadInt32(70688));
            this.panelR6C1.TabIndex = EmbeddedDataReader.ReadInt32(70692);
            //
            // pictureBox3
            //
            this.pictureBox3.BackColor = Color.Transparent;
            this.pictureBox3.BackgroundImage = Properties.Resources.business;
            this.pictureBox3.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70696);
            this.pictureBox3.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70700);
            this.pictureBox3.Location = new Point(EmbeddedDataReader.ReadInt32(70704), EmbeddedDataReader.ReadInt32(70708));
            this.pictureBox3.Name = EmbeddedStringReader.ReadString(85112);
            this.pictureBox3.Size = new Size(EmbeddedDataReader.ReadInt32(70712), EmbeddedDataReader.ReadInt32(70716));
            this.pictureBox3.TabIndex = EmbeddedDataReader.ReadInt32(70720);
            this.pictureBox3.TabStop = EmbeddedDataReader.ReadInt32(70724) != 0;
            //
            // panelR6C3
            //
            this.panelR6C3.BackColor = Color.Transparent;
            this.panelR6C3.BackgroundImage = Properties.Resources.verticaal_midden;
            this.panelR6C3.Controls.Add(this.reportingObjectsLabel);
            this.panelR6C3.Controls.Add(this.attributeRulesLabel);
            this.panelR6C3.Controls.Add(this.businessObjectsLabel);
            this.panelR6C3.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70728);
            this.panelR6C3.Location = new Point(EmbeddedDataReader.ReadInt32(70732), EmbeddedDataReader.ReadInt32(70736));
            this.panelR6C3.Margin = new Padding(EmbeddedDataReader.ReadInt32(70740));
            this.panelR6C3.Name = EmbeddedStringReader.ReadString(85135);
            this.panelR6C3.Size = new Size(EmbeddedDataReader.ReadInt32(70744), EmbeddedDataReader.ReadInt32(70748));
            this.panelR6C3.TabIndex = EmbeddedDataReader.ReadInt32(70752);
            //
            // reportingObjectsLabel
            //
            this.reportingObjectsLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(70756);
            this.reportingObjectsLabel.BackColor = Color.Transparent;
            this.reportingObjectsLabel.Location = new Point(EmbeddedDataReader.ReadInt32(70760), EmbeddedDataReader.ReadInt32(70764));
            this.reportingObjectsLabel.Name = EmbeddedStringReader.ReadString(85154);
            this.reportingObjectsLabel.Size = new Size(EmbeddedDataReader.ReadInt32(70768), EmbeddedDataReader.ReadInt32(70772));
            this.reportingObjectsLabel.TabIndex = EmbeddedDataReader.ReadInt32(70776);
            this.reportingObjectsLabel.Text = EmbeddedStringReader.ReadString(85197);
            this.reportingObjectsLabel.TextAlign = (ContentAlignment)EmbeddedDataReader.ReadInt32(70780);
            //
            // attributeRulesLabel
            //
            this.attributeRulesLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(70784);
            this.attributeRulesLabel.BackColor = Color.Transparent;
            this.attributeRulesLabel.Location = new Point(EmbeddedDataReader.ReadInt32(70788), EmbeddedDataReader.ReadInt32(70792));
            this.attributeRulesLabel.Name = EmbeddedStringReader.ReadString(85242);
            this.attributeRulesLabel.Size = new Size(EmbeddedDataReader.ReadInt32(70796), EmbeddedDataReader.ReadInt32(70800));
            this.attributeRulesLabel.TabIndex = EmbeddedDataReader.ReadInt32(70804);
            this.attributeRulesLabel.Text = EmbeddedStringReader.ReadString(85281);
            this.attributeRulesLabel.TextAlign = (ContentAlignment)EmbeddedDataReader.ReadInt32(70808);
            //
            // businessObjectsLabel
            //
            this.businessObjectsLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(70812);
            this.businessObjectsLabel.BackColor = Color.Transparent;
            this.businessObjectsLabel.Location = new Point(EmbeddedDataReader.ReadInt32(70816), EmbeddedDataReader.ReadInt32(70820));
            this.businessObjectsLabel.Name = EmbeddedStringReader.ReadString(85324);
            this.businessObjectsLabel.Size = new Size(EmbeddedDataReader.ReadInt32(70824), EmbeddedDataReader.ReadInt32(70828));
            this.businessObjectsLabel.TabIndex = EmbeddedDataReader.ReadInt32(70832);
            this.businessObjectsLabel.Text = EmbeddedStringReader.ReadString(85365);
            this.businessObjectsLabel.TextAlign = (ContentAlignment)EmbeddedDataReader.ReadInt32(70836);
            //
            // panelR8C0
            //
            this.panelR8C0.BackgroundImage = Properties.Resources.horizontaal4_links;
            this.panelR8C0.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70840);
            this.panelR8C0.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70844);
            this.panelR8C0.Location = new Point(EmbeddedDataReader.ReadInt32(70848), EmbeddedDataReader.ReadInt32(70852));
            this.panelR8C0.Margin = new Padding(EmbeddedDataReader.ReadInt32(70856));
            this.panelR8C0.Name = EmbeddedStringReader.ReadString(85408);
            this.panelR8C0.Size = new Size(EmbeddedDataReader.ReadInt32(70860), EmbeddedDataReader.ReadInt32(70864));
            this.panelR8C0.TabIndex = EmbeddedDataReader.ReadInt32(70868);
            //
            // panelR8C5
            //
            this.panelR8C5.BackgroundImage = Properties.Resources.horizontaal4_rechts;
            this.panelR8C5.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70872);
            this.panelR8C5.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70876);
            this.panelR8C5.Location = new Point(EmbeddedDataReader.ReadInt32(70880), EmbeddedDataReader.ReadInt32(70884));
            this.panelR8C5.Margin = new Padding(EmbeddedDataReader.ReadInt32(70888));
            this.panelR8C5.Name = EmbeddedStringReader.ReadString(85427);
            this.panelR8C5.Size = new Size(EmbeddedDataReader.ReadInt32(70892), EmbeddedDataReader.ReadInt32(70896));
            this.panelR8C5.TabIndex = EmbeddedDataReader.ReadInt32(70900);
            //
            // panelR8C1
            //
            this.panelR8C1.BackgroundImage = Properties.Resources.horizontaal4_midden;
            this.panelR8C1.Controls.Add(this.pictureBox4);
            this.panelR8C1.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70904);
            this.panelR8C1.Location = new Point(EmbeddedDataReader.ReadInt32(70908), EmbeddedDataReader.ReadInt32(70912));
            this.panelR8C1.Margin = new Padding(EmbeddedDataReader.ReadInt32(70916));
            this.panelR8C1.Name = EmbeddedStringReader.ReadString(85446);
            this.panelR8C1.Size = new Size(EmbeddedDataReader.ReadInt32(70920), EmbeddedDataReader.ReadInt32(70924));
            this.panelR8C1.TabIndex = EmbeddedDataReader.ReadInt32(70928);
            //
            // pictureBox4
            //
            this.pictureBox4.BackColor = Color.Transparent;
            this.pictureBox4.BackgroundImage = Properties.Resources.data;
            this.pictureBox4.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(70932);
            this.pictureBox4.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70936);
            this.pictureBox4.Location = new Point(EmbeddedDataReader.ReadInt32(70940), EmbeddedDataReader.ReadInt32(70944));
            this.pictureBox4.Name = EmbeddedStringReader.ReadString(85465);
            this.pictureBox4.Size = new Size(EmbeddedDataReader.ReadInt32(70948), EmbeddedDataReader.ReadInt32(70952));
            this.pictureBox4.TabIndex = EmbeddedDataReader.ReadInt32(70956);
            this.pictureBox4.TabStop = EmbeddedDataReader.ReadInt32(70960) != 0;
            //
            // panelR8C3
            //
            this.panelR8C3.BackColor = Color.Transparent;
            this.panelR8C3.BackgroundImage = Properties.Resources.verticaal_midden;
            this.panelR8C3.Controls.Add(this.columnsLabel);
            this.panelR8C3.Controls.Add(this.dataObjectsLabel);
            this.panelR8C3.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(70964);
            this.panelR8C3.Location = new Point(EmbeddedDataReader.ReadInt32(70968), EmbeddedDataReader.ReadInt32(70972));
            this.panelR8C3.Margin = new Padding(EmbeddedDataReader.ReadInt32(70976));
            this.panelR8C3.Name = EmbeddedStringReader.ReadString(85488);
            this.panelR8C3.Size = new Size(EmbeddedDataReader.ReadInt32(70980), EmbeddedDataReader.ReadInt32(70984));
            this.panelR8C3.TabIndex = EmbeddedDataReader.ReadInt32(70988);
            //
            // columnsLabel
            //
            this.columnsLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(70992);
            this.columnsLabel.BackColor = Color.Transparent;
            this.columnsLabel.Location = new Point(EmbeddedDataReader.ReadInt32(70996), EmbeddedDataReader.ReadInt32(71000));
            this.columnsLabel.Name = EmbeddedStringReader.ReadString(85507);
            this.columnsLabel.Size = new Size(EmbeddedDataReader.ReadInt32(71004), EmbeddedDataReader.ReadInt32(71008));
            this.columnsLabel.TabIndex = EmbeddedDataReader.ReadInt32(71012);
            this.columnsLabel.Text = EmbeddedStringReader.ReadString(85532);
            this.columnsLabel.TextAlign = (ContentAlignment)EmbeddedDataReader.ReadInt32(71016);
            //
            // dataObjectsLabel
            //
            this.dataObjectsLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(71020);
            this.dataObjectsLabel.BackColor = Color.Transparent;
            this.dataObjectsLabel.Location = new Point(EmbeddedDataReader.ReadInt32(71024), EmbeddedDataReader.ReadInt32(71028));
            this.dataObjectsLabel.Name = EmbeddedStringReader.ReadString(85563);
            this.dataObjectsLabel.Size = new Size(EmbeddedDataReader.ReadInt32(71032), EmbeddedDataReader.ReadInt32(71036));
            this.dataObjectsLabel.TabIndex = EmbeddedDataReader.ReadInt32(71040);
            this.dataObjectsLabel.Text = EmbeddedStringReader.ReadString(85596);
            this.dataObjectsLabel.TextAlign = (ContentAlignment)EmbeddedDataReader.ReadInt32(71044);
            //
            // panelR9C3
            //
            this.panelR9C3.BackColor = Color.Transparent;
            this.panelR9C3.BackgroundImage = Properties.Resources.verticaal_onder;
            this.panelR9C3.BackgroundImageLayout = (ImageLayout)EmbeddedDataReader.ReadInt32(71048);
            this.panelR9C3.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(71052);
            this.panelR9C3.Location = new Point(EmbeddedDataReader.ReadInt32(71056), EmbeddedDataReader.ReadInt32(71060));
            this.panelR9C3.Margin = new Padding(EmbeddedDataReader.ReadInt32(71064));
            this.panelR9C3.Name = EmbeddedStringReader.ReadString(85631);
            this.panelR9C3.Size = new Size(EmbeddedDataReader.ReadInt32(71068), EmbeddedDataReader.ReadInt32(71072));
            this.panelR9C3.TabIndex = EmbeddedDataReader.ReadInt32(71076);
            //
            // ApplicationStatus
            //
            this.AutoScaleDimensions = new SizeF(EmbeddedDataReader.ReadSingle(71080), EmbeddedDataReader.ReadSingle(71084));
            this.AutoScaleMode = (AutoScaleMode)EmbeddedDataReader.ReadInt32(71088);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = EmbeddedStringReader.ReadString(85650);
            this.Size = new Size(EmbeddedDataReader.ReadInt32(71092), EmbeddedDataReader.ReadInt32(71096));
            this.tableLayoutPanel1.ResumeLayout(EmbeddedDataReader.ReadInt32(71100) != 0);
            this.panelR1C3.ResumeLayout(EmbeddedDataReader.ReadInt32(71104) != 0);
            this.panelR2C1.ResumeLayout(EmbeddedDataReader.ReadInt32(71108) != 0);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.panelR2C3.ResumeLayout(EmbeddedDataReader.ReadInt32(71112) != 0);
            this.panelR4C1.ResumeLayout(EmbeddedDataReader.ReadInt32(71116) != 0);
            ((ISupportInitialize)this.pictureBox2).EndInit();
            this.panelR6C1.ResumeLayout(EmbeddedDataReader.ReadInt32(71120) != 0);
            ((ISupportInitialize)this.pictureBox3).EndInit();
            this.panelR6C3.ResumeLayout(EmbeddedDataReader.ReadInt32(71124) != 0);
            this.panelR8C1.ResumeLayout(EmbeddedDataReader.ReadInt32(71128) != 0);
            ((ISupportInitialize)this.pictureBox4).EndInit();
            this.panelR8C3.ResumeLayout(EmbeddedDataReader.ReadInt32(71132) != 0);
            this.ResumeLayout(EmbeddedDataReader.ReadInt32(71136) != 0);
        }
    }
}
