using Draritix.Deploy.Specification;

using System;
using System.Collections.Generic;

namespace Draritix.Deploy
{
    /// <summary>
    /// Message reflecting a deployment event.
    /// </summary>
    public class DeployEvent
    {
        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        public DeployEvent(string  code,
                           string  message,
                           Product productSpecification,
                           List<DeployEventAttachment> attachments)
        {
            // The event keeps the caller's attachment list itself, so later changes to that list
            // show up in the event; null is stored as given.
            Code  = code;
            Message                = message;
            // The parameter name differs from the property name; both refer to the same product
            // specification.
            Product                = productSpecification;
            Attachments            = attachments;
        }

        /// <summary>
        /// Time when the change occurred.
        /// </summary>
        public DateTime TimeOccurrenceUtc { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Unique code for the event. Set with DeployEventCodes members.
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// Deployed product.
        /// </summary>
        public Product Product { get; set; }
        
        /// <summary>
        /// The message of the entry.
        /// </summary>
        public string Message { get; set; }
        
        /// <summary>
        /// Files attached to the event.
        /// </summary>
        public List<DeployEventAttachment> Attachments { get; set; }
    }
}
