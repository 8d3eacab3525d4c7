namespace Draritix.Producer.DraritixScriptLanguage;

/// <summary>
/// Corresponds to `logon &lt;connection&gt; ...`: open a database connection for the current IvSQL
/// session context. See the Producer reference guide for these commands.
/// </summary>
public sealed class LogOnStatement : LocalStatement
{
	private readonly string _connectionNameUnexpanded;
	private readonly string _userNameUnexpanded;
	private readonly string _encryptedPasswordUnexpanded;
	private readonly string _passwordUnexpanded;
	private readonly bool _silent;

	/// <summary>
	/// Default constructor.
	/// </summary>
	/// <param name="line">Start line of the statement in the script.</param>
	/// <param name="column">Start column of the statement in the script.</param>
	/// <param name="connectionNameUnexpanded">Name of the connection as an unexpanded
	/// upper-cased token; nullable when not specified.</param>
	/// <param name="userNameUnexpanded">User name; nullable when not specified.</param>
	/// <param name="encryptedPasswordUnexpanded">Previously encrypted password as an unexpanded
	/// token; nullable when not specified.</param>
	/// <param name="passwordUnexpanded">Clear-text password as an unexpanded string token;
	/// nullable when not specified.</param>
	/// <param name="silent">Whether to suppress output messages.</param>
	public LogOnStatement(
		int line,
		int column,
		string connectionNameUnexpanded,
		string userNameUnexpanded,
		string encryptedPasswordUnexpanded,
		string passwordUnexpanded,
		bool silent): base(line, column)
	{
		// Every value is kept as the unexpanded token text; variable expansion and password
		// handling happen later, so nothing here is resolved or checked.
		_connectionNameUnexpanded = connectionNameUnexpanded;
		_userNameUnexpanded = userNameUnexpanded;
		// Both password forms can be null; the constructor does not enforce that at most one of
		// encrypted and clear-text is supplied, so consumers must decide which wins.
		_encryptedPasswordUnexpanded = encryptedPasswordUnexpanded;
		_passwordUnexpanded = passwordUnexpanded;
		// Silent is a plain flag with no default beyond false for omitted input, so the parser
		// must set it explicitly.
		_silent = silent;
	}

	/// <summary>
	/// Name of the connection as an unexpanded upper-cased token (typically `$DATABASE_NAME$` or
	/// a literal connection name).
	/// </summary>
	public string ConnectionNameUnexpanded
	{
		get { return _connectionNameUnexpanded; }
	}

	/// <summary>
	/// User name as an unexpanded string token.
	/// </summary>
	public string UserNameUnexpanded
	{
		get { return _userNameUnexpanded; }
	}

	/// <summary>
	/// Previously encrypted password as an unexpanded token; nullable when not used.
	/// </summary>
	public string EncryptedPasswordUnexpanded
	{
		get { return _encryptedPasswordUnexpanded; }
	}

	/// <summary>
	/// Clear-text password as an unexpanded string token; nullable when not used.
	/// </summary>
	public string PasswordUnexpanded
	{
		get { return _passwordUnexpanded; }
	}

	/// <summary>
	/// Whether to suppress output messages for this logon.
	/// </summary>
	public bool Silent
	{
		get { return _silent; }
	}
}
