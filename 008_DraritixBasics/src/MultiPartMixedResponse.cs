using System.Collections.Generic;
using System.Net;

namespace Draritix.Basics;

/// <summary>
/// An answer of type multipart/mixed, such as the answer to an OData batch request, or one part of it.
/// </summary>
public class MultiPartMixedResponse
{
    /// <summary>
    /// HTTP status of the part; for the whole answer, the status the parts do not carry (OK).
    /// </summary>
    public HttpStatusCode HttpStatusCode { get; set; } = HttpStatusCode.OK;

    /// <summary>
    /// Body of the part; for the whole answer, the text as received.
    /// </summary>
    public string Content { get; set; }

    /// <summary>
    /// The parts of the answer, those of nested change sets included, in the order received.
    /// </summary>
    public List<MultiPartMixedResponse> Sets { get; } = new();
}
