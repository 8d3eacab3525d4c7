#region Namespace declarations.


#endregion Namespace declaration

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// Describes how the client certificate should be treated by the connect dialog.
/// </summary>
public enum ClientCertificateMode
{
    /// <summary>
    /// Do not add a certificate.
    /// </summary>
    None,

    /// <summary>
    /// Use whatever was provided.
    /// </summary>
    AcceptAny,

    /// <summary>
    /// Let the user decide.
    /// </summary>
    Optional,

    /// <summary>
    /// Require a (selected) certificate.
    /// </summary>
    Required
}
