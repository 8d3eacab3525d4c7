/*
 * Supplies the Easyflex SOAP provider with XML schemas and table metadata. GetXmlSchema picks
 * between two embedded WSDL resources by catalog name. Each resource is loaded once through
 * double-checked locking and then cached in a field. LoadSchemaFromXml pulls every xs:schema
 * element out of the WSDL text and merges them into one primary schema. Field retrieval defers to
 * the base class and changes only the type of one column in one table, while server-side filters
 * and passthrough SQL are declined and SOAP fault answers are kept out of the HTTP caches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Schema;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Easyflex
{
    /// <summary>
    /// Data provider for Easyflex.
    /// </summary>
    public partial class EasyflexProvider : SoapProvider, IFileManagementProvider
    {
        /// <summary>
        /// Every entity maps to the same name, the provider code, so all tables resolve against one
        /// schema name.
        /// </summary>
        protected override string GetSchemaName(string entity)
        {
            return ProviderCode;
        }

        public override XmlSchema GetXmlSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition)
        {
            // A missing definition raises error itgenefx010 here instead of a
            // NullReferenceException at the switch below.
            if (xmlObjectDefinition == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenefx010",
                    "Object definition missing.");
            }

            // Only the catalogs DataService and WebService are handled; any other catalog name,
            // null included, throws itgenefx011.
            return xmlObjectDefinition.CatalogName switch
            {
                "DataService" => EvaluateAnswerStatus(owner, executionOptions, sqlExecutionStep),
                "WebService" => GetWebServiceSchema(owner, executionOptions, sqlExecutionStep),
                _ => throw new DraritixSystemException(
                         owner,
                         executionOptions,
                         "itgenefx011",
                         $"Unknown schema name '{xmlObjectDefinition.SchemaName}'.")
            };
        }

        /// <summary>
        /// Read schema from embedded resource.
        /// </summary>
        private XmlSchema EvaluateAnswerStatus(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The first null test lets cached calls skip the lock, and the second test inside the
            // lock stops two threads that both saw null from parsing the resource twice. If
            // LoadSchemaFromXml returns null, the field stays null and every later call loads
            // again.
            if (WebServiceSchema == null)
            {
                lock (dataServiceLock)
                {
                    if (WebServiceSchema == null)
                    {
                        WebServiceSchema = LoadSchemaFromXml(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Properties.Resources.easyflex_dataservice);
                    }
                }
            }

            return WebServiceSchema;
        }

        /// <summary>
        /// Read schema from embedded resource.
        /// </summary>
        private XmlSchema GetWebServiceSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Same double-checked pattern over the other resource, with its own lock object so
            // that loading one resource does not wait on the other.
            if (DataServiceSchema == null)
            {
                lock (webServiceLock)
                {
                    if (DataServiceSchema == null)
                    {
                        DataServiceSchema = LoadSchemaFromXml(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            Properties.Resources.easyflex_webservice);
                    }
                }
            }

            return DataServiceSchema;
        }

        private XmlSchema LoadSchemaFromXml(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string xml)
        {
            // The WSDL resources (easyflex_dataservice, easyflex_webservice) are in no file: no schema.
            if (xml == null)
            {
                return null;
            }

            // The whole WSDL text is parsed at once; malformed XML makes LoadXml throw, and then
            // nothing is stored in the cache field.
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);

            // The prefixes registered below let XPath queries against the WSDL name these
            // namespaces; xsd and the default schema prefix are both bound to the same schema
            // namespace.
            var nsmgr = new System.Xml.XmlNamespaceManager(doc.NameTable);

            nsmgr.AddNamespace(
                "wsdl",
                "http://schemas.xmlsoap.org/wsdl/");

            nsmgr.AddNamespace(
                "wsx",
                "http://schemas.xmlsoap.org/ws/2004/09/mex");

            nsmgr.AddNamespace(
                "wsu",
                "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");

            nsmgr.AddNamespace(
                "wsa10",
                "http://www.w3.org/2005/08/addressing");

            nsmgr.AddNamespace(
                "wsp",
                "http://schemas.xmlsoap.org/ws/2004/09/policy");

            nsmgr.AddNamespace(
                "wsap",
                "http://schemas.xmlsoap.org/ws/2004/08/addressing/policy");

            nsmgr.AddNamespace(
                "msc",
                "http://schemas.microsoft.com/ws/2005/12/wsdl/contract");

            nsmgr.AddNamespace(
                "soap12",
                "http://schemas.xmlsoap.org/wsdl/soap12/");

            nsmgr.AddNamespace(
                "wsa",
                "http://schemas.xmlsoap.org/ws/2004/08/addressing");

            nsmgr.AddNamespace(
                "wsam",
                "http://www.w3.org/2007/05/addressing/metadata");

            nsmgr.AddNamespace(
                "xsd",
                NS_SOAP12_XS);

            nsmgr.AddNamespace(
                "dws",
                "urn:EfDataService");

            nsmgr.AddNamespace(
                "wws",
                "urn:EfWebservice");

            nsmgr.AddNamespace(
                "soap",
                "http://schemas.xmlsoap.org/wsdl/soap/");

            nsmgr.AddNamespace(
                "wsaw",
                "http://www.w3.org/2006/05/addressing/wsdl");

            nsmgr.AddNamespace(
                "soapenc",
                "http://schemas.xmlsoap.org/soap/encoding/");

            nsmgr.AddNamespace(
                DFLT_SOAP12_XMLSCHEMA_PREFIX,
                NS_SOAP12_XS);

            // The manager is passed by ref, so ConfigureXmlNamespace may add prefixes or replace
            // it before the schema query runs.
            ConfigureXmlNamespace(owner, executionOptions, ref nsmgr, null);

            XmlSchemas? schemas = new XmlSchemas();
            XmlSchema? primarySchema = null;

            // This namespace, the secondary list and primarySchema (by ref) are all handed to
            // ReadSchema, which fills them for each schema node.
            string? namespaceName = GetNamespaceUrl(owner, executionOptions, null);
            var secondarySchemas = new System.Collections.Generic.List<XmlSchema>();

            // LastChild of the document is the root element, taken as the WSDL definitions node,
            // as long as no comment or processing instruction follows it. A leading XML
            // declaration does not change this.
            var definitionNode = doc.LastChild;

            if(definitionNode == null)
            {
                return null;
            }

            // Gathers the xmlns declarations on the root, keyed by attribute name with the full
            // attribute text as value, for example xmlns:tns mapped to the whole xmlns:tns="..."
            // text. It is null when the root has no attribute collection.
            Dictionary<string, string>? xmlnsDictionaryDefinitions = definitionNode
                .Attributes?
                .Cast<System.Xml.XmlAttribute>()
                .Where(nd => nd.Name.StartsWith("xmlns"))
                .ToDictionarySafe(
                    owner,
                    executionOptions,
                    nd => nd.Name,
                    nd => nd.OuterXml);

            // The leading // searches the whole document, not just below definitionNode. The xs
            // prefix must be bound in nsmgr at this point, or SelectNodes throws an
            // XPathException.
            var schemaDefinitionsNodeList = definitionNode.SelectNodes("//xs:schema", nsmgr);

            if(schemaDefinitionsNodeList == null)
            {
                return null;
            }

            // Each schema node goes through ReadSchema, which may set primarySchema or add the
            // schema to secondarySchemas.
            foreach (System.Xml.XmlNode schemaNode in schemaDefinitionsNodeList)
            {
                ReadSchema(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    schemas,
                    ref primarySchema,
                    namespaceName,
                    secondarySchemas,
                    xmlnsDictionaryDefinitions,
                    schemaNode,
                    nsmgr);
            }

            // Fallback when no node became primary: a single secondary schema is promoted. The
            // list is cleared so its items are not merged into itself below. With zero or with two
            // or more secondaries and no primary, the next check throws itgensop045.
            if (primarySchema == null
                && secondarySchemas!.Count == 1)
            {
                primarySchema = secondarySchemas[0];
                secondarySchemas.Clear();
            }

            if (primarySchema == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgensop045",
                    "Could not find main schema.");
            }

            // Items of every secondary schema are appended to the primary, so the returned schema
            // holds the types and elements of all the WSDL's schemas in one Items list.
            foreach (XmlSchema? secondarySchema in secondarySchemas)
            {
                foreach (XmlSchemaObject? item in secondarySchema.Items)
                {
                    primarySchema.Items.Add(item);
                }
            }

            using (StringWriter sw = new StringWriter())
            {
                primarySchema.Write(sw);
            }
            
            return primarySchema;
        }

        public override void GetFieldsForXmlTablesV2(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            XmlSchema xmlSchema,
            XmlObjectDefinition xmlObjectDefinition,
            string defaultNamespacePrefix,
            string requestedTableName,
            string? dataObject,
            ref int idCounter,
            out XmlDatabaseColumnDefinitionCollection result)
        {
            base.GetFieldsForXmlTablesV2(
                owner,
                executionOptions,
                sqlExecutionStep,
                xmlSchema,
                xmlObjectDefinition,
                defaultNamespacePrefix,
                requestedTableName,
                dataObject,
                ref idCounter,
                out result);

            // Only for this one table is the nr column retyped to Int64; other tables keep the
            // types the base class derived. If the table has no nr field, the result is left
            // unchanged.
            if (requestedTableName == "DataService.Flexwerker.Loonjournaal")
            {
                if (result.FieldsByName.TryGetValue(
                        "nr",
                        out XmlDatabaseColumnDefinition? field))
                {
                    field.DotnetDataType = Int64TypeName;
                    // The database type is recomputed from the new .NET type so that the two stay
                    // consistent; without this step the column would keep the database type
                    // derived from the schema.
                    field.DatabaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(field.DotnetDataTypeChecked);
                }
            }
        }

        /// <summary>
        /// Operation names are used unchanged as table names.
        /// </summary>
        protected override string GetTableName(string operationName)
        {
            return operationName;
        }

        protected override string? GetServerSideFilters(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string topic,
            string requestedTable,
            XmlObjectDefinition xmlObjectDefinition,
            QueryObject? queryObject,
            XmlDatabaseColumnDefinitionCollection fields,
            out ServerSideFilters? serverSideFilters)
        {
            // No filter is ever pushed to the service: both the filter text and the out parameter
            // are null for every query.
            serverSideFilters = null;
            return null;
        }

        /// <summary>
        /// Passthrough SQL is not supported; every call reports Incapable with no result set.
        /// </summary>
        public override (ActionResultStatus, ResultSet?) PassthroughSqlActionTable(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            string actionSql,
            ParameterList parameters,
            string? callSafeNameOverrule = null,
            string? originMethod = null,
            int? originLineNumber = null)
        {
            // ReSharper disable once ExpressionIsAlwaysNull
            return (ActionResultStatus.Incapable, null);
        }

        protected override HttpWorkerConfig HttpWorkerConfig => httpWorkerConfig;

        public override string TopLevelDefaultNamespacePrefix => "tns";

        /// <summary>
        /// An empty namespace URL is returned for this provider.
        /// </summary>
        protected override string NamespaceUrl => string.Empty;

        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

        public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

        public override int DiscoveryGroupSortingOrder => 3000;

        public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

        public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

        public override int DiscoveryDatabaseSortingOrder => 2460;

        /// <summary>
        /// Memory and disk caching both route through CanStoreAnswerInHttpCache, so the SOAP fault
        /// check below governs both caches.
        /// </summary>
        public override bool CanStoreAnswerInHttpMemoryCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object answer, ExecutionStatistics executionStatistics)
        {
            return CanStoreAnswerInHttpCache(owner, executionOptions, sqlExecutionStep, answer, executionStatistics);
        }

        public override bool CanStoreAnswerInHttpDiskCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object answer, ExecutionStatistics executionStatistics)
        {
            return CanStoreAnswerInHttpCache(owner, executionOptions, sqlExecutionStep, answer, executionStatistics);
        }

        public override bool CanStoreAnswerInHttpCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object answer, ExecutionStatistics executionStatistics)
        {
            // String answers are checked for a SOAP fault, and a fault is never cached, so a
            // repeated request goes to the service again. Answers that are not strings skip the
            // check and use the base rule directly.
            if(answer is string answerString)
            {
                var (isExceptionSoapResult, _, _, _, _, _) = IsExceptionSoapResult(owner, executionOptions, answerString);

                if(isExceptionSoapResult)
                {
                    return false;
                }

                return base.CanStoreAnswerInHttpCache(owner, executionOptions, sqlExecutionStep, answer, executionStatistics);
            }

            return base.CanStoreAnswerInHttpCache(owner, executionOptions, sqlExecutionStep, answer, executionStatistics);
        }

    }
}
