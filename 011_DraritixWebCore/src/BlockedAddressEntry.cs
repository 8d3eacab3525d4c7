using System;

namespace Draritix.Web.Core;

/// <summary>
/// Entry of a list of blocked IP addresses, when until when and why it is blocked and where the
/// entry comes from, Draritix Customer Service or the server itself.
/// </summary>
public sealed record BlockedAddressEntry(DateTime UntilUtc, string ReasonCode, string Origin);
