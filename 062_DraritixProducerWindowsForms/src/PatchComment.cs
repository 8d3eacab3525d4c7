using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Model;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Displays a form to enter a comment for a patch per table.
    /// </summary>
    public class PatchComment : System.Windows.Forms.Form
	{
            /// <summary>
            /// Progressbar display which shows the user some progress while creating a patch
            /// </summary>
		private ProgressDisplay progressDisplay;
            /// <summary>
            /// Treenode holding the data for the patch
            /// </summary>
		private Model.TreeNode treenode;
            /// <summary>
            /// The windows form container
            /// </summary>
        private IContainer components;
            /// <summary>
            /// The box in which the comment must be entered
            /// </summary>
        private TextBox patchCommentBox;
            /// <summary>
            /// Label above the patch comment box
            /// </summary>
        private Label label1;
            /// <summary>
            /// In the current form a button to continue processing the patch command
            /// </summary>
        private Button button1;
            /// <summary>
            /// In the current form a button to cancel the process of creating a patch
            /// </summary>
        private Button button2;

            /// <summary>
            /// Initializes a new instance of the <see cref="PatchComment"/> class.
            /// </summary>
            public PatchComment()
            {
                InitializeComponent();
                
                Icon = UtilityBase.Current.ApplicationIcon;

                Text = UtilityBase.Current.FormatWindowTitle(DataContext.Current.Translations.fenladex_comment, string.Empty);

                LoadTranslations();
            }

            /// <summary>
            /// Replaces the designer's "Comment:" and "Continue" texts with translations; the
            /// cancel button keeps its designer text.
            /// </summary>
            public void LoadTranslations()
            {
                label1.Text = DataContext.Current.Translations.fenladex_comment;
                button1.Text = DataContext.Current.Translations.fenladex_continue_processing;
            }

            /// <summary>
            /// Adds the tnode to the local property treenode
            /// </summary>
            /// <param name="tnode">a tree node containing patch and table data</param>
            public void AddNode(Model.TreeNode tnode)
		{
			 // Must be called before Continue is clicked, because the background work passes this
			 // node to PatchSaveFormat.Create.
			 treenode = tnode;	
		}

		/// <summary>
		/// Shows the progress display to the user, starts a background worker
		/// which will create the patch and hides the current form.
		/// </summary>
		/// <param name="sender">the sender object</param>
		/// <param name="e">the eventarguments of the sender object</param>
		private void button1_Click(object sender, EventArgs e)
		{
			progressDisplay = new ProgressDisplay("Creating patch...", null, System.Windows.Visibility.Collapsed);
			progressDisplay.Show();
			
			BackgroundWorker bgw = new BackgroundWorker();
			bgw.DoWork+=new DoWorkEventHandler(bgw_DoWork);
			bgw.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
			bgw.RunWorkerAsync(patchCommentBox.Text);
			
			// The form is only hidden, not closed, so its fields stay alive until the worker
			// completes and closes it.
			this.Hide();
		}

		/// <summary>
		/// Called when the background worker is done creating the patch. It will
		/// display a PatchDisplay form showing the patch data
		/// </summary>
		/// <param name="sender">the sender object</param>
		/// <param name="e">the eventarguments of the sender object</param>
		private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Nothing here requests cancellation, so the patch text is shown unless the work
			// failed; a failure is reported instead.
			if (!e.Cancelled && e.Error == null)
			{
				PatchDisplay pd = new PatchDisplay();
				pd.showText(e.Result.ToString());
				pd.Show();
			}
			else if (e.Error != null)
			{
				UtilityBase.Current.HandleUnexpectedException(e.Error);
			}

            // BackgroundWorker raises completion on the thread that started it, so both forms can
            // be closed here. The progress display is closed first, then this hidden form.
            progressDisplay.Close();
			Close();
		}

		/// <summary>
		/// Called to create a patch. It adds a comment to a patch containing a table name with the data in a treenode
		/// object, serialized to xml. 
		/// </summary>
		/// <param name="sender">the sender object</param>
		/// <param name="e">the eventarguments of the sender object</param>
		private void bgw_DoWork(object sender, DoWorkEventArgs e)
		{
			StringBuilder sb = new StringBuilder();
			PatchSaveFormat saveData = PatchSaveFormat.Create(treenode, (string)e.Argument);
			
			XmlSerializer xms = new XmlSerializer(typeof(PatchSaveFormat));
			// The XML lands in sb; because a StringWriter reports UTF-16, the XML declaration
			// states utf-16.
			StringWriter stw = new StringWriter(sb);

			xms.Serialize(stw, saveData);
			// The XML travels to bgw_RunWorkerCompleted as a string in e.Result.
			e.Result = sb.ToString();
		}

		/// <summary>
		/// Called when a user clicks on the cancel button. It closes the form.
		/// </summary>
		/// <param name="sender">the sender object</param>
		/// <param name="e">the eventarguments of the sender object</param>
		private void button2_Click(object sender, EventArgs e)
		{
			// Closing here means no worker is ever started and no progress display exists.
			Close();
		}

		/// <summary>
		/// Disposes of the form.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Initializes all controls and components in the current form.
        /// </summary>
		private void InitializeComponent()
		{
			patchCommentBox = new TextBox();
			label1 = new Label();
			button1 = new Button();
			button2 = new Button();
			SuspendLayout();
			
			// create a textbox to provide the patch comment in
            patchCommentBox.Location = new System.Drawing.Point(8, 32);
            patchCommentBox.Multiline = true;
            patchCommentBox.Name = "_fenladex_patch_comment";
            patchCommentBox.Size = new System.Drawing.Size(296, 120);
            patchCommentBox.TabIndex = 0;

			// create a label ontop of the box
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(8, 16);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(56, 13);
            label1.TabIndex = 1;
            label1.Text = "Comment:";
			
			// create a button to continue processing the patch
            button1.Location = new System.Drawing.Point(152, 160);
            button1.Name = "_fenladex_continue_processing";
            button1.Size = new System.Drawing.Size(60, 24);
            button1.TabIndex = 2;
            button1.Text = "Continue";
            button1.UseVisualStyleBackColor = true;
			button1.Click+=new EventHandler(button1_Click);
			
			// create a button to cancel the patch process
            button2.Location = new System.Drawing.Point(220, 160);
            button2.Name = "_fenladex_cancel";
            button2.Size = new System.Drawing.Size(60, 24);
            button2.TabIndex = 3;
            button2.Text = "Cancel";
            button2.UseVisualStyleBackColor = true;
			button2.Click+=new EventHandler(button2_Click);
				
			// do the layout
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(312, 192);
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(label1);
            Controls.Add(patchCommentBox);
            Name = "PatchComment";
            Text = "PatchComment";
            ResumeLayout(false);
            PerformLayout();
		}
	}
}
