/*
 * A TabControl that raises TabPageContextMenuRequested, with the page and a screen point, when a
 * tab is right-clicked or a context menu is requested from the keyboard. It can also hide tab
 * pages and show them again in their original order. HideTabPage and ShowTabPage first snapshot
 * the page names into _tabPagesList. ShowTabPage then uses that remembered order to find where a
 * returning page belongs among the pages still shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

[System.Runtime.Versioning.SupportedOSPlatform("windows10.0")]
public class AdvancedTabControl : TabControl
{
    public event TabPageContextMenuRequestedEventHandler? TabPageContextMenuRequested;

    protected override void OnHandleCreated(System.EventArgs e)
    {
        base.OnHandleCreated(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        if (e.Button == MouseButtons.Right)
        {
            // Tabs are hit-tested in index order, and only the first tab containing the point
            // raises the event; clicks outside every tab raise nothing.
            for (int i = 0; i < TabCount; i++)
            {
                if (GetTabRect(i)
                    .Contains(e.Location))
                {
                    TabPageContextMenuRequested?.Invoke(this, new TabPageContextMenuRequestedEventArgs(TabPages[i], PointToScreen(e.Location)));
                    return;
                }
            }
        }
    }

    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
        // An LParam of -1 marks a keyboard-generated request; the double cast reads the pointer
        // safely in 64-bit processes. Mouse-generated requests, and requests with no selected tab,
        // go to the base handler.
        if (m.Msg == 123 && (int)(long)m.LParam == -1 && SelectedTab != null && SelectedIndex >= 0)
        {
            Rectangle r = this.GetTabRect(SelectedIndex);
            //
            // The context menu was generated from the keyboard, so we will show it
            // under the tab control.
            //
            TabPageContextMenuRequested?.Invoke(this, new TabPageContextMenuRequestedEventArgs(SelectedTab, PointToScreen(new Point(r.Left, r.Bottom))));
        }
        else
        {
            base.WndProc(ref m);
        }
    }

    private readonly object _listAndCountLock = new object();
    /// <summary>
    /// Page names in display order as last snapshotted; the snapshot is rebuilt only when more
    /// pages are present than at the last one, so hidden pages keep their slot.
    /// </summary>
    private List<string>? _tabPagesList;
    private int _tabPagesListCount;

    private void CacheAllTabControls()
    {
        int count = TabCount;

        // Example: with A, B, C snapshotted, hiding B drops the count to 2, so the snapshot stays
        // A, B, C; a rebuild records only the pages present at that moment.
        if (_tabPagesList == null
            || count > _tabPagesListCount)
        {
            // The count is checked again inside the lock so only one caller rebuilds, and the new
            // list is complete before it is swapped in.
            lock (_listAndCountLock)
            {
                if (_tabPagesList == null
                    || count > _tabPagesListCount)
                {
                    List<string> newList = new List<string>(count);

                    // Make the visible part part of the list.
                    for (int i = 0; i < count; i++)
                    {
                        newList.Add(TabPages[i].Name);
                    }

                    // Lastly, swap it.
                    _tabPagesList = newList;
                    _tabPagesListCount = count;
                }
            }
        }
    }

    public void HideTabPage(TabPage tabPage)
    {
        // Snapshotting before the removal keeps this page's position recorded.
        CacheAllTabControls();

        if (TabPages.ContainsKey(tabPage.Name))
        {
            TabPages.Remove(tabPage);
        }
    }

    public void ShowTabPage(TabPage tabPage)
    {
        CacheAllTabControls();

        if (!TabPages.ContainsKey(tabPage.Name))
        {
            int insertionPoint = 0;
            bool found = false;

            HashSet<string> nextNames = new HashSet<string>();

            bool act = false;

            // Collects the names that follow the page in the snapshot; a name missing from the
            // snapshot yields an empty set, so that page is appended at the end.
            foreach (string tabName in _tabPagesList!)
            {
                if (!act)
                {
                    if (tabName == tabPage.Name)
                    {
                        act = true;
                    }
                }
                else
                {
                    nextNames.Add(tabName);
                }
            }

            int i = 0;

            // Example: with snapshot A, B, C, D and only A and D shown, showing B meets D first at
            // index 1, giving A, B, D.
            foreach (TabPage page in TabPages)
            {
                if (nextNames.Contains(page.Name))
                {
                    insertionPoint = i;
                    found = true;

                    break;
                }

                i++;
            }

            if (!found)
            {
                insertionPoint = TabCount;
            }

            TabPages.Insert(insertionPoint, tabPage);
        }
    }
}
