/*
 * Makes a text box that selects its contents the first time it is entered, handles the common
 * clipboard and undo shortcuts itself, and can resize to its text. Entering by keyboard is handled
 * in OnGotFocus and entering by a click in OnMouseUp. The shared alreadyFocused flag lets only the
 * first entry select, and OnLeave resets it. Subscribers to SelectionRequested replace the default
 * select-all. With AutoHeight set, every text change recomputes the height from an estimated line
 * count.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Draritix.Windows.Forms
{
    public class AdvancedTextBox : TextBox
    {
        /// <summary>
        /// Set once focus has arrived by keyboard, or by a first click that selected nothing; it
        /// stops later clicks from selecting again until focus leaves.
        /// </summary>
        private bool alreadyFocused;
        /// <summary>
        /// Backing delegate for SelectionRequested; while it has handlers, they are raised instead
        /// of SelectAll.
        /// </summary>
        private EventHandler mySelectionRequested;
        private const int EM_GETLINECOUNT = 186;

        [DllImport("user32", EntryPoint = "SendMessageA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
        private static extern int SendMessage(int hwnd, int wMsg, int wParam, int lParam);

        #region constructor/destructor
        public AdvancedTextBox()
        {
            Resize += AdvancedTextBox_Resize;
        }

        public event EventHandler SelectionRequested
        {
            add
            {
                // Lock-free update: combine with the current handler list and swap it in only if
                // no other thread changed the field meanwhile, otherwise retry with the newer
                // value.
                EventHandler eventHandler = mySelectionRequested;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref mySelectionRequested, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler eventHandler = mySelectionRequested;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref mySelectionRequested, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the handler the constructor attached.
                Resize -= AdvancedTextBox_Resize;
            }
            base.Dispose(disposing);
        }

        private void AdvancedTextBox_Resize(object sender, EventArgs e)
        {
            if (this.DataBindings.Count > 0)
            {
                string result = this.DataBindings[0].BindingMemberInfo.BindingMember;
            }
        }
        #endregion constructor/destructor
        #region public properties
        [System.ComponentModel.DefaultValue(false)]
        public bool AutoHeight { get; set; }

        [System.ComponentModel.DefaultValue(0)]
        public int MaximumLineCount { get; set; }
        #endregion public properties
        #region public methods
        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);

            if (this.AutoHeight)
            {
                RecalculateHeight();
            }
        }

        private void RecalculateHeight()
        {
            // A MaximumLineCount of zero means no limit.
            int maximumLineCount = this.MaximumLineCount == 0 ? int.MaxValue : this.MaximumLineCount;

            // The line count is estimated at 80 characters per line, not measured, with at least
            // one line; for example, 250 characters give 3.
            int textLines = string.IsNullOrEmpty(this.Text) ? 1 : Math.Max(1, this.Text.Length / 80);

            var minimumSize = this.MinimumSize;

            // Each line takes the font height plus one pixel. With a 13-pixel font and 3 lines the
            // height is 42, and a larger MinimumSize.Height replaces it.
            var heightUsingMaximum = Math.Max(1, Math.Min(maximumLineCount, textLines)) * (1 + this.Font.Height);

            if (minimumSize.Height > heightUsingMaximum)
                heightUsingMaximum = this.MinimumSize.Height;

            this.Height = heightUsingMaximum;

            // A vertical scroll bar appears only when the estimate exceeds the line limit.
            if (textLines > maximumLineCount)
                this.ScrollBars = ScrollBars.Vertical;
            else
                this.ScrollBars = ScrollBars.None;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Each handled shortcut returns true, so the key counts as processed; any other key
            // goes to the base class.
            switch (keyData)
            {
                case Keys.Control | Keys.A:
                    SelectAll();
                    return true;
                case Keys.Control | Keys.Z:
                    Undo();
                    return true;
                case Keys.Control | Keys.X:
                    Cut();
                    return true;
                case Keys.Control | Keys.C:
                    Copy();
                    return true;
                case Keys.Control | Keys.V:
                    Paste();
                    return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            // Cleared so that the next entry, by click or keyboard, selects the contents again.
            alreadyFocused = false;
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);

            // Focus gained with no mouse button down, as by Tab, selects at once; focus gained by
            // a click is handled in OnMouseUp instead.
            if (MouseButtons == MouseButtons.None)
            {
                alreadyFocused = true;
                if (mySelectionRequested != null)
                {
                    mySelectionRequested(this, EventArgs.Empty);
                }
                else
                {
                    SelectAll();
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);

            if (!alreadyFocused)
            {
                // Select-all happens only when the click left no selection, so a partial selection
                // dragged on the first click is kept.
                if (SelectionLength == 0)
                {
                    alreadyFocused = true;
                    if (mySelectionRequested != null)
                    {
                        mySelectionRequested(this, EventArgs.Empty);
                    }
                    else
                    {
                        SelectAll();
                    }
                }
            }
        }
        #endregion public methods
    }
}
