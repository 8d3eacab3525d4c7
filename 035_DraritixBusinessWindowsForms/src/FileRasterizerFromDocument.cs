/*
 * A Windows Forms control that previews a stored document by filling itself with one child. That
 * child is a message label when no entity is set, a message label when no rasterizer matches the
 * file, or otherwise the rasterizer control fed with the entity's contents. SetDataSource and
 * SetDataSourceRelation both store the entity (the latter always null) and rebuild the child
 * through HandleSetDataSource. The remaining members implement the document interface with fixed
 * values: a constant title, no function code, no keywords, never an edit control, and three icon
 * sizes from embedded resources.
 */
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
  /// <summary>
  /// Document.
  /// </summary>
  public class FileRasterizerFromDocument: AdvancedControl, IDocument, IDataSourceEntity <BusDocumentsRCollection, BusDocumentsREntity, BusDocumentsRFactory, BusDocumentsRFields, BusDocumentsRRelations>
  {
    /// <summary>
    /// The entity being previewed; null makes HandleSetDataSource show the empty-document message.
    /// </summary>
    private BusDocumentsREntity dataSoureEntity;

    private IDocumentManager documentManager;
    /// <summary>
    /// Rasterizer control chosen for the current file's extension, looked up anew on each reload.
    /// </summary>
    private FileRasterizer    rasterizerPetrarch;

    /// <summary>
    /// Whatever item or relation is passed, the entity is cleared, so this call always ends with
    /// the empty-document label.
    /// </summary>
    public void SetDataSourceRelation(IEntity item, EntityRelation relation, object dataItem = null)
    {
      try
      {
        dataSoureEntity = null;

        HandleSetDataSource();
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }

    /// <summary>
    /// A null item gives the same result as SetDataSourceRelation; dataItem is not used.
    /// </summary>
    public void SetDataSource(BusDocumentsREntity item, object dataItem = null)
    {
      try
      {
        dataSoureEntity = item;

        HandleSetDataSource();
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }

    private void HandleSetDataSource()
    {
      try
      {
        // Removes the label or rasterizer from a previous load so the new child is the only one
        // filling the control.
        Controls.Clear();

        if (dataSoureEntity == null)
        {
          var labLiteral = new Label();
          labLiteral.Text = DataContext.Current.Translations.fenladex_cannot_display_document_empty_dot;
          labLiteral.Dock = DockStyle.Fill;
          labLiteral.AutoSize = false;
          labLiteral.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

          Controls.Add(labLiteral);
        }
        else
        {
          // GetExtension keeps the leading dot, e.g. "report.pdf" gives ".pdf", and a name without
          // an extension gives an empty string.
          var extension = System.IO.Path.GetExtension(dataSoureEntity.dct_original_filename);
          // The rasterizer lookup always passes this mime type, whatever the extension.
          var mimeType = "application/pdf";

          string url = null;
          byte[] lobImage = null;

          // A null result means no rasterizer is available for this extension and mime type pair,
          // and a label naming both is shown instead.
          rasterizerPetrarch = Utility.Current.GetRasterizerForExtension(owner, executionOptions, extension, mimeType);

          if (rasterizerPetrarch == null)
          {
            var labLiteral = new Label();
            labLiteral.Text = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_rasterizer_for_extension_and_mime_type, extension, mimeType);
            labLiteral.Dock = DockStyle.Fill;
            labLiteral.AutoSize = false;
            labLiteral.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            Controls.Add(labLiteral);
          }
          else
          {

            // url is null here, so lobData is the entity's dct_contents; a non-empty url would
            // fetch bytes through GetLobFromUrl, except for text/html, which gives null.
            var lobData = string.IsNullOrEmpty(url)
              ? dataSoureEntity.dct_contents
              : mimeType == "text/html"
                ? null
                : DataContext.Current.ActionProcedures.GetLobFromUrl(owner, executionOptions, url);

            // Resolves to the extension while url is empty.
            var lobFileName = string.IsNullOrEmpty(url)
              ? extension
              : null as string;

            // The key is built from the id with the N0 format, e.g. id 1234 gives
            // thumbnail-dct-id-1,234 under an en-US culture.
            var image = Draritix.Data.ImageUtility.GetImageFromBytes(
              owner,
              executionOptions,
              DataContext.Current,
              lobImage,
              $"thumbnail-dct-id-{dataSoureEntity.id:N0}",
              null);

            // The rasterizer gets the raw bytes and the extension, and is docked before being
            // added so it fills this control.
            rasterizerPetrarch.SetDataSource(lobData, extension);
            rasterizerPetrarch.Dock = DockStyle.Fill;

            Controls.Add(rasterizerPetrarch);
          }
        }
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }

    /// <summary>
    /// Initializes the document.
    /// </summary>
    /// <param name="documentManager">Manager of the document.</param>
    public void Initialize(IDocumentManager documentManager)
    {
      this.documentManager = documentManager;
    }

    /// <summary>
    /// The document is shown.
    /// </summary>
    public void Activate()
    {
      try
      {
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }

    /// <summary>
    /// The document is hidden.
    /// </summary>
    public bool Deactivate()
    {
      try
      {
        // Always reports true.
        return true;
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }

      return false;
    }

    /// <summary>
    /// Gets the title of the document.
    /// </summary>
    public string Title
    {
      get
      {
        // A constant title, not taken from the entity's file name.
        return "Document Preview";
      }
    }
    
    /// <summary>
    /// Gets the functionCode.
    /// </summary>
    public string FunctionCode
    {
      get
      {
        return null;
      }
    }
    
    /// <summary>
    /// Gets whether this document is an edit control.
    /// </summary>
    public bool IsEditControl
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets the small icon of the document.
    /// </summary>
    public System.Drawing.Image IconSmall
    {
      get
      {
        return Business.Windows.Forms.Properties.Resources.bus_dct_16;
      }
    }
    
    /// <summary>
    /// Gets the medium icon of the document.
    /// </summary>
    public System.Drawing.Image IconMedium
    {
      get
      {
        return Business.Windows.Forms.Properties.Resources.bus_dct_32;
      }
    }
    
    /// <summary>
    /// Gets the large icon of the document.
    /// </summary>
    public System.Drawing.Image IconLarge
    {
      get
      {
        return Business.Windows.Forms.Properties.Resources.bus_dct_64;
      }
    }

    public event TitleChangedEventHandler TitleChanged;

    /// <summary>
    /// Gets the keywords of the document.
    /// </summary>
    public List<string> GetKeywords(ExecutionOptions executionOptions)
    {
      // Callers get null rather than an empty list.
      return null;
    }

    /// <summary>
    /// These explicit interface members ignore owner and options and return the same resource
    /// images as the icon properties.
    /// </summary>
    System.Drawing.Image IGenericUIComponent.GetIconSmall(GlobalState owner, ExecutionOptions executionOptions) => IconSmall;

    System.Drawing.Image IGenericUIComponent.GetIconMedium(GlobalState owner, ExecutionOptions executionOptions) => IconMedium;

    System.Drawing.Image IGenericUIComponent.GetIconLarge(GlobalState owner, ExecutionOptions executionOptions) => IconLarge;
  }
}
