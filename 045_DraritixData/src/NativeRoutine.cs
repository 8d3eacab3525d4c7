using System.Text;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// A routine to be executed by the native platform of a provider, e.g. Microsoft 365.
    /// 
    /// A routine is a procedure or a function.
    /// </summary>
    public class NativeRoutine
    {
        /// <summary>
        /// The catalog name of the routine: commonly a database.
        /// </summary>
        private readonly string _catalogName;
        
        /// <summary>
        /// The schema name of the routine.
        /// </summary>
        private readonly string _schemaName;
        
        /// <summary>
        /// The package name of the routine
        /// </summary>
        private readonly string _packageName;

        /// <summary>
        /// The name of the routine as thought by the database provider, for instance its name in the get_metadata-table-valued function.
        ///
        /// This should not be used to provide user feedback, to prevent unexpected verbose namings the user should never know about.
        ///
        /// Example: a procedure 'my_package.my_procedure' will have a name 'my_procedure'.
        /// </summary>
        private readonly string _name;
        
        /// <summary>
        /// The object type of the routine.
        ///
        /// Examples: stored procedure, scalar function, table-valued function.
        /// </summary>
        private readonly string _objectType;
        
        /// <summary>
        /// The return database data type of a function on the database data provider and impacting system.
        /// 
        /// Null for routines without return or for tables.
        /// </summary>
        private readonly string _returnDatabaseDataType;

        /// <summary>
        /// Available overload of the subject, numbered from 1 to n from more specific to less specific.
        ///
        /// Mainly to be compatible with PostgreSQL which has this "feature" as well.
        /// </summary>
        private readonly string _overload; 
        
        /// <summary>
        /// Parameters.
        /// </summary>
        private NativeRoutineParameters _parameters;

        /// <summary>
        /// Optional, when available.
        /// 
        /// Source: schema name and object name of source object.
        ///
        /// Routines can decorate other objects, commonly tables.
        /// </summary>
        private (string SchemaName, string ObjectName)? _source;

        /// <summary>
        /// Initialization.
        /// </summary>
        public NativeRoutine(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string catalogName,
            string schemaName, 
            string packageName,
            string name,
            string objectType,
            string returnDatabaseDataType,
            string overload)
        {
            // Only the naming and signature values are fixed at construction; Parameters and
            // Source stay null until set afterwards through their properties.
            _catalogName = catalogName;
            _schemaName = schemaName;
            _packageName = packageName;
            _name = name;
            _objectType = objectType;
            _returnDatabaseDataType = returnDatabaseDataType;
            // Overload is kept as text, not a number, and is only stored and exposed here.
            _overload = overload;
        }

        /// <summary>
        /// The catalog name of the routine: commonly a database.
        /// </summary>
        public string CatalogName => _catalogName;

        /// <summary>
        /// The schema name of the routine.
        /// </summary>
        public string SchemaName => _schemaName;

        /// <summary>
        /// The package name of the routine
        /// </summary>
        public string PackageName => _packageName;

        /// <summary>
        /// The name of the routine as thought by the database provider,
        /// for instance its name in the get_metadata-table-valued function or RPA name.
        ///
        /// This should not be used to provide user feedback, to prevent unexpected verbose namings the user should never know about.
        ///
        /// Example: a procedure 'my_package.my_procedure' will have a name 'my_procedure'.
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// The object type of the routine.
        /// 
        /// Examples: stored procedure, scalar function, table-valued function, rpa.
        /// </summary>
        public string ObjectType => _objectType;

        /// <summary>
        /// The return database data type of a function on the database data provider and impacting system.
        /// 
        /// Null for routines without return or for tables.
        /// </summary>
        public string ReturnDatabaseDataType => _returnDatabaseDataType;

        /// <summary>
        /// Available overload of the subject, numbered from 1 to n from more specific to less specific.
        ///
        /// Mainly to be compatible with PostgreSQL which has this "feature" as well.
        /// </summary>
        public string Overload => _overload;
        
        /// <summary>
        /// Parameters.
        /// </summary>
        public NativeRoutineParameters Parameters
        {
            // Null until assigned; callers must handle a routine whose parameters have not been
            // loaded.
            get => _parameters;
            set => _parameters = value;
        }
        
        /// <summary>
        /// Get source, if known/applicable.
        /// </summary>
        public (string SchemaName, string ObjectName)? Source
        {
            // Null when the routine decorates no other object or the source is unknown.
            get => _source;
            set => _source = value;
        }

        /// <summary>
        /// Qualified name of the subject, for instance 'my_schema.my_package.my_procedure'.
        /// </summary>
        public string QualifiedName
        {
            // Empty or null schema and package names are skipped together with their dot, so no
            // leading or doubled dots appear. Examples: schema 'dbo' and name 'p' give 'dbo.p';
            // schema 'dbo', package 'pkg' and name 'p' give 'dbo.pkg.p'; only name 'p' gives 'p'.
            get
            {
                // Catalog name is never part of the qualified name, so routines with the same
                // schema, package and name in two catalogs give the same text.
                StringBuilder sb = new StringBuilder(64);
                if (!string.IsNullOrEmpty(SchemaName))
                {
                    sb.Append(SchemaName);
                    sb.Append('.');
                }

                if (!string.IsNullOrEmpty(PackageName))
                {
                    sb.Append(PackageName);
                    sb.Append('.');
                }

                // Name is appended without a check; a null name leaves only the prefix, for
                // instance 'dbo.'.
                sb.Append(Name);
                
                return sb.ToString();
            }
        }
    }
}
