using System;
using System.Text;

using System.Data;
using System.Data.Common;


using System.Runtime.InteropServices;

using Draritix.Producer.Composition;

using Microsoft.Office.Interop.Word;

namespace Draritix.Producer.Composition.Word
{
    /// <summary>
    /// Access self-defined classes to the global add-in class.
    /// </summary>
    public class GlobalsImplementation : GlobalsHandler
    {
        /// <summary>
        /// Initialization.
        /// </summary>
        public GlobalsImplementation() : base()
        {
        }

        /// <summary>
        /// Implementation specific startup.
        /// </summary>
        public static new void Startup()
        {
            // Hides the base Startup with a static method so that Current is an instance of this
            // Word-specific class.
            Current = new GlobalsImplementation();
        }

        /// <summary>
        /// Implementation specific library of ribbon elements.
        /// </summary>
        /// <returns></returns>
        public override Microsoft.Office.Tools.Ribbon.RibbonFactory GetRibbonFactory()
        {
            return Globals.Factory.GetRibbonFactory();
        }

        /// <summary>
        /// Full path of the currently open document.
        /// </summary>
        public override string CurrentOpenFilePath
        {
            get
            {
                // A COM failure while reading the document counts the same as having no document,
                // and both give an empty string.
                try
                {
                    Document doc = ActiveDocument as Document;

                    if (doc != null)
                    {
                        return doc.FullName;
                    }
                }
                catch (COMException)
                {
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Open a document via it's path.
        /// </summary>
        /// <param name="path">Full local path.</param>
        /// <returns>Document.</returns>
        public override object OpenDocument(string path)
        {
            object path2 = path;
            object noPasswordDocument = System.Reflection.Missing.Value;
            object readOnlyRecommended = System.Reflection.Missing.Value;
            object isVisible = System.Reflection.Missing.Value;
            object openAndRepair = System.Reflection.Missing.Value;
            object documentDirection = System.Reflection.Missing.Value;
            object noEncodingDialog = System.Reflection.Missing.Value;
            object xMLTransform = System.Reflection.Missing.Value;
            object format = System.Reflection.Missing.Value;
            object encoding = System.Reflection.Missing.Value;
            object visible = System.Reflection.Missing.Value;
            object revert = System.Reflection.Missing.Value;
            object openConflictDocument = System.Reflection.Missing.Value;
            object password = System.Reflection.Missing.Value;
            object writePasswordDocument = System.Reflection.Missing.Value;
            object writePassword = System.Reflection.Missing.Value;
            Document document = Globals.ThisAddIn.Application.Documents.Open(
                ref path2,                // path
                ref noPasswordDocument,   // confirmConversions
                ref readOnlyRecommended,  // readOnly
                ref isVisible,            // addToRecentFiles
                ref password,
                ref writePassword,
                ref openConflictDocument,
                ref revert,
                ref encoding,
                ref visible,
                ref openAndRepair,
                ref documentDirection,
                ref noEncodingDialog,
                ref xMLTransform,
                ref format,
                ref writePasswordDocument
            );

            return document;
        }

        /// <summary>
        /// Microsoft Word application name.
        /// </summary>
        public override string VstoApplicationName
        {
            get
            {
                return "Word";
            }
        }

        /// <summary>
        /// Word version.
        /// </summary>
        public override string Version
        {
            get
            {
                return Globals.ThisAddIn.Application.Version;
            }
        }

        /// <summary>
        /// Word icon.
        /// </summary>
        public override System.Drawing.Icon ApplicationIcon
        {
            get
            {
                return Properties.Resources.Draritix_Producer_Composition_Word;
            }
        }

        /// <summary>
        /// Returns the filename of the indicated document.
        /// </summary>
        /// <param name="document">Document of which to return the filename.</param>
        /// <returns>Filename</returns>
        public override string GetFileNameOfDocument(object document)
        {
            System.Diagnostics.Debug.Assert(document != null);

            Document wordDocument = ApplicationUtility.Current.GetDocumentAsWordDocument(document);

            System.Diagnostics.Debug.Assert(wordDocument != null);
            return wordDocument.FullName;
        }

        /// <summary>
        /// Reference to Word.
        /// </summary>
        public override object Application
        {
            get
            {
                return Globals.ThisAddIn.Application;
            }
        }

        /// <summary>
        /// Reference to the document which is currently selected.
        /// </summary>
        public override object ActiveDocument
        {
            get
            {
                object activeWordDocument;

                try
                {
                    // An active Protected View window takes precedence over
                    // Application.ActiveDocument, so read-only previews are also returned as the
                    // active document.
                    activeWordDocument =
                        Globals.ThisAddIn.Application.ActiveProtectedViewWindow != null &&
                        Globals.ThisAddIn.Application.ActiveProtectedViewWindow.Active ? Globals.ThisAddIn.Application.ActiveProtectedViewWindow.Document as object : Globals.ThisAddIn.Application.ActiveDocument as object;
                }
                catch(COMException)
                {
                    // Perhaps no document or not visible.
                    activeWordDocument = null;
                }

                return activeWordDocument;
            }
        }

        /// <summary>
        /// MS Word actions ribbon.
        /// </summary>
        public override Draritix.Producer.Composition.ActionsRibbon Ribbon
        {
            get
            {
                return Globals.Ribbons.Ribbon;
            }
        }

        /// <summary>
        /// Ensure the current document is saved.
        /// </summary>
        public override void EnsureDocumentSaved()
        {
            Document wordDocument = ActiveDocument as Document;

            // Only a need to save when the document has not yet been saved.
            if (wordDocument != null &&
                !wordDocument.Saved &&
                string.IsNullOrEmpty(wordDocument.Path))
            {
                wordDocument.Save();
            }
        }

        /// <summary>
        /// Returns the content of the current document.
        /// </summary>
        /// <param name="fileFormat">If set to anything other than the value of Native,
        /// the buffer content will be saved using the indicated format. Supported
        /// formats are the values of Native and Microsoft Word.</param>
        /// <returns>Document content in bytes.</returns>
        public override byte[] GetCurrentDocumentBytes(Draritix.Producer.Windows.Forms.FileFormats fileFormat = Windows.Forms.FileFormats.Native)
        {
            Document wordDocument = ActiveDocument as Document;
            byte[] fileBytes;

            switch (fileFormat)
            {
                case Draritix.Producer.Windows.Forms.FileFormats.Native:
                case Draritix.Producer.Windows.Forms.FileFormats.Foreign:
                    // IPersistFile.Save with fRemember false writes a copy to the temporary file
                    // while the document stays associated with its own file name.
                    System.Runtime.InteropServices.ComTypes.IPersistFile compressed = wordDocument as System.Runtime.InteropServices.ComTypes.IPersistFile;
                    // GetTempFileName creates an empty file, and the save overwrites it. The file
                    // is deleted once its bytes are read.
                    string tmp = System.IO.Path.GetTempFileName();
                    compressed.Save(tmp, false);

                    fileBytes = System.IO.File.ReadAllBytes(tmp);
                    System.IO.File.Delete(tmp);
                    break;
                case Draritix.Producer.Windows.Forms.FileFormats.Microsoft_Native:
                    string tmp2 = System.IO.Path.GetTempFileName();

                    // A copy is written and opened hidden so the open document keeps its own file name.
                    string tmpCopy = System.IO.Path.GetTempFileName();
                    System.Runtime.InteropServices.ComTypes.IPersistFile persistFile = wordDocument as System.Runtime.InteropServices.ComTypes.IPersistFile;
                    persistFile.Save(tmpCopy, false);
                    object copyPath = tmpCopy;
                    object no = false;
                    object missing = System.Reflection.Missing.Value;
                    // Not converted, not in the recent files, not visible (the 2nd, 4th and 12th arguments).
                    Document copy = wordDocument.Application.Documents.Open(ref copyPath, ref no, ref missing, ref no, ref missing, ref missing, ref missing, ref missing
                        , ref missing, ref missing, ref missing, ref no, ref missing, ref missing, ref missing, ref missing);

                    // Writes the Word .doc format (wdFormatDocument); all other SaveAs2 arguments
                    // keep Word's defaults.
                    copy.SaveAs2(tmp2
                        , WdSaveFormat.wdFormatDocument
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value
                        , System.Reflection.Missing.Value);
                    copy.Close();
                    System.IO.File.Delete(tmpCopy);

                    fileBytes = System.IO.File.ReadAllBytes(tmp2);
                    System.IO.File.Delete(tmp2);

                    break;
                default:
                    // Any other format returns the UTF-8 bytes of this message rather than a
                    // document or an exception, so callers cannot tell from the return value
                    // alone.
                    fileBytes = Encoding.UTF8.GetBytes("Actions dll currently only supports native and Word .doc format for this version of Word. Report to jdoe to add support for the current Office version to the list of supported formats.");
                    break;
            }
            return fileBytes;
        }

        /// <summary>
        /// Insert text at cursor location.
        /// </summary>
        /// <param name="text">Text to be inserted.</param>
        public override void InsertTextAtCursorLocation(string text)
        {
            try
            {
                Document activeWordDocument = ActiveDocument as Document;

                if (activeWordDocument != null)
                {
                    Selection currentSelection = activeWordDocument.Application.Selection;

                    // With Word's ReplaceSelection option off, the selection is collapsed to its
                    // end so the text follows the selection instead of replacing it.
                    if (activeWordDocument.Application.Options.ReplaceSelection == false)
                    {
                        currentSelection.Collapse(WdCollapseDirection.wdCollapseEnd);
                    }

                    currentSelection.TypeText(text);
                    currentSelection.Select();
                }

                // The screen refresh runs even when there is no active document.
                GlobalsHandler.Current.ScreenRefresh();
            }
            catch (System.Exception ex)
            {
                // Failures are passed to the shared handler and are not rethrown to the caller.
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Insert text at cursor location.
        /// </summary>
        /// <param name="leftSideText">Text to be inserted left of the selection.</param>
        /// <param name="rightSideText">Text to be inserted right of the selection.</param>
        public override void InsertTextAroundSelection(string leftSideText, string rightSideText)
        {
            try
            {
                Document activeWordDocument = ActiveDocument as Document;

                if (activeWordDocument != null)
                {
                    // The right-hand text is inserted first, through a range, so the selection
                    // start used for the left-hand text does not move.
                    activeWordDocument.Application.Selection.Range.InsertAfter(rightSideText);

                    Selection currentSelection = activeWordDocument.Application.Selection;

                    // Collapsing to the start puts the left-hand text before the selection
                    // whatever the ReplaceSelection option.
                    currentSelection.Collapse(WdCollapseDirection.wdCollapseStart);

                    currentSelection.TypeText(leftSideText);
                    currentSelection.Select();
                }

                GlobalsHandler.Current.ScreenRefresh();
            }
            catch (System.Exception ex)
            {
                // As with single insertion, errors are handled here and not propagated.
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Refresh the screen.
        /// </summary>
        public override void ScreenRefresh()
        {
            Globals.ThisAddIn.Application.ScreenRefresh();
        }
    }
}
