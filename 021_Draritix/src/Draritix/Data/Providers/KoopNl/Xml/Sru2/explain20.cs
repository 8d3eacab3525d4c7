/*
 * Maps the explain record of an SRU 2.0 response onto classes that XmlSerializer fills.
 * ExplainResponseRecord holds the schema and packing strings and a recordData wrapper. Its explain
 * child switches from the sruResponse namespace to the explain namespace, and every type from
 * Explain down uses that explain namespace. Explain splits into server, database, meta and index
 * sections, each a nested class whose properties are tied to child elements, attributes or text
 * content by serializer attributes. Value-typed members such as version, record count, dates and
 * flags keep their defaults when the XML leaves them out, and index entries expose search and sort
 * both as raw text and as booleans.
 */
#pragma warning disable 1591

namespace Draritix.Data.Providers.KoopNl.Xml.Sru2
{
    using System;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    
    
    /// <summary>
    /// Its recordSchema, recordPacking and recordData children are matched in the sruResponse
    /// namespace.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://docs.oasis-open.org/ns/search-ws/sruResponse")]
    public class ExplainResponseRecord {
        
        private string recordSchemaField;
        
        private string recordPackingField;
        
        private explainResponseRecordRecordData recordDataField;
        
        [System.Xml.Serialization.XmlElementAttribute("recordSchema")]
        public string RecordSchema {
            get {
                return this.recordSchemaField;
            }
            set {
                this.recordSchemaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("recordPacking")]
        public string RecordPacking {
            get {
                return this.recordPackingField;
            }
            set {
                this.recordPackingField = value;
            }
        }
        
        /// <summary>
        /// This wrapper's only content is the explain element, which carries the parsed server
        /// description.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("recordData")]
        public explainResponseRecordRecordData RecordData {
            get {
                return this.recordDataField;
            }
            set {
                this.recordDataField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://docs.oasis-open.org/ns/search-ws/sruResponse")]
    public class explainResponseRecordRecordData {
        
        private Explain explainField;

        /// <summary>
        /// The namespace override is needed because the explain element inside recordData belongs
        /// to the explain namespace. Without it the serializer would look in sruResponse, skip the
        /// element and leave Explain null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("explain", Namespace="http://explain.z3950.org/dtd/2.0/")]
        public Explain Explain
        {
            get {
                return this.explainField;
            }
            set {
                this.explainField = value;
            }
        }
    }
    
    /// <summary>
    /// The root attribute puts this element in the explain namespace when the type is serialized at
    /// top level.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://explain.z3950.org/dtd/2.0/", IsNullable=false)]
    public class Explain {
        
        private explainServerInfo serverInfoField;
        
        private explainDatabaseInfo databaseInfoField;
        
        private explainMetaInfo metaInfoField;

        private explainIndexInfo indexInfoField;

        /// <summary>
        /// Each section is a separate child element. If one is missing, its property stays null, so
        /// callers must check before walking into it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("serverInfo")]
        public explainServerInfo ServerInfo {
            get {
                return this.serverInfoField;
            }
            set {
                this.serverInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("databaseInfo")]
        public explainDatabaseInfo DatabaseInfo {
            get {
                return this.databaseInfoField;
            }
            set {
                this.databaseInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("metaInfo")]
        public explainMetaInfo MetaInfo {
            get {
                return this.metaInfoField;
            }
            set {
                this.metaInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("indexInfo")]
        public explainIndexInfo IndexInfo {
            get {
                return this.indexInfoField;
            }
            set {
                this.indexInfoField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainServerInfo {
        
        private string hostField;
        
        private byte portField;
        
        private explainServerInfoDatabase databaseField;
        
        private string protocolField;
        
        private decimal versionField;
        
        private string transportField;
        
        [System.Xml.Serialization.XmlElementAttribute("host")]
        public string Host {
            get {
                return this.hostField;
            }
            set {
                this.hostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("port")]
        public byte Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("database")]
        public explainServerInfoDatabase Database {
            get {
                return this.databaseField;
            }
            set {
                this.databaseField = value;
            }
        }
        
        /// <summary>
        /// Protocol, version and transport are attributes of serverInfo itself, while host, port
        /// and database are child elements.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("protocol")]
        public string Protocol {
            get {
                return this.protocolField;
            }
            set {
                this.protocolField = value;
            }
        }
        
        /// <summary>
        /// Read as a decimal, so a value such as 2.0 is parsed numerically. With no attribute
        /// present it stays 0.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("version")]
        public decimal Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("transport")]
        public string Transport {
            get {
                return this.transportField;
            }
            set {
                this.transportField = value;
            }
        }
    }
    
    /// <summary>
    /// The database name is the element's text, and the record count and update time are its
    /// attributes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainServerInfoDatabase {
        
        private uint numRecsField;
        
        private System.DateTime lastUpdateField;
        
        private string valueField;
        
        /// <summary>
        /// An absent numRecs leaves 0, which looks the same as a real count of zero.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("numRecs")]
        public uint NumRecs {
            get {
                return this.numRecsField;
            }
            set {
                this.numRecsField = value;
            }
        }
        
        /// <summary>
        /// Read with the serializer's default dateTime mapping, unlike DateModified in
        /// explainMetaInfo, which uses DataType date. An absent attribute leaves DateTime.MinValue.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("lastUpdate")]
        public System.DateTime LastUpdate {
            get {
                return this.lastUpdateField;
            }
            set {
                this.lastUpdateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <summary>
    /// Title and description are structured elements with language attributes, while author,
    /// contact, extent, langUsage and restrictions are kept as plain text.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainDatabaseInfo {
        
        private explainDatabaseInfoTitle titleField;
        
        private explainDatabaseInfoDescription descriptionField;
        
        private string authorField;
        
        private string contactField;
        
        private string extentField;
        
        private string langUsageField;
        
        private string restrictionsField;
        
        /// <summary>
        /// Bound to a single title element, not a list of titles in several languages.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("title")]
        public explainDatabaseInfoTitle Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("description")]
        public explainDatabaseInfoDescription Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("author")]
        public string Author {
            get {
                return this.authorField;
            }
            set {
                this.authorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("contact")]
        public string Contact {
            get {
                return this.contactField;
            }
            set {
                this.contactField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("extent")]
        public string Extent {
            get {
                return this.extentField;
            }
            set {
                this.extentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("langUsage")]
        public string LangUsage {
            get {
                return this.langUsageField;
            }
            set {
                this.langUsageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("restrictions")]
        public string Restrictions {
            get {
                return this.restrictionsField;
            }
            set {
                this.restrictionsField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainDatabaseInfoTitle {
        
        private string langField;
        
        private bool primaryField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute("lang")]
        public string Lang {
            get {
                return this.langField;
            }
            set {
                this.langField = value;
            }
        }
        
        /// <summary>
        /// Read as xs:boolean, so "true" or "1" gives true and "false" or "0" gives false. When the
        /// attribute is absent it stays false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("primary")]
        public bool Primary {
            get {
                return this.primaryField;
            }
            set {
                this.primaryField = value;
            }
        }
        
        /// <summary>
        /// The title text itself, with lang and primary as attributes of the same element.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <summary>
    /// Same shape as explainDatabaseInfoTitle: a lang attribute, a primary flag and the text of the
    /// description.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainDatabaseInfoDescription {
        
        private string langField;
        
        private bool primaryField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute("lang")]
        public string Lang {
            get {
                return this.langField;
            }
            set {
                this.langField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("primary")]
        public bool Primary {
            get {
                return this.primaryField;
            }
            set {
                this.primaryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainMetaInfo {
        
        /// <summary>
        /// Stays DateTime.MinValue when the metaInfo element has no dateModified child.
        /// </summary>
        private System.DateTime dateModifiedField;
        
        /// <summary>
        /// The serializer matches the element by the name given below, dateModified.
        /// DataType date reads only a date, such as 2024-05-01, into a DateTime at
        /// midnight.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("dateModified", DataType="date")]
        public System.DateTime DateModified {
            get {
                return this.dateModifiedField;
            }
            set {
                this.dateModifiedField = value;
            }
        }
    }
    
    /// <summary>
    /// Indexes and Sets are arrays bound to index and set elements that repeat directly under
    /// indexInfo, with no wrapper element around them.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainIndexInfo {
        
        private explainIndexInfoIndex[] indexField;
        
        private explainIndexInfoSet[] setField;

        [System.Xml.Serialization.XmlElementAttribute("index")]
        public explainIndexInfoIndex[] Indexes {
            get {
                return this.indexField;
            }
            set {
                this.indexField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("set")]
        public explainIndexInfoSet[] Sets {
            get {
                return this.setField;
            }
            set {
                this.setField = value;
            }
        }
    }
    
    /// <summary>
    /// The search and sort capabilities arrive as raw attribute text in SearchAsText and
    /// SortAsText. The bool properties are computed from that text and ignored by the serializer,
    /// so changing them has no setter path.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainIndexInfoIndex {
        
        /// <summary>
        /// The map element holds the index's name together with the set that name belongs to.
        /// </summary>
        private explainIndexInfoIndexMap mapField;
        
        private string searchAsTextField;
        
        private string sortAsTextField;
        
        [System.Xml.Serialization.XmlElementAttribute("map")]
        public explainIndexInfoIndexMap Map {
            get {
                return this.mapField;
            }
            set {
                this.mapField = value;
            }
        }
        
        /// <summary>
        /// Exact, case-sensitive comparison: only "true" gives true, so "1", "True" or a missing
        /// attribute all give false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Search {
            get {
                return this.searchAsTextField == "true";
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("search")]
        public string SearchAsText {
            get {
                return this.searchAsTextField;
            }
            set {
                this.searchAsTextField = value;
            }
        }

        /// <summary>
        /// Same rule as Search, applied to the sort attribute.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Sort {
            get {
                return this.sortAsTextField == "true";
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("sort")]
        public string SortAsText {
            get {
                return this.sortAsTextField;
            }
            set {
                this.sortAsTextField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainIndexInfoIndexMap {
        
        private explainIndexInfoIndexMapName nameField;

        [System.Xml.Serialization.XmlElementAttribute("name")]
        public explainIndexInfoIndexMapName Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    /// <summary>
    /// Set keeps the name element's set attribute as a string, and Value holds the index name from
    /// the element text. Nothing here looks Set up against the Sets array of explainIndexInfo.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainIndexInfoIndexMapName {
        
        private string setField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute("set")]
        public string Set {
            get {
                return this.setField;
            }
            set {
                this.setField = value;
            }
        }
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <summary>
    /// Each set entry has a title element plus name and identifier attributes, all kept as strings.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://explain.z3950.org/dtd/2.0/")]
    public class explainIndexInfoSet {
        
        private string titleField;
        
        private string nameField;
        
        private string identifierField;
        
        [System.Xml.Serialization.XmlElementAttribute("title")]
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("identifier")]
        public string Identifier {
            get {
                return this.identifierField;
            }
            set {
                this.identifierField = value;
            }
        }
    }
}

#pragma warning restore 1591
