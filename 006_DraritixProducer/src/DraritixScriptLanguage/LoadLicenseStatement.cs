namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `load license &lt;license_file&gt;`: load a license file into the Producer using
/// previously-issued client information. The file name shall be enclosed in single quotes. See
/// the Producer reference guide for this command.
/// </summary>
public sealed class LoadLicenseStatement : LocalStatement
{
	private readonly string _licenseFileUnexpanded;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="licenseFileUnexpanded">License file name as an unexpanded string token
	/// (single-quoted); emitted verbatim into the generated code.</param>
	public LoadLicenseStatement(
		int line,
		int column,
		string licenseFileUnexpanded): base(line, column)
	{
		// Kept with its single quotes; because it is emitted verbatim, stripping the quotes here
		// would change the generated code.
		_licenseFileUnexpanded = licenseFileUnexpanded;
	}

	/// <summary>
	/// License file name as an unexpanded string token (single-quoted).
	/// </summary>
	public string LicenseFileUnexpanded
	{
		get { return _licenseFileUnexpanded; }
	}
}
