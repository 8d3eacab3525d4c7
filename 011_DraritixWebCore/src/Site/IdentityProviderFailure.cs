using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Site;

/// <summary>
/// Leest en classificeert fouten die een identiteitsprovider teruggeeft.
/// </summary>
public static class IdentityProviderFailure
{
    /// <summary>
    /// Oorzaak van een mislukte aanmelding bij de identiteitsprovider.
    /// </summary>
    public enum Cause
    {
        /// <summary>
        /// De gevraagde scope is ongeldig.
        /// </summary>
        Scope,

        /// <summary>
        /// De client is onjuist ingesteld of de aanvraag is ongeldig.
        /// </summary>
        Client,

        /// <summary>
        /// De gebruiker heeft de toegang geweigerd.
        /// </summary>
        UserRefused,

        /// <summary>
        /// Overige of onbekende oorzaak.
        /// </summary>
        Other
    }

    /// <summary>
    /// De oorzaak, de te gebruiken HTTP-status en de oorspronkelijke foutcode.
    /// </summary>
    public sealed record Classification(Cause Cause, int Status, string? Error);

    /// <summary>
    /// Classificeert een OAuth/OpenID Connect foutcode.
    /// </summary>
    public static Classification Classify(string? error) => error switch
    {
        "invalid_scope" => new Classification(Cause.Scope, StatusCodes.Status502BadGateway, error),
        "invalid_client" or "unauthorized_client" or "unsupported_response_type" or "invalid_request" =>
            new Classification(Cause.Client, StatusCodes.Status502BadGateway, error),
        "access_denied" => new Classification(Cause.UserRefused, StatusCodes.Status403Forbidden, error),
        "" or null => new Classification(Cause.Other, StatusCodes.Status400BadRequest, null),
        _ => new Classification(Cause.Other, StatusCodes.Status502BadGateway, error),
    };

    /// <summary>
    /// Leest de foutcode en omschrijving, eerst uit de gegevens van de uitzondering
    /// en haar inner exceptions, anders uit de query string.
    /// </summary>
    /// <param name="failure">
    /// De uitzondering van de aanmelding, indien aanwezig.
    /// </param>
    /// <param name="query">
    /// De query string van de terugkerende aanvraag.
    /// </param>
    /// <returns>
    /// De foutcode en omschrijving; beide leeg als er geen foutcode is.
    /// </returns>
    public static (string? Error, string? ErrorDescription) Read(Exception? failure, IQueryCollection query)
    {
        // The innermost exception with a non-empty "error" wins only if no outer one has it; the
        // outermost match is returned first.
        for (var current = failure; current != null; current = current.InnerException)
        {
            if (current.Data["error"] is string errorValue &&
                errorValue.Length > 0)
            {
                return (errorValue, current.Data["error_description"] as string);
            }
        }

        // A missing key gives an empty string, so empty and absent are treated the same and yield
        // (null, null).
        var error = query["error"].ToString();

        if (error.Length == 0)
        {
            return (null, null);
        }

        var description = query["error_description"].ToString();

        // An empty description becomes null, matching what the exception path gives when
        // "error_description" is absent.
        return (error, description.Length == 0 ? null : description);
    }
}
