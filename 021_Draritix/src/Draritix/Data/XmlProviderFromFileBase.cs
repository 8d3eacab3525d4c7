using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// XML data provider for XML files on disk, such as audit files: the files matching the search
/// pattern in the directories are read, each as a partition, and the rows of an object are the
/// elements at its path, with the values of their nodes as columns.
/// </summary>
#nullable disable
public abstract class XmlProviderFromFileBase : XmlProviderBase
{
    /// <summary>
    /// Default data partition.
    /// </summary>
    private const string DataPartitionDefault = "DEFAULT";

    /// <summary>
    /// Locations with XML file name patterns.
    /// </summary>
    public string[] DirectoryList { get; private set; }

    /// <summary>
    /// File name search pattern of the XML files.
    /// </summary>
    public string FileNameSearchPattern { get; private set; }

    /// <summary>
    /// Maximum amount of files with issues that does not cause the whole query to fail.
    /// </summary>
    public int MaxErroneousFilesCount { get; private set; }

    /// <summary>
    /// New XML file provider.
    /// </summary>
    protected XmlProviderFromFileBase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// The default file name search pattern.
    /// </summary>
    public virtual string DefaultXmlExtension => FileBasicUtility.GetSearchPatternWithCompressedVariants("*.xml");

    /// <summary>
    /// The namespaces the paths of the objects use, as "prefix=url" separated by commas; null for none.
    /// </summary>
    public virtual string DefaultXmlNamespaces => string.IsNullOrEmpty(NamespaceUrl) ? null : $"{TopLevelDefaultNamespacePrefix}={NamespaceUrl}";

    public override string MainCategory => "File";

    /// <see cref="IDataProvider"/>
    public override bool SupportsPartitions => false;

    /// <see cref="IDataProvider"/>
    public override bool SupportsNoSelectedPartitions => false;

    /// <see cref="IDataProvider"/>
    public override bool SupportsMultipleSelectedPartitions => false;

    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(XmlProviderFromFileBase), "directories", "{res:fenladex_input_directories}", "{res:fenladex_provider_attribute_directories_description}", null, (c, d, _sqlExecutionStep) => "c:\\temp", (c, d, _sqlExecutionStep) => StringifyFormat.JoinNull(",", DirectoryList), (c, d, _sqlExecutionStep, value) => { DirectoryList = Text.TextProviderFromFileBase.SplitDirectoryOrFileList(owner, executionOptions, value); }, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 10, null, true, false, true, false, false, ProviderAttributeValueKind.DirectoryList, null, false));
        result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(XmlProviderFromFileBase), "extension", "{res:fenladex_file_extension}", "{res:fenladex_provider_attribute_extension_description}", null, (c, d, _sqlExecutionStep) => DefaultXmlExtension, (c, d, _sqlExecutionStep) => FileNameSearchPattern, (c, d, _sqlExecutionStep, value) => { FileNameSearchPattern = value; }, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 20, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));
        result.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(XmlProviderFromFileBase), "max-erroneous-files", "{res:fenladex_max_erronerous_files}", "{res:fenladex_max_erronerous_files_description}", null, (c, d, _sqlExecutionStep) => 0, (c, d, _sqlExecutionStep) => MaxErroneousFilesCount, (c, d, _sqlExecutionStep, value) => { MaxErroneousFilesCount = value; }, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 20, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

        return result;
    }

    /// <summary>
    /// Retrieves the available partitions.
    /// </summary>
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable) =>
        (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null));

    /// <summary>
    /// Registers a table whose rows are the elements at <paramref name="xPath"/> below the element at
    /// <paramref name="baseXPath"/>; its columns come from the schema. No file is read by key, so
    /// <paramref name="selectByKeyTemplate"/> is not used; a table of which no more rows can exist
    /// is estimated at one row.
    /// </summary>
    protected XmlObjectDefinition AddEntity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string name, string objectType, string label, string primaryKeyColumnName, string topic, string xPath, string baseXPath, string selectByKeyTemplate, ServerSideFilters serverSideFilters, bool moreRowsCanExist, TableFunctionParameterList parameters)
    {
        string catalogName = MainCatalog;
        string callSafeName = GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(catalogName, null, name));

        var objectDefinition = new XmlObjectDefinition(owner, executionOptions, null, topic, xPath, baseXPath, null, serverSideFilters, null,
            catalogName, null, name, objectType, null, callSafeName, primaryKeyColumnName, null, null, label, null, null, moreRowsCanExist ? null : 1, null,
            true, false, false, false, null, null, null, false, null, null, null, null, null, parameters, TopLevelDefaultNamespacePrefix);

        dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);

        return objectDefinition;
    }

    /// <summary>
    /// Reads the rows of the object from each file, each file as a partition.
    /// </summary>
    protected override PartitionData[] FetchData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, string topic, string requestedFullyQualifiedName, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection allAvailableFields, ParameterList parameters)
    {
        List<string> files = new List<string>();

        if (DirectoryList != null && !string.IsNullOrEmpty(FileNameSearchPattern))
        {
            foreach (string directory in DirectoryList)
            {
                files.AddRange(FileBasicUtility.GetDirectoryFilesForSearchPatterns(owner, executionOptions, directory, FileNameSearchPattern, SearchOption.AllDirectories, false, true));
            }
        }

        if (files.Count == 0)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "No XML files.", "itgenxml197", LoggingLevel.Debug);

            return Array.Empty<PartitionData>();
        }

        List<Exception> exceptionsOccurred = new();
        List<PartitionData> result = new();

        foreach (string fileName in files)
        {
            try
            {
                List<ISparseArray> rows = FetchDataOneFile(owner, executionOptions, sqlExecutionStep, sparseArrayPool, fileName, xmlObjectDefinition, allAvailableFields);

                result.Add(new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, DataPartitionDefault, this, rows.ToAsyncEnumerable()));
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-xml-file-name", fileName, false);

                exceptionsOccurred.Add(e);

                // As with the text files: up to the maximum number of failing files are skipped.
                if (exceptionsOccurred.Count > MaxErroneousFilesCount)
                {
                    throw ErrorConstants.SimplifyAggregateExceptions(owner, executionOptions, exceptionsOccurred) ?? e;
                }
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// The rows of the object in one file: the elements at the path of its rows, with at the position
    /// of each column the value of its node, found from the row element.
    /// </summary>
    private List<ISparseArray> FetchDataOneFile(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, string fileName, XmlObjectDefinition xmlObjectDefinition, XmlDatabaseColumnDefinitionCollection fields)
    {
        ManagedFileContext managedFileContext = new ManagedFileContext(owner, executionOptions, executionOptions.PoolIdentityId, "itgenxml198", ManagedFileTypes.Other, ManagedFileLifeCycle.Temporary(owner, executionOptions));

        string text = ManagedFilesUtility.ReadText(owner, executionOptions, sqlExecutionStep, managedFileContext, fileName,
                                                   Name, DataContainerId, DataContainerAlias, DataPartitionDefault,
                                                   xmlObjectDefinition.CatalogName, xmlObjectDefinition.SchemaName, xmlObjectDefinition.TableName,
                                                   null, true, true).Item2;

        var document = new XmlDocument();
        document.LoadXml(text ?? string.Empty);

        var namespaceManager = new XmlNamespaceManager(document.NameTable);

        foreach (string binding in (DefaultXmlNamespaces ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            int equals = binding.IndexOf('=');

            if (equals > 0)
            {
                namespaceManager.AddNamespace(binding[..equals].Trim(), binding[(equals + 1)..].Trim());
            }
        }

        string rowsXPath = (xmlObjectDefinition.BaseXPath ?? string.Empty).TrimEnd('/') + (xmlObjectDefinition.XPath ?? string.Empty).TrimEnd('/');
        string[] rowSteps = XmlUtility.GetXPathElements(owner, executionOptions, rowsXPath) ?? Array.Empty<string>();

        // The path of each column from the row element: down for the nodes of the row, up to the
        // nearest common element and down again for those around it.
        var columnPaths = new List<(XmlDatabaseColumnDefinition Column, string Path)>();

        foreach (XmlDatabaseColumnDefinition column in fields.Fields)
        {
            if (string.IsNullOrEmpty(column.SourcePath))
            {
                continue;
            }

            string[] steps = XmlUtility.GetXPathElements(owner, executionOptions, column.SourcePath) ?? Array.Empty<string>();
            int common = 0;

            while (common < steps.Length && common < rowSteps.Length && steps[common] == rowSteps[common])
            {
                common++;
            }

            string path = string.Join("/", Enumerable.Repeat("..", rowSteps.Length - common).Concat(steps.Skip(common)));

            columnPaths.Add((column, path.Length == 0 ? "." : path));
        }

        var rows = new List<ISparseArray>();

        foreach (XmlNode rowNode in document.SelectNodes(rowsXPath, namespaceManager))
        {
            ISparseArray row = SparseArray.CreateWithPooling(owner, executionOptions, sparseArrayPool, new object[fields.Fields.Count]);

            foreach (var (column, path) in columnPaths)
            {
                XmlNode node = rowNode.SelectSingleNode(path, namespaceManager);

                if (node != null)
                {
                    try
                    {
                        row[column.Position] = XmlUtility.ConvertXmlValue(node is XmlAttribute ? node.Value : node.InnerText, column.DotnetDataType);
                    }
                    catch (Exception e) when (e is FormatException or OverflowException)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenxml199", $"The value '{node.InnerText}' of column '{column.Name}' of '{xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' is no {column.DotnetDataType}.");
                    }
                }
            }

            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, row, xmlObjectDefinition, fields, null);

            rows.Add(row);
        }

        return rows;
    }
}
