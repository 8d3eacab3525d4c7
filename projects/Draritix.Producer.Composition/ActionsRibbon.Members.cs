// ActionsRibbon's members that its designer part and callers name and no file of 054 holds, written from them.
using System.Collections.Generic;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace Draritix.Producer.Composition
{
  public abstract partial class ActionsRibbon
  {
    /// <summary>
    /// The ribbon is made with the host's ribbon factory, which the add-in's globals give, and laid out by its designer
    /// part.
    /// </summary>
    protected ActionsRibbon()
      : base(GlobalsHandler.Current.GetRibbonFactory())
    {
      InitializeComponent();
    }

    /// <summary>
    /// The one click handler of the custom buttons that hooks activate: the button's tag holds the hook's key and its
    /// handler (ActivateRibbonButton), which is called with the key.
    /// </summary>
    private void CustomRibbonButton_Click(object sender, RibbonControlEventArgs e)
    {
      try
      {
        var tag = (KeyValuePair<string, CustomButtonClickEventHandler>)((RibbonButton)sender).Tag;

        tag.Value?.Invoke(sender, new CustomButtonClickEventArgs(tag.Key));
      }
      catch (System.Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Shows the document's composition model on the ribbon: the model's name and description, its edit mode, and the
    /// model's buttons enabled only when the document holds a model (converting only when it does not). The model cache
    /// kept here is the one the edit mode and the repository editor work on.
    /// </summary>
    public void LoadDocumentSettings(object document)
    {
      _modelCache = document != null && Utility.Current.HasRepository(document) ? Utility.Current.GetModelCache(document) : null;

      bool hasModel = _modelCache != null && _modelCache.Settings != null;
      icn_models_v model = hasModel ? Utility.Current.GetModel(_modelCache.Settings) : null;

      DatabaseTabCurrentCompositionTemplateGroup_LabelModelTitle.Label = model != null ? model.mdl_name : string.Empty;
      DatabaseTabCurrentCompositionTemplateGroup_LabelModelInfo.Label = model != null ? model.mdl_description : string.Empty;

      _internal_checkbox_trigger = true;
      DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode.Checked = hasModel && _modelCache.EditMode;
      _internal_checkbox_trigger = false;

      DatabaseTabCurrentCompositionTemplateGroup_checkbox_edit_mode.Enabled = hasModel;
      openModelEditButton.Enabled = hasModel;
      DatabaseTabCurrentCompositionTemplateGroup_Validate.Enabled = hasModel;
      DatabaseTabCurrentCompositionTemplateGroup_Upgrade.Enabled = hasModel;
      DatabaseTabCurrentCompositionTemplateGroup_Remove.Enabled = hasModel;
      DatabaseTabCurrentCompositionTemplateGroup_Insert.Enabled = hasModel;
      DatabaseTabCurrentCompositionTemplateGroup_RibbonMenuInsertBuildingBlock.Enabled = hasModel;
      DatabaseTabCurrentCompositionTemplateGroup_RibbonButtonOpenModelEditForm.Enabled = hasModel;
      btn_publish.Enabled = hasModel;
      DatabaseTabCurrentCompositionTemplateGroup_Convert.Enabled = document != null && !hasModel;
    }

    /// <summary>
    /// Shows the connection's state on the connect button: connected, or the disconnected look that disconnecting
    /// leaves.
    /// </summary>
    private void InitializeConnectionState()
    {
      bool connected = CacheManager.Current.IsConnected;

      if (connected)
      {
        btn_connect_split_button.Image = Draritix.Producer.Composition.Properties.Resources.connect_32;
      }
      else
      {
        btn_connect_split_button.Image = Draritix.Producer.Composition.Properties.Resources.connect_disconnected_32;
        btn_connect_split_button.Label = DataContext.Current.Translations.fenladex_connect;
        btn_connect_split_button.SuperTip = DataContext.Current.Translations.fenladex_connect_supertip;
      }

      btn_disconnect.Enabled = connected;
    }

    /// <summary>
    /// The instructions button: the template opened from the document management system, the flow that logs its
    /// action as the instructions (Publish_Click).
    /// </summary>
    private void OpenInstructions_Click(object e, RibbonControlEventArgs x)
    {
      Publish_Click(e, x);
    }

    /// <summary>
    /// Inserts at the cursor the template's tag of the field and scope that the button's tag pairs; the tag's text is a
    /// hidden string of the template language.
    /// </summary>
    private void RibbonButtonInsert_Click(object sender, RibbonControlEventArgs e)
    {
      try
      {
        var tag = (KeyValuePair<icn_fields_v, ScopeType>)((RibbonButton)sender).Tag;

        GlobalsHandler.Current.InsertTextAtCursorLocation(string.Format(BRIBETRA.HB.FieldTag(), tag.Key.fid_name, tag.Value));
      }
      catch (System.Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }
  }
}
