using Draritix.Data.Providers;
using Draritix.Data.Soap;
using Draritix.Data.Soap.Model;
using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Soap
{
    /// <summary>
    /// Metadata for the data container.
    ///
    /// Analogous to Sqlserver.
    /// </summary>
    public class SoapDataContainerMetadata : Dictionary<string, SoapObjectDefinition>
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public SoapDataContainerMetadata() : this(0)
        {            
        }

        /// <summary>
        /// The construct which must be implemented with a call to the
        /// constructor with the <paramref name="stringComparer"/>.
        /// </summary>
        /// <param name="capacity">Initial size of the dictionary.</param>
        public SoapDataContainerMetadata(int capacity) : this(capacity, StringComparer.OrdinalIgnoreCase) {
        }

        /// <summary>
        /// Complete constructor.
        /// </summary>
        /// <param name="capacity">Initial size of the dictionary.</param>
        /// <param name="stringComparer">Comparer to differentiate lower and uppercase.</param>
        public SoapDataContainerMetadata(
            int capacity,
            StringComparer stringComparer
            ) : base(capacity, stringComparer)
        {
        }
    }
}
