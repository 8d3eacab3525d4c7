/*
 * Fixes the discovery metadata for the XML-file-based UBL providers: a group id, group name, sort
 * order and two icon resource names, so every subclass reports the same group. It also reports
 * every object as licensed and the data model as static. Each subclass only has to supply
 * SpecificationVersion.
 */
using Draritix.Basics;
using Draritix.Data.Interfaces;

namespace Draritix.Data.Providers.Ubl
{
    /// <summary>
    /// Ubl provider.
    /// </summary>
    public abstract class UblProvider : XmlProviderFromFileBase
    {
        /// <summary>
        /// Ubl provider.
        /// </summary>
        public UblProvider(GlobalState owner, ExecutionOptions executionOptions) : base(owner, executionOptions)
        {
        }

        ///<inheritdoc cref="DataProvider"/>
        public override System.Guid DiscoveryGroupId
        {
            get
            {
                return SerializableDatabaseGroup.GroupVariousDefaultId;
            }
        }

        ///<inheritdoc cref="DataProvider"/>
        public override string DiscoveryGroupName
        {
            get
            {
                return "Various XML standardizations";
            }
        }

        ///<inheritdoc cref="DataProvider"/>
        public override int DiscoveryGroupSortingOrder
        {
            get
            {
                return 7000;
            }
        }

        ///<inheritdoc cref="DataProvider"/>
        public override string DiscoveryGroupIconResourceName16
        {
            get
            {
                return "draritixlogo-xml-16";
            }
        }

        ///<inheritdoc cref="DataProvider"/>
        public override string DiscoveryGroupIconResourceName32
        {
            get
            {
                return "draritixlogo-xml-32";
            }
        }

        ///<inheritdoc cref="DataProvider"/>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
        {
            // Returns true whatever object definition or query is passed, so no licence
            // restriction applies to any object of these providers.
            return true;
        }

        ///<inheritdoc cref="DataProvider"/>
        public override bool IsDataModelStatic => true;

        /// <summary>
        /// Specification version output as temporary XPath rule.
        /// </summary>
        protected abstract string SpecificationVersion
        {
            // Abstract, so each concrete subclass must return its own version string.
            get;
        }            

    }    
}
