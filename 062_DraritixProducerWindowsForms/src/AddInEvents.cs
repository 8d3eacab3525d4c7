namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The list of events that get triggered during startup in the correct sequence.
    /// </summary>
	public static class AddInEvents
	{
		/// <summary>
		/// Raised first, before initialization runs.
		/// </summary>
		public const string BeforeInitialize = "BEFORE_INITIALIZE";
        
		/// <summary>
		/// Raised once initialization has completed.
		/// </summary>
		public const string AfterInitialize = "AFTER_INITIALIZE";
        
		/// <summary>
		/// Raised after initialization, before activation.
		/// </summary>
		public const string BeforeActivate = "BEFORE_ACTIVATE";
        
		public const string AfterActivate = "AFTER_ACTIVATE";
	}
}
