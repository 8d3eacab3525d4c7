// GlobalsHandler, in no file of 054: the Office add-in's globals (its host application, the active document, the ribbon
// and the document's events) as the Composition engine reaches them, written from its callers. Each Office add-in
// derives its own (the Word add-in's GlobalsImplementation) and sets it as Current at its start.
using System.Drawing;
using System.IO;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
  public abstract class GlobalsHandler
  {
    /// <summary>
    /// The globals of the add-in that runs.
    /// </summary>
    public static GlobalsHandler Current { get; protected set; }

    /// <summary>
    /// A model cache that is worked on apart from the active document's (the hooks read it before the active document's).
    /// </summary>
    public ModelCache ModelCache { get; set; }

    public abstract Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory();

    public abstract string CurrentOpenFilePath { get; }

    public abstract object OpenDocument(string path);

    public abstract string VstoApplicationName { get; }

    public abstract string Version { get; }

    public abstract Icon ApplicationIcon { get; }

    public abstract string GetFileNameOfDocument(object document);

    public abstract object Application { get; }

    /// <summary>
    /// The host's active document, late bound (the add-ins read its host's members, such as its save format).
    /// </summary>
    public abstract dynamic ActiveDocument { get; }

    public abstract ActionsRibbon Ribbon { get; }

    public abstract void EnsureDocumentSaved();

    public abstract byte[] GetCurrentDocumentBytes(FileFormats fileFormat = FileFormats.Default);

    public abstract void InsertTextAtCursorLocation(string text);

    public abstract void InsertTextAroundSelection(string leftSideText, string rightSideText);

    public abstract void ScreenRefresh();

    /// <summary>
    /// The file name of the open document, without its directory.
    /// </summary>
    public virtual string CurrentOpenFileName
    {
      get { return Path.GetFileName(CurrentOpenFilePath); }
    }

    /// <summary>
    /// The ribbon's type in the host: its document ribbon.
    /// </summary>
    public virtual string RibbonType
    {
      get { return string.Format("Microsoft.{0}.Document", VstoApplicationName); }
    }

    /// <summary>
    /// A document was opened: its repository is read and the ribbon shows its settings.
    /// </summary>
    public virtual void OnDocumentOpened(object document)
    {
      if (document != null && Utility.Current.ReadRepository(document))
      {
        Ribbon.LoadDocumentSettings(document);
      }
    }

    /// <summary>
    /// A document became the active one: the ribbon shows its settings.
    /// </summary>
    public virtual void OnDocumentActivate(object document)
    {
      Ribbon.LoadDocumentSettings(document);
    }

    /// <summary>
    /// A document closes: its model cache is dropped. Returns whether the close is cancelled (never).
    /// </summary>
    public virtual bool OnDocumentClosed(object document)
    {
      if (document != null)
      {
        Utility.Current.RemoveRepositorySettings(document);
      }

      return false;
    }

    /// <summary>
    /// A document is no longer the active one.
    /// </summary>
    public virtual void OnDocumentDeactivate(object document)
    {
    }

    /// <summary>
    /// The host application closes.
    /// </summary>
    public virtual void OnApplicationClose(object document)
    {
    }
  }
}
