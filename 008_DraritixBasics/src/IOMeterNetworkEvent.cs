namespace Draritix.Basics;

/// <summary>
///     Kind of network event measured.
/// </summary>
public enum IOMeterNetworkEvent
{
	/// <summary>
	///     HTTP request.
	/// </summary>
	HttpRequest = 0,

	/// <summary>
	///     Socket connection.
	/// </summary>
	SocketConnect = 1,

	/// <summary>
	///     Name resolution.
	/// </summary>
	NameResolution = 2
}
