/*
 * Holds the handlers and cleanup actions that the summary's other parts register: disposal of the
 * image list, toolbar and tab context menu, the subscription pair for connection status changes,
 * and the owner drawing of tabs. A successful log on reaches RefreshContentFromConnection through
 * BeginInvoke, so the refresh runs on the control's thread. Tab drawing relies on _defaultIndex
 * and on the image list filled during activation.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.PlugIns;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Authorization.PlugIns;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Defines a base summary control.
    /// </summary>
    /// <typeparam name="T0">DataSource type.</typeparam>
    /// <typeparam name="T1">Entity type.</typeparam>
    /// <typeparam name="T2">Entity factory type.</typeparam>
    /// <typeparam name="EF">Entity field collection type.</typeparam>
    /// <typeparam name="R">Relation collection type.</typeparam>
    /// <typeparam name="EI">Entity information type.</typeparam>
    public abstract partial class SummaryBase<T0, T1, T2, EF, R, EI>
        where T0 : EntityCollectionBase<T1>, new()
        where T1 : EntityBase
        where T2 : FactoryBase<T1, T0, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
        where EI : EntityInformation<T1>, new()
    {
        /// <summary>
        /// Disposes the image list.
        /// </summary>
        private void DisposeImageList()
        {
            _imageList?.Dispose();
        }
        
        private void DisposeTopToolStrip()
        {
            _topToolStrip?.Dispose();
        }

        private void DisposeTabContextMenuStrip()
        {
            _tabContextMenuStrip?.Dispose();
        }

        /// <summary>
        /// Starts following the status of the connection.
        /// </summary>
        private void SubscribeConnectionStatusChange()
        {
            // The connection manager is looked up on every call, so subscribing and unsubscribing
            // each reach whichever manager the data context returns at that moment.
            Producer.Data.DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass).StatusChange += OnConnectionStatusChange;
        }

        /// <summary>
        /// Stops following the status of the connection.
        /// </summary>
        private void UnsubscribeConnectionStatusChange()
        {
            Producer.Data.DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass).StatusChange -= OnConnectionStatusChange;
        }

        /// <summary>
        /// Refreshes the content after a successful log on.
        /// </summary>
        private void RefreshContentFromConnection()
        {
            RefreshContent(ownerClass, executionOptionsClass);
        }

        /// <summary>
        /// Shows the explanation of the tabs.
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="e">Ignored.</param>
        private void OnExplainTabsClick(object sender, EventArgs e)
        {
            ShowTabExplanation();
        }

        /// <summary>
        /// Draws a tab of the tab control.
        /// </summary>
        /// <param name="sender">Ignored.</param>
        /// <param name="e">Drawing information.</param>
        private void OnTabControlDrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                // Nothing is drawn while the tab control has no pages.
                if (TabControl.TabPages.Count > 0)
                {
                    var graphics = e.Graphics;

                    // The default tab gets a colored background. For tabs not at the left edge,
                    // the fill extends two pixels further down.
                    if (e.Index == _defaultIndex)
                    {
                        var brush = ImageUtility.TabColorBrush;

                        if (e.Bounds.X == 0)
                        {
                            graphics.FillRectangle(brush, e.Bounds);
                        }
                        else
                        {
                            graphics.FillRectangle(brush, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height + 2));
                        }
                    }

                    var tabPage = TabControl.TabPages[e.Index];

                    // A tab has an icon only when the list holds images and the page has an index
                    // set; an ImageIndex of -1 means none.
                    var hasImage = TabControl.ImageList != null
                                   && TabControl.ImageList.Images != null
                                   && TabControl.ImageList.Images.Count > 0
                                   && tabPage.ImageIndex > -1;

                    // The text area is the tab rectangle shifted 18 pixels to the right to leave
                    // room for the icon. The text is centered there without wrapping.
                    var imageOffset = hasImage ? 18 : 0;

                    var tabRectangle = TabControl.GetTabRect(e.Index);
                    tabRectangle = new Rectangle(tabRectangle.X + imageOffset, tabRectangle.Y, tabRectangle.Width - imageOffset, tabRectangle.Height);

                    using (Brush textBrush = new SolidBrush(TabControl.SelectedTab.ForeColor))
                    {
                        graphics.DrawString(tabPage.Text, ImageUtility.TabFont, textBrush, tabRectangle, stringFormatCenterNoWrap);
                    }

                    if (hasImage)
                    {
                        float textWidth = TextRenderer.MeasureText(tabPage.Text, ImageUtility.TabFont).Width;
                        // The icon is drawn 18 pixels left of where the centered text starts.
                        // Example: a tab at X 100 and 120 wide with text 60 wide gives a text area
                        // from 118 that is 102 wide and a centering offset of 21, so the text
                        // starts at 139 and the icon at 121, two pixels below the tab's top.
                        var textOffset = (tabRectangle.Width - textWidth) / 2f;

                        var image = TabControl.ImageList.Images[tabPage.ImageIndex];
                        graphics.DrawImage(image, new Point(tabRectangle.X + (int)textOffset - imageOffset, tabRectangle.Y + 2));
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(
                    ownerClass,
                    executionOptionsClass,
                "draritix-exception-gui-module", FunctionCode);
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass,
                    executionOptionsClass,
                    null,
                    ex);
            }
        }
    }
}
