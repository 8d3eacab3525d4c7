/*
 * Builds an editor panel of label, input and info-button rows whose inputs all bind to one binding
 * source.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Control.Editors
{
    public partial class FieldEdit
        : EditorBase
    {
        /// <summary>
        /// Layout stays suspended until every control is placed, so the panels lay out once.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            fieldBindingSource = new System.Windows.Forms.BindingSource(components);
            advancedLabel1 = new Draritix.Windows.Forms.AdvancedLabel();
            advancedLabel2 = new Draritix.Windows.Forms.AdvancedLabel();
            infoButton1 = new Draritix.Producer.Windows.Forms.InformationButton();
            infoButton2 = new Draritix.Producer.Windows.Forms.InformationButton();
            infoButton3 = new Draritix.Producer.Windows.Forms.InformationButton();
            infoButton4 = new Draritix.Producer.Windows.Forms.InformationButton();
            mainLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            advancedLabel5 = new Draritix.Windows.Forms.AdvancedLabel();
            detailsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            textBox1 = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            advancedLabel3 = new Draritix.Windows.Forms.AdvancedLabel();
            advancedLabel4 = new Draritix.Windows.Forms.AdvancedLabel();
            advancedLabel6 = new Draritix.Windows.Forms.AdvancedLabel();
            checkBox1 = new System.Windows.Forms.CheckBox();
            infoButton7 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel7 = new Draritix.Windows.Forms.AdvancedLabel();
            textBox2 = new System.Windows.Forms.TextBox();
            infoButton8 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel8 = new Draritix.Windows.Forms.AdvancedLabel();
            checkBox2 = new System.Windows.Forms.CheckBox();
            infoButton9 = new Draritix.Producer.Windows.Forms.InformationButton();
            infoButton5 = new Draritix.Producer.Windows.Forms.InformationButton();
            infoButton6 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel9 = new Draritix.Windows.Forms.AdvancedLabel();
            textBox3 = new System.Windows.Forms.TextBox();
            infoButton10 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel10 = new Draritix.Windows.Forms.AdvancedLabel();
            checkBox3 = new System.Windows.Forms.CheckBox();
            infoButton11 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel11 = new Draritix.Windows.Forms.AdvancedLabel();
            checkBox4 = new System.Windows.Forms.CheckBox();
            infoButton12 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel12 = new Draritix.Windows.Forms.AdvancedLabel();
            textBox4 = new System.Windows.Forms.TextBox();
            infoButton13 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel13 = new Draritix.Windows.Forms.AdvancedLabel();
            advancedLabel14 = new Draritix.Windows.Forms.AdvancedLabel();
            infoButton14 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel15 = new Draritix.Windows.Forms.AdvancedLabel();
            textBox5 = new System.Windows.Forms.TextBox();
            infoButton15 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel16 = new Draritix.Windows.Forms.AdvancedLabel();
            textBox6 = new System.Windows.Forms.TextBox();
            infoButton16 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel17 = new Draritix.Windows.Forms.AdvancedLabel();
            textBox7 = new System.Windows.Forms.TextBox();
            infoButton17 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel18 = new Draritix.Windows.Forms.AdvancedLabel();
            comboBox1 = new System.Windows.Forms.ComboBox();
            infoButton18 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel19 = new Draritix.Windows.Forms.AdvancedLabel();
            comboBox2 = new System.Windows.Forms.ComboBox();
            infoButton19 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel20 = new Draritix.Windows.Forms.AdvancedLabel();
            textBox8 = new System.Windows.Forms.TextBox();
            infoButton20 = new Draritix.Producer.Windows.Forms.InformationButton();
            advancedLabel21 = new Draritix.Windows.Forms.AdvancedLabel();
            textBox9 = new System.Windows.Forms.TextBox();
            infoButton21 = new Draritix.Producer.Windows.Forms.InformationButton();
            Draritix.Windows.Forms.AdvancedLabel resourceLabel1 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel resourceLabel2 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel resourceLabel3 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel boundLabel1 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel boundLabel2 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel resourceLabel4 = new Draritix.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(fieldBindingSource)).BeginInit();
            mainLayoutPanel.SuspendLayout();
            detailsLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // resourceLabel1
            // 
            resourceLabel1.AutoSize = Lookups.ResourceBlob.ReadInt32(8356) != 0;
            resourceLabel1.Font = new System.Drawing.Font(Lookups.ResourceStrings.ReadInternedString(34), Lookups.ResourceBlob.ReadSingle(8360), ((System.Drawing.FontStyle)(Lookups.ResourceBlob.ReadInt32(8364))), ((System.Drawing.GraphicsUnit)(Lookups.ResourceBlob.ReadInt32(8368))), ((byte)(Lookups.ResourceBlob.ReadInt32(8372))));
            resourceLabel1.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8376), Lookups.ResourceBlob.ReadInt32(8380));
            resourceLabel1.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8384), Lookups.ResourceBlob.ReadInt32(8388), Lookups.ResourceBlob.ReadInt32(8392), Lookups.ResourceBlob.ReadInt32(8396));
            resourceLabel1.Name = Lookups.ResourceStrings.ReadInternedString(13796);
            resourceLabel1.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8400), Lookups.ResourceBlob.ReadInt32(8404), Lookups.ResourceBlob.ReadInt32(8408), Lookups.ResourceBlob.ReadInt32(8412));
            resourceLabel1.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8416), Lookups.ResourceBlob.ReadInt32(8420));
            resourceLabel1.TabIndex = Lookups.ResourceBlob.ReadInt32(8424);
            resourceLabel1.Text = Lookups.ResourceStrings.ReadInternedString(13825);
            // 
            // resourceLabel2
            // 
            resourceLabel2.AutoSize = Lookups.ResourceBlob.ReadInt32(8428) != 0;
            resourceLabel2.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8432), Lookups.ResourceBlob.ReadInt32(8436));
            resourceLabel2.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8440), Lookups.ResourceBlob.ReadInt32(8444), Lookups.ResourceBlob.ReadInt32(8448), Lookups.ResourceBlob.ReadInt32(8452));
            resourceLabel2.Name = Lookups.ResourceStrings.ReadInternedString(13858);
            resourceLabel2.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8456), Lookups.ResourceBlob.ReadInt32(8460), Lookups.ResourceBlob.ReadInt32(8464), Lookups.ResourceBlob.ReadInt32(8468));
            resourceLabel2.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8472), Lookups.ResourceBlob.ReadInt32(8476));
            resourceLabel2.TabIndex = Lookups.ResourceBlob.ReadInt32(8480);
            resourceLabel2.Text = Lookups.ResourceStrings.ReadInternedString(13905);
            // 
            // resourceLabel3
            // 
            resourceLabel3.AutoSize = Lookups.ResourceBlob.ReadInt32(8484) != 0;
            resourceLabel3.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8488), Lookups.ResourceBlob.ReadInt32(8492));
            resourceLabel3.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8496), Lookups.ResourceBlob.ReadInt32(8500), Lookups.ResourceBlob.ReadInt32(8504), Lookups.ResourceBlob.ReadInt32(8508));
            resourceLabel3.Name = Lookups.ResourceStrings.ReadInternedString(13958);
            resourceLabel3.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8512), Lookups.ResourceBlob.ReadInt32(8516), Lookups.ResourceBlob.ReadInt32(8520), Lookups.ResourceBlob.ReadInt32(8524));
            resourceLabel3.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8528), Lookups.ResourceBlob.ReadInt32(8532));
            resourceLabel3.TabIndex = Lookups.ResourceBlob.ReadInt32(8536);
            resourceLabel3.Text = Lookups.ResourceStrings.ReadInternedString(7745);
            // 
            // boundLabel1
            // 
            boundLabel1.AutoSize = Lookups.ResourceBlob.ReadInt32(8540) != 0;
            boundLabel1.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(13989), Lookups.ResourceBlob.ReadInt32(8544) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(8548)))));
            boundLabel1.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8552), Lookups.ResourceBlob.ReadInt32(8556));
            boundLabel1.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8560), Lookups.ResourceBlob.ReadInt32(8564), Lookups.ResourceBlob.ReadInt32(8568), Lookups.ResourceBlob.ReadInt32(8572));
            boundLabel1.Name = Lookups.ResourceStrings.ReadInternedString(14008);
            boundLabel1.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8576), Lookups.ResourceBlob.ReadInt32(8580), Lookups.ResourceBlob.ReadInt32(8584), Lookups.ResourceBlob.ReadInt32(8588));
            boundLabel1.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8592), Lookups.ResourceBlob.ReadInt32(8596));
            boundLabel1.TabIndex = Lookups.ResourceBlob.ReadInt32(8600);
            // 
            // fieldBindingSource
            // 
            fieldBindingSource.DataSource = System.Type.GetTypeFromHandle(Lookups.FieldsViewTypeAccess.GetFieldsViewTypeHandle());
            // 
            // boundLabel2
            // 
            boundLabel2.AutoSize = Lookups.ResourceBlob.ReadInt32(8604) != 0;
            boundLabel2.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(14037), Lookups.ResourceBlob.ReadInt32(8608) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(8612)))));
            boundLabel2.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8616), Lookups.ResourceBlob.ReadInt32(8620));
            boundLabel2.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8624), Lookups.ResourceBlob.ReadInt32(8628), Lookups.ResourceBlob.ReadInt32(8632), Lookups.ResourceBlob.ReadInt32(8636));
            boundLabel2.Name = Lookups.ResourceStrings.ReadInternedString(14066);
            boundLabel2.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8640), Lookups.ResourceBlob.ReadInt32(8644), Lookups.ResourceBlob.ReadInt32(8648), Lookups.ResourceBlob.ReadInt32(8652));
            boundLabel2.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8656), Lookups.ResourceBlob.ReadInt32(8660));
            boundLabel2.TabIndex = Lookups.ResourceBlob.ReadInt32(8664);
            // 
            // resourceLabel4
            // 
            resourceLabel4.AutoSize = Lookups.ResourceBlob.ReadInt32(8668) != 0;
            resourceLabel4.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8672), Lookups.ResourceBlob.ReadInt32(8676));
            resourceLabel4.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8680), Lookups.ResourceBlob.ReadInt32(8684), Lookups.ResourceBlob.ReadInt32(8688), Lookups.ResourceBlob.ReadInt32(8692));
            resourceLabel4.Name = Lookups.ResourceStrings.ReadInternedString(14105);
            resourceLabel4.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8696), Lookups.ResourceBlob.ReadInt32(8700), Lookups.ResourceBlob.ReadInt32(8704), Lookups.ResourceBlob.ReadInt32(8708));
            resourceLabel4.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8712), Lookups.ResourceBlob.ReadInt32(8716));
            resourceLabel4.TabIndex = Lookups.ResourceBlob.ReadInt32(8720);
            resourceLabel4.Text = Lookups.ResourceStrings.ReadInternedString(14146);
            // 
            // advancedLabel1
            // 
            advancedLabel1.AutoSize = Lookups.ResourceBlob.ReadInt32(8724) != 0;
            advancedLabel1.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8728), Lookups.ResourceBlob.ReadInt32(8732));
            advancedLabel1.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8736), Lookups.ResourceBlob.ReadInt32(8740), Lookups.ResourceBlob.ReadInt32(8744), Lookups.ResourceBlob.ReadInt32(8748));
            advancedLabel1.Name = Lookups.ResourceStrings.ReadInternedString(14199);
            advancedLabel1.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8752), Lookups.ResourceBlob.ReadInt32(8756), Lookups.ResourceBlob.ReadInt32(8760), Lookups.ResourceBlob.ReadInt32(8764));
            advancedLabel1.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8768), Lookups.ResourceBlob.ReadInt32(8772));
            advancedLabel1.TabIndex = Lookups.ResourceBlob.ReadInt32(8776);
            advancedLabel1.Text = Lookups.ResourceStrings.ReadInternedString(14254);
            // 
            // advancedLabel2
            // 
            advancedLabel2.AutoSize = Lookups.ResourceBlob.ReadInt32(8780) != 0;
            advancedLabel2.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8784), Lookups.ResourceBlob.ReadInt32(8788));
            advancedLabel2.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8792), Lookups.ResourceBlob.ReadInt32(8796), Lookups.ResourceBlob.ReadInt32(8800), Lookups.ResourceBlob.ReadInt32(8804));
            advancedLabel2.Name = Lookups.ResourceStrings.ReadInternedString(14295);
            advancedLabel2.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8808), Lookups.ResourceBlob.ReadInt32(8812), Lookups.ResourceBlob.ReadInt32(8816), Lookups.ResourceBlob.ReadInt32(8820));
            advancedLabel2.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8824), Lookups.ResourceBlob.ReadInt32(8828));
            advancedLabel2.TabIndex = Lookups.ResourceBlob.ReadInt32(8832);
            advancedLabel2.Text = Lookups.ResourceStrings.ReadInternedString(7702);
            // 
            // infoButton1
            // 
            infoButton1.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(8836)));
            infoButton1.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton1.InfoText = Lookups.ResourceStrings.ReadInternedString(14334);
            infoButton1.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8840), Lookups.ResourceBlob.ReadInt32(8844));
            infoButton1.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8848));
            infoButton1.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8852), Lookups.ResourceBlob.ReadInt32(8856));
            infoButton1.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8860), Lookups.ResourceBlob.ReadInt32(8864));
            infoButton1.Name = Lookups.ResourceStrings.ReadInternedString(14407);
            infoButton1.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8868), Lookups.ResourceBlob.ReadInt32(8872));
            infoButton1.TabIndex = Lookups.ResourceBlob.ReadInt32(8876);
            infoButton1.TabStop = Lookups.ResourceBlob.ReadInt32(8880) != 0;
            // 
            // infoButton2
            // 
            infoButton2.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(8884)));
            infoButton2.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton2.InfoText = Lookups.ResourceStrings.ReadInternedString(14458);
            infoButton2.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8888), Lookups.ResourceBlob.ReadInt32(8892));
            infoButton2.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8896));
            infoButton2.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8900), Lookups.ResourceBlob.ReadInt32(8904));
            infoButton2.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8908), Lookups.ResourceBlob.ReadInt32(8912));
            infoButton2.Name = Lookups.ResourceStrings.ReadInternedString(14551);
            infoButton2.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8916), Lookups.ResourceBlob.ReadInt32(8920));
            infoButton2.TabIndex = Lookups.ResourceBlob.ReadInt32(8924);
            infoButton2.TabStop = Lookups.ResourceBlob.ReadInt32(8928) != 0;
            // 
            // infoButton3
            // 
            infoButton3.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(8932)));
            infoButton3.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton3.InfoText = Lookups.ResourceStrings.ReadInternedString(14622);
            infoButton3.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8936), Lookups.ResourceBlob.ReadInt32(8940));
            infoButton3.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8944));
            infoButton3.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8948), Lookups.ResourceBlob.ReadInt32(8952));
            infoButton3.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8956), Lookups.ResourceBlob.ReadInt32(8960));
            infoButton3.Name = Lookups.ResourceStrings.ReadInternedString(14721);
            infoButton3.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8964), Lookups.ResourceBlob.ReadInt32(8968));
            infoButton3.TabIndex = Lookups.ResourceBlob.ReadInt32(8972);
            infoButton3.TabStop = Lookups.ResourceBlob.ReadInt32(8976) != 0;
            // 
            // infoButton4
            // 
            infoButton4.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(8980)));
            infoButton4.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton4.InfoText = Lookups.ResourceStrings.ReadInternedString(14798);
            infoButton4.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(8984), Lookups.ResourceBlob.ReadInt32(8988));
            infoButton4.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(8992));
            infoButton4.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(8996), Lookups.ResourceBlob.ReadInt32(9000));
            infoButton4.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(9004), Lookups.ResourceBlob.ReadInt32(9008));
            infoButton4.Name = Lookups.ResourceStrings.ReadInternedString(14881);
            infoButton4.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(9012), Lookups.ResourceBlob.ReadInt32(9016));
            infoButton4.TabIndex = Lookups.ResourceBlob.ReadInt32(9020);
            infoButton4.TabStop = Lookups.ResourceBlob.ReadInt32(9024) != 0;
            // 
            // mainLayoutPanel
            // 
            mainLayoutPanel.ColumnCount = Lookups.ResourceBlob.ReadInt32(9028);
            mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(((System.Windows.Forms.SizeType)(Lookups.ResourceBlob.ReadInt32(9032))), ((float)(Lookups.ResourceBlob.ReadSingle(9036)))));
            mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(((System.Windows.Forms.SizeType)(Lookups.ResourceBlob.ReadInt32(9040))), ((float)(Lookups.ResourceBlob.ReadSingle(9044)))));
            mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(((System.Windows.Forms.SizeType)(Lookups.ResourceBlob.ReadInt32(9048))), ((float)(Lookups.ResourceBlob.ReadSingle(9052)))));
            mainLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(((System.Windows.Forms.SizeType)(Lookups.ResourceBlob.ReadInt32(9056))), ((float)(Lookups.ResourceBlob.ReadSingle(9060)))));
            mainLayoutPanel.Controls.Add(resourceLabel1, Lookups.ResourceBlob.ReadInt32(9064), Lookups.ResourceBlob.ReadInt32(9068));
            mainLayoutPanel.Controls.Add(this.advancedLabel5, Lookups.ResourceBlob.ReadInt32(9072), Lookups.ResourceBlob.ReadInt32(9076));
            mainLayoutPanel.Controls.Add(this.infoButton1, Lookups.ResourceBlob.ReadInt32(9080), Lookups.ResourceBlob.ReadInt32(9084));
            mainLayoutPanel.Controls.Add(resourceLabel2, Lookups.ResourceBlob.ReadInt32(9088), Lookups.ResourceBlob.ReadInt32(9092));
            mainLayoutPanel.Controls.Add(this.detailsLayoutPanel, Lookups.ResourceBlob.ReadInt32(9096), Lookups.ResourceBlob.ReadInt32(9100));
            mainLayoutPanel.Controls.Add(this.infoButton2, Lookups.ResourceBlob.ReadInt32(9104), Lookups.ResourceBlob.ReadInt32(9108));
            mainLayoutPanel.Controls.Add(this.advancedLabel1, Lookups.ResourceBlob.ReadInt32(9112), Lookups.ResourceBlob.ReadInt32(9116));
            mainLayoutPanel.Controls.Add(this.advancedLabel3, Lookups.ResourceBlob.ReadInt32(9120), Lookups.ResourceBlob.ReadInt32(9124));
            mainLayoutPanel.Controls.Add(this.infoButton3, Lookups.ResourceBlob.ReadInt32(9128), Lookups.ResourceBlob.ReadInt32(9132));
            mainLayoutPanel.Controls.Add(this.advancedLabel6, Lookups.ResourceBlob.ReadInt32(9136), Lookups.ResourceBlob.ReadInt32(9140));
            mainLayoutPanel.Controls.Add(this.checkBox1, Lookups.ResourceBlob.ReadInt32(9144), Lookups.ResourceBlob.ReadInt32(9148));
            mainLayoutPanel.Controls.Add(this.infoButton7, Lookups.ResourceBlob.ReadInt32(9152), Lookups.ResourceBlob.ReadInt32(9156));
            mainLayoutPanel.Controls.Add(this.advancedLabel7, Lookups.ResourceBlob.ReadInt32(9160), Lookups.ResourceBlob.ReadInt32(9164));
            mainLayoutPanel.Controls.Add(this.textBox2, Lookups.ResourceBlob.ReadInt32(9168), Lookups.ResourceBlob.ReadInt32(9172));
            mainLayoutPanel.Controls.Add(this.infoButton8, Lookups.ResourceBlob.ReadInt32(9176), Lookups.ResourceBlob.ReadInt32(9180));
            mainLayoutPanel.Controls.Add(this.advancedLabel8, Lookups.ResourceBlob.ReadInt32(9184), Lookups.ResourceBlob.ReadInt32(9188));
            mainLayoutPanel.Controls.Add(this.checkBox2, Lookups.ResourceBlob.ReadInt32(9192), Lookups.ResourceBlob.ReadInt32(9196));
            mainLayoutPanel.Controls.Add(this.infoButton9, Lookups.ResourceBlob.ReadInt32(9200), Lookups.ResourceBlob.ReadInt32(9204));
            mainLayoutPanel.Controls.Add(this.advancedLabel9, Lookups.ResourceBlob.ReadInt32(9208), Lookups.ResourceBlob.ReadInt32(9212));
            mainLayoutPanel.Controls.Add(this.textBox3, Lookups.ResourceBlob.ReadInt32(9216), Lookups.ResourceBlob.ReadInt32(9220));
            mainLayoutPanel.Controls.Add(this.infoButton10, Lookups.ResourceBlob.ReadInt32(9224), Lookups.ResourceBlob.ReadInt32(9228));
            mainLayoutPanel.Controls.Add(this.advancedLabel2, Lookups.ResourceBlob.ReadInt32(9232), Lookups.ResourceBlob.ReadInt32(9236));
            mainLayoutPanel.Controls.Add(this.advancedLabel4, Lookups.ResourceBlob.ReadInt32(9240), Lookups.ResourceBlob.ReadInt32(9244));
            mainLayoutPanel.Controls.Add(this.infoButton4, Lookups.ResourceBlob.ReadInt32(9248), Lookups.ResourceBlob.ReadInt32(9252));
            mainLayoutPanel.Controls.Add(resourceLabel3, Lookups.ResourceBlob.ReadInt32(9256), Lookups.ResourceBlob.ReadInt32(9260));
            mainLayoutPanel.Controls.Add(boundLabel1, Lookups.ResourceBlob.ReadInt32(9264), Lookups.ResourceBlob.ReadInt32(9268));
            mainLayoutPanel.Controls.Add(this.infoButton5, Lookups.ResourceBlob.ReadInt32(9272), Lookups.ResourceBlob.ReadInt32(9276));
            mainLayoutPanel.Controls.Add(resourceLabel4, Lookups.ResourceBlob.ReadInt32(9280), Lookups.ResourceBlob.ReadInt32(9284));
            mainLayoutPanel.Controls.Add(boundLabel2, Lookups.ResourceBlob.ReadInt32(9288), Lookups.ResourceBlob.ReadInt32(9292));
            mainLayoutPanel.Controls.Add(this.infoButton6, Lookups.ResourceBlob.ReadInt32(9296), Lookups.ResourceBlob.ReadInt32(9300));
            mainLayoutPanel.Controls.Add(this.advancedLabel10, Lookups.ResourceBlob.ReadInt32(9304), Lookups.ResourceBlob.ReadInt32(9308));
            mainLayoutPanel.Controls.Add(this.checkBox3, Lookups.ResourceBlob.ReadInt32(9312), Lookups.ResourceBlob.ReadInt32(9316));
            mainLayoutPanel.Controls.Add(this.infoButton11, Lookups.ResourceBlob.ReadInt32(9320), Lookups.ResourceBlob.ReadInt32(9324));
            mainLayoutPanel.Controls.Add(this.advancedLabel11, Lookups.ResourceBlob.ReadInt32(9328), Lookups.ResourceBlob.ReadInt32(9332));
            mainLayoutPanel.Controls.Add(this.checkBox4, Lookups.ResourceBlob.ReadInt32(9336), Lookups.ResourceBlob.ReadInt32(9340));
            mainLayoutPanel.Controls.Add(this.infoButton12, Lookups.ResourceBlob.ReadInt32(9344), Lookups.ResourceBlob.ReadInt32(9348));
            mainLayoutPanel.Controls.Add(this.advancedLabel12, Lookups.ResourceBlob.ReadInt32(9352), Lookups.ResourceBlob.ReadInt32(9356));
            mainLayoutPanel.Controls.Add(this.textBox4, Lookups.ResourceBlob.ReadInt32(9360), Lookups.ResourceBlob.ReadInt32(9364));
            mainLayoutPanel.Controls.Add(this.infoButton13, Lookups.ResourceBlob.ReadInt32(9368), Lookups.ResourceBlob.ReadInt32(9372));
            mainLayoutPanel.Controls.Add(this.advancedLabel13, Lookups.ResourceBlob.ReadInt32(9376), Lookups.ResourceBlob.ReadInt32(9380));
            mainLayoutPanel.Controls.Add(this.advancedLabel14, Lookups.ResourceBlob.ReadInt32(9384), Lookups.ResourceBlob.ReadInt32(9388));
            mainLayoutPanel.Controls.Add(this.infoButton14, Lookups.ResourceBlob.ReadInt32(9392), Lookups.ResourceBlob.ReadInt32(9396));
            mainLayoutPanel.Controls.Add(this.advancedLabel15, Lookups.ResourceBlob.ReadInt32(9400), Lookups.ResourceBlob.ReadInt32(9404));
            mainLayoutPanel.Controls.Add(this.textBox5, Lookups.ResourceBlob.ReadInt32(9408), Lookups.ResourceBlob.ReadInt32(9412));
            mainLayoutPanel.Controls.Add(this.infoButton15, Lookups.ResourceBlob.ReadInt32(9416), Lookups.ResourceBlob.ReadInt32(9420));
            mainLayoutPanel.Controls.Add(this.advancedLabel16, Lookups.ResourceBlob.ReadInt32(9424), Lookups.ResourceBlob.ReadInt32(9428));
            mainLayoutPanel.Controls.Add(this.textBox6, Lookups.ResourceBlob.ReadInt32(9432), Lookups.ResourceBlob.ReadInt32(9436));
            mainLayoutPanel.Controls.Add(this.infoButton16, Lookups.ResourceBlob.ReadInt32(9440), Lookups.ResourceBlob.ReadInt32(9444));
            mainLayoutPanel.Controls.Add(this.advancedLabel17, Lookups.ResourceBlob.ReadInt32(9448), Lookups.ResourceBlob.ReadInt32(9452));
            mainLayoutPanel.Controls.Add(this.textBox7, Lookups.ResourceBlob.ReadInt32(9456), Lookups.ResourceBlob.ReadInt32(9460));
            mainLayoutPanel.Controls.Add(this.infoButton17, Lookups.ResourceBlob.ReadInt32(9464), Lookups.ResourceBlob.ReadInt32(9468));
            mainLayoutPanel.Controls.Add(this.advancedLabel18, Lookups.ResourceBlob.ReadInt32(9472), Lookups.ResourceBlob.ReadInt32(9476));
            mainLayoutPanel.Controls.Add(this.comboBox1, Lookups.ResourceBlob.ReadInt32(9480), Lookups.ResourceBlob.ReadInt32(9484));
            mainLayoutPanel.Controls.Add(this.infoButton18, Lookups.ResourceBlob.ReadInt32(9488), Lookups.ResourceBlob.ReadInt32(9492));
            mainLayoutPanel.Controls.Add(this.advancedLabel19, Lookups.ResourceBlob.ReadInt32(9496), Lookups.ResourceBlob.ReadInt32(9500));
            mainLayoutPanel.Controls.Add(this.comboBox2, Lookups.ResourceBlob.ReadInt32(9504), Lookups.ResourceBlob.ReadInt32(9508));
            mainLayoutPanel.Controls.Add(this.infoButton19, Lookups.ResourceBlob.ReadInt32(9512), Lookups.ResourceBlob.ReadInt32(9516));
            mainLayoutPanel.Controls.Add(this.advancedLabel20, Lookups.ResourceBlob.ReadInt32(9520), Lookups.ResourceBlob.ReadInt32(9524));
            mainLayoutPanel.Controls.Add(this.textBox8, Lookups.ResourceBlob.ReadInt32(9528), Lookups.ResourceBlob.ReadInt32(9532));
            mainLayoutPanel.Controls.Add(this.infoButton20, Lookups.ResourceBlob.ReadInt32(9536), Lookups.ResourceBlob.ReadInt32(9540));
            mainLayoutPanel.Controls.Add(this.advancedLabel21, Lookups.ResourceBlob.ReadInt32(9544), Lookups.ResourceBlob.ReadInt32(9548));
            mainLayoutPanel.Controls.Add(this.textBox9, Lookups.ResourceBlob.ReadInt32(9552), Lookups.ResourceBlob.ReadInt32(9556));
            mainLayoutPanel.Controls.Add(this.infoButton21, Lookups.ResourceBlob.ReadInt32(9560), Lookups.ResourceBlob.ReadInt32(9564));
            mainLayoutPanel.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(9568)));
            mainLayoutPanel.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(9572), Lookups.ResourceBlob.ReadInt32(9576));
            mainLayoutPanel.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9580));
            mainLayoutPanel.Name = Lookups.ResourceStrings.ReadInternedString(14942);
            mainLayoutPanel.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9584), Lookups.ResourceBlob.ReadInt32(9588), Lookups.ResourceBlob.ReadInt32(9592), Lookups.ResourceBlob.ReadInt32(9596));
            mainLayoutPanel.RowCount = Lookups.ResourceBlob.ReadInt32(9600);
            for (int i = 0; i < 20; ++i)
            {
                mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            }
            mainLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(((System.Windows.Forms.SizeType)(Lookups.ResourceBlob.ReadInt32(9604))), ((float)(Lookups.ResourceBlob.ReadSingle(9608)))));
            mainLayoutPanel.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(9612), Lookups.ResourceBlob.ReadInt32(9616));
            mainLayoutPanel.TabIndex = Lookups.ResourceBlob.ReadInt32(9620);
            // 
            // advancedLabel5
            // 
            advancedLabel5.AutoSize = Lookups.ResourceBlob.ReadInt32(9624) != 0;
            advancedLabel5.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(14987), Lookups.ResourceBlob.ReadInt32(9628) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(9632)))));
            advancedLabel5.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(9636), Lookups.ResourceBlob.ReadInt32(9640));
            advancedLabel5.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9644), Lookups.ResourceBlob.ReadInt32(9648), Lookups.ResourceBlob.ReadInt32(9652), Lookups.ResourceBlob.ReadInt32(9656));
            advancedLabel5.Name = Lookups.ResourceStrings.ReadInternedString(15004);
            advancedLabel5.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9660), Lookups.ResourceBlob.ReadInt32(9664), Lookups.ResourceBlob.ReadInt32(9668), Lookups.ResourceBlob.ReadInt32(9672));
            advancedLabel5.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(9676), Lookups.ResourceBlob.ReadInt32(9680));
            advancedLabel5.TabIndex = Lookups.ResourceBlob.ReadInt32(9684);
            // 
            // detailsLayoutPanel
            // 
            detailsLayoutPanel.ColumnCount = Lookups.ResourceBlob.ReadInt32(9688);
            detailsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(((System.Windows.Forms.SizeType)(Lookups.ResourceBlob.ReadInt32(9692))), ((float)(Lookups.ResourceBlob.ReadSingle(9696)))));
            detailsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(((System.Windows.Forms.SizeType)(Lookups.ResourceBlob.ReadInt32(9700))), ((float)(Lookups.ResourceBlob.ReadSingle(9704)))));
            detailsLayoutPanel.Controls.Add(this.textBox1, Lookups.ResourceBlob.ReadInt32(9708), Lookups.ResourceBlob.ReadInt32(9712));
            detailsLayoutPanel.Controls.Add(this.label1, Lookups.ResourceBlob.ReadInt32(9716), Lookups.ResourceBlob.ReadInt32(9720));
            detailsLayoutPanel.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(9724)));
            detailsLayoutPanel.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(9728), Lookups.ResourceBlob.ReadInt32(9732));
            detailsLayoutPanel.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9736));
            detailsLayoutPanel.Name = Lookups.ResourceStrings.ReadInternedString(15031);
            detailsLayoutPanel.RowCount = Lookups.ResourceBlob.ReadInt32(9740);
            detailsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(((System.Windows.Forms.SizeType)(Lookups.ResourceBlob.ReadInt32(9744))), ((float)(Lookups.ResourceBlob.ReadSingle(9748)))));
            detailsLayoutPanel.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(9752), Lookups.ResourceBlob.ReadInt32(9756));
            detailsLayoutPanel.TabIndex = Lookups.ResourceBlob.ReadInt32(9760);
            // 
            // textBox1
            // 
            textBox1.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(15100), Lookups.ResourceBlob.ReadInt32(9764) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(9768)))));
            textBox1.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(9772)));
            textBox1.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(9776), Lookups.ResourceBlob.ReadInt32(9780));
            textBox1.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9784));
            textBox1.Name = Lookups.ResourceStrings.ReadInternedString(15137);
            textBox1.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(9788), Lookups.ResourceBlob.ReadInt32(9792));
            textBox1.TabIndex = Lookups.ResourceBlob.ReadInt32(9796);
            textBox1.TextChanged += new System.EventHandler(HandleRunClick);
            // 
            // label1
            // 
            label1.AutoSize = Lookups.ResourceBlob.ReadInt32(9800) != 0;
            label1.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(9804), Lookups.ResourceBlob.ReadInt32(9808));
            label1.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9812), Lookups.ResourceBlob.ReadInt32(9816), Lookups.ResourceBlob.ReadInt32(9820), Lookups.ResourceBlob.ReadInt32(9824));
            label1.Name = Lookups.ResourceStrings.ReadInternedString(15188);
            label1.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9828), Lookups.ResourceBlob.ReadInt32(9832), Lookups.ResourceBlob.ReadInt32(9836), Lookups.ResourceBlob.ReadInt32(9840));
            label1.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(9844), Lookups.ResourceBlob.ReadInt32(9848));
            label1.TabIndex = Lookups.ResourceBlob.ReadInt32(9852);
            // 
            // advancedLabel3
            // 
            advancedLabel3.AutoSize = Lookups.ResourceBlob.ReadInt32(9856) != 0;
            advancedLabel3.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(15245), Lookups.ResourceBlob.ReadInt32(9860) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(9864)))));
            advancedLabel3.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(9868), Lookups.ResourceBlob.ReadInt32(9872));
            advancedLabel3.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9876), Lookups.ResourceBlob.ReadInt32(9880), Lookups.ResourceBlob.ReadInt32(9884), Lookups.ResourceBlob.ReadInt32(9888));
            advancedLabel3.Name = Lookups.ResourceStrings.ReadInternedString(15288);
            advancedLabel3.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9892), Lookups.ResourceBlob.ReadInt32(9896), Lookups.ResourceBlob.ReadInt32(9900), Lookups.ResourceBlob.ReadInt32(9904));
            advancedLabel3.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(9908), Lookups.ResourceBlob.ReadInt32(9912));
            advancedLabel3.TabIndex = Lookups.ResourceBlob.ReadInt32(9916);
            // 
            // advancedLabel4
            // 
            advancedLabel4.AutoSize = Lookups.ResourceBlob.ReadInt32(9920) != 0;
            advancedLabel4.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(15341), Lookups.ResourceBlob.ReadInt32(9924) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(9928)))));
            advancedLabel4.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(9932), Lookups.ResourceBlob.ReadInt32(9936));
            advancedLabel4.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9940), Lookups.ResourceBlob.ReadInt32(9944), Lookups.ResourceBlob.ReadInt32(9948), Lookups.ResourceBlob.ReadInt32(9952));
            advancedLabel4.Name = Lookups.ResourceStrings.ReadInternedString(15368);
            advancedLabel4.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9956), Lookups.ResourceBlob.ReadInt32(9960), Lookups.ResourceBlob.ReadInt32(9964), Lookups.ResourceBlob.ReadInt32(9968));
            advancedLabel4.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(9972), Lookups.ResourceBlob.ReadInt32(9976));
            advancedLabel4.TabIndex = Lookups.ResourceBlob.ReadInt32(9980);
            // 
            // advancedLabel6
            // 
            advancedLabel6.AutoSize = Lookups.ResourceBlob.ReadInt32(9984) != 0;
            advancedLabel6.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(9988), Lookups.ResourceBlob.ReadInt32(9992));
            advancedLabel6.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(9996), Lookups.ResourceBlob.ReadInt32(10000), Lookups.ResourceBlob.ReadInt32(10004), Lookups.ResourceBlob.ReadInt32(10008));
            advancedLabel6.Name = Lookups.ResourceStrings.ReadInternedString(15405);
            advancedLabel6.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10012), Lookups.ResourceBlob.ReadInt32(10016), Lookups.ResourceBlob.ReadInt32(10020), Lookups.ResourceBlob.ReadInt32(10024));
            advancedLabel6.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10028), Lookups.ResourceBlob.ReadInt32(10032));
            advancedLabel6.TabIndex = Lookups.ResourceBlob.ReadInt32(10036);
            advancedLabel6.Text = Lookups.ResourceStrings.ReadInternedString(15454);
            // 
            // checkBox1
            // 
            checkBox1.AutoSize = Lookups.ResourceBlob.ReadInt32(10040) != 0;
            checkBox1.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(12041), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(15497), Lookups.ResourceBlob.ReadInt32(10044) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(10048)))));
            checkBox1.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10052), Lookups.ResourceBlob.ReadInt32(10056));
            checkBox1.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10060));
            checkBox1.Name = Lookups.ResourceStrings.ReadInternedString(15534);
            checkBox1.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10064), Lookups.ResourceBlob.ReadInt32(10068));
            checkBox1.TabIndex = Lookups.ResourceBlob.ReadInt32(10072);
            checkBox1.UseVisualStyleBackColor = Lookups.ResourceBlob.ReadInt32(10076) != 0;
            // 
            // infoButton7
            // 
            infoButton7.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(10080)));
            infoButton7.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton7.InfoText = Lookups.ResourceStrings.ReadInternedString(15587);
            infoButton7.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10084), Lookups.ResourceBlob.ReadInt32(10088));
            infoButton7.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10092));
            infoButton7.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10096), Lookups.ResourceBlob.ReadInt32(10100));
            infoButton7.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10104), Lookups.ResourceBlob.ReadInt32(10108));
            infoButton7.Name = Lookups.ResourceStrings.ReadInternedString(15656);
            infoButton7.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10112), Lookups.ResourceBlob.ReadInt32(10116));
            infoButton7.TabIndex = Lookups.ResourceBlob.ReadInt32(10120);
            infoButton7.TabStop = Lookups.ResourceBlob.ReadInt32(10124) != 0;
            // 
            // advancedLabel7
            // 
            advancedLabel7.AutoSize = Lookups.ResourceBlob.ReadInt32(10128) != 0;
            advancedLabel7.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10132), Lookups.ResourceBlob.ReadInt32(10136));
            advancedLabel7.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10140), Lookups.ResourceBlob.ReadInt32(10144), Lookups.ResourceBlob.ReadInt32(10148), Lookups.ResourceBlob.ReadInt32(10152));
            advancedLabel7.Name = Lookups.ResourceStrings.ReadInternedString(15727);
            advancedLabel7.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10156), Lookups.ResourceBlob.ReadInt32(10160), Lookups.ResourceBlob.ReadInt32(10164), Lookups.ResourceBlob.ReadInt32(10168));
            advancedLabel7.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10172), Lookups.ResourceBlob.ReadInt32(10176));
            advancedLabel7.TabIndex = Lookups.ResourceBlob.ReadInt32(10180);
            advancedLabel7.Text = Lookups.ResourceStrings.ReadInternedString(15768);
            // 
            // textBox2
            // 
            textBox2.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(15813), Lookups.ResourceBlob.ReadInt32(10184) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(10188)))));
            textBox2.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(10192)));
            textBox2.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10196), Lookups.ResourceBlob.ReadInt32(10200));
            textBox2.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10204));
            textBox2.Name = Lookups.ResourceStrings.ReadInternedString(15842);
            textBox2.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10208), Lookups.ResourceBlob.ReadInt32(10212));
            textBox2.TabIndex = Lookups.ResourceBlob.ReadInt32(10216);
            // 
            // infoButton8
            // 
            infoButton8.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(10220)));
            infoButton8.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton8.InfoText = Lookups.ResourceStrings.ReadInternedString(15885);
            infoButton8.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10224), Lookups.ResourceBlob.ReadInt32(10228));
            infoButton8.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10232));
            infoButton8.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10236), Lookups.ResourceBlob.ReadInt32(10240));
            infoButton8.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10244), Lookups.ResourceBlob.ReadInt32(10248));
            infoButton8.Name = Lookups.ResourceStrings.ReadInternedString(15946);
            infoButton8.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10252), Lookups.ResourceBlob.ReadInt32(10256));
            infoButton8.TabIndex = Lookups.ResourceBlob.ReadInt32(10260);
            infoButton8.TabStop = Lookups.ResourceBlob.ReadInt32(10264) != 0;
            // 
            // advancedLabel8
            // 
            advancedLabel8.AutoSize = Lookups.ResourceBlob.ReadInt32(10268) != 0;
            advancedLabel8.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10272), Lookups.ResourceBlob.ReadInt32(10276));
            advancedLabel8.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10280), Lookups.ResourceBlob.ReadInt32(10284), Lookups.ResourceBlob.ReadInt32(10288), Lookups.ResourceBlob.ReadInt32(10292));
            advancedLabel8.Name = Lookups.ResourceStrings.ReadInternedString(16009);
            advancedLabel8.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10296), Lookups.ResourceBlob.ReadInt32(10300), Lookups.ResourceBlob.ReadInt32(10304), Lookups.ResourceBlob.ReadInt32(10308));
            advancedLabel8.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10312), Lookups.ResourceBlob.ReadInt32(10316));
            advancedLabel8.TabIndex = Lookups.ResourceBlob.ReadInt32(10320);
            advancedLabel8.Text = Lookups.ResourceStrings.ReadInternedString(16060);
            // 
            // checkBox2
            // 
            checkBox2.AutoSize = Lookups.ResourceBlob.ReadInt32(10324) != 0;
            checkBox2.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(16099), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(16114), Lookups.ResourceBlob.ReadInt32(10328) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(10332)))));
            checkBox2.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10336), Lookups.ResourceBlob.ReadInt32(10340));
            checkBox2.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10344));
            checkBox2.Name = Lookups.ResourceStrings.ReadInternedString(16153);
            checkBox2.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10348), Lookups.ResourceBlob.ReadInt32(10352));
            checkBox2.TabIndex = Lookups.ResourceBlob.ReadInt32(10356);
            checkBox2.UseVisualStyleBackColor = Lookups.ResourceBlob.ReadInt32(10360) != 0;
            // 
            // infoButton9
            // 
            infoButton9.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(10364)));
            infoButton9.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton9.InfoText = Lookups.ResourceStrings.ReadInternedString(16208);
            infoButton9.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10368), Lookups.ResourceBlob.ReadInt32(10372));
            infoButton9.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10376));
            infoButton9.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10380), Lookups.ResourceBlob.ReadInt32(10384));
            infoButton9.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10388), Lookups.ResourceBlob.ReadInt32(10392));
            infoButton9.Name = Lookups.ResourceStrings.ReadInternedString(16279);
            infoButton9.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10396), Lookups.ResourceBlob.ReadInt32(10400));
            infoButton9.TabIndex = Lookups.ResourceBlob.ReadInt32(10404);
            infoButton9.TabStop = Lookups.ResourceBlob.ReadInt32(10408) != 0;
            // 
            // infoButton5
            // 
            infoButton5.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(10412)));
            infoButton5.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton5.InfoText = Lookups.ResourceStrings.ReadInternedString(16352);
            infoButton5.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10416), Lookups.ResourceBlob.ReadInt32(10420));
            infoButton5.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10424));
            infoButton5.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10428), Lookups.ResourceBlob.ReadInt32(10432));
            infoButton5.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10436), Lookups.ResourceBlob.ReadInt32(10440));
            infoButton5.Name = Lookups.ResourceStrings.ReadInternedString(16427);
            infoButton5.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10444), Lookups.ResourceBlob.ReadInt32(10448));
            infoButton5.TabIndex = Lookups.ResourceBlob.ReadInt32(10452);
            infoButton5.TabStop = Lookups.ResourceBlob.ReadInt32(10456) != 0;
            // 
            // infoButton6
            // 
            infoButton6.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(10460)));
            infoButton6.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton6.InfoText = Lookups.ResourceStrings.ReadInternedString(16480);
            infoButton6.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10464), Lookups.ResourceBlob.ReadInt32(10468));
            infoButton6.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10472));
            infoButton6.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10476), Lookups.ResourceBlob.ReadInt32(10480));
            infoButton6.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10484), Lookups.ResourceBlob.ReadInt32(10488));
            infoButton6.Name = Lookups.ResourceStrings.ReadInternedString(16565);
            infoButton6.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10492), Lookups.ResourceBlob.ReadInt32(10496));
            infoButton6.TabIndex = Lookups.ResourceBlob.ReadInt32(10500);
            infoButton6.TabStop = Lookups.ResourceBlob.ReadInt32(10504) != 0;
            // 
            // advancedLabel9
            // 
            advancedLabel9.AutoSize = Lookups.ResourceBlob.ReadInt32(10508) != 0;
            advancedLabel9.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10512), Lookups.ResourceBlob.ReadInt32(10516));
            advancedLabel9.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10520), Lookups.ResourceBlob.ReadInt32(10524), Lookups.ResourceBlob.ReadInt32(10528), Lookups.ResourceBlob.ReadInt32(10532));
            advancedLabel9.Name = Lookups.ResourceStrings.ReadInternedString(16628);
            advancedLabel9.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10536), Lookups.ResourceBlob.ReadInt32(10540), Lookups.ResourceBlob.ReadInt32(10544), Lookups.ResourceBlob.ReadInt32(10548));
            advancedLabel9.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10552), Lookups.ResourceBlob.ReadInt32(10556));
            advancedLabel9.TabIndex = Lookups.ResourceBlob.ReadInt32(10560);
            advancedLabel9.Text = Lookups.ResourceStrings.ReadInternedString(16701);
            // 
            // textBox3
            // 
            textBox3.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(16778), Lookups.ResourceBlob.ReadInt32(10564) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(10568)))));
            textBox3.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(10572)));
            textBox3.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10576), Lookups.ResourceBlob.ReadInt32(10580));
            textBox3.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10584));
            textBox3.Name = Lookups.ResourceStrings.ReadInternedString(16839);
            textBox3.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10588), Lookups.ResourceBlob.ReadInt32(10592));
            textBox3.TabIndex = Lookups.ResourceBlob.ReadInt32(10596);
            // 
            // infoButton10
            // 
            infoButton10.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(10600)));
            infoButton10.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton10.InfoText = Lookups.ResourceStrings.ReadInternedString(16914);
            infoButton10.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10604), Lookups.ResourceBlob.ReadInt32(10608));
            infoButton10.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10612));
            infoButton10.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10616), Lookups.ResourceBlob.ReadInt32(10620));
            infoButton10.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10624), Lookups.ResourceBlob.ReadInt32(10628));
            infoButton10.Name = Lookups.ResourceStrings.ReadInternedString(17007);
            infoButton10.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10632), Lookups.ResourceBlob.ReadInt32(10636));
            infoButton10.TabIndex = Lookups.ResourceBlob.ReadInt32(10640);
            infoButton10.TabStop = Lookups.ResourceBlob.ReadInt32(10644) != 0;
            // 
            // advancedLabel10
            // 
            advancedLabel10.AutoSize = Lookups.ResourceBlob.ReadInt32(10648) != 0;
            advancedLabel10.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10652), Lookups.ResourceBlob.ReadInt32(10656));
            advancedLabel10.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10660), Lookups.ResourceBlob.ReadInt32(10664), Lookups.ResourceBlob.ReadInt32(10668), Lookups.ResourceBlob.ReadInt32(10672));
            advancedLabel10.Name = Lookups.ResourceStrings.ReadInternedString(17102);
            advancedLabel10.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10676), Lookups.ResourceBlob.ReadInt32(10680), Lookups.ResourceBlob.ReadInt32(10684), Lookups.ResourceBlob.ReadInt32(10688));
            advancedLabel10.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10692), Lookups.ResourceBlob.ReadInt32(10696));
            advancedLabel10.TabIndex = Lookups.ResourceBlob.ReadInt32(10700);
            advancedLabel10.Text = Lookups.ResourceStrings.ReadInternedString(17185);
            // 
            // checkBox3
            // 
            checkBox3.AutoSize = Lookups.ResourceBlob.ReadInt32(10704) != 0;
            checkBox3.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(12041), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(17262), Lookups.ResourceBlob.ReadInt32(10708) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(10712)))));
            checkBox3.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10716), Lookups.ResourceBlob.ReadInt32(10720));
            checkBox3.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10724));
            checkBox3.Name = Lookups.ResourceStrings.ReadInternedString(17333);
            checkBox3.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10728), Lookups.ResourceBlob.ReadInt32(10732));
            checkBox3.TabIndex = Lookups.ResourceBlob.ReadInt32(10736);
            checkBox3.UseVisualStyleBackColor = Lookups.ResourceBlob.ReadInt32(10740) != 0;
            // 
            // infoButton11
            // 
            infoButton11.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(10744)));
            infoButton11.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton11.InfoText = Lookups.ResourceStrings.ReadInternedString(17420);
            infoButton11.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10748), Lookups.ResourceBlob.ReadInt32(10752));
            infoButton11.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10756));
            infoButton11.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10760), Lookups.ResourceBlob.ReadInt32(10764));
            infoButton11.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10768), Lookups.ResourceBlob.ReadInt32(10772));
            infoButton11.Name = Lookups.ResourceStrings.ReadInternedString(17523);
            infoButton11.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10776), Lookups.ResourceBlob.ReadInt32(10780));
            infoButton11.TabIndex = Lookups.ResourceBlob.ReadInt32(10784);
            infoButton11.TabStop = Lookups.ResourceBlob.ReadInt32(10788) != 0;
            // 
            // advancedLabel11
            // 
            advancedLabel11.AutoSize = Lookups.ResourceBlob.ReadInt32(10792) != 0;
            advancedLabel11.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10796), Lookups.ResourceBlob.ReadInt32(10800));
            advancedLabel11.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10804), Lookups.ResourceBlob.ReadInt32(10808), Lookups.ResourceBlob.ReadInt32(10812), Lookups.ResourceBlob.ReadInt32(10816));
            advancedLabel11.Name = Lookups.ResourceStrings.ReadInternedString(17628);
            advancedLabel11.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10820), Lookups.ResourceBlob.ReadInt32(10824), Lookups.ResourceBlob.ReadInt32(10828), Lookups.ResourceBlob.ReadInt32(10832));
            advancedLabel11.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10836), Lookups.ResourceBlob.ReadInt32(10840));
            advancedLabel11.TabIndex = Lookups.ResourceBlob.ReadInt32(10844);
            advancedLabel11.Text = Lookups.ResourceStrings.ReadInternedString(17677);
            // 
            // checkBox4
            // 
            checkBox4.AutoSize = Lookups.ResourceBlob.ReadInt32(10848) != 0;
            checkBox4.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(12041), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(17720), Lookups.ResourceBlob.ReadInt32(10852) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(10856)))));
            checkBox4.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10860), Lookups.ResourceBlob.ReadInt32(10864));
            checkBox4.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10868));
            checkBox4.Name = Lookups.ResourceStrings.ReadInternedString(17757);
            checkBox4.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10872), Lookups.ResourceBlob.ReadInt32(10876));
            checkBox4.TabIndex = Lookups.ResourceBlob.ReadInt32(10880);
            checkBox4.UseVisualStyleBackColor = Lookups.ResourceBlob.ReadInt32(10884) != 0;
            // 
            // infoButton12
            // 
            infoButton12.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(10888)));
            infoButton12.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton12.InfoText = Lookups.ResourceStrings.ReadInternedString(17810);
            infoButton12.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10892), Lookups.ResourceBlob.ReadInt32(10896));
            infoButton12.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10900));
            infoButton12.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10904), Lookups.ResourceBlob.ReadInt32(10908));
            infoButton12.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10912), Lookups.ResourceBlob.ReadInt32(10916));
            infoButton12.Name = Lookups.ResourceStrings.ReadInternedString(17879);
            infoButton12.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10920), Lookups.ResourceBlob.ReadInt32(10924));
            infoButton12.TabIndex = Lookups.ResourceBlob.ReadInt32(10928);
            infoButton12.TabStop = Lookups.ResourceBlob.ReadInt32(10932) != 0;
            // 
            // advancedLabel12
            // 
            advancedLabel12.AutoSize = Lookups.ResourceBlob.ReadInt32(10936) != 0;
            advancedLabel12.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(10940), Lookups.ResourceBlob.ReadInt32(10944));
            advancedLabel12.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10948), Lookups.ResourceBlob.ReadInt32(10952), Lookups.ResourceBlob.ReadInt32(10956), Lookups.ResourceBlob.ReadInt32(10960));
            advancedLabel12.Name = Lookups.ResourceStrings.ReadInternedString(17950);
            advancedLabel12.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(10964), Lookups.ResourceBlob.ReadInt32(10968), Lookups.ResourceBlob.ReadInt32(10972), Lookups.ResourceBlob.ReadInt32(10976));
            advancedLabel12.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(10980), Lookups.ResourceBlob.ReadInt32(10984));
            advancedLabel12.TabIndex = Lookups.ResourceBlob.ReadInt32(10988);
            advancedLabel12.Text = Lookups.ResourceStrings.ReadInternedString(17997);
            // 
            // textBox4
            // 
            textBox4.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(18048), Lookups.ResourceBlob.ReadInt32(10992) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(10996)))));
            textBox4.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(11000)));
            textBox4.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11004), Lookups.ResourceBlob.ReadInt32(11008));
            textBox4.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11012));
            textBox4.Name = Lookups.ResourceStrings.ReadInternedString(18083);
            textBox4.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11016), Lookups.ResourceBlob.ReadInt32(11020));
            textBox4.TabIndex = Lookups.ResourceBlob.ReadInt32(11024);
            // 
            // infoButton13
            // 
            infoButton13.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(11028)));
            infoButton13.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton13.InfoText = Lookups.ResourceStrings.ReadInternedString(18132);
            infoButton13.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11032), Lookups.ResourceBlob.ReadInt32(11036));
            infoButton13.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11040));
            infoButton13.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11044), Lookups.ResourceBlob.ReadInt32(11048));
            infoButton13.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11052), Lookups.ResourceBlob.ReadInt32(11056));
            infoButton13.Name = Lookups.ResourceStrings.ReadInternedString(18199);
            infoButton13.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11060), Lookups.ResourceBlob.ReadInt32(11064));
            infoButton13.TabIndex = Lookups.ResourceBlob.ReadInt32(11068);
            infoButton13.TabStop = Lookups.ResourceBlob.ReadInt32(11072) != 0;
            // 
            // advancedLabel13
            // 
            advancedLabel13.AutoSize = Lookups.ResourceBlob.ReadInt32(11076) != 0;
            advancedLabel13.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11080), Lookups.ResourceBlob.ReadInt32(11084));
            advancedLabel13.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11088), Lookups.ResourceBlob.ReadInt32(11092), Lookups.ResourceBlob.ReadInt32(11096), Lookups.ResourceBlob.ReadInt32(11100));
            advancedLabel13.Name = Lookups.ResourceStrings.ReadInternedString(18268);
            advancedLabel13.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11104), Lookups.ResourceBlob.ReadInt32(11108), Lookups.ResourceBlob.ReadInt32(11112), Lookups.ResourceBlob.ReadInt32(11116));
            advancedLabel13.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11120), Lookups.ResourceBlob.ReadInt32(11124));
            advancedLabel13.TabIndex = Lookups.ResourceBlob.ReadInt32(11128);
            advancedLabel13.Text = Lookups.ResourceStrings.ReadInternedString(18315);
            // 
            // advancedLabel14
            // 
            advancedLabel14.AutoSize = Lookups.ResourceBlob.ReadInt32(11132) != 0;
            advancedLabel14.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(18356), Lookups.ResourceBlob.ReadInt32(11136) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(11140)))));
            advancedLabel14.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11144), Lookups.ResourceBlob.ReadInt32(11148));
            advancedLabel14.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11152), Lookups.ResourceBlob.ReadInt32(11156), Lookups.ResourceBlob.ReadInt32(11160), Lookups.ResourceBlob.ReadInt32(11164));
            advancedLabel14.Name = Lookups.ResourceStrings.ReadInternedString(18391);
            advancedLabel14.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11168), Lookups.ResourceBlob.ReadInt32(11172), Lookups.ResourceBlob.ReadInt32(11176), Lookups.ResourceBlob.ReadInt32(11180));
            advancedLabel14.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11184), Lookups.ResourceBlob.ReadInt32(11188));
            advancedLabel14.TabIndex = Lookups.ResourceBlob.ReadInt32(11192);
            // 
            // infoButton14
            // 
            infoButton14.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(11196)));
            infoButton14.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton14.InfoText = Lookups.ResourceStrings.ReadInternedString(18436);
            infoButton14.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11200), Lookups.ResourceBlob.ReadInt32(11204));
            infoButton14.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11208));
            infoButton14.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11212), Lookups.ResourceBlob.ReadInt32(11216));
            infoButton14.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11220), Lookups.ResourceBlob.ReadInt32(11224));
            infoButton14.Name = Lookups.ResourceStrings.ReadInternedString(18503);
            infoButton14.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11228), Lookups.ResourceBlob.ReadInt32(11232));
            infoButton14.TabIndex = Lookups.ResourceBlob.ReadInt32(11236);
            infoButton14.TabStop = Lookups.ResourceBlob.ReadInt32(11240) != 0;
            // 
            // advancedLabel15
            // 
            advancedLabel15.AutoSize = Lookups.ResourceBlob.ReadInt32(11244) != 0;
            advancedLabel15.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11248), Lookups.ResourceBlob.ReadInt32(11252));
            advancedLabel15.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11256), Lookups.ResourceBlob.ReadInt32(11260), Lookups.ResourceBlob.ReadInt32(11264), Lookups.ResourceBlob.ReadInt32(11268));
            advancedLabel15.Name = Lookups.ResourceStrings.ReadInternedString(18572);
            advancedLabel15.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11272), Lookups.ResourceBlob.ReadInt32(11276), Lookups.ResourceBlob.ReadInt32(11280), Lookups.ResourceBlob.ReadInt32(11284));
            advancedLabel15.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11288), Lookups.ResourceBlob.ReadInt32(11292));
            advancedLabel15.TabIndex = Lookups.ResourceBlob.ReadInt32(11296);
            advancedLabel15.Text = Lookups.ResourceStrings.ReadInternedString(18615);
            // 
            // textBox5
            // 
            textBox5.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(18662), Lookups.ResourceBlob.ReadInt32(11300) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(11304)))));
            textBox5.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(11308)));
            textBox5.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11312), Lookups.ResourceBlob.ReadInt32(11316));
            textBox5.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11320));
            textBox5.Name = Lookups.ResourceStrings.ReadInternedString(18693);
            textBox5.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11324), Lookups.ResourceBlob.ReadInt32(11328));
            textBox5.TabIndex = Lookups.ResourceBlob.ReadInt32(11332);
            // 
            // infoButton15
            // 
            infoButton15.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(11336)));
            infoButton15.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton15.InfoText = Lookups.ResourceStrings.ReadInternedString(18738);
            infoButton15.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11340), Lookups.ResourceBlob.ReadInt32(11344));
            infoButton15.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11348));
            infoButton15.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11352), Lookups.ResourceBlob.ReadInt32(11356));
            infoButton15.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11360), Lookups.ResourceBlob.ReadInt32(11364));
            infoButton15.Name = Lookups.ResourceStrings.ReadInternedString(18801);
            infoButton15.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11368), Lookups.ResourceBlob.ReadInt32(11372));
            infoButton15.TabIndex = Lookups.ResourceBlob.ReadInt32(11376);
            infoButton15.TabStop = Lookups.ResourceBlob.ReadInt32(11380) != 0;
            // 
            // advancedLabel16
            // 
            advancedLabel16.AutoSize = Lookups.ResourceBlob.ReadInt32(11384) != 0;
            advancedLabel16.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11388), Lookups.ResourceBlob.ReadInt32(11392));
            advancedLabel16.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11396), Lookups.ResourceBlob.ReadInt32(11400), Lookups.ResourceBlob.ReadInt32(11404), Lookups.ResourceBlob.ReadInt32(11408));
            advancedLabel16.Name = Lookups.ResourceStrings.ReadInternedString(18866);
            advancedLabel16.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11412), Lookups.ResourceBlob.ReadInt32(11416), Lookups.ResourceBlob.ReadInt32(11420), Lookups.ResourceBlob.ReadInt32(11424));
            advancedLabel16.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11428), Lookups.ResourceBlob.ReadInt32(11432));
            advancedLabel16.TabIndex = Lookups.ResourceBlob.ReadInt32(11436);
            advancedLabel16.Text = Lookups.ResourceStrings.ReadInternedString(18917);
            // 
            // textBox6
            // 
            textBox6.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(18972), Lookups.ResourceBlob.ReadInt32(11440) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(11444)))));
            textBox6.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(11448)));
            textBox6.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11452), Lookups.ResourceBlob.ReadInt32(11456));
            textBox6.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11460));
            textBox6.Name = Lookups.ResourceStrings.ReadInternedString(19011);
            textBox6.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11464), Lookups.ResourceBlob.ReadInt32(11468));
            textBox6.TabIndex = Lookups.ResourceBlob.ReadInt32(11472);
            // 
            // infoButton16
            // 
            infoButton16.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(11476)));
            infoButton16.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton16.InfoText = Lookups.ResourceStrings.ReadInternedString(19064);
            infoButton16.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11480), Lookups.ResourceBlob.ReadInt32(11484));
            infoButton16.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11488));
            infoButton16.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11492), Lookups.ResourceBlob.ReadInt32(11496));
            infoButton16.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11500), Lookups.ResourceBlob.ReadInt32(11504));
            infoButton16.Name = Lookups.ResourceStrings.ReadInternedString(19135);
            infoButton16.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11508), Lookups.ResourceBlob.ReadInt32(11512));
            infoButton16.TabIndex = Lookups.ResourceBlob.ReadInt32(11516);
            infoButton16.TabStop = Lookups.ResourceBlob.ReadInt32(11520) != 0;
            // 
            // advancedLabel17
            // 
            advancedLabel17.AutoSize = Lookups.ResourceBlob.ReadInt32(11524) != 0;
            advancedLabel17.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11528), Lookups.ResourceBlob.ReadInt32(11532));
            advancedLabel17.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11536), Lookups.ResourceBlob.ReadInt32(11540), Lookups.ResourceBlob.ReadInt32(11544), Lookups.ResourceBlob.ReadInt32(11548));
            advancedLabel17.Name = Lookups.ResourceStrings.ReadInternedString(19208);
            advancedLabel17.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11552), Lookups.ResourceBlob.ReadInt32(11556), Lookups.ResourceBlob.ReadInt32(11560), Lookups.ResourceBlob.ReadInt32(11564));
            advancedLabel17.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11568), Lookups.ResourceBlob.ReadInt32(11572));
            advancedLabel17.TabIndex = Lookups.ResourceBlob.ReadInt32(11576);
            advancedLabel17.Text = Lookups.ResourceStrings.ReadInternedString(19261);
            // 
            // textBox7
            // 
            textBox7.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(19318), Lookups.ResourceBlob.ReadInt32(11580) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(11584)))));
            textBox7.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(11588)));
            textBox7.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11592), Lookups.ResourceBlob.ReadInt32(11596));
            textBox7.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11600));
            textBox7.Name = Lookups.ResourceStrings.ReadInternedString(19359);
            textBox7.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11604), Lookups.ResourceBlob.ReadInt32(11608));
            textBox7.TabIndex = Lookups.ResourceBlob.ReadInt32(11612);
            // 
            // infoButton17
            // 
            infoButton17.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(11616)));
            infoButton17.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton17.InfoText = Lookups.ResourceStrings.ReadInternedString(19414);
            infoButton17.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11620), Lookups.ResourceBlob.ReadInt32(11624));
            infoButton17.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11628));
            infoButton17.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11632), Lookups.ResourceBlob.ReadInt32(11636));
            infoButton17.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11640), Lookups.ResourceBlob.ReadInt32(11644));
            infoButton17.Name = Lookups.ResourceStrings.ReadInternedString(19487);
            infoButton17.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11648), Lookups.ResourceBlob.ReadInt32(11652));
            infoButton17.TabIndex = Lookups.ResourceBlob.ReadInt32(11656);
            infoButton17.TabStop = Lookups.ResourceBlob.ReadInt32(11660) != 0;
            // 
            // advancedLabel18
            // 
            advancedLabel18.AutoSize = Lookups.ResourceBlob.ReadInt32(11664) != 0;
            advancedLabel18.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11668), Lookups.ResourceBlob.ReadInt32(11672));
            advancedLabel18.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11676), Lookups.ResourceBlob.ReadInt32(11680), Lookups.ResourceBlob.ReadInt32(11684), Lookups.ResourceBlob.ReadInt32(11688));
            advancedLabel18.Name = Lookups.ResourceStrings.ReadInternedString(19562);
            advancedLabel18.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11692), Lookups.ResourceBlob.ReadInt32(11696), Lookups.ResourceBlob.ReadInt32(11700), Lookups.ResourceBlob.ReadInt32(11704));
            advancedLabel18.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11708), Lookups.ResourceBlob.ReadInt32(11712));
            advancedLabel18.TabIndex = Lookups.ResourceBlob.ReadInt32(11716);
            advancedLabel18.Text = Lookups.ResourceStrings.ReadInternedString(19619);
            // 
            // comboBox1
            // 
            comboBox1.AutoCompleteMode = ((System.Windows.Forms.AutoCompleteMode)(Lookups.ResourceBlob.ReadInt32(11720)));
            comboBox1.AutoCompleteSource = ((System.Windows.Forms.AutoCompleteSource)(Lookups.ResourceBlob.ReadInt32(11724)));
            comboBox1.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(19680), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(19707), Lookups.ResourceBlob.ReadInt32(11728) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(11732)))));
            comboBox1.DataSource = new System.Collections.Generic.List<iea_fields_vFid_description_origin>();
            comboBox1.DisplayMember = Lookups.ResourceStrings.ReadInternedString(8751);
            comboBox1.FormattingEnabled = Lookups.ResourceBlob.ReadInt32(11736) != 0;
            comboBox1.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11740), Lookups.ResourceBlob.ReadInt32(11744));
            comboBox1.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11748));
            comboBox1.Name = Lookups.ResourceStrings.ReadInternedString(19752);
            comboBox1.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11752), Lookups.ResourceBlob.ReadInt32(11756));
            comboBox1.TabIndex = Lookups.ResourceBlob.ReadInt32(11760);
            comboBox1.ValueMember = Lookups.ResourceStrings.ReadInternedString(8691);
            // 
            // infoButton18
            // 
            infoButton18.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(11764)));
            infoButton18.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton18.InfoText = Lookups.ResourceStrings.ReadInternedString(19813);
            infoButton18.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11768), Lookups.ResourceBlob.ReadInt32(11772));
            infoButton18.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11776));
            infoButton18.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11780), Lookups.ResourceBlob.ReadInt32(11784));
            infoButton18.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11788), Lookups.ResourceBlob.ReadInt32(11792));
            infoButton18.Name = Lookups.ResourceStrings.ReadInternedString(19890);
            infoButton18.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11796), Lookups.ResourceBlob.ReadInt32(11800));
            infoButton18.TabIndex = Lookups.ResourceBlob.ReadInt32(11804);
            infoButton18.TabStop = Lookups.ResourceBlob.ReadInt32(11808) != 0;
            // 
            // advancedLabel19
            // 
            advancedLabel19.AutoSize = Lookups.ResourceBlob.ReadInt32(11812) != 0;
            advancedLabel19.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11816), Lookups.ResourceBlob.ReadInt32(11820));
            advancedLabel19.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11824), Lookups.ResourceBlob.ReadInt32(11828), Lookups.ResourceBlob.ReadInt32(11832), Lookups.ResourceBlob.ReadInt32(11836));
            advancedLabel19.Name = Lookups.ResourceStrings.ReadInternedString(19969);
            advancedLabel19.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11840), Lookups.ResourceBlob.ReadInt32(11844), Lookups.ResourceBlob.ReadInt32(11848), Lookups.ResourceBlob.ReadInt32(11852));
            advancedLabel19.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11856), Lookups.ResourceBlob.ReadInt32(11860));
            advancedLabel19.TabIndex = Lookups.ResourceBlob.ReadInt32(11864);
            advancedLabel19.Text = Lookups.ResourceStrings.ReadInternedString(20028);
            // 
            // comboBox2
            // 
            comboBox2.AutoCompleteMode = ((System.Windows.Forms.AutoCompleteMode)(Lookups.ResourceBlob.ReadInt32(11868)));
            comboBox2.AutoCompleteSource = ((System.Windows.Forms.AutoCompleteSource)(Lookups.ResourceBlob.ReadInt32(11872)));
            comboBox2.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(19680), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(20091), Lookups.ResourceBlob.ReadInt32(11876) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(11880)))));
            comboBox2.DataSource = new System.Collections.Generic.List<iea_fields_vFid_description_channel>();
            comboBox2.DisplayMember = Lookups.ResourceStrings.ReadInternedString(8751);
            comboBox2.FormattingEnabled = Lookups.ResourceBlob.ReadInt32(11884) != 0;
            comboBox2.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11888), Lookups.ResourceBlob.ReadInt32(11892));
            comboBox2.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11896));
            comboBox2.Name = Lookups.ResourceStrings.ReadInternedString(20138);
            comboBox2.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11900), Lookups.ResourceBlob.ReadInt32(11904));
            comboBox2.TabIndex = Lookups.ResourceBlob.ReadInt32(11908);
            comboBox2.ValueMember = Lookups.ResourceStrings.ReadInternedString(8691);
            // 
            // infoButton19
            // 
            infoButton19.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(11912)));
            infoButton19.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton19.InfoText = Lookups.ResourceStrings.ReadInternedString(20201);
            infoButton19.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11916), Lookups.ResourceBlob.ReadInt32(11920));
            infoButton19.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11924));
            infoButton19.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11928), Lookups.ResourceBlob.ReadInt32(11932));
            infoButton19.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11936), Lookups.ResourceBlob.ReadInt32(11940));
            infoButton19.Name = Lookups.ResourceStrings.ReadInternedString(20280);
            infoButton19.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(11944), Lookups.ResourceBlob.ReadInt32(11948));
            infoButton19.TabIndex = Lookups.ResourceBlob.ReadInt32(11952);
            infoButton19.TabStop = Lookups.ResourceBlob.ReadInt32(11956) != 0;
            // 
            // advancedLabel20
            // 
            advancedLabel20.AutoSize = Lookups.ResourceBlob.ReadInt32(11960) != 0;
            advancedLabel20.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(11964), Lookups.ResourceBlob.ReadInt32(11968));
            advancedLabel20.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11972), Lookups.ResourceBlob.ReadInt32(11976), Lookups.ResourceBlob.ReadInt32(11980), Lookups.ResourceBlob.ReadInt32(11984));
            advancedLabel20.Name = Lookups.ResourceStrings.ReadInternedString(20361);
            advancedLabel20.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(11988), Lookups.ResourceBlob.ReadInt32(11992), Lookups.ResourceBlob.ReadInt32(11996), Lookups.ResourceBlob.ReadInt32(12000));
            advancedLabel20.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12004), Lookups.ResourceBlob.ReadInt32(12008));
            advancedLabel20.TabIndex = Lookups.ResourceBlob.ReadInt32(12012);
            advancedLabel20.Text = Lookups.ResourceStrings.ReadInternedString(20416);
            // 
            // textBox8
            // 
            textBox8.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(20475), Lookups.ResourceBlob.ReadInt32(12016) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(12020)))));
            textBox8.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(12024)));
            textBox8.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(12028), Lookups.ResourceBlob.ReadInt32(12032));
            textBox8.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(12036));
            textBox8.Name = Lookups.ResourceStrings.ReadInternedString(20518);
            textBox8.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12040), Lookups.ResourceBlob.ReadInt32(12044));
            textBox8.TabIndex = Lookups.ResourceBlob.ReadInt32(12048);
            // 
            // infoButton20
            // 
            infoButton20.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(12052)));
            infoButton20.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton20.InfoText = Lookups.ResourceStrings.ReadInternedString(20575);
            infoButton20.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(12056), Lookups.ResourceBlob.ReadInt32(12060));
            infoButton20.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(12064));
            infoButton20.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12068), Lookups.ResourceBlob.ReadInt32(12072));
            infoButton20.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12076), Lookups.ResourceBlob.ReadInt32(12080));
            infoButton20.Name = Lookups.ResourceStrings.ReadInternedString(20650);
            infoButton20.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12084), Lookups.ResourceBlob.ReadInt32(12088));
            infoButton20.TabIndex = Lookups.ResourceBlob.ReadInt32(12092);
            infoButton20.TabStop = Lookups.ResourceBlob.ReadInt32(12096) != 0;
            // 
            // advancedLabel21
            // 
            advancedLabel21.AutoSize = Lookups.ResourceBlob.ReadInt32(12100) != 0;
            advancedLabel21.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(12104), Lookups.ResourceBlob.ReadInt32(12108));
            advancedLabel21.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(12112), Lookups.ResourceBlob.ReadInt32(12116), Lookups.ResourceBlob.ReadInt32(12120), Lookups.ResourceBlob.ReadInt32(12124));
            advancedLabel21.Name = Lookups.ResourceStrings.ReadInternedString(20727);
            advancedLabel21.Padding = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(12128), Lookups.ResourceBlob.ReadInt32(12132), Lookups.ResourceBlob.ReadInt32(12136), Lookups.ResourceBlob.ReadInt32(12140));
            advancedLabel21.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12144), Lookups.ResourceBlob.ReadInt32(12148));
            advancedLabel21.TabIndex = Lookups.ResourceBlob.ReadInt32(12152);
            advancedLabel21.Text = Lookups.ResourceStrings.ReadInternedString(20796);
            // 
            // textBox9
            // 
            textBox9.DataBindings.Add(new System.Windows.Forms.Binding(Lookups.ResourceStrings.ReadInternedString(11594), fieldBindingSource, Lookups.ResourceStrings.ReadInternedString(20869), Lookups.ResourceBlob.ReadInt32(12156) != 0, ((System.Windows.Forms.DataSourceUpdateMode)(Lookups.ResourceBlob.ReadInt32(12160)))));
            textBox9.Dock = ((System.Windows.Forms.DockStyle)(Lookups.ResourceBlob.ReadInt32(12164)));
            textBox9.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(12168), Lookups.ResourceBlob.ReadInt32(12172));
            textBox9.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(12176));
            textBox9.Name = Lookups.ResourceStrings.ReadInternedString(20926);
            textBox9.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12180), Lookups.ResourceBlob.ReadInt32(12184));
            textBox9.TabIndex = Lookups.ResourceBlob.ReadInt32(12188);
            // 
            // infoButton21
            // 
            infoButton21.Anchor = ((System.Windows.Forms.AnchorStyles)(Lookups.ResourceBlob.ReadInt32(12192)));
            infoButton21.DeviatingImage = Lookups.ImageHolder.Image;
            infoButton21.InfoText = Lookups.ResourceStrings.ReadInternedString(20997);
            infoButton21.Location = new System.Drawing.Point(Lookups.ResourceBlob.ReadInt32(12196), Lookups.ResourceBlob.ReadInt32(12200));
            infoButton21.Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(12204));
            infoButton21.MaximumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12208), Lookups.ResourceBlob.ReadInt32(12212));
            infoButton21.MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12216), Lookups.ResourceBlob.ReadInt32(12220));
            infoButton21.Name = Lookups.ResourceStrings.ReadInternedString(21086);
            infoButton21.Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12224), Lookups.ResourceBlob.ReadInt32(12228));
            infoButton21.TabIndex = Lookups.ResourceBlob.ReadInt32(12232);
            infoButton21.TabStop = Lookups.ResourceBlob.ReadInt32(12236) != 0;
            // 
            // FieldEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(Lookups.ResourceBlob.ReadSingle(12240), Lookups.ResourceBlob.ReadSingle(12244));
            this.AutoScaleMode = ((System.Windows.Forms.AutoScaleMode)(Lookups.ResourceBlob.ReadInt32(12248)));
            this.AutoScroll = Lookups.ResourceBlob.ReadInt32(12252) != 0;
            this.AutoScrollMinSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12256), Lookups.ResourceBlob.ReadInt32(12260));
            Controls.Add(this.mainLayoutPanel);
            Margin = new System.Windows.Forms.Padding(Lookups.ResourceBlob.ReadInt32(12264));
            MinimumSize = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12268), Lookups.ResourceBlob.ReadInt32(12272));
            Name = Lookups.ResourceStrings.ReadInternedString(21177);
            Size = new System.Drawing.Size(Lookups.ResourceBlob.ReadInt32(12276), Lookups.ResourceBlob.ReadInt32(12280));
            ((System.ComponentModel.ISupportInitialize)(fieldBindingSource)).EndInit();
            mainLayoutPanel.ResumeLayout(Lookups.ResourceBlob.ReadInt32(12284) != 0);
            mainLayoutPanel.PerformLayout();
            detailsLayoutPanel.ResumeLayout(Lookups.ResourceBlob.ReadInt32(12288) != 0);
            detailsLayoutPanel.PerformLayout();
            ResumeLayout(Lookups.ResourceBlob.ReadInt32(12292) != 0);

        }
    }
}
