using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.Xml;

namespace Draritix.Data.Providers.XmlAuditFile
{
    /// <summary>
    /// Implementation of the Dutch Financieel Administratief Rapport (XAF) format.
    /// </summary>
    public abstract class XafProvider
        : XmlAuditFileProvider
    {
        /// <summary>
        /// Name of the database catalog.
        /// </summary>
        protected const string CATALOG = "XAF";

        /// <summary>
        /// Company table.
        /// </summary>
        protected const string TABLE_COMPANIES = "Companies";

        /// <summary>
        /// Company street address table.
        /// </summary>
        protected const string TABLE_COMPANY_STREET_ADDRESSES = "CompanyStreetAddresses";

        /// <summary>
        /// Company postal address table.
        /// </summary>
        protected const string TABLE_COMPANY_POSTAL_ADDRESSES = "CompanyPostalAddresses";

        /// <summary>
        /// Transaction register table.
        /// </summary>
        protected const string TABLE_TRANSACTION_REGISTER = "TransactionRegisters";

        /// <summary>
        /// VAT codes table.
        /// </summary>
        protected const string TABLE_VAT_CODES = "VatCodes";

        /// <summary>
        /// Headers table.
        /// </summary>
        protected const string TABLE_HEADERS = "Headers";

        /// <summary>
        /// Defaultize the streaming export of non-descendants.
        /// </summary>
        private readonly IgnoreRuleForType[] XmlPathsNotToBeDescendedDef =
        {
            new IgnoreRuleForType(TABLE_VAT_CODES, "/xaf:auditfile/xaf:company/xaf:openingBalance"),
            new IgnoreRuleForType(TABLE_VAT_CODES, "/xaf:auditfile/xaf:company/xaf:transactions"),
            new IgnoreRuleForType(TABLE_VAT_CODES, "/xaf:auditfile/xaf:company/xaf:customersSuppliers"),
            new IgnoreRuleForType(TABLE_VAT_CODES, "/xaf:auditfile/xaf:company/xaf:periods"),
            new IgnoreRuleForType(TABLE_VAT_CODES, "/xaf:auditfile/xaf:company/xaf:transactions"),
            new IgnoreRuleForType(TABLE_HEADERS, "/xaf:auditfile/xaf:company"),
            new IgnoreRuleForType(TABLE_COMPANIES, "/xaf:auditfile/xaf:header"),
            new IgnoreRuleForType(TABLE_TRANSACTION_REGISTER, "/xaf:auditfile/xaf:company/xaf:openingBalance"),
            new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:openingBalance"),
            new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:transactions"),
            new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:customersSuppliers"),
            new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:periods"),
            new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:transactions"),
            new IgnoreRuleForType(TABLE_COMPANY_STREET_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:vatCodes"),
            new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:openingBalance"),
            new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:transactions"),
            new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:customersSuppliers"),
            new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:periods"),
            new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:transactions"),
            new IgnoreRuleForType(TABLE_COMPANY_POSTAL_ADDRESSES, "/xaf:auditfile/xaf:company/xaf:vatCodes")
        };

        /// <summary>
        /// Maximum length for descriptions.
        /// </summary>
        private readonly int? extendedStringMaximumLength = 240;

        /// <summary>
        /// Specification version used for the requests.
        /// </summary>
        protected abstract string SpecificationVersion { get; }
        
        /// <summary>
        /// Specialized instances for data dumps, a subset of relevant parts of:
        /// 
        /// <auditfile xmlns="http://www.auditfiles.nl/XAF/3.2">  
        ///  <header>
        ///    <fiscalYear>2019</fiscalYear>  
        ///  </header>
        ///  <company>
        ///    <companyIdent>NL000000000B00</companyIdent>  
        ///    <companyName>Example Company</companyName>  
        ///    <taxRegIdent>000000000B01</taxRegIdent>
        ///    <streetAddress>
        ///      <streetname>Examplestreet</streetname>  
        ///      <city>Exampletown</city>  
        ///      <postalCode>1234AB</postalCode>  
        ///      <country>NL</country>  
        ///    </streetAddress>
        ///  </company>
        ///</auditfile>
        /// </summary>
        protected static readonly string[][] XafStreamingRetainedSubtrees = {
            new [] { "auditfile", "header" },
            new [] { "auditfile","company", "companyIdent" },
            new [] { "auditfile","company", "companyName" },
            new [] { "auditfile","company", "taxRegIdent" },
            new [] { "auditfile","company", "streetAddress" },
        };

        /// <summary>
        /// Constructor.
        /// </summary>
        public XafProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
            // Nothing.
        } // XafProvider

        /// <summary>
        /// Not to be descended paths.
        /// </summary>
        protected override IgnoreRuleForType[] XmlPathsNotToBeDescended
        {
            // Each rule names a table and an XML subtree skipped while reading it, e.g. Headers
            // skips the whole company element and Companies skips header. The same array instance
            // is returned on every call.
            get { return this.XmlPathsNotToBeDescendedDef; }
        }

        /// <summary>
        /// Default maximum length of extended strings.
        /// </summary>
        protected override int? ExtendedStringMaximumLength
        {
            // Descriptions are limited to 240 characters unless overridden.
            get { return this.extendedStringMaximumLength; }
        }

        /// <summary>
        /// Description of the provider.
        /// </summary>
        public override string Description
        {
            // Returns a resource reference in "{res:key}" form, not translated text.
            get { return "{res:fenladex_xaf_provider_description}"; }
        }
        
        /// <summary>
        /// Create specialized instances for data dumps.
        /// </summary>
        protected override List<XmlColumnNameMapping> CreateXmlColumnNameMappings(
              GlobalState owner
            , ExecutionOptions executionOptions
            , string defaultName
            , string defaultAttributeName
            )
        {
            // The three mappings rename the desc element under transactions, journal and trLine to
            // "{parent}description", giving shorter column names. The 64 is only an initial
            // capacity; the list grows as needed.
            var specialized = new List<XmlColumnNameMapping>(64)
            {
                // Some examples to illustrate queries are based on the Dutch standard version 3.2:
                // https://www.auditfiles.nl/xaf/dl/xaf_standaard_c.pdf

                // Simplify columns, e.g. auditfile_company_transactions_linenumber, 
                // when the tags are well-known to the user.
                new XmlColumnNameMapping(owner, executionOptions, "auditfile", System.Xml.Schema.XmlTypeCode.Element, "/xaf:auditfile/xaf:company/xaf:transactions/xaf:desc/", "{parent}" + "description")
                , new XmlColumnNameMapping(owner, executionOptions, "auditfile", System.Xml.Schema.XmlTypeCode.Element, "/xaf:auditfile/xaf:company/xaf:transactions/xaf:journal/xaf:desc/", "{parent}" + "description")
                , new XmlColumnNameMapping(owner, executionOptions, "auditfile", System.Xml.Schema.XmlTypeCode.Element, "/xaf:auditfile/xaf:company/xaf:transactions/xaf:journal/xaf:transaction/xaf:trLine/xaf:desc/", "{parent}" + "description")
            };
            
            // The base mappings are appended after the XAF-specific ones, so the XAF entries come
            // first in the combined list.
            specialized.AddRange(base.CreateXmlColumnNameMappings(owner, executionOptions, defaultName, defaultAttributeName));

            return specialized;
        } // CreateXmlColumnNameMappings

        /// <summary>
        /// Catalog of database.
        /// </summary>
        protected override string MainCatalog
        {
            // All tables listed above live in the "XAF" catalog.
            get { return CATALOG; }
        }

        /// <summary>
        /// Extension which indicates the default XML file format.
        /// </summary>
        public override string DefaultXmlExtension
        {
            // Matches "*.xaf" and its compressed variants, not only plain files.
            get { return FileBasicUtility.GetSearchPatternWithCompressedVariants("*.xaf"); }
        }

        /// <summary>
        /// Default namespaces.
        /// </summary>
        public override string DefaultXmlNamespaces
        {
            get
            {
                string namespaceUrl = this.NamespaceUrl;

                // The "xaf" prefix bound here is the one used by every "/xaf:..." path in the
                // ignore rules and column mappings. With no namespace URL this returns null and no
                // prefix is bound.
                return !string.IsNullOrEmpty(namespaceUrl) ? $"xaf={ namespaceUrl }" : null;
            }
        }

        /// <summary>
        /// Description of the company. Don't cache.
        /// </summary>
        protected override Company GetCompanyUncached(GlobalState owner, ExecutionOptions executionOptions, System.Xml.Linq.XDocument xmlDocument)
        {
            // Matching on local-name() ignores the namespace, so this works whatever namespace URL
            // the file declares. A null or empty result means the file is not identified and the
            // method returns null.
            string companyIdent = GetValueFromXmlDocumentRoot(owner, executionOptions, xmlDocument, "//*[local-name()='company']/*[local-name()='companyIdent']");

            // Non-root documents.
            if (!string.IsNullOrEmpty(companyIdent))
            {
                // The id joins company ident and fiscal year with a dot, e.g. "NL000000000B00" and
                // "2019" give "NL000000000B00.2019". A null fiscal year interpolates as empty
                // text, leaving "NL000000000B00." with a trailing dot.
                string id = $"{companyIdent}.{GetValueFromXmlDocumentRoot(owner, executionOptions, xmlDocument, "//*[local-name()='header']/*[local-name()='fiscalYear']")}";
                // Only the name falls back to an empty string; the address and tax fields below
                // are passed on as returned, possibly null.
                string name = GetValueFromXmlDocumentRoot(owner, executionOptions, xmlDocument, "//*[local-name()='company']/*[local-name()='companyName']") ?? string.Empty;
                // Street, city, postal code and country are read from streetAddress only, never
                // from a postal address.
                string streetname = GetValueFromXmlDocumentRoot(owner, executionOptions, xmlDocument, "//*[local-name()='company']/*[local-name()='streetAddress']/*[local-name()='streetname']");
                string city = GetValueFromXmlDocumentRoot(owner, executionOptions, xmlDocument, "//*[local-name()='company']/*[local-name()='streetAddress']/*[local-name()='city']");
                string postalCode = GetValueFromXmlDocumentRoot(owner, executionOptions, xmlDocument, "//*[local-name()='company']/*[local-name()='streetAddress']/*[local-name()='postalCode']");
                string taxRegIdent = GetValueFromXmlDocumentRoot(owner, executionOptions, xmlDocument, "//*[local-name()='company']/*[local-name()='taxRegIdent']");
                string country = GetValueFromXmlDocumentRoot(owner, executionOptions, xmlDocument, "//*[local-name()='company']/*[local-name()='streetAddress']/*[local-name()='country']");

                // A new Company is built on each call; no caching happens here.
                return new Company(id, name, streetname, city, postalCode, taxRegIdent, country);
            }

            // Empty tag otherwise not identifiable as an XAF file.
            return null;
        } // GetCompany

        /// <summary>
        /// After open basics.
        /// </summary>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        {
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            // The base open step runs first. The container id is the user's logon code with "@xaf"
            // appended, passed as a delegate so it is computed by the base class rather than here.
            base.SetDataContainerId(owner, executionOptions, () => $"{DeviceInfoUtility.GetUserLogonCodeWithDomainWhenAccessible(owner, executionOptions)}@xaf");
        } // OnAfterOpen

        /// <summary>
        /// Label of a single whole partition set, .e.g. 'Company' or 'Administration'.
        /// </summary>
        public override string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Labels come from translation keys, so their wording depends on the active language.
            return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_xaf_company");
        }

        /// <summary>
        /// Label of partition set, .e.g. 'Companies' or 'Administrations'.
        /// </summary>
        public override string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_xaf_companies");
        }

        /// <summary>
        /// Label of a partition rollup level, e.g. 'Functional Administration', 'Tax Unit', or 'Company Cluster'.
        /// </summary>
        public override string GetPartitionsRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A group of companies is labelled with the company cluster key.
            return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_xaf_company_cluster");
        }

        /// <summary>
        /// Label of a partition master rollup level (when available), e.g. 'Legal Administration', or 'Shared Service Centre'.
        /// </summary>
        public override string GetPartitionsMasterRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The master rollup level is labelled with the shared service center key.
            return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_xaf_shared_service_center");
        }
} // XafProvider
}
