// Stand-in for the Infragistics.Win namespace of the Infragistics Windows Forms suite (not served by any registry):
// the enums, appearances, value lists, UI elements and filter interfaces that 062 and 063 call, written from their callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }
    public enum ConversionDirection { EditorToOwner, OwnerToEditor, EditorToDisplay, DisplayToEditor, ConvertFromString }
    public enum DrawPhase { None = 0, BeforeDrawElement = 1, AfterDrawElement = 2 }
    public enum ToolTipTextStyle { Default, Raw, Formatted, Normal, BodyText, SimpleIcon }
    public enum ToolTipDisplayStyle { Default, Standard, BalloonTip, Office2007, WindowsForms, ExcelStyle }
    public enum UIElementBorderStyle { Default, None, Solid, Inset, Raised }
    public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }
    public enum TextTrimming { Default, None, Character, EllipsisCharacter, EllipsisWord, Word }
    public enum HeaderStyle { Default, Standard, WindowsXPCommand, WindowsVista }
    public enum EmbeddableElementDisplayStyle { Default, Standard, Office2007 }

    /// <summary>The font part of an appearance.</summary>
    public class FontData
    {
        public string Name { get; set; }
        public float SizeInPoints { get; set; }
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Underline { get; set; }

        /// <summary>The font that this data makes of the given base font.</summary>
        public Font Apply(Font baseFont)
        {
            if (baseFont == null)
                return null;
            FontStyle style = baseFont.Style;
            if (Bold == DefaultableBoolean.True) style |= FontStyle.Bold;
            if (Bold == DefaultableBoolean.False) style &= ~FontStyle.Bold;
            if (Italic == DefaultableBoolean.True) style |= FontStyle.Italic;
            if (Underline == DefaultableBoolean.True) style |= FontStyle.Underline;
            if (Name == null && SizeInPoints <= 0 && style == baseFont.Style)
                return baseFont;
            return new Font(Name ?? baseFont.FontFamily.Name, SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints, style);
        }
    }

    /// <summary>Colours, alignment, image and font of a grid part.</summary>
    public class Appearance
    {
        private FontData fontData;

        public Appearance() { }
        public Appearance(string key) { Key = key; }

        public string Key { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public object Image { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public Alpha ImageAlpha { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public FontData FontData => fontData ?? (fontData = new FontData());

        /// <summary>The alignment of a cell's content in a DataGridView.</summary>
        internal DataGridViewContentAlignment? Alignment
        {
            get
            {
                if (TextHAlign == HAlign.Default && TextVAlign == VAlign.Default)
                    return null;
                int h = TextHAlign == HAlign.Right ? 2 : TextHAlign == HAlign.Center ? 1 : 0;
                int v = TextVAlign == VAlign.Top ? 0 : TextVAlign == VAlign.Bottom ? 2 : 1;
                return (DataGridViewContentAlignment)(1 << (v * 4 + h));
            }
        }

        /// <summary>Applies the set parts of this appearance to a DataGridView cell style.</summary>
        internal void ApplyTo(DataGridViewCellStyle style, Font baseFont)
        {
            if (!BackColor.IsEmpty) style.BackColor = BackColor;
            if (!ForeColor.IsEmpty) style.ForeColor = ForeColor;
            if (Alignment.HasValue) style.Alignment = Alignment.Value;
            if (fontData != null) style.Font = fontData.Apply(baseFont);
        }
    }

    public class AppearancesCollection : List<Appearance>
    {
        public Appearance Add(string key)
        {
            var appearance = new Appearance(key);
            Add(appearance);
            return appearance;
        }
    }

    /// <summary>One choice of a value list: its data value and the text shown for it.</summary>
    public class ValueListItem
    {
        public ValueListItem() { }
        public ValueListItem(object dataValue) : this(dataValue, dataValue?.ToString()) { }
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }
        public object Tag { get; set; }
        public Appearance Appearance { get; } = new Appearance();

        public override string ToString() => DisplayText;
    }

    public class ValueListItemsCollection : List<ValueListItem>
    {
        public ValueListItem Add(object dataValue) => Add(dataValue, dataValue?.ToString());

        public ValueListItem Add(object dataValue, string displayText)
        {
            var item = new ValueListItem(dataValue, displayText);
            Add(item);
            return item;
        }

        public ValueListItem Insert(int index, object dataValue, string displayText)
        {
            var item = new ValueListItem(dataValue, displayText);
            Insert(index, item);
            return item;
        }
    }

    public interface IValueList
    {
        string GetText(object dataValue);
        int SelectedItemIndex { get; }
    }

    /// <summary>A list of values with display texts, used as a drop down of a column or cell.</summary>
    public class ValueList : IValueList
    {
        public ValueList() { }
        public ValueList(int key) { }

        public string Key { get; set; }
        public ValueListItemsCollection ValueListItems { get; } = new ValueListItemsCollection();
        public int SelectedItemIndex { get; set; } = -1;
        public ValueListItem SelectedItem => SelectedItemIndex >= 0 && SelectedItemIndex < ValueListItems.Count ? ValueListItems[SelectedItemIndex] : null;
        public int MaxDropDownItems { get; set; }
        public object Tag { get; set; }

        /// <summary>The display text of the item whose data value equals the given value, or the value's own text.</summary>
        public string GetText(object dataValue)
        {
            foreach (var item in ValueListItems)
                if (Equals(item.DataValue, dataValue))
                    return item.DisplayText;
            return dataValue?.ToString();
        }

        public ValueListItem FindByDataValue(object dataValue)
        {
            foreach (var item in ValueListItems)
                if (Equals(item.DataValue, dataValue))
                    return item;
            return null;
        }
    }

    public class ValueListsCollection : List<ValueList>
    {
        public ValueList Add(string key)
        {
            var list = new ValueList { Key = key };
            Add(list);
            return list;
        }

        public bool Exists(string key) => Find(l => l.Key == key) != null;

        public ValueList this[string key] => Find(l => l.Key == key);
    }

    /// <summary>
    /// An element of a control's drawn surface. The grid stand-in builds one for each row selector it paints (a
    /// RowSelectorUIElement), hands it to the creation filter, and draws the text and image elements left in it.
    /// </summary>
    public class UIElement
    {
        private readonly Dictionary<Type, object> contexts = new Dictionary<Type, object>();

        public UIElement(UIElement parent)
        {
            Parent = parent;
        }

        public UIElement Parent { get; }
        public Rectangle Rect { get; set; }
        public virtual Rectangle RectInsideBorders => Rectangle.Inflate(Rect, -1, -1);
        public UIElementsCollection ChildElements { get; } = new UIElementsCollection();
        public Control Control { get; set; }

        /// <summary>Registers the object that <see cref="GetContext(Type)"/> answers for its type.</summary>
        public void SetContext(object context)
        {
            if (context != null)
                contexts[context.GetType()] = context;
        }

        /// <summary>The nearest object of the given type that this element or one of its parents stands for.</summary>
        public object GetContext(Type type)
        {
            for (UIElement element = this; element != null; element = element.Parent)
                foreach (var pair in element.contexts)
                    if (type.IsAssignableFrom(pair.Key))
                        return pair.Value;
            return null;
        }

        public object GetContext() => GetContext(typeof(object));

        public UIElement GetAncestor(Type type)
        {
            for (UIElement element = Parent; element != null; element = element.Parent)
                if (type.IsInstanceOfType(element))
                    return element;
            return null;
        }

        /// <summary>The deepest element that holds the point.</summary>
        public UIElement ElementFromPoint(Point point)
        {
            if (!Rect.Contains(point))
                return null;
            foreach (UIElement child in ChildElements)
            {
                UIElement hit = child.ElementFromPoint(point);
                if (hit != null)
                    return hit;
            }
            return this;
        }

        /// <summary>Draws this element's own content, then its children.</summary>
        public virtual void Draw(Graphics graphics, Font font, Color foreColor)
        {
            foreach (UIElement child in ChildElements)
                child.Draw(graphics, font, foreColor);
        }
    }

    public class UIElementsCollection : List<UIElement>
    {
    }

    public class ImageUIElement : UIElement
    {
        public ImageUIElement(UIElement parent, Image image) : base(parent) { Image = image; }

        public Image Image { get; set; }
        public bool CenterImage { get; set; }
        public bool Scaled { get; set; }

        public override void Draw(Graphics graphics, Font font, Color foreColor)
        {
            if (Image != null)
            {
                if (CenterImage)
                    graphics.DrawImage(Image, Rect.X + (Rect.Width - Image.Width) / 2, Rect.Y + (Rect.Height - Image.Height) / 2, Image.Width, Image.Height);
                else
                    graphics.DrawImage(Image, Rect);
            }
            base.Draw(graphics, font, foreColor);
        }
    }

    public class TextUIElement : UIElement
    {
        public TextUIElement(UIElement parent, string text) : base(parent) { Text = text; }

        public string Text { get; set; }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }

        public override void Draw(Graphics graphics, Font font, Color foreColor)
        {
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix
                | (TextHAlign == HAlign.Right ? TextFormatFlags.Right : TextHAlign == HAlign.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left)
                | (TextVAlign == VAlign.Top ? TextFormatFlags.Top : TextVAlign == VAlign.Bottom ? TextFormatFlags.Bottom : TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(graphics, Text, font, Rect, foreColor, flags);
            base.Draw(graphics, font, foreColor);
        }
    }

    public interface IUIElementCreationFilter
    {
        void AfterCreateChildElements(UIElement parent);
        bool BeforeCreateChildElements(UIElement parent);
    }

    /// <summary>What a draw filter is handed: the element, the graphics to draw on, and the element's appearance.</summary>
    public struct UIElementDrawParams
    {
        public UIElementDrawParams(UIElement element, Graphics graphics, Appearance appearance)
        {
            Element = element;
            Graphics = graphics;
            AppearanceData = appearance;
        }

        public UIElement Element { get; }
        public Graphics Graphics { get; }
        public Appearance AppearanceData { get; }
        public Rectangle ElementDrawingRect => Element?.Rect ?? Rectangle.Empty;
    }

    public interface IUIElementDrawFilter
    {
        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
    }

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element) { Element = element; }
        public UIElement Element { get; }
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    /// <summary>What a data filter of an editor is asked to convert, and in which direction.</summary>
    public class EditorDataFilterConvertArgs
    {
        public EditorDataFilterConvertArgs(EmbeddableEditorBase editor, object context, ConversionDirection direction, object value, Type targetType)
        {
            Editor = editor;
            Context = context;
            Direction = direction;
            Value = value;
            TargetType = targetType;
            IsValid = true;
        }

        public EmbeddableEditorBase Editor { get; }
        public object Context { get; }
        public ConversionDirection Direction { get; }
        public object Value { get; }
        public Type TargetType { get; }
        public bool Handled { get; set; }
        public bool IsValid { get; set; }
    }

    public interface IEditorDataFilter
    {
        object Convert(EditorDataFilterConvertArgs conversionArgs);
    }

    /// <summary>The editor of a column; its data filter turns owner values into the text shown and back.</summary>
    public class EmbeddableEditorBase
    {
        public IEditorDataFilter DataFilter { get; set; }

        /// <summary>The text shown for a value: through the data filter where it handles the conversion.</summary>
        public object ToDisplay(object context, object value)
        {
            if (DataFilter == null)
                return value;
            var args = new EditorDataFilterConvertArgs(this, context, ConversionDirection.EditorToDisplay, value, typeof(string));
            object result = DataFilter.Convert(args);
            return args.Handled ? result : value;
        }
    }

    public class EditorWithText : EmbeddableEditorBase { }
    public class EditorWithCombo : EmbeddableEditorBase { }

    /// <summary>The editor that shows a column's values as check boxes, aligned within the cell.</summary>
    public class CheckEditor : EmbeddableEditorBase
    {
        public ContentAlignment CheckAlign { get; set; } = ContentAlignment.MiddleLeft;
    }

    /// <summary>When an image renderer scales the image to its cell.</summary>
    public enum ScaleImage { Never, OnlyWhenNeeded, Always }

    /// <summary>The editor that shows a column's values as images, scaled to the cell as asked.</summary>
    public class EmbeddableImageRenderer : EmbeddableEditorBase
    {
        public ScaleImage ScaleImage { get; set; } = ScaleImage.OnlyWhenNeeded;

        public bool DrawBorderShadow { get; set; } = true;
    }
}

namespace Infragistics.Win
{
    /// <summary>A tool tip window over a control, shown and hidden by the program (on a standard ToolTip).</summary>
    public class ToolTip : IDisposable
    {
        private readonly Control control;
        private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();

        public ToolTip(Control control) { this.control = control; }

        public string ToolTipText { get; set; }
        public string ToolTipTitle { get; set; }
        public ToolTipTextStyle ToolTipTextStyle { get; set; }
        public ToolTipDisplayStyle DisplayStyle { get; set; }
        public int TopMargin { get; set; }
        public int LeftMargin { get; set; }
        public int RightMargin { get; set; }
        public int BottomMargin { get; set; }
        public bool IsVisible { get; private set; }

        public void Show() => Show(control.PointToClient(Cursor.Position));

        public void Show(Point location)
        {
            toolTip.ToolTipTitle = ToolTipTitle ?? "";
            toolTip.Show(ToolTipText ?? "", control, location);
            IsVisible = true;
        }

        public void Hide()
        {
            toolTip.Hide(control);
            IsVisible = false;
        }

        public void Dispose() => toolTip.Dispose();

        /// <summary>The size the tip needs: its title over its text, with its margins.</summary>
        public Size CalcRequiredSize()
        {
            Size text = TextRenderer.MeasureText(ToolTipText ?? "", SystemFonts.StatusFont);
            Size title = TextRenderer.MeasureText(ToolTipTitle ?? "", SystemFonts.CaptionFont);
            return new Size(Math.Max(text.Width, title.Width) + LeftMargin + RightMargin, text.Height + title.Height + TopMargin + BottomMargin);
        }
    }
}
