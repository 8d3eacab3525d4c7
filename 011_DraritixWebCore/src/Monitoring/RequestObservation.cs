/*
 * Holds one finished request's outcome as an immutable record, with its HttpContext, end time and
 * fields matching MinuteBucket.Add's parameters.
 */
using System;

#pragma warning disable IDE0079 // Remove unnecessary suppression
#pragma warning restore IDE0079 // Remove unnecessary suppression
#pragma warning disable IDE1006 // Naming Styles

namespace Draritix.Web.Core.Monitoring;

public sealed record RequestObservation(
    Microsoft.AspNetCore.Http.HttpContext Context,
    DateTime EndedUtc,
    string Kind,
    int Status,
    string Reader,
    bool Refused,
    bool LeftEarly,
    long Ms,
    string Client);
