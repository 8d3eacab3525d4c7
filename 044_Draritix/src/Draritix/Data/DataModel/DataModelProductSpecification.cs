using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;


namespace Draritix.Data.DataModel
{
    /// <summary>
    /// A product (database or file surface) specification with its tables and views.
    /// </summary>
    public sealed class DataModelProductSpecification
    {
        /// <summary>
        /// Name and platform are fixed at construction; the constructor does not check them, so
        /// either may be null or empty.
        /// </summary>
        private readonly string _name;
        private readonly string _platform;
        /// <summary>
        /// Left null until a caller assigns it, so readers must treat a missing prefix as null
        /// rather than an empty string.
        /// </summary>
        private string _tablePrefix;

        /// <summary>
        /// Keys are compared ordinally, so parameter names differing only in case are separate
        /// entries; setting an existing key through the indexer replaces its value.
        /// </summary>
        private readonly Dictionary<string, string> _parameters = new Dictionary<string, string>(StringComparer.Ordinal);
        /// <summary>
        /// Each collection is created once and never replaced, so callers fill the model by
        /// mutating the returned lists in place; a list is empty, never null, until something is
        /// added.
        /// </summary>
        private readonly List<TableSpecification> _tables = new List<TableSpecification>();
        private readonly List<SequenceSpecification> _sequences = new List<SequenceSpecification>();
        private readonly List<ViewSpecification> _views = new List<ViewSpecification>();
        private readonly List<CodeSpecification> _code = new List<CodeSpecification>();
        /// <summary>
        /// Change sets are kept as raw JSON objects with no typed wrapper, so their shape is
        /// whatever the producer stored.
        /// </summary>
        private readonly List<JsonObject> _changeSets = new List<JsonObject>();
        private readonly List<string> _notes = new List<string>();
        /// <summary>
        /// Semantics entries are matched to columns by table and column name only; nothing here
        /// prevents two entries for the same pair or one naming a table absent from the tables
        /// list.
        /// </summary>
        private readonly List<DataModelColumnSemantics> _semantics = new List<DataModelColumnSemantics>();
        private readonly List<DataModelObjectMembers> _objectMembers = new List<DataModelObjectMembers>();

        /// <summary>
        /// Initialises a new <see cref="DataModelProductSpecification"/> instance.
        /// </summary>
        /// <param name="name">
        /// Product name.
        /// </param>
        /// <param name="platform">
        /// Platform name (e.g. PostgreSQL).
        /// </param>
        public DataModelProductSpecification(string name, string platform)
        {
            _name = name;
            _platform = platform;
        }

        /// <summary>
        /// Product name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Platform name.
        /// </summary>
        public string Platform
        {
            get { return _platform; }
        }

        /// <summary>
        /// Table prefix.
        /// </summary>
        public string TablePrefix
        {
            get { return _tablePrefix; }
            set { _tablePrefix = value; }
        }

        /// <summary>
        /// Parameter registry.
        /// </summary>
        public Dictionary<string, string> Parameters
        {
            // Returns the live dictionary, not a copy, so changes made through this property alter
            // the specification itself.
            get
            {
                return _parameters;
            }
        }

        /// <summary>
        /// Table definitions.
        /// </summary>
        public List<TableSpecification> Tables
        {
            get
            {
                return _tables;
            }
        }

        /// <summary>
        /// Sequence definitions.
        /// </summary>
        public List<SequenceSpecification> Sequences
        {
            get
            {
                return _sequences;
            }
        }

        /// <summary>
        /// View definitions.
        /// </summary>
        public List<ViewSpecification> Views
        {
            get
            {
                return _views;
            }
        }

        /// <summary>
        /// Code entities (functions, procedures, packages).
        /// </summary>
        public List<CodeSpecification> Code
        {
            get
            {
                return _code;
            }
        }

        /// <summary>
        /// Changeset catalogue objects.
        /// </summary>
        public List<JsonObject> ChangeSets
        {
            get
            {
                return _changeSets;
            }
        }

        /// <summary>
        /// Free-form notes.
        /// </summary>
        public List<string> Notes
        {
            get
            {
                return _notes;
            }
        }

        /// <summary>
        /// Optional column semantics.
        /// </summary>
        public List<DataModelColumnSemantics> Semantics
        {
            get
            {
                return _semantics;
            }
        }

        /// <summary>
        /// Optional database-vendor component members for procedures/packages.
        /// </summary>
        public List<DataModelObjectMembers> ObjectMembers
        {
            get
            {
                return _objectMembers;
            }
        }
    }
}
