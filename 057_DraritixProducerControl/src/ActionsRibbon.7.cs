/*
 * Handles clicks on the add-in's Excel ribbon and exposes the active workbook's model cache along
 * with the current block, field and row selection. Each click handler works on the active workbook
 * and passes any exception to Utility.Current.HandleUnexpectedException instead of letting it
 * leave the ribbon event. Custom buttons come from a fixed set of pre-created buttons in
 * allButtons. ActivateRibbonButton binds a free button to a caller's key through buttonsByName and
 * stores the key and handler in its Tag. DispatchButtonClick later reads that Tag back, and
 * DeactivateRibbonButton frees the button for reuse.
 */
using System;
using System.Collections.Generic;

using Draritix.Windows.Forms;
using Draritix.Producer.Data;
using System.Windows.Forms;
using System.Deployment.Application;
using Microsoft.Win32;

using Draritix.Data;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Windows.Forms;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using System.Drawing;
using Draritix.Producer.Control;

using Draritix.Producer.Control.Integration;
using Draritix.Producer.Windows.Forms.Integration;

using Microsoft.Office.Tools.Ribbon;

namespace Draritix.Producer.Control
{
  public partial class ActionsRibbon : RibbonBase
  {
    #region Properties

    /// <summary>
    /// The model cache associated with the current workbook.
    /// </summary>
    public ModelCache ModelCache
    {
      get
      {
        // Looked up again on every get from whichever workbook is active at that moment, so the
        // result follows workbook switches.
        return Utility.Current.GetModelCache(Globals.ThisAddIn.Application.ActiveWorkbook);
      }
    }

    /// <summary>
    /// The currently selected block.
    /// </summary>
    public iea_blocks_v SelectedBlock
    {
      get
      {
        return blockVersion;
      }
    }

    /// <summary>
    /// The currently selected field.
    /// </summary>
    public iea_fields_v SelectedField
    {
      get
      {
        return fieldsView;
      }
    }

    /// <summary>
    /// The entity key of a data selection.
    /// </summary>
    public string SelectedRowEntityId
    {
      get
      {
        return selectedRowEntityId;
      }
    }

    #endregion

    /// <summary>
    /// Clean up the handler in case of shutdown/unload of the extension.
    /// </summary>
    /// <param name="disposing">Clean up or not.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void RunSelectedBlock(object sender, RibbonControlEventArgs e)
    {
      try
      {
        var activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;

        // With no block selected the click does nothing.
        if (blockVersion != null)
        {
          Utility.Current.RefreshDisplayOfModelBlock(activeWorkbook,
            blockVersion,
            Utility.Current.GetSelectionRange(Globals.ThisAddIn.Application.Selection));
          // Re-evaluates the ribbon against the current sheet and selection after the block has
          // been redisplayed.
          this.RefreshRibbon(activeWorkbook.ActiveSheet, Globals.ThisAddIn.Application.Selection);
        }
      }
      catch (Exception exc)
      {
        // The exception is reported here and not rethrown, so the host application keeps running
        // after a failed action.
        var helpLink = Utility.Current.HandleUnexpectedException(exc);
      }
    }

    private void EditParameters(object sender, RibbonControlEventArgs e)
    {
      try
      {
        var activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;

        var editParametersForm = new EditParametersForm();

        // Reads settings from the modelCache field rather than the ModelCache property.
        editParametersForm.SetDataSource(modelCache.Settings, activeWorkbook);

        var dialogResult = editParametersForm.ShowDialog();
      }
      catch (Exception exc)
      {
        var helpLink = Utility.Current.HandleUnexpectedException(exc);
      }
    }

    private void PublishWorkbook(object sender, RibbonControlEventArgs e)
    {
      try
      {
        var activeWorkbook = Globals.ThisAddIn.Application.ActiveWorkbook;

        // A workbook with unsaved changes, or one that has never been saved and so has no path,
        // must go through Save As before publishing.
        if (!activeWorkbook.Saved || String.IsNullOrEmpty(activeWorkbook.Path))
        {
          if (!Globals.ThisAddIn.Application
            .Dialogs[Microsoft.Office.Interop.Excel.XlBuiltInDialog.xlDialogSaveAs]
            .Show()
            )
          {
            // Show returned false, meaning the user cancelled the dialog, so publishing stops here
            // with a notice.
            System.Windows.Forms.MessageBox.Show(
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_save_the_workbook_first, 
              Utility.Current.ApplicationName, 
              System.Windows.Forms.MessageBoxButtons.OK, 
              System.Windows.Forms.MessageBoxIcon.Information);

            return;
          } // if

        } // if

        var publishWorkbookForm = new PublishWorkbookForm();

        publishWorkbookForm.SetDataSource(activeWorkbook);

        var dialogResult = publishWorkbookForm.ShowDialog();
      }
      catch (Exception exc)
      {
        var helpLink = Utility.Current.HandleUnexpectedException(exc);
      }
    }

    private void PublishToNewModel(object sender, RibbonControlEventArgs e)
    {
      try
      {
        Utility.Current.PublishToNewModel(Globals.ThisAddIn.Application.ActiveWorkbook);
      }
      catch (Exception exc)
      {
        var helpLink = Utility.Current.HandleUnexpectedException(exc);
      }
    }

    private void RemoveFactsFromModel(object sender, RibbonControlEventArgs e)
    {
      try
      {
        Utility.Current.RemoveFactsFromModel(Globals.ThisAddIn.Application.ActiveWorkbook);
      }
      catch (Exception exc)
      {
        var helpLink = Utility.Current.HandleUnexpectedException(exc);
      }
    }
    #region Ribbon extensibility

    /// <summary>
    /// Activates a custom button with specified properties.
    /// </summary>
    /// <param name="key">Unique key of the button.</param>
    /// <param name="text">Label to be displayed.</param>
    /// <param name="image">Image to be displayed. If null, a standard image is used.</param>
    /// <param name="eventHandler">Event handler to be called on execution.</param>
    public void ActivateRibbonButton(string key, string text, System.Drawing.Image image, CustomButtonClickEventHandler eventHandler)
    {
      try
      {
        // A free slot is the first button that is not yet a value in buttonsByName; ContainsValue
        // scans the whole dictionary for each button.
        foreach (RibbonButton copyButton in allButtons)
        {
          if (!buttonsByName.ContainsValue(copyButton))
          {
            // If the key is already bound, the loop still breaks without changes, so the first
            // label and handler stay in place. If every button is taken, the loop ends without
            // binding anything.
            if (!buttonsByName.ContainsKey(key))
            {
              copyButton.Label = text;
              // A null image falls back to the built-in default picture.
              copyButton.Image = image ?? Producer.Control.Properties.Resources.default_custom_button_image_32;
              // DispatchButtonClick reads this pair to find which key and handler belong to the
              // clicked button.
              copyButton.Tag = new KeyValuePair<string, CustomButtonClickEventHandler>(key, eventHandler);

              copyButton.Visible = true;

              // The group becomes visible as soon as any custom button is active.
              this.ActionsGroup.Visible = true;

              buttonsByName.Add(key, copyButton);
            } // if

            break;
          } // if

        } // for
      }
      catch (Exception exc)
      {
        var helpLink = Utility.Current.HandleUnexpectedException(exc);
      }
    }

    /// <summary>
    /// Deactivates the specified custom button and hides it.
    /// </summary>
    public void DeactivateRibbonButton(string key)
    {
      try
      {
        RibbonButton copyButton;

        if (buttonsByName.TryGetValue(key, out copyButton))
        {
          // Removing the key frees the button as a slot for ActivateRibbonButton. Its Tag and
          // label are left as they were, but the button is hidden.
          buttonsByName.Remove(key);

          copyButton.Visible = false;

          bool atLeastOneVisible = false;

          // Every item is cast to RibbonButton; any other control type would throw, and the catch
          // below would handle it. The group is hidden once no item in it remains visible.
          foreach (var item in ActionsGroup.Items)
          {
            var copyButton2 = (RibbonButton)item;

            if (copyButton2.Visible)
            {
              atLeastOneVisible = true;
              break;
            }
          }

          ActionsGroup.Visible = atLeastOneVisible;
        }
      }
      catch (Exception exc)
      {
        var helpLink = Utility.Current.HandleUnexpectedException(exc);
      }
    }

    /// <summary>
    /// Shared click handler for the custom buttons; it routes each click to the handler that was
    /// registered for that button's key.
    /// </summary>
    private void DispatchButtonClick(object sender, RibbonControlEventArgs e)
    {
      try
      {
        RibbonButton button = sender as RibbonButton;

        if (button != null)
        {
          // A null Tag means the button was never activated, so the click is ignored.
          if (button.Tag != null)
          {
            var uniqueIdAndHandler = (KeyValuePair<string, CustomButtonClickEventHandler>)button.Tag;

            var uniqueId = uniqueIdAndHandler.Key;
            var handler = uniqueIdAndHandler.Value;

            // The ribbon, not the button, is passed as the sender; the caller tells buttons apart
            // by the key carried in the event args.
            handler(this, new CustomButtonClickEventArgs(uniqueId));
          } // if

        }
      }
      catch (Exception exc)
      {
        var helpLink = Utility.Current.HandleUnexpectedException(exc);
      }

    }
  }
  #endregion
}
