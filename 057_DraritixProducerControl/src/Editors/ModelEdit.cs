/*
 * Shows and edits one model record in a Windows Forms user control. Text boxes and a check box are
 * bound through one binding source, and five status labels are filled from the record's dates and
 * user names using translated strings. A caller constructs the control, then calls SetDataSource,
 * which stores the records and refreshes the labels through DisplayModelProperties. The
 * constructor, SetDataSource and DisplayModelProperties each catch every exception and hand it to
 * the shared unexpected-exception handler instead of rethrowing. Layout values and designer texts
 * are read from lookup tables by index.
 */
using System;
using Draritix.Producer.Data;
using Texts = Lookups.ResourceStrings;
using Values = Lookups.ResourceBlob;


namespace Draritix.Producer.Control.Editors
{
    /// <summary>
    /// Editor for modeling-notations connections.
    /// </summary>
    public class ModelEdit : EditorBase
    {
        /// <summary>
        /// Holds the settings record passed to SetDataSource, kept alongside the model.
        /// </summary>
        private iea_database_v currentEntityParentIntegration;
        /// <summary>
        /// Holds the record shown by the labels and bound controls; it is null until SetDataSource
        /// runs, so DisplayModelProperties must not run before then.
        /// </summary>
        private iea_models_v currentEntity;

        /// <summary>
        /// Owns the binding source created in InitializeComponent, so disposing the container also
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource iea_models_vBindingSource;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.CheckBox checkBoxUpdateOutsideBlocks;
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.TextBox textBox9;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabel2;
        private Draritix.Windows.Forms.AdvancedLabel lblOpenDate;
        private Draritix.Windows.Forms.AdvancedLabel lblSaveDate;
        private Draritix.Windows.Forms.AdvancedLabel lblOpenInfo;
        private Draritix.Windows.Forms.AdvancedLabel lblUpdateInfo;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabel3;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton1;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton2;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton3;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton4;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton5;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton6;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton7;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton8;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton9;
        private System.Windows.Forms.TextBox textBox10;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton10;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabel1;
        private Draritix.Producer.Windows.Forms.InformationButton informationButton11;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ModelEdit()
        {
            try
            {
                // Must run first, because it creates the check box whose caption is set next;
                // otherwise that line would fail and land in the catch.
                InitializeComponent();

                // Replaces the designer placeholder caption with the translated text.
                checkBoxUpdateOutsideBlocks.Text = DataContext.Current.Translations.fenladex_allow_changes_outside_blocks;
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Values.ReadInt32(29104) != 0, (string)null, Values.ReadInt32(29108) != 0, Lookups.StringHolder.Text);
            }
        }

        /// <summary>
        /// Provide the settings for the current control. 
        /// </summary>
        /// <param name="settings">The general tenant to which the instance refers.</param>
        /// <param name="model">The current instance.</param>
        public void SetDataSource(
            iea_database_v settings,
            iea_models_v model)
        {
            try
            {
                // Both fields are assigned before the refresh, because DisplayModelProperties
                // reads currentEntity.
                currentEntityParentIntegration = settings;
                currentEntity = model;
                DisplayModelProperties();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Values.ReadInt32(26640) != 0, (string)null, Values.ReadInt32(26644) != 0, Lookups.StringHolder.Text);
            }
        }


        private void DisplayModelProperties()
        {
            try
            {
                // Assigning the record to the binding source pushes its field values into every
                // control bound to it in InitializeComponent.
                iea_models_vBindingSource.DataSource = currentEntity;

                // A missing download date shows the translated "never" text. Otherwise the "g"
                // pattern formats it as the current culture's short date plus short time, and that
                // text fills the format string.
                if (!currentEntity.mdl_date_last_downloaded.HasValue)
                {
                    lblOpenDate.Text = DataContext.Current.Translations.fenladex_last_downloaded_facts_never;
                }
                else
                {
                    lblOpenDate.Text = string.Format(DataContext.Current.Translations.fenladex_last_downloaded_facts_on_format,
                        currentEntity.mdl_date_last_downloaded.Value.ToString("g"));
                }

                // Follows the same pattern for the upload date, using the upload texts.
                if (!currentEntity.mdl_date_last_uploaded.HasValue)
                {
                    lblSaveDate.Text = DataContext.Current.Translations.fenladex_last_uploaded_facts_never;
                }
                else
                {
                    lblSaveDate.Text = string.Format(DataContext.Current.Translations.fenladex_last_uploaded_facts_on_format,
                        currentEntity.mdl_date_last_uploaded.Value.ToString("g"));
                }

                // When mdl_date_last_opened is null, the date part of the label is left empty.
                lblOpenInfo.Text = string.Format(DataContext.Current.Translations.fenladex_last_opened_format,
                    currentEntity.mdl_last_opened_by,
                    currentEntity.mdl_last_opened_on,
                    currentEntity.mdl_date_last_opened.HasValue ? currentEntity.mdl_date_last_opened.Value.ToString("g") : string.Empty);

                // This branch is chosen by whether the updater's name is null or empty, not by the
                // date; an empty name shows the "never" text.
                if (string.IsNullOrEmpty(currentEntity.mdl_last_updated_by))
                {
                    lblUpdateInfo.Text = DataContext.Current.Translations.fenladex_last_updated_never;
                }
                else
                {
                    lblUpdateInfo.Text = string.Format(DataContext.Current.Translations.fenladex_last_updated_format,
                        currentEntity.mdl_last_updated_by,
                        currentEntity.mdl_last_updated_on,
                        currentEntity.mdl_date_last_updated.Value.ToString("g"));
                }

                // The label is built from the caption, then the separator, then a space, then
                // either the connection name or the translated "none". For a connection named
                // "Main", that gives caption, separator, " Main".
                if (string.IsNullOrEmpty(currentEntity.mdl_last_connection_name))
                {
                    advancedLabel1.Text =
                        DataContext.Current.Translations.fenladex_last_connection_name + DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                        DataContext.Current.Translations.fenladex_none;
                }
                else
                {
                    advancedLabel1.Text =
                        DataContext.Current.Translations.fenladex_last_connection_name + DataContext.Current.Translations.fenladex_colon_as_separator + " " +
                        currentEntity.mdl_last_connection_name;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Values.ReadInt32(26648) != 0, (string)null, Values.ReadInt32(26652) != 0, Lookups.StringHolder.Text);
            }
        }

        /// <summary>
        /// The container, and the binding source it owns, are released only on explicit disposal
        /// (disposing true). The base class is always called afterwards.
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

        /// <summary>
        /// Creates every control and sets its properties from lookup values. The table panel owns
        /// the ten local labels once they are added to it. BeginInit and SuspendLayout come before
        /// the property settings, and EndInit and ResumeLayout come after, so the binding source
        /// initializes and the layout runs once at the end rather than after every change.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.iea_models_vBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.checkBoxUpdateOutsideBlocks = new System.Windows.Forms.CheckBox();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.textBox9 = new System.Windows.Forms.TextBox();
            this.advancedLabel2 = new Draritix.Windows.Forms.AdvancedLabel();
            this.lblOpenDate = new Draritix.Windows.Forms.AdvancedLabel();
            this.lblSaveDate = new Draritix.Windows.Forms.AdvancedLabel();
            this.lblOpenInfo = new Draritix.Windows.Forms.AdvancedLabel();
            this.lblUpdateInfo = new Draritix.Windows.Forms.AdvancedLabel();
            this.advancedLabel3 = new Draritix.Windows.Forms.AdvancedLabel();
            this.informationButton1 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton2 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton3 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton4 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton5 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton6 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton7 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton8 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.informationButton9 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.textBox10 = new System.Windows.Forms.TextBox();
            this.informationButton10 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.informationButton11 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.advancedLabel1 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label1 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label2 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label3 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label4 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label5 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label6 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label7 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label8 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label9 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label10 = new Draritix.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(this.iea_models_vBindingSource)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // label1
            //
            label1.AutoSize = Values.ReadInt32(26656) != 0;
            label1.Font = new System.Drawing.Font(Texts.ReadInternedString(34), Values.ReadSingle(26660), (System.Drawing.FontStyle)Values.ReadInt32(26664), (System.Drawing.GraphicsUnit)Values.ReadInt32(26668), (byte)Values.ReadInt32(26672));
            label1.Location = new System.Drawing.Point(Values.ReadInt32(26676), Values.ReadInt32(26680));
            label1.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(26684), Values.ReadInt32(26688), Values.ReadInt32(26692), Values.ReadInt32(26696));
            label1.Name = Texts.ReadInternedString(43295);
            label1.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(26700), Values.ReadInt32(26704), Values.ReadInt32(26708), Values.ReadInt32(26712));
            label1.Size = new System.Drawing.Size(Values.ReadInt32(26716), Values.ReadInt32(26720));
            label1.TabIndex = Values.ReadInt32(26724);
            label1.Text = Texts.ReadInternedString(13825);
            //
            // label2
            //
            label2.AutoSize = Values.ReadInt32(26728) != 0;
            label2.Location = new System.Drawing.Point(Values.ReadInt32(26732), Values.ReadInt32(26736));
            label2.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(26740), Values.ReadInt32(26744), Values.ReadInt32(26748), Values.ReadInt32(26752));
            label2.Name = Texts.ReadInternedString(43322);
            label2.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(26756), Values.ReadInt32(26760), Values.ReadInt32(26764), Values.ReadInt32(26768));
            label2.Size = new System.Drawing.Size(Values.ReadInt32(26772), Values.ReadInt32(26776));
            label2.TabIndex = Values.ReadInt32(26780);
            label2.Text = Texts.ReadInternedString(182);
            //
            // label3
            //
            label3.AutoSize = Values.ReadInt32(26784) != 0;
            label3.Location = new System.Drawing.Point(Values.ReadInt32(26788), Values.ReadInt32(26792));
            label3.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(26796), Values.ReadInt32(26800), Values.ReadInt32(26804), Values.ReadInt32(26808));
            label3.Name = Texts.ReadInternedString(43355);
            label3.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(26812), Values.ReadInt32(26816), Values.ReadInt32(26820), Values.ReadInt32(26824));
            label3.Size = new System.Drawing.Size(Values.ReadInt32(26828), Values.ReadInt32(26832));
            label3.TabIndex = Values.ReadInt32(26836);
            label3.Text = Texts.ReadInternedString(38089);
            //
            // label4
            //
            label4.AutoSize = Values.ReadInt32(26840) != 0;
            label4.Location = new System.Drawing.Point(Values.ReadInt32(26844), Values.ReadInt32(26848));
            label4.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(26852), Values.ReadInt32(26856), Values.ReadInt32(26860), Values.ReadInt32(26864));
            label4.Name = Texts.ReadInternedString(43386);
            label4.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(26868), Values.ReadInt32(26872), Values.ReadInt32(26876), Values.ReadInt32(26880));
            label4.Size = new System.Drawing.Size(Values.ReadInt32(26884), Values.ReadInt32(26888));
            label4.TabIndex = Values.ReadInt32(26892);
            label4.Text = Texts.ReadInternedString(43419);
            //
            // label5
            //
            label5.AutoSize = Values.ReadInt32(26896) != 0;
            label5.Font = new System.Drawing.Font(Texts.ReadInternedString(34), Values.ReadSingle(26900), (System.Drawing.FontStyle)Values.ReadInt32(26904), (System.Drawing.GraphicsUnit)Values.ReadInt32(26908), (byte)Values.ReadInt32(26912));
            label5.Location = new System.Drawing.Point(Values.ReadInt32(26916), Values.ReadInt32(26920));
            label5.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(26924), Values.ReadInt32(26928), Values.ReadInt32(26932), Values.ReadInt32(26936));
            label5.Name = Texts.ReadInternedString(43458);
            label5.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(26940), Values.ReadInt32(26944), Values.ReadInt32(26948), Values.ReadInt32(26952));
            label5.Size = new System.Drawing.Size(Values.ReadInt32(26956), Values.ReadInt32(26960));
            label5.TabIndex = Values.ReadInt32(26964);
            label5.Text = Texts.ReadInternedString(43507);
            //
            // label6
            //
            label6.AutoSize = Values.ReadInt32(26968) != 0;
            label6.Location = new System.Drawing.Point(Values.ReadInt32(26972), Values.ReadInt32(26976));
            label6.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(26980), Values.ReadInt32(26984), Values.ReadInt32(26988), Values.ReadInt32(26992));
            label6.Name = Texts.ReadInternedString(43562);
            label6.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(26996), Values.ReadInt32(27000), Values.ReadInt32(27004), Values.ReadInt32(27008));
            label6.Size = new System.Drawing.Size(Values.ReadInt32(27012), Values.ReadInt32(27016));
            label6.TabIndex = Values.ReadInt32(27020);
            label6.Text = Texts.ReadInternedString(43619);
            //
            // label7
            //
            label7.AutoSize = Values.ReadInt32(27024) != 0;
            label7.Location = new System.Drawing.Point(Values.ReadInt32(27028), Values.ReadInt32(27032));
            label7.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27036), Values.ReadInt32(27040), Values.ReadInt32(27044), Values.ReadInt32(27048));
            label7.Name = Texts.ReadInternedString(43670);
            label7.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(27052), Values.ReadInt32(27056), Values.ReadInt32(27060), Values.ReadInt32(27064));
            label7.Size = new System.Drawing.Size(Values.ReadInt32(27068), Values.ReadInt32(27072));
            label7.TabIndex = Values.ReadInt32(27076);
            label7.Text = Texts.ReadInternedString(21637);
            //
            // label8
            //
            label8.AutoSize = Values.ReadInt32(27080) != 0;
            label8.Location = new System.Drawing.Point(Values.ReadInt32(27084), Values.ReadInt32(27088));
            label8.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27092), Values.ReadInt32(27096), Values.ReadInt32(27100), Values.ReadInt32(27104));
            label8.Name = Texts.ReadInternedString(43711);
            label8.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(27108), Values.ReadInt32(27112), Values.ReadInt32(27116), Values.ReadInt32(27120));
            label8.Size = new System.Drawing.Size(Values.ReadInt32(27124), Values.ReadInt32(27128));
            label8.TabIndex = Values.ReadInt32(27132);
            label8.Text = Texts.ReadInternedString(43748);
            //
            // label9
            //
            label9.AutoSize = Values.ReadInt32(27136) != 0;
            label9.Location = new System.Drawing.Point(Values.ReadInt32(27140), Values.ReadInt32(27144));
            label9.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27148), Values.ReadInt32(27152), Values.ReadInt32(27156), Values.ReadInt32(27160));
            label9.Name = Texts.ReadInternedString(43791);
            label9.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(27164), Values.ReadInt32(27168), Values.ReadInt32(27172), Values.ReadInt32(27176));
            label9.Size = new System.Drawing.Size(Values.ReadInt32(27180), Values.ReadInt32(27184));
            label9.TabIndex = Values.ReadInt32(27188);
            label9.Text = Texts.ReadInternedString(22665);
            //
            // label10
            //
            label10.AutoSize = Values.ReadInt32(27192) != 0;
            label10.Font = new System.Drawing.Font(Texts.ReadInternedString(34), Values.ReadSingle(27196), (System.Drawing.FontStyle)Values.ReadInt32(27200), (System.Drawing.GraphicsUnit)Values.ReadInt32(27204), (byte)Values.ReadInt32(27208));
            label10.Location = new System.Drawing.Point(Values.ReadInt32(27212), Values.ReadInt32(27216));
            label10.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27220), Values.ReadInt32(27224), Values.ReadInt32(27228), Values.ReadInt32(27232));
            label10.Name = Texts.ReadInternedString(43824);
            label10.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(27236), Values.ReadInt32(27240), Values.ReadInt32(27244), Values.ReadInt32(27248));
            label10.Size = new System.Drawing.Size(Values.ReadInt32(27252), Values.ReadInt32(27256));
            label10.TabIndex = Values.ReadInt32(27260);
            label10.Text = Texts.ReadInternedString(21487);
            //
            // iea_models_vBindingSource
            //
            this.iea_models_vBindingSource.DataSource = System.Type.GetTypeFromHandle(Lookups.ModelsViewTypeAccess.GetModelsViewTypeHandle());
            //
            // textBox1
            //
            this.textBox1.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(11594), this.iea_models_vBindingSource, Texts.ReadInternedString(43851), Values.ReadInt32(27264) != 0, (System.Windows.Forms.DataSourceUpdateMode)Values.ReadInt32(27268)));
            this.textBox1.Dock = (System.Windows.Forms.DockStyle)Values.ReadInt32(27272);
            this.textBox1.Location = new System.Drawing.Point(Values.ReadInt32(27276), Values.ReadInt32(27280));
            this.textBox1.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27284));
            this.textBox1.Name = Texts.ReadInternedString(43868);
            this.textBox1.Size = new System.Drawing.Size(Values.ReadInt32(27288), Values.ReadInt32(27292));
            this.textBox1.TabIndex = Values.ReadInt32(27296);
            //
            // textBox2
            //
            this.textBox2.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(11594), this.iea_models_vBindingSource, Texts.ReadInternedString(43899), Values.ReadInt32(27300) != 0, (System.Windows.Forms.DataSourceUpdateMode)Values.ReadInt32(27304)));
            this.textBox2.Dock = (System.Windows.Forms.DockStyle)Values.ReadInt32(27308);
            this.textBox2.Location = new System.Drawing.Point(Values.ReadInt32(27312), Values.ReadInt32(27316));
            this.textBox2.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27320));
            this.textBox2.Name = Texts.ReadInternedString(43922);
            this.textBox2.Size = new System.Drawing.Size(Values.ReadInt32(27324), Values.ReadInt32(27328));
            this.textBox2.TabIndex = Values.ReadInt32(27332);
            //
            // textBox3
            //
            this.textBox3.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(11594), this.iea_models_vBindingSource, Texts.ReadInternedString(43959), Values.ReadInt32(27336) != 0, (System.Windows.Forms.DataSourceUpdateMode)Values.ReadInt32(27340)));
            this.textBox3.Dock = (System.Windows.Forms.DockStyle)Values.ReadInt32(27344);
            this.textBox3.Location = new System.Drawing.Point(Values.ReadInt32(27348), Values.ReadInt32(27352));
            this.textBox3.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27356));
            this.textBox3.Name = Texts.ReadInternedString(43980);
            this.textBox3.Size = new System.Drawing.Size(Values.ReadInt32(27360), Values.ReadInt32(27364));
            this.textBox3.TabIndex = Values.ReadInt32(27368);
            //
            // textBox4
            //
            this.textBox4.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(11594), this.iea_models_vBindingSource, Texts.ReadInternedString(44015), Values.ReadInt32(27372) != 0, (System.Windows.Forms.DataSourceUpdateMode)Values.ReadInt32(27376)));
            this.textBox4.Dock = (System.Windows.Forms.DockStyle)Values.ReadInt32(27380);
            this.textBox4.Location = new System.Drawing.Point(Values.ReadInt32(27384), Values.ReadInt32(27388));
            this.textBox4.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27392));
            this.textBox4.Name = Texts.ReadInternedString(44038);
            this.textBox4.Size = new System.Drawing.Size(Values.ReadInt32(27396), Values.ReadInt32(27400));
            this.textBox4.TabIndex = Values.ReadInt32(27404);
            //
            // textBox5
            //
            this.textBox5.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(11594), this.iea_models_vBindingSource, Texts.ReadInternedString(44075), Values.ReadInt32(27408) != 0, (System.Windows.Forms.DataSourceUpdateMode)Values.ReadInt32(27412)));
            this.textBox5.Dock = (System.Windows.Forms.DockStyle)Values.ReadInt32(27416);
            this.textBox5.Location = new System.Drawing.Point(Values.ReadInt32(27420), Values.ReadInt32(27424));
            this.textBox5.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27428));
            this.textBox5.Name = Texts.ReadInternedString(44114);
            this.textBox5.Size = new System.Drawing.Size(Values.ReadInt32(27432), Values.ReadInt32(27436));
            this.textBox5.TabIndex = Values.ReadInt32(27440);
            //
            // textBox6
            //
            this.textBox6.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(11594), this.iea_models_vBindingSource, Texts.ReadInternedString(44167), Values.ReadInt32(27444) != 0, (System.Windows.Forms.DataSourceUpdateMode)Values.ReadInt32(27448)));
            this.textBox6.Dock = (System.Windows.Forms.DockStyle)Values.ReadInt32(27452);
            this.textBox6.Location = new System.Drawing.Point(Values.ReadInt32(27456), Values.ReadInt32(27460));
            this.textBox6.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27464));
            this.textBox6.Name = Texts.ReadInternedString(44214);
            this.textBox6.Size = new System.Drawing.Size(Values.ReadInt32(27468), Values.ReadInt32(27472));
            this.textBox6.TabIndex = Values.ReadInt32(27476);
            //
            // checkBoxUpdateOutsideBlocks
            //
            this.checkBoxUpdateOutsideBlocks.AutoSize = Values.ReadInt32(27480) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.checkBoxUpdateOutsideBlocks, Values.ReadInt32(27484));
            this.checkBoxUpdateOutsideBlocks.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(12041), this.iea_models_vBindingSource, Texts.ReadInternedString(44275), Values.ReadInt32(27488) != 0, (System.Windows.Forms.DataSourceUpdateMode)Values.ReadInt32(27492)));
            this.checkBoxUpdateOutsideBlocks.Location = new System.Drawing.Point(Values.ReadInt32(27496), Values.ReadInt32(27500));
            this.checkBoxUpdateOutsideBlocks.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27504));
            this.checkBoxUpdateOutsideBlocks.Name = Texts.ReadInternedString(44350);
            this.checkBoxUpdateOutsideBlocks.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(27508), Values.ReadInt32(27512), Values.ReadInt32(27516), Values.ReadInt32(27520));
            this.checkBoxUpdateOutsideBlocks.Size = new System.Drawing.Size(Values.ReadInt32(27524), Values.ReadInt32(27528));
            this.checkBoxUpdateOutsideBlocks.TabIndex = Values.ReadInt32(27532);
            this.checkBoxUpdateOutsideBlocks.Text = Texts.ReadInternedString(44441);
            this.checkBoxUpdateOutsideBlocks.UseVisualStyleBackColor = Values.ReadInt32(27536) != 0;
            //
            // textBox7
            //
            this.textBox7.Anchor = (System.Windows.Forms.AnchorStyles)Values.ReadInt32(27540);
            this.textBox7.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(11594), this.iea_models_vBindingSource, Texts.ReadInternedString(44522), Values.ReadInt32(27544) != 0, (System.Windows.Forms.DataSourceUpdateMode)Values.ReadInt32(27548)));
            this.textBox7.Location = new System.Drawing.Point(Values.ReadInt32(27552), Values.ReadInt32(27556));
            this.textBox7.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27560));
            this.textBox7.Multiline = Values.ReadInt32(27564) != 0;
            this.textBox7.Name = Texts.ReadInternedString(44553);
            this.textBox7.ScrollBars = (System.Windows.Forms.ScrollBars)Values.ReadInt32(27568);
            this.textBox7.Size = new System.Drawing.Size(Values.ReadInt32(27572), Values.ReadInt32(27576));
            this.textBox7.TabIndex = Values.ReadInt32(27580);
            //
            // textBox8
            //
            this.textBox8.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(11594), this.iea_models_vBindingSource, Texts.ReadInternedString(44598), Values.ReadInt32(27584) != 0, (System.Windows.Forms.DataSourceUpdateMode)Values.ReadInt32(27588)));
            this.textBox8.Dock = (System.Windows.Forms.DockStyle)Values.ReadInt32(27592);
            this.textBox8.Location = new System.Drawing.Point(Values.ReadInt32(27596), Values.ReadInt32(27600));
            this.textBox8.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27604));
            this.textBox8.Multiline = Values.ReadInt32(27608) != 0;
            this.textBox8.Name = Texts.ReadInternedString(44625);
            this.textBox8.ScrollBars = (System.Windows.Forms.ScrollBars)Values.ReadInt32(27612);
            this.textBox8.Size = new System.Drawing.Size(Values.ReadInt32(27616), Values.ReadInt32(27620));
            this.textBox8.TabIndex = Values.ReadInt32(27624);
            //
            // textBox9
            //
            this.textBox9.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(11594), this.iea_models_vBindingSource, Texts.ReadInternedString(44666), Values.ReadInt32(27628) != 0, (System.Windows.Forms.DataSourceUpdateMode)Values.ReadInt32(27632)));
            this.textBox9.Dock = (System.Windows.Forms.DockStyle)Values.ReadInt32(27636);
            this.textBox9.Location = new System.Drawing.Point(Values.ReadInt32(27640), Values.ReadInt32(27644));
            this.textBox9.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27648));
            this.textBox9.Multiline = Values.ReadInt32(27652) != 0;
            this.textBox9.Name = Texts.ReadInternedString(44689);
            this.textBox9.ScrollBars = (System.Windows.Forms.ScrollBars)Values.ReadInt32(27656);
            this.textBox9.Size = new System.Drawing.Size(Values.ReadInt32(27660), Values.ReadInt32(27664));
            this.textBox9.TabIndex = Values.ReadInt32(27668);
            //
            // advancedLabel2
            //
            this.advancedLabel2.AutoSize = Values.ReadInt32(27672) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.advancedLabel2, Values.ReadInt32(27676));
            this.advancedLabel2.Location = new System.Drawing.Point(Values.ReadInt32(27680), Values.ReadInt32(27684));
            this.advancedLabel2.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27688), Values.ReadInt32(27692), Values.ReadInt32(27696), Values.ReadInt32(27700));
            this.advancedLabel2.Name = Texts.ReadInternedString(44726);
            this.advancedLabel2.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(27704), Values.ReadInt32(27708), Values.ReadInt32(27712), Values.ReadInt32(27716));
            this.advancedLabel2.Size = new System.Drawing.Size(Values.ReadInt32(27720), Values.ReadInt32(27724));
            this.advancedLabel2.TabIndex = Values.ReadInt32(27728);
            this.advancedLabel2.Text = Texts.ReadInternedString(44757);
            //
            // lblOpenDate
            //
            this.lblOpenDate.AutoSize = Values.ReadInt32(27732) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.lblOpenDate, Values.ReadInt32(27736));
            this.lblOpenDate.Location = new System.Drawing.Point(Values.ReadInt32(27740), Values.ReadInt32(27744));
            this.lblOpenDate.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27748), Values.ReadInt32(27752), Values.ReadInt32(27756), Values.ReadInt32(27760));
            this.lblOpenDate.Name = Texts.ReadInternedString(44802);
            this.lblOpenDate.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(27764), Values.ReadInt32(27768), Values.ReadInt32(27772), Values.ReadInt32(27776));
            this.lblOpenDate.Size = new System.Drawing.Size(Values.ReadInt32(27780), Values.ReadInt32(27784));
            this.lblOpenDate.TabIndex = Values.ReadInt32(27788);
            this.lblOpenDate.Text = Texts.ReadInternedString(44841);
            //
            // lblSaveDate
            //
            this.lblSaveDate.AutoSize = Values.ReadInt32(27792) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.lblSaveDate, Values.ReadInt32(27796));
            this.lblSaveDate.Location = new System.Drawing.Point(Values.ReadInt32(27800), Values.ReadInt32(27804));
            this.lblSaveDate.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27808), Values.ReadInt32(27812), Values.ReadInt32(27816), Values.ReadInt32(27820));
            this.lblSaveDate.Name = Texts.ReadInternedString(44880);
            this.lblSaveDate.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(27824), Values.ReadInt32(27828), Values.ReadInt32(27832), Values.ReadInt32(27836));
            this.lblSaveDate.Size = new System.Drawing.Size(Values.ReadInt32(27840), Values.ReadInt32(27844));
            this.lblSaveDate.TabIndex = Values.ReadInt32(27848);
            this.lblSaveDate.Text = Texts.ReadInternedString(44915);
            //
            // lblOpenInfo
            //
            this.lblOpenInfo.AutoSize = Values.ReadInt32(27852) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.lblOpenInfo, Values.ReadInt32(27856));
            this.lblOpenInfo.Location = new System.Drawing.Point(Values.ReadInt32(27860), Values.ReadInt32(27864));
            this.lblOpenInfo.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27868), Values.ReadInt32(27872), Values.ReadInt32(27876), Values.ReadInt32(27880));
            this.lblOpenInfo.Name = Texts.ReadInternedString(44950);
            this.lblOpenInfo.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(27884), Values.ReadInt32(27888), Values.ReadInt32(27892), Values.ReadInt32(27896));
            this.lblOpenInfo.Size = new System.Drawing.Size(Values.ReadInt32(27900), Values.ReadInt32(27904));
            this.lblOpenInfo.TabIndex = Values.ReadInt32(27908);
            this.lblOpenInfo.Text = Texts.ReadInternedString(44981);
            //
            // lblUpdateInfo
            //
            this.lblUpdateInfo.AutoSize = Values.ReadInt32(27912) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.lblUpdateInfo, Values.ReadInt32(27916));
            this.lblUpdateInfo.Location = new System.Drawing.Point(Values.ReadInt32(27920), Values.ReadInt32(27924));
            this.lblUpdateInfo.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27928), Values.ReadInt32(27932), Values.ReadInt32(27936), Values.ReadInt32(27940));
            this.lblUpdateInfo.Name = Texts.ReadInternedString(45012);
            this.lblUpdateInfo.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(27944), Values.ReadInt32(27948), Values.ReadInt32(27952), Values.ReadInt32(27956));
            this.lblUpdateInfo.Size = new System.Drawing.Size(Values.ReadInt32(27960), Values.ReadInt32(27964));
            this.lblUpdateInfo.TabIndex = Values.ReadInt32(27968);
            this.lblUpdateInfo.Text = Texts.ReadInternedString(45045);
            //
            // advancedLabel3
            //
            this.advancedLabel3.AutoSize = Values.ReadInt32(27972) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.advancedLabel3, Values.ReadInt32(27976));
            this.advancedLabel3.Location = new System.Drawing.Point(Values.ReadInt32(27980), Values.ReadInt32(27984));
            this.advancedLabel3.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(27988), Values.ReadInt32(27992), Values.ReadInt32(27996), Values.ReadInt32(28000));
            this.advancedLabel3.Name = Texts.ReadInternedString(25350);
            this.advancedLabel3.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(28004), Values.ReadInt32(28008), Values.ReadInt32(28012), Values.ReadInt32(28016));
            this.advancedLabel3.Size = new System.Drawing.Size(Values.ReadInt32(28020), Values.ReadInt32(28024));
            this.advancedLabel3.TabIndex = Values.ReadInt32(28028);
            this.advancedLabel3.Text = Texts.ReadInternedString(25387);
            //
            // informationButton1
            //
            this.informationButton1.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton1.InfoText = Texts.ReadInternedString(45078);
            this.informationButton1.Location = new System.Drawing.Point(Values.ReadInt32(28032), Values.ReadInt32(28036));
            this.informationButton1.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28040));
            this.informationButton1.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28044), Values.ReadInt32(28048));
            this.informationButton1.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28052), Values.ReadInt32(28056));
            this.informationButton1.Name = Texts.ReadInternedString(45127);
            this.informationButton1.Size = new System.Drawing.Size(Values.ReadInt32(28060), Values.ReadInt32(28064));
            this.informationButton1.TabIndex = Values.ReadInt32(28068);
            this.informationButton1.TabStop = Values.ReadInt32(28072) != 0;
            //
            // informationButton2
            //
            this.informationButton2.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton2.InfoText = Texts.ReadInternedString(45178);
            this.informationButton2.Location = new System.Drawing.Point(Values.ReadInt32(28076), Values.ReadInt32(28080));
            this.informationButton2.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28084));
            this.informationButton2.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28088), Values.ReadInt32(28092));
            this.informationButton2.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28096), Values.ReadInt32(28100));
            this.informationButton2.Name = Texts.ReadInternedString(45233);
            this.informationButton2.Size = new System.Drawing.Size(Values.ReadInt32(28104), Values.ReadInt32(28108));
            this.informationButton2.TabIndex = Values.ReadInt32(28112);
            this.informationButton2.TabStop = Values.ReadInt32(28116) != 0;
            //
            // informationButton3
            //
            this.informationButton3.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton3.InfoText = Texts.ReadInternedString(45290);
            this.informationButton3.Location = new System.Drawing.Point(Values.ReadInt32(28120), Values.ReadInt32(28124));
            this.informationButton3.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28128));
            this.informationButton3.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28132), Values.ReadInt32(28136));
            this.informationButton3.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28140), Values.ReadInt32(28144));
            this.informationButton3.Name = Texts.ReadInternedString(45343);
            this.informationButton3.Size = new System.Drawing.Size(Values.ReadInt32(28148), Values.ReadInt32(28152));
            this.informationButton3.TabIndex = Values.ReadInt32(28156);
            this.informationButton3.TabStop = Values.ReadInt32(28160) != 0;
            //
            // informationButton4
            //
            this.informationButton4.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton4.InfoText = Texts.ReadInternedString(45398);
            this.informationButton4.Location = new System.Drawing.Point(Values.ReadInt32(28164), Values.ReadInt32(28168));
            this.informationButton4.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28172));
            this.informationButton4.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28176), Values.ReadInt32(28180));
            this.informationButton4.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28184), Values.ReadInt32(28188));
            this.informationButton4.Name = Texts.ReadInternedString(45453);
            this.informationButton4.Size = new System.Drawing.Size(Values.ReadInt32(28192), Values.ReadInt32(28196));
            this.informationButton4.TabIndex = Values.ReadInt32(28200);
            this.informationButton4.TabStop = Values.ReadInt32(28204) != 0;
            //
            // informationButton5
            //
            this.informationButton5.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton5.InfoText = Texts.ReadInternedString(45510);
            this.informationButton5.Location = new System.Drawing.Point(Values.ReadInt32(28208), Values.ReadInt32(28212));
            this.informationButton5.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28216));
            this.informationButton5.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28220), Values.ReadInt32(28224));
            this.informationButton5.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28228), Values.ReadInt32(28232));
            this.informationButton5.Name = Texts.ReadInternedString(45581);
            this.informationButton5.Size = new System.Drawing.Size(Values.ReadInt32(28236), Values.ReadInt32(28240));
            this.informationButton5.TabIndex = Values.ReadInt32(28244);
            this.informationButton5.TabStop = Values.ReadInt32(28248) != 0;
            //
            // informationButton6
            //
            this.informationButton6.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton6.InfoText = Texts.ReadInternedString(45654);
            this.informationButton6.Location = new System.Drawing.Point(Values.ReadInt32(28252), Values.ReadInt32(28256));
            this.informationButton6.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28260));
            this.informationButton6.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28264), Values.ReadInt32(28268));
            this.informationButton6.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28272), Values.ReadInt32(28276));
            this.informationButton6.Name = Texts.ReadInternedString(45721);
            this.informationButton6.Size = new System.Drawing.Size(Values.ReadInt32(28280), Values.ReadInt32(28284));
            this.informationButton6.TabIndex = Values.ReadInt32(28288);
            this.informationButton6.TabStop = Values.ReadInt32(28292) != 0;
            //
            // informationButton7
            //
            this.informationButton7.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton7.InfoText = Texts.ReadInternedString(45802);
            this.informationButton7.Location = new System.Drawing.Point(Values.ReadInt32(28296), Values.ReadInt32(28300));
            this.informationButton7.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28304));
            this.informationButton7.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28308), Values.ReadInt32(28312));
            this.informationButton7.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28316), Values.ReadInt32(28320));
            this.informationButton7.Name = Texts.ReadInternedString(45865);
            this.informationButton7.Size = new System.Drawing.Size(Values.ReadInt32(28324), Values.ReadInt32(28328));
            this.informationButton7.TabIndex = Values.ReadInt32(28332);
            this.informationButton7.TabStop = Values.ReadInt32(28336) != 0;
            //
            // informationButton8
            //
            this.informationButton8.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton8.InfoText = Texts.ReadInternedString(45930);
            this.informationButton8.Location = new System.Drawing.Point(Values.ReadInt32(28340), Values.ReadInt32(28344));
            this.informationButton8.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28348));
            this.informationButton8.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28352), Values.ReadInt32(28356));
            this.informationButton8.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28360), Values.ReadInt32(28364));
            this.informationButton8.Name = Texts.ReadInternedString(45989);
            this.informationButton8.Size = new System.Drawing.Size(Values.ReadInt32(28368), Values.ReadInt32(28372));
            this.informationButton8.TabIndex = Values.ReadInt32(28376);
            this.informationButton8.TabStop = Values.ReadInt32(28380) != 0;
            //
            // informationButton9
            //
            this.informationButton9.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton9.InfoText = Texts.ReadInternedString(46050);
            this.informationButton9.Location = new System.Drawing.Point(Values.ReadInt32(28384), Values.ReadInt32(28388));
            this.informationButton9.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28392));
            this.informationButton9.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28396), Values.ReadInt32(28400));
            this.informationButton9.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28404), Values.ReadInt32(28408));
            this.informationButton9.Name = Texts.ReadInternedString(46105);
            this.informationButton9.Size = new System.Drawing.Size(Values.ReadInt32(28412), Values.ReadInt32(28416));
            this.informationButton9.TabIndex = Values.ReadInt32(28420);
            this.informationButton9.TabStop = Values.ReadInt32(28424) != 0;
            //
            // textBox10
            //
            this.textBox10.DataBindings.Add(new System.Windows.Forms.Binding(Texts.ReadInternedString(11594), this.iea_models_vBindingSource, Texts.ReadInternedString(46162), Values.ReadInt32(28428) != 0));
            this.textBox10.Dock = (System.Windows.Forms.DockStyle)Values.ReadInt32(28432);
            this.textBox10.Location = new System.Drawing.Point(Values.ReadInt32(28436), Values.ReadInt32(28440));
            this.textBox10.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28444));
            this.textBox10.Name = Texts.ReadInternedString(46179);
            this.textBox10.Size = new System.Drawing.Size(Values.ReadInt32(28448), Values.ReadInt32(28452));
            this.textBox10.TabIndex = Values.ReadInt32(28456);
            //
            // informationButton10
            //
            this.informationButton10.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton10.InfoText = Texts.ReadInternedString(46210);
            this.informationButton10.Location = new System.Drawing.Point(Values.ReadInt32(28460), Values.ReadInt32(28464));
            this.informationButton10.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28468));
            this.informationButton10.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28472), Values.ReadInt32(28476));
            this.informationButton10.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28480), Values.ReadInt32(28484));
            this.informationButton10.Name = Texts.ReadInternedString(46259);
            this.informationButton10.Size = new System.Drawing.Size(Values.ReadInt32(28488), Values.ReadInt32(28492));
            this.informationButton10.TabIndex = Values.ReadInt32(28496);
            this.informationButton10.TabStop = Values.ReadInt32(28500) != 0;
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = Values.ReadInt32(28504);
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle((System.Windows.Forms.SizeType)Values.ReadInt32(28508), Values.ReadSingle(28512)));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle((System.Windows.Forms.SizeType)Values.ReadInt32(28516), Values.ReadSingle(28520)));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle((System.Windows.Forms.SizeType)Values.ReadInt32(28524), Values.ReadSingle(28528)));
            this.tableLayoutPanel1.Controls.Add(this.informationButton11, Values.ReadInt32(28532), Values.ReadInt32(28536));
            this.tableLayoutPanel1.Controls.Add(this.advancedLabel1, Values.ReadInt32(28540), Values.ReadInt32(28544));
            this.tableLayoutPanel1.Controls.Add(this.informationButton10, Values.ReadInt32(28548), Values.ReadInt32(28552));
            this.tableLayoutPanel1.Controls.Add(this.lblUpdateInfo, Values.ReadInt32(28556), Values.ReadInt32(28560));
            this.tableLayoutPanel1.Controls.Add(this.informationButton9, Values.ReadInt32(28564), Values.ReadInt32(28568));
            this.tableLayoutPanel1.Controls.Add(this.lblOpenInfo, Values.ReadInt32(28572), Values.ReadInt32(28576));
            this.tableLayoutPanel1.Controls.Add(this.informationButton1, Values.ReadInt32(28580), Values.ReadInt32(28584));
            this.tableLayoutPanel1.Controls.Add(this.lblSaveDate, Values.ReadInt32(28588), Values.ReadInt32(28592));
            this.tableLayoutPanel1.Controls.Add(this.informationButton8, Values.ReadInt32(28596), Values.ReadInt32(28600));
            this.tableLayoutPanel1.Controls.Add(this.lblOpenDate, Values.ReadInt32(28604), Values.ReadInt32(28608));
            this.tableLayoutPanel1.Controls.Add(this.informationButton2, Values.ReadInt32(28612), Values.ReadInt32(28616));
            this.tableLayoutPanel1.Controls.Add(this.advancedLabel2, Values.ReadInt32(28620), Values.ReadInt32(28624));
            this.tableLayoutPanel1.Controls.Add(this.informationButton7, Values.ReadInt32(28628), Values.ReadInt32(28632));
            this.tableLayoutPanel1.Controls.Add(label9, Values.ReadInt32(28636), Values.ReadInt32(28640));
            this.tableLayoutPanel1.Controls.Add(this.informationButton3, Values.ReadInt32(28644), Values.ReadInt32(28648));
            this.tableLayoutPanel1.Controls.Add(this.textBox9, Values.ReadInt32(28652), Values.ReadInt32(28656));
            this.tableLayoutPanel1.Controls.Add(this.informationButton6, Values.ReadInt32(28660), Values.ReadInt32(28664));
            this.tableLayoutPanel1.Controls.Add(this.informationButton4, Values.ReadInt32(28668), Values.ReadInt32(28672));
            this.tableLayoutPanel1.Controls.Add(this.informationButton5, Values.ReadInt32(28676), Values.ReadInt32(28680));
            this.tableLayoutPanel1.Controls.Add(label8, Values.ReadInt32(28684), Values.ReadInt32(28688));
            this.tableLayoutPanel1.Controls.Add(this.textBox10, Values.ReadInt32(28692), Values.ReadInt32(28696));
            this.tableLayoutPanel1.Controls.Add(this.textBox8, Values.ReadInt32(28700), Values.ReadInt32(28704));
            this.tableLayoutPanel1.Controls.Add(this.textBox1, Values.ReadInt32(28708), Values.ReadInt32(28712));
            this.tableLayoutPanel1.Controls.Add(this.textBox2, Values.ReadInt32(28716), Values.ReadInt32(28720));
            this.tableLayoutPanel1.Controls.Add(this.textBox3, Values.ReadInt32(28724), Values.ReadInt32(28728));
            this.tableLayoutPanel1.Controls.Add(this.textBox4, Values.ReadInt32(28732), Values.ReadInt32(28736));
            this.tableLayoutPanel1.Controls.Add(this.advancedLabel3, Values.ReadInt32(28740), Values.ReadInt32(28744));
            this.tableLayoutPanel1.Controls.Add(this.textBox7, Values.ReadInt32(28748), Values.ReadInt32(28752));
            this.tableLayoutPanel1.Controls.Add(label7, Values.ReadInt32(28756), Values.ReadInt32(28760));
            this.tableLayoutPanel1.Controls.Add(label10, Values.ReadInt32(28764), Values.ReadInt32(28768));
            this.tableLayoutPanel1.Controls.Add(label1, Values.ReadInt32(28772), Values.ReadInt32(28776));
            this.tableLayoutPanel1.Controls.Add(label2, Values.ReadInt32(28780), Values.ReadInt32(28784));
            this.tableLayoutPanel1.Controls.Add(label3, Values.ReadInt32(28788), Values.ReadInt32(28792));
            this.tableLayoutPanel1.Controls.Add(label4, Values.ReadInt32(28796), Values.ReadInt32(28800));
            this.tableLayoutPanel1.Controls.Add(this.textBox6, Values.ReadInt32(28804), Values.ReadInt32(28808));
            this.tableLayoutPanel1.Controls.Add(label6, Values.ReadInt32(28812), Values.ReadInt32(28816));
            this.tableLayoutPanel1.Controls.Add(label5, Values.ReadInt32(28820), Values.ReadInt32(28824));
            this.tableLayoutPanel1.Controls.Add(this.textBox5, Values.ReadInt32(28828), Values.ReadInt32(28832));
            this.tableLayoutPanel1.Controls.Add(this.checkBoxUpdateOutsideBlocks, Values.ReadInt32(28836), Values.ReadInt32(28840));
            this.tableLayoutPanel1.Dock = (System.Windows.Forms.DockStyle)Values.ReadInt32(28844);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(Values.ReadInt32(28848), Values.ReadInt32(28852));
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28856));
            this.tableLayoutPanel1.Name = Texts.ReadInternedString(11763);
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(28860), Values.ReadInt32(28864), Values.ReadInt32(28868), Values.ReadInt32(28872));
            this.tableLayoutPanel1.RowCount = Values.ReadInt32(28876);
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)Values.ReadInt32(28880), Values.ReadSingle(28884)));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)Values.ReadInt32(28888), Values.ReadSingle(28892)));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)Values.ReadInt32(28896), Values.ReadSingle(28900)));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)Values.ReadInt32(28904), Values.ReadSingle(28908)));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)Values.ReadInt32(28912), Values.ReadSingle(28916)));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)Values.ReadInt32(28920), Values.ReadSingle(28924)));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)Values.ReadInt32(28928), Values.ReadSingle(28932)));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(Values.ReadInt32(28936), Values.ReadInt32(28940));
            this.tableLayoutPanel1.TabIndex = Values.ReadInt32(28944);
            //
            // informationButton11
            //
            this.informationButton11.DeviatingImage = Lookups.ImageHolder.Image;
            this.informationButton11.InfoText = Texts.ReadInternedString(46310);
            this.informationButton11.Location = new System.Drawing.Point(Values.ReadInt32(28948), Values.ReadInt32(28952));
            this.informationButton11.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(28956));
            this.informationButton11.MaximumSize = new System.Drawing.Size(Values.ReadInt32(28960), Values.ReadInt32(28964));
            this.informationButton11.MinimumSize = new System.Drawing.Size(Values.ReadInt32(28968), Values.ReadInt32(28972));
            this.informationButton11.Name = Texts.ReadInternedString(46407);
            this.informationButton11.Size = new System.Drawing.Size(Values.ReadInt32(28976), Values.ReadInt32(28980));
            this.informationButton11.TabIndex = Values.ReadInt32(28984);
            this.informationButton11.TabStop = Values.ReadInt32(28988) != 0;
            //
            // advancedLabel1
            //
            this.advancedLabel1.AutoSize = Values.ReadInt32(28992) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.advancedLabel1, Values.ReadInt32(28996));
            this.advancedLabel1.Location = new System.Drawing.Point(Values.ReadInt32(29000), Values.ReadInt32(29004));
            this.advancedLabel1.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(29008), Values.ReadInt32(29012), Values.ReadInt32(29016), Values.ReadInt32(29020));
            this.advancedLabel1.Name = Texts.ReadInternedString(46506);
            this.advancedLabel1.Padding = new System.Windows.Forms.Padding(Values.ReadInt32(29024), Values.ReadInt32(29028), Values.ReadInt32(29032), Values.ReadInt32(29036));
            this.advancedLabel1.Size = new System.Drawing.Size(Values.ReadInt32(29040), Values.ReadInt32(29044));
            this.advancedLabel1.TabIndex = Values.ReadInt32(29048);
            this.advancedLabel1.Text = Texts.ReadInternedString(46553);
            //
            // ModelEdit
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(Values.ReadSingle(29052), Values.ReadSingle(29056));
            this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)Values.ReadInt32(29060);
            this.AutoScroll = Values.ReadInt32(29064) != 0;
            this.AutoScrollMinSize = new System.Drawing.Size(Values.ReadInt32(29068), Values.ReadInt32(29072));
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(Values.ReadInt32(29076));
            this.MinimumSize = new System.Drawing.Size(Values.ReadInt32(29080), Values.ReadInt32(29084));
            this.Name = Texts.ReadInternedString(46592);
            this.Size = new System.Drawing.Size(Values.ReadInt32(29088), Values.ReadInt32(29092));
            ((System.ComponentModel.ISupportInitialize)(this.iea_models_vBindingSource)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(Values.ReadInt32(29096) != 0);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(Values.ReadInt32(29100) != 0);
        }
    }
}
