/*
 * A panel that paints itself with double buffering and composited window painting, which reduces
 * flicker when its contents redraw or it is resized.
 */
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

public class ContentPanel : Panel
{
    public ContentPanel()
    {
        DoubleBuffered = true;
        SetStyle((ControlStyles.UserPaint
                  | ControlStyles.AllPaintingInWmPaint
                  | ControlStyles.OptimizedDoubleBuffer
                  | ControlStyles.ResizeRedraw
                  | ControlStyles.SupportsTransparentBackColor), true);
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            // Composites the panel and its child controls in one off-screen pass.
            cp.ExStyle |= 0x02000000; // WS_EX_COMPOSITED 
            return cp;
        }
    }
}
