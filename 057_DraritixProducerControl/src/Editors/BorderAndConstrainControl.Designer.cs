namespace Draritix.Producer.Control.Editors
{
    using System;
    
    
    /// <summary>
    ///Represents the control for the Border and Constrain.
    ///</summary>
    public class BorderAndConstrainControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Creates a new instance of BorderAndConstrainControl.
        /// </summary>
        public BorderAndConstrainControl()
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, false, null, true);
            }
        }

        /// <summary>
        /// Set the data source.
        /// </summary>
        /// <param name="block">
        /// The data source.
        /// </param>
        public void SetDataSource(iea_blocks_v block)
        {
            try
            {
                this.myDataSource = block;
                this.SetDataBindings();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, false, null, true);
            }
        }

        /// <summary>
        /// Set any databindings we have to the dataSource
        /// </summary>
        private void SetDataBindings()
        {
            try
            {
                this.dataSourceBindingSource.DataSource = this.myDataSource;
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, false, null, true);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether the disposing happens.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.marginBottomNumericUpDown = new Draritix.Windows.Forms.NullableNumericUpDown();
            this.marginTopNumericUpDown = new Draritix.Windows.Forms.NullableNumericUpDown();
            this.marginRightNumericUpDown = new Draritix.Windows.Forms.NullableNumericUpDown();
            this.marginLeftNumericUpDown = new Draritix.Windows.Forms.NullableNumericUpDown();
            this.borderBottomNumericUpDown = new Draritix.Windows.Forms.NullableNumericUpDown();
            this.borderTopNumericUpDown = new Draritix.Windows.Forms.NullableNumericUpDown();
            this.borderRightNumericUpDown = new Draritix.Windows.Forms.NullableNumericUpDown();
            this.borderLeftNumericUpDown = new Draritix.Windows.Forms.NullableNumericUpDown();
            this.dataSourceBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.marginBottomNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.marginTopNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.marginRightNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.marginLeftNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderBottomNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderTopNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderRightNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderLeftNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSourceBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // marginBottomNumericUpDown
            // 
            this.marginBottomNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSourceBindingSource, "MARGIN_BOTTOM", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.marginBottomNumericUpDown.DecimalPlaces = new decimal(new int[] {0,0,0,0});
            this.marginBottomNumericUpDown.Location = new System.Drawing.Point(14, 50);
            this.marginBottomNumericUpDown.Maximum = new decimal(new int[] {99,0,0,0});
            this.marginBottomNumericUpDown.Minimum = new decimal(new int[] {0,0,0,0});
            this.marginBottomNumericUpDown.Name = "marginBottomNumericUpDown";
            this.marginBottomNumericUpDown.Size = new System.Drawing.Size(54, 20);
            this.marginBottomNumericUpDown.TabIndex = 7;
            // 
            // marginTopNumericUpDown
            // 
            this.marginTopNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSourceBindingSource, "MARGIN_TOP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.marginTopNumericUpDown.DecimalPlaces = new decimal(new int[] {0,0,0,0});
            this.marginTopNumericUpDown.Location = new System.Drawing.Point(14, 8);
            this.marginTopNumericUpDown.Maximum = new decimal(new int[] {99,0,0,0});
            this.marginTopNumericUpDown.Minimum = new decimal(new int[] {0,0,0,0});
            this.marginTopNumericUpDown.Name = "marginTopNumericUpDown";
            this.marginTopNumericUpDown.Size = new System.Drawing.Size(54, 20);
            this.marginTopNumericUpDown.TabIndex = 6;
            // 
            // marginRightNumericUpDown
            // 
            this.marginRightNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSourceBindingSource, "MARGIN_RIGHT", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.marginRightNumericUpDown.DecimalPlaces = new decimal(new int[] {0,0,0,0});
            this.marginRightNumericUpDown.Location = new System.Drawing.Point(102, 29);
            this.marginRightNumericUpDown.Maximum = new decimal(new int[] {99,0,0,0});
            this.marginRightNumericUpDown.Minimum = new decimal(new int[] {0,0,0,0});
            this.marginRightNumericUpDown.Name = "marginRightNumericUpDown";
            this.marginRightNumericUpDown.Size = new System.Drawing.Size(54, 20);
            this.marginRightNumericUpDown.TabIndex = 8;
            // 
            // marginLeftNumericUpDown
            // 
            this.marginLeftNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSourceBindingSource, "MARGIN_LEFT", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.marginLeftNumericUpDown.DecimalPlaces = new decimal(new int[] {0,0,0,0});
            this.marginLeftNumericUpDown.Location = new System.Drawing.Point(-74, 29);
            this.marginLeftNumericUpDown.Maximum = new decimal(new int[] {99,0,0,0});
            this.marginLeftNumericUpDown.Minimum = new decimal(new int[] {0,0,0,0});
            this.marginLeftNumericUpDown.Name = "marginLeftNumericUpDown";
            this.marginLeftNumericUpDown.Size = new System.Drawing.Size(54, 20);
            this.marginLeftNumericUpDown.TabIndex = 9;
            // 
            // borderBottomNumericUpDown
            // 
            this.borderBottomNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSourceBindingSource, "BORDER_BOTTOM", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.borderBottomNumericUpDown.DecimalPlaces = new decimal(new int[] {0,0,0,0});
            this.borderBottomNumericUpDown.Location = new System.Drawing.Point(14, 113);
            this.borderBottomNumericUpDown.Maximum = new decimal(new int[] {99,0,0,0});
            this.borderBottomNumericUpDown.Minimum = new decimal(new int[] {1,0,0,0});
            this.borderBottomNumericUpDown.Name = "borderBottomNumericUpDown";
            this.borderBottomNumericUpDown.Size = new System.Drawing.Size(54, 20);
            this.borderBottomNumericUpDown.TabIndex = 11;
            // 
            // borderTopNumericUpDown
            // 
            this.borderTopNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSourceBindingSource, "BORDER_TOP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.borderTopNumericUpDown.DecimalPlaces = new decimal(new int[] {0,0,0,0});
            this.borderTopNumericUpDown.Location = new System.Drawing.Point(14, 71);
            this.borderTopNumericUpDown.Maximum = new decimal(new int[] {99,0,0,0});
            this.borderTopNumericUpDown.Minimum = new decimal(new int[] {1,0,0,0});
            this.borderTopNumericUpDown.Name = "borderTopNumericUpDown";
            this.borderTopNumericUpDown.Size = new System.Drawing.Size(54, 20);
            this.borderTopNumericUpDown.TabIndex = 10;
            // 
            // borderRightNumericUpDown
            // 
            this.borderRightNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSourceBindingSource, "BORDER_RIGHT", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.borderRightNumericUpDown.DecimalPlaces = new decimal(new int[] {0,0,0,0});
            this.borderRightNumericUpDown.Location = new System.Drawing.Point(102, 92);
            this.borderRightNumericUpDown.Maximum = new decimal(new int[] {99,0,0,0});
            this.borderRightNumericUpDown.Minimum = new decimal(new int[] {1,0,0,0});
            this.borderRightNumericUpDown.Name = "borderRightNumericUpDown";
            this.borderRightNumericUpDown.Size = new System.Drawing.Size(54, 20);
            this.borderRightNumericUpDown.TabIndex = 12;
            // 
            // borderLeftNumericUpDown
            // 
            this.borderLeftNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataSourceBindingSource, "BORDER_LEFT", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.borderLeftNumericUpDown.DecimalPlaces = new decimal(new int[] {0,0,0,0});
            this.borderLeftNumericUpDown.Location = new System.Drawing.Point(-74, 92);
            this.borderLeftNumericUpDown.Maximum = new decimal(new int[] {99,0,0,0});
            this.borderLeftNumericUpDown.Minimum = new decimal(new int[] {1,0,0,0});
            this.borderLeftNumericUpDown.Name = "borderLeftNumericUpDown";
            this.borderLeftNumericUpDown.Size = new System.Drawing.Size(54, 20);
            this.borderLeftNumericUpDown.TabIndex = 13;
            // 
            // dataSourceBindingSource
            // 
            this.dataSourceBindingSource.DataSource = typeof(iea_blocks_v);
            // 
            // BorderAndConstrainControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = AboutDialogs.Resources2.border_and_constrain_bg;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.borderLeftNumericUpDown);
            this.Controls.Add(this.borderRightNumericUpDown);
            this.Controls.Add(this.borderBottomNumericUpDown);
            this.Controls.Add(this.borderTopNumericUpDown);
            this.Controls.Add(this.marginLeftNumericUpDown);
            this.Controls.Add(this.marginRightNumericUpDown);
            this.Controls.Add(this.marginBottomNumericUpDown);
            this.Controls.Add(this.marginTopNumericUpDown);
            this.MaximumSize = new System.Drawing.Size(160, 135);
            this.MinimumSize = new System.Drawing.Size(160, 135);
            this.Name = "BorderAndConstrainControl";
            this.Size = new System.Drawing.Size(160, 135);
            ((System.ComponentModel.ISupportInitialize)(this.marginBottomNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.marginTopNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.marginRightNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.marginLeftNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderBottomNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderTopNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderRightNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.borderLeftNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataSourceBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region member variables
        /// <summary>
        /// The data source.
        /// </summary>
        private iea_blocks_v myDataSource;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The binding source for the data source.
        /// </summary>
        private System.Windows.Forms.BindingSource dataSourceBindingSource;

        /// <summary>
        /// The numeric control for the margin bottom
        /// </summary>
        private Draritix.Windows.Forms.NullableNumericUpDown marginBottomNumericUpDown;

        /// <summary>
        /// The numeric control for the margin top
        /// </summary>
        private Draritix.Windows.Forms.NullableNumericUpDown marginTopNumericUpDown;

        /// <summary>
        /// The numeric control for the margin right
        /// </summary>
        private Draritix.Windows.Forms.NullableNumericUpDown marginRightNumericUpDown;

        /// <summary>
        /// The numeric control for the margin left
        /// </summary>
        private Draritix.Windows.Forms.NullableNumericUpDown marginLeftNumericUpDown;

        /// <summary>
        /// The numeric control for the border bottom
        /// </summary>
        private Draritix.Windows.Forms.NullableNumericUpDown borderBottomNumericUpDown;

        /// <summary>
        /// The numeric control for the border top
        /// </summary>
        private Draritix.Windows.Forms.NullableNumericUpDown borderTopNumericUpDown;

        /// <summary>
        /// The numeric control for the border right
        /// </summary>
        private Draritix.Windows.Forms.NullableNumericUpDown borderRightNumericUpDown;

        /// <summary>
        /// The numeric control for the border left
        /// </summary>
        private Draritix.Windows.Forms.NullableNumericUpDown borderLeftNumericUpDown;
        #endregion
    }
}
