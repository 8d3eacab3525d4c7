namespace Draritix.Data;

/// <summary>
/// Cleaned version of a statement text for an audit log, with potentially filled in credentials stripped.
/// </summary>
public readonly record struct CleanedStatementText
{
	/// <summary>
	/// The capitalised parameter names match the property names. Together with Deconstruct, this
	/// allows positional use: var (text, bytes, unclassified, withheld) = cleaned;
	/// </summary>
	public CleanedStatementText(string Text, int LengthBytes, bool Unclassified, bool WithheldBecauseOfCredentials)
	{
		this.Text = Text;
		this.LengthBytes = LengthBytes;
		this.Unclassified = Unclassified;
		this.WithheldBecauseOfCredentials = WithheldBecauseOfCredentials;
	}

	public string Text { get; init; }

	/// <summary>
	/// Set independently of Text; nothing here checks that it matches Text.
	/// </summary>
	public int LengthBytes { get; init; }

	public bool Unclassified { get; init; }

	public bool WithheldBecauseOfCredentials { get; init; }

	public void Deconstruct(out string Text, out int LengthBytes, out bool Unclassified, out bool WithheldBecauseOfCredentials)
	{
		Text = this.Text;
		LengthBytes = this.LengthBytes;
		Unclassified = this.Unclassified;
		WithheldBecauseOfCredentials = this.WithheldBecauseOfCredentials;
	}
}
