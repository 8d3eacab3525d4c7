using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Odoo.JsonRpc.Response.SearchRead;
using Draritix.Data.Providers.Odoo.JsonRpc.Response.Shared;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo;

/// <summary>
/// The members of the provider that its callers use and no file declares, written from those callers.
/// </summary>
public partial class OdooProvider
{
    /// <summary>
    /// The static fields of OdooProvider.cs, which nothing assigns. The converter is the only one of Odoo's models
    /// (PrimitiveJsonConverter, which reads the primitive values of the answers); no file lists the fields of a model
    /// that cannot be selected, so no model has an explicit column list.
    /// </summary>
    static OdooProvider()
    {
        OdooJsonConverter = new PrimitiveJsonConverter();
        NonSelectableFieldsByModel = new Dictionary<string, HashSet<string>>(StringComparer.Ordinal);
        AttachmentFieldNames = new HashSet<string>(StringComparer.Ordinal) { AttachmentDataField, RawFormatKey };
    }

    /// <summary>
    /// The converter the readers of the answers pass to Json.NET: the same as OdooJsonConverter.
    /// </summary>
    private static JsonConverter SearchReadConverter => OdooJsonConverter;

    /// <summary>
    /// The paths of the columns AddFieldColumn registers are relative to the row under the base path result[*] (name,
    /// country_id[0]), as the new path syntax reads them; the old one counts the parts of the paths and would read a
    /// one-part path two levels up, in the envelope of the answer.
    /// </summary>
    protected override bool UseNewJsonPathSyntax => true;

    /// <summary>
    /// The kind of call the schema reads report to the session log (PostJson's sessionIOAction).
    /// </summary>
    private enum SchemaMethod
    {
        READ
    }

    // The storage that the other versions name, over the fields OdooProvider.cs declares for it.

    /// <summary>The server name the connection gives (ServerName).</summary>
    private string ServerUrl { get => cachedValueA; set => cachedValueA = value; }

    /// <summary>The database name (DatabaseName).</summary>
    private string UserLogin { get => cachedValueB; set => cachedValueB = value; }

    /// <summary>The context language (GetContextLanguage).</summary>
    private string SessionKey { get => cachedValueC; set => cachedValueC = value; }

    /// <summary>The languages of the server by code (LanguageMap).</summary>
    private Dictionary<string, ResLang> LanguagesByCode { get => languagesByCode; set => languagesByCode = value; }

    /// <summary>The user id the login answers (NullableLongValue).</summary>
    private long? LastRecordId { get => cachedLongValue; set => cachedLongValue = value; }

    /// <summary>The major release of the server, once established (GetServerMajorVersion).</summary>
    private int? MajorVersion { get => cachedIntValue; set => cachedIntValue = value; }

    /// <summary>The packages of GetPsqlPackages, once built.</summary>
    private PredefinedPackages Packages { get => predefinedPackages; set => predefinedPackages = value; }

    // The getters and setters of the settings server, database and skip-error-on-no-access.

    private string GetServerHostName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => ServerName;

    private void SetServerHostName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
        => ServerName = value;

    private string GetDatabase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => DatabaseName;

    private void SetDatabase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
        => DatabaseName = value;

    private bool GetSkipErrorOnNoAccess(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        => SkipErrorOnNoAccess;

    private void SetSkipErrorOnNoAccess(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value)
        => SkipErrorOnNoAccess = value;

    /// <summary>
    /// The link attribute of ir.attachment that RegisterDataContainerMetadata adds after the table of its content. No file
    /// gives it (its name, columns or reader): nothing is registered.
    /// </summary>
    private void AddVirtualAttributeIrAttachmentLink(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string defaultCatalog, string schemaName, IrModelField[] fields)
    {
    }

    /// <summary>
    /// The table of the file management that RegisterDataContainerMetadata adds last. No file gives it, and the file tree
    /// is empty (see NoFileTree): nothing is registered. The table functions of the translations, which
    /// GetDataForAddedApplicationTables reads and nothing else registers, are registered here, at the end of the schema.
    /// </summary>
    private void AddFileManagementMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        => AddTranslationTableFunctions(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    /// <summary>
    /// The procedure odoo.update_translations of GetPsqlPackages: writes the values given for the languages
    /// (value_&lt;code&gt;, one per language of LanguageMap) as the translations of a field of one row, through
    /// UpdateFieldTranslations. model_name, field_name and id are required, as the reader of model.translations requires them.
    /// </summary>
    private void ProcedureProjection_Update_Translations(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        SparseArrayPool sparseArrayPool,
        IQueryStatePerExecution queryStatePerExecution,
        Dictionary<string, object?> arguments,
        IDataProvider callingProvider,
        object? tag)
    {
        object? ArgumentOrNull(string name)
            => arguments != null && arguments.TryGetValue(name, out object? value) ? value : null;

        string? modelName = ArgumentOrNull("model_name") as string;

        if (string.IsNullOrEmpty(modelName))
        {
            throw new DraritixSqlException(owner, executionOptions, "itgenodo122",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo122_msg"));
        }

        string? fieldName = ArgumentOrNull("field_name") as string;

        if (string.IsNullOrEmpty(fieldName))
        {
            throw new DraritixSqlException(owner, executionOptions, "itgenodo123",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo123_msg"));
        }

        object? idValue = ArgumentOrNull("id");

        if (idValue is null)
        {
            throw new DraritixSqlException(owner, executionOptions, "itgenodo124",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_odo124_msg"));
        }

        int id = Convert.ToInt32(idValue, System.Globalization.CultureInfo.InvariantCulture);

        // The parameters of the languages are named "value_" plus the lowercased code; the code itself is the key Odoo
        // takes. A language without a value keeps its translation.
        var values = new Dictionary<string, string>(StringComparer.Ordinal);

        if (LanguageMap != null)
        {
            foreach (ResLang language in LanguageMap.Values)
            {
                if (string.IsNullOrEmpty(language.Code))
                {
                    continue;
                }

                if (ArgumentOrNull("value_" + language.Code.ToLower()) is object value)
                {
                    values[language.Code] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        UpdateFieldTranslations(owner, executionOptions, sqlExecutionStep, modelName, fieldName, id, values);
    }

    /// <summary>
    /// The GET of the probe of CheckUrls. The probe reads a refused GET in the form of the helper it was written for: a
    /// ValidationException itgenhhr019 over the DraritixHttpException with the answer's status and body. HttpHelper.Get
    /// now lets the DraritixHttpException itself through; it is given in that form.
    /// </summary>
    private static string GetProbeAnswer(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, string url, string ifNoneMatchEtag, out string etag, string mimeType, string userAgent, long? timeoutMs, Dictionary<string, object> headers)
    {
        try
        {
            return HttpHelper.Get(owner, executionOptions, manager, url, ifNoneMatchEtag, out etag, mimeType, userAgent, timeoutMs, headers);
        }
        catch (DraritixHttpException exception)
        {
            throw new ValidationException(owner, executionOptions, "itgenhhr019", exception.Message, innerException: exception);
        }
    }

    // The file management the provider claims (IFileManagementProvider), on the tree its field fileManagementTree holds.
    // No file holds a file tree of Odoo: the tree has no folders and no files, and it can only be read.

    private FileManagementTree FileTree => fileManagementTree ??= new FileManagementTree(new NoFileTree(this));

    public IReadOnlyList<FileManagementEntry> ListFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
        => FileTree.ListFolder(owner, executionOptions, folderPath);

    public byte[] ReadFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, string version, long offset, int length)
        => FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);

    public FileManagementEntry WriteFile(GlobalState owner, ExecutionOptions executionOptions, string filePath, long offset, long size, byte[] data, bool newVersion)
        => FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);

    public FileManagementEntry CreateFolder(GlobalState owner, ExecutionOptions executionOptions, string folderPath)
        => FileTree.CreateFolder(owner, executionOptions, folderPath);

    public void Delete(GlobalState owner, ExecutionOptions executionOptions, string path)
        => FileTree.Delete(owner, executionOptions, path);

    public FileManagementEntry Move(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath)
        => FileTree.Move(owner, executionOptions, sourcePath, targetPath);

    public FileManagementChanges GetChanges(GlobalState owner, ExecutionOptions executionOptions, string cursor)
        => FileTree.GetChanges(owner, executionOptions, cursor);

    public bool IsReadOnly(GlobalState owner, ExecutionOptions executionOptions)
        => FileTree.IsReadOnly;

    /// <summary>
    /// The file tree of Odoo, which no file holds: nothing to list or read.
    /// </summary>
    private sealed class NoFileTree(OdooProvider provider) : FileTreeSource(provider, "Odoo")
    {
        public override IEnumerable<FileTreeItem> ListChildren(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode folder)
            => Array.Empty<FileTreeItem>();

        public override byte[] ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file)
            => null;
    }
}
