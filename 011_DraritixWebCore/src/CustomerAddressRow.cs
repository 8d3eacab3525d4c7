namespace Draritix.Web.Core;

using System;
using System.Net;

/// <summary>
/// One customer address row: Address, LastSeenUtc and LanguageCode.
/// </summary>
public sealed record CustomerAddressRow(IPAddress Address, DateTime LastSeenUtc, string? LanguageCode = null);
