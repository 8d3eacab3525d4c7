using System;
using System.Drawing;
using System.Windows.Forms;

using Lookups;

namespace Draritix.Producer.Control.Editors
{
    public partial class HookEdit
    {
        private System.ComponentModel.IContainer components;
        private TextBox txtMultiline;
        private BindingSource bindingSource_Hook;
        private BindingSource bindingSource_Language;
        private TextBox txtSingleLine;
        private NumericUpDown nudNumber;
        private CheckBox chkFirst;
        private ComboBox cboLanguage;
        private TextBox txtDockedText;
        private TextBox txtDockedTextWithReturn;
        private TextBox txtLocation;
        private Button btnSelectHook;
        private Draritix.Producer.Windows.Forms.InformationButton infoButton1;
        private Draritix.Producer.Windows.Forms.InformationButton infoButton2;
        private Draritix.Producer.Windows.Forms.InformationButton infoButton3;
        private Draritix.Producer.Windows.Forms.InformationButton infoButton4;
        private Draritix.Producer.Windows.Forms.InformationButton infoButton5;
        private Draritix.Producer.Windows.Forms.InformationButton infoButton6;
        private Draritix.Producer.Windows.Forms.InformationButton infoButton7;
        private TableLayoutPanel tableLayoutPanelMain;
        private TableLayoutPanel tableLayoutPanelLocation;
        private Draritix.Producer.Windows.Forms.InformationButton infoButton8;
        private Draritix.Windows.Forms.AdvancedLabel advancedLabelNote;
        private CheckBox chkSecond;
        private Draritix.Producer.Windows.Forms.InformationButton infoButton9;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtMultiline = new TextBox();
            this.bindingSource_Hook = new BindingSource(this.components);
            this.bindingSource_Language = new BindingSource(this.components);
            this.txtSingleLine = new TextBox();
            this.nudNumber = new NumericUpDown();
            this.chkFirst = new CheckBox();
            this.cboLanguage = new ComboBox();
            this.txtDockedText = new TextBox();
            this.txtDockedTextWithReturn = new TextBox();
            this.txtLocation = new TextBox();
            this.btnSelectHook = new Button();
            this.infoButton1 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.infoButton2 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.infoButton3 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.infoButton4 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.infoButton5 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.infoButton6 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.infoButton7 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.infoButton8 = new Draritix.Producer.Windows.Forms.InformationButton();
            this.tableLayoutPanelLocation = new TableLayoutPanel();
            this.advancedLabelNote = new Draritix.Windows.Forms.AdvancedLabel();
            this.chkSecond = new CheckBox();
            this.infoButton9 = new Draritix.Producer.Windows.Forms.InformationButton();
            Draritix.Windows.Forms.AdvancedLabel label1 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label2 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label3 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label4 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label5 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label6 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label7 = new Draritix.Windows.Forms.AdvancedLabel();
            Draritix.Windows.Forms.AdvancedLabel label8 = new Draritix.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)this.bindingSource_Hook).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.bindingSource_Language).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudNumber).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanelLocation.SuspendLayout();
            this.SuspendLayout();
            //
            // label1
            //
            label1.AutoSize = ResourceBlob.ReadInt32(25080) != 0;
            label1.Font = new Font(ResourceStrings.ReadInternedString(34), ResourceBlob.ReadSingle(25084), (FontStyle)ResourceBlob.ReadInt32(25088), (GraphicsUnit)ResourceBlob.ReadInt32(25092), (byte)ResourceBlob.ReadInt32(25096));
            label1.Location = new Point(ResourceBlob.ReadInt32(25100), ResourceBlob.ReadInt32(25104));
            label1.Name = ResourceStrings.ReadInternedString(40756);
            label1.Size = new Size(ResourceBlob.ReadInt32(25108), ResourceBlob.ReadInt32(25112));
            label1.TabIndex = ResourceBlob.ReadInt32(25116);
            label1.Text = ResourceStrings.ReadInternedString(21637);
            //
            // label2
            //
            label2.AutoSize = ResourceBlob.ReadInt32(25120) != 0;
            label2.Font = new Font(ResourceStrings.ReadInternedString(34), ResourceBlob.ReadSingle(25124), (FontStyle)ResourceBlob.ReadInt32(25128), (GraphicsUnit)ResourceBlob.ReadInt32(25132), (byte)ResourceBlob.ReadInt32(25136));
            label2.Location = new Point(ResourceBlob.ReadInt32(25140), ResourceBlob.ReadInt32(25144));
            label2.Name = ResourceStrings.ReadInternedString(40797);
            label2.Size = new Size(ResourceBlob.ReadInt32(25148), ResourceBlob.ReadInt32(25152));
            label2.TabIndex = ResourceBlob.ReadInt32(25156);
            label2.Text = ResourceStrings.ReadInternedString(21487);
            //
            // label3
            //
            label3.AutoSize = ResourceBlob.ReadInt32(25160) != 0;
            label3.Font = new Font(ResourceStrings.ReadInternedString(34), ResourceBlob.ReadSingle(25164), (FontStyle)ResourceBlob.ReadInt32(25168), (GraphicsUnit)ResourceBlob.ReadInt32(25172), (byte)ResourceBlob.ReadInt32(25176));
            label3.Location = new Point(ResourceBlob.ReadInt32(25180), ResourceBlob.ReadInt32(25184));
            label3.Name = ResourceStrings.ReadInternedString(40824);
            label3.Size = new Size(ResourceBlob.ReadInt32(25188), ResourceBlob.ReadInt32(25192));
            label3.TabIndex = ResourceBlob.ReadInt32(25196);
            label3.Text = ResourceStrings.ReadInternedString(21592);
            //
            // label4
            //
            label4.AutoSize = ResourceBlob.ReadInt32(25200) != 0;
            label4.Location = new Point(ResourceBlob.ReadInt32(25204), ResourceBlob.ReadInt32(25208));
            label4.Name = ResourceStrings.ReadInternedString(40863);
            label4.Size = new Size(ResourceBlob.ReadInt32(25212), ResourceBlob.ReadInt32(25216));
            label4.TabIndex = ResourceBlob.ReadInt32(25220);
            label4.Text = ResourceStrings.ReadInternedString(21684);
            //
            // label5
            //
            label5.AutoSize = ResourceBlob.ReadInt32(25224) != 0;
            label5.Location = new Point(ResourceBlob.ReadInt32(25228), ResourceBlob.ReadInt32(25232));
            label5.Name = ResourceStrings.ReadInternedString(40904);
            label5.Size = new Size(ResourceBlob.ReadInt32(25236), ResourceBlob.ReadInt32(25240));
            label5.TabIndex = ResourceBlob.ReadInt32(25244);
            label5.Text = ResourceStrings.ReadInternedString(21721);
            //
            // label6
            //
            label6.AutoSize = ResourceBlob.ReadInt32(25248) != 0;
            label6.Location = new Point(ResourceBlob.ReadInt32(25252), ResourceBlob.ReadInt32(25256));
            label6.Name = ResourceStrings.ReadInternedString(40939);
            label6.Size = new Size(ResourceBlob.ReadInt32(25260), ResourceBlob.ReadInt32(25264));
            label6.TabIndex = ResourceBlob.ReadInt32(25268);
            label6.Text = ResourceStrings.ReadInternedString(21772);
            //
            // label7
            //
            label7.AutoSize = ResourceBlob.ReadInt32(25272) != 0;
            label7.Font = new Font(ResourceStrings.ReadInternedString(34), ResourceBlob.ReadSingle(25276), (FontStyle)ResourceBlob.ReadInt32(25280), (GraphicsUnit)ResourceBlob.ReadInt32(25284), (byte)ResourceBlob.ReadInt32(25288));
            label7.Location = new Point(ResourceBlob.ReadInt32(25292), ResourceBlob.ReadInt32(25296));
            label7.Name = ResourceStrings.ReadInternedString(40978);
            label7.Size = new Size(ResourceBlob.ReadInt32(25300), ResourceBlob.ReadInt32(25304));
            label7.TabIndex = ResourceBlob.ReadInt32(25308);
            label7.Text = ResourceStrings.ReadInternedString(22665);
            //
            // label8
            //
            label8.AutoSize = ResourceBlob.ReadInt32(25312) != 0;
            label8.Location = new Point(ResourceBlob.ReadInt32(25316), ResourceBlob.ReadInt32(25320));
            label8.Name = ResourceStrings.ReadInternedString(41011);
            label8.Size = new Size(ResourceBlob.ReadInt32(25324), ResourceBlob.ReadInt32(25328));
            label8.TabIndex = ResourceBlob.ReadInt32(25332);
            label8.Text = ResourceStrings.ReadInternedString(41054);
            //
            // txtMultiline
            //
            this.txtMultiline.DataBindings.Add(new Binding(ResourceStrings.ReadInternedString(11594), this.bindingSource_Hook, ResourceStrings.ReadInternedString(21314), ResourceBlob.ReadInt32(25336) != 0, (DataSourceUpdateMode)ResourceBlob.ReadInt32(25340)));
            this.txtMultiline.Location = new Point(ResourceBlob.ReadInt32(25344), ResourceBlob.ReadInt32(25348));
            this.txtMultiline.Multiline = ResourceBlob.ReadInt32(25352) != 0;
            this.txtMultiline.Name = ResourceStrings.ReadInternedString(41095);
            this.txtMultiline.ScrollBars = (ScrollBars)ResourceBlob.ReadInt32(25356);
            this.txtMultiline.Size = new Size(ResourceBlob.ReadInt32(25360), ResourceBlob.ReadInt32(25364));
            this.txtMultiline.TabIndex = ResourceBlob.ReadInt32(25368);
            //
            // bindingSource_Hook
            //
            this.bindingSource_Hook.DataSource = Type.GetTypeFromHandle(HooksViewTypeAccess.GetHooksViewTypeHandle());
            //
            // bindingSource_Language
            //
            this.bindingSource_Language.DataSource = Type.GetTypeFromHandle(StringPairTypeAccess.GetStringKeyValuePairTypeHandle());
            //
            // txtSingleLine
            //
            this.txtSingleLine.DataBindings.Add(new Binding(ResourceStrings.ReadInternedString(11594), this.bindingSource_Hook, ResourceStrings.ReadInternedString(41140), ResourceBlob.ReadInt32(25372) != 0, (DataSourceUpdateMode)ResourceBlob.ReadInt32(25376)));
            this.txtSingleLine.Location = new Point(ResourceBlob.ReadInt32(25380), ResourceBlob.ReadInt32(25384));
            this.txtSingleLine.Name = ResourceStrings.ReadInternedString(41157);
            this.txtSingleLine.Size = new Size(ResourceBlob.ReadInt32(25388), ResourceBlob.ReadInt32(25392));
            this.txtSingleLine.TabIndex = ResourceBlob.ReadInt32(25396);
            //
            // nudNumber
            //
            this.nudNumber.DataBindings.Add(new Binding(ResourceStrings.ReadInternedString(8751), this.bindingSource_Hook, ResourceStrings.ReadInternedString(21254), ResourceBlob.ReadInt32(25400) != 0, (DataSourceUpdateMode)ResourceBlob.ReadInt32(25404)));
            this.nudNumber.Location = new Point(ResourceBlob.ReadInt32(25408), ResourceBlob.ReadInt32(25412));
            this.nudNumber.Name = ResourceStrings.ReadInternedString(41188);
            this.nudNumber.Size = new Size(ResourceBlob.ReadInt32(25416), ResourceBlob.ReadInt32(25420));
            this.nudNumber.TabIndex = ResourceBlob.ReadInt32(25424);
            //
            // chkFirst
            //
            this.chkFirst.AutoSize = ResourceBlob.ReadInt32(25428) != 0;
            this.chkFirst.DataBindings.Add(new Binding(ResourceStrings.ReadInternedString(12041), this.bindingSource_Hook, ResourceStrings.ReadInternedString(21283), ResourceBlob.ReadInt32(25432) != 0, (DataSourceUpdateMode)ResourceBlob.ReadInt32(25436)));
            this.chkFirst.Location = new Point(ResourceBlob.ReadInt32(25440), ResourceBlob.ReadInt32(25444));
            this.chkFirst.Name = ResourceStrings.ReadInternedString(41243);
            this.chkFirst.Size = new Size(ResourceBlob.ReadInt32(25448), ResourceBlob.ReadInt32(25452));
            this.chkFirst.TabIndex = ResourceBlob.ReadInt32(25456);
            this.chkFirst.UseVisualStyleBackColor = ResourceBlob.ReadInt32(25460) != 0;
            //
            // cboLanguage
            //
            this.cboLanguage.AutoCompleteMode = (AutoCompleteMode)ResourceBlob.ReadInt32(25464);
            this.cboLanguage.AutoCompleteSource = (AutoCompleteSource)ResourceBlob.ReadInt32(25468);
            this.cboLanguage.DataBindings.Add(new Binding(ResourceStrings.ReadInternedString(19680), this.bindingSource_Hook, ResourceStrings.ReadInternedString(21345), ResourceBlob.ReadInt32(25472) != 0, (DataSourceUpdateMode)ResourceBlob.ReadInt32(25476)));
            this.cboLanguage.DataSource = this.bindingSource_Language;
            this.cboLanguage.DisplayMember = ResourceStrings.ReadInternedString(8751);
            this.cboLanguage.FormattingEnabled = ResourceBlob.ReadInt32(25480) != 0;
            this.cboLanguage.Location = new Point(ResourceBlob.ReadInt32(25484), ResourceBlob.ReadInt32(25488));
            this.cboLanguage.Name = ResourceStrings.ReadInternedString(41290);
            this.cboLanguage.Size = new Size(ResourceBlob.ReadInt32(25492), ResourceBlob.ReadInt32(25496));
            this.cboLanguage.TabIndex = ResourceBlob.ReadInt32(25500);
            this.cboLanguage.ValueMember = ResourceStrings.ReadInternedString(8691);
            //
            // txtDockedText
            //
            this.txtDockedText.DataBindings.Add(new Binding(ResourceStrings.ReadInternedString(11594), this.bindingSource_Hook, ResourceStrings.ReadInternedString(21370), ResourceBlob.ReadInt32(25504) != 0, (DataSourceUpdateMode)ResourceBlob.ReadInt32(25508)));
            this.txtDockedText.Dock = (DockStyle)ResourceBlob.ReadInt32(25512);
            this.txtDockedText.Location = new Point(ResourceBlob.ReadInt32(25516), ResourceBlob.ReadInt32(25520));
            this.txtDockedText.Multiline = ResourceBlob.ReadInt32(25524) != 0;
            this.txtDockedText.Name = ResourceStrings.ReadInternedString(41331);
            this.txtDockedText.ScrollBars = (ScrollBars)ResourceBlob.ReadInt32(25528);
            this.txtDockedText.Size = new Size(ResourceBlob.ReadInt32(25532), ResourceBlob.ReadInt32(25536));
            this.txtDockedText.TabIndex = ResourceBlob.ReadInt32(25540);
            //
            // txtDockedTextWithReturn
            //
            this.txtDockedTextWithReturn.AcceptsReturn = ResourceBlob.ReadInt32(25544) != 0;
            this.txtDockedTextWithReturn.DataBindings.Add(new Binding(ResourceStrings.ReadInternedString(11594), this.bindingSource_Hook, ResourceStrings.ReadInternedString(21422), ResourceBlob.ReadInt32(25548) != 0, (DataSourceUpdateMode)ResourceBlob.ReadInt32(25552)));
            this.txtDockedTextWithReturn.Dock = (DockStyle)ResourceBlob.ReadInt32(25556);
            this.txtDockedTextWithReturn.Location = new Point(ResourceBlob.ReadInt32(25560), ResourceBlob.ReadInt32(25564));
            this.txtDockedTextWithReturn.Multiline = ResourceBlob.ReadInt32(25568) != 0;
            this.txtDockedTextWithReturn.Name = ResourceStrings.ReadInternedString(41374);
            this.txtDockedTextWithReturn.ScrollBars = (ScrollBars)ResourceBlob.ReadInt32(25572);
            this.txtDockedTextWithReturn.Size = new Size(ResourceBlob.ReadInt32(25576), ResourceBlob.ReadInt32(25580));
            this.txtDockedTextWithReturn.TabIndex = ResourceBlob.ReadInt32(25584);
            //
            // txtLocation
            //
            this.txtLocation.DataBindings.Add(new Binding(ResourceStrings.ReadInternedString(11594), this.bindingSource_Hook, ResourceStrings.ReadInternedString(41411), ResourceBlob.ReadInt32(25588) != 0, (DataSourceUpdateMode)ResourceBlob.ReadInt32(25592)));
            this.txtLocation.Location = new Point(ResourceBlob.ReadInt32(25596), ResourceBlob.ReadInt32(25600));
            this.txtLocation.Name = ResourceStrings.ReadInternedString(41444);
            this.txtLocation.Size = new Size(ResourceBlob.ReadInt32(25604), ResourceBlob.ReadInt32(25608));
            this.txtLocation.TabIndex = ResourceBlob.ReadInt32(25612);
            //
            // btnSelectHook
            //
            this.btnSelectHook.Anchor = (AnchorStyles)ResourceBlob.ReadInt32(25616);
            this.btnSelectHook.Location = new Point(ResourceBlob.ReadInt32(25620), ResourceBlob.ReadInt32(25624));
            this.btnSelectHook.Name = ResourceStrings.ReadInternedString(41491);
            this.btnSelectHook.Size = new Size(ResourceBlob.ReadInt32(25628), ResourceBlob.ReadInt32(25632));
            this.btnSelectHook.TabIndex = ResourceBlob.ReadInt32(25636);
            this.btnSelectHook.Text = ResourceStrings.ReadInternedString(11535);
            this.btnSelectHook.UseVisualStyleBackColor = ResourceBlob.ReadInt32(25640) != 0;
            this.btnSelectHook.Click += new EventHandler(this.btnSelectHook_Click);
            //
            // infoButton1
            //
            this.infoButton1.Anchor = (AnchorStyles)ResourceBlob.ReadInt32(25644);
            this.infoButton1.InfoText = ResourceStrings.ReadInternedString(41524);
            this.infoButton1.Location = new Point(ResourceBlob.ReadInt32(25648), ResourceBlob.ReadInt32(25652));
            this.infoButton1.Margin = new Padding(ResourceBlob.ReadInt32(25656));
            this.infoButton1.Name = ResourceStrings.ReadInternedString(41573);
            this.infoButton1.Size = new Size(ResourceBlob.ReadInt32(25660), ResourceBlob.ReadInt32(25664));
            this.infoButton1.TabIndex = ResourceBlob.ReadInt32(25668);
            //
            // infoButton2
            //
            this.infoButton2.Anchor = (AnchorStyles)ResourceBlob.ReadInt32(25672);
            this.infoButton2.InfoText = ResourceStrings.ReadInternedString(41624);
            this.infoButton2.Location = new Point(ResourceBlob.ReadInt32(25676), ResourceBlob.ReadInt32(25680));
            this.infoButton2.Margin = new Padding(ResourceBlob.ReadInt32(25684));
            this.infoButton2.Name = ResourceStrings.ReadInternedString(41685);
            this.infoButton2.Size = new Size(ResourceBlob.ReadInt32(25688), ResourceBlob.ReadInt32(25692));
            this.infoButton2.TabIndex = ResourceBlob.ReadInt32(25696);
            //
            // infoButton3
            //
            this.infoButton3.Anchor = (AnchorStyles)ResourceBlob.ReadInt32(25700);
            this.infoButton3.InfoText = ResourceStrings.ReadInternedString(41748);
            this.infoButton3.Location = new Point(ResourceBlob.ReadInt32(25704), ResourceBlob.ReadInt32(25708));
            this.infoButton3.Margin = new Padding(ResourceBlob.ReadInt32(25712));
            this.infoButton3.Name = ResourceStrings.ReadInternedString(41807);
            this.infoButton3.Size = new Size(ResourceBlob.ReadInt32(25716), ResourceBlob.ReadInt32(25720));
            this.infoButton3.TabIndex = ResourceBlob.ReadInt32(25724);
            //
            // infoButton4
            //
            this.infoButton4.Anchor = (AnchorStyles)ResourceBlob.ReadInt32(25728);
            this.infoButton4.InfoText = ResourceStrings.ReadInternedString(41866);
            this.infoButton4.Location = new Point(ResourceBlob.ReadInt32(25732), ResourceBlob.ReadInt32(25736));
            this.infoButton4.Margin = new Padding(ResourceBlob.ReadInt32(25740));
            this.infoButton4.Name = ResourceStrings.ReadInternedString(41929);
            this.infoButton4.Size = new Size(ResourceBlob.ReadInt32(25744), ResourceBlob.ReadInt32(25748));
            this.infoButton4.TabIndex = ResourceBlob.ReadInt32(25752);
            //
            // infoButton5
            //
            this.infoButton5.Anchor = (AnchorStyles)ResourceBlob.ReadInt32(25756);
            this.infoButton5.InfoText = ResourceStrings.ReadInternedString(41994);
            this.infoButton5.Location = new Point(ResourceBlob.ReadInt32(25760), ResourceBlob.ReadInt32(25764));
            this.infoButton5.Margin = new Padding(ResourceBlob.ReadInt32(25768));
            this.infoButton5.Name = ResourceStrings.ReadInternedString(42057);
            this.infoButton5.Size = new Size(ResourceBlob.ReadInt32(25772), ResourceBlob.ReadInt32(25776));
            this.infoButton5.TabIndex = ResourceBlob.ReadInt32(25780);
            //
            // infoButton6
            //
            this.infoButton6.Anchor = (AnchorStyles)ResourceBlob.ReadInt32(25784);
            this.infoButton6.InfoText = ResourceStrings.ReadInternedString(42122);
            this.infoButton6.Location = new Point(ResourceBlob.ReadInt32(25788), ResourceBlob.ReadInt32(25792));
            this.infoButton6.Margin = new Padding(ResourceBlob.ReadInt32(25796));
            this.infoButton6.Name = ResourceStrings.ReadInternedString(42183);
            this.infoButton6.Size = new Size(ResourceBlob.ReadInt32(25800), ResourceBlob.ReadInt32(25804));
            this.infoButton6.TabIndex = ResourceBlob.ReadInt32(25808);
            //
            // infoButton7
            //
            this.infoButton7.Anchor = (AnchorStyles)ResourceBlob.ReadInt32(25812);
            this.infoButton7.InfoText = ResourceStrings.ReadInternedString(42246);
            this.infoButton7.Location = new Point(ResourceBlob.ReadInt32(25816), ResourceBlob.ReadInt32(25820));
            this.infoButton7.Margin = new Padding(ResourceBlob.ReadInt32(25824));
            this.infoButton7.Name = ResourceStrings.ReadInternedString(42301);
            this.infoButton7.Size = new Size(ResourceBlob.ReadInt32(25828), ResourceBlob.ReadInt32(25832));
            this.infoButton7.TabIndex = ResourceBlob.ReadInt32(25836);
            //
            // tableLayoutPanelMain
            //
            this.tableLayoutPanelMain.ColumnCount = ResourceBlob.ReadInt32(25840);
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle((SizeType)ResourceBlob.ReadInt32(25844), ResourceBlob.ReadSingle(25848)));
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle((SizeType)ResourceBlob.ReadInt32(25852), ResourceBlob.ReadSingle(25856)));
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle((SizeType)ResourceBlob.ReadInt32(25860), ResourceBlob.ReadSingle(25864)));
            this.tableLayoutPanelMain.Controls.Add(this.infoButton8, ResourceBlob.ReadInt32(25868), ResourceBlob.ReadInt32(25872));
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelLocation, ResourceBlob.ReadInt32(25876), ResourceBlob.ReadInt32(25880));
            this.tableLayoutPanelMain.Controls.Add(this.infoButton7, ResourceBlob.ReadInt32(25884), ResourceBlob.ReadInt32(25888));
            this.tableLayoutPanelMain.Controls.Add(label2, ResourceBlob.ReadInt32(25892), ResourceBlob.ReadInt32(25896));
            this.tableLayoutPanelMain.Controls.Add(label7, ResourceBlob.ReadInt32(25900), ResourceBlob.ReadInt32(25904));
            this.tableLayoutPanelMain.Controls.Add(this.infoButton6, ResourceBlob.ReadInt32(25908), ResourceBlob.ReadInt32(25912));
            this.tableLayoutPanelMain.Controls.Add(this.txtSingleLine, ResourceBlob.ReadInt32(25916), ResourceBlob.ReadInt32(25920));
            this.tableLayoutPanelMain.Controls.Add(this.infoButton1, ResourceBlob.ReadInt32(25924), ResourceBlob.ReadInt32(25928));
            this.tableLayoutPanelMain.Controls.Add(this.infoButton5, ResourceBlob.ReadInt32(25932), ResourceBlob.ReadInt32(25936));
            this.tableLayoutPanelMain.Controls.Add(label6, ResourceBlob.ReadInt32(25940), ResourceBlob.ReadInt32(25944));
            this.tableLayoutPanelMain.Controls.Add(label8, ResourceBlob.ReadInt32(25948), ResourceBlob.ReadInt32(25952));
            this.tableLayoutPanelMain.Controls.Add(label3, ResourceBlob.ReadInt32(25956), ResourceBlob.ReadInt32(25960));
            this.tableLayoutPanelMain.Controls.Add(this.infoButton3, ResourceBlob.ReadInt32(25964), ResourceBlob.ReadInt32(25968));
            this.tableLayoutPanelMain.Controls.Add(this.infoButton4, ResourceBlob.ReadInt32(25972), ResourceBlob.ReadInt32(25976));
            this.tableLayoutPanelMain.Controls.Add(this.nudNumber, ResourceBlob.ReadInt32(25980), ResourceBlob.ReadInt32(25984));
            this.tableLayoutPanelMain.Controls.Add(this.infoButton2, ResourceBlob.ReadInt32(25988), ResourceBlob.ReadInt32(25992));
            this.tableLayoutPanelMain.Controls.Add(label4, ResourceBlob.ReadInt32(25996), ResourceBlob.ReadInt32(26000));
            this.tableLayoutPanelMain.Controls.Add(this.chkFirst, ResourceBlob.ReadInt32(26004), ResourceBlob.ReadInt32(26008));
            this.tableLayoutPanelMain.Controls.Add(label5, ResourceBlob.ReadInt32(26012), ResourceBlob.ReadInt32(26016));
            this.tableLayoutPanelMain.Controls.Add(this.txtMultiline, ResourceBlob.ReadInt32(26020), ResourceBlob.ReadInt32(26024));
            this.tableLayoutPanelMain.Controls.Add(label1, ResourceBlob.ReadInt32(26028), ResourceBlob.ReadInt32(26032));
            this.tableLayoutPanelMain.Controls.Add(this.cboLanguage, ResourceBlob.ReadInt32(26036), ResourceBlob.ReadInt32(26040));
            this.tableLayoutPanelMain.Controls.Add(this.txtDockedText, ResourceBlob.ReadInt32(26044), ResourceBlob.ReadInt32(26048));
            this.tableLayoutPanelMain.Controls.Add(this.txtDockedTextWithReturn, ResourceBlob.ReadInt32(26052), ResourceBlob.ReadInt32(26056));
            this.tableLayoutPanelMain.Controls.Add(this.advancedLabelNote, ResourceBlob.ReadInt32(26060), ResourceBlob.ReadInt32(26064));
            this.tableLayoutPanelMain.Controls.Add(this.chkSecond, ResourceBlob.ReadInt32(26068), ResourceBlob.ReadInt32(26072));
            this.tableLayoutPanelMain.Controls.Add(this.infoButton9, ResourceBlob.ReadInt32(26076), ResourceBlob.ReadInt32(26080));
            this.tableLayoutPanelMain.Dock = (DockStyle)ResourceBlob.ReadInt32(26084);
            this.tableLayoutPanelMain.Location = new Point(ResourceBlob.ReadInt32(26088), ResourceBlob.ReadInt32(26092));
            this.tableLayoutPanelMain.Name = ResourceStrings.ReadInternedString(11763);
            this.tableLayoutPanelMain.Padding = new Padding(ResourceBlob.ReadInt32(26096));
            this.tableLayoutPanelMain.RowCount = ResourceBlob.ReadInt32(26100);
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle());
            this.tableLayoutPanelMain.Size = new Size(ResourceBlob.ReadInt32(26104), ResourceBlob.ReadInt32(26108));
            this.tableLayoutPanelMain.TabIndex = ResourceBlob.ReadInt32(26112);
            //
            // infoButton8
            //
            this.infoButton8.Anchor = (AnchorStyles)ResourceBlob.ReadInt32(26116);
            this.infoButton8.InfoText = ResourceStrings.ReadInternedString(42358);
            this.infoButton8.Location = new Point(ResourceBlob.ReadInt32(26120), ResourceBlob.ReadInt32(26124));
            this.infoButton8.Margin = new Padding(ResourceBlob.ReadInt32(26128));
            this.infoButton8.Name = ResourceStrings.ReadInternedString(42423);
            this.infoButton8.Size = new Size(ResourceBlob.ReadInt32(26132), ResourceBlob.ReadInt32(26136));
            this.infoButton8.TabIndex = ResourceBlob.ReadInt32(26140);
            //
            // tableLayoutPanelLocation
            //
            this.tableLayoutPanelLocation.ColumnCount = ResourceBlob.ReadInt32(26144);
            this.tableLayoutPanelLocation.ColumnStyles.Add(new ColumnStyle((SizeType)ResourceBlob.ReadInt32(26148), ResourceBlob.ReadSingle(26152)));
            this.tableLayoutPanelLocation.ColumnStyles.Add(new ColumnStyle((SizeType)ResourceBlob.ReadInt32(26156), ResourceBlob.ReadSingle(26160)));
            this.tableLayoutPanelLocation.Controls.Add(this.btnSelectHook, ResourceBlob.ReadInt32(26164), ResourceBlob.ReadInt32(26168));
            this.tableLayoutPanelLocation.Controls.Add(this.txtLocation, ResourceBlob.ReadInt32(26172), ResourceBlob.ReadInt32(26176));
            this.tableLayoutPanelLocation.Dock = (DockStyle)ResourceBlob.ReadInt32(26180);
            this.tableLayoutPanelLocation.Location = new Point(ResourceBlob.ReadInt32(26184), ResourceBlob.ReadInt32(26188));
            this.tableLayoutPanelLocation.Name = ResourceStrings.ReadInternedString(12767);
            this.tableLayoutPanelLocation.RowCount = ResourceBlob.ReadInt32(26192);
            this.tableLayoutPanelLocation.RowStyles.Add(new RowStyle((SizeType)ResourceBlob.ReadInt32(26196), ResourceBlob.ReadSingle(26200)));
            this.tableLayoutPanelLocation.Size = new Size(ResourceBlob.ReadInt32(26204), ResourceBlob.ReadInt32(26208));
            this.tableLayoutPanelLocation.TabIndex = ResourceBlob.ReadInt32(26212);
            //
            // advancedLabelNote
            //
            this.advancedLabelNote.AutoSize = ResourceBlob.ReadInt32(26216) != 0;
            this.advancedLabelNote.Location = new Point(ResourceBlob.ReadInt32(26220), ResourceBlob.ReadInt32(26224));
            this.advancedLabelNote.Margin = new Padding(ResourceBlob.ReadInt32(26228), ResourceBlob.ReadInt32(26232), ResourceBlob.ReadInt32(26236), ResourceBlob.ReadInt32(26240));
            this.advancedLabelNote.Name = ResourceStrings.ReadInternedString(42490);
            this.advancedLabelNote.Size = new Size(ResourceBlob.ReadInt32(26244), ResourceBlob.ReadInt32(26248));
            this.advancedLabelNote.TabIndex = ResourceBlob.ReadInt32(26252);
            this.advancedLabelNote.Text = ResourceStrings.ReadInternedString(42555);
            //
            // chkSecond
            //
            this.chkSecond.AutoSize = ResourceBlob.ReadInt32(26256) != 0;
            this.chkSecond.DataBindings.Add(new Binding(ResourceStrings.ReadInternedString(16099), this.bindingSource_Hook, ResourceStrings.ReadInternedString(42644), ResourceBlob.ReadInt32(26260) != 0, (DataSourceUpdateMode)ResourceBlob.ReadInt32(26264)));
            this.chkSecond.Location = new Point(ResourceBlob.ReadInt32(26268), ResourceBlob.ReadInt32(26272));
            this.chkSecond.Name = ResourceStrings.ReadInternedString(42699);
            this.chkSecond.Size = new Size(ResourceBlob.ReadInt32(26276), ResourceBlob.ReadInt32(26280));
            this.chkSecond.TabIndex = ResourceBlob.ReadInt32(26284);
            this.chkSecond.UseVisualStyleBackColor = ResourceBlob.ReadInt32(26288) != 0;
            //
            // infoButton9
            //
            this.infoButton9.Anchor = (AnchorStyles)ResourceBlob.ReadInt32(26292);
            this.infoButton9.InfoText = ResourceStrings.ReadInternedString(42770);
            this.infoButton9.Location = new Point(ResourceBlob.ReadInt32(26296), ResourceBlob.ReadInt32(26300));
            this.infoButton9.Margin = new Padding(ResourceBlob.ReadInt32(26304));
            this.infoButton9.Name = ResourceStrings.ReadInternedString(42867);
            this.infoButton9.Size = new Size(ResourceBlob.ReadInt32(26308), ResourceBlob.ReadInt32(26312));
            this.infoButton9.TabIndex = ResourceBlob.ReadInt32(26316);
            //
            // HookEdit
            //
            this.AutoScaleDimensions = new SizeF(ResourceBlob.ReadSingle(26320), ResourceBlob.ReadSingle(26324));
            this.AutoScaleMode = (AutoScaleMode)ResourceBlob.ReadInt32(26328);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = ResourceStrings.ReadInternedString(42956);
            this.Size = new Size(ResourceBlob.ReadInt32(26332), ResourceBlob.ReadInt32(26336));
            ((System.ComponentModel.ISupportInitialize)this.bindingSource_Hook).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.bindingSource_Language).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudNumber).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(ResourceBlob.ReadInt32(26340) != 0);
            this.tableLayoutPanelMain.PerformLayout();
            this.tableLayoutPanelLocation.ResumeLayout(ResourceBlob.ReadInt32(26344) != 0);
            this.tableLayoutPanelLocation.PerformLayout();
            this.ResumeLayout(ResourceBlob.ReadInt32(26348) != 0);
        }
    }
}
