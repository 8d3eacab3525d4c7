// Stand-in for the Word host's interop types (Microsoft.Office.Interop.Word), its document properties
// (Microsoft.Office.Core) and the Office tools' Word factory (Microsoft.Office.Tools.Word): a document held in memory (its
// text by section with headers and footers, its custom XML parts, its custom properties and save format), which a small
// host program opens and hands to the add-in as Word would; no Word window or file format stands behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// A custom property of a document.
    /// </summary>
    public class DocumentProperty
    {
        public string Name { get; set; }
        public object Value { get; set; }

        public void Delete()
        {
            Properties?.Remove(this);
        }

        internal DocumentProperties Properties { get; set; }
    }

    public enum MsoDocProperties
    {
        msoPropertyTypeNumber = 1,
        msoPropertyTypeBoolean = 2,
        msoPropertyTypeDate = 3,
        msoPropertyTypeString = 4,
        msoPropertyTypeFloat = 5
    }

    /// <summary>
    /// The custom properties of a document, by name.
    /// </summary>
    public class DocumentProperties : IEnumerable
    {
        private readonly List<DocumentProperty> _properties = new List<DocumentProperty>();

        public int Count => _properties.Count;

        public DocumentProperty this[object nameOrIndex]
            => nameOrIndex is int index
                ? _properties[index - 1]
                : _properties.FirstOrDefault(p => string.Equals(p.Name, (string)nameOrIndex, StringComparison.OrdinalIgnoreCase))
                  ?? throw new ArgumentException("The document has no property '" + nameOrIndex + "'.");

        public DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value, object LinkSource = null)
        {
            var property = new DocumentProperty { Name = Name, Value = Value, Properties = this };
            _properties.Add(property);
            return property;
        }

        internal void Remove(DocumentProperty property) => _properties.Remove(property);

        public IEnumerator GetEnumerator() => _properties.GetEnumerator();
    }

    /// <summary>
    /// An XML part stored in a document, found back by its id.
    /// </summary>
    public class CustomXMLPart
    {
        internal CustomXMLPart(string xml)
        {
            Load(xml);
        }

        public string Id { get; } = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";

        public string XML { get; private set; }

        public string NamespaceURI => XDocument.Parse(XML).Root.Name.NamespaceName;

        public bool Load(string xml)
        {
            XDocument.Parse(xml);
            XML = xml;
            return true;
        }

        public bool LoadXML(string xml) => Load(xml);

        public void Delete()
        {
            Parts?.Remove(this);
        }

        internal CustomXMLParts Parts { get; set; }
    }

    public class CustomXMLParts : IEnumerable<CustomXMLPart>
    {
        private readonly List<CustomXMLPart> _parts = new List<CustomXMLPart>();

        public int Count => _parts.Count;

        public CustomXMLPart Add(string xml = null, object schemaCollection = null)
        {
            var part = new CustomXMLPart(xml) { Parts = this };
            _parts.Add(part);
            return part;
        }

        public CustomXMLPart SelectByID(string id) => _parts.FirstOrDefault(p => p.Id == id);

        internal void Remove(CustomXMLPart part) => _parts.Remove(part);

        public IEnumerator<CustomXMLPart> GetEnumerator() => _parts.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Microsoft.Office.Interop.Word
{
    using Microsoft.Office.Core;

    /// <summary>
    /// The ids of a document's built-in properties (the Word add-in reads them by id).
    /// </summary>
    public enum WdBuiltInProperty
    {
    }

    public enum WdProtectionType
    {
        wdNoProtection = -1,
        wdAllowOnlyRevisions = 0,
        wdAllowOnlyComments = 1,
        wdAllowOnlyFormFields = 2,
        wdAllowOnlyReading = 3
    }

    public enum WdAlertLevel
    {
        wdAlertsNone = 0,
        wdAlertsAll = -1,
        wdAlertsMessageBox = -2
    }

    public enum WdViewType
    {
        wdNormalView = 1,
        wdPrintView = 3
    }

    public enum WdSeekView
    {
        wdSeekMainDocument = 0
    }

    public enum WdGoToItem
    {
        wdGoToBookmark = -1
    }

    public enum WdGoToDirection
    {
        wdGoToFirst = 1
    }

    public enum WdCollapseDirection
    {
        wdCollapseEnd = 0,
        wdCollapseStart = 1
    }

    public enum WdSaveFormat
    {
        wdFormatDocument = 0,
        wdFormatTemplate = 1,
        wdFormatText = 2,
        wdFormatTextLineBreaks = 3,
        wdFormatDOSText = 4,
        wdFormatDOSTextLineBreaks = 5,
        wdFormatRTF = 6,
        wdFormatUnicodeText = 7,
        wdFormatHTML = 8,
        wdFormatWebArchive = 9,
        wdFormatFilteredHTML = 10,
        wdFormatXML = 11,
        wdFormatXMLDocument = 12,
        wdFormatXMLDocumentMacroEnabled = 13,
        wdFormatXMLTemplate = 14,
        wdFormatXMLTemplateMacroEnabled = 15,
        wdFormatDocumentDefault = 16,
        wdFormatPDF = 17,
        wdFormatXPS = 18,
        wdFormatFlatXML = 19,
        wdFormatFlatXMLMacroEnabled = 20,
        wdFormatFlatXMLTemplate = 21,
        wdFormatFlatXMLTemplateMacroEnabled = 22,
        wdFormatOpenDocumentText = 23
    }

    public enum WdHeaderFooterIndex
    {
        wdHeaderFooterPrimary = 1,
        wdHeaderFooterFirstPage = 2,
        wdHeaderFooterEvenPages = 3
    }

    /// <summary>
    /// The text of a document's body, a header or a footer, held as WordprocessingML (one w:p a paragraph, its text in
    /// w:r/w:t runs), as Word hands it out and takes it in.
    /// </summary>
    public class Range
    {
        private static readonly XNamespace W = "http://schemas.microsoft.com/office/word/2003/wordml";

        private XElement _body = new XElement(W + "body");

        /// <summary>
        /// The text of the runs, paragraphs ending in a carriage return as Word gives them; setting it makes one paragraph a
        /// line (a closing line break ends the last paragraph).
        /// </summary>
        public string Text
        {
            get => string.Concat(_body.Elements(W + "p").Select(p => string.Concat(p.Descendants(W + "t").Select(t => t.Value)) + "\r"));
            set => _body = new XElement(W + "body",
                System.Text.RegularExpressions.Regex.Replace(value ?? string.Empty, "(\r\n|\r|\n)$", string.Empty)
                    .Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                    .Select(line => new XElement(W + "p", new XElement(W + "r", new XElement(W + "t", line)))));
        }

        /// <summary>
        /// Adds the text at the end of the range's last paragraph (the insertion point of a selection at its end).
        /// </summary>
        public void InsertAfter(string text)
        {
            string current = Text;
            Text = (current.EndsWith("\r") ? current.Substring(0, current.Length - 1) : current) + text;
        }

        public string get_XML(bool dataOnly = false)
            => new XDocument(new XElement(W + "wordDocument", new XAttribute(XNamespace.Xmlns + "w", W.NamespaceName), _body)).ToString();

        /// <summary>
        /// Puts the body of the WordprocessingML document given in place of the range's content.
        /// </summary>
        public void InsertXML(string xml, object transform = null)
        {
            XElement body = XDocument.Parse(xml).Root.Element(W + "body");
            _body = new XElement(W + "body", body?.Elements());
        }
    }

    public class HeaderFooter
    {
        public Range Range { get; } = new Range();
        public bool Exists { get; set; } = true;
    }

    public class HeadersFooters
    {
        private readonly Dictionary<WdHeaderFooterIndex, HeaderFooter> _items = new Dictionary<WdHeaderFooterIndex, HeaderFooter>();

        public HeaderFooter this[WdHeaderFooterIndex index]
        {
            get
            {
                if (!_items.TryGetValue(index, out var item))
                {
                    item = new HeaderFooter();
                    _items[index] = item;
                }

                return item;
            }
        }
    }

    public class Section
    {
        public HeadersFooters Headers { get; } = new HeadersFooters();
        public HeadersFooters Footers { get; } = new HeadersFooters();
    }

    public class Sections : IEnumerable<Section>
    {
        private readonly List<Section> _sections = new List<Section> { new Section() };

        public int Count => _sections.Count;

        /// <summary>
        /// A section by its number, counted from 1 as Word does.
        /// </summary>
        public Section this[int index] => _sections[index - 1];

        public Section Add()
        {
            var section = new Section();
            _sections.Add(section);
            return section;
        }

        public IEnumerator<Section> GetEnumerator() => _sections.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A document held in memory: its body, its sections' headers and footers, custom XML parts and custom properties.
    /// Saving records the name and format; no file is written.
    /// </summary>
    public class Document
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Path { get; set; } = string.Empty;
        public int SaveFormat { get; set; } = (int)WdSaveFormat.wdFormatXMLDocument;
        public bool Saved { get; set; } = true;
        public Sections Sections { get; } = new Sections();
        public CustomXMLParts CustomXMLParts { get; } = new CustomXMLParts();
        public object CustomDocumentProperties { get; } = new DocumentProperties();
        public object BuiltInDocumentProperties { get; } = new DocumentProperties();
        public WdProtectionType ProtectionType { get; set; } = WdProtectionType.wdNoProtection;

        /// <summary>
        /// The host that holds the document (set when it is opened), and its window.
        /// </summary>
        public Application Application { get; internal set; }
        public Window ActiveWindow { get; } = new Window();

        public void Activate() => Application.Activate(this);

        public void Close(object saveChanges = null, object originalFormat = null, object routeDocument = null) => Application.Close(this);

        /// <summary>
        /// Saving records that the document is saved; no file is written.
        /// </summary>
        public void Save() => Saved = true;

        /// <summary>
        /// The document's body.
        /// </summary>
        public Range Content { get; } = new Range();

        public void SaveAs2(object fileName, object fileFormat = null, object lockComments = null, object password = null, object addToRecentFiles = null,
                            object writePassword = null, object readOnlyRecommended = null, object embedTrueTypeFonts = null, object saveNativePictureFormat = null,
                            object saveFormsData = null, object saveAsAoceLetter = null, object encoding = null, object insertLineBreaks = null,
                            object allowSubstitutions = null, object lineEnding = null, object addBiDiMarks = null)
        {
            FullName = (string)fileName;
            Name = System.IO.Path.GetFileName(FullName);
            Path = System.IO.Path.GetDirectoryName(FullName);
            if (fileFormat != null)
            {
                SaveFormat = fileFormat is System.Reflection.Missing ? SaveFormat : Convert.ToInt32(fileFormat);
            }

            Saved = true;
        }
    }

    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document doc);
    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document doc, ref bool cancel);
    public delegate void ApplicationEvents4_WindowActivateEventHandler(Document doc, Window wn);
    public delegate void ApplicationEvents4_WindowDeactivateEventHandler(Document doc, Window wn);

    /// <summary>
    /// A document's window: its view and its pane's view, which the add-in sets and restores.
    /// </summary>
    public class Window
    {
        public View View { get; } = new View();
        public Pane ActivePane { get; } = new Pane();
        public bool Active { get; set; }
        public Document Document { get; set; }
    }

    public class Pane
    {
        public View View { get; } = new View();
    }

    public class View
    {
        public WdViewType Type { get; set; } = WdViewType.wdPrintView;
        public WdSeekView SeekView { get; set; } = WdSeekView.wdSeekMainDocument;
    }

    public class Options
    {
        /// <summary>
        /// Whether typed text replaces the selection (Word's default).
        /// </summary>
        public bool ReplaceSelection { get; set; } = true;
    }

    /// <summary>
    /// The insertion point, held at the end of the active document's body: typed text is added there.
    /// </summary>
    public class Selection
    {
        private readonly Application _application;

        internal Selection(Application application)
        {
            _application = application;
        }

        public Range Range => _application.ActiveDocument?.Content;

        public void Collapse(object direction = null)
        {
        }

        public void Select()
        {
        }

        public void TypeText(string text) => Range?.InsertAfter(text);

        public Range GoTo(ref object what, ref object which, ref object count, ref object name) => Range;
    }

    public class Documents : IEnumerable<Document>
    {
        private readonly Application _application;
        private readonly List<Document> _documents = new List<Document>();

        internal Documents(Application application)
        {
            _application = application;
        }

        public int Count => _documents.Count;

        public Document Add()
        {
            var document = new Document { Name = "Document" + (_documents.Count + 1) };
            document.FullName = document.Name;
            _application.Open(document);
            return document;
        }

        /// <summary>
        /// Opens the document of a path as Word does with a file; its content is not read (no file format is read here).
        /// </summary>
        public Document Open(ref object fileName, ref object confirmConversions, ref object readOnly, ref object addToRecentFiles,
                             ref object passwordDocument, ref object passwordTemplate, ref object revert, ref object writePasswordDocument,
                             ref object writePasswordTemplate, ref object format, ref object encoding, ref object visible, ref object openAndRepair,
                             ref object documentDirection, ref object noEncodingDialog, ref object xmlTransform)
        {
            string path = (string)fileName;
            var document = new Document { Name = System.IO.Path.GetFileName(path), FullName = path, Path = System.IO.Path.GetDirectoryName(path) };
            _application.Open(document);
            return document;
        }

        internal void Attach(Document document)
        {
            document.Application = _application;
            _documents.Add(document);
        }

        internal void Detach(Document document) => _documents.Remove(document);

        public IEnumerator<Document> GetEnumerator() => _documents.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// The running host: its open documents, the active one, and the events it raises to the add-in when a document is
    /// opened, activated or closed.
    /// </summary>
    public class Application
    {
        public Application()
        {
            Documents = new Documents(this);
        }

        public Documents Documents { get; }
        public Document ActiveDocument { get; private set; }
        public bool ScreenUpdating { get; set; } = true;
        public string Version => "16.0";
        public WdAlertLevel DisplayAlerts { get; set; } = WdAlertLevel.wdAlertsAll;
        public Options Options { get; } = new Options();
        public Selection Selection => new Selection(this);

        /// <summary>
        /// The window of a document opened in protected view; the stand-in opens none.
        /// </summary>
        public Window ActiveProtectedViewWindow => null;

        public void ScreenRefresh()
        {
        }

        public event ApplicationEvents4_DocumentOpenEventHandler DocumentOpen;
        public event ApplicationEvents4_DocumentBeforeCloseEventHandler DocumentBeforeClose;
        public event ApplicationEvents4_WindowActivateEventHandler WindowActivate;
        public event ApplicationEvents4_WindowDeactivateEventHandler WindowDeactivate;

        /// <summary>
        /// Opens a document held in memory, as Word does with a file: it becomes the active document.
        /// </summary>
        public void Open(Document document)
        {
            Documents.Attach(document);
            DocumentOpen?.Invoke(document);
            Activate(document);
        }

        public void Activate(Document document)
        {
            var window = new Window();
            if (ActiveDocument != null && ActiveDocument != document)
            {
                WindowDeactivate?.Invoke(ActiveDocument, window);
            }

            ActiveDocument = document;
            WindowActivate?.Invoke(document, window);
        }

        /// <summary>
        /// Closes a document unless the add-in cancels it.
        /// </summary>
        public bool Close(Document document)
        {
            bool cancel = false;
            DocumentBeforeClose?.Invoke(document, ref cancel);
            if (!cancel)
            {
                Documents.Detach(document);
                if (ActiveDocument == document)
                {
                    ActiveDocument = Documents.LastOrDefault();
                }
            }

            return !cancel;
        }
    }
}

namespace Microsoft.Office.Tools.Word
{
    /// <summary>
    /// What Word hands the add-in to create its ribbons and task panes with.
    /// </summary>
    public class ApplicationFactory : Microsoft.Office.Tools.Factory
    {
        public CustomTaskPaneCollection CreateCustomTaskPaneCollection(object host, object hostItem, string primaryCookie, string identifier, object containerComponent)
            => new CustomTaskPaneCollection();
    }
}
