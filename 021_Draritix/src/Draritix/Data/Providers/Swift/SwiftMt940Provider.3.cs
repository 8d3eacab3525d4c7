using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers.Files;
using Draritix.Data.Providers.Requests;
using Draritix.Data.Providers.Swift.Model.Tables;
using Draritix.Data.Providers.Swift.Parsing;
using Draritix.Data.Readers.SelectList;
using Draritix.Util.Log;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Swift
{
    /// <summary>
    /// Provider to query bank statements and lines from MT940-file exported by Swift.
    /// This export file is the usual export format of Dutch Rabobank only.
    /// The SWIFT naming convention is usually: MT940-IBAN-YYYYMMDD.
    /// </summary>
    public abstract class SwiftMt940Provider
      : TextProviderFromFileBase
    {
        protected abstract string SpecificationVersion { get; }

        #region Static
        /// <summary>
        /// Catalog name.
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        protected const string CATALOG = "Swift";

        /// <summary>
        /// Schema name.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        protected const string SCHEMA_NAME = "Swift";

        /// <summary>
        /// Name of the <c>BankStatements</c> table.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        protected const string TABLE_BANK_STATEMENTS = "BankStatements";

        /// <summary>
        /// Name of the <c>BankStatementLines</c> table.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        protected const string TABLE_BANK_STATEMENT_LINES = "BankStatementLines";
        #endregion Static

        /// <summary>
        /// Abbreviated provider name.
        /// </summary>
      public override string ShortName => providerShortName;

        /// <summary>
        /// Description of the provider.
        /// </summary>
        public override string Description => $"{{res:fenladex_swift_mt940_rabo_provider_description}}";


        /// <summary>
        /// Documentation about the provider.
        /// </summary>
        public override string Documentation => documentation;

        /// <summary>
        /// The actual documentation _(for performance not static)_.
        /// </summary>
        private readonly string documentation;

        /// <summary>
        /// Name of the catalog to use if a table is not contained explicitly in the query with two
        /// part naming, for example like <c>select * from Bashjira.Issues</c> - <i>Bashjira</i>
        /// being the main catalog _(there is no schema in this case)_.
        /// </summary>
        protected override string MainCatalog => CATALOG;

        /// <summary>
        /// Creates a new MT940 provider.
        /// </summary>
        /// <param name="owner">Owner environment to request information from.</param>
        /// <param name="executionOptions">Options the provider currently must take into account.</param>
        /// <param name="sqlExecutionStep">SQL execution step using this provider; <c>null</c> if not part of immediate execution.</param>
        public SwiftMt940Provider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// The provider follows the convention that only the document extension should be configured. All other columns are inferred. The extension can include wildcards, for example <c>*.txt</c>.
        /// </summary>
        /// <returns>String enclosing the file wildcard.</returns>
        public override string ProviderAttributeDefaultExtension()
        {
            // Default file pattern when only the extension is configured; it matches any file name
            // ending in ".swi".
            return "*.swi";
        }

        /// <summary>
        /// The set of tables and columns is constructed from predefined metadata and is static for the lifetime of the provider object.
        /// </summary>
        public override bool IsDataModelStatic
        {
            // Always true, so the table and column set is treated as fixed for the whole lifetime
            // of this provider object.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Shortname of the provider.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        private readonly string providerShortName = "swi";

        /// <summary>
        /// Triggered after completion of generic open actions.
        /// </summary>
        /// <param name="owner">Owner environment to request information from.</param>
        /// <param name="executionOptions">Options the provider currently must take into account.</param>
        /// <param name="sqlExecutionStep">SQL execution step using this provider; <c>null</c> if not part of immediate execution.</param>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The generic open actions run first, so the container label and user settings below
            // are applied after them.
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep);

            // With no entries in DirectoryList the label is the fixed "SWIFT MT940". Otherwise
            // only the first entry is appended, whatever else the list holds, so an entry "x"
            // gives "SWIFT MT940-x". Reordering the list changes the label.
            string dataContainerId = DirectoryList.Length == 0
                ? "SWIFT MT940"
                : $"SWIFT MT940-{DirectoryList[0]}";

            // The delegate returns the label already computed above, so the label stays fixed as
            // it was when the provider was opened.
            SetDataContainerId(
                owner, executionOptions,
                () => dataContainerId
                );

            // One code feeds both UserLanguageCode and the UserInformation below, so the two
            // always carry the same language.
            var languageCode = "nl";

            // Both identity values stay null, so the user information carries only the language
            // code.
            string? changedByUserIdentification = null;
            string? changedByDisplayName = null;

            UserLanguageCode = languageCode;

            SetUserInformation(
                owner, executionOptions,
                new UserInformation(
                    owner, executionOptions,
                    changedByUserIdentification, changedByDisplayName,
                    languageCode
                    )
                );
        }
    }
}
