/*
 * Base for providers that read SWIFT MT940 bank statement files as text. A subclass supplies the
 * specification version. This class fixes the catalog, schema, table names, short name and file
 * search pattern, and declares the data model static. After the provider is opened, it derives a
 * data container id from the first configured directory and sets the user language to Dutch.
 */
using Draritix.Basics;
using Draritix.Data.Text;

namespace Draritix.Data.Providers.Swift
{
    /// <summary>
    /// Generic SWIFT MT940 provider.
    /// </summary>
    public abstract class SwiftMt940Provider : TextProviderFromFileBase
    {
        /// <summary>
        /// MainCatalog returns this value, so the catalog and the virtual schema share the same
        /// name.
        /// </summary>
        protected const string CATALOG = "Swift";

        /// <summary>
        /// Name of virtual schema.
        /// </summary>
        protected const string SCHEMA_NAME = "Swift";

        /// <summary>
        /// Table with bank statements.
        /// </summary>
        protected const string TABLE_BANK_STATEMENTS = "BankStatements";

        /// <summary>
        /// Holds one row per line within a bank statement.
        /// </summary>
        protected const string TABLE_BANK_STATEMENT_LINES = "BankStatementLines";

        /// <summary>
        /// Version of the specification.
        /// </summary>
        protected abstract string SpecificationVersion { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">Owner of global state.</param>
        /// <param name="executionOptions">Options for execution.</param>
        /// <param name="sqlExecutionStep">Step into complete execution plan.</param>
        public SwiftMt940Provider(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        private readonly string SHORT_NAME = "swi";

        public override string ShortName
        { get
            { return SHORT_NAME; }
        }
        
        public override string Description
        {
            get
            {
                return "{res:fenladex_swift_mt940_rabo_provider_description}";
            }
        }

        private readonly string DOCUMENTATION;

        public override string Documentation
        { get
            { return DOCUMENTATION; }
        }

        protected override string MainCatalog
        {
            get
            {
                return CATALOG;
            }
        }

        /// <summary>
        /// The pattern is built from "*.swi" and also covers the compressed variants that the
        /// helper produces.
        /// </summary>
        public override string ProviderAttributeDefaultExtension()
        {
            return FileBasicUtility.GetSearchPatternWithCompressedVariants("*.swi");
        }

        /// <summary>
        /// Returning true marks the table structure as fixed rather than read from each file.
        /// </summary>
        public override bool IsDataModelStatic
        {
            get { return true; }
        }

        /// <summary>
        /// The base open logic runs first. Then the container id is chosen: "SWIFT MT940" when no
        /// directory is configured, otherwise the first directory is appended. For example,
        /// directories { "in", "old" } give "SWIFT MT940-in", and any later directories are
        /// ignored. Language code "nl" is then applied both as the user language code and inside a
        /// new UserInformation.
        /// </summary>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string context)
        {
            string dataContainerId;

            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            if (DirectoryList == null || DirectoryList.Length == 0)
            {
                dataContainerId = "SWIFT MT940";
            }
            else
            {
                var directory = DirectoryList[0];

                dataContainerId = $"SWIFT MT940-{directory}";
            }

            // The lambda captures the local value that has already been computed, so it always
            // returns the same id.
            SetDataContainerId(owner, executionOptions, () => dataContainerId);
            var language = "nl";
            SetUserLanguageCode(owner, executionOptions, language);
            SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, null, null, language));
        }
    }
}
