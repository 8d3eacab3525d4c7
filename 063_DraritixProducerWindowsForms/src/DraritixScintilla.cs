/*
 * Extends the ScintillaNET editor control with a translated right-click menu for undo, redo,
 * clipboard, selection, line commenting and case changes. It also indents with tabs by copying the
 * previous line's indent when Enter is pressed. The constructor builds the menu before subscribing
 * to CharAdded, so the menu fields exist before any event handler runs. On a right click,
 * OnMouseDown refreshes each item's Enabled state from the editor's undo, clipboard and selection
 * state just before the menu opens. Each case-change handler replaces the selected text and then
 * clears the selection.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Drawing;
using ScintillaNET;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Simple extension of the standard Scintilla class with a context menu and a hook to do smart indenting.
    /// </summary>
    public class DraritixScintilla : Scintilla
    {
        /// <summary>
        /// Copied into Lexing.LineCommentPrefix on every Comment click, so a change to this field
        /// takes effect at the next click.
        /// </summary>
        public string COMMENT_PREFIX = "--";

        MenuItem menuItemUndo;
        MenuItem menuItemRedo;
        MenuItem menuItemCut;
        MenuItem menuItemCopy;
        MenuItem menuItemDelete;
        MenuItem menuItemSelectAll;
        MenuItem menuItemCommentBlock;
        MenuItem menuItemUnCommentBlock;
        MenuItem menuItemUpperCase;
        MenuItem menuItemLowerCase;
        MenuItem menuItemInitialCase;

        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public DraritixScintilla()
        {
            initContextMenu();
            Indentation.SmartIndentType = SmartIndent.Simple;
            CharAdded += DraritixScintilla_CharAdded;
            Indentation.UseTabs = true;
            Indentation.TabWidth = 4;

            // Sets indicator slot 0 to faint dark-blue dots drawn over the text; nothing in this
            // class applies the indicator to any range.
            Indicators[0].Style = IndicatorStyle.Dots;
            Indicators[0].Color = Color.DarkBlue;
            Indicators[0].DrawMode = IndicatorDrawMode.Foreground;
            Indicators[0].Alpha = 50;
        }

        private void DraritixScintilla_CharAdded(object sender, CharAddedEventArgs e)
        {
            // Only a newline triggers indentation; other characters are left to Scintilla.
            if (e.Ch == '\n')
            {
                Line curLine = Lines.Current;

                // By the time CharAdded fires the newline has been inserted, so Previous is the
                // line the caret has just left.
                int indentation = curLine.Previous.Indentation;

                // Inserting spaces moves the caret past the indent. Setting Indentation then
                // rewrites the line's leading whitespace to the same width, which with UseTabs on
                // can become tabs, e.g. 8 columns as two tabs at TabWidth 4.
                Range range = InsertText(new string(' ', indentation));

                curLine.Indentation = indentation;
            }
        }

        /// <summary>
        /// Prepares the context menu.
        /// </summary>
        private void initContextMenu()
        {
            // Every caption is read from DataContext.Current.Translations, so a current data
            // context must exist before an editor is constructed.
            ContextMenu = new ContextMenu();

            menuItemUndo = new MenuItem(DataContext.Current.Translations.fenladex_undo, delegate (object s, EventArgs ea) { UndoRedo.Undo(); });
            int indexUndo = ContextMenu.MenuItems.Add(menuItemUndo);
            menuItemRedo = new MenuItem(DataContext.Current.Translations.fenladex_redo, delegate (object s, EventArgs ea) { UndoRedo.Redo(); });
            int indexRedo = ContextMenu.MenuItems.Add(menuItemRedo);
            // A caption of "-" makes Windows Forms draw a separator line instead of an item.
            int indexDash1 = ContextMenu.MenuItems.Add(new MenuItem("-"));
            menuItemCut = new MenuItem(DataContext.Current.Translations.fenladex_cut, delegate (object s, EventArgs ea) { Clipboard.Cut(); });
            int indexCut = ContextMenu.MenuItems.Add(menuItemCut);
            menuItemCopy = new MenuItem(DataContext.Current.Translations.fenladex_copy, delegate (object s, EventArgs ea) { Clipboard.Copy(); });
            int indexCopy = ContextMenu.MenuItems.Add(menuItemCopy);
            // Paste is not kept in a field, so OnMouseDown never disables it.
            int indexPaste = ContextMenu.MenuItems.Add(new MenuItem(DataContext.Current.Translations.fenladex_paste, delegate (object s, EventArgs ea) { Clipboard.Paste(); }));
            // Delete replaces the selection with an empty string.
            menuItemDelete = new MenuItem(DataContext.Current.Translations.fenladex_delete_button, delegate (object s, EventArgs ea) { NativeInterface.ReplaceSel(""); });
            int indexDelete = ContextMenu.MenuItems.Add(menuItemDelete);
            int indexDash2 = ContextMenu.MenuItems.Add(new MenuItem("-"));
            menuItemSelectAll = new MenuItem(DataContext.Current.Translations.fenladex_select_all, delegate (object s, EventArgs ea) { Selection.SelectAll(); });
            int indexSelectAll = ContextMenu.MenuItems.Add(menuItemSelectAll);
            int indexDash3 = ContextMenu.MenuItems.Add(new MenuItem("-"));
            menuItemCommentBlock = new MenuItem(DataContext.Current.Translations.fenladex_comment, new EventHandler(commentBlockToolStripMenuItem_Click));
            int indexCommnetBlock = ContextMenu.MenuItems.Add(menuItemCommentBlock);
            menuItemUnCommentBlock = new MenuItem(DataContext.Current.Translations.fenladex_uncomment_block, delegate (object s, EventArgs ea) { Lexing.LineUncomment(); });
            int indexUnCommnetBlock = ContextMenu.MenuItems.Add(menuItemUnCommentBlock);
            menuItemUpperCase = new MenuItem(DataContext.Current.Translations.fenladex_upper_case, new EventHandler(upperCaseToolStripMenuItem_Click));
            int indexUpperCase = ContextMenu.MenuItems.Add(menuItemUpperCase);
            menuItemLowerCase = new MenuItem(DataContext.Current.Translations.fenladex_lower_case, new EventHandler(lowerCaseToolStripMenuItem_Click));
            int indexLowerCase = ContextMenu.MenuItems.Add(menuItemLowerCase);
            menuItemInitialCase = new MenuItem(DataContext.Current.Translations.fenladex_initial_case, new EventHandler(initialCaseToolStripMenuItem_Click));
            int indexInitialCase = ContextMenu.MenuItems.Add(menuItemInitialCase);
        }

        private void commentBlockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Lexing.LineCommentPrefix = COMMENT_PREFIX;
            Lexing.LineComment();
        }

        private void upperCaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string selectedText = Selection.Text;

            // With an empty selection the upper-, lower- and initial-case items do nothing.
            if (!String.IsNullOrEmpty(selectedText))
            {
                // ToUpper follows the current culture; the replaced text stays selected until
                // SelectNone clears the selection.
                Selection.Text = selectedText.ToUpper();
                Selection.SelectNone();
            }
        }

        private void lowerCaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string selectedText = Selection.Text;

            if (!String.IsNullOrEmpty(selectedText))
            {
                Selection.Text = selectedText.ToLower();
                Selection.SelectNone();
            }
        }

        private void initialCaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Title-casing follows the casing rules of the current thread's culture.
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;
            TextInfo textInfo = cultureInfo.TextInfo;
            string selectedText = Selection.Text;

            if (!String.IsNullOrEmpty(selectedText))
            {
                // Lowercasing first matters because ToTitleCase leaves words written entirely in
                // capitals unchanged; e.g. "SELECT name" becomes "select name" and then "Select
                // Name".
                selectedText = selectedText.ToLower();
                Selection.Text = textInfo.ToTitleCase(selectedText);
                Selection.SelectNone();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The Enabled flags are set here on a right click, before the context menu appears;
            // Comment, Uncomment and Delete need a non-empty selection.
            if (e.Button == MouseButtons.Right)
            {
                menuItemUndo.Enabled = UndoRedo.CanUndo;
                menuItemRedo.Enabled = UndoRedo.CanRedo;
                menuItemCut.Enabled = Clipboard.CanCut;
                menuItemCopy.Enabled = Clipboard.CanCopy;
                menuItemCommentBlock.Enabled = Selection.Length > 0;
                menuItemUnCommentBlock.Enabled = Selection.Length > 0;
                menuItemDelete.Enabled = Selection.Length > 0;
                // Select All is enabled only when there is text and not all of it is selected,
                // e.g. TextLength 10 with Selection.Length 4 enables it, and Selection.Length 10
                // disables it.
                menuItemSelectAll.Enabled = TextLength == 0 ? false : TextLength == Selection.Length ? false : true;
            }
            else
            {
                // Right clicks never reach base.OnMouseDown, so subscribers to this control's
                // MouseDown event do not see them.
                base.OnMouseDown(e);
            }
        }

    }
}
