/*
 * Immutable lookup result pairing an autonomous system with its database build's UTC date.
 */
namespace Draritix.Web.Core.GeoIp;

using System;

/// <summary>
/// Build.Lookup creates one only when the record's number is non-zero.
/// </summary>
public sealed record GeoIpAsn
(	long Number
,	string Organisation
,	DateTime BuildDateUtc
)
{
}
