using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using DRABEDEX;

namespace Draritix.Data.Providers.Soap
{
    /// <summary>
    /// A container for SOAP API service-definitions.
    /// </summary>
    [QVX(QVXTable.Cacheable, QVXMultithread.Yes, QVXMultientity.Yes)]
    [HVX(HVXType.EntityTypeBoDTOEntity)]
#pragma warning disable CA1710 // Identifiers should have correct suffix
    public class SoapDataContainerMetadata : Dictionary<string, SoapObjectDefinition>
#pragma warning restore CA1710 // Identifiers should have correct suffix
    {
        /// <summary>
        /// Constructs an instance of the container.
        /// </summary>
        public SoapDataContainerMetadata()
            : this(0)
        {
            // Empty.
        }

        /// <summary>
        /// Constructs an instance of the container with a predefined capacity.
        /// </summary>
        public SoapDataContainerMetadata(int capacity)
            : this(capacity, StringComparer.OrdinalIgnoreCase)
        {
            // Empty.
        }

        /// <summary>
        /// Constructs an instance of the container with a predefined capacity with comparer.
        /// </summary>
        public SoapDataContainerMetadata(int capacity, StringComparer stringComparer)
            : base(capacity, stringComparer)
        {
            // Empty.
        }
    }
}
