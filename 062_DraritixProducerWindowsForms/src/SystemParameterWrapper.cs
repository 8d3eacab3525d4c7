namespace Draritix.Producer.Windows.Forms
{
/// <summary>
/// Wrapper class for the system parameters grid.
/// </summary>
public class SystemParameterWrapper
{
	/// <summary>
	/// Constructs an instance.
	/// </summary>
	/// <param name="label">Label of the system parameter.</param>
	/// <param name="formula">Value of the system parameter.</param>
	/// <param name="description">Additional information about the system parameter.</param>
	public SystemParameterWrapper( string label, string? formula = null, string? description = null )
	{
		// Label is not checked, so a null passed here is stored as is.
		Label = label;
		Formula = formula;
		Description = description;
	}

	/// <summary>
	/// Label of the system parameter.
	/// </summary>
	public string Label
	{
		get
		{
			return _sLabel;
		}
		set
		{
			_sLabel = value;
		}
	}

	/// <summary>
	/// Value of the system parameter.
	/// </summary>
	public string? Formula
	{
		get
		{
			return _sFormula;
		}
		set
		{
			_sFormula = value;
		}
	}

	/// <summary>
	/// Additional information about the system parameter.
	/// </summary>
	public string? Description
	{
		get
		{
			return _sDescription;
		}
		set
		{
			_sDescription = value;
		}
	}

	private string
		_sLabel;

	private string?
		_sFormula;

	private string?
		_sDescription;
}
}
