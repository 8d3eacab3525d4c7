using Draritix.Basics;
using Draritix.Web.Core.SpamHaus;
using System;
using System.Net;

namespace Draritix.Web.Core.IpValidation;

/// <summary>
/// What earlier checks said about a client IP address and why.
/// </summary>
public sealed class IpValidationDecision
{
    /// <summary>
    /// This is one instance shared by every flow, so it must never be changed. The init-only
    /// properties keep it fixed once it has been built.
    /// </summary>
    internal static readonly IpValidationDecision Continue = new()
    {
        Outcome = IpValidationStepOutcome.Continue
    }; // No earlier answer; the checks which follow decide.

    /// <summary>
    /// This is a shared instance like Continue. It carries no Code or Text, so whoever uses it has
    /// to take the answer from the earlier result.
    /// </summary>
    internal static readonly IpValidationDecision UseEarlier = new()
    {
        Outcome = IpValidationStepOutcome.UseEarlier
    };

    /// <summary>
    /// What the step says.
    /// </summary>
    public IpValidationStepOutcome Outcome { get; init; }

    /// <summary>
    /// Code of the answer to give when the flow stops here, such as the code of a rejection.
    /// </summary>
    public string Code { get; init; }

    /// <summary>
    /// Text of the answer to give when the flow stops here.
    /// </summary>
    public string Text { get; init; }

    /// <summary>
    /// Whether the flow stops here.
    /// </summary>
    public bool IsFinal { get; init; }

    /// <summary>
    /// Whether the answer depends on the path which was checked.
    /// </summary>
    public bool IsPathBound { get; init; }

    /// <summary>
    /// Translates this decision to an answer which may be processed further by the caller.
    /// </summary>
    /// <param name="ipV6AddressTxt">The tested IP address.</param>
    /// <param name="requestId">Identifier of the request.</param>
    /// <returns>The answer.</returns>
    public ValidateResponse ToValidateResponse(string ipV6AddressTxt, string requestId)
    {
        // Only an Accept outcome is reported as accepted, so Continue and UseEarlier both become
        // rejections here. Code and Text are copied even when the address is accepted, so they are
        // null only if the decision leaves them unset.
        ValidateResponse response = new()
        {
            IpV6Address             = ipV6AddressTxt,
            IsIpAddressAccepted     = Outcome == IpValidationStepOutcome.Accept,
            RejectionReasonCode     = Code,
            RejectionReasonText     = Text
        };

        ((BaseCustomerServiceResponse)response).RequestId = requestId;

        // IsFinal and IsPathBound are not part of the response, so a caller that needs them has to
        // read them from the decision.
        return response;
    }
}

/// <summary>
/// Everything the flow needs to validate one client IP address, supplied by the web application.
/// </summary>
public sealed class IpValidationFlowInput
{
    /// <summary>
    /// These fields start as empty strings and not null, so an input built without a call context
    /// or display context still returns a non-null value for them.
    /// </summary>
    private readonly string callContextCode = string.Empty;
    private readonly string displayContext = string.Empty;

    /// <summary>
    /// The IP address being validated.
    /// </summary>
    public required IPAddress IpV6Address { get; init; }

    /// <summary>
    /// The checks which apply.
    /// </summary>
    public IpValidationConfig Config { get; init; }

    /// <summary>
    /// The Spamhaus checks which apply.
    /// </summary>
    public SpamHausConfig SpamHaus { get; init; }

    /// <summary>
    /// The answer earlier given for this IP address, or null when there is none.
    /// </summary>
    public bool? EarlierIsAccepted { get; init; }

    /// <summary>
    /// URL path of the request.
    /// </summary>
    public string Path { get; init; }

    /// <summary>
    /// Translates a text.
    /// </summary>
    public required Func<string, string> Translate { get; init; }

    /// <summary>
    /// The basic provider manager.
    /// </summary>
    public IBasicProviderManager Manager { get; init; }

    /// <summary>
    /// Code of the calling context.
    /// </summary>
    public string CallContextCode
    {
        get => callContextCode;
        init => callContextCode = value;
    }

    /// <summary>
    /// Whether to fail on an error.
    /// </summary>
    public bool FailOnError { get; init; }

    /// <summary>
    /// Who or what is being validated, for display.
    /// </summary>
    public string DisplayContext
    {
        get => displayContext;
        init => displayContext = value;
    }

    /// <summary>
    /// Whether the request concerns publicly served content.
    /// </summary>
    public bool ConcernsPublicContent { get; init; }
}
