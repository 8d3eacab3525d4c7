/*
 * Extends the WinForms DateTimePicker with a nullable Value tied to its Checked state: an
 * unchecked picker reads as null, and assigning null unchecks it. The class-level attributes point
 * the designer at the framework's own DateTimePicker designer and make Value the default property
 * and data-binding target, with ValueChanged as the default event.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Draritix.Windows.Forms
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [Designer(
        "System.Windows.Forms.Design.DateTimePickerDesigner, " +
        "System.Design, Version=2.0.0.0, Culture=neutral, " +
        "PublicKeyToken=b03f5f7f11d50a3a")]
    [DefaultEvent("ValueChanged")]
    [DefaultProperty("Value")]
    [DefaultBindingProperty("Value")]

    public class NullableDateTimePicker : System.Windows.Forms.DateTimePicker
    {
        private const int GWL_STYLE = -16;

        private const int MCM_FIRST = 0x1000;
        private const int MCM_GETMINREQRECT = MCM_FIRST + 9;
        private const int MCS_WEEKNUMBERS = 0x0004;

        private const int DTM_FIRST = 0x1000;
        private const int DTM_GETMONTHCAL = DTM_FIRST + 8;

        [DllImport("User32.dll")]
        private static extern int GetWindowLong(IntPtr h, int index);

        [DllImport("User32.dll")]
        private static extern int SetWindowLong(IntPtr h, int index, int value);

        [DllImport("User32.dll")]
        private static extern IntPtr SendMessage(IntPtr h, int msg, int param, int data);

        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr h, int msg, int param, ref Rectangle data);

        [DllImport("User32.dll")]
        private static extern int MoveWindow(IntPtr h, int x, int y, int width, int height, bool repaint);

        public NullableDateTimePicker()
            : base()
        {
        }

        [Bindable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public DateTime? Value
        {
            // Checked alone decides the result; when it is true, the underlying base value is
            // returned unchanged.
            get
            {
                DateTime? result = null;

                if (!this.Checked)
                {
                    result = null;
                }
                else
                {
                    result = base.Value;
                }

                return result;
            }

            set
            {
                // Assigning null only clears Checked and leaves base.Value untouched, so checking
                // the box again shows the last date. In Custom format the time part is dropped: a
                // value at 14:30 on some day is stored as 00:00 on that day.
                if (value != null)
                {
                    this.Checked = 1 == 1;
                    if (Format == DateTimePickerFormat.Custom)
                    {
                        base.Value = value.Value.Date;
                    }
                    else
                    {
                        base.Value = value.Value;
                    }
                }
                else
                {
                    this.Checked = 1 == 0;
                }
            }
        }

        /// <summary>
        /// DefaultValue(false) lets the designer skip serializing this property while it stays
        /// false.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(false)]
        public Boolean ShowWeekNumbers
        {
            get;
            set;
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
        }
    }
}
