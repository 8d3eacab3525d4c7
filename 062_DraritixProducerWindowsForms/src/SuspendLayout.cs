using System;
using Draritix.Basics;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
/// <summary>
/// Utility to suspend the layout calls until a using-block is left.
/// </summary>
public class SuspendLayout:
	IDisposable
{
	/// <summary>
	/// Constructs a suspend layout which suspends the layout until it is disposed
	/// (most likely by leaving the 'using' block).
	/// </summary>
	/// <param name="owner">The owner of this context.</param>
	/// <param name="executionOptions">Execution options of the current query.</param>
	/// <param name="controls">The controls to suspend.</param>
	public SuspendLayout(GlobalState owner, ExecutionOptions executionOptions, params Control[] controls)
	{
      // Null and empty lists are rejected, so Dispose always has controls to resume.
      if( controls == null )
         throw new DraritixSystemException( owner, executionOptions, "itgenslt001", "Controls has no value." );

		if( controls.Length == 0 )
			throw new DraritixSystemException( owner, executionOptions, "itgenslt002", "Controls has no contents." );

      _controls = controls;

		// Every control suspended here is resumed in the same order on Dispose; calls nest with
		// any other suspensions on the same control.
		foreach( Control control in _controls )
			control.SuspendLayout();

	}

	void IDisposable.Dispose()
	{
		// Calling Dispose twice resumes each control twice.
		foreach( Control control in _controls )
			control.ResumeLayout();
	}

	private Control[]
		_controls;
}
}
