/*
 * Click callback type that IProducerAddInMediator.ActivateRibbonButton takes for a ribbon button.
 */
namespace Draritix.Producer.Windows.Forms
{
	public delegate void CustomButtonClickEventHandler(object sender, CustomButtonClickEventArgs e);
}
