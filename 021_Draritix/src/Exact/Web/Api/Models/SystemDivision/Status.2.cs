/*
 * Defines the status values of a system division as fixed integers from zero to two.
 */
#nullable enable
#pragma warning disable CS8618
#pragma warning disable CS8625
using System.Xml.Serialization;
using System.Xml.Schema;
using EdiFabric.Core.Attributes;
using EdiFabric.Core.Interfaces;
using EdiFabric.Core.Layouts;
using EdiFabric.Core.Utilities;
using EdiFabric.Core.MessageReaders;

namespace Exact.Web.Api.Models.SystemDivision
{
    public enum Status 
    {
        /// <summary>
        /// Explicit numbers keep the integer values stable even if the members are reordered.
        /// </summary>
        STATUS_INACTIVE = 0,
        STATUS_ACTIVE = 1,
        STATUS_ARCHIVED = 2
    }
}
