using Infragistics.Win.UltraWinGrid;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Events send to <see cref="IProducerAddIn"/>. These will allow IProducerAddIns to act upon various events
	///   occurred within applications such as Producer for Excel.
	///   
	/// <example>
	///		<code>
	/// 
    /// private void IProducerAddIn.HandleEvent(
    ///      string    eventCode,
    ///      string    function,
    ///      Control   control,
    ///      IEntity   entity,
    ///      IEntityCollection collection)
    /// {
    ///      switch (eventCode) {
    ///          case AddInEvents.BeforeInitialize:
    ///          break;
    /// 
    ///          case AddInEvents.AfterInitialize:
    ///          break;
    /// 
    ///          case AddInEvents.BeforeActivate:
    /// 			if (function == FunctionName.ConfigurationSettings) 
    /// 			{
    /// 				var settingsBase = control as ISummaryBase;
    /// 				if (settingsBase != null) 
    /// 				{
    /// 					settingsBase.CustomToolStripButtons.Add("Reset to default", Properties.Resources.reset_to_default.ToBitmap(),
    /// 					                                        OnResetSettingsToDefaultButtonClick);
    /// 				}
    /// 			}
    /// 			break;
    /// 
    ///          case AddInEvents.AfterActivate:
    ///          break;
    /// }
    ///		</code>
    /// </example>
    /// 
    /// </summary>
    public static class AddInEvents
	{
		/// <summary>
		/// Called before initialization of control
		/// </summary>
		public const string BeforeInitialize = "BEFORE_INITIALIZE";

		/// <summary>
		/// Called after initialization of control
		/// </summary>
		public const string AfterInitialize = "AFTER_INITIALIZE";

		/// <summary>
		/// Called before activation of control
		/// </summary>
		public const string BeforeActivate = "BEFORE_ACTIVATE";

		/// <summary>
		/// Called after activation of control
		/// </summary>
		public const string AfterActivate = "AFTER_ACTIVATE";
	}
}
