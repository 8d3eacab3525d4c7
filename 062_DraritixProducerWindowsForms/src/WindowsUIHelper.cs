/*
 * Collects static Windows Forms helpers for a desktop client. They cover native window calls for
 * focus, repaint suppression and dark-mode theming, building tool strips and text box context
 * menus, and parent lookup across Windows Forms and WPF hosting boundaries. They also compose
 * bitmaps with borders, overlays and icons, and pick logos and file-type images from embedded
 * resources. The border and overlay builders share a derived-image cache keyed on the source image
 * plus a text key, so a repeated request returns the bitmap composed earlier. Theming starts at
 * ApplyThemeToControlTree, walks the tree through ApplyThemeToControl, hooks ControlAdded so later
 * children are themed too, and uses SetWindowTheme and DWM calls for parts that Windows draws
 * itself. Static fields hold a trace owner and execution options for handlers that have no caller
 * context, and lazily built application icons that FlushApplicationIconCache clears.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// All members are static, so every field below is shared by all callers and threads of the
  /// process.
  /// </summary>
  public static class WindowsUIHelper
  {
    /// <summary>
    /// Read once when the type is initialised; IsForegroundWindowOwnedByThisProcess compares the
    /// process that owns the foreground window against it.
    /// </summary>
    static readonly int iiiCurrentProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;
    /// <summary>
    /// This owner and the options below are used for tracing from event handlers and resource
    /// loaders that get no caller context, such as the context menu Opening handler, the theming
    /// callbacks and LoadResourceBytes.
    /// </summary>
    static readonly GlobalState iiiOwner = GlobalState.ForAuto();
    static readonly ExecutionOptions iiiExecutionOptions = ProducerExecutionOptions.GetExecutionOptions(iiiOwner, null, null, false);
    /// <summary>
    /// Set by the first ClaimSystemEventsForCurrentThread call and never reset, so every later
    /// call, from any thread, returns without claiming again.
    /// </summary>
    static bool iiiIsProcessOwnedEventHandlerActive;

    /// <summary>
    /// GetProcessorId and GetPhysicalCoreCount hand these values out as they stand.
    /// </summary>
    static string iiiProcessorDescriptorEnhanced = null;
    static int? iiiPhysicalProcessorCoreCount = null;

    /// <summary>
    /// Determines whether the foreground window is owned by this process.
    /// </summary>
    public static bool IsForegroundWindowOwnedByThisProcess()
    {
      // GetForegroundWindow can return zero, for instance while activation is moving between
      // windows; that case is reported as not owned rather than compared.
      var hForeground = GetForegroundWindow();

      if (IntPtr.Zero == hForeground)
      {
        return false;
      }

      int ignored;

      // The out parameter receives the id of the process that created the window; the thread id
      // returned by the call is not needed.
      GetWindowThreadProcessId(hForeground, out ignored);

      // A foreground window of any other application yields a different process id and therefore
      // false.
      return ignored == iiiCurrentProcessId;
    }

    /// <summary>
    /// Claims the Windows Forms system event handlers once, by touching the parts of the framework
    /// that register them.
    /// </summary>
    /// <param name="owner">Owner of the activity.</param>
    /// <param name="executionOptions">Execution options of the caller.</param>
    public static void ClaimSystemEventsForCurrentThread(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Once the flag is set, every later call is a no-op, even when some of the claims below
      // failed; a failed subject is not retried.
      if (iiiIsProcessOwnedEventHandlerActive)
      {
        return;
      }

      // The flag is raised before the claims run, so a re-entrant call made from inside one of the
      // claims also returns at once.
      iiiIsProcessOwnedEventHandlerActive = true;

      DraritixTrace.WriteLine(owner, executionOptions, $"Claim the system event handlers of the framework for thread {Environment.CurrentManagedThreadId}.", "itgensev001");

      var claimed = 0;

      // Each entry pairs a name for the log with an action that creates or reads a framework
      // object. The actions run in array order and do not depend on each other, so their order can
      // change without effect on the result.
      var toolstrip = new (string Name, Action Claim)[]
      {
          ("ToolStrip", () =>
          {
            // The strip and its single text item are disposed at the end of the lambda, so nothing
            // created here stays alive; only the work done while constructing them remains.
            using var ts = new ToolStrip();
            ts.Items.Add(".");
          }),
          ("ToolTip", () =>
          {
            using var tt = new ToolTip();
          }),
          ("ToolStripManager", () => _ = ToolStripManager.VisualStylesEnabled),
          ("VisualStyleRenderer", () => _ = System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported),
          ("SystemInformation", () => _ = SystemInformation.HighContrast),
          ("SystemColors", () => _ = SystemColors.Control.ToArgb()),
          ("Screen", () => _ = Screen.AllScreens.Length),
          ("Screen.WorkingArea", () =>
          {
            // PrimaryScreen is nullable, so WorkingArea is read only when a primary screen exists;
            // otherwise the entry completes without touching it and still counts as claimed.
            var primary = Screen.PrimaryScreen;
            if (primary != null)
            {
              _ = primary.WorkingArea;
            }
          }),
      };

      foreach (var entry in toolstrip)
      {
        // A failing claim is logged as a warning and skipped, so one broken subject does not stop
        // the rest. claimed counts only completed actions; if the Screen entry throws, for
        // example, it ends at 7 of the 8 entries.
        try
        {
          entry.Claim();
          claimed++;
        }
        catch (Exception ex)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Claiming the system event handlers of {entry.Name} failed with: {ex}.", "itgensev003", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
        }
      }

      // The count appears both formatted with thousands separators in the message and as a
      // separate trace argument.
      DraritixTrace.WriteLine(owner, executionOptions, $"Claimed the system event handlers of {claimed:N0} subjects of the framework.", "itgensev002", null, null, null, claimed);
    }

    /// <summary>
    /// Builds tool tip text from an optional base text and an optional function code; as a side
    /// effect it makes a menu item show its shortcut keys. Example: tipText "Save" and functionCode
    /// "F7" give "Save", two new lines, the translated function label, the translated colon
    /// separator, a space and "F7". With both empty the result is an empty string, never null.
    /// </summary>
    public static string AddTipTextWithFunction(GlobalState owner, ExecutionOptions executionOptions, string tipText, string functionCode, object component)
    {
      // 128 is only the starting capacity; the builder grows when the texts are longer.
      var result = new StringBuilder(128);

      if (!string.IsNullOrEmpty(tipText))
      {
        result.Append(tipText);
      }

      // Add other control types which may be eventually resolved.
      if (component != null)
      {
        // Menu items get their shortcut keys shown. The four other tool strip and tab types listed
        // below are accepted silently, and any other component type only causes a warning; the
        // text is still built and returned in every case.
        if (component is ToolStripMenuItem menuItem)
        {
          menuItem.ShowShortcutKeys = true;
        }
        else if (!(component is ToolStripDropDownButton || component is ToolStripSplitButton || component is TabPage || component is ToolStripButton))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Components of type {component.GetType().Name} can not yet be handled for adding additional tool tip information.", "itgenube328", null, null, null, null, LoggingLevel.Warning);
        }
      }

      if (!string.IsNullOrEmpty(functionCode))
      {
        // The blank line between the two parts goes in only when a base text precedes it; a
        // function code on its own starts the text directly.
        if (result.Length > 0)
        {
          result.Append(Environment.NewLine);
          result.Append(Environment.NewLine);
        }

        // Both the label and the separator come from the translations, so the separator can differ
        // per language; a space always precedes the function code.
        result.AppendFormat("{0}{1} {2}", DataContext.Current.Translations.fenladex_function_label, DataContext.Current.Translations.fenladex_colon_as_separator, functionCode);
      }

      return result.ToString();
    }

    [return: NotNullIfNotNull("text")]
    public static string EscapeFormattedText(string text)
    {
      if (text == null)
      {
        return null;
      }

      return text
        .Replace("&", "&amp;")
        .Replace("<", "&lt;")
        .Replace(">", "&gt;");
    }

    /// <summary>
    /// Shows the elevation shield on a button; a null button is ignored.
    /// </summary>
    public static void AddShieldToButton(Button button)
    {
      if (button != null)
      {
        // The shield is drawn by the native button, which happens only with FlatStyle.System; with
        // the other styles Windows Forms paints the button itself and the shield would not show.
        button.FlatStyle = FlatStyle.System;

        // Reading button.Handle creates the native window if it does not exist yet. BCM_SETSHIELD
        // with a non-zero lParam turns the shield on; the uint overload of SendMessage carries
        // these values.
        SendMessage(button.Handle, BCM_SETSHIELD, 0u, uint.MaxValue);

        // In the dark theme the button also gets the DarkMode_Explorer window theme; the handle
        // already exists at this point because of the SendMessage call above, so the theme applies
        // at once instead of waiting for HandleCreated.
        if (AppTheme.IsDark)
        {
          // The system-drawn shield graphic stays in the light theme even on a themed button.

          ApplyDarkModeWindowTheme(button, true);
        }
      }
    }

    /// <summary>
    /// Returns the Windows Forms control that holds the keyboard focus for the calling thread, or
    /// null when the focus is elsewhere.
    /// </summary>
    public static Control GetFocusedControl()
    {
      Control focusedControl = null;

      // To get hold of the focused control:

      var focusedHandle = GetFocus();

      // GetFocus only reports a window attached to the message queue of the calling thread, so on
      // a thread without a focused window the handle is zero and null is returned without a
      // lookup.
      if (focusedHandle != IntPtr.Zero)
      {
        // Note that control may be null.
        focusedControl = Control.FromHandle(focusedHandle);
      }

      return focusedControl;
    }

    /// <summary>
    /// Suspends painting for the target control by preventing it from receiving
    /// the WM_PAINT message. Nothing is drawn on the control and the screen
    /// until <see cref="ResumePainting"/> is called.
    ///
    /// Suspending painting is often needed for updating complex views, especially
    /// when controls are being added to the parent. Allowing the control to update
    /// before everything is complete often results in drawing artifacts: the control
    /// flickers or may be redrawn several times before the update is complete.
    /// </summary>
    public static void SuspendPainting(IntPtr hWnd)
    {
      // WM_SETREDRAW with a zero wParam clears the redraw flag, and it stays cleared until
      // ResumePainting. Every suspend must therefore be paired with a resume, preferably in a
      // finally block as SetTabPageText does, or the window stops updating.
      SendMessage(hWnd, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>
    /// Re-enables painting of the control which was suspended by calling
    /// <see cref="SuspendPainting"/>.
    /// </summary>
    public static void ResumePainting(IntPtr hWnd)
    {
      // Setting the redraw flag again does not repaint on its own; callers follow it with an
      // invalidation, as SetTabPageText does through RepaintWithoutErase.
      SendMessage(hWnd, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
    }

    /// <summary>
    /// Repaints the control without first erasing the background, e.g. after
    /// programmatically changed text. Child windows are not repainted.
    /// </summary>
    public static void RepaintWithoutErase(IntPtr hWnd)
    {
      // RDW_INVALIDATE marks the whole client area invalid, RDW_NOERASE skips the background erase
      // and RDW_UPDATENOW paints before the call returns. RDW_ALLCHILDREN is not given, so child
      // windows keep their pixels.
      RedrawWindow(hWnd, IntPtr.Zero, IntPtr.Zero, RDW_INVALIDATE | RDW_NOERASE | RDW_UPDATENOW);
    }

    /// <summary>
    /// Immediately paints the pending invalid areas of the window and its children.
    /// </summary>
    public static void PaintPendingNow(IntPtr hWnd)
    {
      // Without RDW_INVALIDATE nothing new becomes invalid; only areas that are already invalid
      // are painted, in the window and, through RDW_ALLCHILDREN, in its child windows.
      RedrawWindow(hWnd, IntPtr.Zero, IntPtr.Zero, RDW_UPDATENOW | RDW_ALLCHILDREN);
    }

    /// <summary>
    /// Repaints only the specified area of the control without first erasing the background.
    /// </summary>
    public static void RepaintWithoutErase(IntPtr hWnd, System.Drawing.Rectangle area)
    {
      // Converts left, top, width and height into the Win32 left, top, right, bottom form; Right
      // and Bottom are exclusive edges, matching RECT. Example: a rectangle at (8, 0) of 84 by 24
      // becomes left 8, top 0, right 92, bottom 24.
      var rect = new RECT { left = area.Left, top = area.Top, right = area.Right, bottom = area.Bottom };

      RedrawWindow(hWnd, ref rect, IntPtr.Zero, RDW_INVALIDATE | RDW_NOERASE | RDW_UPDATENOW);
    }

    /// <summary>
    /// Captures the three rectangles that shift when a tab caption changes width. These are the tab
    /// itself, the last tab (which moves when any earlier tab resizes) and the page display area
    /// (which moves when the tab rows change). An index outside the tab range gives an empty tab
    /// rectangle, and a control without tabs gives an empty last tab.
    /// </summary>
    static (System.Drawing.Rectangle Tab, System.Drawing.Rectangle LastTab, System.Drawing.Rectangle TabPage) GetTabMetrics(TabControl tabControl, int tabIndex)
    {
      var tab = tabIndex >= 0 && tabIndex < tabControl.TabCount ? tabControl.GetTabRect(tabIndex) : System.Drawing.Rectangle.Empty;
      var last = tabControl.TabCount > 0 ? tabControl.GetTabRect(tabControl.TabCount - 1) : System.Drawing.Rectangle.Empty;

      return (tab, last, tabControl.DisplayRectangle);
    }

    /// <summary>
    /// Changes the text of a tab page without the flicker of the base control,
    /// which otherwise first erases the tab area and only then draws the tabs.
    /// Instead only the affected tab region is repainted without erasing when the
    /// tab layout did not change.
    /// </summary>
    public static void SetTabPageText(TabPage tabPage, string text)
    {
      // Ordinal comparison, so a change in letter case alone still counts as a change and is
      // applied; an identical text returns at once without any repaint.
      if (string.Equals(tabPage.Text, text, StringComparison.Ordinal))
      {
        return;
      }

      // Without a parent tab control, or before its handle exists, nothing is on screen yet, so
      // the text is simply assigned.
      if (!(tabPage.Parent is TabControl tabControl) || !tabControl.IsHandleCreated)
      {
        tabPage.Text = text;
        return;
      }

      // IndexOf gives -1 when the page is not in the TabPages collection of its parent;
      // GetTabMetrics then returns an empty tab rectangle and the full repaint branch below is
      // taken.
      var tabIndex = tabControl.TabPages.IndexOf(tabPage);

      var before = GetTabMetrics(tabControl, tabIndex);

      // Redraw is off while the text is assigned, so the erase-then-draw sequence of the base
      // control never reaches the screen.
      SuspendPainting(tabControl.Handle);

      try
      {
        tabPage.Text = text;
      }
      finally
      {
        // In finally so that redraw is re-enabled even when the Text setter throws; otherwise the
        // tab control would stay frozen.
        ResumePainting(tabControl.Handle);

        // Measured after the change to learn whether the tab layout moved.
        var after = GetTabMetrics(tabControl, tabIndex);

        // Only when the tab, the last tab and the page area all kept their rectangles can the
        // repaint be limited to the one tab; any layout movement needs the whole control
        // repainted.
        if (tabIndex >= 0 && after.Tab == before.Tab && after.LastTab == before.LastTab && after.TabPage == before.TabPage)
        {
          var inflated = before.Tab;

          // Inflate grows the rectangle by 2 pixels on every side so the tab edges are included.
          // Example: a tab at (10, 2) of 80 by 20 becomes (8, 0) of 84 by 24.
          inflated.Inflate(2, 2);

          RepaintWithoutErase(tabControl.Handle, inflated);
        }
        else
        {
          RepaintWithoutErase(tabControl.Handle);
        }
      }
    }

    /// <summary>
    /// Appends a help button to a tool strip and returns through disposeAction a delegate that
    /// detaches its Click handler, or null when no button was added. The button itself stays on the
    /// strip; the delegate only removes the handler.
    /// </summary>
    public static void CreateHelpToolstripButton(GlobalState owner, ExecutionOptions executionOptions, Form parentFormForToolStrip, ToolStrip toolStrip, string helpTopicName, out Action disposeAction)
    {
      try
      {
        // An empty or null help topic adds nothing and yields a null delegate.
        if (!string.IsNullOrEmpty(helpTopicName) && toolStrip.Items.Count >= 0)
        {
          // The separator goes in only after existing items, and AddSeperatorIfNeeded adds none
          // when the last item already is a separator.
          if (toolStrip.Items.Count >= 1)
          {
            AddSeperatorIfNeeded(toolStrip);
          }

          // The caption is the translated help text and the image is the 16 pixel help resource.
          var helpButton = new ToolStripButton(DataContext.Current.Translations.fenladex_help, Resources.help_16);

          // The handler captures owner, executionOptions and the topic, so help opens with the
          // context of the caller that built the button.
          EventHandler eh = (sender, e) =>
          {
            UtilityBase.Current.OpenHelp(owner, executionOptions, helpTopicName);
          };

          helpButton.Click += eh;

          // The delegate holds the same eh instance that was attached, which is what lets the -=
          // remove exactly this handler.
          disposeAction = () => helpButton.Click -= eh;

          toolStrip.Items.Add(helpButton);
        }
        else
        {
          disposeAction = null;
        }
      }
      catch (Exception ex)
      {
        // On any failure no delegate is returned, and the exception goes to the central handler
        // instead of reaching the caller.
        disposeAction = null;

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Builds a text box context menu with undo, cut, copy, paste, delete and select all, with
    /// separators after undo and after delete. Returns null when either argument is null. Handlers
    /// are not attached here directly: each attach and detach pair is handed to
    /// controller.RegisterEventHandler.
    /// </summary>
    public static ContextMenuStrip SetEditControlCustomContextMenu(IGenericUIComponent controller, TextBoxBase tb)
    {
      if (tb != null && controller != null)
      {
        var menuStrip = new ContextMenuStrip();

        var menuItemUndo = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_undo, Resources.Edit_UndoHS);

        // Each item handler captures tb, so the menu only ever acts on the text box it was built
        // for.
        EventHandler eh = (sender, e) =>
        {
          tb.Undo();
        };

        controller.RegisterEventHandler(() => menuItemUndo.Click += eh, () => menuItemUndo.Click -= eh);

        menuItemUndo.ShortcutKeys = Keys.Control | Keys.Z;
        // Every item sets its back colour to the known Control colour instead of inheriting the
        // strip colour.
        menuItemUndo.BackColor = Color.FromKnownColor(KnownColor.Control);

        menuStrip.Items.Add(menuItemUndo);

        menuStrip.Items.Add(new ToolStripSeparator());

        var menuItemCut = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_cut, Resources.cut_16);

        EventHandler eh2 = (sender, e) =>
        {
          tb.Cut();
        };

        controller.RegisterEventHandler(() => menuItemCut.Click += eh2, () => menuItemCut.Click -= eh2);

        menuItemCut.ShortcutKeys = Keys.Control | Keys.X;
        menuItemCut.BackColor = Color.FromKnownColor(KnownColor.Control);

        menuStrip.Items.Add(menuItemCut);

        var menuItemCopy = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_copy, Resources.copy_16);

        EventHandler eh3 = (sender, e) =>
        {
          tb.Copy();
        };

        controller.RegisterEventHandler(() => menuItemCopy.Click += eh3, () => menuItemCopy.Click -= eh3);

        menuItemCopy.ShortcutKeys = Keys.Control | Keys.C;
        menuItemCopy.BackColor = Color.FromKnownColor(KnownColor.Control);

        menuStrip.Items.Add(menuItemCopy);

        var menuItemPaste = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_paste, Resources.paste_16);

        EventHandler eh4 = (sender, e) =>
        {
          tb.Paste();
        };

        controller.RegisterEventHandler(() => menuItemPaste.Click += eh4, () => menuItemPaste.Click -= eh4);

        menuItemPaste.ShortcutKeys = Keys.Control | Keys.V;
        menuItemPaste.BackColor = Color.FromKnownColor(KnownColor.Control);

        menuStrip.Items.Add(menuItemPaste);

        var menuItemDelete = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_delete_button, Resources.delete_16);

        EventHandler eh5 = (sender, e) =>
        {
          // Delete rebuilds Text without the selection instead of going through the clipboard, so
          // the clipboard keeps its content. Example: "abcdef" with start 2 and length 3 becomes
          // "abf" and the caret is put back at 2. With nothing selected, Remove with length 0
          // leaves the text unchanged.
          var start = tb.SelectionStart;
          var length = tb.SelectionLength;

          tb.Text = tb.Text.Remove(start, length);

          // Assigning Text can move the caret, so the saved start is restored to keep it where the
          // deleted span began.
          tb.SelectionStart = start;
        };

        controller.RegisterEventHandler(() => menuItemDelete.Click += eh5, () => menuItemDelete.Click -= eh5);

        // Delete is the only item without a shortcut key.
        menuItemDelete.BackColor = Color.FromKnownColor(KnownColor.Control);

        menuStrip.Items.Add(menuItemDelete);

        menuStrip.Items.Add(new ToolStripSeparator());

        var menuItemSelectAll = new ToolStripMenuItem(DataContext.Current.Translations.fenladex_select_all, Resources.select_all_16);

        EventHandler eh6 = (sender, e) =>
        {
          tb.SelectAll();
        };

        controller.RegisterEventHandler(() => menuItemSelectAll.Click += eh6, () => menuItemSelectAll.Click -= eh6);

        menuItemSelectAll.ShortcutKeys = Keys.Control | Keys.A;
        menuItemSelectAll.BackColor = Color.FromKnownColor(KnownColor.Control);

        menuStrip.Items.Add(menuItemSelectAll);

        // Runs each time the menu opens, so the item states reflect the text box at that moment
        // rather than when the menu was built.
        CancelEventHandler menuOpeningEventHandler = (o, args) =>
        {
          // So menu button operations are immediately possible.
          tb.Focus();

          menuItemUndo.Enabled = tb.CanUndo;
          // Cut, copy and delete share one condition: they are enabled only while some text is
          // selected.
          menuItemCopy.Enabled = menuItemCut.Enabled = menuItemDelete.Enabled = tb.SelectedText.Length > 0;
          // Paste depends on the clipboard holding text; the check uses the class-wide trace owner
          // and options because this handler has no caller context.
          menuItemPaste.Enabled = UtilityBase.Current.ClipboardContainsText(iiiOwner, iiiExecutionOptions, "itgenwcb055");
          // Select all only needs the text box to contain any text.
          menuItemSelectAll.Enabled = tb.Text.Length > 0;
        };

        // The Opening handler is registered through the controller too, in the same way as the
        // item handlers.
        controller.RegisterEventHandler(() => menuStrip.Opening += menuOpeningEventHandler, () => menuStrip.Opening -= menuOpeningEventHandler);

        return menuStrip;
      }

      return null;
    }

    /// <summary>
    /// Counts the available items below a tool strip item and hides drop-downs whose whole subtree
    /// has none. A leaf counts 1 when available and 0 otherwise; separators count 0, so a drop-down
    /// holding only separators is hidden. Example: a drop-down with one available item, a separator
    /// and a nested drop-down whose two children are unavailable gets count 1. The nested drop-down
    /// is hidden and the outer one is shown.
    /// </summary>
    public static int MaintainVisibilityToolStripItem(GlobalState owner, ExecutionOptions executionOptions, object item)
    {
      if (item == null)
      {
        return 0;
      }

      var count = 0;

      // Tested before the ToolStripItem case because ToolStripDropDownItem derives from it;
      // reversing the order would count drop-downs as leaves and never recurse.
      if (item is ToolStripDropDownItem)
      {
        var dropDown = item as ToolStripDropDownItem;

        if (dropDown.HasDropDownItems)
        {
          foreach (var child in dropDown.DropDownItems)
          {
            // Depth first: children are counted, and their Visible set, before the parent decides
            // its own visibility.
            count += MaintainVisibilityToolStripItem(owner, executionOptions, child);
          }

          // Only drop-downs that have children get Visible changed; leaves and empty drop-downs
          // are counted but left alone. Setting Visible also overrides an earlier hidden state, so
          // a drop-down with an available child is shown again.
          dropDown.Visible = count != 0;

          return count;
        }

        // Available is read rather than Visible, because Visible on a tool strip item also reports
        // false while its owner is not shown, which would make every closed menu count as empty.
        if (dropDown.Available)
        {
          return 1;
        }

        return 0;
      }

      if (item is ToolStripSeparator)
      {
        return 0;
      }

      if (item is ToolStripItem ts)
      {
        if (ts.Available)
        {
          return 1;
        }

        return 0;
      }

      // Objects that are not tool strip items stop the walk with an exception, which passes
      // through every recursive level to the caller.
      throw new DraritixSystemException(owner, executionOptions, "itgenube072", $"Unsupported items control '{item.GetType()}'.");
    }

    /// <summary>
    /// Runs MaintainVisibilityToolStripItem on each top-level item and hides the whole menu strip
    /// when nothing in it is available. A null strip gives 0 and changes nothing.
    /// </summary>
    public static int MaintainVisibilityMenuStrip(GlobalState owner, ExecutionOptions executionOptions, MenuStrip menuStrip)
    {
      if (menuStrip != null)
      {
        var count = 0;

        foreach (var item in menuStrip.Items)
        {
          count += MaintainVisibilityToolStripItem(owner, executionOptions, item);
        }

        menuStrip.Visible = count != 0;

        return count;
      }

      return 0;
    }

    /// <summary>
    /// Finds the parent control (or UI element) of the control of a certain type.
    /// </summary>
    public static T FindParentOrSelf<T>(GlobalState owner, ExecutionOptions executionOptions, Control ctl2)
    {
      // Climb owner hierarchy until root.

      for (var ctl = ctl2; ctl != null; ctl = ctl.Parent)
      {
        // The start control is tested first, so a control of type T returns itself. T may be any
        // type, interfaces included, because the check is a runtime type test.
        if (ctl is T t)
        {
          return t;
        }

        // Continue in the hosting WPF element when embedded in a WindowsFormsHost.

        if (ctl.Parent == null
        && !(ctl is Form))
        {
          // A root without a parent that is not a form is checked by full type name for the
          // adapter that the Windows Forms integration places above controls inside a
          // WindowsFormsHost. That type is internal, so it can only be matched by name and reached
          // by reflection.
          if (ctl.GetType().FullName == "System.Windows.Forms.Integration.WinFormsAdapter")
          {
            // internal sealed class WinFormsAdapter : Container
            var asm = typeof(WindowsFormsHost).Assembly;

            // The type is looked up in the assembly that defines WindowsFormsHost, where the
            // adapter lives.
            var elementHostType = asm.GetType("System.Windows.Forms.Integration.WinFormsAdapter");

            try
            {
              // The host is read from the private _host field. When GetField finds no such field
              // it returns null and the search ends with default(T).
              var ehHostField = elementHostType.GetField("_host", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);

              if (ehHostField is not null)
              {
                if (ehHostField.GetValue(ctl) is WindowsFormsHost ehHost)
                {
                  // WindowsFormsHost is a WPF element and not a Control, so this call binds to the
                  // DependencyObject overload and the search continues up the WPF visual tree.
                  // That overload can hand back to this one through an ElementHost, so nesting of
                  // either kind, in any order, is followed.
                  return FindParentOrSelf<T>(
                    owner, executionOptions,
                    ehHost);
                }
                else
                {
                  // The field exists but holds no WindowsFormsHost, so there is no host to
                  // continue in.
                  return default(T);
                }
              }
              else
              {
                return default(T);
              }
            }
            catch (ArgumentException ex)
            {
              // GetValue throws ArgumentException when the object does not match the field's
              // declaring type; that case is logged with exception tags and ends the search. Any
              // other exception reaches the next catch with its own trace code.
              DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the parent control failed with: {ex}. Continue without a parent control.", "itgenube368", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);

              return default(T);
            }
            catch (Exception ex)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Possibly too wide exception handler for exception: {ex}", "itgenube329", null, null, null, null, LoggingLevel.Warning);

              return default(T);
            }
          }

          // A root that is neither a form nor the adapter ends the search. A form root ends it
          // through the loop condition instead, because its Parent is null on the next step.
          return default(T);
        }
      }

      return default(T);
    }

    /// <summary>
    /// Finds the parent control (or UI element) of the control of a certain type.
    /// </summary>
    public static T FindParentOrSelf<T>(GlobalState owner, ExecutionOptions executionOptions, System.Windows.DependencyObject ctl2)
    {
      System.Windows.DependencyObject parent;

      // Climbs the WPF visual tree. At its top it leaves WPF through the ElementHost that hosts
      // the tree and continues in the Control overload.
      for (var ctl = ctl2; ctl != null; ctl = parent)
      {
        if (ctl is T t)
        {
          return t;
        }

        // Go back a level.

        parent = System.Windows.Media.VisualTreeHelper.GetParent(ctl);

        // Leave WPF through the hosting element host.
        if (parent == null)
        {
          // The presentation source of a tree inside an ElementHost is an HwndSource whose window
          // is a child of the host window. FromChildHandle walks up the native parents to the
          // first Windows Forms control, which should be the ElementHost.
          var presenter = (System.Windows.Interop.HwndSource)System.Windows.PresentationSource.FromDependencyObject(ctl);

          // Null when the element is not connected to any presentation source, for instance while
          // it is not shown; the search stops there.
          if (presenter == null)
          {
            return default(T);
          }

          // When the tree is hosted by anything other than an ElementHost, for example a plain WPF
          // window, the search ends with default(T).
          if (!(Control.FromChildHandle(presenter.Handle) is ElementHost wfhost))
          {
            return default(T);
          }

          // ElementHost is a Control, so this binds back to the Control overload, which starts by
          // testing the host itself.
          return FindParentOrSelf<T>(owner, executionOptions, wfhost);
        }
      }

      return default(T);
    }

    /// <summary>
    /// Clears and disposes the controls in the specified collection.
    /// </summary>
    public static void ClearAndDisposeControls(GlobalState owner, ExecutionOptions executionOptions, Control.ControlCollection controls)
    {
      // Null and empty collections return at once, so no array of length zero is built.
      if (controls == null
      || controls.Count == 0)
      {
        return;
      }

      // The controls are copied out because Clear empties the collection before they are disposed;
      // disposing from the copy also avoids changing the live collection while walking it.
      var copyOfControls = new Control[controls.Count];
      controls.CopyTo(copyOfControls, 0);

      controls.Clear();

      foreach (var control in copyOfControls)
      {
        try
        {
          // Each control is disposed in its own try, so one failing Dispose does not leave the
          // rest undisposed. The failure is reported as a warning with the control type added to
          // the exception data.
          control.Dispose();
        }
        catch (Exception ex)
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-type", control.GetType().FullName);

          // Just let the garbage collector handle it.

          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false, null, LoggingLevel.Warning);
        }
      }
    }

    /// <summary>
    /// Adds a seperator to the toolstrip if the last item in the collection is not a seperator yet.
    /// </summary>
    public static void AddSeperatorIfNeeded(ToolStrip toolStrip)
    {
      // Nothing is added to an empty strip or after a trailing separator, so this method never
      // places a separator first or doubles one.
      if (toolStrip != null
      && toolStrip.Items.Count > 0
      && !(toolStrip.Items[toolStrip.Items.Count - 1] is ToolStripSeparator))
      {
        toolStrip.Items.Add(new ToolStripSeparator());
      }
    }

    /// <summary>
    /// Removes the trailing separators from a toolstrip.
    /// </summary>
    public static void RemoveTrailingSeparator(ToolStrip toolStrip)
    {
      // The loop repeats while the last item is a separator, so several trailing separators are
      // all removed; a strip that holds only separators ends up empty.
      while (toolStrip != null
      && toolStrip.Items.Count > 0
      && toolStrip.Items[toolStrip.Items.Count - 1] is ToolStripSeparator)
      {
        toolStrip.Items.RemoveAt(toolStrip.Items.Count - 1);
      }
    }

    /// <summary>
    /// Adds a seperator to the toolstrip item's dropdown if the last item in the collection is not a seperator yet.
    /// </summary>
    public static void AddSeperatorIfNeeded(ToolStripDropDownItem toolStripItem)
    {
      // Same rule as the ToolStrip overload, applied to the drop-down list of a menu item or
      // drop-down button.
      if (toolStripItem != null
      && toolStripItem.DropDownItems.Count > 0
      && !(toolStripItem.DropDownItems[toolStripItem.DropDownItems.Count - 1] is ToolStripSeparator))
      {
        toolStripItem.DropDownItems.Add(new ToolStripSeparator());
      }
    }

    /// <summary>
    /// Places a label in a panel 25 pixels high, with a 16 by 16 picture on its left when the
    /// prefix type has an image. A prefix type without a case in the switches gets no image and no
    /// description, and the panel then holds only the label.
    /// </summary>
    public static Control CreateLabelWithImagePrefix(AdvancedLabel label, LabelPrefixImageType imagePrefix)
    {
      Image prefixImage = null;

      string prefixDescription;

      // The description and the image are chosen by two separate switches over the same eight
      // values; both have to be extended together when a type is added.
      switch (imagePrefix)
      {
        case LabelPrefixImageType.PhoneMobile:
          prefixDescription = DataContext.Current.Translations.fenladex_phone_mobile;
          break;
        case LabelPrefixImageType.PhoneHome:
          prefixDescription = DataContext.Current.Translations.fenladex_phone_home;
          break;
        case LabelPrefixImageType.PhoneWork:
          prefixDescription = DataContext.Current.Translations.fenladex_phone_work;
          break;
        case LabelPrefixImageType.PhoneExtension:
          prefixDescription = DataContext.Current.Translations.fenladex_phone_extension;
          break;
        case LabelPrefixImageType.PhoneFax:
          prefixDescription = DataContext.Current.Translations.fenladex_phone_fax;
          break;
        case LabelPrefixImageType.PhoneSip:
          prefixDescription = DataContext.Current.Translations.fenladex_phone_sip;
          break;
        case LabelPrefixImageType.Email:
          prefixDescription = DataContext.Current.Translations.fenladex_email;
          break;
        case LabelPrefixImageType.Url:
          prefixDescription = DataContext.Current.Translations.fenladex_url;
          break;
        default:
          prefixDescription = null;
          break;
      }

      switch (imagePrefix)
      {
        case LabelPrefixImageType.PhoneMobile:
          prefixImage = Resources.phone_mobile_16;
          break;
        case LabelPrefixImageType.PhoneHome:
          prefixImage = Resources.phone_home_16;
          break;
        case LabelPrefixImageType.PhoneWork:
          prefixImage = Resources.phone_work_16;
          break;
        case LabelPrefixImageType.PhoneExtension:
          prefixImage = Resources.phone_extension_16;
          break;
        case LabelPrefixImageType.PhoneFax:
          prefixImage = Resources.phone_fax_16;
          break;
        case LabelPrefixImageType.PhoneSip:
          prefixImage = Resources.phone_sip_16;
          break;
        case LabelPrefixImageType.Email:
          prefixImage = Resources.email_16;
          break;
        case LabelPrefixImageType.Url:
          prefixImage = Resources.url_16;
          break;
      }

      // The label fills the panel. Docking lays out the controls in reverse collection order, so
      // the picture box added after the label docks left first and the label then fills the space
      // that remains.
      label.Dock = DockStyle.Fill;

      var container = new Panel();

      container.Height = 25;

      // Padding 0 around.
      container.Margin = Padding0Around;

      // The label is added before the picture box on purpose; the docking order described above
      // depends on this order.
      container.Controls.Add(label);

      if (prefixImage != null)
      {
        var labelImage = new PictureBox();
        labelImage.Image = prefixImage;
        // SmallIconBoxSize is 16 by 16, matching the 16 pixel prefix images.
        labelImage.Size = SmallIconBoxSize;
        labelImage.Dock = DockStyle.Left;

        AutomationNaming.SetImageName(labelImage, prefixDescription);

        container.Controls.Add(labelImage);
      }

      return container;
    }

    /// <summary>
    /// Built once. Padding is a struct, so the properties below hand out copies and callers cannot
    /// change the shared values.
    /// </summary>
    static readonly Padding iiiPadding0Around = new Padding(0, 0, 0, 0);
    static readonly Padding iiiPadding3Around = new Padding(3, 3, 3, 3);
    static readonly Padding iiiPadding6Around = new Padding(6, 6, 6, 6);

    public static Padding Padding0Around => iiiPadding0Around;
    public static Padding Padding3Around => iiiPadding3Around;
    public static Padding Padding6Around => iiiPadding6Around;

    /// <summary>
    /// Uses the image's own size as the frame, so the border fits the image itself. A null image
    /// gives null.
    /// </summary>
    public static Image AddBorderToImage(GlobalState owner, ExecutionOptions executionOptions, Image originalImage)
    {
      if (originalImage == null)
      {
        return null;
      }

      return AddBorderToImage(owner, executionOptions, originalImage, originalImage.Size);
    }

    /// <summary>
    /// Read only through the size properties further down; nothing in this class writes them after
    /// initialisation.
    /// </summary>
    static Size iiiApplePhotoFrameSize = new Size(75, 75);
    static Size iiiSmallIconBoxSize = new Size(16, 16);
    static Size iiiPictureBoxSize = new Size(32, 32);
    static Size iiiFindResultBoxSize = new Size(48, 48);

    /// <summary>
    /// Draws an image fitted into a frame and, in the light theme, a frame bitmap over it; results
    /// are cached per source image and frame size. The canvas is the original fitted into the
    /// frame, while the picture is fitted into the frame scaled by 68/75 and offset by a margin of
    /// 4/75 of the frame. Example: 300 by 200 into 75 by 75 gives a 75 by 50 canvas, a picture of
    /// 68 by 45 and a 4 pixel margin.
    /// </summary>
    public static Image AddBorderToImage(GlobalState owner, ExecutionOptions executionOptions, Image originalImage, Size frameSize)
    {
      if (originalImage == null)
      {
        return null;
      }

      // The text key holds only the frame size; the source image object is the other half of the
      // cache key, so the same frame on another image is a separate entry.
      var key = StringifyFormat.FormatSafe("add-border-{0}-{1}", frameSize.Width, frameSize.Height);

      if (ImageUtility.WeakDerivedImageCache.TryGetValue<Image>(owner, executionOptions, originalImage, key, out Image frameSizeCached))
      {
        return frameSizeCached;
      }

      // The factor scales the frame before the picture is fitted into it; a 75 pixel frame becomes
      // 68 pixels.
      const double reductionFactor = (68d / 75);

      var reducedSize = ShrinkToMaximumSize(owner, executionOptions, originalImage.Size, new Size((int)(frameSize.Width * reductionFactor), (int)(frameSize.Height * reductionFactor)));

      DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Add border to image of {0:N0} x {1:N0} pixels after shrinking it to {2:N0} x {3:N0} pixels.", originalImage.Width, originalImage.Height, frameSize.Width, frameSize.Height), "itgenube330");

      // The canvas is the original fitted into the full frame; an original smaller than the frame
      // is not enlarged. Example: a 64 by 64 original in a 75 by 75 frame keeps a 64 by 64 canvas
      // and so picks the 64 pixel frame bitmap.
      Size newImageSize = ShrinkToMaximumSize(owner, executionOptions, originalImage.Size, frameSize);

      Bitmap border;

      // Frame bitmaps exist for square canvases of 16, 32, 48, 64, 75, 80, 128 and 256 pixels. Any
      // other canvas, every non-square one included, uses the 128 pixel bitmap stretched to the
      // canvas size.
      if (newImageSize.Width == 16
      && newImageSize.Height == 16)
      {
        border = Resources.kader_16;
      }
      else if (newImageSize.Width == 32
      && newImageSize.Height == 32)
      {
        border = Resources.kader_32;
      }
      else if (newImageSize.Width == 48
      && newImageSize.Height == 48)
      {
        border = Resources.kader_48;
      }
      else if (newImageSize.Width == 64
      && newImageSize.Height == 64)
      {
        border = Resources.kader_64;
      }
      else if (newImageSize.Width == 75
      && newImageSize.Height == 75)
      {
        border = Resources.kader_75;
      }
      else if (newImageSize.Width == 80
      && newImageSize.Height == 80)
      {
        border = Resources.kader_80;
      }
      else if (newImageSize.Width == 128
      && newImageSize.Height == 128)
      {
        border = Resources.kader_128;
      }
      else if (newImageSize.Width == 256
      && newImageSize.Height == 256)
      {
        border = Resources.kader_256;
      }
      else
      {
        var defaultBorder = Resources.kader_128;

        border = defaultBorder;
      }

      Bitmap newImage;

      // In the dark theme the canvas is a fresh transparent 32-bit bitmap, and no frame is drawn
      // further down.
      if (AppTheme.IsDark)
      {
        // Start from transparent pixels.

        newImage = new Bitmap(newImageSize.Width, newImageSize.Height, PixelFormat.Format32bppArgb);
      }
      else if (border.Width == newImageSize.Width && border.Height == newImageSize.Height)
      {
        // When the frame bitmap already has the canvas size, that bitmap itself becomes the
        // canvas, without a copy.
        newImage = border;
      }
      else
      {
        // Otherwise the frame is scaled to the canvas size through the Bitmap constructor, which
        // creates a new bitmap.
        newImage = new Bitmap(border, newImageSize.Width, newImageSize.Height);
      }

      using (var gContainer = Graphics.FromImage(newImage))
      {
        // Determine area for the border.

        int marginX = (int)Math.Ceiling(frameSize.Width * 4 / (double)75);
        // The margin rounds up: for a 75 pixel frame it is exactly 4 pixels, for a 100 pixel frame
        // 400/75 = 5.33 becomes 6.
        int marginY = (int)Math.Ceiling(frameSize.Height * 4 / (double)75);

        // Resize shrunken original image to custom size.
        gContainer.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
        gContainer.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        gContainer.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
        gContainer.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

        // The picture is drawn first and the frame afterwards, so the frame's pixels cover the
        // picture edges.
        gContainer.DrawImage(originalImage, marginX, marginY, reducedSize.Width, reducedSize.Height);

        // In the dark theme the light border is not drawn.

        if (!AppTheme.IsDark)
        {
          gContainer.DrawImage(border, 0, 0, newImageSize.Width, newImageSize.Height);
        }

        gContainer.Flush();
      }

      // Store for subsequent lookups in the cache.

      ImageUtility.WeakDerivedImageCache.Memorize<Bitmap>(owner, executionOptions, originalImage, key, newImage);

      // The result was stored in the cache under the original image and key, so later calls with
      // the same image and frame size return this same bitmap.
      return newImage;
    }

    /// <summary>
    /// Decodes the bytes, resizes the image to the frame and then applies the border; null bytes
    /// give null.
    /// </summary>
    public static Image AddBorderToImage(GlobalState owner, ExecutionOptions executionOptions, byte[] originalImageBytes, Size frameSize)
    {
      if (originalImageBytes == null)
      {
        return null;
      }

      return AddBorderToImage(owner, executionOptions, ImageUtility.GetResizedImage(owner, executionOptions, DataContext.Current.GetConnectionManager(owner, executionOptions), ImageUtility.GetImageFromBytes(owner, executionOptions, DataContext.Current, originalImageBytes, "add-border-to-image"), frameSize, true, true, true, true));
    }

    /// <summary>
    /// Turns an image into an icon that owns its own copy of the data. Without sizes the bitmap is
    /// used as is, or copied when the image is not a Bitmap. With one size given, the other
    /// defaults to the image's own dimension. Example: a 64 by 48 image with newSizeX 32 and no
    /// newSizeY is passed to GetResizedImage with 32 by 48.
    /// </summary>
    [return: NotNullIfNotNull("image")]
    public static Icon ConvertImageToIcon(GlobalState owner, ExecutionOptions executionOptions, Image image, string originalImageDescription, int? newSizeX = null, int? newSizeY = null)
    {
      if (image != null)
      {
        Bitmap newImage;

        if (newSizeX == null && newSizeY == null)
        {
          if (image is Bitmap bitmapHit)
          {
            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Use existing image '{0}' as icon.", originalImageDescription), "itgenube331");

            newImage = bitmapHit;
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Create new bitmap icon from image '{0}'.", originalImageDescription), "itgenube332");

            newImage = new Bitmap(image);
          }
        }
        else
        {
          newSizeX = newSizeX ?? image.Width;
          newSizeY = newSizeY ?? image.Height;

          DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Create bitmap icon from '{0}' after resizing to {1}x{2}.", originalImageDescription, newSizeX, newSizeY), "itgenube333");

          newImage = ImageUtility.GetResizedImage(owner, executionOptions, DataContext.Current.GetConnectionManager(owner, executionOptions), image, new Size(newSizeX.GetValueOrDefault(1), newSizeY.GetValueOrDefault(1)), true, true, true, true);
        }

        // GetHicon creates an unmanaged icon handle that has to be freed with DestroyIcon.
        IntPtr hIcon = newImage.GetHicon();

        try
        {
          // Icon.FromHandle does not take ownership of the handle, so the icon is cloned into one
          // with its own data and the wrapper is disposed. The handle is then destroyed in
          // finally, whether or not the clone succeeded.
          using (Icon iconFromBitmap = Icon.FromHandle(hIcon))
          {
            return (Icon)iconFromBitmap.Clone();
          }
        }
        finally
        {
          // DestroyIcon reports failure through its return value; the last Win32 error is read for
          // the warning only.
          if (!NativeMethods.DestroyIcon(hIcon))
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not destroy GDI icon handle. Win32 error {Marshal.GetLastWin32Error()}.", "itgenube384", null, null, null, null, LoggingLevel.Warning);
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Loads the image shown for an entity field. The data column only gates the work: a null value
    /// returns null with no fallback image. The image column supplies the content, read according
    /// to its DisplayControl. When the content yields no image, emptyImage or the default empty
    /// image is returned. imageSourceDescription names the source, such as "url-..." or
    /// "entityfield-&lt;name&gt;-&lt;key&gt;", and is null when null is returned.
    /// </summary>
    public static Image GetImageForField(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn imageEntityField, DatabaseColumn dataEntityField, IEntity entity, Image emptyImage, Image couldNotFindImage, out string imageSourceDescription)
    {
      try
      {
        // Without a data column the value is null and the method returns null at once.
        var dataValue = dataEntityField != null ? entity.GetFieldValue(owner, executionOptions, dataEntityField) : null;

        if (dataValue == null)
        {
          imageSourceDescription = null;
          return null;
        }

        if (imageEntityField == null)
        {
          imageSourceDescription = null;
          return null;
        }

        Image result;

        switch (imageEntityField.DisplayControl)
        {
          // "imagefromurl": the field holds a URL string. An empty string gives no image, and a
          // failed download goes to HandleUnexpectedException without being rethrown, leaving
          // result null for the fallback below.
          case "imagefromurl":
          {
            var url = DataBasicUtility.ConvertToString(owner, executionOptions, entity.GetFieldValue(owner, executionOptions, imageEntityField));

            if (!string.IsNullOrEmpty(url))
            {
              try
              {
                // couldNotFindImage, or the application default when it is null, is handed to the
                // loader for a URL it cannot resolve.
                result = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current, url, false, null, couldNotFindImage ?? UtilityBase.Current.DefaultCouldNotFindImage);

                imageSourceDescription = StringifyFormat.FormatSafe("url-{0}", url);
              }
              catch (Exception ex)
              {
                result = null;
                imageSourceDescription = null;

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false);
              }
            }
            else
            {
              result = null;
              imageSourceDescription = null;
            }
          }
          break;
          // "icon": the field holds bytes. The description includes the field name and the
          // entity's primary key, so each record gets its own description.
          case "icon":
          {
            var fieldValue = DataUtility.ConvertToByteArr(owner, executionOptions, entity.GetFieldValue(owner, executionOptions, imageEntityField));

            imageSourceDescription = StringifyFormat.FormatSafe("entityfield-{0}-{1}", imageEntityField.Name, entity.GetPrimaryKeyValue(owner, executionOptions));
            result = ImageUtility.GetImageFromBytes(owner, executionOptions, DataContext.Current, fieldValue, imageSourceDescription);
          }
          break;
          default:
            var dataContent = entity.GetFieldValue(owner, executionOptions, imageEntityField);

            // Blob or 'image URL'.
            if (dataContent is byte[] bytes)
            {
              imageSourceDescription = StringifyFormat.FormatSafe("entityfield-{0}-{1}", imageEntityField.Name, entity.GetPrimaryKeyValue(owner, executionOptions));
              result = ImageUtility.GetImageFromBytes(owner, executionOptions, DataContext.Current, bytes, imageSourceDescription);
            }
            else
            {
              var url2 = DataBasicUtility.ConvertToString(owner, executionOptions, dataContent);

              if (!string.IsNullOrEmpty(url2))
              {
                // Path from server?
                if (url2.StartsWith("/", StringComparison.Ordinal) || url2.StartsWith("https://", StringComparison.Ordinal))
                {
                  try
                  {
                    result = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current, url2, false, null, couldNotFindImage ?? UtilityBase.Current.DefaultCouldNotFindImage);

                    imageSourceDescription = StringifyFormat.FormatSafe("url-{0}", url2);
                  }
                  catch (Exception ex)
                  {
                    result = null;
                    imageSourceDescription = null;

                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false);
                  }
                }
                else
                {
                  DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Cannot get image from contents with display type '{0}' on field '{1}'. Supported display control types are '{2}' and '{3}'.", imageEntityField.DisplayControl, imageEntityField.Name, "imagefromurl", "icon"), "itgenube098", null, null, null, null, LoggingLevel.Warning);

                  result = null;
                  imageSourceDescription = null;
                }
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Cannot get image from contents with display type '{0}' on field '{1}'. Supported display control types are '{2}' and '{3}'.", imageEntityField.DisplayControl, imageEntityField.Name, "imagefromurl", "icon"), "itgenube098", null, null, null, null, LoggingLevel.Warning);

                result = null;
                imageSourceDescription = null;
              }
            }
            break;
        }

#pragma warning disable CA1416
        // The fallback applies only after the switch; the early returns for a missing data value
        // or image column bypass it and return null.
        if (result == null)
        {
          if (emptyImage != null)
          {
            result = emptyImage;
            imageSourceDescription = "empty-image";
          }
          else
          {
            result = UtilityBase.Current.DefaultEmptyImage;
            imageSourceDescription = "default-empty-image";
          }
        }
#pragma warning restore CA1416

        return result;
      }
      catch (Exception ex)
      {
        // The column names and the entity keys are added to the exception data so the report shows
        // which field failed; entity may be null here, hence the null-conditional calls.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-get-image-field-image", imageEntityField?.Name);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-get-image-field-data", dataEntityField?.Name);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-get-image-field-pk", entity?.GetPrimaryKeyValue(owner, executionOptions));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-get-image-field-nk", entity?.GetNaturalKeyValue(owner, executionOptions));

        ValidationException.SetNaturalKey(owner, executionOptions, ex, entity?.GetNaturalKeyValue(owner, executionOptions));

        // A bare throw keeps the original stack trace.
        throw;
      }
    }

    /// <summary>
    /// Makes the same decisions as GetImageForField, but fetches URLs asynchronously and produces
    /// no source description. Byte images are decoded with "entityfield-async-&lt;name&gt;",
    /// without the primary key. The fallback is emptyImage, then the default empty image. Unlike
    /// the synchronous version, exceptions outside the URL fetches are not caught here and reach
    /// the caller unchanged.
    /// </summary>
    public static async Task<Image> GetImageForFieldAsync(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn imageEntityField, DatabaseColumn dataEntityField, IEntity entity, Image emptyImage = null, Image couldNotFindImage = null)
    {
      var dataValue = dataEntityField != null ? entity.GetFieldValue(owner, executionOptions, dataEntityField) : null;

      if (dataValue == null)
      {
        return null;
      }

      if (imageEntityField == null)
      {
        return null;
      }

      Image result;

      switch (imageEntityField.DisplayControl)
      {
        case "imagefromurl":
          {
            var url = DataBasicUtility.ConvertToString(owner, executionOptions, entity.GetFieldValue(owner, executionOptions, imageEntityField));

            if (!string.IsNullOrEmpty(url))
            {
              try
              {
                // The download is awaited; a failure is handed to HandleUnexpectedException and
                // the fallback image applies.
                result = await ImageUtility.GetImageFromUrlAsync(owner, executionOptions, DataContext.Current, url, false, null, couldNotFindImage ?? UtilityBase.Current.DefaultCouldNotFindImage);
              }
              catch (Exception ex)
              {
                result = null;

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false);
              }
            }
            else
            {
              result = null;
            }
          }
          break;
        case "icon":
          {
            var fieldValue = DataUtility.ConvertToByteArr(owner, executionOptions, entity.GetFieldValue(owner, executionOptions, imageEntityField));

#pragma warning disable CA1416
            result = ImageUtility.GetImageFromBytes(owner, executionOptions, DataContext.Current, fieldValue, StringifyFormat.FormatSafe("entityfield-async-{0}", imageEntityField.Name));
#pragma warning restore CA1416
          }
          break;
        default:
        var dataContent = entity.GetFieldValue(owner, executionOptions, imageEntityField);

          // Blob or 'image URL'.
          if (dataContent is byte[] bytes)
          {
#pragma warning disable CA1416
            result = ImageUtility.GetImageFromBytes(owner, executionOptions, DataContext.Current, bytes, StringifyFormat.FormatSafe("entityfield-async-{0}", imageEntityField.Name));
#pragma warning restore CA1416
          }
          else
          {
            var url2 = DataBasicUtility.ConvertToString(owner, executionOptions, dataContent);

            if (!string.IsNullOrEmpty(url2))
            {
              // Path from server?
              if (url2.StartsWith("/", StringComparison.Ordinal) || url2.StartsWith("https://", StringComparison.Ordinal))
              {
                try
                {
                  result = await ImageUtility.GetImageFromUrlAsync(owner, executionOptions, DataContext.Current, url2, false, null, couldNotFindImage ?? UtilityBase.Current.DefaultCouldNotFindImage);
                }
                catch (Exception ex)
                {
                  result = null;

                  ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false);
                }
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Cannot determine image for unknown display control type '{0}' on field '{1}'. Supported display control types are '{2}' and '{3}'.", imageEntityField.DisplayControl, imageEntityField.Name, "imagefromurl", "icon"), "itgenube334", null, null, null, null, LoggingLevel.Warning);

                result = null;
              }
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Cannot determine image for unknown display control type '{0}' on field '{1}'. Supported display control types are '{2}' and '{3}'.", imageEntityField.DisplayControl, imageEntityField.Name, "imagefromurl", "icon"), "itgenube334", null, null, null, null, LoggingLevel.Warning);

              result = null;
            }
          }
          break;
      }

      // A null result from any branch of the switch becomes emptyImage or the default empty image;
      // the early returns above still give null.
      if (result == null)
      {
#pragma warning disable CA1416
        result = emptyImage ?? UtilityBase.Current.DefaultEmptyImage;
#pragma warning restore CA1416
      }

      return result;
    }

    /// <summary>
    /// Creates a small icon in the bottom-right corner.
    /// </summary>
    public static Image CreateAddIconSmall(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      // Small overlays use the 10 pixel resources with the default reduction factor 1.6 in the
      // bottom-right corner. Example: on a 16 pixel icon the overlay is 16 / 1.6 = 10 pixels,
      // drawn from (6, 6).
      return CreateOverlay(owner, executionOptions, original, Resources.add_10, false, originalImageDescription, "add_10");
    }

    /// <summary>
    /// Creates a small icon in the bottom-right corner.
    /// </summary>
    public static Image CreateEditIconSmall(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, Resources.edit_10, false, originalImageDescription, "edit_10");
    }

    /// <summary>
    /// Creates a small icon in the bottom-right corner.
    /// </summary>
    public static Image CreateDeleteIconSmall(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, Resources.delete_10, false, originalImageDescription, "delete_10");
    }

    public static Image CreateFinishedIconSmall(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      // The finished marker goes top-left instead; the overlay is resized only when its width
      // differs from the computed size, so on a 16 pixel icon it stays 10 pixels at (0, 0).
      return CreateOverlay(owner, executionOptions, original, Resources.finished_10, true, originalImageDescription, "finished_10");
    }

    public static Image CreateSearchIconSmall(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, Resources.search_10, false, originalImageDescription, "search_10");
    }

    public static Image CreateDuplicateIconSmall(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      // The duplicate variants use the original as its own overlay, so a shrunk copy appears in
      // the corner. The fixed overlay description keeps their cache keys apart from the other
      // overlays.
      return CreateOverlay(owner, executionOptions, original, original, false, originalImageDescription, "DUPSMALL");
    }

    public static Image CreateAddIconMedium(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      // Medium overlays use factor 2: on a 32 pixel icon the 16 pixel resource is drawn at 16
      // pixels from (16, 16).
      return CreateOverlay(owner, executionOptions, original, Resources.add_16, false, originalImageDescription, "add_16", overlayReductionFactor: 2);
    }

    public static Image CreateEditIconMedium(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, Resources.edit_16, false, originalImageDescription, "edit_16", overlayReductionFactor: 2);
    }

    public static Image CreateDeleteIconMedium(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, Resources.delete_16, false, originalImageDescription, "delete_16", overlayReductionFactor: 2);
    }

    public static Image CreateSearchIconMedium(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, Resources.search_16, false, originalImageDescription, "search_16", overlayReductionFactor: 2);
    }

    public static Image CreateFinishedIconMedium(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, Resources.finished_16, true, originalImageDescription, "finished_16", overlayReductionFactor: 2);
    }

    public static Image CreateDuplicateIconMedium(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, original, false, originalImageDescription, "DUPMED");
    }

    public static Image CreateDuplicateIconLarge(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, original, false, originalImageDescription, "DUPLARGE");
    }

    public static Image CreateEditIconLarge(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      // Large edit uses factor 2 while the other large variants keep 1.6. On a 64 pixel icon the
      // edit overlay is 32 pixels at (32, 32), the add overlay 64 / 1.6 = 40 pixels at (24, 24).
      return CreateOverlay(owner, executionOptions, original, Resources.edit_64, false, originalImageDescription, "edit_64", overlayReductionFactor: 2);
    }

    public static Image CreateAddIconLarge(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, Resources.add_64, false, originalImageDescription, "add_64");
    }

    public static Image CreateFinishedIconLarge(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      // Top-left with factor 1.6: on a 64 pixel icon the 64 pixel resource is first resized to 40
      // pixels, since the widths differ.
      return CreateOverlay(owner, executionOptions, original, Resources.finished_64, true, originalImageDescription, "finished_64");
    }

    public static Image CreateDeleteIconLarge(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, Resources.delete_64, false, originalImageDescription, "delete_64");
    }

    public static Image CreateSearchIconLarge(GlobalState owner, ExecutionOptions executionOptions, Image original, string originalImageDescription)
    {
      return CreateOverlay(owner, executionOptions, original, Resources.search_64, false, originalImageDescription, "search_64");
    }

    /// <summary>
    /// Creates an overlay in the bottom-right corner.
    /// </summary>
    public static Image CreateOverlayFromUrl(GlobalState owner, ExecutionOptions executionOptions, string urlOriginal, Image overlay, string overlayDescription)
    {
      // Loads the original from a URL and adds the overlay. When the URL is empty or loading
      // fails, the overlay alone is returned.
      Image original = null;

      try
      {
        if (!string.IsNullOrEmpty(urlOriginal))
        {
          original = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current, urlOriginal);
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, false);
      }

      if (original != null)
      {
        // The URL becomes the original's description and so part of the cache key.
        return CreateOverlay(owner, executionOptions, original, overlay, false, StringifyFormat.FormatSafe("url-{0}", urlOriginal), overlayDescription);
      }

      return overlay;
    }

    /// <summary>
    /// Creates an overlay in the bottom-right corner.
    /// </summary>
    [return: NotNullIfNotNull("originalImage")]
    public static Image CreateOverlay(GlobalState owner, ExecutionOptions executionOptions, Image originalImage, Image overlay, bool topLeft, string originalImageDescription, string overlayDescription, float overlayReductionFactor = 1.6f)
    {
      // A null original gives the overlay, a null overlay gives the original, and both null give
      // null.
      if (originalImage == null)
      {
        return overlay;
      }

      if (overlay == null)
      {
        return originalImage;
      }

      // Both main and overlay image should be squares.

      if (overlay.Size.Height == overlay.Size.Width)
      {
        // When either image is not square, the original comes back unchanged, without overlay and
        // without caching.
        if (originalImage.Size.Height == originalImage.Size.Width)
        {
          if (string.IsNullOrEmpty(originalImageDescription))
          {
            // Without a description the key falls back to the image's hash code, which belongs to
            // the object, so cache hits then need the same image instance. The warning and the
            // origin trace point at the caller that should pass a description.
            originalImageDescription = originalImage.GetHashCode().ToString();

            DraritixTrace.WriteLine(owner, executionOptions, "No original image description provided for create overlay. Please add one.", "itgenube335", null, null, null, null, LoggingLevel.Warning);

            DraritixTrace.WriteLine(owner, executionOptions, TraceUtility.GetOriginDescription(owner, executionOptions, 4), "itgenube336");
          }

          // The key joins the original's description, the overlay's description (or its hash code)
          // and the corner flag, so top-left and bottom-right results for the same pair are cached
          // separately.
          var key = StringifyFormat.FormatSafe("overlay-image-{0}-{1}-{2}", originalImageDescription, !string.IsNullOrEmpty(overlayDescription) ? overlayDescription : overlay.GetHashCode().ToString(), topLeft);

          // The lookup is keyed on the original image object as well as on the text key.
          if (ImageUtility.WeakDerivedImageCache.TryGetValue<Image>(owner, executionOptions, originalImage, key, out Image valueFromCache))
          {
            return valueFromCache;
          }

          DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Added overlay to image of {0:N0} x {1:N0} pixels. Overlay is {2:N0} x {3:N0} pixels.", originalImage.Width, originalImage.Height, overlay.Width, overlay.Height), "itgenube337");

          // An overlay larger than the original is only logged; drawing continues.
          if (overlay.Width > originalImage.Width || overlay.Height > originalImage.Height)
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Possible quality loss for the new image, because the original image is smaller than the desired overlay image. This will result in a blurry (original) image.", "itgenube338", null, null, null, null, LoggingLevel.Warning);
          }

          // new Bitmap(original) copies the original into a new bitmap of its size, which becomes
          // the canvas; the original is not changed.
          var newImage = new Bitmap(originalImage);

          // The overlay size is the original width divided by the reduction factor.

          var overlayActualSize = Convert.ToInt32(originalImage.Size.Width / overlayReductionFactor);

          // Convert.ToInt32 rounds to the nearest integer, so 48 / 1.6 gives 30 and 20 / 1.6 gives
          // 12.
          using (var gContainer = Graphics.FromImage(newImage))
          {
            gContainer.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;

            // Draw the base image in the original size.
            gContainer.DrawImage(originalImage, 0, 0, newImage.Width, newImage.Height);

            if (topLeft)
            {
              if (overlay.Width != overlayActualSize)
              {
                // The resized overlay replaces the local parameter and is tagged with the same
                // cache key. The bottom-right branch scales while drawing instead.
                overlay = ImageUtility.GetResizedImage(owner, executionOptions, DataContext.Current.GetConnectionManager(owner, executionOptions), overlay, new Size(overlayActualSize, overlayActualSize), true, true, true, true, key);
              }

              // Use 0, 0 as the x and y coordinates so the top-left corner of the new
              // image appears in the top-left corner of the original image.
              gContainer.DrawImage(overlay, 0, 0);
            }
            else
            {
              // The overlay is scaled into a square of overlayActualSize whose lower right corner
              // meets the original's lower right corner.
              gContainer.DrawImage(overlay, originalImage.Width - overlayActualSize, originalImage.Height - overlayActualSize, overlayActualSize, overlayActualSize);
            }
          }

          // Stored under the original image and key, so later calls with the same pair return this
          // bitmap.
          ImageUtility.WeakDerivedImageCache.Memorize<Bitmap>(owner, executionOptions, originalImage, key, newImage);

          return newImage;
        }
      }

      return originalImage;
    }

    /// <summary>
    /// Creates an overlay in the bottom-right corner.
    /// </summary>
    [return: NotNullIfNotNull("originalImage")]
    public static System.Windows.Media.ImageSource CreateOverlay(GlobalState owner, ExecutionOptions executionOptions, System.Windows.Media.ImageSource originalImage, System.Windows.Media.ImageSource overlay, bool topLeft, string originalImageDescription, string overlayDescription, float overlayReductionFactor = 1.6f)
    {
      // WPF variant: draws the original at its own size and the overlay across its bottom-right
      // quarter, then renders into a 96 DPI bitmap; nothing is cached. Example: a 32 by 32 source
      // gets the overlay in the rectangle (16, 16, 16, 16).
      if (originalImage == null)
      {
        return overlay;
      }

      if (overlay == null)
      {
        return originalImage;
      }

      System.Windows.Media.DrawingVisual dWrapper = new System.Windows.Media.DrawingVisual();

      // The drawing context must be closed before Render, because the visual's content is
      // committed only on Close.
      System.Windows.Media.DrawingContext drawingContext = dWrapper.RenderOpen();

      drawingContext.DrawImage(originalImage, new System.Windows.Rect(0, 0, originalImage.Width, originalImage.Height));

      double imageDimensionX = originalImage.Width / 2;
      double imageDimensionY = originalImage.Height / 2;
      drawingContext.DrawImage(overlay, new System.Windows.Rect(imageDimensionX, imageDimensionY, imageDimensionX, imageDimensionY));

      drawingContext.Close();

      // Width and Height of a WPF image source are device-independent units, which at 96 DPI equal
      // pixels; the casts truncate fractions, so 32.6 becomes 32.
      System.Windows.Media.Imaging.RenderTargetBitmap bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap(
        (int)originalImage.Width,
        (int)originalImage.Height,
        96,
        96,
        System.Windows.Media.PixelFormats.Pbgra32);
      bitmap.Render(dWrapper);
      return bitmap;
    }

    [return: NotNullIfNotNull("icon")]
    public static Image CreateFolderIconSmall(GlobalState owner, ExecutionOptions executionOptions, Image icon, string originalImageDescription)
    {
      // A null icon gives the plain folder image of the matching size, so these helpers never
      // return null.
      if (icon == null)
      {
        return Resources.folder_16;
      }

      return CreateOverlay(owner, executionOptions, icon, Resources.folder_10, false, originalImageDescription, "folder_10");
    }

    public static Image CreateFolderIconMedium(GlobalState owner, ExecutionOptions executionOptions, Image icon, string originalImageDescription)
    {
      if (icon == null)
      {
        return Resources.folder_32;
      }

      return CreateOverlay(owner, executionOptions, icon, Resources.folder_16, false, originalImageDescription, "folder_16", overlayReductionFactor: 2);
    }

    public static Image CreateFolderIconLarge(GlobalState owner, ExecutionOptions executionOptions, Image icon, string originalImageDescription)
    {
      if (icon == null)
      {
        return Resources.folder_64;
      }

      return CreateOverlay(owner, executionOptions, icon, Resources.folder_32, false, originalImageDescription, "folder_32", overlayReductionFactor: 2);
    }

    /// <summary>
    /// Shrinks a size proportionally so it fits within the maximum size.
    /// Sizes that already fit are returned unchanged.
    /// </summary>
    public static Size ShrinkToMaximumSize(GlobalState owner, ExecutionOptions executionOptions, Size? size, Size? maximumSize)
    {
      // Null sizes are rejected with exceptions rather than defaulted.
      if (size == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenube032", "Size of image cannot be null.");
      }

      if (maximumSize == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenube033", "Maximum size of image cannot be null.");
      }

      var original = size.Value;
      var maximum = maximumSize.Value;

      // Only a size that exceeds the maximum in either dimension is scaled. The smaller ratio wins
      // so that both dimensions fit and the aspect ratio is kept. Example: 300 by 200 into 75 by
      // 75 gives heightRatio 0.375 and widthRatio 0.25, so both sides are multiplied by 0.25 to
      // give 75 by 50.
      if (original.Height > maximum.Height || original.Width > maximum.Width)
      {
        // Decimal arithmetic avoids binary rounding in the ratio, and the int casts truncate, so
        // 200 times 68/300 = 45.33 gives 45. A zero original dimension can reach these divisions
        // only when the other dimension exceeds the maximum, and decimal division by zero throws.
        decimal heightRatio = Convert.ToDecimal(maximum.Height) / original.Height;
        decimal widthRatio = Convert.ToDecimal(maximum.Width) / original.Width;

        // On a tie the width branch is taken, which gives the same result.
        if (heightRatio < widthRatio)
        {
          return new Size((int)(original.Width * heightRatio), (int)(original.Height * heightRatio));
        }

        return new Size((int)(original.Width * widthRatio), (int)(original.Height * widthRatio));
      }

      return original;
    }

    /// <summary>
    /// Maps a file extension to a type image. All leading dots are trimmed and the text lowered in
    /// the current culture, so ".PDF", "..pdf" and "pdf" match alike. Null, empty and unlisted
    /// extensions give the unknown image.
    /// </summary>
    public static Bitmap GetImageForExtension(GlobalState owner, ExecutionOptions executionOptions, string extension)
    {
      if (string.IsNullOrEmpty(extension))
      {
        return Resources.mime_unknown;
      }

      var ext = extension.TrimStart(new[] { '.' }).ToLower();

      Bitmap result;

      switch (ext)
      {
        case "pdf":
          result = Resources.mime_application_pdf;
          break;
        // PowerPoint extensions.
        case "ppt":
        case "pot":
        case "pps":
        case "ppa":
          result = Resources.mime_application_vnd_ms_powerpoint;
          break;
        case "pptx":
          result = Resources.mime_application_vnd_ms_powerpoint;
          break;
        case "pptm":
          result = Resources.mime_application_vnd_ms_powerpoint;
          break;
        case "potm":
          result = Resources.mime_application_vnd_ms_powerpoint;
          break;
        case "ppam":
          result = Resources.mime_application_vnd_ms_powerpoint;
          break;
        case "ppsm":
          result = Resources.mime_application_vnd_ms_powerpoint;
          // The only case that loads its image from a relative URL; it replaces the resource
          // assigned just before, and the as cast gives null when the loaded image is not a
          // Bitmap.
          result = ImageUtility.GetImageFromUrl(owner, executionOptions, DataContext.Current, "i/mime_application_vnd_powerpoint_slideshow_macroEnabled_12.gif") as Bitmap;
          break;
        case "sldm":
          result = Resources.mime_application_vnd_ms_powerpoint;
          break;
        case "potx":
          result = Resources.mime_application_vnd_ms_powerpoint;
          break;
        case "ppsx":
          result = Resources.mime_application_vnd_ms_powerpoint;
          break;
        case "sldx":
          result = Resources.mime_application_vnd_ms_powerpoint;
          break;
        case "xltm":
          result = Resources.mime_application_vnd_ms_excel;
          break;
        case "xlam":
          result = Resources.mime_application_vnd_ms_excel;
          break;
        case "xltx":
          result = Resources.mime_application_vnd_ms_excel;
          break;
        case "xlsm":
          result = Resources.mime_application_vnd_ms_excel;
          break;
        case "xlsb":
          result = Resources.mime_application_vnd_ms_excel;
          break;
        case "xlsx":
          result = Resources.mime_application_vnd_ms_excel;
          break;
        case "xls":
        case "xlt":
        case "xla":
        case "xlc":
        case "xlm":
        case "xlw":
          result = Resources.mime_application_vnd_ms_excel;
          break;
        case "doc":
        case "dot":
          result = Resources.mime_application_msword;
          break;
        case "docm":
          result = Resources.mime_application_msword;
          break;
        case "dotm":
          result = Resources.mime_application_msword;
          break;
        case "docx":
          result = Resources.mime_application_msword;
          break;
        case "dotx":
        case "wiz":
          result = Resources.mime_application_msword;
          break;
        // Open office extension.
        case "odt":
          result = Resources.mime_application_vnd_oasis_opendocument_text;
          break;
        case "odg":
          result = Resources.mime_application_vnd_oasis_opendocument_graphics;
          break;
        case "odp":
          result = Resources.mime_application_vnd_oasis_opendocument_presentation;
          break;
        case "ods":
          result = Resources.mime_application_vnd_oasis_opendocument_spreadsheet;
          break;
        case "bin":
        case "dms":
        case "lrf":
        case "mar":
        case "so":
        case "dist":
        case "distz":
        case "pkg":
        case "bpk":
        case "dump":
        case "elc":
        case "deploy":
          result = Resources.mime_application_octet_stream;
          break;
        case "zip":
          result = Resources.mime_application_zip;
          break;
        case "msg":
          result = Resources.mime_application_vnd_ms_outlook;
          break;
        case "bmp":
          result = Resources.mime_image_bmp;
          break;
        case "gif":
          result = Resources.mime_image_gif;
          break;
        case "jpg":
        case "jpeg":
          result = Resources.mime_image_jpeg;
          break;
        case "jfif":
          result = Resources.mime_image_pjpeg;
          break;
        case "png":
          result = Resources.mime_image_png;
          break;
        case "tiff":
          result = Resources.mime_image_tiff;
          break;
        case "log":
        case "txt":
          result = Resources.mime_text_plain_16;
          break;
        case "htm":
        case "html":
          result = Resources.mime_text_html;
          break;
        case "dwf":
          result = Resources.mime_drawing_x_dwf;
          break;
        case "eml":
          result = Resources.mime_message_rfc822;
          break;
        case "ics":
        case "vcs":
          result = Resources.mime_text_calendar;
          break;
        case "vcf":
          result = Resources.mime_text_x_vcard;
          break;
        case "xml":
          result = Resources.mime_text_xml;
          break;
        default:
          result = Resources.mime_unknown;
          break;
      }

      return result;
    }

    /// <summary>
    /// Returns the translated description of a file format. Unknown formats get the translated
    /// "unknown" text, and an exception while reading the translations is handled centrally and
    /// null returned.
    /// </summary>
    public static string GetTextForFileFormat(GlobalState owner, ExecutionOptions executionOptions, FileFormats fileFormat)
    {
      try
      {
        switch (fileFormat)
        {
          case FileFormats.Pdf:
            return DataContext.Current.Translations.fenladex_adobe_pdf_document;
          case FileFormats.PowerpointPresentation:
            return DataContext.Current.Translations.fenladex_microsoft_office_powerpoint_presentation;
          case FileFormats.WordDocument:
            return DataContext.Current.Translations.fenladex_microsoft_office_word_document;
          default:
            return DataContext.Current.Translations.fenladex_unknown_sc;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      return null;
    }

    /// <summary>
    /// Same mapping for 16 pixel images, with a generic document image as the default.
    /// </summary>
    public static Image GetImageForFileFormat(GlobalState owner, ExecutionOptions executionOptions, FileFormats fileFormat)
    {
      try
      {
        switch (fileFormat)
        {
          case FileFormats.Pdf:
            return Resources.mime_application_pdf_16;
          case FileFormats.PowerpointPresentation:
            return Resources.mime_application_vnd_ms_powerpoint_16;
          case FileFormats.WordDocument:
            return Resources.mime_application_msword_16;
          default:
            return Resources.unknown_document;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      return null;
    }

    /// <summary>
    /// Read-only views of the fixed square sizes: 75, 16, 32 and 48 pixels.
    /// </summary>
    public static Size ApplePhotoFrameSize => iiiApplePhotoFrameSize;
    public static Size SmallIconBoxSize => iiiSmallIconBoxSize;
    public static Size PictureBoxSize => iiiPictureBoxSize;
    public static Size FindResultBoxSize => iiiFindResultBoxSize;

    public static System.Drawing.Bitmap GetQueryToolLogoSmall(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Three known brands have fixed logos; every other brand gets the seasonal query logo.
      switch (ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand)
      {
        case KnownProductBrand.Zenlalix:
          return Resources.logo_zenlalix_16x16;
        case KnownProductBrand.CyteMex:
          return Resources.cytemex_16;
        case KnownProductBrand.Exact:
          return Resources.exact_online_16;
        default:
          return ChooseSeasonalBitmap(Resources.sql_query_16, Resources.sql_query_16_christmas, Resources.sql_query_16_newyear);
      }
    }

    /// <summary>
    /// These properties call ChooseSeasonalBitmap on each read, so the returned image follows the
    /// date at the moment of reading.
    /// </summary>
    public static System.Drawing.Bitmap DataLoaderLogoSmall => ChooseSeasonalBitmap(Resources.data_loader_16, Resources.data_loader_16_christmas, Resources.data_loader_16_newyear);
    public static System.Drawing.Bitmap RuntimeLogoSmall => ChooseSeasonalBitmap(Resources.runtime_16, Resources.runtime_16_christmas, Resources.runtime_16_newyear);
    public static System.Drawing.Bitmap DataLoaderLogoMedium => ChooseSeasonalBitmap(Resources.data_loader_32, Resources.data_loader_32_christmas, Resources.data_loader_32_newyear);
    public static System.Drawing.Bitmap RuntimeLogoMedium => ChooseSeasonalBitmap(Resources.runtime_32, Resources.runtime_32_christmas, Resources.runtime_32_newyear);
    public static System.Drawing.Bitmap DataLoaderLogoLarge => ChooseSeasonalBitmap(Resources.data_loader_64, Resources.data_loader_64_christmas, Resources.data_loader_64_newyear);
    public static System.Drawing.Bitmap RuntimeLogoLarge => ChooseSeasonalBitmap(Resources.runtime_64, Resources.runtime_64_christmas, Resources.runtime_64_newyear);

    public static System.Drawing.Bitmap GetQueryToolLogoMedium(GlobalState owner, ExecutionOptions executionOptions)
    {
      switch (ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand)
      {
        case KnownProductBrand.Zenlalix:
          return Resources.logo_zenlalix_32x32;
        case KnownProductBrand.CyteMex:
          return Resources.cytemex_32;
        case KnownProductBrand.Exact:
          return Resources.exact_online_32;
        default:
          return ChooseSeasonalBitmap(Resources.sql_query_32, Resources.sql_query_32_christmas, Resources.sql_query_32_newyear);
      }
    }

    public static System.Drawing.Bitmap GetQueryToolLogoLarge(GlobalState owner, ExecutionOptions executionOptions)
    {
      switch (ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand)
      {
        case KnownProductBrand.Zenlalix:
          return Resources.logo_zenlalix_64x64;
        case KnownProductBrand.CyteMex:
          return Resources.cytemex_64;
        case KnownProductBrand.Exact:
          return Resources.exact_online_64;
        default:
          return ChooseSeasonalBitmap(Resources.sql_query_64, Resources.sql_query_64_christmas, Resources.sql_query_64_newyear);
      }
    }

    /// <summary>
    /// When no provider name is given, it is taken from the connection manager. The name is
    /// compared with ordinal equality against a group of three names and then three single names.
    /// Any other name, null included, falls back to the brand-based query tool logo.
    /// </summary>
    public static System.Drawing.Bitmap GetQueryToolVariantLogoSmall(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      string finalProvider;
      
      if (ultimateProvider == null)
      {
        var variant = DataContext.Current.GetConnectionManager(owner, executionOptions).GetUltimateConnectionProviderName(owner, executionOptions);
        finalProvider = variant;
      }
      else
      {
        finalProvider = ultimateProvider;
      }

      if (finalProvider == "ExactOnline" || finalProvider == "ExactOnlineRest" || finalProvider == "ExactOnlineAll")
      {
        return Resources.sql_query_exact_16;
      }
      else if (finalProvider == "Twinfield")
      {
        return Resources.sql_query_twinfield_16;
      }
      else if (finalProvider == "Reeleezee")
      {
        return Resources.sql_query_reeleezee_16;
      }
      else if (finalProvider == "Salesforce")
      {
        return Resources.sql_query_salesforce_16;
      }
      else
      {
        return GetQueryToolLogoSmall(owner, executionOptions);
      }
    }

    /// <summary>
    /// Returns the seasonal data loader logo whatever the provider; the provider lookup runs only
    /// when no name is passed.
    /// </summary>
    public static System.Drawing.Bitmap GetDataLoaderVariantLogoSmall(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      if (ultimateProvider == null)
      {
        DataContext.Current.GetConnectionManager(owner, executionOptions).GetUltimateConnectionProviderName(owner, executionOptions);
      }

      return DataLoaderLogoSmall;
    }

    public static System.Drawing.Bitmap GetRuntimeVariantLogoSmall(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      if (ultimateProvider == null)
      {
        DataContext.Current.GetConnectionManager(owner, executionOptions).GetUltimateConnectionProviderName(owner, executionOptions);
      }

      return RuntimeLogoSmall;
    }

    public static System.Drawing.Bitmap GetQueryToolVariantLogoMedium(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      string finalProvider;
      
      if (ultimateProvider == null)
      {
        var variant = DataContext.Current.GetConnectionManager(owner, executionOptions).GetUltimateConnectionProviderName(owner, executionOptions);
        finalProvider = variant;
      }
      else
      {
        finalProvider = ultimateProvider;
      }

      if (finalProvider == "ExactOnline" || finalProvider == "ExactOnlineRest" || finalProvider == "ExactOnlineAll")
      {
        return Resources.sql_query_exact_32;
      }
      else if (finalProvider == "Twinfield")
      {
        return Resources.sql_query_twinfield_32;
      }
      else if (finalProvider == "Reeleezee")
      {
        return Resources.sql_query_reeleezee_32;
      }
      else if (finalProvider == "Salesforce")
      {
        return Resources.sql_query_salesforce_32;
      }
      else
      {
        return GetQueryToolLogoMedium(owner, executionOptions);
      }
    }

    public static System.Drawing.Bitmap GetDataLoaderVariantLogoMedium(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      return DataLoaderLogoMedium;
    }

    public static System.Drawing.Bitmap GetRuntimeVariantLogoMedium(string ultimateProvider = null)
    {
      return RuntimeLogoMedium;
    }

    public static System.Drawing.Bitmap GetQueryToolVariantLogoLarge(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      string finalProvider;
      
      if (ultimateProvider == null)
      {
        var variant = DataContext.Current.GetConnectionManager(owner, executionOptions).GetUltimateConnectionProviderName(owner, executionOptions);
        finalProvider = variant;
      }
      else
      {
        finalProvider = ultimateProvider;
      }

      if (finalProvider == "ExactOnline" || finalProvider == "ExactOnlineRest" || finalProvider == "ExactOnlineAll")
      {
        return Resources.sql_query_exact_64;
      }
      else if (finalProvider == "Twinfield")
      {
        return Resources.sql_query_twinfield_64;
      }
      else if (finalProvider == "Reeleezee")
      {
        return Resources.sql_query_reeleezee_64;
      }
      else if (finalProvider == "Salesforce")
      {
        return Resources.sql_query_salesforce_64;
      }
      else
      {
        return GetQueryToolLogoLarge(owner, executionOptions);
      }
    }

    public static System.Drawing.Bitmap GetDataLoaderVariantLogoLarge(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      return DataLoaderLogoLarge;
    }

    public static System.Drawing.Bitmap GetRuntimeVariantLogoLarge(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      return RuntimeLogoLarge;
    }

    public static System.Drawing.Bitmap StudioLogoSmall => ChooseSeasonalBitmap(Resources.studio_16, Resources.studio_16_christmas, Resources.studio_16_newyear);
    public static System.Drawing.Bitmap StudioLogoMedium => ChooseSeasonalBitmap(Resources.studio_32, Resources.studio_32_christmas, Resources.studio_32_newyear);
    public static System.Drawing.Bitmap StudioLogoLarge => ChooseSeasonalBitmap(Resources.studio_64, Resources.studio_64_christmas, Resources.studio_64_newyear);

    public static System.Drawing.Bitmap GetStudioVariantLogoSmall(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      return StudioLogoSmall;
    }

    public static System.Drawing.Bitmap GetStudioVariantLogoMedium(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      return StudioLogoMedium;
    }

    public static System.Drawing.Bitmap GetStudioVariantLogoLarge(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      return StudioLogoLarge;
    }

    /// <summary>
    /// Chooses by the local date. Christmas applies in month 12 from firstChristmasDay to
    /// lastChristmasDay inclusive. New Year applies from firstNewYearDay to lastNewYearDay of month
    /// 1, and also on day 31 of month 12, which lies past lastChristmasDay. Christmas is tested
    /// first, though the two ranges do not overlap. A null seasonal image falls back to normal.
    /// </summary>
    public static System.Drawing.Bitmap ChooseSeasonalBitmap(System.Drawing.Bitmap normal, System.Drawing.Bitmap christmas, System.Drawing.Bitmap newyear)
    {
      // DateTime.Now, so the season follows the time zone of the machine.
      DateTime today = DateTime.Now;

      int todayMonth = today.Month;
      int todayDay = today.Day;

      const int firstChristmasDay = 17;
      const int lastChristmasDay = 26;

      bool withinFavourableChristmasDateRange = todayMonth == 12 && todayDay >= firstChristmasDay && todayDay <= lastChristmasDay;

      const int firstNewYearDay = 1;
      const int lastNewYearDay = 6;

      bool withinFavourableNewYearDateRange = (todayMonth == 1 && todayDay >= firstNewYearDay && todayDay <= lastNewYearDay) || (todayMonth == 12 && todayDay == 31);

      if (withinFavourableChristmasDateRange)
      {
        if (christmas != null)
        {
          return christmas;
        }

        return normal;
      }
      else if (withinFavourableNewYearDateRange)
      {
        if (newyear != null)
        {
          return newyear;
        }

        return normal;
      }
      else
      {
        return normal;
      }
    }

    /// <summary>
    /// Ensures that desktop.ini, and the icon file it names, exist in the configuration folder.
    /// Existing files are never rewritten; the ini file is made hidden on any call that finds it
    /// visible.
    /// </summary>
    public static void EnsureDesktopIniConfigured(GlobalState owner, ExecutionOptions executionOptions)
    {
      string file = Path.Combine(Draritix.Basics.Helpers.Environment.GetConfigurationFolder(owner, executionOptions), "desktop.ini");

      // The ini text names the icon file only by name, so it is looked up in the same folder; that
      // icon file is written further down.
      if (!FileBasicUtility.CheckFileExists(owner, executionOptions, file))
      {
        // https://msdn.microsoft.com/en-us/library/windows/desktop/cc144101(v=vs.85).aspx

        var contentsOfDesktopIni = StringifyFormat.FormatSafe("[.ShellClassInfo]\r\nConfirmFileOp=0\r\nNoSharing=0\r\nIconFile={0}\r\nIconIndex=0\r\nInfoTip=Configuration of Draritix software products.", "Draritix.ico");

        FileBasicUtility.WriteAllTextToFile(owner, executionOptions, file, contentsOfDesktopIni);
      }

      var attributes = File.GetAttributes(file);

      // SetAttributes replaces the whole attribute set, so other attributes the file had, such as
      // read-only, are dropped when Hidden is applied.
      if ((attributes & FileAttributes.Hidden) == 0)
      {
        File.SetAttributes(file, FileAttributes.Hidden);
      }

      // Write the icon file used by desktop.ini, if it is not yet there.

      string iconFile = Path.Combine(Draritix.Basics.Helpers.Environment.GetConfigurationFolder(owner, executionOptions), "Draritix.ico");

      if (!FileBasicUtility.CheckFileExists(owner, executionOptions, iconFile))
      {
        // The embedded icon is converted to bytes and written only when the file is missing; a
        // changed embedded icon does not replace an existing file.
        FileBasicUtility.WriteAllBytesToFile(owner, executionOptions, iconFile, ImagingUtility.IconToBytes(Resources.Draritix));
      }
    }

    /// <summary>
    /// The two Icon fields are built lazily and kept until FlushApplicationIconCache; the two image
    /// source fields are overwritten on every call to their getters.
    /// </summary>
    static Icon iiiIcon;
    static Icon iiiIconVariant;
    static System.Windows.Media.ImageSource iiiImageSourceIcon = null;
    static System.Windows.Media.ImageSource iiiImageSourceIconLarge = null;

    /// <summary>
    /// Flush the icon caches so the next retrieval reflects the current application logo state.
    /// </summary>
    public static void FlushApplicationIconCache()
    {
      // The icons are only dereferenced, not disposed, so a caller still holding one keeps a
      // usable icon.
      iiiIcon = null;
      iiiIconVariant = null;
      iiiImageSourceIcon = null;
      iiiImageSourceIconLarge = null;
    }

    public static Icon GetApplicationIcon(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Built on first use from the medium logo. When no logo is available, null is returned and
      // nothing is cached, so a later call tries again.
      if (iiiIcon == null)
      {
        var bitmapLogo = UtilityBase.Current.GetApplicationLogoMedium(owner, executionOptions);

        if (bitmapLogo == null)
        {
          return null;
        }

        // Same handle handling as ConvertImageToIcon: clone from the temporary wrapper, then
        // destroy the handle.
        IntPtr hIcon = bitmapLogo.GetHicon();

        try
        {
          using (Icon iconFromBitmap = Icon.FromHandle(hIcon))
          {
            iiiIcon = (Icon)iconFromBitmap.Clone();
          }
        }
        finally
        {
          if (!NativeMethods.DestroyIcon(hIcon))
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not destroy GDI icon handle. Win32 error {Marshal.GetLastWin32Error()}.", "itgenube385", null, null, null, null, LoggingLevel.Warning);
          }
        }
      }

      return iiiIcon;
    }

    public static Icon GetApplicationVariantIcon(GlobalState owner, ExecutionOptions executionOptions)
    {
      if (iiiIconVariant == null)
      {
        // The variant logo is requested only once the utility base is initialised; before that,
        // null is returned and nothing is cached, so a later call tries again.
        var bitmapLogo = UtilityBaseCore.CurrentInitialized ? UtilityBase.Current.GetApplicationVariantLogoMedium(owner, executionOptions, null) : null;

        if (bitmapLogo == null)
        {
          return null;
        }

        IntPtr hIcon = bitmapLogo.GetHicon();

        try
        {
          using (Icon iconFromBitmap = Icon.FromHandle(hIcon))
          {
            iiiIconVariant = (Icon)iconFromBitmap.Clone();
          }
        }
        finally
        {
          if (!NativeMethods.DestroyIcon(hIcon))
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Could not destroy GDI icon handle. Win32 error {Marshal.GetLastWin32Error()}.", "itgenube386", null, null, null, null, LoggingLevel.Warning);
          }
        }
      }

      return iiiIconVariant;
    }

    public static System.Windows.Media.ImageSource GetApplicationIconSource(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Unlike the icon getters, the image source is rebuilt on every call while the base is
      // initialised; the field only keeps the latest result.
      if (UtilityBaseCore.CurrentInitialized)
      {
        iiiImageSourceIcon = ImagingUtility.ConvertBitmapToBitmapImage(UtilityBase.Current.GetApplicationLogoMedium(owner, executionOptions));
        return iiiImageSourceIcon;
      }

      return null;
    }

    public static System.Windows.Media.ImageSource GetApplicationIconSourceLarge(GlobalState owner, ExecutionOptions executionOptions)
    {
      if (UtilityBaseCore.CurrentInitialized)
      {
        iiiImageSourceIconLarge = ImagingUtility.ConvertBitmapToBitmapImage(UtilityBase.Current.GetApplicationLogoLarge(owner, executionOptions));
        return iiiImageSourceIconLarge;
      }
      return null;
    }

    /// <summary>
    /// Site folder for the current data container: the sites directory joined with the container id
    /// normalised into a file name. Null when no container id is set.
    /// </summary>
    public static string GetDraritixSiteDirectory(GlobalState owner, ExecutionOptions executionOptions)
    {
      var dataContainerId = UtilityBase.Current.DataContainerId;

      if (string.IsNullOrEmpty(dataContainerId))
      {
        return null;
      }

      return Path.Combine(FileBasicUtility.GetSitesDirectory(owner, executionOptions), FileBasicUtility.GetNormalizedFileName(owner, executionOptions, dataContainerId));
    }

    /// <summary>
    /// Turns on profile-guided multi-core JIT. The profile folder must exist before SetProfileRoot,
    /// and SetProfileRoot must come before StartProfile. StartProfile uses an existing profile of
    /// that name to compile methods in the background and records a new profile for the next start.
    /// </summary>
    public static void ConfigureMultiCoreJIT(GlobalState owner, ExecutionOptions executionOptions)
    {
      var profilePath = FileLocations.GetMultiCoreJITProfileFile(owner, executionOptions);

      var profileFolder = Path.GetDirectoryName(profilePath);

      DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Maintain and use profile for multi-core JIT in folder '{0}'.", profileFolder), "itgenube339");

      FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, profileFolder);

      ProfileOptimization.SetProfileRoot(profileFolder);

      ProfileOptimization.StartProfile(Path.GetFileName(profilePath));

      DraritixTrace.WriteLine(owner, executionOptions, "Started multi-core JIT profiling.", "itgenube340");
    }

    /// <summary>
    /// Starts a URL in a separate process, with support for HTTP/HTTPS and missing protocols.
    /// </summary>
    /// <param name="owner">Owner of the activity</param>
    /// <param name="executionOptions">Execution options of the caller</param>
    public static void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url, bool handleUnexpectedException = true)
    {
      try
      {
        // An empty URL raises a validation exception, which the outer catch below also receives,
        // so it is shown or rethrown like any other failure.
        if (string.IsNullOrEmpty(url))
        {
          throw new ValidationException(owner, executionOptions, "itgenube037", DataContext.Current.Translations.fenladex_url_open_missing, DataContext.Current.Translations.fenladex_please_provide_url);
        }

        Uri normalizedUrl;

        try
        {
          normalizedUrl = HttpHelper.ConstructUri(owner, executionOptions, url);
        }
        catch (UriFormatException ex)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Composing the address failed as the protocol is missing with: {ex}. Try again with the HTTP protocol prefixed.", "itgenube369", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);

          normalizedUrl = HttpHelper.ConstructUri(owner, executionOptions, StringifyFormat.FormatSafe("http://{0}", url));
        }

        // Only an anonymised form of the URL is traced, and through the sensitive trace channel.
        DraritixTrace.WriteSensitiveLine(owner, executionOptions, StringifyFormat.FormatSafe("Open URL '{0}' in a separate process.", HttpHelper.AnonymizeUrl(owner, executionOptions, url)), "itgenube325");

        string escapedUrl;

        // A relative URL is made absolute against the server prefix when one is configured; a path
        // such as "/help/topic" then resolves against the server root. In every other case the
        // text is opened exactly as given, not the normalised URI.
        if (!normalizedUrl.IsAbsoluteUri && !string.IsNullOrEmpty(UtilityBase.Current.ServerPrefixUrl))
        {
          escapedUrl = new Uri(HttpHelper.ConstructUri(owner, executionOptions, UtilityBase.Current.ServerPrefixUrl), url).AbsoluteUri;
        }
        else
        {
          escapedUrl = url;
        }

        // handleUnexpectedException is passed on, so the opening helper follows the same error
        // policy as this method.
        GenericUIHelper.OpenFile(owner, executionOptions, escapedUrl, null, handleUnexpectedException);
      }
      catch (Exception ex)
      {
        // The URL is added to the exception data before the exception is handled or rethrown.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-open-url", url);

        if (handleUnexpectedException)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
        else
        {
          // Rethrown with its stack trace when the caller asked to handle errors itself.
          throw;
        }
      }
    }

    public static string GetProcessorId(GlobalState owner, ExecutionOptions executionOptions)
    {
      return iiiProcessorDescriptorEnhanced;
    }

    public static int? GetPhysicalCoreCount(GlobalState owner, ExecutionOptions executionOptions)
    {
      return iiiPhysicalProcessorCoreCount;
    }

    public static void OpenExplorerWithFileSelected(GlobalState owner, ExecutionOptions executionOptions, string file)
    {
      DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Open file or folder '{0}' with explorer.", file), "itgenube341");

      try
      {
        // Explorer's /select switch opens the parent folder with the item selected; the quotes
        // keep a path containing spaces together as one argument.
        GenericUIHelper.OpenFile(owner, executionOptions, "explorer.exe", StringifyFormat.FormatSafe("/select,\"{0}\"", file), true);
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-open-explorer-file", file);

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Suffix of the manifest resource name of the dark style library.
    /// </summary>
    const string InfragisticsStyleLibraryDarkResourceName = "StyleLibraryDark.isl";
    /// <summary>
    /// Read and written through IsInfragisticsStyleLoaded, which only code inside this assembly can
    /// set.
    /// </summary>
    static bool iiiIsInfragisticsStyleLoaded;

    /// <summary>
    /// The Infragistics style library for the current theme: the embedded dark style library
    /// when the dark theme is active and the library is available, otherwise the light one.
    /// </summary>
    public static byte[] InfragisticsStyleLibrary
    {
      // Each read loads the dark library from the assembly resources again; nothing is cached, so
      // a theme switch takes effect on the next read. If the dark library is missing or fails to
      // load, the light library is returned.
      get
      {
        if (AppTheme.IsDark)
        {
          var darkIsl = LoadResourceBytes(InfragisticsStyleLibraryDarkResourceName);

          if (darkIsl != null)
          {
            return darkIsl;
          }
        }

        return Resources.StyleLibrary;
      }
    }

    /// <summary>
    /// Finds the first manifest resource whose name ends with the suffix, ignoring case, and
    /// returns its bytes. Missing resources and any exception give null; the exception is logged
    /// with the class-wide trace owner.
    /// </summary>
    static byte[] LoadResourceBytes(string resourceNameSuffix)
    {
#pragma warning disable CA1031
      try
      {
        var assembly = typeof(WindowsUIHelper).Assembly;

        // Manifest names carry namespace and folder prefixes, hence the suffix match; when two
        // names end the same way, the first in the assembly's list wins.
        var resourceName = assembly.GetManifestResourceNames()
          .FirstOrDefault(n => n.EndsWith(resourceNameSuffix, StringComparison.OrdinalIgnoreCase));

        if (resourceName == null)
        {
          return null;
        }

        using var stream = assembly.GetManifestResourceStream(resourceName);

        if (stream == null)
        {
          return null;
        }

        // Copied into memory so the returned bytes stay valid after both streams are disposed.
        using var buffer = new MemoryStream();

        stream.CopyTo(buffer);

        return buffer.ToArray();
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Loading the embedded style library failed with: {ex}. Fall back to the light style library.", "itgenube370", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);

        return null;
      }
#pragma warning restore CA1031
    }

    public static bool IsInfragisticsStyleLoaded { get => iiiIsInfragisticsStyleLoaded; internal set => iiiIsInfragisticsStyleLoaded = value; }

    /// <summary>
    /// Applies the application theme recursively to a control tree.
    /// Infragistics controls are mostly left for the loaded Infragistics style library,
    /// the embedded text editor and WebView2 to their own theming.
    /// </summary>
    public static void ApplyThemeToControlTree(Control control)
    {
      // In the light theme nothing is changed, so the colours set in the designer stay.
      if (control == null || !AppTheme.IsDark)
      {
        return;
      }

#pragma warning disable CA1031
      try
      {
        // An exception that escapes the per-child handling is logged and leaves the rest of the
        // tree as it was.
        ApplyThemeToControl(control);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Applying the theme to the control tree failed with: {ex}. Leave the controls unthemed.", "itgenube371", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
      }
#pragma warning restore CA1031
    }

    /// <summary>
    /// Loads an image embedded in the assembly resources by the end of its resource name.
    /// </summary>
    public static Image LoadResourceImage(string fileName)
    {
#pragma warning disable CA1031
      // Same resource lookup by name suffix as LoadResourceBytes; null when missing or failing.
      try
      {
        var assembly = typeof(WindowsUIHelper).Assembly;

        var resourceName = assembly.GetManifestResourceNames()
          .FirstOrDefault(n => n.EndsWith(fileName, StringComparison.OrdinalIgnoreCase));

        if (resourceName == null)
        {
          return null;
        }

        using var stream = assembly.GetManifestResourceStream(resourceName);

        if (stream == null)
        {
          return null;
        }

        // The image is copied into a bitmap that no longer needs the stream, so the stream is
        // disposed afterwards.
        using var streamImage = Image.FromStream(stream);

        return new Bitmap(streamImage);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Loading the image from the resources failed with: {ex}. Continue without an image.", "itgenube372", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);

        return null;
      }
#pragma warning restore CA1031
    }

    /// <summary>
    /// Applies the application theme to a toolkit dialogue.
    /// </summary>
    public static void ApplyThemeToToolkitDialog(Control dialog)
    {
      if (dialog == null || !AppTheme.IsDark)
      {
        return;
      }

#pragma warning disable CA1031
      try
      {
        // Toolkit dialogues get the simpler recursive colouring: no per-type rules, no native
        // themes and no hook for controls added later.
        ApplyThemeRecursively(dialog);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Applying the theme to the toolkit dialogue failed with: {ex}. Leave the dialogue unthemed.", "itgenube373", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
      }
#pragma warning restore CA1031
    }

    /// <summary>
    /// Every control gets the control colours, then data-entry controls are switched to the window
    /// background. Parents are coloured before their children.
    /// </summary>
    static void ApplyThemeRecursively(Control c)
    {
      c.BackColor = AppTheme.ControlBackground;
      c.ForeColor = AppTheme.ControlText;

      // Data entry controls have their own background.

      if (c is TextBoxBase or ListBox or ListView or TreeView or ComboBox)
      {
        c.BackColor = AppTheme.WindowBackground;
      }

      foreach (Control child in c.Controls)
      {
        ApplyThemeRecursively(child);
      }
    }

    /// <summary>
    /// Applies the dark theme to a tab page.
    /// </summary>
    public static void ApplyThemeToTabPage(TabPage tabPage)
    {
      if (tabPage == null || !AppTheme.IsDark)
      {
        return;
      }

      // UseVisualStyleBackColor must be off; otherwise the page paints the visual style background
      // and ignores BackColor.
      tabPage.UseVisualStyleBackColor = false;
      tabPage.BackColor = AppTheme.ControlBackground;
      tabPage.ForeColor = AppTheme.ControlText;
    }

    /// <summary>
    /// Applies the theme to a control and its children and keeps applying it to controls added later.
    /// </summary>
    /// <param name="c">Control to apply the theme to.</param>
    static void ApplyThemeToControl(Control c)
    {
      // UltraGrid gets its own theming and returns here, so its children are not visited and no
      // ControlAdded hook is installed on it.
      if (c is Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid)
      {
        UltraGridExtensionMethods.ApplyTheme(ultraGrid);

        return;
      }

#pragma warning disable IDE0075
      // FullName is nullable, hence the empty string fallback before the prefix checks.
      var typeName = c.GetType().FullName ?? string.Empty;
#pragma warning restore IDE0075

      // The embedded text editor and the web browser control theme themselves.

      if (typeName.StartsWith("ScintillaNET.", StringComparison.Ordinal)
      || typeName.StartsWith("Draritix.Producer.Windows.Forms.DraritixScintilla", StringComparison.Ordinal)
      || typeName.StartsWith("Microsoft.Web.WebView2", StringComparison.Ordinal))
      {
        // These controls return before the hook below, so neither they nor their children are
        // recoloured or watched for additions.
        return;
      }

      // Infragistics controls are themed by the style library.
      if (!typeName.StartsWith("Infragistics.", StringComparison.Ordinal))
      {
        // The type tests run in this order and the first match wins. A DateTimePicker, for
        // example, is coloured in the list branch and then also gets the native theme and calendar
        // colours further down.
        if (c is TextBoxBase tb)
        {
          // A borderless read-only text box looks like a label, so it takes the control
          // background; an AdvancedTextBox shown as a link keeps its own fore colour.
          if (tb.BorderStyle is BorderStyle.None && tb.ReadOnly)
          {
            c.BackColor = AppTheme.ControlBackground;

            if (c is not AdvancedTextBox tbi || !tbi.IsLink)
            {
              c.ForeColor = AppTheme.ControlText;
            }
          }
          else
          {
            c.BackColor = AppTheme.WindowBackground;
            c.ForeColor = AppTheme.WindowText;
          }
        }
        else if (c is ListBox
            or ListView
            or TreeView
            or ComboBox
            or DateTimePicker
            or NumericUpDown)
        {
          c.BackColor = AppTheme.WindowBackground;
          c.ForeColor = AppTheme.WindowText;
        }
        else if (c is DataGridView dgv)
        {
          // The native header fights the themed column headers, so grids disable it.

          dgv.EnableHeadersVisualStyles = false;
          dgv.BackgroundColor = AppTheme.WindowBackground;
          dgv.GridColor = AppTheme.Border;
          dgv.DefaultCellStyle.BackColor = AppTheme.WindowBackground;
          dgv.DefaultCellStyle.ForeColor = AppTheme.WindowText;
          dgv.DefaultCellStyle.SelectionBackColor = AppTheme.Highlight;
          dgv.DefaultCellStyle.SelectionForeColor = AppTheme.HighlightText;
          dgv.ColumnHeadersDefaultCellStyle.BackColor = AppTheme.ControlBackground;
          dgv.ColumnHeadersDefaultCellStyle.ForeColor = AppTheme.ControlText;
          dgv.RowHeadersDefaultCellStyle.BackColor = AppTheme.ControlBackground;
          dgv.RowHeadersDefaultCellStyle.ForeColor = AppTheme.ControlText;
        }
        else if (c is TabControl tabControl)
        {
          tabControl.BackColor = AppTheme.ControlBackground;
          tabControl.ForeColor = AppTheme.ControlText;

          // Tab header sizing is delegated to the tab control helper after the colours are set.
          DraritixTabControlHelper.ApplyHeaderSizing(tabControl);
        }
        else if (c is TabPage tabPage)
        {
          // Pages reached through the tree get the same treatment as through ApplyThemeToTabPage
          // directly.
          ApplyThemeToTabPage(tabPage);
        }
        else if (c is ProgressBar progressBar)
        {
          progressBar.BackColor = AppTheme.WindowBackground;
          progressBar.ForeColor = AppTheme.Accent;

          // Without the visual style the progress bar uses the configured colours.

          RemoveWindowsVisualStyle(progressBar);
        }
        else if (c is Button button)
        {
          // Buttons with FlatStyle.System are drawn by Windows and ignore BackColor, so they get
          // the dark explorer theme instead; AddShieldToButton gives shield buttons this style.
          if (button.FlatStyle == FlatStyle.System)
          {
            // Windows-drawn, such as a button with the UAC shield.

            ApplyDarkModeWindowTheme(button, true);
          }
          else
          {
            button.BackColor = AppTheme.ControlBackground;
            button.ForeColor = AppTheme.ControlText;
            // Flat style is needed so that BackColor and the border colour are used when the
            // button is painted.
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderColor = AppTheme.Border;
          }
        }
        else if (c is CheckBox checkBox)
        {
          checkBox.BackColor = AppTheme.ControlBackground;
          checkBox.ForeColor = AppTheme.ControlText;
          checkBox.FlatStyle = FlatStyle.Flat;
          checkBox.FlatAppearance.BorderColor = AppTheme.Border;
          // Keeping the checked back colour equal to the normal one stops a flat check box from
          // changing its background when checked.
          checkBox.FlatAppearance.CheckedBackColor = AppTheme.ControlBackground;
        }
        else if (c is RadioButton radioButton)
        {
          radioButton.BackColor = AppTheme.ControlBackground;
          radioButton.ForeColor = AppTheme.ControlText;
          radioButton.FlatStyle = FlatStyle.Flat;
          radioButton.FlatAppearance.BorderColor = AppTheme.Border;
        }
        else if (c is LinkLabel linkLabel)
        {
          linkLabel.BackColor = Color.Transparent;
          linkLabel.LinkColor = AppTheme.Accent;
          linkLabel.VisitedLinkColor = AppTheme.Accent;
          linkLabel.ActiveLinkColor = AppTheme.HighlightText;
          linkLabel.DisabledLinkColor = AppTheme.DisabledText;
        }
        else if (c is ToolStrip toolStrip)
        {
          c.ForeColor = AppTheme.ControlText;

          // The System renderer ignores the theme colours; ManagerRenderMode uses the renderer set
          // on ToolStripManager. Other render modes chosen for the strip are left as they are.
          if (toolStrip.RenderMode == ToolStripRenderMode.System)
          {
            toolStrip.RenderMode = ToolStripRenderMode.ManagerRenderMode;
          }

          c.BackColor = AppTheme.ControlBackground;
        }
        else if (c is Label lbl)
        {
          lbl.BackColor = Color.Transparent;
          lbl.ForeColor = AppTheme.ControlText;
        }
        else if (c is PropertyGrid propertyGrid)
        {
          propertyGrid.BackColor = AppTheme.ControlBackground;
          propertyGrid.ForeColor = AppTheme.ControlText;
          propertyGrid.ViewBackColor = AppTheme.WindowBackground;
          propertyGrid.ViewForeColor = AppTheme.WindowText;
          propertyGrid.ViewBorderColor = AppTheme.Border;
          propertyGrid.LineColor = AppTheme.Border;
          propertyGrid.CategoryForeColor = AppTheme.ControlText;
          propertyGrid.CategorySplitterColor = AppTheme.Border;
          propertyGrid.HelpBackColor = AppTheme.ControlBackground;
          propertyGrid.HelpForeColor = AppTheme.ControlText;
          propertyGrid.HelpBorderColor = AppTheme.Border;
          propertyGrid.SelectedItemWithFocusBackColor = AppTheme.Highlight;
          propertyGrid.SelectedItemWithFocusForeColor = AppTheme.HighlightText;
          propertyGrid.DisabledItemForeColor = AppTheme.DimmedText;
          propertyGrid.CommandsBackColor = AppTheme.ControlBackground;
          propertyGrid.CommandsForeColor = AppTheme.ControlText;
          propertyGrid.CommandsBorderColor = AppTheme.Border;
          propertyGrid.CommandsLinkColor = AppTheme.Accent;
          propertyGrid.CommandsActiveLinkColor = AppTheme.HighlightText;
          propertyGrid.CommandsDisabledLinkColor = AppTheme.DimmedText;

          // The property grid returns after its scroll bars, so its inner controls are not themed
          // one by one and no ControlAdded hook is installed; its inner parts are covered only by
          // the colour properties above.
          ApplyThemeToGridScrollBars(propertyGrid);

          return;
        }
        else if (c is ScrollBar scrollBar)
        {
          scrollBar.BackColor = AppTheme.ControlBackground;
          scrollBar.ForeColor = AppTheme.ControlText;
          // The dark explorer theme gives the scroll bar dark native drawing, which the colour
          // properties alone do not change under visual styles.
          ApplyDarkModeWindowTheme(scrollBar, true);
        }
        else
        {
          // Fallback for all other controls.

          c.BackColor = AppTheme.ControlBackground;
          c.ForeColor = AppTheme.ControlText;
        }

        // Apply additional elements with a DarkMode_Explorer notation.

        if (c is TreeView or ListView or DateTimePicker)
        {
#pragma warning disable CA1416
          // Tree, list and date controls also get the dark explorer window theme for the parts
          // that Windows draws itself.
          ApplyDarkModeWindowTheme(c, true);
#pragma warning restore CA1416
        }

        // The native month calendar popup of the date time picker.

        if (c is DateTimePicker dateTimePicker)
        {
#pragma warning disable CA1416
          DraritixDateTimePickerMonthCalendarHook.EnsureHooked(dateTimePicker);
#pragma warning restore CA1416

          // These properties colour the calendar part of the picker.
          dateTimePicker.CalendarMonthBackground = AppTheme.WindowBackground;
          dateTimePicker.CalendarForeColor = AppTheme.WindowText;
          dateTimePicker.CalendarTitleBackColor = AppTheme.Highlight;
          dateTimePicker.CalendarTitleForeColor = AppTheme.HighlightText;
          dateTimePicker.CalendarTrailingForeColor = AppTheme.DimmedText;
        }

        // The Windows text and combo controls draw their own colours.

        if (c is TextBoxBase or ComboBox or UpDownBase)
        {
#pragma warning disable CA1416
          DraritixTextControlHelper.ApplyNativeColors(c);
#pragma warning restore CA1416
        }

        // The auto-scroll scroll bars are drawn by the scrollable container.

        if (c is ScrollableControl scrollable && scrollable.AutoScroll)
        {
#pragma warning disable CA1416
          DraritixAutoScrollHelper.EnsureScrollBarHorizonDrawed(c);
#pragma warning restore CA1416
        }

        // Disabled texts do not adopt the colours of the application theme.
        if (c is Label or CheckBox or RadioButton)
        {
          // Hooking is idempotent, so applying the theme again to the same control does not stack
          // Paint handlers.
          HookDisabledTextPainting(c);
        }
      }

      // This block lies outside the Infragistics check above, so expandable group box and tile
      // panel headers are recoloured even though the style library themes the rest of those
      // controls. A failure here only leaves the header unthemed.
      if (AppTheme.IsDark)
      {
#pragma warning disable CA1031
        try
        {
          if (c is Infragistics.Win.Misc.UltraExpandableGroupBox groupBox)
          {
            groupBox.HeaderExpandedAppearance.BackColor = AppTheme.Accent;
            groupBox.HeaderExpandedAppearance.BackColor2 = AppTheme.Accent;
            groupBox.HeaderExpandedAppearance.ForeColor = AppTheme.ControlText;
            groupBox.HeaderCollapsedAppearance.BackColor = AppTheme.Accent;
            groupBox.HeaderCollapsedAppearance.BackColor2 = AppTheme.Accent;
            groupBox.HeaderCollapsedAppearance.ForeColor = AppTheme.ControlText;
          }
          else if (c is Infragistics.Win.Misc.UltraTilePanel tilePanel)
          {
            tilePanel.TileSettings.HeaderAppearance.BackColor = AppTheme.Accent;
            tilePanel.TileSettings.HeaderAppearance.BackColor2 = AppTheme.Accent;
            tilePanel.TileSettings.HeaderAppearance.ForeColor = AppTheme.ControlText;
          }
        }
        catch (Exception ex)
        {
          DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Recolouring the header of '{c.GetType().FullName}' failed with: {ex}. Leave its header unthemed.", "itgenube396", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
        }
#pragma warning restore CA1031
      }

      // Removing before adding keeps exactly one handler per control, however often the theme is
      // applied; OnControlAdded then themes every later child through this same method.
      c.ControlAdded -= OnControlAdded;
      c.ControlAdded += OnControlAdded;

      // Each child is themed in its own try, so one failing control does not stop its siblings; a
      // child's own children are handled inside the recursive call.
      foreach (Control child in c.Controls)
      {
#pragma warning disable CA1031
        try
        {
          ApplyThemeToControl(child);
        }
        catch (Exception ex)
        {
          DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Applying the theme to '{child.GetType().FullName}' failed with: {ex}. Leave it as it is and continue with the next control.", "itgenube398", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
        }
#pragma warning restore CA1031
      }
    }

    /// <summary>
    /// Applies the dark mode window theme to the scroll bars within a control.
    /// </summary>
    static void ApplyThemeToGridScrollBars(Control c)
    {
      // Walks all descendants, not only the direct children, so scroll bars nested in inner panels
      // are found too.
      foreach (Control child in c.Controls)
      {
        if (child is ScrollBar)
        {
          ApplyDarkModeWindowTheme(child, true);
        }

        ApplyThemeToGridScrollBars(child);
      }
    }

    static void HookDisabledTextPainting(Control c)
    {
      // Removing before adding leaves one handler of each kind however often the theme is applied.
      c.Paint -= PaintDisabledText;
      c.Paint += PaintDisabledText;

      c.EnabledChanged -= OnDisabledTextControlEnabledChanged;
      c.EnabledChanged += OnDisabledTextControlEnabledChanged;
    }

    static void OnDisabledTextControlEnabledChanged(object sender, EventArgs e)
    {
      var control = sender as Control;

      // The control is invalidated on every enabled change, so PaintDisabledText runs with the new
      // state; for enabled controls that handler draws nothing.
      control?.Invalidate();
    }

    /// <summary>
    /// Disabled static controls draw their text with the visual styles disabled text colour,
    /// without regard to the application theme.
    /// This handler draws the text in the dimmed text colour over the control background.
    /// </summary>
    static void PaintDisabledText(object sender, PaintEventArgs e)
    {
#pragma warning disable CA1031
      try
      {
        // Nothing is drawn for enabled controls, in the light theme or without text, so the
        // control's own painting stands.
        if (sender is not Control c || c.Enabled || !AppTheme.IsDark || string.IsNullOrEmpty(c.Text))
        {
          return;
        }

        var textBounds = c.ClientRectangle;

        TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;

        if (c is CheckBox or RadioButton)
        {
          // The check box rectangle is scaled for the screen DPI.

          var checkBoxMargin = (int)Math.Round(13d * c.DeviceDpi / 96d) + 4;

          // Example: at 144 DPI, 13 × 144 / 96 = 19.5, which Math.Round takes to the even 20, plus
          // 4 gives 24; at 96 DPI the margin is 13 + 4 = 17. A control narrower than the margin
          // gets width 0 and returns below.
          textBounds = new Rectangle(c.ClientRectangle.Left + checkBoxMargin, c.ClientRectangle.Top, Math.Max(0, c.ClientRectangle.Width - checkBoxMargin), c.ClientRectangle.Height);
        }
        else if (c is Label lb)
        {
          // Centre and right label alignments map to the matching horizontal flags, and all left
          // alignments keep the default flags. The text is always centred vertically, whatever the
          // top or bottom alignment.
          flags = lb.TextAlign switch
          {
            ContentAlignment.TopCenter or ContentAlignment.MiddleCenter or ContentAlignment.BottomCenter => TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis,
            ContentAlignment.TopRight or ContentAlignment.MiddleRight or ContentAlignment.BottomRight => TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis,
            _ => flags,
          };
        }

        if (textBounds.Width <= 0 || textBounds.Height <= 0)
        {
          return;
        }

        // The text area is filled with the control background first, then the text is drawn over
        // it.
        using (var background = new SolidBrush(c.BackColor))
        {
          e.Graphics.FillRectangle(background, textBounds);
        }

        // Drawn with the control's own font in the dimmed theme colour; WordEllipsis shortens text
        // that does not fit the bounds.
        TextRenderer.DrawText(e.Graphics, c.Text, c.Font, textBounds, AppTheme.DimmedText, flags);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Painting the disabled text failed with: {ex}. Leave the text as the control itself painted it.", "itgenube374", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
      }
#pragma warning restore CA1031
    }

    static void OnControlAdded(object sender, ControlEventArgs e)
    {
      // Controls added later receive the theme as well.

      if (e.Control == null || !AppTheme.IsDark)
      {
        return;
      }

#pragma warning disable CA1031
      try
      {
        // The added control goes through the full per-type theming, including the hook on its own
        // ControlAdded event, so whole subtrees added later are covered as well.
        ApplyThemeToControl(e.Control);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Applying the theme to the control just added failed with: {ex}. Leave the control unthemed.", "itgenube375", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
      }
#pragma warning restore CA1031
    }

    /// <summary>
    /// Gives the title bar and the non client area frame the dark appearance on Windows 10 and above.
    /// </summary>
    public static void ApplyDarkCaption(IntPtr handle)
    {
      // Returns for a missing handle and in the light theme; this method never switches the dark
      // caption off again.
      if (handle == System.IntPtr.Zero || !AppTheme.IsDark)
      {
        return;
      }

#pragma warning disable CA1031
      try
      {
        int useImmersiveDarkMode = 1;

        // The attribute named by the constant with the value 1 turns the dark caption on; only
        // exceptions from the call itself are logged.
        DwmSetWindowAttribute(handle, DWMWA_USE_IMMERSIVE_DARK_MODE, ref useImmersiveDarkMode, sizeof(int));
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Applying the dark caption to the window failed with: {ex}. Leave the caption as it is.", "itgenube376", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
      }
#pragma warning restore CA1031
    }

    /// <summary>
    /// Gives one control either the dark mode explorer theme or the regular explorer theme.
    /// </summary>
    public static void ApplyDarkModeWindowTheme(Control control, bool dark)
    {
      if (control == null)
      {
        return;
      }

#pragma warning disable CA1031
      try
      {
        // Before the native window exists SetWindowTheme has nothing to act on, so the call is
        // repeated from HandleCreated. The handler stays subscribed, so the theme is applied again
        // whenever the handle is recreated, and each call made before creation adds one more
        // handler.
        if (!control.IsHandleCreated)
        {
          control.HandleCreated += (e, f) => ApplyDarkModeWindowTheme(control, dark);

          return;
        }

        // The two subclass names select the dark or the regular explorer drawing of the common
        // controls.
        SetWindowTheme(control.Handle, dark ? "DarkMode_Explorer" : "Explorer", null);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Applying the dark mode window theme failed with: {ex}. Leave the window unthemed.", "itgenube377", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
      }
#pragma warning restore CA1031
    }

    /// <summary>
    /// Removes the Windows visual style from a themed control,
    /// so the application theme colours can be applied to it.
    /// </summary>
    public static void RemoveWindowsVisualStyle(Control control)
    {
      if (control == null)
      {
        return;
      }

#pragma warning disable CA1031
      try
      {
        if (!control.IsHandleCreated)
        {
          // Deferred to HandleCreated in the same way as ApplyDarkModeWindowTheme, with the same
          // lasting subscription.
          control.HandleCreated += (e, f) => RemoveWindowsVisualStyle(control);

          return;
        }

        // An empty string removes the current visual style for the control.

        SetWindowTheme(control.Handle, string.Empty, string.Empty);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Removing the Windows visual style from the control failed with: {ex}. Leave the visual style in place.", "itgenube378", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
      }
#pragma warning restore CA1031
    }

    /// <summary>
    /// Removes the Windows visual style from a window by its handle.
    /// </summary>
    public static void RemoveWindowsVisualStyle(IntPtr handle)
    {
      // The handle overload cannot defer, so a zero handle just returns.
      if (handle == IntPtr.Zero)
      {
        return;
      }

#pragma warning disable CA1031
      try
      {
        SetWindowTheme(handle, string.Empty, string.Empty);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Removing the Windows visual style from the window failed with: {ex}. Leave the visual style in place.", "itgenube378", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
      }
#pragma warning restore CA1031
    }

    /// <summary>
    /// Callback shape for EnumThreadWindows and EnumChildWindows; returning false stops the
    /// enumeration.
    /// </summary>
    delegate bool WindowEnumerationCallback(IntPtr hWnd, IntPtr lParam);

    /// <summary>
    /// Finds the visible native month calendar of the calling thread,
    /// looking through the child windows of the visible windows of the thread.
    /// </summary>
    public static MonthCalendar FindVisibleMonthCalendarOfThisThread()
    {
      MonthCalendar found = null;

#pragma warning disable CA1031
      try
      {
        // GetCurrentThreadId gives the native thread id that EnumThreadWindows expects, which
        // differs from the managed thread id. The descendants of each visible top-level window of
        // the thread are searched, and the first child that maps to a MonthCalendar control wins.
        EnumThreadWindows(GetCurrentThreadId(), (hWnd, lParam) =>
        {
          if (found == null && IsWindowVisible(hWnd))
          {
            // EnumChildWindows also visits grandchildren, so the calendar is found at any depth.
            // The lambdas are only used during these synchronous calls, so their delegates stay
            // alive long enough.
            EnumChildWindows(hWnd, (childHWnd, childLParam) =>
            {
              if (found == null)
              {
                if (Control.FromHandle(childHWnd) is MonthCalendar monthCalendar)
                {
                  found = monthCalendar;
                }
              }

              // Returns false once a calendar is found, which ends the child enumeration; the
              // outer callback then returns false as well.
              return found == null;
            }, IntPtr.Zero);
          }

          return found == null;
        }, IntPtr.Zero);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Looking for the month calendar of this thread failed with: {ex}. Leave it as drawn.", "itgenube378", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
      }
#pragma warning restore CA1031

      // Null when no visible window of the thread contains a month calendar, or when the search
      // failed.
      return found;
    }

    /// <summary>
    /// Applies the dark appearance to a month calendar, e.g. found through
    /// <see cref="FindVisibleMonthCalendarOfThisThread"/>.
    /// </summary>
    public static void ApplyThemeToMonthCalendar(MonthCalendar monthCalendar)
    {
      if (monthCalendar == null || !AppTheme.IsDark)
      {
        return;
      }

#pragma warning disable CA1031
      try
      {
        // The visual style is removed first because the colour properties of a month calendar take
        // effect only without it.
        RemoveWindowsVisualStyle(monthCalendar);

        monthCalendar.BackColor = AppTheme.WindowBackground;
        monthCalendar.ForeColor = AppTheme.WindowText;
        monthCalendar.TitleBackColor = AppTheme.Highlight;
        monthCalendar.TitleForeColor = AppTheme.HighlightText;
        monthCalendar.TrailingForeColor = AppTheme.DimmedText;
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(iiiOwner, iiiExecutionOptions, $"Colouring the month calendar failed with: {ex}. Leave it as drawn.", "itgenube378", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
      }
#pragma warning restore CA1031
    }

    #region Native methods

    /// <summary>
    /// Laid out like the Win32 RECT, four 32-bit edges in this order, and passed by reference to
    /// RedrawWindow.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct RECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;
    }

    [DllImport("user32.dll")]
    static extern IntPtr GetForegroundWindow();

    /// <summary>
    /// SetLastError lets Marshal.GetLastWin32Error read the error after this call; the return value
    /// is the thread id.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

    const int WM_SETREDRAW = 0x000B;

    const int BCM_FIRST = 0x1600;
    /// <summary>
    /// The button message that shows or hides the shield, defined relative to the button message
    /// base.
    /// </summary>
    const int BCM_SETSHIELD = BCM_FIRST + 0x000C;

    /// <summary>
    /// Two SendMessage overloads: unsigned values for the shield message, pointers for
    /// WM_SETREDRAW.
    /// </summary>
    [DllImport("user32")]
    static extern uint SendMessage(IntPtr hWnd, int Msg, uint wParam, uint lParam);

    [DllImport("user32.dll")]
    static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Internal, so other classes in this assembly can ask for the focus window directly.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    internal static extern IntPtr GetFocus();

    [DllImport("user32.dll")]
    static extern bool RedrawWindow(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags);

    [DllImport("user32.dll")]
    static extern bool RedrawWindow(IntPtr hWnd, ref RECT lprcUpdate, IntPtr hrgnUpdate, uint flags);

    /// <summary>
    /// Flags combine by bitwise or, as in RepaintWithoutErase and PaintPendingNow.
    /// </summary>
    const uint RDW_INVALIDATE = 0x0001;
    const uint RDW_NOERASE = 0x0020;
    const uint RDW_ALLCHILDREN = 0x0080;
    const uint RDW_UPDATENOW = 0x0100;

    [DllImport("dwmapi.dll")]
    static extern int DwmSetWindowAttribute(IntPtr hwnd, int dwAttribute, ref int pvAttribute, int cbAttribute);

    const int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;

    /// <summary>
    /// Unicode marshalling because SetWindowTheme takes wide strings. An empty string for both
    /// names removes the visual style, while null leaves that part of the theme unchanged.
    /// </summary>
    [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
    static extern int SetWindowTheme(IntPtr hwnd, string subAppName, string subIdList);

    [DllImport("user32.dll")]
    static extern bool EnumThreadWindows(int dwThreadId, WindowEnumerationCallback lpfn, IntPtr lParam);

    [DllImport("user32.dll")]
    static extern bool EnumChildWindows(IntPtr hWndParent, WindowEnumerationCallback lpEnumFunc, IntPtr lParam);

    [DllImport("user32.dll")]
    static extern bool IsWindowVisible(IntPtr hWnd);

    /// <summary>
    /// Native thread id, distinct from Environment.CurrentManagedThreadId, which the claim trace
    /// reports.
    /// </summary>
    [DllImport("kernel32.dll")]
    static extern int GetCurrentThreadId();

    #endregion
  }
}
