/*
 * Draws the row selector cells of an Infragistics grid, putting a status icon or a one-based row
 * number in each. The grid calls BeforeCreateChildElements for each element; only row selector
 * elements are handled, and for them the default children are replaced. Add and template rows get
 * an add or changed icon, the active row gets an edit or changed icon while editing, and other
 * rows get a formatted number. An existing image child is reused between calls, while text
 * children are rebuilt on each pass.
 */
using System;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// UI element for row numbering.
    /// </summary>
    public class RowNumberUIElement : IUIElementCreationFilter
    {
        /// <summary>
        /// Constructor for RowNumberUIElement.
        /// </summary>
        public RowNumberUIElement()
        { 
        }

        #region IUIElementCreationFilter interface

        /// <summary>
        /// Implementation for AfterCreateChildElements.
        /// </summary>
        public void AfterCreateChildElements(UIElement parent)
        {
        }

        /// <summary>
        /// Creates the child elements for the first column of a data grid.
        /// </summary>
        public bool BeforeCreateChildElements(UIElement parent)
        {
            RowSelectorUIElement rowSelectorElement = parent as RowSelectorUIElement;

            if (rowSelectorElement != null)
            {
                // Both the row and the grid are taken from the element's context; the code assumes
                // a row selector always has both.
                UltraGridRow row = (UltraGridRow)rowSelectorElement.GetContext(typeof(UltraGridRow));
                UltraGrid grid = (UltraGrid)rowSelectorElement.GetContext(typeof(UltraGrid));

                // Add rows, template add rows and rows with a negative index have no meaningful
                // number, so they get an icon.
                if (row.IsAddRow || row.Index < 0 || row.IsTemplateAddRow)
                {
                    ImageUIElement imgUIElement = null;

                    // Get the image element from the cache if available.
                    //
                    if (parent.ChildElements.Count > 0)
                    {
                        // The first child is reused when it is already an image; otherwise all
                        // children are cleared so the new image does not sit beside stale text.
                        imgUIElement = parent.ChildElements[0] as ImageUIElement;

                        // The cache does not have an image element so clear the cache
                        //
                        if (imgUIElement == null)
                            parent.ChildElements.Clear();
                    }

                    //Create Image element, if cache is empty
                    //
                    if (imgUIElement == null)
                    {
                        imgUIElement = new ImageUIElement(parent, null);
                        parent.ChildElements.Add(imgUIElement);
                        imgUIElement.CenterImage = true;
                    }

                    // An add row shows the add icon until the user enters data, then the changed
                    // icon.
                    if (!row.DataChanged)
                    {
                        imgUIElement.Image = Properties.Resources.add_16_smaller;
                    }
                    else
                    {
                        imgUIElement.Image = Properties.Resources.changed_16;
                    }

                    // The image fills the selector area inside its border.
                    imgUIElement.Rect = parent.RectInsideBorders;
                }
                else
                {
                    if (row.IsActiveRow)
                    {
                        // The active row shows an icon only while one of its cells is in edit mode
                        // or it has uncommitted changes; otherwise it falls through to numbering.
                        if ((grid.ActiveCell != null && grid.ActiveCell.IsInEditMode) || row.DataChanged)
                        {
                            ImageUIElement imgUIElement = null;

                            if (parent.ChildElements.Count > 0)
                            {
                                imgUIElement = parent.ChildElements[0] as ImageUIElement;

                                if (imgUIElement == null)
                                    parent.ChildElements.Clear();
                            }

                            if (imgUIElement == null)
                            {
                                imgUIElement = new ImageUIElement(parent, null);
                                parent.ChildElements.Add(imgUIElement);
                                imgUIElement.CenterImage = true;
                            }

                            if (row.DataChanged)
                            {
                                imgUIElement.Image = Properties.Resources.changed_16;
                            }
                            else
                            {
                                imgUIElement.Image = Properties.Resources.edit_16;
                            }

                            imgUIElement.Rect = parent.RectInsideBorders;

                            // Returns early so the number is not drawn over the icon.
                            return true;
                        }
                    }

                    // Index is zero-based, so the row at Index 4 shows 5.
                    int nIndex = row.Index + 1; 

                    if ( grid.DisplayLayout.Override.AllowAddNew == AllowAddNew.TemplateOnTop ||
                         grid.DisplayLayout.Override.AllowAddNew == AllowAddNew.TemplateOnBottom ||
                         grid.DisplayLayout.Override.AllowAddNew == AllowAddNew.TemplateOnTopNewButton )
                    {
                        if (grid.ActiveRow != null)
                        {
                            // With a template add row enabled and the add row active, one is
                            // subtracted: Index 4 then shows 4 instead of 5.
                            if (grid.ActiveRow.IsAddRow)
                                nIndex -= 1;
                        }
                    }

                    // Any earlier children, including a cached image, are removed and a new text
                    // element is built every pass.
                    if (parent.ChildElements.Count > 0)
                        parent.ChildElements.Clear();

                    TextUIElement textUIElement = new TextUIElement(parent, string.Empty);

                    textUIElement.TextHAlign = HAlign.Right;
                    textUIElement.TextVAlign = VAlign.Middle;

                    parent.ChildElements.Add(textUIElement);

                    // The format uses the current culture's group separator; Index 1233 gives
                    // 1234, shown as "1,234" under en-US.
                    textUIElement.Text = nIndex.ToString("#,##0");

                    textUIElement.Rect = parent.RectInsideBorders;
                }

                // Returning true tells the grid to skip creating its default children for this
                // selector.
                return true;
            }

            // Elements other than row selectors keep the grid's default child creation.
            return false;
        }
        #endregion //IUIElementCreationFilter interface

        public static int DesiredWidth
        {
            get
            {
                // A fixed width of 25 that callers can read; nothing in this class uses it.
                return 25;
            }
        }
    }
}
