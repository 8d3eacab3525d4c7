using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Schema;
using System.Xml.XPath;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Database object meta data container.
    /// </summary>
    public class XmlDataContainerMetadata : List<XmlObjectDefinition>
    {
        /// <summary>
        /// The shorter constructors chain to an initial capacity of 0 and ordinal, case-sensitive
        /// string comparison.
        /// </summary>
        public XmlDataContainerMetadata() : this(0)
        {
        }

        public XmlDataContainerMetadata(int capacity) : this(capacity, StringComparer.Ordinal)
        {
        }

        private StringComparer _stringComparer = StringComparer.Ordinal;

        public XmlDataContainerMetadata(int capacity, StringComparer stringComparer) : base(capacity)
        {
            _stringComparer = stringComparer;
        }
    }

    /// <summary>
    /// Database column name mapping.
    /// </summary>
    public class XmlColumnNameMapping
    {
        public XmlColumnNameMapping(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string topic,
            XmlTypeCode type,
            string fromXPath,
            string toName)
        {
            Topic = topic;
            Type = type;
            FromXPath = fromXPath;
            ToName = toName;
        }

        /// <summary>
        /// Main topic (book, article, chapter, etc.) related to this column.
        /// </summary>
        public string Topic { get; set; }

        /// <summary>
        /// Expected XML type.
        /// </summary>
        public XmlTypeCode Type { get; set; }

        /// <summary>
        /// XPath from topic to some realization of a certain column.
        /// </summary>
        public string FromXPath { get; set; }

        /// <summary>
        /// Column name as to be returned to the user.
        /// </summary>
        public string ToName { get; set; }
    }

    /// <summary>
    /// Defines a rule for ignoring columns. The combination of requested table name and path determines if a path is ignored.
    /// </summary>
    public class IgnoreRuleForType
    {
        /// <summary>
        /// The parameterless form leaves RequestedTableName and Path null until they are assigned.
        /// </summary>
        public IgnoreRuleForType()
        {
        }

        /// <summary>
        /// Constructs an instance with the table name to be requested and the path.
        /// </summary>
        [Localizable(false)]
        public IgnoreRuleForType(string requestedTableName,
                                    string path)
        {
            RequestedTableName = requestedTableName;
            Path = path;
        }

        public string RequestedTableName { get; set; }

        public string Path { get; set; }

        /// <summary>
        /// Produces, for example, "path=/a/b, table=T", with the path first.
        /// </summary>
        public override string ToString()
        {
            return $"path={Path}, table={RequestedTableName}";
        }
    }

    /// <summary>
    /// Column meta data container, grouped by table name.
    /// </summary>
    public class XmlDatabaseColumnMetaData
        : Dictionary<string, XmlDatabaseColumnDefinitionCollection>
    {
        /// <summary>
        /// Keys are table names, compared with the dictionary's default comparer, so matching is
        /// exact and case-sensitive.
        /// </summary>
        public XmlDatabaseColumnMetaData()
        {
        }

        /// <summary>
        /// The capacity only presizes the dictionary; it does not limit the number of tables.
        /// </summary>
        public XmlDatabaseColumnMetaData(int capacity)
            : base(capacity)
        {
        }
    }
}
