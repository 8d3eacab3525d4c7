using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Soap;
/// <summary>
/// Metadata as a simpler dictionary to search entities and access metadata.
/// </summary>
public class SoapDataContainerMetadata
    : Dictionary<string, SoapObjectDefinition>
{
    public SoapDataContainerMetadata() : this(0)
    {
    }

    /// <summary>
    /// Names match case-insensitively, so "Order" and "ORDER" share one entry and adding both
    /// throws.
    /// </summary>
    public SoapDataContainerMetadata(int capacity) : this(capacity, StringComparer.OrdinalIgnoreCase)
    {

    }

    public SoapDataContainerMetadata(int capacity, StringComparer stringComparer) : base(capacity, stringComparer) {

    }
}
