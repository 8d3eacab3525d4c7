using System.Collections;
using System.ServiceModel;

namespace Draritix.Data
{
    /// <summary>
    /// Item bag tied to one WCF InstanceContext. It lives as long as that context, so state can be
    /// shared across calls within it.
    /// </summary>
    // The WCF client served for .NET has no service instance behind an operation, so the items are
    // kept with the operation context itself.
    public class WcfInstanceContext : IExtension<OperationContext>
    {
        private readonly IDictionary items;

        /// <summary>
        /// Private, so instances only come from FromInstanceContext, which attaches them.
        /// </summary>
        private WcfInstanceContext()
        {
            // A Hashtable indexer returns null for a missing key instead of throwing.
            items = new Hashtable();
        }

        public IDictionary Items
        {
            get
            {
                return items;
            }
        }

        public object this[object key]
        {
            get { return Items[key]; }
            set { Items[key] = value; }
        }

        public static WcfInstanceContext FromInstanceContext(
            OperationContext instanceContext)
        {
            // Returns null rather than throwing when there is no context to attach to.
            if (instanceContext == null || instanceContext.Extensions == null)
            {
                return null;
            }

            var request = instanceContext.Extensions.Find<WcfInstanceContext>();

            // Created and attached on first access. Later calls for the same context get the same
            // items.
            if (request == null)
            {
                request = new WcfInstanceContext();
                instanceContext.Extensions.Add(request);
            }

            return request;
        }

        public static WcfInstanceContext Current
        {
            get
            {
                // Null outside a WCF operation, for example in plain ASP.NET requests.
                if (OperationContext.Current == null)
                {
                    return null;
                }

                return FromInstanceContext(OperationContext.Current);
            }
        }

        public void Attach(OperationContext owner)
        {
            // Not needed in this scenario.
        }

        public void Detach(OperationContext owner)
        {
            // Not needed in this scenario.
        }
    }
}
