/*
 * A user control that edits one icn_properties_v record's name, description and expression through
 * propertyBindingSource, with a lock picture box beside each field. The constructor builds one
 * Locker per field, passing it the text control, its picture box, a setter and a getter for that
 * field's lock flag, and a shared function that reads ppy_from_central_model_flag. SetDataSource
 * has to run before the record is used: it stores the model, cache and record, then UpdateControl
 * rebinds the binding source and refreshes every Locker. Each method hands any exception to
 * Utility.Current.HandleUnexpectedException instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Producer.Composition.Properties;
using System.ComponentModel;

namespace Draritix.Producer.Composition.Editors
  {
  /// <summary>
  /// Editor for Property.
  /// </summary>
  public class PropertyEdit
    : EditorBase
    {
    private List<Locker> lockers;

    /// <summary>
    /// The record being edited; it stays null until SetDataSource is called.
    /// </summary>
    private icn_properties_v property;

    public PropertyEdit()
      {
      try
        {
        InitializeComponent();

        lockers = new List<Locker>();
        Func<bool> InvContext;
        // These lambdas capture this, not a record, so they read whichever record the property
        // field holds when they are invoked, and they would dereference null if called before
        // SetDataSource.
        InvContext = (() => property.ppy_from_central_model_flag);
        lockers.Add(new Locker(this, nameTextBox, nameLockPictureBox, (e1 => property.ppy_lock_name = e1), (() => property.ppy_lock_name), InvContext));
        lockers.Add(new Locker(this, descriptionTextBox, descriptionLockPictureBox, (e => property.ppy_lock_description = e), (() => property.ppy_lock_description), InvContext));
        lockers.Add(new Locker(this, expressionRichTextBox, expressionLockPictureBox, (e => property.ppy_lock_expression = e), (() => property.ppy_lock_expression), InvContext));
        }
      catch (Exception exception)
        {
        // The returned flag is discarded.
        bool handled = Utility.Current.HandleUnexpectedException(exception);
        }
      }

    public void SetDataSource(ModelCache modelCache, icn_models_v model, icn_properties_v property)
      {
      try
        {
        this.Model = model;
        this.ModelCache = modelCache;

        this.property = property;

        UpdateControl();
        }
      catch (Exception exception)
        {
        bool handled = Utility.Current.HandleUnexpectedException(exception);
        }
      }

    private void UpdateControl()
      {
      try
        {
        // Assigning the instance replaces the design-time type source, so the three text bindings,
        // which write back on validation, now read and write this record.
        this.propertyBindingSource.DataSource = this.property;

        foreach (Locker locker in lockers)
          {
          // This runs after property is set, so the lock getters read the new record's flags.
          locker.Update();
          }
        }
      catch (Exception exception)
        {
        bool handled = Utility.Current.HandleUnexpectedException(exception);
        }
      }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
      {
      if (disposing && (components != null))
        {
        components.Dispose();
        }
      base.Dispose(disposing);
      }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.nameLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.descriptionLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.expressionLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.descriptionTextBox = new System.Windows.Forms.TextBox();
      this.propertyBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.nameInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.expressionRichTextBox = new System.Windows.Forms.RichTextBox();
      this.descriptionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.nameTextBox = new System.Windows.Forms.TextBox();
      this.nameLockPictureBox = new System.Windows.Forms.PictureBox();
      this.expressionInformationButton = new Draritix.Producer.Windows.Forms.InformationButton();
      this.descriptionLockPictureBox = new System.Windows.Forms.PictureBox();
      this.expressionLockPictureBox = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.propertyBindingSource)).BeginInit();
      this.tableLayoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nameLockPictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.descriptionLockPictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.expressionLockPictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // nameLabel
      // 
      this.nameLabel.AutoSize = true;
      this.nameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.nameLabel.Location = new System.Drawing.Point(3, 3);
      this.nameLabel.Name = "nameLabel";
      this.nameLabel.Padding = new System.Windows.Forms.Padding(0, 3, 3, 0);
      this.nameLabel.Size = new System.Drawing.Size(56, 16);
      this.nameLabel.TabIndex = 0;
      this.nameLabel.Text = "&Name";
      // 
      // descriptionLabel
      // 
      this.descriptionLabel.AutoSize = true;
      this.descriptionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.descriptionLabel.Location = new System.Drawing.Point(3, 28);
      this.descriptionLabel.Name = "descriptionLabel";
      this.descriptionLabel.Padding = new System.Windows.Forms.Padding(0, 3, 3, 0);
      this.descriptionLabel.Size = new System.Drawing.Size(70, 16);
      this.descriptionLabel.TabIndex = 3;
      this.descriptionLabel.Text = "&Description";
      // 
      // expressionLabel
      // 
      this.expressionLabel.AutoSize = true;
      this.expressionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.expressionLabel.Location = new System.Drawing.Point(3, 155);
      this.expressionLabel.Name = "expressionLabel";
      this.expressionLabel.Padding = new System.Windows.Forms.Padding(0, 3, 3, 0);
      this.expressionLabel.Size = new System.Drawing.Size(79, 16);
      this.expressionLabel.TabIndex = 8;
      this.expressionLabel.Text = "Expression";
      // 
      // descriptionTextBox
      // 
      this.descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.descriptionTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.propertyBindingSource, "ppy_description", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation));
      this.descriptionTextBox.Location = new System.Drawing.Point(85, 25);
      this.descriptionTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
      this.descriptionTextBox.Name = "descriptionTextBox";
      this.descriptionTextBox.Size = new System.Drawing.Size(442, 18);
      this.descriptionTextBox.TabIndex = 10;
      this.descriptionTextBox.Text = "property description";
      // 
      // propertyBindingSource
      // 
      this.propertyBindingSource.DataSource = typeof(icn_properties_v);
      // 
      // nameInformationButton
      // 
      this.nameInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.nameInformationButton.InfoText = "Name of the property within the model.\r\nIt is recommended not to use special cha" +
          "racters.";
      this.nameInformationButton.Location = new System.Drawing.Point(533, 3);
      this.nameInformationButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
      this.nameInformationButton.Name = "nameInformationButton";
      this.nameInformationButton.Size = new System.Drawing.Size(16, 16);
      this.nameInformationButton.TabIndex = 2;
      this.nameInformationButton.TabStop = false;
      // 
      // tableLayoutPanel
      // 
      this.tableLayoutPanel.ColumnCount = 3;
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel.Controls.Add(this.expressionRichTextBox, 0, 3);
      this.tableLayoutPanel.Controls.Add(this.nameLabel, 0, 0);
      this.tableLayoutPanel.Controls.Add(this.nameInformationButton, 2, 0);
      this.tableLayoutPanel.Controls.Add(this.descriptionLabel, 0, 1);
      this.tableLayoutPanel.Controls.Add(this.descriptionInformationButton, 2, 1);
      this.tableLayoutPanel.Controls.Add(this.descriptionTextBox, 1, 1);
      this.tableLayoutPanel.Controls.Add(this.nameTextBox, 1, 0);
      this.tableLayoutPanel.Controls.Add(this.nameLockPictureBox, 3, 0);
      this.tableLayoutPanel.Controls.Add(this.expressionLabel, 0, 2);
      this.tableLayoutPanel.Controls.Add(this.expressionInformationButton, 2, 2);
      this.tableLayoutPanel.Controls.Add(this.descriptionLockPictureBox, 3, 1);
      this.tableLayoutPanel.Controls.Add(this.expressionLockPictureBox, 3, 2);
      this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel.Location = new System.Drawing.Point(10, 10);
      this.tableLayoutPanel.Name = "tableLayoutPanel";
      this.tableLayoutPanel.Padding = new System.Windows.Forms.Padding(3);
      this.tableLayoutPanel.RowCount = 4;
      this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel.Size = new System.Drawing.Size(580, 172);
      this.tableLayoutPanel.TabIndex = 4;
      // 
      // expressionRichTextBox
      // 
      this.expressionRichTextBox.AutoWordSelection = true;
      this.expressionRichTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.propertyBindingSource, "ppy_expression", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation));
      this.expressionRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.expressionRichTextBox.Location = new System.Drawing.Point(6, 177);
      this.expressionRichTextBox.Name = "expressionRichTextBox";
      this.expressionRichTextBox.Size = new System.Drawing.Size(536, 126);
      this.expressionRichTextBox.TabIndex = 12;
      this.expressionRichTextBox.Text = "";
      // 
      // descriptionInformationButton
      // 
      this.descriptionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.descriptionInformationButton.InfoText = "Description of the property within the model.\r\nInformation in this description" +
          " is used to explain the meaning, functional purpose and other relevant, possib" +
          "ly non-Property information.";
      this.descriptionInformationButton.Location = new System.Drawing.Point(533, 28);
      this.descriptionInformationButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
      this.descriptionInformationButton.Name = "descriptionInformationButton";
      this.descriptionInformationButton.Size = new System.Drawing.Size(16, 16);
      this.descriptionInformationButton.TabIndex = 9;
      this.descriptionInformationButton.TabStop = false;
      // 
      // nameTextBox
      // 
      this.nameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.nameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.propertyBindingSource, "ppy_name", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation));
      this.nameTextBox.Location = new System.Drawing.Point(85, 0);
      this.nameTextBox.Name = "nameTextBox";
      this.nameTextBox.Size = new System.Drawing.Size(442, 18);
      this.nameTextBox.TabIndex = 5;
      // 
      // nameLockPictureBox
      // 
      this.nameLockPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this.nameLockPictureBox.Image = global::Draritix.Producer.Composition.Properties.Resources.unlock_16;
      this.nameLockPictureBox.Location = new System.Drawing.Point(559, 0);
      this.nameLockPictureBox.Name = "nameLockPictureBox";
      this.nameLockPictureBox.Size = new System.Drawing.Size(17, 17);
      this.nameLockPictureBox.TabIndex = 6;
      this.nameLockPictureBox.TabStop = false;
      // 
      // expressionInformationButton
      // 
      this.expressionInformationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this.expressionInformationButton.InfoText = "Uncheck to return to when subsequently changed on the model to which this propert" +
          "y is linked.";
      this.expressionInformationButton.Location = new System.Drawing.Point(533, 153);
      this.expressionInformationButton.Margin = new System.Windows.Forms.Padding(3, 3, 3, 3);
      this.expressionInformationButton.Name = "expressionInformationButton";
      this.expressionInformationButton.Size = new System.Drawing.Size(16, 16);
      this.expressionInformationButton.TabIndex = 11;
      this.expressionInformationButton.TabStop = false;
      // 
      // descriptionLockPictureBox
      // 
      this.descriptionLockPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this.descriptionLockPictureBox.Image = global::Draritix.Producer.Composition.Properties.Resources.unlock_16;
      this.descriptionLockPictureBox.Location = new System.Drawing.Point(559, 25);
      this.descriptionLockPictureBox.Name = "descriptionLockPictureBox";
      this.descriptionLockPictureBox.Size = new System.Drawing.Size(17, 17);
      this.descriptionLockPictureBox.TabIndex = 12;
      this.descriptionLockPictureBox.TabStop = false;
      // 
      // expressionLockPictureBox
      // 
      this.expressionLockPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
      this.expressionLockPictureBox.Image = global::Draritix.Producer.Composition.Properties.Resources.unlock_16;
      this.expressionLockPictureBox.Location = new System.Drawing.Point(559, 155);
      this.expressionLockPictureBox.Name = "expressionLockPictureBox";
      this.expressionLockPictureBox.Size = new System.Drawing.Size(17, 17);
      this.expressionLockPictureBox.TabIndex = 13;
      this.expressionLockPictureBox.TabStop = false;
      // 
      // PropertyEdit
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.AutoScrollMinSize = new System.Drawing.Size(200, 200);
      this.Controls.Add(this.tableLayoutPanel);
      this.MinimumSize = new System.Drawing.Size(0, 195);
      this.Name = "PropertyControl";
      this.Size = new System.Drawing.Size(600, 192);
      ((System.ComponentModel.ISupportInitialize)(this.propertyBindingSource)).EndInit();
      this.tableLayoutPanel.ResumeLayout(false);
      this.tableLayoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nameLockPictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.descriptionLockPictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.expressionLockPictureBox)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
    private Draritix.Producer.Windows.Forms.InformationButton nameInformationButton;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
    private System.Windows.Forms.TextBox nameTextBox;
    private System.Windows.Forms.PictureBox nameLockPictureBox;
    private Draritix.Producer.Windows.Forms.InformationButton descriptionInformationButton;
    private Draritix.Producer.Windows.Forms.InformationButton expressionInformationButton;
    private Draritix.Windows.Forms.AdvancedLabel nameLabel;
    private Draritix.Windows.Forms.AdvancedLabel descriptionLabel;
    private Draritix.Windows.Forms.AdvancedLabel expressionLabel;
    private System.Windows.Forms.TextBox descriptionTextBox;
    private IContainer components;
    private System.Windows.Forms.PictureBox descriptionLockPictureBox;
    private System.Windows.Forms.PictureBox expressionLockPictureBox;
    private System.Windows.Forms.RichTextBox expressionRichTextBox;
  private System.Windows.Forms.BindingSource propertyBindingSource;
  }
  }
