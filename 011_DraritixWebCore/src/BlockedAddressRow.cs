namespace Draritix.Web.Core;

using System;
using System.Net;

/// <summary>
/// One blocked address row: Address, UntilUtc, ReasonCode, Origin and ChangedUtc.
/// </summary>
public sealed record BlockedAddressRow(IPAddress Address, DateTime UntilUtc, string? ReasonCode, string? Origin, DateTime ChangedUtc);
