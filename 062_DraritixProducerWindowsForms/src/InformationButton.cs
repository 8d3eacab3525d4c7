/*
 * Shows an information icon in a fixed 20x20 control. When the mouse enters the icon, a tooltip
 * with the translated InfoText appears beside it, moved left where needed so its right side stays
 * on the virtual screen. The tooltip is created on the first hover and reused after that, and
 * leaving the icon hides it. The icon comes from the application utility, or from a bundled
 * resource when that lookup throws, and DeviatingImage can override it.
 */
using Infragistics.Win;
using Draritix.Data;
using Draritix.Producer.Data;
using Microsoft.Win32;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public class InformationButton : UserControl
    {
        private PictureBox pictureBox;

        private Infragistics.Win.ToolTip tipInfo;

        /// <summary>
        /// Used as a translation key on each hover; if the translation lookup throws, the raw text
        /// is shown.
        /// </summary>
        public string InfoText { get; set; }

        private Image deviatingImage;

        public Image DeviatingImage
        {
            get
            {
                return deviatingImage;
            }

            set
            {
                deviatingImage = value;

                try
                {
                    // Setting null restores the application's default icon rather than leaving the
                    // box empty.
                    pictureBox.Image = (deviatingImage ?? UtilityBase.Current.InformationButtonImage);
                }
                catch (Exception)
                {
                    pictureBox.Image = Properties.Resources.help_16;
                }

            }
        }

        public InformationButton()
        {
            // Equal minimum, maximum and size keep the control at 20x20 whatever the layout asks.
            this.MinimumSize = this.MaximumSize = this.Size = new Size(20, 20);
            this.TabStop = true;

            pictureBox = new PictureBox();

            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();

            this.SuspendLayout();

            try
            {
                pictureBox.Image = UtilityBase.Current.InformationButtonImage;
            }
            catch (Exception)
            {
                pictureBox.Image = Properties.Resources.help_16;
            }

            pictureBox.Dock = DockStyle.Fill;
            // Any image is stretched to fill the 20x20 area.
            pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox.TabStop = true;

            pictureBox.MouseLeave += pictureBox_MouseLeave;
            pictureBox.MouseEnter += pictureBox1_MouseEnter;

            this.Controls.Add(pictureBox);

            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();

            this.ResumeLayout(false);
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            try
            {

                // A shown tooltip is hidden first so that new text and a new position take effect
                // when it is shown again.
                if (tipInfo != null)
                {
                    tipInfo.Hide();
                }
                else
                {
                    tipInfo = new Infragistics.Win.ToolTip(this);

                    tipInfo.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.Default;
                    tipInfo.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.WindowsForms;
                }

                // localized info text
                try
                {
                    tipInfo.ToolTipText = Draritix.Producer.Data.DataContext.Current.GetTranslation(this.InfoText);
                }
                catch (Exception)
                {

                    tipInfo.ToolTipText = this.InfoText;
                }

                Point point = PointToScreen(pictureBox.Location);
                // The tip is placed one control width to the right of the icon and 8 pixels
                // higher.
                point.X = point.X + this.Width;
                point.Y = point.Y - 8;

                // The right edge of the virtual screen is its width plus its left offset; for
                // example, a left offset of -1920 and a width of 3840 give an edge at 1920.
                var virtualScreenWidth = SystemInformation.VirtualScreen.Width +
                                         SystemInformation.VirtualScreen.Left;
                var requiredSize = tipInfo.CalcRequiredSize();

                if (point.X + requiredSize.Width > virtualScreenWidth)
                {
                    // With the edge at 1920, a tip 300 wide and X at 1800, the tip would end at
                    // 2100, so X becomes 1620; it never goes below 0.
                    point.X = Math.Max(0, virtualScreenWidth - requiredSize.Width);
                }

                tipInfo.Show(point);
            }
            catch (Exception exception)
            {

                // Errors while hovering are passed to the shared handler instead of escaping from
                // the mouse event.
                bool handled = UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        void pictureBox_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (tipInfo != null)
                {
                    tipInfo.Hide();
                }

            }
            catch (Exception exception)
            {

                bool handled = UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }
    

    }
}
