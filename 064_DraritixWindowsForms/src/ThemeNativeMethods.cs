/*
 * Declares the Win32 and visual-styles imports, message ids and structures needed to draw a themed
 * edit-style frame outside a window's client area. WM_NCCALCSIZE reserves the border, and
 * WM_NCPAINT draws it through GetWindowDC, OpenThemeData and DrawThemeBackground, with
 * CloseThemeData and ReleaseDC returning the handles. RECT converts between the native rectangle
 * layout and System.Drawing.Rectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Drawing.Design;
using System.CodeDom;
using System.CodeDom.Compiler;

namespace Draritix.Windows.Forms
{
    internal sealed class ThemeNativeMethods
    {
        /// <summary>
        /// The uxtheme calls return HRESULTs, and S_OK is 0.
        /// </summary>
        public const int ResultOk = 0;
        /// <summary>
        /// Part and state ids for the Edit theme class: EP_EDITTEXT with ETS_NORMAL, ETS_DISABLED
        /// and ETS_READONLY.
        /// </summary>
        public const int EditPartText = 1;
        public const int EditStateDisabled = 4;
        public const int EditStateNormal = 1;
        public const int EditStateReadOnly = 6;
        /// <summary>
        /// The WM_THEMECHANGED (0x31A), WM_NCPAINT (0x85) and WM_NCCALCSIZE (0x83) message ids
        /// follow.
        /// </summary>
        public const int WmThemeChanged = 794;
        public const int WmNcPaint = 133;
        public const int WmNcCalcSize = 131;
        public const int WsExClientEdge = 512;
        public const int WvrHRedraw = 256;
        public const int WvrVRedraw = 512;
        /// <summary>
        /// WVR_REDRAW is the OR of the horizontal and vertical redraw flags: 256 | 512 = 768.
        /// </summary>
        public const int WvrRedraw = 768;

        /// <summary>
        /// A DC from GetWindowDC covers the whole window, borders included, and must be handed back
        /// with ReleaseDC.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        /// <summary>
        /// Removes a rectangle, such as the client area, from the clip region so that later drawing
        /// touches only the frame.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "ExcludeClipRect")]
        public static extern int ExcludeClipRect(IntPtr hdc, int left, int top, int right, int bottom);

        /// <summary>
        /// IsAppThemed reports whether visual styles apply to this application; IsThemeActive
        /// reports whether a theme is on for the session.
        /// </summary>
        [DllImport("UxTheme.dll", EntryPoint = "IsAppThemed", CharSet = CharSet.Auto)]
        public static extern bool IsAppThemed();

        [DllImport("UxTheme.dll", EntryPoint = "IsThemeActive", CharSet = CharSet.Auto)]
        public static extern bool IsThemeActive();

        /// <summary>
        /// The caller must set DllVersionInfo.Size to the struct's byte size before the call.
        /// </summary>
        [DllImport("comctl32.dll", EntryPoint = "DllGetVersion", CharSet = CharSet.Auto)]
        public static extern int DllGetVersion(ref DllVersionInfo versionInfo);

        /// <summary>
        /// Returns IntPtr.Zero when no theme data matches the class list; a non-zero handle must be
        /// closed with CloseThemeData.
        /// </summary>
        [DllImport("uxtheme.dll", EntryPoint = "OpenThemeData", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

        [DllImport("uxtheme.dll", EntryPoint = "CloseThemeData", ExactSpelling = true)]
        public static extern int CloseThemeData(IntPtr hTheme);

        /// <summary>
        /// This overload takes the clip rectangle as a raw pointer, so IntPtr.Zero means no
        /// clipping; the later overload takes it by reference.
        /// </summary>
        [DllImport("uxtheme", EntryPoint = "DrawThemeBackground", ExactSpelling = true)]
        public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT rect, IntPtr clipRect);

        [DllImport("uxtheme", EntryPoint = "IsThemeBackgroundPartiallyTransparent", ExactSpelling = true)]
        public static extern int IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int partId, int stateId);

        [DllImport("uxtheme", EntryPoint = "GetThemeBackgroundContentRect", ExactSpelling = true)]
        public static extern int GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT boundingRect, out RECT contentRect);

        [DllImport("uxtheme", EntryPoint = "DrawThemeParentBackground", ExactSpelling = true)]
        public static extern int DrawThemeParentBackground(IntPtr hWnd, IntPtr hdc, ref RECT rect);

        [DllImport("uxtheme", EntryPoint = "DrawThemeBackground", ExactSpelling = true)]
        public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT rect, ref RECT clipRect);

        /// <summary>
        /// Fields stay in Left, Top, Right, Bottom order because structs default to sequential
        /// layout and marshal as the native RECT.
        /// </summary>
        [Serializable]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            #region Constructors

            public RECT(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Bottom minus Top plus an offset, and Width works the same way, whereas ToRectangle's
            /// size is exactly Right minus Left by Bottom minus Top.
            /// </summary>
            public int Height
            {
                get
                {
                    return Bottom - Top + PRB.A(440);
                }
            }

            public int Width
            {
                get
                {
                    return Right - Left + PRB.A(444);
                }
            }

            public Size Size
            {
                get
                {
                    return new Size(Width, Height);
                }
            }

            public Point Location
            {
                get
                {
                    return new Point(Left, Top);
                }
            }

            public Rectangle ToRectangle()
            {
                return Rectangle.FromLTRB(Left, Top, Right, Bottom);
            }

            public static RECT FromRectangle(Rectangle rectangle)
            {
                return new RECT(rectangle.Left,
                                      rectangle.Top,
                                      rectangle.Right,
                                      rectangle.Bottom);
            }

            /// <summary>
            /// Grows every side outward: Inflate(2, 3) on (10, 10, 20, 20) gives (8, 7, 22, 23).
            /// </summary>
            public void Inflate(int width, int height)
            {
                Left -= width;
                Top -= height;
                Right += width;
                Bottom += height;
            }

            /// <summary>
            /// XORs Left with shifted copies of Top, Width and Height, so equal edges hash equally.
            /// </summary>
            public override int GetHashCode()
            {
                return Left
                       ^ ((Top << PRB.A(448)) | (Top >> PRB.A(452)))
                       ^ ((Width << PRB.A(456)) | (Width >> PRB.A(460)))
                       ^ ((Height << PRB.A(464)) | (Height >> PRB.A(468)));
            }

            #region Operators

            public static implicit operator Rectangle(RECT rect)
            {
                return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }

            public static implicit operator RECT(Rectangle rectangle)
            {
                return new RECT(rectangle.Left,
                                      rectangle.Top,
                                      rectangle.Right,
                                      rectangle.Bottom);
            }

            #endregion

            #endregion
        }

        public struct DllVersionInfo
        {
            public int Size; // DWORD
            public int MajorVersion;
            public int MinorVersion;
            public int BuildNumber;
            public int PlatformId;
        }

        /// <summary>
        /// Mirrors NCCALCSIZE_PARAMS: three rectangles followed by a pointer to a WINDOWPOS. When
        /// WM_NCCALCSIZE's wParam is nonzero, Rect0 arrives as the proposed window rectangle and
        /// goes back as the client rectangle.
        /// </summary>
        public struct NcCalcSizeParams
        {
            public RECT Rect0;

            public RECT Rect1;

            public RECT Rect2;

            public IntPtr Position;
        }
    }
}
