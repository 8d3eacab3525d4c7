using System;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Scrolls a scrollable panel with the mouse wheel while the pointer is over any of its children, which would
    /// otherwise take the wheel themselves (written from DescribeDataContainer: attached on each handle creation,
    /// detached when the handle goes, disposed with the control).
    /// </summary>
    internal sealed class MouseWheelRouter : IDisposable
    {
        private readonly ScrollableControl panel;
        private bool attached;

        public MouseWheelRouter(ScrollableControl panel)
        {
            this.panel = panel;
        }

        public void Attach()
        {
            if (attached || panel == null)
                return;
            attached = true;
            Hook(panel, true);
            panel.ControlAdded += Panel_ControlAdded;
        }

        public void Detach()
        {
            if (!attached)
                return;
            attached = false;
            Hook(panel, false);
            panel.ControlAdded -= Panel_ControlAdded;
        }

        public void Dispose() => Detach();

        private void Panel_ControlAdded(object sender, ControlEventArgs e) => Hook(e.Control, true);

        private void Hook(Control control, bool attach)
        {
            foreach (Control child in control.Controls)
            {
                child.MouseWheel -= Child_MouseWheel;
                if (attach)
                    child.MouseWheel += Child_MouseWheel;
                Hook(child, attach);
            }
        }

        /// <summary>Moves the panel by the wheel's notches, three lines of the panel's font a notch.</summary>
        private void Child_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e is HandledMouseEventArgs handled)
                handled.Handled = true;
            int lines = e.Delta / SystemInformation.MouseWheelScrollDelta * SystemInformation.MouseWheelScrollLines;
            Point position = panel.AutoScrollPosition;
            panel.AutoScrollPosition = new Point(-position.X, Math.Max(0, -position.Y - lines * panel.Font.Height));
        }
    }
}
