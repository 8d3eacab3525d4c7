// The generated globals' fields that AddInHost.cs reads and that no file declares: the add-in
// (AddInInstance) and the host's factory (OfficeFactory).
internal sealed partial class AddInHost
{
	private static global::Draritix.Business.OutlookAddIn.ThisAddIn addInInstance;

	private static Microsoft.Office.Tools.Outlook.Factory officeFactory;
}
