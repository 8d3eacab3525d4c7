/// <summary>
/// The add-in's one form region (ItemFormRegionCollection.FormRegion): its class, what it shows in an Outlook window, is in
/// no file, so it is declared without content. The stand-in host builds no form region.
/// </summary>
internal sealed class ItemFormRegion : Microsoft.Office.Tools.Outlook.IFormRegion
{
}
