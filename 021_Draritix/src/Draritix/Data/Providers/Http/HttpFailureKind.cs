namespace Draritix.Data.Providers.Http;

/// <summary>
/// the family of the http error
/// <see cref="Socket"/>
/// <see cref="Io"/>
/// <see cref="ApiOverload"/>
/// <see cref="Transport"/>
/// <see cref="Json"/>
/// <see cref="Other"/>
/// </summary>
public enum HttpFailureKind
{
    /// The socket connection failed.
    Socket, 
    
    /// An I/O error occurred — typically a timeout.
    Io,
    
    /// The API is currently busy and could not be reached.
    ApiOverload,
    
    /// The request failed due to a transport error.
    Transport,
    
    /// A JSON parsing or deserialization error occurred.
    Json,
    
    /// An unexpected error occurred.
    Other,
}
