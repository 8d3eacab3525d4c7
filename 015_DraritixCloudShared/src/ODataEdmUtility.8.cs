/*
 * Returns an OData EDM model and its per-name mappings for one database connection. It tries a
 * cached copy first and otherwise builds a new one. All of the work happens under a named async
 * lock whose name comes from the connection. The same name also selects the cache files. A
 * metadata JSON file is checked first: its version, SQL engine version, session definition
 * fingerprint and expiry must all match. Only then is the encrypted data file decrypted with the
 * user's party keys, verified by checksum and turned into a model. Any rejected cache is passed to
 * RemoveCacheDataFiles and, unless the connection is bridge-cache-only, the model is rebuilt
 * through CreateEdmModelAsync. Every exception that leaves the method is tagged with connection
 * and session details and rethrown.
 */
using System.Text.Json;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Sql.V1;
using Draritix.Web.Core;
using Microsoft.OData.Edm;


namespace Draritix.Cloud.Shared;

/// <summary>
/// Utility methods for functionality in relation to <see cref="EdmModel"/>.
/// </summary>
public static partial class ODataEdmUtility
{
  /// <summary>
  /// Reads an OData EDM model from the cache, or builds it when no valid cached model is available.
  /// </summary>
  /// <param name="owner">Owner of the execution.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="dataContext">Data context.</param>
  /// <param name="databaseConnectionInfo">The information about the connection from the composite data source.</param>
  /// <param name="sessionDefinitionFingerprint">Fingerprint identifying the session definition used to build this session. Cache reuse is restricted to sessions built from the same session definition, but sessions are not blocked or copied.</param>
  /// <param name="databaseSegment">The database segment of the data connector Uid.</param>
  /// <param name="userName">User name.</param>
  /// <param name="allowedProviderNames">Names of the providers to include in the session, or empty in case of take anything from the parent.</param>
  /// <param name="maxColumnCount">Maximum number of columns to include, or null in case of unlimited.</param>
  /// <param name="allowNonStandardEdmTypeNames">If non-standard EDM type names are allowed.</param>
  /// <param name="cacheLifetimeSec">Time before the cache will be in any case rebuilt.</param>
  /// <param name="edmCacheUserDirectory">Directory for the metadata file.</param>
  /// <param name="isObjectIncluded">Optional filter on the objects to include when building the model.</param>
  /// <param name="cancellationToken">Cancellation token.</param>
  internal static async Task<(EdmModel,Dictionary<string, EdmModelMappings>)> ReadOrCreateEdmModelAsync(
    GlobalState                                     owner,
    ExecutionOptions                                executionOptions,
    SqlExecutionStep?                               sqlExecutionStep,
    DataContext?                                    dataContext,
    DatabaseConnectionInfo                          databaseConnectionInfo,
    string                                          sessionDefinitionFingerprint,
    string                                          databaseSegment,
    string?                                         userName,
    string[]                                        allowedProviderNames,
    int?                                            maxColumnCount,
    bool                                            allowNonStandardEdmTypeNames = false,
    int                                             cacheLifetimeSec             = 7200,
    string?                                         edmCacheUserDirectory        = null,
    Func<string, bool>?                             isObjectIncluded             = null,
    CancellationToken?                              cancellationToken            = null)
  {
    // The outer try exists only so that the catch at the end can attach diagnostic data to any
    // exception, including validation failures and the null checks after the lock, before
    // rethrowing it unchanged.
    try
    {
      // Logs the provider filter, which is passed through to the rebuild path; an empty array
      // means the providers are taken from the parent rather than filtered.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"EDM model for user '{userName}' include only tables from the following providers: {StringifyFormat.JoinNull( ", ", allowedProviderNames )}.",
        "itgenedm002",
        LoggingLevel.Debug );

      // The lock name depends on the connection info, and it is reused below as the key for the
      // cache file names, so callers for the same connection contend for the same lock and the
      // same files.
      string edmMutexName =
        EdmModelMutexName(
          owner,
          executionOptions,
          databaseConnectionInfo );

      NamedAsyncReadLock edmMutex =
        EdmModelMutex(
          owner,
          executionOptions );

      // The lock is only obtained here; it is not held until WaitAsync completes, and it must be
      // released in the finally block below on every path.
      var edmModelLock =
        edmMutex.GetLock(
          owner,
          executionOptions,
          null,
          "User Session",
          edmMutexName );

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Acquiring lock '{edmModelLock.Uid}' on reading EDM data model '{edmMutexName}'.",
        "itgenedm003",
        LoggingLevel.Debug );

      // The wait time is measured around WaitAsync so that lock contention shows up in the trace,
      // both in the message and as a numeric value passed separately.
      DateTime dateStartWaitUtc = DateTime.UtcNow;

      await edmModelLock.WaitAsync( owner, executionOptions, cancellationToken, "itgenedm004" );

      double waitMs = ( DateTime.UtcNow - dateStartWaitUtc ).TotalMilliseconds;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Acquired lock '{edmModelLock.Uid}' on reading EDM data model '{edmMutexName}' in {waitMs:N0} ms.",
        "itgenedm005",
        LoggingLevel.Debug,
        null,
        null,
        waitMs );

      // These are declared outside the locked try block so that the results survive the release of
      // the lock and can be validated afterwards.
      EdmModel?                               edmModel         = null;
      Dictionary<string, EdmModelMappings>?   edmModelMappings = null;

      // Everything from reading the cache files to rebuilding and writing the model runs inside
      // this try, so another caller for the same lock name never sees half-written cache files
      // from this call; the finally always releases the lock.
      try
      {
        // Expiry is judged against this single timestamp, taken after the lock was acquired, so
        // time spent waiting does not count against the cache.
        DateTime dateUtc = DateTime.UtcNow;

        (string metadataFileStoreJson,
         string metadataFileStore) =
          GetCacheFileNames(
            owner,
            executionOptions,
            edmCacheUserDirectory,
            edmMutexName );

        // The party keys area is derived from the user name and a fixed area name, so a cache
        // encrypted for one user's keys cannot be decrypted for another; it is also handed to the
        // rebuild path for writing the new cache.
        var partyKeysArea =
          GetPartyKeysArea(
            owner,
            executionOptions,
            userName,
            "edmmodelcache" );

        // The metadata JSON file is checked first; if it is missing, no cache validation happens
        // at all and control goes straight to the decision at the end of the locked block.
        if ( FileBasicUtility.CheckFileExists(
              owner,
              executionOptions,
              metadataFileStoreJson,
              false ) )
        {
          EdmModelCacheMetadata? cacheMetadata = null;

          try
          {
            // The file position stays null when deserialization throws, so the file action
            // registered in the finally records either the number of bytes consumed or the
            // exception, never both.
            long?                  filePosition  = null;
            Exception?             exception     = null;

            // The inner catch records the exception and rethrows it, so the finally can register
            // the failed open before the outer catch turns the failure into a warning and a cache
            // removal.
            try
            {
              using FileStream readStream = File.OpenRead( metadataFileStoreJson );

              cacheMetadata =
                await JsonSerializer.DeserializeAsync<EdmModelCacheMetadata>(
                  readStream,
                  AspNetCoreHelper.GetDefaultJsonSerializerOptions( owner, executionOptions ) );

              filePosition =
                readStream.Position;

              exception =
                null;
            }
            catch ( Exception exception1 )
            {
              exception =
                exception1;

              throw;
            }
            finally
            {
              ManagedFilesUtility.RegisterFileAction(
                owner,
                executionOptions,
                ManagedFileStoreAction.Open,
                ManagedFileTypes.DataProductMetadata,
                "itgenedm208",
                metadataFileStoreJson,
                filePosition,
                null,
                false,
                exception );
            }

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Loaded previously saved EDM metadata cache metadata from file.",
              "itgenedm006",
              LoggingLevel.Debug );
          }
          catch ( Exception exception )
          {
            // A corrupt or unreadable metadata file is not fatal: the cache is dropped and the
            // null-metadata branch below runs as well, which leads to a rebuild.
            cacheMetadata = null;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Can't load previously saved EDM metadata cache metadata. Exception: " +
              exception.ToStringWithData( owner, executionOptions ),
              "itgenedm007",
              LoggingLevel.Warning );

            RemoveCacheDataFiles(
              owner,
              executionOptions,
              metadataFileStoreJson,
              metadataFileStore );
          }

          // The following checks run in order and stop at the first failure; each failure hands
          // both cache files to RemoveCacheDataFiles. For example, a cache written with metadata
          // version 5 is dropped before its SQL version or expiry is looked at.
          if ( cacheMetadata == null )
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "EDM metadata cache metadata is empty.",
              "itgenedm008",
              LoggingLevel.Debug );

            RemoveCacheDataFiles(
              owner,
              executionOptions,
              metadataFileStoreJson,
              metadataFileStore );
          }
          else if ( cacheMetadata.MetadataVersion != 6 )
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"EDM metadata cache has the wrong metadata version {cacheMetadata.MetadataVersion:N0} instead of {6:N0}.",
              "itgenedm009",
              LoggingLevel.Warning );

            RemoveCacheDataFiles(
              owner,
              executionOptions,
              metadataFileStoreJson,
              metadataFileStore );
          }
          else if ( cacheMetadata.SqlVersion != SqlEngine.GetVersion( owner, executionOptions ) )
          {
            // A cache built under a different SQL engine version is not reused, even if it has not
            // expired yet.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"EDM metadata cache has the wrong SQL version {cacheMetadata.SqlVersion} instead of {SqlEngine.GetVersion( owner, executionOptions )}.",
              "itgenedm010",
              LoggingLevel.Warning );

            RemoveCacheDataFiles(
              owner,
              executionOptions,
              metadataFileStoreJson,
              metadataFileStore );
          }
          else if ( cacheMetadata.SessionDefinitionFingerprint != sessionDefinitionFingerprint &&
                    ! databaseConnectionInfo.BridgeOnlineResponseCacheOnly )
          {
            // A fingerprint mismatch invalidates the cache only when the connection is not
            // bridge-cache-only. In bridge-cache-only mode a cache built from another session
            // definition is kept, because that mode cannot rebuild the model.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"EDM metadata cache was built for session definition {cacheMetadata.SessionDefinitionFingerprint} instead of {sessionDefinitionFingerprint}.",
              "itgenedm147",
              LoggingLevel.Debug );

            RemoveCacheDataFiles(
              owner,
              executionOptions,
              metadataFileStoreJson,
              metadataFileStore );
          }
          else if ( cacheMetadata.DateExpiryUtc < dateUtc )
          {
            // The comparison is strict, so a cache whose expiry equals the check time is still
            // used.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"EDM metadata cache has already expired on {cacheMetadata.DateExpiryUtc}.",
              "itgenedm012",
              LoggingLevel.Debug );

            RemoveCacheDataFiles(
              owner,
              executionOptions,
              metadataFileStoreJson,
              metadataFileStore );
          }
          else if ( FileBasicUtility.CheckFileExists( owner, executionOptions, metadataFileStore, false ) )
          {
            // The data file is read only after all metadata checks pass. Any failure while
            // decrypting or parsing it falls into the catch below, which drops the cache instead
            // of failing the call.
            EdmModelCache? edmModelCache = null;

            try
            {
              var encryptedBytes =
                FileBasicUtility.ReadAllBytesFromFile(
                  owner,
                  executionOptions,
                  metadataFileStore );

              // A null read is turned into an exception so that it follows the same
              // warning-and-remove path as a decryption error.
              if ( encryptedBytes == null )
              {
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenedm013",
                  "Missing data read." );
              }

              // Decryption has two steps: the raw file bytes are first decoded into an AES tuple,
              // and then that message is decrypted with the user's party keys. A missing result is
              // raised as an error and goes to the catch.
              var encryptedData = AesTuple.DecodeInPlace( owner, executionOptions, encryptedBytes, "EDM metadata cache" );
              var dataBytes     = StrongAsymmetricKey.DecryptAesLongMessageToSegment( owner, executionOptions, encryptedData, partyKeysArea );

              if ( ! dataBytes.HasValue )
              {
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenedm014",
                  "Missing bytes." );
              }

              ReadOnlySpan<byte> dataBytesSpan = dataBytes.Value.AsSpan();

              // The checksum is computed over the decrypted plain bytes and compared with the
              // value stored in the metadata file, so the metadata file and the data file must
              // come from the same write to be accepted.
              if ( ByteChecksumUtility.XorChecksum( 90, dataBytesSpan ) != cacheMetadata.ByteXorChecksum )
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "Can't load previously saved EDM metadata cache data. Deviating checksum.",
                  "itgenedm015",
                  LoggingLevel.Warning );

                edmModelCache = null;

                RemoveCacheDataFiles(
                  owner,
                  executionOptions,
                  metadataFileStoreJson,
                  metadataFileStore );
              }
              else
              {
                // Deserialization reads straight from the decrypted span; a JSON null yields a
                // null cache, which is handled below like any other failed load.
                edmModelCache = JsonSerializer.Deserialize<EdmModelCache>(
                  dataBytesSpan,
                  AspNetCoreHelper.GetDefaultJsonSerializerOptions(owner, executionOptions ) );

                // The entity count is logged as null when deserialization returned null.
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Extract cached EDM model with {edmModelCache?.Entities.Count:N0} entities from {dataBytesSpan.Length:N0} bytes of JSON.",
                  "itgenedm016",
                  LoggingLevel.Debug,
                  null,
                  null,
                  null,
                  edmModelCache?.Entities.Count );
              }
            }
            catch ( Exception exception )
            {
              // Decryption, checksum and parse failures all end here, so a damaged cache leads to
              // a rebuild rather than an error for the caller.
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Can't load previously saved EDM metadata cache data. Exception: " +
                exception.ToStringWithData(owner, executionOptions ),
                "itgenedm017",
                LoggingLevel.Warning );

              edmModelCache = null;

              RemoveCacheDataFiles(
                owner,
                executionOptions,
                metadataFileStoreJson,
                metadataFileStore );
            }

            // When the cache cannot be loaded, the model and mappings stay null and the decision
            // below triggers a rebuild. Otherwise the synchronous CreateEdmModel turns the cached
            // entities into the model and its mappings.
            if ( edmModelCache == null )
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "EDM model can not be loaded from cache.",
                "itgenedm018",
                LoggingLevel.Warning );
            }
            else
            {
              ( edmModel, edmModelMappings ) =
                CreateEdmModel( owner, executionOptions, edmModelCache );

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Extracted EDM model from the cached EDM model.",
                "itgenedm019",
                LoggingLevel.Debug );
            }
          }
          else
          {
            // The metadata file was valid but the data file was missing; both are removed so that
            // the pair cannot drift apart.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "EDM metadata cache data file does not exist.",
              "itgenedm020",
              LoggingLevel.Debug );

            RemoveCacheDataFiles(
              owner,
              executionOptions,
              metadataFileStoreJson,
              metadataFileStore );
          }
        }

        // This decision covers every outcome of the cache path, including the case where no
        // metadata file existed at all.
        if ( edmModel != null &&
             edmModelMappings != null )
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Successfully read the EDM metadata metadata from cache.",
            "itgenedm021",
            LoggingLevel.Debug );
        }
        else if ( databaseConnectionInfo.BridgeOnlineResponseCacheOnly )
        {
          // In bridge-cache-only mode there is no fallback: without a usable cache the caller gets
          // a translated validation error instead of a rebuild.
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenedm033",
            TranslationsManual.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_bridge_boe095_user_message" ),
            TranslationsManual.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_bridge_boe095_hint" ) );
        }
        else
        {
          ( edmModel, edmModelMappings ) =
            await CreateEdmModelAsync(
              owner,
              executionOptions,
              sqlExecutionStep,
              dataContext,
              databaseConnectionInfo,
              sessionDefinitionFingerprint,
              databaseSegment,
              userName,
              allowedProviderNames,
              maxColumnCount,
              allowNonStandardEdmTypeNames,
              cacheLifetimeSec,
              edmCacheUserDirectory,
              partyKeysArea,
              edmMutexName,
              isObjectIncluded,
              cancellationToken );
        }
      }
      finally
      {
        // Release runs even if cache handling or the rebuild throws, so a failure cannot leave the
        // named lock held.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Releasing lock '{edmModelLock.Uid}' on reading EDM data model '{edmMutexName}'.",
          "itgenedm034",
          LoggingLevel.Debug );

        edmModelLock.Release( owner, executionOptions, "itgenedm035" );

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Released lock '{edmModelLock.Uid}' on reading EDM data model '{edmMutexName}'.",
          "itgenedm036",
          LoggingLevel.Debug );
      }

      // These checks run after the lock is released. An empty mappings dictionary, whether it came
      // from the cache or from a rebuild, is treated as an error rather than returned.
      if ( edmModel == null )
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenedm037",
          "EDM model is null." );
      }

      if ( edmModelMappings == null )
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenedm038",
          "EDM model object mappings is null." );
      }

      if ( edmModelMappings.Count == 0 )
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenedm039",
          "EDM model object mappings is empty." );
      }
      
      return ( edmModel, edmModelMappings );
    }
    catch ( Exception exception )
    {
      // Each key is added through AddOrKeepUntyped, so data attached by an inner call is not
      // overwritten. The context creation time is formatted as yyyyMMddHHmmssfff, and the context
      // values are null when no data context was given.
      exception.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-get-database-segment", databaseSegment );
      exception.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-get-context-created", dataContext?.DateCreatedUtc.ToString("yyyyMMddHHmmssfff") );
      exception.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-get-session-created", dataContext?.SessionIdCreated );
      exception.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-get-database-uid", databaseConnectionInfo?.Uid );
      exception.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-get-database-name", databaseConnectionInfo?.Name );
      exception.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-get-database-party-name", databaseConnectionInfo?.PartyName );
      // The database name is also stored as the natural key of the exception, next to the uid and
      // party name above.
      exception.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-exception-natural-key", databaseConnectionInfo?.Name );
      
      // A bare throw keeps the original exception type and stack trace, so callers see the same
      // exception with the extra data attached.
      throw;
    }
  }
}
