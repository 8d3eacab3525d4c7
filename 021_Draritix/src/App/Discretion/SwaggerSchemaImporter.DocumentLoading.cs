using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using Draritix.Basics;
using Draritix.Data.Providers.Swagger;

using Newtonsoft.Json.Linq;

using NSwag;

// ReSharper disable UseStringInterpolation

namespace App.Discretion;

/// <summary>
/// Some utilities to handle the OpenAPI document.
/// </summary>
internal static partial class SwaggerSchemaImporter
{
  /// <summary>
  /// Default maximum number of cached specifications when access to OS commands is allowed.
  /// </summary>
  private const int MinimumBatchSize = 100;

  /// <summary>
  /// Default maximum number of cached specifications on a shared host.
  /// </summary>
  private const int MaximumBatchSize = 500;

  /// <summary>
  /// The name of the column containing the partition code in the directory table.
  /// </summary>
  public const string PartitionCodeColumn = "partition_code";

  /// <summary>
  /// The name of the column containing the partition name in the directory table.
  /// </summary>
  public const string PartitionNameColumn = "partition_name";

  /// <summary>
  /// The document type.
  /// </summary>
  public const string DocumentType = "DOCUMENT";

  /// <summary>
  /// The text type.
  /// </summary>
  public const string TextType = "TEXT";

  /// <summary>
  /// The CSV type.
  /// </summary>
  public const string CsvType = "CSV";

  /// <summary>
  /// The XML type.
  /// </summary>
  public const string XmlType = "XML";

  /// <summary>
  /// The image type.
  /// </summary>
  public const string ImageType = "IMAGE";

  /// <summary>
  /// The name of the column containing ths result in a JSON return.
  /// </summary>
  public const string ResultType = "RESULT";

  /// <summary>
  /// This seems to be used especially by Microsoft's G5 (Graph) API.
  /// </summary>
  public const string ArrayPathSuffix = "[*]";

  /// <summary>
  /// Returns the cached document for the <paramref name="key" /> and marks it as most recently used, or null when
  /// not cached.
  /// </summary>
  private static OpenApiDocument? TryGetCachedDocument(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string key,
    int specificationLength
  )
  {
    // The lock is reentrant, so calling this from within LoadDocument's lock on the same thread
    // does not block.
    lock (cacheLock)
    {
      if (!DocumentCache.TryGetValue(key, out var openApiDocument))
      {
        return null;
      }

      // Moving the key to the end marks it most recently used. DocumentKeys[0] is always the least
      // recently used key.
      DocumentKeys.Remove(key);
      DocumentKeys.Add(key);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Reused the specification of " + specificationLength.ToString("N0") +
        " characters parsed earlier in this process.",
        "itgensgr291",
        length: specificationLength
      );

      return openApiDocument;
    }
  }

  /// <summary>
  /// The maximum number of parsed specifications kept in the cache.
  /// </summary>
  private static int GetMaximumCacheEntries(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    var parsedSpecifications =
      RuntimeSettings.Current.Data.Providers.Swagger.ParsedSpecificationCache;

    if (LicenseUtility.AllowAccessToOsCommands(owner, executionOptions))
    {
      // Settings below 1 fall back to 100 entries when OS commands are allowed, and to 500
      // otherwise.
      return
        parsedSpecifications.MaximumEntriesSingleUser < 1
          ? MinimumBatchSize
          : parsedSpecifications.MaximumEntriesSingleUser;
    }

    return
      parsedSpecifications.MaximumEntriesSharedHost < 1
        ? MaximumBatchSize
        : parsedSpecifications.MaximumEntriesSharedHost;
  }

  /// <summary>
  /// The number of parsed specifications in the cache.
  /// </summary>
  internal static int CachedDocumentCount
  {
    get
    {
      lock (cacheLock)
      {
        return DocumentCache.Count;
      }
    }
  }

  /// <summary>
  /// Clears the parsed specifications cache.
  /// </summary>
  internal static void ClearCache()
  {
    lock (cacheLock)
    {
      // Both collections are cleared together to stay in step. Parses still running are cached
      // when they finish.
      DocumentCache.Clear();
      DocumentKeys.Clear();
    }
  }

  /// <summary>
  /// The number of parses running at this moment.
  /// Only for diagnostics.
  /// </summary>
  internal static int LazyEntryCount
  {
    get
    {
      lock (cacheLock)
      {
        return lazyDocuments.Count;
      }
    }
  }

  /// <summary>
  /// Returns a parsed OpenAPI document for the <paramref name="openApiDocumentsSpecification" />.
  /// </summary>
  /// <returns>The OpenAPI document for the <paramref name="openApiDocumentsSpecification" />.</returns>
  public static OpenApiDocument LoadDocument(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? openApiDocumentsSpecification
  )
  {
    // Null and empty are rejected before the checksum key is computed.
    if (string.IsNullOrEmpty(openApiDocumentsSpecification))
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgensgr028",
        "Swagger specification undefined."
      );
    }

    // The key combines the length and a checksum of the specification.
    var key =
      openApiDocumentsSpecification.Length +
      "-" +
      Encryption.DetermineChecksum(owner, executionOptions, openApiDocumentsSpecification);

    var ownsEntry = false;
    Lazy<OpenApiDocument> parse;

    // Lookup and registration share one lock, so two threads asking for the same key never both
    // start a parse.
    lock (cacheLock)
    {
      var parsedSpecification =
        TryGetCachedDocument(owner, executionOptions, key, openApiDocumentsSpecification.Length);

      // See 'TryGetCachedDocument'.
      if (parsedSpecification != null)
      {
        return parsedSpecification;
      }

      // See if another thread is already at it.
      if (!lazyDocuments.TryGetValue(key, out parse))
      {
        // ExecutionAndPublication lets only one thread run the parse for a key. Every thread
        // holding this Lazy gets the same document, or the same cached exception if the parse
        // threw.
        parse = new Lazy<OpenApiDocument>(
          () => ParseWithRetry(owner, executionOptions, openApiDocumentsSpecification),
          LazyThreadSafetyMode.ExecutionAndPublication
        );

        lazyDocuments.Add(key, parse);
        ownsEntry = true;
      }
    }

    try
    {
      // The parse runs outside cacheLock, so lookups and parses of other keys are not blocked
      // while a large specification is parsed.
      return parse.Value;
    }
    finally
    {
      // Only the thread owning the entry deals with the cache.
      if (ownsEntry)
      {
        lock (cacheLock)
        {
          // The entry is removed on failure too, so the next call for this key starts a fresh
          // parse instead of rethrowing the cached exception.
          lazyDocuments.Remove(key);

          // Only a successful parse is cached.
          if (parse.IsValueCreated)
          {
            CacheDocument(owner, executionOptions, key, parse.Value);
          }
        }
      }
    }
  }

  /// <summary>
  /// Adds a parsed document to the cache.
  /// </summary>
  private static void CacheDocument(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string key,
    OpenApiDocument openApiDocument
  )
  {
    // Add throws on a duplicate key, so an existing entry is kept and its position left unchanged.
    if (DocumentCache.ContainsKey(key))
    {
      return;
    }

    var maximumCacheEntries = GetMaximumCacheEntries(owner, executionOptions);

    // Evicts from the front until one slot is free. With a maximum of 100 and 100 keys, one is
    // dropped and the add brings it back to 100. If the setting drops from 500 to 100 while 500
    // are cached, 401 are dropped here.
    while (DocumentKeys.Count > 0 && DocumentKeys.Count >= maximumCacheEntries)
    {
      var oldestKey = DocumentKeys[0];
      DocumentKeys.RemoveAt(0);
      DocumentCache.Remove(oldestKey);
    }

    // DocumentCache and DocumentKeys must hold the same keys. The caller holds cacheLock.
    DocumentCache.Add(key, openApiDocument);
    DocumentKeys.Add(key);
  }

  /// <summary>
  /// Parses the complete document, once more on a conversion issue.
  /// </summary>
  private static OpenApiDocument ParseWithRetry(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string openApiDocumentsSpecification
  )
  {
    try
    {
      return ParseSpecification(owner, executionOptions, openApiDocumentsSpecification);
    }
    catch (Exception exc) when (exc is InvalidCastException ||
                                exc.InnerException is InvalidCastException)
    {
      // There are some strange issues in parallel execution in .NET Core 3.0: parallel parsing casting
      // issues on the same element in a collection.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Parsing a specification of " + openApiDocumentsSpecification.Length.ToString("N0") +
        " characters failed on a conversion while " + LazyEntryCount.ToString("N0") +
        " parses ran in this process; parsing it once more. " + exc.Message,
        "itgensgr579",
        loggingLevel: LoggingLevel.Warning,
        length: openApiDocumentsSpecification.Length
      );

      // Only one retry is made; an exception from this second attempt propagates.
      return ParseSpecification(owner, executionOptions, openApiDocumentsSpecification);
    }
  }

  /// <summary>
  /// Parses the complete document.
  /// </summary>
  private static OpenApiDocument ParseSpecification(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string openApiDocumentsSpecification
  )
  {
    OpenApiDocument openApiDocument;

    try
    {
      // The specification is treated as JSON when it starts with an {, otherwise as YAML.
      if (openApiDocumentsSpecification.TrimStart().StartsWith("{"))
      {
        // This blocks the calling thread until parsing ends. ConfigureAwait(false) keeps the
        // continuation off any captured context.
        openApiDocument = OpenApiDocument.FromJsonAsync(openApiDocumentsSpecification)
                                         .ConfigureAwait(false)
                                         .GetAwaiter()
                                         .GetResult();
      }
      else
      {
        // This specification contains a line that fails YAML parsing; remove it.
        if (openApiDocumentsSpecification.Contains("title: SendinBlue API"))
        {
          // Only this exact sentence is removed, and only in specifications with that title.
          openApiDocumentsSpecification =
            openApiDocumentsSpecification.Replace(
              "we will save import_process_ids: [12, 13, 14] in the users metadata",
              "");
        }

        openApiDocument = OpenApiYamlDocument
                          .FromYamlAsync(openApiDocumentsSpecification)
                          .ConfigureAwait(false)
                          .GetAwaiter()
                          .GetResult();
      }
    }
    catch (YamlDotNet.Core.SemanticErrorException exc)
    {
      // Records the failing YAML range on the exception. The bare throw keeps the original stack
      // trace.
      exc.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-exception-natural-key",
        exc.Start + "-" + exc.End);

      throw;
    }

    if (openApiDocument == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgensgr029",
        "Swagger document undefined.");
    }

    return openApiDocument;
  }

  /// <summary>
  /// Parses the <paramref name="openApiDocumentsSpecification" /> into OpenAPI format to start operating on it from
  /// that point onwards.
  /// </summary>
  public static (OpenApiDocument openApiDocument, string rawSpecification) LoadDocumentWithVersion(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ISwaggerProvider swaggerProvider,
    string? swaggerSpecificationUrl,
    string openApiDocumentsSpecification
  )
  {
    try
    {
      if (string.IsNullOrEmpty(openApiDocumentsSpecification))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensgr346",
          "Swagger specification undefined.");
      }

      OpenApiDocument openApiDocument;
      string? swaggerInfoVersion = null;

      try
      {
        openApiDocument =
          LoadDocument(owner, executionOptions, openApiDocumentsSpecification);

        swaggerInfoVersion = openApiDocument.Info?.Version;
      }
      catch (Exception exc)
      {
        // The catch runs before the finally, so a failed parse is still copied, with "error-" and
        // the message code in place of the version.
        swaggerInfoVersion = "error-" +
                             exc.GetMessageCode(
                               owner,
                               executionOptions,
                               "itgensgr349");

        throw;
      }
      finally
      {
        // This runs on success and on failure. An exception thrown by the copy replaces any
        // exception from LoadDocument.
        WriteSpecificationCopy(
          owner,
          executionOptions,
          swaggerProvider,
          swaggerSpecificationUrl,
          openApiDocumentsSpecification,
          swaggerInfoVersion
        );
      }

      return (openApiDocument, openApiDocumentsSpecification);
    }
    catch (Exception exc)
    {
      // Both values are attached to every exception leaving this method, including those from
      // writing the copy.
      exc.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-swagger-spec-url",
        swaggerSpecificationUrl);

      exc.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-swagger-spec-length",
        openApiDocumentsSpecification?.Length);

      throw;
    }
  }

  /// <summary>
  /// Saves the OpenAPI specification for later analysis.
  /// </summary>
  /// <param name="owner">Owner of the runtime operation.</param>
  /// <param name="executionOptions">Options of the execution.</param>
  /// <param name="swaggerProvider">Swagger provider from which the specification came.</param>
  /// <param name="specificationUrl">Specification used to download.</param>
  /// <param name="openApiDocumentsSpecification">Content of the specification.</param>
  /// <param name="swaggerInfoVersion">Version specified in the specification.</param>
  private static void WriteSpecificationCopy(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ISwaggerProvider swaggerProvider,
    string? specificationUrl,
    string openApiDocumentsSpecification,
    string? swaggerInfoVersion
  )
  {
    // Not configured?
    if (string.IsNullOrEmpty(specificationUrl))
    {
      // No copy is written without a URL.
      return;
    }

    // Make sure we don't get a very unexpected and long file name.
    string sanitizedFileNamePart;

    if (!string.IsNullOrEmpty(specificationUrl))
    {
      sanitizedFileNamePart = specificationUrl;

      // These block the file normalization due to the .
      sanitizedFileNamePart = sanitizedFileNamePart.Replace(
        "https://",
        null
      );

      sanitizedFileNamePart = sanitizedFileNamePart.Replace(
        "http://",
        null
      );
    }
    else
    {
      sanitizedFileNamePart = swaggerProvider.Name;
    }

    var documentChecksum = Encryption.DetermineChecksum(
      owner,
      executionOptions,
      openApiDocumentsSpecification);

    if (string.IsNullOrEmpty(swaggerInfoVersion))
    {
      swaggerInfoVersion = "none";
    }

    // The checksum in the name gives different content its own file. The name always ends in
    // .json.cache, also for YAML.
    var fileName =
      FileBasicUtility.GetNormalizedFileName(
        owner,
        executionOptions,
        sanitizedFileNamePart + "-" + swaggerInfoVersion + "-" + documentChecksum,
        120,
        false,
        "-",
        false,
        "_",
        true,
        ""
      ).ToLower() + ".json.cache";

    var folderName =
      FileBasicUtility.GetNormalizedFileName(
                        owner,
                        executionOptions,
                        swaggerProvider.Name,
                        30,
                        false,
                        "_",
                        true,
                        "",
                        true,
                        "")
                      .ToLower();

    // A root set in the execution options overrides the default permanent cache folder.
    var rootFolder = !string.IsNullOrEmpty(executionOptions.PermanentDataCacheRootDirectory)
      ? executionOptions.PermanentDataCacheRootDirectory
      : Draritix.Basics.Helpers.Environment.GetPermanentCacheFolder(owner, executionOptions);

    var targetFolderName =
      Path.Combine(
        rootFolder,
        "copy",
        "swagger",
        folderName,
        fileName);

    // An existing copy is never overwritten, only logged.
    if (!FileBasicUtility.CheckFileExists(
          owner,
          executionOptions,
          targetFolderName,
          false
        ))
    {
      try
      {
        FileBasicUtility.WriteAllTextToFile(
          owner,
          executionOptions,
          targetFolderName,
          openApiDocumentsSpecification
        );
      }
      catch (Exception exc)
      {
        // Access denied adds a warning with the file details. Every write failure is rethrown.
        if (FileBasicUtility.IsAccessDeniedException(
              owner,
              executionOptions,
              exc))
        {
          var fileInfo = FileBasicUtility.GetFileInfo(
            owner,
            executionOptions,
            targetFolderName
          );

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            fileInfo,
            "itgensgr081",
            loggingLevel: LoggingLevel.Warning
          );
        }

        throw;
      }
    }
    else
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Copy of Swagger specification already exists at '" + targetFolderName + "'.",
        "itgensgr082"
      );
    }
  }
}
