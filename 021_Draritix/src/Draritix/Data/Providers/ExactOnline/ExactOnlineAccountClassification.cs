using Newtonsoft.Json;

using System;
using System.Collections.Generic;

using JsonPropertyAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Data.Providers.ExactOnline
{

    /// <summary>
    /// Exact Online Division Account Classification.
    /// </summary>
    public class ExactOnlineDivisionAccountClassification
    {
        /// <summary>
        /// Id of the account classification.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Code of the account classification.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Description.
        /// </summary>
        public string Description { get; set; }
    }

    /// <summary>
    /// Collection of Exact Online Division Account Classifications chached for fast retrieval.
    /// </summary>
    public class ExactOnlineDivisionAccountClassifications
    {
        /// <summary>
        /// Division Number
        /// </summary>
        public int DivisionNumber { get; set; }

        /// <summary>
        /// Account Classifications for the division.
        /// </summary>
        public Dictionary<Guid, ExactOnlineDivisionAccountClassification> AccountClassifications { get; set; }
            = new Dictionary<Guid, ExactOnlineDivisionAccountClassification>();
    }
}
