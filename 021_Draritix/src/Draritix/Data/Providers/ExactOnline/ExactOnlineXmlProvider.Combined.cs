using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// The XML provider's link to its combined provider and the fields its fragments read under the names they give
// them, declared by no file; written from their callers. The combined provider (combinedExactOnlineProvider, set by the constructor) is
// read as _combinedProvider, CustomerRegistry, GetExactOnlineProvider() and GetConnectionState(); the OAuth token
// is its REST provider's.
public partial class ExactOnlineXmlProvider
{
  /// <summary>
  /// The combined Exact Online provider this provider serves.
  /// </summary>
  private ExactOnlineProvider combinedExactOnlineProvider;

  /// <summary>
  /// Number of the last row of the current read (GetData starts it at zero; GetRowNumber counts on).
  /// </summary>
  private int lastRowNumber;

  /// <summary>
  /// The row number of the row being read, the value of the pseudo column ROWNUM: 1 for the first row of a read.
  /// </summary>
  private object GetRowNumber(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, System.Xml.XmlNode xmlNode, ObjectDefinition objectDefinition, string fieldName, AdditionalResultInformation additionalResultInformation, ISparseArray row, XmlDatabaseColumnDefinitionCollection fields, XmlDatabaseColumnDefinition field)
    => (long)System.Threading.Interlocked.Increment(ref lastRowNumber);

  // The names the pseudo columns of the GL account classification and balance tables have in another version of
  // GetPseudoColumnDefinitions (ExactOnlineXmlProvider.13.2.cs of the first commit: glschemecode, prevyears), and the
  // three tables that version lists beside those of ExactOnlineXmlProvider.PseudoColumns.cs. No file puts the scheme code or year
  // into a read's additional information, so the keys are the columns' names and the columns read as empty.
  private const string GL_ACCOUNT_TABLE_NAME_1 = "GLClassificationMemberAccounts";
  private const string GL_ACCOUNT_TABLE_NAME_2 = "GLAccountClassificationRelations";
  private const string GL_ACCOUNT_TABLE_NAME_3 = "GLClassificationMemberClassifications";
  private const string PSEUDO_COLUMN_GENERAL_LEDGER_SCHEME_CODE = "glschemecode";
  private const string PSEUDO_COLUMN_YEAR = "prevyears";
  private const string XML_ADDITIONAL_INFORMATION_KEY_GENERAL_LEDGER_SCHEME_CODE = PSEUDO_COLUMN_GENERAL_LEDGER_SCHEME_CODE;
  private const string XML_ADDITIONAL_INFORMATION_KEY_YEAR = PSEUDO_COLUMN_YEAR;

  /// <summary>
  /// Row number of the connection, added to the exceptions of the provider.
  /// </summary>
  private long connectionRowNumber;

  /// <summary>
  /// Texts of fatal XML messages that mean no access: in no file, declared absent (every fatal message counts as fatal).
  /// </summary>
  private static readonly string[] noAccessMessageTexts = [];

  private SlotbasedRateLimit xmlUploadRateLimit;

  /// <summary>
  /// The per-division limit of the XML API's uploads: 60 calls a minute (as the provider's documentation says).
  /// </summary>
  private SlotbasedRateLimit XmlUploadRateLimit
    => xmlUploadRateLimit ??= new SlotbasedRateLimit(GlobalState.ForProperty(nameof(XmlUploadRateLimit)), null, SlotbasedRateLimitType.Partition, "exact-online-xml-upload", 60000, 60000, 60, 60, "Exact Online XML API");

  private ExactOnlineProvider _combinedProvider => combinedExactOnlineProvider;

  private ExactOnlineProvider CustomerRegistry => combinedExactOnlineProvider;

  private ExactOnlineProvider GetExactOnlineProvider() => combinedExactOnlineProvider;

  private ExactOnlineProvider GetConnectionState() => combinedExactOnlineProvider;

  private OAuthToken GetOAuthToken(GlobalState owner, ExecutionOptions executionOptions) => combinedExactOnlineProvider.RestProvider.GetOAuthToken(owner, executionOptions);

  /// <summary>
  /// The system divisions of the combined provider as one page of the division list, as the pseudo columns of the
  /// division read them (Division(), ExactOnlineXmlProvider.ErrorSettingsAndValueGetters.cs).
  /// </summary>
  private Exact.Web.Api.Models.SystemDivision.Data Division() => new Exact.Web.Api.Models.SystemDivision.Data { Rows = combinedExactOnlineProvider.SystemDivisions };

  /// <summary>
  /// The value whose shared instance GetSparseArraySharedValue of ExactOnlineXmlProvider.ErrorSettingsAndValueGetters.cs gives: no file says which
  /// (nothing registers that getter), so none.
  /// </summary>
  private object GetSparseArraySharedObjectsKey() => null;
}
