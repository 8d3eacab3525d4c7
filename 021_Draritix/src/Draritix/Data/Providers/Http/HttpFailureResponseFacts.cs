using System.Net;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Transport facts extracted from a failed response: the status code, the reason header and the transport message.
/// Kept separate from the classification inputs so they do not widen what <see cref="HttpFailureDescriptor" />
/// recognises.
/// </summary>
public sealed record HttpFailureResponseFacts(HttpStatusCode StatusCode, string ReasonHeader, string TransportMessage);
