using System;
using System.Windows.Forms;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A custom generic editor usercontrol implementing infragistics.
    /// </summary>
    /// <history>
    /// E2012-6881, 18-9-2012, Separate the logic from view. 
    /// </history>
    public class GenericEditControl : UserControl
    {
        private decimal? moduleViewUsageId;
        private decimal? id;

        private System.ComponentModel.IContainer components;

        #region UITaskMainListEntitiesCore Members

        /// <summary>
        /// Constructor for the <see cref="GenericEditControl"/> detail list usercontrol.
        /// </summary>
        public GenericEditControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both keys are stored before Bind, but only moduleViewUsageId is checked there.
        /// </summary>
        public void SetDataSource(decimal? moduleViewUsageId, decimal? id)
        {
            this.moduleViewUsageId = moduleViewUsageId;
            this.id = id;
            
            Bind();
        }

        /// <summary>
        /// Bind the generated application code for the <see cref="FenladexModuleViewUsagesVEntity"/> access to the control.
        /// </summary>
        private void Bind()
        {
            // Looks up the module view usage by primary key. A missing record raises an exception
            // with a message rather than leaving an empty control.
            var moduleViewUsage = DataContext.Current.FenladexModuleViewUsagesVFactory.FetchUsingPK(this.moduleViewUsageId);

            if (moduleViewUsage == null)
            {
                throw new NullReferenceException("Please refer to the specified module view usage. Record could not be found.");
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
