/*
 * Abstract base for providers that read SWIFT MT940 bank statement files through the file-based
 * text provider. It fixes the catalog and schema name, the table names, the default file pattern
 * and a data model that does not change. After a connection opens, it sets a data container id
 * from the first directory and a fixed Dutch user language. Subclasses must supply the
 * specification version.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Text;

namespace Draritix.Data.Providers.Swift;

public abstract class SwiftMt940Provider: TextProviderFromFileBase
{
    protected const string CATALOG     = "Swift";

    protected const string SCHEMA_NAME = "Swift";

    protected const string TABLE_BANK_STATEMENTS = "BankStatements";
    protected const string TABLE_BANK_STATEMENT_LINES = "BankStatementLines";

    /// <summary>
    /// Subclasses must implement this, but nothing in this class reads it.
    /// </summary>
    protected abstract string    SpecificationVersion { get; }

    private readonly string _shortName = "swi";

    public override string ShortName
    {
        get
        {
            return _shortName;
        }
    }

    public override string Description
    {
        get
        {
            // This is a resource placeholder token, and it is returned as is.
            return "{res:fenladex_swift_mt940_rabo_provider_description}";
        }
    }

    private readonly string _documentation;

    public override string Documentation
    {
        get
        {
            return _documentation;
        }
    }

    protected override string MainCatalog
    {
        get
        {
            return CATALOG;
        }
    }

    public SwiftMt940Provider(
        GlobalState      owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep sqlExecutionStep)
        :
        base(
            owner
            , executionOptions
            , sqlExecutionStep)
    {
    }

    public override string ProviderAttributeDefaultExtension()
    {
        // Starts from "*.swi", and the utility adds the compressed-file variants of that pattern.
        return FileBasicUtility.GetSearchPatternWithCompressedVariants("*.swi");
    }


    /// <summary>
    /// Gets the value indicating the data model is the same for all tenants and all connections.
    /// </summary>
    /// <value>
    /// <c>True</c> if data model is the same; otherwise, <c>false</c>.
    /// </value>
    public override bool IsDataModelStatic
    {
        get
        {
            return true;
        }
    }


    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        // The base open logic runs first, and the container id and user settings are applied after
        // it.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        string dataContainerId;

        // A null or empty directory list gives "SWIFT MT940". Otherwise only the first entry
        // counts, so the list ["in", "archive"] gives "SWIFT MT940-in".
        if (this.DirectoryList == null || this.DirectoryList.Length == 0)
        {
            dataContainerId = "SWIFT MT940";
        }
        else
        {
            string directory = this.DirectoryList[0];

            dataContainerId = "SWIFT MT940-" + directory;
        }

        // The id is passed as a delegate that returns the value captured above.
        SetDataContainerId(owner, executionOptions, () => dataContainerId);

        // The language is always "nl", whatever the file content. The company code and email
        // address are always null.
        const string userLanguageCode  = "nl";
        const string companyCode       = null;
        const string userEmailAddress  = null;

        SetUserLanguageCode(owner, executionOptions, userLanguageCode);

        // The same language code goes into the user information, so it matches the setting made
        // just before.
        SetUserInformation(
            owner
            , executionOptions
            , new UserInformation(
                owner
                , executionOptions
                , companyCode
                , userEmailAddress
                , userLanguageCode));
    }
}
