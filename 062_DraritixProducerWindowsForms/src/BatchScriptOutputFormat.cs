namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Defines the format of batch scripts.
	/// </summary>
	public enum BatchScriptOutputFormat
	{
        /// <summary>
        /// See https://en.wikipedia.org/wiki/Batch_file.
        /// </summary>
		CommandCom,
        
        /// <summary>
        /// See https://en.wikipedia.org/wiki/Korn_shell.
        /// </summary>
		Ksh
	}
}
