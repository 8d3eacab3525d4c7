/*
 * Exposes the Swagger file provider's settings as a list of provider attributes and reads Swagger
 * specification files from disk. GetProviderAttributes starts from the base class list and appends
 * one attribute per setting. Each attribute is wired to three lambdas: one that supplies the
 * default, one that reads the backing property and one that writes it. Most setters assign a
 * property directly, but the specification paths, file index budget and parallel maximum go
 * through helper methods. GetSwaggerSpecificationCached returns a file's full text and tags any
 * failure with the path, and CompleteOperations is an empty virtual hook that subclasses may
 * override.
 */
using System;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Text;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// Elementary Swagger provider, reading from a file.
/// </summary>
public abstract partial class SwaggerFileProvider : TextProviderFromFileBase, ISwaggerProvider, IJsonConsumingProvider
{
    /// <summary>
    /// Builds the attribute list used to show and change this provider's settings. Each attribute
    /// is built in the same positional pattern: owning type, code, display name resource,
    /// description resource, null, then the default, getter and setter lambdas. Positioning in the
    /// UI is driven by displayOrder, not by the order of the Add calls.
    /// </summary>
    public override ProviderAttributes GetProviderAttributes(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
    )
    {
        // Starts from the inherited attributes so that the settings of the file-reading base class
        // stay available, and the Swagger-specific ones are appended after them.
        ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        // The only attribute marked required, holding the list of specification files or
        // directories. It has no default, so its default lambda returns null.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<string>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "swagger-specification-files",
                "{res:fenladex_swagger_specification_files}",
                "{res:fenladex_provider_attribute_swagger_specification_files_description}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return null;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    // Projects each specification source to its file path and joins them with
                    // commas, so two sources "a.json" and "b.json" read back as "a.json,b.json".
                    // The null-conditional operator means that when specificationSources is null,
                    // JoinNull receives null instead of an empty sequence.
                    return StringifyFormat.JoinNull(
                        ",",
                        specificationSources?.Select(n =>  n.SpecificationFilePath));
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    // The incoming comma-separated text is first split into individual directory
                    // or file entries by SplitDirectoryOrFileList. Those entries are handed to
                    // SetSwaggerSpecificationFilePaths rather than stored as a raw string, so the
                    // getter always reports the paths of the sources that were actually built.
                    SetSwaggerSpecificationFilePaths(i, j, SplitDirectoryOrFileList(owner, executionOptions, value));
                },
                displayOrder: 10,
                valueKind: ProviderAttributeValueKind.DirectoryList,
                required: true
            )
        );

        // Boolean setting, on by default, stored in IgnoreValuesUnknownPath. Its getter and setter
        // read and write that property with no conversion.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "ignore-values-unknown-path",
                "{res:fenladex_swagger_ign_outside_path}",
                "{res:fenladex_pae_ignore_values_unknown_path}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return true;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return IgnoreValuesUnknownPath;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    IgnoreValuesUnknownPath = value;
                },
                displayOrder: 30,
                category: ProviderAttributeCategories.Advanced
            )
        );
        
        // Boolean setting, on by default, stored in IgnoreUnknownPathType. The display order of 40
        // places it just after the unknown-path values setting at 30.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "ignore-unknown-path-type",
                "{res:fenladex_swagger_ign_unknown_path}",
                "{res:fenladex_pae_ignore_unknown_path_type}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return true;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return IgnoreUnknownPathType;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    IgnoreUnknownPathType = value;
                },
                displayOrder: 40,
                category: ProviderAttributeCategories.Advanced
            )
        );

        // Boolean setting, on by default, stored in IgnoreErroneousRecords. The display order of
        // 41 sits it directly after the unknown path type setting.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "ignore-erroneous-records",
                "{res:fenladex_swagger_ignore_erroneous_records}",
                "{res:fenladex_pae_ignore_erroneous_records}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return true;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return IgnoreErroneousRecords;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    IgnoreErroneousRecords = value;
                },
                displayOrder: 41,
                category: ProviderAttributeCategories.Advanced
            )
        );
        
        // Integer setting with a default of 250, assigned straight to MaximumDiscoveredColumnCount
        // with no range check in this code. alternativeCodes lets
        // "maximum-discovered-column-count" address the same setting as
        // "max-discovered-column-count".
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<int>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "max-discovered-column-count",
                "{res:fenladex_swagger_max_disc_cols}",
                "{res:fenladex_pae_maximum_discovered_column_count}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return 250;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return MaximumDiscoveredColumnCount;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    MaximumDiscoveredColumnCount = value;
                },
                alternativeCodes: new string[] { "maximum-discovered-column-count" },
                displayOrder: 50,
                category: ProviderAttributeCategories.Advanced
            )
        );
        
        // Unlike every other boolean attribute in this list, this one defaults to false, so
        // unmapped JSON values go unreported unless the user turns it on.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "report-unmapped-values",
                "{res:fenladex_swagger_report_unmapped}",
                "{res:fenladex_pae_report_unmapped_values}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return false;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return ReportUnmappedJsonValues;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    ReportUnmappedJsonValues = value;
                },
                displayOrder: 70,
                category: ProviderAttributeCategories.Advanced
            )
        );
        
        // Boolean setting, on by default, stored in ReadColumnsInUseOnly. The display order of 80
        // groups it with the file index settings in the 81–87 range.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "read-columns-in-use-only",
                "{res:fenladex_swagger_read_columns_in_use_only}",
                "{res:fenladex_pae_read_columns_in_use_only}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return true;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return ReadColumnsInUseOnly;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    ReadColumnsInUseOnly = value;
        },
                displayOrder: 80,
                category: ProviderAttributeCategories.Advanced
            )
        );
        
        // Boolean setting, on by default, stored in FilterWhileReading. Its display order of 85
        // places it between the cache directory (84) and the index budget (86).
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "filter-while-reading",
                "{res:fenladex_swagger_filter_while_reading}",
                "{res:fenladex_pae_filter_while_reading}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return true;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return FilterWhileReading;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    FilterWhileReading = value;
        },
                displayOrder: 85,
                category: ProviderAttributeCategories.Advanced
            )
        );
        
        // Boolean setting, on by default, that controls MaintainFileIndex. It is stored separately
        // from the file-index-use attribute that follows, so maintaining the index and using it
        // can be switched on and off independently.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "file-index-maintain",
                "{res:fenladex_swagger_file_index_maintain}",
                "{res:fenladex_pae_file_index_maintain}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return true;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return MaintainFileIndex;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    MaintainFileIndex = value;
        },
                displayOrder: 81,
                category: ProviderAttributeCategories.Advanced
            )
        );

        // Boolean setting, on by default, stored in UseFileIndex. It is independent of
        // MaintainFileIndex above.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "file-index-use",
                "{res:fenladex_swagger_file_index_use}",
                "{res:fenladex_pae_file_index_use}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return true;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return UseFileIndex;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    UseFileIndex = value;
        },
                displayOrder: 82,
                category: ProviderAttributeCategories.Advanced
            )
        );
        
        // Integer setting with a default of 10. The value goes through
        // SetFileIndexBudgetPercentage instead of a direct assignment, so any handling that method
        // applies also runs when the setting is changed here.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<int>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "file-index-budget-percentage",
                "{res:fenladex_swagger_file_index_budget_percentage}",
                "{res:fenladex_pae_file_index_budget_percentage}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return 10;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return FileIndexBudgetPercentage;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    SetFileIndexBudgetPercentage(i, j, value);
        },
                displayOrder: 86,
                category: ProviderAttributeCategories.Advanced
            )
        );

        // Integer setting with a default of 32. It is written through
        // SetFileIndexDescribeParallelMaximum rather than assigned directly, in the same way as
        // the budget percentage.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<int>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "file-index-describe-parallel-max",
                "{res:fenladex_swagger_file_index_describe_parallel_max}",
                "{res:fenladex_pae_file_index_describe_parallel_max}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return 32;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return FileIndexDescribeParallelMaximum;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    SetFileIndexDescribeParallelMaximum(i, j, value);
        },
                displayOrder: 87,
                category: ProviderAttributeCategories.Advanced
            )
        );

        // The default lambda calls GetDefaultFileIndexCacheDirectory each time a default is
        // requested, so the default is worked out then and not fixed when the list is built.
        // Values are stored unchanged in FileIndexCacheDirectory.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<string>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "file-index-cache-directory",
                "{res:fenladex_swagger_file_index_cache_directory}",
                "{res:fenladex_pae_file_index_cache_directory}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return GetDefaultFileIndexCacheDirectory();
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return FileIndexCacheDirectory;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    FileIndexCacheDirectory = value;
                },
                displayOrder: 84,
                category: ProviderAttributeCategories.Advanced,
                valueKind: ProviderAttributeValueKind.List
            )
        );

        // Has no default, since its default lambda returns null. A value that is set is stored
        // unchanged in FileIndexDirectory.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<string>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "file-index-directory",
                "{res:fenladex_swagger_file_index_directory}",
                "{res:fenladex_pae_file_index_directory}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return null;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return FileIndexDirectory;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    FileIndexDirectory = value;
        },
                displayOrder: 83,
                category: ProviderAttributeCategories.Advanced,
                valueKind: ProviderAttributeValueKind.List
            )
        );

        // The default comes from ProviderAttributeDefaultExtension. The display order of 310 and
        // the Behaviour category set it apart from the Advanced settings.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<string>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "ignore-vanished-file-extension",
                "{res:fenladex_swagger_ign_vanished_ext}",
                "{res:fenladex_pae_ignore_vanished_file_extension}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return ProviderAttributeDefaultExtension();
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return IgnoreVanishedFileExtension;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    // A null value is turned into an empty string, so this setter never stores
                    // null in IgnoreVanishedFileExtension.
                    IgnoreVanishedFileExtension = value ?? string.Empty;
                },
                displayOrder: 310,
                category: ProviderAttributeCategories.Behaviour,
                valueKind: ProviderAttributeValueKind.List
            )
        );

        // Boolean setting, on by default, stored in RecurseDirectories. It is added late in the
        // list, but its display order of 11 puts it numerically right after the specification
        // files attribute at 10.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "recurse-directories",
                "{res:fenladex_swagger_recurse_directories}",
                "{res:fenladex_pae_recurse_directories}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return true;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return RecurseDirectories;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    RecurseDirectories = value;
        },
                displayOrder: 11
            )
        );

        // Integer setting with a default of 10, read from and written to
        // FileIndexLockExpiryMinutes directly, with no range check in this code.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<int>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "file-index-lock-expiry-min",
                "{res:fenladex_swagger_file_index_lock_expiry_min}",
                "{res:fenladex_pae_file_index_lock_expiry_min}",
                null,
                (i, j, _sqlExecutionStep) =>
                {
                    return 10;
                },
                (i, j, _sqlExecutionStep) =>
                {
                    return FileIndexLockExpiryMinutes;
                },
                (i, j, _sqlExecutionStep, value) =>
                {
                    FileIndexLockExpiryMinutes = value;
        },
                displayOrder: 84,
                category: ProviderAttributeCategories.Advanced
            )
        );

        // String setting in a different argument layout from the others. An extra explanation
        // resource string fills the slot where the other attributes pass null, and null fills the
        // slot where they pass a default lambda. Its getter and setter work on
        // ForcedDuplicateRowHandlingMode.
        result.Add(
            owner,
            executionOptions,
            new ProviderAttribute<string>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerFileProvider),
                "duplicate-row-mode",
                "{res:fenladex_swagger_behaviour_dup_rows}",
                "{res:fenladex_pae_duplicate_row_mode_desc}",
                "{res:fenladex_pae_fail_on_duplicate_rows_explanation}.",
                null,
                (i, j, _sqlExecutionStep) =>
                    {
                        return ForcedDuplicateRowHandlingMode;
                    },
                (i, j, _sqlExecutionStep, value) =>
                    {
                        ForcedDuplicateRowHandlingMode = value;
                    },
                displayOrder: 60,
                category: ProviderAttributeCategories.Advanced
            )
        );
        
        // Returns the base attributes followed by the appended ones. Display order is still set
        // only by each attribute's displayOrder.
        return result;
    }
  
    /// <summary>
    ///  Gets a Swagger specification in the specified file.
    /// </summary>
    /// <param name="owner">         Session with the user.</param>
    /// <param name="executionOptions">    Execution options.</param>
    /// <param name="sqlExecutionStep">Step during logging.</param>
    /// <param name="swaggerSpecificationFilePath">  File containing the Swagger specification.</param>
    /// <returns>Specification file contents.</returns>
    protected string GetSwaggerSpecificationCached(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string swaggerSpecificationFilePath)
    {
        // On success the whole file text is returned. On failure the exception is rethrown after
        // the path is attached to it.
        try
        {
            // Reads the whole file as one string through FileBasicUtility. FileShare.Read lets
            // other readers open the file at the same time but does not allow writers while it is
            // open.
            return FileBasicUtility.ReadAllTextFromFile(owner, executionOptions,
                swaggerSpecificationFilePath, 
                System.IO.FileShare.Read);
        }
        catch (Exception ex)
        {
            // Stores the failing path in the exception's Data under a fixed key, so code further
            // up that catches the error can report which specification file could not be read.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-spec-file-path", swaggerSpecificationFilePath);

            // A bare throw rethrows the same exception with its original stack trace, and with the
            // path entry added above.
            throw;
        }
    }

    /// <summary>
    /// Hook that is given an operation group together with the session, options and logging step.
    /// The base version does nothing, so overriding it is optional.
    /// </summary>
    protected virtual void CompleteOperations(
        GlobalState                 owner, 
        ExecutionOptions                executionOptions,
        SqlExecutionStep            sqlExecutionStep,
        SwaggerOperationGroup       entity) { 
    }
}
