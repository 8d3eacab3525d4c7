/*
 * Describes one table-like source as a set of values fixed at construction, plus a few mutable
 * links that let descriptors be arranged into a tree. The constructor copies each argument into a
 * readonly field without validation, and the matching property returns that field unchanged.
 * ParentTable, Children and UniqueNames are the only members that can change after construction,
 * and nothing here keeps them consistent with each other. HasContext and ToString are the only
 * members that compute anything from the stored values.
 */
namespace Discretion
{
    internal sealed class TableDescriptor
    {
        private readonly string _schemaName;
        private readonly string _tableName;
        private readonly string _labelResourceCode;
        private readonly NumberKind _context;
        private readonly string _path;
        /// <summary>
        /// Stored as given; this class neither reads nor counts the parameter list, so it does not
        /// enforce any link between it and _parameterPlaceholders.
        /// </summary>
        private readonly Draritix.Data.TableFunctionParameterList _parameters;
        private readonly string[] _parameterPlaceholders;
        private readonly string _sourceName;
        /// <summary>
        /// Filled from the constructor argument compositePrimaryKeyFields; the array reference is
        /// kept, not copied.
        /// </summary>
        private readonly string[] _primaryKeyFields;
        private readonly string _recordLabel;
        private readonly string _pluralLabel;
        private readonly string _titleText;
        private readonly string _helpText;
        private readonly string[] _forwardedFilters;
        private readonly string _selectCommand;
        private readonly string _queryText;
        /// <summary>
        /// Nullable tuples: null means no command was supplied. Insert and update carry three
        /// strings, delete carries two.
        /// </summary>
        private readonly (string, string, string)? _insertCommand;
        private readonly (string, string, string)? _updateCommand;
        private readonly (string, string)? _deleteCommand;
        private readonly bool _isVisible;
        private readonly string _scopes;
        private readonly string _documentation;
        private readonly string? _alias;
        private readonly bool _isDeprecated;
        private readonly bool _isHidden;
        /// <summary>
        /// The only field without readonly, because the tree is linked after the descriptors are
        /// constructed.
        /// </summary>
        private TableDescriptor? _parentTable;
        private readonly global::System.Collections.Generic.List<TableDescriptor> _children = new global::System.Collections.Generic.List<TableDescriptor>();
        /// <summary>
        /// Uses ordinal, case-sensitive comparison, so "Id" and "id" count as two different names,
        /// unlike the case-insensitive mapping in DiscretionMap3.
        /// </summary>
        private readonly global::System.Collections.Generic.HashSet<string> _uniqueNames = new global::System.Collections.Generic.HashSet<string>(global::System.StringComparer.Ordinal);
        /// <summary>
        /// Stores every argument by reference, so the arrays stay shared with the caller and later
        /// changes on either side are seen by both. The last three parameters are optional and
        /// default to null, false and false.
        /// </summary>
        internal TableDescriptor(string schemaName, string tableName, string labelResourceCode, NumberKind context, string path, Draritix.Data.TableFunctionParameterList parameters, string[] parameterPlaceholders, string sourceName, string[] compositePrimaryKeyFields, string recordLabel, string pluralLabel, string titleText, string helpText, string[] forwardedFilters, string selectCommand, string queryText, (string, string, string)? insert, (string, string, string)? update, (string, string)? delete, bool isVisible, string scopes, string documentation, string? alias = default(string?), bool isDeprecated = false, bool isHidden = false)
        {
            _schemaName = schemaName;
            _tableName = tableName;
            _labelResourceCode = labelResourceCode;
            _context = context;
            _path = path;
            _parameters = parameters;
            _parameterPlaceholders = parameterPlaceholders;
            _sourceName = sourceName;
            _primaryKeyFields = compositePrimaryKeyFields;
            _recordLabel = recordLabel;
            _pluralLabel = pluralLabel;
            _titleText = titleText;
            _helpText = helpText;
            _forwardedFilters = forwardedFilters;
            _selectCommand = selectCommand;
            _queryText = queryText;
            _insertCommand = insert;
            _updateCommand = update;
            _deleteCommand = delete;
            _isVisible = isVisible;
            _scopes = scopes;
            _documentation = documentation;
            _alias = alias;
            _isDeprecated = isDeprecated;
            _isHidden = isHidden;
        }
        internal string SchemaName
        {
            get
            {
                return _schemaName;
            }
        }
        internal string TableName
        {
            get
            {
                return _tableName;
            }
        }
        internal string LabelResourceCode
        {
            get
            {
                return _labelResourceCode;
            }
        }
        internal NumberKind Context
        {
            get
            {
                return _context;
            }
        }
        internal string Path
        {
            get
            {
                return _path;
            }
        }
        internal Draritix.Data.TableFunctionParameterList Parameters
        {
            get
            {
                return _parameters;
            }
        }
        /// <summary>
        /// Returns the stored array itself; a caller that writes into it changes this descriptor,
        /// and the same holds for PrimaryKeyFields and ForwardedFilters.
        /// </summary>
        internal string[] ParameterPlaceholders
        {
            get
            {
                return _parameterPlaceholders;
            }
        }
        internal string SourceName
        {
            get
            {
                return _sourceName;
            }
        }
        internal string[] PrimaryKeyFields
        {
            get
            {
                return _primaryKeyFields;
            }
        }
        internal string RecordLabel
        {
            get
            {
                return _recordLabel;
            }
        }
        internal string PluralLabel
        {
            get
            {
                return _pluralLabel;
            }
        }
        internal string TitleText
        {
            get
            {
                return _titleText;
            }
        }
        internal string HelpText
        {
            get
            {
                return _helpText;
            }
        }
        internal string[] ForwardedFilters
        {
            get
            {
                return _forwardedFilters;
            }
        }
        internal string SelectCommand
        {
            get
            {
                return _selectCommand;
            }
        }
        internal string QueryText
        {
            get
            {
                return _queryText;
            }
        }
        /// <summary>
        /// Check HasValue before using the tuple; a null result means no insert command was
        /// supplied at construction.
        /// </summary>
        internal (string, string, string)? InsertCommand
        {
            get
            {
                return _insertCommand;
            }
        }
        internal (string, string, string)? UpdateCommand
        {
            get
            {
                return _updateCommand;
            }
        }
        internal (string, string)? DeleteCommand
        {
            get
            {
                return _deleteCommand;
            }
        }
        internal bool IsVisible
        {
            get
            {
                return _isVisible;
            }
        }
        internal string Scopes
        {
            get
            {
                return _scopes;
            }
        }
        internal string Documentation
        {
            get
            {
                return _documentation;
            }
        }
        internal string? Alias
        {
            get
            {
                return _alias;
            }
        }
        internal bool IsDeprecated
        {
            get
            {
                return _isDeprecated;
            }
        }
        internal bool IsHidden
        {
            get
            {
                return _isHidden;
            }
        }
        /// <summary>
        /// The setter only stores the reference. It neither adds this descriptor to the parent's
        /// Children nor removes it from an earlier parent's list, so callers must update both
        /// sides.
        /// </summary>
        internal TableDescriptor? ParentTable
        {
            get
            {
                return _parentTable;
            }
            set
            {
                _parentTable = value;
            }
        }
        /// <summary>
        /// Returns the live list created with the instance, so callers add and remove children on
        /// it directly; it is never null.
        /// </summary>
        internal global::System.Collections.Generic.List<TableDescriptor> Children
        {
            get
            {
                return _children;
            }
        }
        /// <summary>
        /// Returns the live set, so callers add names to it directly. HashSet.Add returns false for
        /// a name already present, which callers can use to catch duplicates.
        /// </summary>
        internal global::System.Collections.Generic.HashSet<string> UniqueNames
        {
            get
            {
                return _uniqueNames;
            }
        }
        /// <summary>
        /// True for any Context other than NumberKind.Value0, including values that have no named
        /// member in the enum.
        /// </summary>
        internal bool HasContext
        {
            get
            {
                return this.Context != NumberKind.Value0;
            }
        }
        /// <summary>
        /// The enum prints by member name, so schema "dbo", table "Orders", Context Value0 and Path
        /// "a/b" give "dbo.Orders (Value0 a/b)"; a null Path shows as an empty string.
        /// </summary>
        public override string ToString()
        {
            return $"{this.SchemaName}.{this.TableName} ({this.Context} {this.Path})";
        }
    }
}
