// ActionsRibbon's members that its designer part and callers name and no file of 054 holds, written from them.
using System.Collections.Generic;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace Draritix.Producer.Composition
{
  public abstract partial class ActionsRibbon
  {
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
  }
}
