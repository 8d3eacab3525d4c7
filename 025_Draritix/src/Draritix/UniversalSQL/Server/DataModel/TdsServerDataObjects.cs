/*
 * Describes the metadata of a SQL database's users, user-defined functions, function parameters,
 * keys and foreign keys for the TDS server layer. Users, functions and parameters get their owning
 * object through SetParent after construction, and GetParent throws a translated
 * DraritixTdsException until that has happened, so loaders must set parents before anything reads
 * them. A function loads its parameters once through ITdsServerHelper, caches them, and links each
 * one back to itself. Its definition text is either the stored source or a CREATE script built
 * from those parameters in order. Most remaining properties return fixed values, and the GetUrn
 * helpers build path strings that identify each object by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

using global::Draritix.UniversalSQL.Server.Integration;

using StringifyFormat = global::Draritix.Basics.StringifyFormat;


namespace Draritix.UniversalSQL.Server.DataModel
{
	// https://msdn.microsoft.com/en-us/library/microsoft.sqlserver.management.smo.databaseuser.aspx
	public class TdsServerDatabaseUser
		: TdsServerObject
	{
		#region Fields

		/// <summary>
		/// Null until SetParent is called; GetParent throws while it is null, with a message
		/// formatted with Name.
		/// </summary>
		private TdsServerDatabase                                    _parent;

		#endregion // Fields

		#region Constructor

		/// <summary>
		/// Two names are kept: name goes to the base Name, userName to UserName. The base object
		/// gets schema "dbo", is neither a system object nor encrypted, and has no description.
		/// </summary>
		public TdsServerDatabaseUser(GlobalState owner, ExecutionOptions executionOptions, string userName, string name, string type, int id, string urn, DateTime creationDateUtc, DateTime lastUpdateDateUtc)
			: base(owner, executionOptions, name, id, "dbo", false, false, creationDateUtc, lastUpdateDateUtc, null)
		{
			UserName = userName;
			Type = type;
			Urn = urn;
		}

		public TdsServerDatabase GetParent(GlobalState owner, ExecutionOptions executionOptions)
		{
			if (_parent == null)
			{
				throw new DraritixTdsException(owner, executionOptions, "itgendur001", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_dur001_msg_par1"), Name), null, null, null, null);
			}

			return _parent;
		}

		public void SetParent(GlobalState owner, ExecutionOptions executionOptions, TdsServerDatabase parent)
		{
			_parent = parent;
		}

		#endregion // Constructor

		#region Properties

		public string                                           Urn { get; }

		public string                                           UserName { get; }

		public string                                           Type { get; }

		/// <summary>
		/// The properties from here down return fixed values and read no state: access is reported
		/// as granted, security and default-language details as absent, and AuthenticationType as
		/// 1.
		/// </summary>
		public bool                                             HasDBAccess => true;
		public byte[]                                           Sid => null;
		public string                                           SidUser => null;
		public string                                           DefaultSchema => null;
		public string                                           AsymmetricKey => null;
		public string                                           Certificate => null;
		public int?                                             DefaultLanguageLcid => null;
		public string                                           DefaultLanguageName => null;

		public int                                              AuthenticationType => 1;

		#endregion // Properties

		#region Methods

		public static string GetUrn(GlobalState owner, ExecutionOptions executionOptions, string serverName, string databaseName, string userName)
		{
			return $"Server[@Name='{serverName}']/Database[@Name='{databaseName}']/User[@Name='{userName}']";
		}

		#endregion // Methods

	}

	/// <summary>
	/// Immutable description of a foreign key. The constructor keeps the list references it is
	/// given, so the instance reads any later changes a caller makes to those lists.
	/// </summary>
	public sealed class TdsServerForeignKey
	{

		#region Fields

		private readonly string                  _name;
		private readonly IReadOnlyList<string>   _columns;
		private readonly string                  _referencedSchemaName;
		private readonly string                  _referencedTableName;
		private readonly IReadOnlyList<string>   _referencedColumns;
		private readonly KeyGuarantee            _guarantee;

		#endregion // Fields

		#region Constructors

		public TdsServerForeignKey(
		    string                  name,
		    IReadOnlyList<string>   columns,
		    string                  referencedSchemaName,
		    string                  referencedTableName,
		    IReadOnlyList<string>   referencedColumns,
		    KeyGuarantee            guarantee )
		{
		    _name = name;
		    _columns = columns;
		    _referencedSchemaName = referencedSchemaName;
		    _referencedTableName = referencedTableName;
		    _referencedColumns = referencedColumns;
		    _guarantee = guarantee;
		}

		#endregion // Constructors

		#region Properties

		public string                  Name => _name;
		public IReadOnlyList<string>   Columns => _columns;
		public string                  ReferencedSchemaName => _referencedSchemaName;
		public string                  ReferencedTableName => _referencedTableName;
		public IReadOnlyList<string>   ReferencedColumns => _referencedColumns;
		public KeyGuarantee            Guarantee => _guarantee;
		/// <summary>
		/// True only for KeyGuarantee.Declared; every other guarantee value counts as trusted.
		/// </summary>
		public bool                    IsNotTrusted => Guarantee == KeyGuarantee.Declared;

		#endregion // Properties

	}

	public class TdsServerFunction
		: TdsServerObject
	{
		#region Fields

		private TdsServerDatabase          _parent;
		private readonly TdsServerFunctionParameter _returnParameter;

		private readonly string                     _type;

		/// <summary>
		/// Set only through the init accessor of SourceDefinition; when it is non-null,
		/// GetDefinition and GenerateDefinition return it unchanged.
		/// </summary>
		private string                              _sourceDefinition;

		/// <summary>
		/// Parameter cache, null until GetParameters has read every parameter without error.
		/// </summary>
		private Dictionary<string, TdsServerFunctionParameter> _parameters;

		#endregion // Fields

		#region Constructor

		/// <summary>
		/// Shorthand for a function that is neither a system object nor encrypted.
		/// </summary>
		public TdsServerFunction(GlobalState owner, ExecutionOptions executionOptions, string name, string schemaName, string urn, int id, string type, DateTime creationDateUtc, DateTime lastUpdateDateUtc, string description)
			: this(owner, executionOptions, name, schemaName, urn, id, type, false, false, creationDateUtc, lastUpdateDateUtc, description)
		{ }

		public TdsServerFunction(GlobalState owner, ExecutionOptions executionOptions, string name, string schemaName, string urn, int id, string type, bool isSystemObject, bool isEncrypted, DateTime creationDateUtc, DateTime lastUpdateDateUtc, string description)
			: base(owner, executionOptions, name, id, schemaName, isSystemObject, isEncrypted, creationDateUtc, lastUpdateDateUtc, description)
		{
			Urn = urn;
			_type = type;
		}

		public TdsServerDatabase GetParent(GlobalState owner, ExecutionOptions executionOptions)
		{
			if (_parent == null)
			{
				throw new DraritixTdsException(owner, executionOptions, "itgentpe001", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_tpe001_msg_par2"), SchemaName, Name), null, null, null, null);
			}

			return _parent;
		}

		public void SetParent(GlobalState owner, ExecutionOptions executionOptions, TdsServerDatabase parent)
		{
			_parent = parent;
		}

		#endregion // Constructor

		#region Properties

		public string                              Urn { get; }

		public TdsServerFunctionParameter ReturnParameter => _returnParameter;

		public string Type => _type;

		/// <summary>
		/// Maps the object type code to a number: "FS", "FT" and "PC" give 2; "FN", "TF", "IF" and
		/// "P" give 1; any other code, including null, gives 0.
		/// </summary>
		public short                               ImplementationType => _type switch
		{
			"FS" or "FT" or "PC" => 2,
			"FN" or "TF" or "IF" or "P" => 1,
			_ => 0,
		};

		public int?                                PrincipalId => null;
		/// <summary>
		/// PrincipalId is always null, so this is always true.
		/// </summary>
		public bool                                IsSchemaOwned => !PrincipalId.HasValue;
		public bool                                AnsiNullsStatus => true;
		public bool                                QuotedIdentifierStatus => true;
		public bool                                IsSchemaBound => false;
		public string                              AssemblyName => null;
		public string                              ClassName => null;
		public string                              MethodName => null;
		public bool?                               ReturnsNullOnNullInput => null;
		public int                                 ExecutionContext => 1;
		public string                              ExecutionContextPrincipal => null;
		public bool                                IsDeterministic => false;
		public bool                                IsNativelyCompiled => false;
		public bool                                InlineType => false;
		public bool                                IsInlineable => false;

		public string                              SourceDefinition { get => this._sourceDefinition; init => this._sourceDefinition = value; }

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Stored source wins; an encrypted function without stored source returns null and never
		/// queries the server. Otherwise the parameters are loaded (which may query the server on
		/// first use), sorted by ParameterId so the script lists them in declaration order rather
		/// than dictionary order, and reduced to name and type pairs.
		/// </summary>
		public async Task<string> GetDefinition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ITdsServerHelper serverHelper)
		{
			if (SourceDefinition != null || IsEncrypted)
			{
				return SourceDefinition;
			}

			Dictionary<string, TdsServerFunctionParameter> parameters = await GetParameters(owner, executionOptions, sqlExecutionStep, serverHelper).ConfigureAwait(false);

			IEnumerable<(string Name, ColumnTypeInfo DataType)> parametersDataTypes =
				parameters.Values
					.OrderBy(b => b.ParameterId)
					.Select(b => (b.Name, b.Metadata.TypeInfo));

			return GenerateDefinition(owner, executionOptions, parametersDataTypes);
		}

		internal string GenerateDefinition(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<(string Name, ColumnTypeInfo DataType)> parameters)
		{
			// Repeats the check in GetDefinition because internal callers can reach this method
			// directly with their own parameter list.
			if (SourceDefinition != null ||
			    IsEncrypted)
			{
				return SourceDefinition;
			}

			// The flag passed is the negation of IsScalar, so every type code except "FN" and "FS"
			// goes in as not scalar. When ReturnParameter is null, null type info is passed for
			// the return type.
			return AddressBlocking.SqlScriptWriter.BuildCreateFunction(owner, executionOptions, SchemaName, Name, parameters, !IsScalar, ReturnParameter?.Metadata.TypeInfo);
		}

		public bool IsScalar => this.Type is "FN" or "FS";

		/// <summary>
		/// Null, empty or whitespace input gives null; "dbo.F1" gives "CREATE FUNCTION dbo.F1".
		/// </summary>
		internal static string CreateFunctionScript(string objectName)
		{
			return string.IsNullOrWhiteSpace(objectName)
				? (string)null
				: $"CREATE FUNCTION {objectName}";
		}

		public string Owner => "rdsa";

		/// <summary>
		/// databaseName starts empty so the outer catch can still tag the exception when the
		/// failure happens before the parent lookup. The cache field is assigned only after the
		/// whole stream has been read, so a failure partway through leaves it null and the next
		/// call loads again. Callers receive the cached dictionary itself.
		/// </summary>
		public async Task<Dictionary<string, TdsServerFunctionParameter>> GetParameters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ITdsServerHelper serverHelper)
		{
			string databaseName = string.Empty;

			try
			{
				Dictionary<string, TdsServerFunctionParameter> newParameters = this._parameters;

				if (newParameters == null)
				{
					newParameters = new Dictionary<string, TdsServerFunctionParameter>();
					// Throws when no parent database has been set. The outer catch then tags the
					// exception and rethrows it.
					databaseName  = GetParent(owner, executionOptions).Name;

					await foreach (TdsServerFunctionParameter columnMetadata in serverHelper
						.GetFunctionParameters(owner, executionOptions, sqlExecutionStep, databaseName, SchemaName, Name)
						.ConfigureAwait(false))
					{
						try
						{
							// The key is the parameter's Name, the result of EnsureAtPrefix, and
							// each parameter is linked back to this function. On failure the
							// parameter name is added to the exception data, and the bare rethrow
							// keeps the original stack trace so the outer catch can also add
							// database, schema and function names.
							newParameters.AddSafe(owner, executionOptions, columnMetadata.Name, columnMetadata);
							columnMetadata.SetParent(owner, executionOptions, this);
						}
						catch (Exception ex)
						{
							ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getprocparams-parameter-name", columnMetadata.Name, false);
							throw;
						}
					}

					this._parameters = newParameters;
				}

				return newParameters;
			}
			catch (Exception ex2)
			{
				ex2.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getcols-database-name", databaseName, false);
				ex2.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getcols-schema-name", SchemaName, false);
				ex2.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getcols-function-name", Name, false);

				throw;
			}
		}

		public static string GetUrn(GlobalState owner, ExecutionOptions executionOptions, string serverName, string databaseName, string schemaName, string functionName)
		{
			return $"Server[@Name='{serverName}']/Database[@Name='{databaseName}']/UserDefinedFunction[@Name='{functionName}' and @Schema='{schemaName}']";
		}

		#endregion // Methods
	}

	/// <summary>
	/// One parameter of a function. Its name and type come from the wrapped ColumnDataInfo, and
	/// IsOutput marks output parameters.
	/// </summary>
	public class TdsServerFunctionParameter
	{

		#region Fields

		/// <summary>
		/// Typed as TdsServerObject; GetParameters sets it to the owning function.
		/// </summary>
		private TdsServerObject _parent;
		private readonly int    _id;
		private readonly ColumnDataInfo _metadata;
		private readonly bool _isOutput;

		#endregion // Fields

		#region Constructor

		// Id is 0-based.
		public TdsServerFunctionParameter(GlobalState owner, ExecutionOptions executionOptions, string urn, int id, ColumnDataInfo metadata, bool isOutput)
		{
			Urn = urn;
			_id = id;
			_metadata = metadata;
			_isOutput = isOutput;
		}

		public TdsServerObject GetParent(GlobalState owner, ExecutionOptions executionOptions)
		{
			if (_parent == null)
			{
				throw new DraritixTdsException(owner, executionOptions, "itgentpt001", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_tpt001_msg_par2"), Id, Name), null, null, null, null);
			}

			return _parent;
		}

		public void SetParent(GlobalState owner, ExecutionOptions executionOptions, TdsServerObject parent)
		{
			_parent = parent;
		}

		#endregion // Constructor

		#region Properties

		public int                      Id => _id;
		/// <summary>
		/// The 1-based position: Id 0 gives ParameterId 1. GetDefinition sorts on this value.
		/// </summary>
		public int                      ParameterId => Id + 1;

		/// <summary>
		/// Derived on every read from Metadata.ColumnName through ServerDefaults.EnsureAtPrefix.
		/// The same value is the key in the function's parameter dictionary, so both always agree.
		/// </summary>
		public string                   Name
		{
			get
			{
				return AddressBlocking.ServerDefaults.EnsureAtPrefix(Metadata.ColumnName);
			}
		}

		public ColumnDataInfo     Metadata => _metadata;
		public bool                     IsOutput => _isOutput;
		public string                   XmlSchemaNamespaceSchema => null;
		public string                   XmlSchemaNamespace => null;
		public int?                     XmlDocumentConstraint => null;
		public bool                     IsReadOnly => false;
		public object                   DefaultValue => null;
		/// <summary>
		/// DefaultValue is always null, so this is always false.
		/// </summary>
		public bool                     HasDefaultValue => DefaultValue != null;
		public bool                     IsTableType => false;

		/// <summary>
		/// urn:/Server[@Name='RDSA']/Database[@Name='db']/UserDefinedFunction[@Name='F10b' and @Schema='dbo']/Param[@Name='par2']
		/// </summary>
		public string                   Urn { get; }

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Passes parameterName through EnsureAtPrefix, like the Name property, so a URN built from
		/// a raw name matches one built from Name.
		/// </summary>
		public static string GetUrn(GlobalState owner, ExecutionOptions executionOptions, string serverName, string databaseName, string schemaName, string functionName, string parameterName)
		{
			return $"Server[@Name='{serverName}']/Database[@Name='{databaseName}']/UserDefinedFunction[@Name='{functionName}' and @Schema='{schemaName}']/Param[@Name='{AddressBlocking.ServerDefaults.EnsureAtPrefix(parameterName)}']";
		}

		#endregion // Methods
	}

	/// <summary>
	/// Immutable description of a key: a name, its columns and a guarantee. Unlike
	/// TdsServerForeignKey, it has no trust flag derived from Guarantee.
	/// </summary>
	public sealed class TdsServerKey
	{

		#region Fields

		private readonly string                name;
		private readonly IReadOnlyList<string> columns;
		private readonly KeyGuarantee          guarantee;
		#endregion // Fields

		#region Constructors

		public TdsServerKey(
		    string                name,
		    IReadOnlyList<string> columns,
		    KeyGuarantee          guarantee )
		{
		    this.name = name;
		    this.columns = columns;
		    this.guarantee = guarantee;
		}

		#endregion // Constructors

		#region Properties

		public string                Name => name;
		public IReadOnlyList<string> Columns => columns;
		public KeyGuarantee          Guarantee => guarantee;

		#endregion // Properties

	}
}
