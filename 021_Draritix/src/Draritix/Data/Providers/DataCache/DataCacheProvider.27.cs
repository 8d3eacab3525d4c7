/*
 * Writes a batch of queued event-log entries to the backing database, then refreshes the current
 * session's heartbeat row. RegisterEvents first defines 29 event-log columns and turns each
 * DcEventLog into a pooled sparse row. Long text values are cut to 240 characters, and the audit
 * columns are filled from one shared timestamp plus the current user, schema, session id and
 * repository name. The rows are bulk inserted; if that throws, a single row describing the failure
 * is inserted in their place and the original exception is rethrown. Whether or not there were
 * events, an available session metadata cache is then written to the session row whose code
 * matches its Id, and exactly one row must change.
 */
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
public partial class DataCacheProvider: GenericServiceDataProvider
{
  /// <summary>
  /// Runs in two independent stages. The first stage runs only for a non-null, non-empty queue; the
  /// second only when sessionMetadataCache is available. A null or empty queue therefore skips
  /// straight to the heartbeat update. The queue is only enumerated, never dequeued, so the entries
  /// are still in it when this method returns.
  /// </summary>
  private void RegisterEvents( Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider, System.Collections.Concurrent.ConcurrentQueue< DcEventLog >? eventLogs )
  {
    // The property pattern fails on null as well as on Count 0, so no column set, result set or
    // insert is built for an empty batch.
    if( eventLogs is { Count: > 0 } )
    {
      // N0 formats the count with group separators and no decimals, so 1234 events are reported as
      // "1,234" under an English culture. The count is also passed as a separate numeric trace
      // argument.
      Draritix.Basics.DraritixTrace.WriteLine( owner, executionOptions, $"Register {eventLogs.Count:N0} events.", "itgendci035", Draritix.Basics.LoggingLevel.Info, default( System.Nullable< System.DateTime>), default( string ), default( System.Nullable< double>), eventLogs.Count, default( string[ ] ), default( string ), default( string ), default( string ), default( string ), default( string ), default( object ), default( object ), default( object ), default( object ), default( object ), default( object ), default( object ), default( object ), default( object ), default( object ), default( string ), default( string ), default( string ), default( System.Net.IPAddress ), default( string ), default( bool ), default( System.Nullable< double>), default( System.Nullable< System.Guid>) );
      // Taken once, so every row in the batch, and the fallback failure row, carries the same
      // created and changed timestamp.
      System.DateTime utcNow = System.DateTime.UtcNow;
      // User and schema are coalesced to empty so the TruncateWithEllipsis calls below, and the
      // values they feed, always start from a non-null string.
      string user = CurrentUser(owner, executionOptions, sqlExecutionStep) ?? string.Empty;
      string schema = CurrentSchema(owner, executionOptions, sqlExecutionStep) ?? string.Empty;
      // The manager's SessionId is read through the interface cast and kept as environment. Null
      // becomes empty, so it can be truncated to 240 characters like user and schema.
      string environment = ((Draritix.Basics.IBasicProviderManager)Manager).SessionId ?? string.Empty;
      // Unlike user, schema and environment, the repository name is not coalesced or truncated; it
      // is passed on exactly as returned.
      string repositoryName = CurrentRepository(owner, executionOptions, sqlExecutionStep);

      // Gives each column its ordinal in listing order, from 0 for txt to 28 for the last
      // changed-audit column. The values handed to CreateWithPooling are positional, so they must
      // follow this exact order.
      int     i                  = 0;
      // Each column name goes through the backing provider's standardized casing, so identifiers
      // match the target database's case rules. The audit column names come from the
      // Table_Log_DbEvent helpers. The types used are "string", "decimal" and "datetime". Columns
      // 0 to 18 hold event data, and 19 to 28 hold the created and changed audit quintets of
      // datetime, user, schema, repository and hostname.
      List< DatabaseColumn > databaseColumns =
        new List< DatabaseColumn >
          (
            new List< DatabaseColumn >
            {
              new
                (
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "txt"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "dcr_id"), "decimal", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "tbe_id"), "decimal", null
                ),
                new
                (
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "tpn_id"), "decimal", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "tpt_id"), "decimal", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "ptn_id"), "decimal", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "dcr_label"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "tbe_label"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "tpn_label"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "tpt_label"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "ptn_label"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "category_code"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "guid"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "date_started"), "datetime", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "free_field_1"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "free_field_2"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "free_field_3"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "free_field_4"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  backingDatabaseProvider.GetIdentifierWithStandardizedCasing(owner,
                                                                              executionOptions,
                                                                              "free_field_5"), "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  Table_Log_DbEvent_Column_Datetime_Created(owner, executionOptions),
                  "datetime", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  Table_Log_DbEvent_Column_User_Created(owner, executionOptions), "string",
                  null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  Table_Log_DbEvent_Column_Schema_Created(owner, executionOptions),
                  "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  Table_Log_DbEvent_Column_Repository_Created(owner, executionOptions),
                  "string", null
                ),
                new
                (
                  owner, executionOptions, i++,
                  Table_Log_DbEvent_Column_Hostname_Created(owner, executionOptions),
                  "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  Table_Log_DbEvent_Column_Datetime_Changed(owner, executionOptions),
                  "datetime", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  Table_Log_DbEvent_Column_User_Changed(owner, executionOptions), "string",
                  null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  Table_Log_DbEvent_Column_Schema_Changed(owner, executionOptions),
                  "string", null
                ),
                new
                ( 
                  owner, executionOptions, i++,
                  Table_Log_DbEvent_Column_Repository_Changed(owner, executionOptions),
                  "string", null
                ),
                new
                (
                  owner, executionOptions, i++,
                  Table_Log_DbEvent_Column_Hostname_Changed(owner, executionOptions),
                  "string", null
                )
              }
          );
      
      // Wraps the locally built columns as definitions. These are used only to validate each row
      // in SqlUtility.CheckRow, not as the insert target.
      var databaseColumnsCollection = 
        new DatabaseColumnDefinitionCollection
          (
            owner,
            executionOptions,
            databaseColumns
          );

      // Resolves the event-log table's fields from the same column list. These fields describe the
      // result set and are the target for both the bulk insert and the single-row fallback insert.
      EntityFieldCollection eventLogFields =
        CollectFields
          (
            owner, executionOptions, sqlExecutionStep,
            NameTableEventLog, databaseColumns, null
          );

      // An in-memory result set that carries the rows to the bulk insert. Its Fields are taken
      // from eventLogFields so the row layout and the target table agree.
      var resultSetDcEvent =
        new ResultSet( owner, executionOptions, Manager, "itgendci365",
                       QueryTreeType.META_DATA_UPDATABLE_VARIABLE, 0 );
      
      resultSetDcEvent.Fields =
        new DatabaseColumnDefinitionCollection
          (
           owner, executionOptions, eventLogFields.Values
          );
      
      // Populate result set
      resultSetDcEvent.Data        = new List< ISparseArray >(  );

      // Position of the next row in resultSetDcEvent.Data. It is incremented only after a row is
      // added, so the index given to CheckRow equals that row's index in Data: 0, 1, 2 and so on.
      long rsIndex = 0;
      // Rows are created from this pool through CreateWithPooling rather than allocated one by
      // one.
      var  sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

      // Each entry produces exactly one row; none is skipped. A value that is too long is
      // shortened with a warning rather than rejected.
      foreach( DcEventLog databaseEvent in eventLogs )
      {
        // Every string field below follows the same rule. A null value or one of at most 240
        // characters passes unchanged; one of 241 or more is logged with its full text and cut
        // with an ellipsis.
        var txt = databaseEvent.Txt;

        // The pattern is false for null, so a missing text stays null and is never logged.
        if( txt is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log text '{txt}'.", "itgendci036", LoggingLevel.Warning);

          // Only the local copy is shortened; the DcEventLog entry in the queue keeps its full
          // text.
          txt = txt.CutOutWithEllipsis(240);
        }

        // Category code gets the same 240-character limit as txt, with its own warning code.
        var category_code = databaseEvent.CategoryCode;

        if( category_code is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log category code '{category_code}'.", "itgendci037", LoggingLevel.Warning);

          category_code = category_code.CutOutWithEllipsis(240);
        }

        // The five free fields are checked one by one, each with its own warning code (itgendci038
        // to itgendci042) so the log shows which field was cut.
        var free_field_1 = databaseEvent.FreeField1;

        if( free_field_1 is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log free field 1 '{free_field_1}'.", "itgendci038", LoggingLevel.Warning);

          free_field_1 = free_field_1.CutOutWithEllipsis(240);
        }

        var free_field_2 = databaseEvent.FreeField2;

        if( free_field_2 is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log free field 2 '{free_field_2}'.", "itgendci039", LoggingLevel.Warning);

          free_field_2 = free_field_2.CutOutWithEllipsis(240);
        }

        var free_field_3 = databaseEvent.FreeField3;

        if( free_field_3 is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log free field 3 '{free_field_3}'.", "itgendci040", LoggingLevel.Warning);

          free_field_3 = free_field_3.CutOutWithEllipsis(240);
        }

        var free_field_4 = databaseEvent.FreeField4;

        if( free_field_4 is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log free field 4 '{free_field_4}'.", "itgendci041", LoggingLevel.Warning);

          free_field_4 = free_field_4.CutOutWithEllipsis(240);
        }

        var free_field_5 = databaseEvent.FreeField5;

        if( free_field_5 is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log free field 5 '{free_field_5}'.", "itgendci042", LoggingLevel.Warning);

          free_field_5 = free_field_5.CutOutWithEllipsis(240);
        }

        // The five labels use the same limit, with warning codes itgendci043 to itgendci047 in
        // dcr, tbe, tpn, tpt, ptn order.
        var dcr_label = databaseEvent.DcrLabel;

        if( dcr_label is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log dcr label '{dcr_label}'.", "itgendci043", LoggingLevel.Warning);

          dcr_label = dcr_label.CutOutWithEllipsis(240);
        }

        var tbe_label =
          databaseEvent
            .TbeLabel;

        if( tbe_label is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log tbe label '{tbe_label}'.", "itgendci044", LoggingLevel.Warning);

          tbe_label = tbe_label.CutOutWithEllipsis(240);
        }

        var tpn_label =
          databaseEvent
            .TpnLabel;

        if( tpn_label is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log tpn label '{tpn_label}'.", "itgendci045", LoggingLevel.Warning);

          tpn_label = tpn_label.CutOutWithEllipsis(240);
        }

        var tpt_label =
          databaseEvent
            .TptLabel;

        if( tpt_label is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log tpt label '{tpt_label}'.", "itgendci046", LoggingLevel.Warning);

          tpt_label = tpt_label.CutOutWithEllipsis(240);
        }

        string? ptn_label = databaseEvent.PtnLabel;

        if( ptn_label is { Length: > 240 } )
        {
          DraritixTrace.WriteLine( owner, executionOptions, $"Truncating event log ptn label '{ptn_label}'.", "itgendci047", LoggingLevel.Warning);

          ptn_label = ptn_label.CutOutWithEllipsis(240);
        }

        // Arguments map by position to ordinals 0 to 28 of databaseColumns. Reordering either list
        // without the other silently shifts values into the wrong columns. The txt value gets a
        // second TruncateWithEllipsis(240) here, and null stays null. The Guid is stored as its
        // string form, and the five ids are passed as they are. The created and changed audit
        // groups receive identical values: user and schema are capped at 60 characters and the
        // environment at 240.
        var
          sparseArray =
            SparseArray.CreateWithPooling
                        (
                         owner, executionOptions,
                         sparseArrayPool,
                         txt != null ? txt.TruncateWithEllipsis(  240)
                           : null,
                         databaseEvent.DcrId,
                         databaseEvent.TbeId,
                         databaseEvent.TpnId,
                         databaseEvent.TptId,
                         databaseEvent.PtnId,
                         dcr_label,
                         tbe_label,
                         tpn_label,
                         tpt_label,
                         ptn_label,
                         category_code,
                         databaseEvent
                           .Guid
                           .ToString(),
                         databaseEvent.DateStartedUtc,
                         free_field_1,
                         free_field_2,
                         free_field_3,
                         free_field_4,
                         free_field_5
                          ,
                         utcNow,
                         user.TruncateWithEllipsis(  60),
                         schema.TruncateWithEllipsis(  60),
                         environment.TruncateWithEllipsis(  240),
                         repositoryName,
                         utcNow,
                         user.TruncateWithEllipsis(  60),
                         schema.TruncateWithEllipsis(  60),
                         environment.TruncateWithEllipsis(  240),
                         repositoryName
                        );

        // Each row is validated as an "insert" against the local column definitions before it is
        // accepted, with rsIndex giving its position in the batch.
        SqlUtility.CheckRow( owner, executionOptions, sqlExecutionStep,
                             Manager, sparseArray, databaseColumnsCollection,
                             rsIndex, null, null, true, "insert",
                             NameTableEventLog,
                             "itgendci371");

        // A row is added only after CheckRow returns, so Data holds the rows in queue order.
        resultSetDcEvent.Data.Add( sparseArray );
        rsIndex++;
      } // foreach( DcEventLog databaseEvent in eventLogs )

      // Called once for the whole result set after all rows exist and before any insert, so the
      // bulk path and its result set see the completed audit data.
      Manager.CompleteAudit
        (
         owner, executionOptions, resultSetDcEvent, backingDatabaseProvider, null,
         NameTableEventLog, "repository"
        );

      // Assigned either by the bulk insert or inside the catch. The catch always ends in a
      // rethrow, so only the bulk insert's status reaches the check after the try.
      ActionResultStatus actionResultStatus;

      try
      {
        // The batch size comes from the class field bulkInsertBatchSize. Only Item1, the status,
        // of the returned tuple is used.
        actionResultStatus =
          backingDatabaseProvider.InsertBulk( owner,
                                              executionOptions,
                                              sqlExecutionStep,
                                              eventLogFields,
                                              resultSetDcEvent,
                                              bulkInsertBatchSize,
                                              null )
            .Item1;

        // This counter goes up by 1 per successful bulk call, not per row, so a batch of 500
        // events counts once.
        CountMetadata
          (
           owner, executionOptions, sqlExecutionStep,
           "count-metadata-bulk-register-event-log-entries", 1
          );
      }                                                        
      catch( System.Exception e )                              
      {
        // This fallback does not retry the events. It inserts one synthetic event-log row
        // recording that the bulk insert failed, so the failure is visible in the table itself.
        try
        {
          // Parameters are named to match the event-log columns, with ids and labels left null.
          // The audit parameters reuse the same utcNow, truncated user and schema, environment and
          // repository name as the bulk rows.
          var parameterList = new ParameterList();
          // The message includes the full exception text, including its stack trace, so it is
          // capped at 240 characters to fit the txt limit used for normal rows.
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "txt", "string",
                     $"Could not register events using bulk insert. Please analyze. Error: {e}".TruncateWithEllipsis(  240), false,
                     null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "dcr_id", "decimal", null,
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "tbe_id", "decimal", null,
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "tpn_id", "decimal", null,
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "tpt_id", "decimal", null,
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "ptn_id", "decimal", null,
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "dcr_label", "string", null,
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "tbe_label", "string", null,
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "tpn_label", "string", null,
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "tpt_label", "string", null,
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "ptn_label", "string", null,
                     false, null
                    ));
          // A fixed code marks this row as a bulk-insert failure record in the category column.
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "category_code", "string",
                     "itgendch339", false, null
                    ));
          // date_started uses the batch timestamp because no event start time applies to the
          // failure record.
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "date_started", "datetime", utcNow,
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "free_field_1", "string",
                     null, false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "free_field_2", "string",
                     null, false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "free_field_3", "string",
                     null, false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "free_field_4", "string",
                     null, false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions, "free_field_5", "string",
                     null, false, null
                    ));
          // The ten audit parameters follow the same order and the same value pairing as the last
          // ten values of the bulk rows.
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions,
                     Table_Log_DbEvent_Column_Datetime_Created(owner, executionOptions),
                     "datetime", utcNow, false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions,
                     Table_Log_DbEvent_Column_User_Created(owner, executionOptions),
                     "string", user.TruncateWithEllipsis(  60),
                     false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions,
                     Table_Log_DbEvent_Column_Schema_Created(owner, executionOptions),
                     "string", schema.TruncateWithEllipsis(  60), false,
                     null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions,
                     Table_Log_DbEvent_Column_Repository_Created(owner, executionOptions), "string",
                     environment.TruncateWithEllipsis(  240), false,
                     null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions,
                     Table_Log_DbEvent_Column_Hostname_Created(owner, executionOptions), "string",
                     repositoryName, false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions,
                     Table_Log_DbEvent_Column_Datetime_Changed(owner, executionOptions),
                     "datetime", utcNow, false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions,
                     Table_Log_DbEvent_Column_User_Changed(owner, executionOptions), "string",
                     user.TruncateWithEllipsis(  60), false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions,
                     Table_Log_DbEvent_Column_Schema_Changed(owner, executionOptions), "string",
                     schema.TruncateWithEllipsis(  60), false, null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions,
                     Table_Log_DbEvent_Column_Repository_Changed(owner, executionOptions), "string",
                     environment.TruncateWithEllipsis(  240), false,
                     null
                    ));
          parameterList
            .Add( owner, executionOptions,
                  new Parameter
                    (
                     owner, executionOptions,
                     Table_Log_DbEvent_Column_Hostname_Changed(owner, executionOptions), "string",
                     repositoryName, false, null
                    ));

          // A plain single-row insert into the same event-log fields, using the parameter list
          // instead of a result set.
          actionResultStatus =
            backingDatabaseProvider
              .Insert( owner, executionOptions, sqlExecutionStep, eventLogFields,
                       parameterList, null, null ,
                      null )
              .Item1;

          // A separate counter from the bulk one, so the metrics show how often the fallback path
          // ran.
          CountMetadata
            (
             owner, executionOptions, sqlExecutionStep,
             "count-metadata-register-events"
             , 1
            );

          // A failed fallback status is turned into an exception inside the inner try, so it lands
          // in the catch below and is only logged.
          if( !actionResultStatus.IsSuccessState() )
          {
            throw new
              Draritix.Basics.DraritixSystemException( owner, executionOptions, "itgendch340",
                                                         $"Result status for table '{eventLogFields.GetFullQualifiedName(owner, executionOptions)}' must be successful, but it was '{actionResultStatus}'.");
          }
        }
        catch( System.Exception e2 )
        {
          // Any failure of the fallback is swallowed after logging at Error level, so it can never
          // replace the original bulk exception.
          DraritixTrace.WriteLine( owner, executionOptions, $"Single row insert of failure message event failed too. Exception: {e2}", "itgendci048", LoggingLevel.Error);
        }

        // A bare throw rethrows the original bulk-insert exception with its stack intact. Callers
        // always see the bulk failure, and registeredEventBatchCount is not incremented.
        throw;
      }                                                        

      // Covers a bulk insert that returns a non-success status without throwing. No fallback row
      // is written in that case.
      if( !actionResultStatus.IsSuccessState() )
      {
        throw
          new
            Draritix.Basics.DraritixSystemException
              (
               owner, executionOptions, "itgendch024",
               $"Result status for table '{eventLogFields.GetFullQualifiedName(owner, executionOptions)}' must be successful, but it was '{actionResultStatus}'."
              );
      }

      // Counts batches, not events, and only after a successful bulk insert. An empty queue leaves
      // it unchanged.
      registeredEventBatchCount++;
    } // if( eventLogs is { Count: > 0 } )

    // Runs even when no events were registered, so the heartbeat update does not depend on the
    // queue. The property pattern also guards against a null cache.
    if( sessionMetadataCache is {IsAvailable: true } )
    {
      // Refreshed first, so DateLastHeartBeat, CntHeartBeat and CpuTimeSec below are read after
      // the refresh.
      sessionMetadataCache.Refresh(owner, executionOptions);

      // Fields of the session table. The four columns added next are kept as returned objects, so
      // the filter and the update parameters use the same column names.
      EntityFieldCollection
        queryObjectFields =
          CollectQueryObjectFields
            (
             owner, executionOptions, sqlExecutionStep, NameTableSession
            );

      // The column named "code" is the key used to find this session's row.
      var status_column =
        queryObjectFields
          .Add
            (
             owner, executionOptions,
             new DatabaseColumn
               (
                owner, executionOptions, "code", "string"
               )
            );
      var date_last_heart_beat_column =
        queryObjectFields
          .Add
            (
             owner, executionOptions,
             new DatabaseColumn
               (
                owner, executionOptions, "date_last_heart_beat", "datetime"
               )
            );
      var cnt_heart_beat_column =
        queryObjectFields
          .Add
            (
             owner, executionOptions,
             new DatabaseColumn
               (
                owner, executionOptions, "cnt_heart_beat", "decimal"
               )
            );
      var cpu_time_sec_column =
        queryObjectFields
          .Add
            (
             owner, executionOptions,
             new DatabaseColumn
               (
                owner, executionOptions, "cpu_time_sec", "decimal"
               )
            );

      // Filter: code equals sessionMetadataCache.Id. That Id is expected to match a single session
      // row.
      var
        filterFields = 
          new QueryObject();
      filterFields
        .AddFilter
          (
           owner, executionOptions,
           status_column, CompareOperator.Equal, sessionMetadataCache.Id
          );

      // Sets three values: the last heartbeat date, the heartbeat count and the CPU time in
      // seconds, each taken from the cache.
      var updateFieldList =
        new ParameterList();
      updateFieldList
        .Add
          (
           owner, executionOptions,
           date_last_heart_beat_column.Name, "datetime",
           sessionMetadataCache.DateLastHeartBeat
          );
      updateFieldList
        .Add
          (
           owner, executionOptions,
           cnt_heart_beat_column.Name, "decimal",
           sessionMetadataCache.CntHeartBeat
          );
      updateFieldList
        .Add
          (
           owner, executionOptions,
           cpu_time_sec_column.Name, "decimal",
           sessionMetadataCache.CpuTimeSec
          );

      // Adds one more string parameter, "itgendch793", to the update, after ensuring the matching
      // column through the backing provider.
      EnsureColumnsAndAddStringParameter
        (
         owner, executionOptions, sqlExecutionStep, backingDatabaseProvider,
         queryObjectFields, updateFieldList,
         "itgendch793"
        );
      // Adds a boolean parameter set to true to the same update, in the same way.
      EnsureColumnsAndAddBoolParameter
        (
         owner, executionOptions, sqlExecutionStep, backingDatabaseProvider,
         queryObjectFields, updateFieldList, true
        );

      // No extra variables are sent with the update.
      ResultSet?
        extraVariables = null;

      // Item1 of the result is the status and Item2 the number of modified rows; both are checked
      // below.
      var
        rs =
          backingDatabaseProvider.Update
            (
             owner, executionOptions, sqlExecutionStep,
             queryObjectFields,
             filterFields,
             updateFieldList,
             extraVariables
            );

      // A non-success status aborts with its own code before the row count is looked at.
      if( !rs.Item1.IsSuccessState() )
      {
        throw
          new
            Draritix.Basics.DraritixSystemException
              (
               owner, executionOptions, "itgendch791",
               $"Invalid result status '{rs.Item1}' when updating session row."
              );
      }

      var
        modified = rs.Item2;

      // Exactly one row must change. A count of 0 means no session row had this code, and 2 or
      // more means the code matched several rows; either one throws.
      if( modified != 1 )
      {
        // N0 prints the row count without decimals, for example 0 or 2, in the message.
        throw
          new
            Draritix.Basics.DraritixSystemException
              (
               owner, executionOptions, "itgendch792",
               $"Invalid number of {modified:N0} session rows updated."
              );
      }
    } // if( sessionMetadataCache is {IsAvailable: true } )
  } // private void RegisterEvents( Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, AnsiSqlProviderBase backingDatabaseProvider, System.Collections.Concurrent.ConcurrentQueue< DcEventLog >? eventLogs )
}
}
