/*
 * Builds a dashboard page of image buttons, arranged in groups, the first time it is activated.
 * The constructor stores the groups and a function name; Activate checks the user's privilege for
 * that function, then, once only, clears the control, creates a table with three rows per group
 * and one column per item plus one extra, and fills it with caption labels and picture-box
 * buttons. Each button's event handlers swap its background and foreground images and pass clicks
 * on to its item's handler. DesiredSize reports the built table's preferred size, and Initialize
 * and Deactivate record the document manager and the activation state.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

#endregion

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A control that is also a document: its manager is handed in through Initialize, and its
    /// layout is built by Activate, not by the constructor.
    /// </summary>
    public abstract class Dashboard : Control, IDocument
    {
        /// <summary>
        /// Stays true until Activate has placed every group without an exception, so a build that
        /// throws is tried again on the next activation.
        /// </summary>
        private bool shouldInitialize = true;
        private bool isActivated = false;

        /// <summary>
        /// Null until Activate first creates it; DesiredSize falls back to a fixed size while it is
        /// null.
        /// </summary>
        private DBLayoutPanel
            layoutPanel;

        /// <summary>
        /// Function name passed to the privilege check and to both add-in events.
        /// </summary>
        private readonly string
            function;

        public Dashboard(
            DashboardGroupCollection dashboardGroups,
            string function)
        {
            // A null argument becomes an empty collection, so Activate can loop over the groups
            // with no null check; with no groups it builds a table of zero rows and five columns.
            if (dashboardGroups == null)
            {
                DashboardGroups = new DashboardGroupCollection();
            }
            else
            {
                DashboardGroups = dashboardGroups;
            }

            this.function = function;
        }

        public DashboardGroupCollection DashboardGroups
        {
            get;
            private set;
        }

        public Size DesiredSize
        {
            get 
            {
                // Before the first activation there is no panel, so a default size of 832 by 600
                // is reported.
                if (layoutPanel != null)
                {
                    return layoutPanel.PreferredSize;
                }

                return new Size(832, 600);
            }
        }

        public void Activate()
        {
            try
            {
                bool canExecute;
                bool isassignee=UtilityBase.Current.IsUserPrivileged(this.function, out canExecute);

                // The table is built only once; later activations go straight to marking the
                // dashboard active.
                if (shouldInitialize)
                {
                    UtilityBase.Current.RaiseAddInEvent("AfterLayouting", function, this);
                    // Clearing first removes any panel left by an earlier build that threw part
                    // way, so a retry does not add a second panel.
                    Controls.Clear();

                    const int lineHeight = 36;
                    Size buttonSize = new Size(150, 30);
                    // Both background images are loaded once per build and captured by the hover
                    // and leave handlers of every button.
                    Image pictureBackgroundImage =
                        Properties.Resources.dashboard_button_background;
                    Image
                        pictureBackgroundHoverImage =
                            Properties.Resources.dashboard_button_background_hover;

                    // Each group takes three rows: a caption row, a row whose cells hold the
                    // buttons, and a row for the item captions.
                    int rowCount = DashboardGroups.Count * 3; // Group + items + item captions
                    // Starts at four columns and widens to the largest group's item count, plus
                    // the extra column below; groups of 3 and 6 items give max(4, 3, 6) = 6, then
                    // 7 columns.
                    int columnCount = 4;

                    foreach (var dbg in DashboardGroups)
                    {
                        if (dbg.Count > columnCount)
                        {
                            columnCount = dbg.Count;
                        }
                    }

                    columnCount += 1; // Add weight column.

                    layoutPanel = new DBLayoutPanel();
                    layoutPanel.Dock = DockStyle.Fill;

                    Controls.Add(layoutPanel);

                    layoutPanel.ColumnCount = columnCount;
                    // Every column, the extra one included, gets a percent style.
                    for (int columnIndex = 0;
                         columnIndex < columnCount;
                         columnIndex++)
                    {
                        ColumnStyle csAbsolute = new ColumnStyle();
                        csAbsolute.SizeType = SizeType.Percent;

                        int
                            popupColIndex =
                                layoutPanel.ColumnStyles.Add(csAbsolute);
                    }

                    layoutPanel.RowCount = rowCount;
                    for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                    {
                        RowStyle csAbsolute = new RowStyle();

                        // The group caption rows and the item caption rows are fixed at 40 pixels;
                        // the button rows share the rest as percent rows.
                        int relIndex = rowIndex % 3;
                        // With two groups there are six rows: rows 0 and 3 hold group captions, 1
                        // and 4 hold buttons, 2 and 5 hold item captions.
                        switch (relIndex)
                        {
                            case 0:
                            case 2:
                                csAbsolute.SizeType = SizeType.Absolute;
                                csAbsolute.Height = 40;
                                break;

                            case 1:
                                csAbsolute.SizeType = SizeType.Percent;
                                break;
                        }

                        int
                            popupColIndex =
                                layoutPanel.RowStyles.Add(csAbsolute);
                    }

                    // At the top of each group rowIdx is that group's caption row, a multiple of
                    // three; colIdx counts the items placed so far in the group.
                    int rowIdx = 0;
                    int colIdx = 0;

                    foreach (DashboardGroup dbg in DashboardGroups)
                    {
						
						AdvancedLabel
							AdvancedLabelLabel = new AdvancedLabel();

						AdvancedLabelLabel.Anchor =
							(System.Windows.Forms.AnchorStyles.Top |
							 System.Windows.Forms.AnchorStyles.Left);
						AdvancedLabelLabel.AutoSize = true;
						// Group and item labels are translation keys, resolved through the data
						// context before display.
						AdvancedLabelLabel.Text = DataContext.Current.GetTranslation(dbg.Label);
						AdvancedLabelLabel.Font = new Font(
							AdvancedLabelLabel.Font.FontFamily, 
							12f,
							FontStyle.Regular);
						layoutPanel.Controls.Add(AdvancedLabelLabel, colIdx, rowIdx);
						// The group caption spans every column of the table, the extra one
						// included.
						layoutPanel.SetColumnSpan(AdvancedLabelLabel, columnCount);

						// Moves to this group's button row.
						rowIdx += 1;

                        foreach (DashboardItem dbi in dbg)
                        {
							PictureBox
								pictureBackground = new PictureBox();

							pictureBackground.BackgroundImage = pictureBackgroundImage;
							pictureBackground.BackgroundImageLayout = 
								ImageLayout.Stretch;
							pictureBackground.SizeMode = 
								PictureBoxSizeMode.CenterImage;
							// Minimum, maximum and current size are all set to 150 by 30, so every
							// button keeps that size whatever its cell's size.
							pictureBackground.MinimumSize =
								pictureBackground.MaximumSize =
								pictureBackground.Size = buttonSize;
                            // The item is kept in Tag so the shared handlers below can tell from
                            // the sender alone which item was hit.
                            pictureBackground.Tag = dbi;

                            // At rest the small image is shown; the large one is used only when
                            // there is no small image.
                            if (dbi.SmallImage!=null)
                            {
                                pictureBackground.Image = dbi.SmallImage;
                            }
                            else if (dbi.LargeImage != null)
                            {
                                pictureBackground.Image = dbi.LargeImage;
                            }

                            // Pressing shows the click background; releasing goes back to the
                            // hover background, as the pointer is still over the button.
                            pictureBackground.MouseDown += new MouseEventHandler(
                                delegate(object sender, MouseEventArgs e)
                            {
                                PictureBox
                                    pb = UtilityBase.Current.AsType<PictureBox>(sender);

                                if (pb != null)
                                {
                                    pb.BackgroundImage =
                                        Properties.Resources.
                                        dashboard_button_background_click;
                                }
                            });
                            pictureBackground.MouseUp += new MouseEventHandler(
                            delegate(object sender, MouseEventArgs e)
                            {
								PictureBox
									pb = UtilityBase.Current.AsType<PictureBox>(sender);

                                if (pb != null)
                                {
                                    pb.BackgroundImage =
                                        Properties.Resources.
                                        dashboard_button_background_hover;
                                }
                            });
                            // A click is passed on to the item's own Click handler with the item
                            // in the event arguments; an item without a handler does nothing.
                            pictureBackground.Click += new EventHandler(
                            delegate(object sender, EventArgs e)
                            {
                                PictureBox
                                    pb = UtilityBase.Current.AsType<PictureBox>(sender);

                                if (pb != null)
                                {
                                    DashboardItem
                                        dashboardItem = 
                                            UtilityBase.Current.AsType<DashboardItem>(pb.Tag);

                                    if (dashboardItem != null)
                                    {
                                        if (dashboardItem.Click != null)
                                        {
                                            dashboardItem.Click.Invoke(
                                                sender, new DashboardItemClickEventArgs(dashboardItem));
                                        }
                                    }
                                }
                            });
                            // Hovering switches to the hover background and, if the item has one,
                            // to its large image.
                            pictureBackground.MouseHover += new EventHandler(
                                delegate(object sender, EventArgs e)
                                {
                                    PictureBox
                                        pb = UtilityBase.Current.AsType<PictureBox>(sender);

                                    if (pb != null)
                                    {
                                        DashboardItem
                                            dashboardItem =
                                                UtilityBase.Current.AsType<DashboardItem>(pb.Tag);

                                        if (dashboardItem != null)
                                        {
                                            pb.BackgroundImage = pictureBackgroundHoverImage;

                                            if (dashboardItem.LargeImage != null)
                                            {
                                                pb.Image =
                                                    dashboardItem.LargeImage;
                                            }
                                        }
                                    }
                                });
                            // Leaving restores the normal background and the small image; an item
                            // that has only a large image keeps showing it.
                            pictureBackground.MouseLeave += new EventHandler(
                                delegate(object sender, EventArgs e)
                                {
                                    PictureBox
                                        pb = UtilityBase.Current.AsType<PictureBox>(sender);

                                    if (pb != null)
                                    {
                                        DashboardItem
                                            dashboardItem =
                                                UtilityBase.Current.AsType<DashboardItem>(pb.Tag);

                                        if (dashboardItem != null)
                                        {
                                            pb.BackgroundImage = pictureBackgroundImage;

                                            if (dashboardItem.SmallImage != null)
                                            {
                                                pb.Image =
                                                    dashboardItem.SmallImage;
                                            }
                                        }
                                    }
                                });

                            // Each item takes the next column of the button row, so the third item
                            // of a group lands in column 2.
                            layoutPanel.Controls.Add(
                                pictureBackground,
                                colIdx, rowIdx);


							AdvancedLabel
								AdvancedLabelCell = new AdvancedLabel();

							AdvancedLabelCell.Anchor = (
								(System.Windows.Forms.AnchorStyles.Top |
								 System.Windows.Forms.AnchorStyles.Left));
							// The minimum width matches the 150-pixel button above it.
							AdvancedLabelCell.MinimumSize = new System.Drawing.Size(150, 20);
							AdvancedLabelCell.Text = DataContext.Current.GetTranslation(dbi.Label);
							AdvancedLabelCell.TextAlign = 
								System.Drawing.ContentAlignment.BottomLeft;

							// The item's caption goes in the next row, which is the last row of
							// this group, under the button.
							layoutPanel.Controls.Add(AdvancedLabelCell, colIdx, rowIdx+1);

							colIdx += 1;
                        }

                        // After each group the column goes back to 0 and the row moves past the
                        // percent row of the buttons and the 40-pixel row of their captions.
                        colIdx = 0;
                        rowIdx += 2;
                    }

                    // Cleared only after every group is placed, so an exception above leaves the
                    // table to be rebuilt next time.
                    shouldInitialize = false;

                    // Add-ins are told again once the table is complete, with the same event name
                    // and function.
                    UtilityBase.Current.RaiseAddInEvent("AfterLayouting", function, this);
                }
                // The activation flag is set whether or not the table was rebuilt; Deactivate
                // clears it.
                if (!isActivated)
                {
                    isActivated = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are handed to the shared handler with display turned off, not
                // rethrown from Activate.
                const bool showUnhandledExceptions = false;

                UtilityBase.Current.HandleUnexpectedException(
                    ex,
                    showUnhandledExceptions);
            }
        }

        public bool Deactivate()
        {
            // Always allows deactivation and only clears the activation flag; the built table is
            // kept for the next Activate.
            isActivated = false;

            return true;
        }

        public void Initialize(IDocumentManager documentManager)
        {
            // Stores the manager hosting this document; the layout code above does not read it.
            DocumentManager = documentManager;
        }

        public IDocumentManager DocumentManager { get; private set; }
    }
}
