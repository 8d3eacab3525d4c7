using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data
{
  public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider
  {
    /// <summary>
    /// Checks the value for a column before it is used in a statement and returns the value to use.
    /// </summary>
    protected virtual object CheckAllowedColumnValue(GlobalState owner, ExecutionOptions executionOptions, object val, long rowNumber, int columnNumber, DatabaseColumn databaseColumn, string fullQualifiedTableName)
    {
      // The base check only requires a column definition and returns the value unchanged.
      // Overrides may return a replacement value, and insert always passes row number 0.
      if (databaseColumn == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          @"itgenase083",
          @"Missing database column");
      }

      return (val);
    }

    /// <summary>
    /// Execute a INSERT SQL to insert a new record and returns the number of changed rows.
    /// </summary>
    /// <param name="owner">The system context.</param>
    /// <param name="executionOptions">The execution options in which the statement runs.</param>
    /// <param name="sqlExecutionStep">The context SQL for which the command is executed.</param>
    /// <param name="entityFields">Values for the insert.</param>
    /// <param name="parameterValues">
    /// The optional query values. Specify the right field-types, since not all sources may support type-mapping.
    /// Ignored by most sources.
    /// </param>
    /// <param name="partitionCode">The partition to act upon.</param>
    /// <param name="identifiedBy">The identification column for later deletion or updates.</param>
    /// <param name="attachTo">The object to attach the inserted data to.</param>
    /// <returns>The number of effected rows.</returns>
    public override
      (ActionResultStatus actionResultStatus,
      InsertResponse insertResponse)
      InsertReturnAffectedCount(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      ParameterList parameterValues,
      string partitionCode,
      object identifiedBy,
      object attachTo)
    {
      // The argument checks run before the open check, so bad arguments throw even on a closed
      // provider.
      if (entityFields == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          @"itgenase124",
          @"Missing fields.");
      }

      if (parameterValues == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          @"itgenase125",
          @"Missing parameter values.");
      }

      // An empty parameter list is rejected, because the insert needs at least one column.
      if (!parameterValues.Any())
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          @"itgenase429",
          @"The list with parameter values is empty.");
      }

      // This is captured before the try so the outer catch can attach it even when the metadata
      // lookup fails.
      string fullQualifiedTableName = entityFields.FullQualifiedName;

      // This stays null until the statement is fully built, so errors raised earlier attach null
      // as the SQL.
      string insertSqlStatement = null;
      try
      {
        // When the provider is not opened, nothing runs. Control falls through to the trace, and
        // the result is Failed with ACTION_FAILED.
        if (IsOpened)
        {
          if (entityFields == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              @"itgenase037",
              @"The list of fields to retrieve is missing.");
          }

          // The licence is checked before the base call, so an unlicensed insert never reaches the
          // source.
          if (!SoftLicenseValidation.AllowDraritixSqlInsert)
          {
            throw new DraritixLicenseException(
              owner,
              executionOptions,
              @"itgenlic431",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_lic431_user_message"),
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_lic431_hint"),
              null, null,
              fullQualifiedTableName);
          }

          // The interface is for some sources not transactional. We would really like to wrap this method in a transaction.
          // However, that would complete violate the contract as specified, since in many cases we can not roll back.

          return InsertReturnAffectedCountAfterLicenceCheck(owner, executionOptions, sqlExecutionStep, entityFields, parameterValues, partitionCode, identifiedBy, attachTo, ref fullQualifiedTableName, ref insertSqlStatement);
        }
      }
      catch (Exception ex)
      {
        // The failing table, parameters and SQL are attached under fixed keys. A bare throw then
        // rethrows with the original stack.
        ex.Data
          .AddOrKeepUntyped(
            owner, executionOptions,
            @"draritix-ansi-insert-return-table-name",
            fullQualifiedTableName);

        ex.Data
          .AddOrKeepUntyped(
            owner, executionOptions,
            @"draritix-ansi-insert-return-parameter-values",
            parameterValues + "");

        ex.Data
          .AddOrKeepUntyped(
            owner, executionOptions,
            @"draritix-ansi-insert-return-sql",
            insertSqlStatement);

        throw;
      }

      // This is reached only when IsOpened is false, because every opened path returns or throws
      // inside the try.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        @"Insert return count not possible since provider not open.",
        @"itgenase424");

      return (ActionResultStatus.Error, InsertResponse.ACTION_FAILED);
    }

    /// <summary>
    /// The steps of <see cref="InsertReturnAffectedCount"/> after its licence check (itgenlic431): the base's write, else the
    /// statement built here; the table name and the statement are handed back for the error data of the caller.
    /// </summary>
    internal (ActionResultStatus actionResultStatus, InsertResponse insertResponse) InsertReturnAffectedCountAfterLicenceCheck(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterValues, string partitionCode, object identifiedBy, object attachTo, ref string fullQualifiedTableName, ref string insertSqlStatement)
    {
          var insertResult =
            base.InsertReturnAffectedCount(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFields,
              parameterValues,
              partitionCode,
              identifiedBy,
              attachTo);

          var response = insertResult.actionResultStatus;

          // The hand-built statement runs only when the base implementation reports a non-success
          // status. A successful base result is returned unchanged.
          if (!response.IsSuccessState())
          {
            // The insert failed, so let's do it manually.
            try
            {
              if (parameterValues == null)
              {
                parameterValues = new ParameterList(0);
              }

              if (parameterValues.Count == 0)
              {
                var pkField = entityFields.GetPrimaryKeyField(owner, executionOptions);
                if (pkField != null)
                {
                  parameterValues.Add(
                    owner,
                    executionOptions,
                    pkField.Name,
                    @"string",
                    null);
                }
                else if (entityFields.Count > 0)
                {
                  // See if we can identify the row.

                  // There is no primary key field, but can we make do with the first field?
                  parameterValues.Add(
                    owner,
                    executionOptions,
                    entityFields.Values.First().Name,
                    @"string",
                    null);
                }
              }

              // The typed list gets one entry per parameter, named with the SQL placeholder rather
              // than the column name.
              var parameterValuesWithType = new ParameterList(parameterValues.Count);

              // Get the definition of the object.
              var objectMetadata =
                this.GetObjectMetadata(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  fullQualifiedTableName,
                  true).Item2;

              if (objectMetadata == null)
              {
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  @"itgenase111",
                  @"Data container with column data could not be determined of table '" + fullQualifiedTableName + "'.");
              }

              // The first is the object for which this object has been requested.
              var objectDefinition = objectMetadata.FirstOrDefault();

              string dataContainerName =
                GetEscapedTableName(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  null,
                  entityFields,
                  objectDefinition.Value,
                  false);

              // From here on, the name from the metadata replaces the caller's name. The outer
              // catch therefore reports whichever name was set last.
              fullQualifiedTableName = objectDefinition.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

              var sb = new StringBuilder(512);

              sb.Append(this.GetSqlPrefixInsert(owner, executionOptions, null));

              sb.Append(@" ");
              sb.Append(dataContainerName);

              sb.Append(@" (");

              var columnCount = 0;

              string[] namedIdentifiers = new string[parameterValues.Count];

              // The parameter order fixes both the column list and the values list. Index i in
              // namedIdentifiers must stay matched to the i-th column written here.
              foreach (var rec in parameterValues)
              {
                string name = rec.Name;

                DatabaseColumn columnDefinition;
                try
                {
                  // A name that is not among the entity fields is wrapped as itgenase017, with the
                  // lookup error kept as the inner exception.
                  columnDefinition = entityFields[name];
                }
                catch (Exception e)
                {
                  // Happens with denormalisation of fields if the column does not really exist.

                  throw
                    new DraritixSystemException(
                      owner,
                      executionOptions,
                      @"itgenase017",
                      $@"The column with name '{name}' can not be determined in '{fullQualifiedTableName}'.",
                      null,
                      null,
                      null,
                      e);
                }

                // The column name comes from the column definition, not from the parameter, and is
                // escaped before use.
                string columnName = columnDefinition.Name;

                if (columnCount > 0)
                {
                  sb.Append(@", ");
                }

                var escapedColumnName = GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, columnName, false, false);
                sb.Append(escapedColumnName);

                // An unnamed parameter uses "i" as the base name. Passing columnCount keeps each
                // placeholder distinct even when base names repeat.
                string outputParameterName = string.IsNullOrEmpty(rec.Name) ? @"i" : rec.Name;

                string sqlOutputParameterName =
                  this.GetSqlParameterName(
                    owner,
                    executionOptions,
                    outputParameterName,
                    columnCount,
                    null);

                // After this, CheckAllowedColumnValue overwrites rec.Value in place, so the
                // entries of the caller's list hold the checked value afterwards.
                namedIdentifiers[columnCount] = sqlOutputParameterName;

                // To prevent 'Parameter 'bind_1' expected to be Int32, received 'System.Int64'' in Oracle.
                rec.Value = CheckAllowedColumnValue(owner, executionOptions, rec.Value, 0, columnCount, columnDefinition, entityFields.FullQualifiedName);

                // Prevent discussion about decimal -> string conversion for RENAMEALT in Info Center.
                string colType = columnDefinition.DotnetDataType;
                // A column without a .NET type is rejected only when the licence manager asks for
                // check itgenase033. Otherwise the parameter's type is used instead.
                if (string.IsNullOrEmpty(colType)
                    && LicenseUtility.IsCheckNeeded(
                         owner,
                         executionOptions,
                         @"itgenase033"))
                {
                  throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    @"itgenase033",
                    @"The field '" + columnDefinition.Name + @"' has no .NET data type.");
                }

                // Only a null type falls back to the parameter's own type. An empty string is kept
                // as it is.
                colType = colType ?? rec.DotnetDataType;

                // The value is converted to the column's type before binding, which the update
                // path does not do.
                var val = DataUtility.ConvertTo(owner, executionOptions, colType, rec.Value);

                // Add the field to record.
                parameterValuesWithType.Add(
                  owner,
                  executionOptions,
                  new Parameter(owner, executionOptions, sqlOutputParameterName, colType, val, rec.ExcludeFromLogging, rec.Tag, rec.IsDefaultValue));

                // This advances only after the parameter is added. It drives the separators, the
                // placeholder index and the length of the values list.
                columnCount++;
              }

              // The placeholders go out in the same order as the columns. Two parameters give
              // "(c0, c1) values (p0, p1)", where p0 and p1 are the names from
              // GetSqlParameterName.
              sb.Append(@") values (");
              for (int i = 0; i < columnCount; i++)
              {
                if (i > 0)
                {
                  sb.Append(@", ");
                }

                sb.Append(namedIdentifiers[i]);
              }

              sb.Append(@")");

              insertSqlStatement = sb.ToString();

              // Start the query.
              try
              {
                // The typed, converted list is bound, not the caller's list.
                var res = PassthroughSqlAction(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  insertSqlStatement,
                  parameterValuesWithType,
                  fullQualifiedTableName);

                var insertResponse =
                  new InsertResponse(null, res.lastRowCount, null);

                return (res.resultStatus, insertResponse);
              }
              catch (Exception ex)
              {
                ex.ToString();

                // HandleException returns the exception to raise. Capture(...).Throw() rethrows it
                // and keeps its original stack trace.
                ExceptionDispatchInfo.Capture(
                    HandleException(
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      ex,
                      insertSqlStatement,
                      parameterValuesWithType))
                  .Throw();

                // This line is never reached because Throw() always throws. It exists because the
                // compiler needs every catch path to end in a throw or a return.
                throw new NotSupportedException();
              }
            }
            catch (Exception ex)
            {
              // Exceptions rethrown by the inner handler also land here, so they pass through
              // HandleException a second time, this time without statement or parameters. Failures
              // while building the statement reach HandleException only through this path.
              ExceptionDispatchInfo.Capture(
                  HandleException(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ex,
                    null,
                    null))
                .Throw();

              throw new NotSupportedException();
            }
          }

          return (response, insertResult.insertResponse);
    }

    /// <summary>
    /// Executes a UPDATE SQL on the connector using the passed Fields.
    /// </summary>
    /// <param name="owner">The system context.</param>
    /// <param name="executionOptions">The execution options in which the statement runs.</param>
    /// <param name="sqlExecutionStep">The context SQL for which the command is executed.</param>
    /// <param name="entityFields">Values for the insert.</param>
    /// <param name="queryObject">The query object with during used filtering objects.</param>
    /// <param name="parameterValues">The values for the query objects.</param>
    /// <param name="sourceContext">
    /// The results record set for which this is a projection. This is NOT supposed to change the updated data.
    /// </param>
    /// <returns>The number of effected records.</returns>
    public override (ActionResultStatus ResultStatus, long RowCount) Update(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameterValues,
      ResultSet sourceContext)
    {
      if (entityFields == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          @"itgenase117",
          @"Missing fields.");
      }

      if (queryObject == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          @"itgenase118",
          @"Missing query object.");
      }

      if (parameterValues == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          @"itgenase119",
          @"Missing parameter values.");
      }

      string fullQualifiedTableName = entityFields.FullQualifiedName;

      string updateSqlStatement = null;
      const bool allowSamplingInUpdateAndDelete = true;
      try
      {
        if (IsOpened)
        {
          if (entityFields == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              @"itgenase022",
              @"The list of fields to update is missing.");
          }

          if (!SoftLicenseValidation.AllowDraritixSqlUpdate)
          {
            throw new DraritixLicenseException(
              owner,
              executionOptions,
              @"itgenlic316",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_lic316_user_message"),
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_lic316_hint"),
              null, null,
              fullQualifiedTableName);
          }

          return UpdateAfterLicenceCheck(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameterValues, sourceContext, ref fullQualifiedTableName, ref updateSqlStatement);
        }
      }
      catch (Exception ex)
      {
        ex.Data
          .AddOrKeepUntyped(
            owner, executionOptions,
            @"draritix-ansi-update-table-name",
            fullQualifiedTableName);

        ex.Data
          .AddOrKeepUntyped(
            owner, executionOptions,
            @"draritix-ansi-update-parameter-values",
            parameterValues + "");

        ex.Data
          .AddOrKeepUntyped(
            owner, executionOptions,
            @"draritix-ansi-update-query-object",
            queryObject + "");

        ex.Data
          .AddOrKeepUntyped(
            owner, executionOptions,
            @"draritix-ansi-update-sql",
            updateSqlStatement);

        throw;
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        @"Update not possible since provider not open.",
        messageId: @"itgenase425");

      // A count of -1 marks that nothing ran because the provider was not opened.
      return (ActionResultStatus.Error, -1);
    }

    /// <summary>
    /// The steps of <see cref="Update"/> after its licence check (itgenlic316): the base's write, else the
    /// statement built here; the table name and the statement are handed back for the error data of the caller.
    /// </summary>
    internal (ActionResultStatus ResultStatus, long RowCount) UpdateAfterLicenceCheck(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameterValues, ResultSet sourceContext, ref string fullQualifiedTableName, ref string updateSqlStatement)
    {
      const bool allowSamplingInUpdateAndDelete = true;
          var updateResult =
            base.Update(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFields,
              queryObject,
              parameterValues,
              sourceContext);

          var response = updateResult.ResultStatus;
          var affectedRowCount = updateResult.RowCount;

          if (!response.IsSuccessState())
          {
            // This holds the renamed set parameters and, later, the where parameters.
            var parameterValuesWithAlias = new ParameterList(parameterValues.Count);

            var sb = new StringBuilder(512);

            // Get the definition of the object.
            var objectMetadata =
              this.GetObjectMetadata(
                owner,
                executionOptions,
                sqlExecutionStep,
                fullQualifiedTableName,
                  true).Item2;

            if (objectMetadata == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                @"itgenase112",
                @"Data container with column data could not be determined of table '" + fullQualifiedTableName + "'.");
            }

            // The first is the object for which this object has been requested.
            var objectDefinition = objectMetadata.FirstOrDefault();

            // Also includes optional alias.
            string dataContainerName =
              GetEscapedTableName(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryObject,
                entityFields,
                objectDefinition.Value,
                false);

            // Update the name to be fully qualified.
            fullQualifiedTableName = objectDefinition.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // The update prefix comes from a property, while the insert and delete prefixes come
            // from overridable methods.
            sb.Append(this.SqlPrefixUpdate);

            sb.Append(@" ");
            sb.Append(dataContainerName);

            sb.Append(@" set ");

            var parameterCount = 0;
            foreach (var rec in parameterValues)
            {
              string name = string.Empty;
              try
              {
                name = rec.Name;

                if (parameterCount > 0)
                {
                  sb.Append(@", ");
                }

                sb.Append(name);

                sb.Append(@" = ");

                // Only parameter values are replaced by placeholders.
                if (rec.Value is DatabaseColumn)
                {
                  // When the value is a column, its name is written as is, giving "x = y", and no
                  // parameter is bound for it.
                  sb.Append(((DatabaseColumn)rec.Value).Name);
                }
                else
                {
                  // The "u" prefix and the running index keep update placeholders apart from the
                  // placeholders in the where clause.
                  string sqlParameterName =
                    this.GetSqlParameterName(
                      owner,
                      executionOptions,
                      name,
                      parameterCount,
                      @"u");

                  sb.Append(sqlParameterName);

                  DatabaseColumn columnDefinition;
                  try
                  {
                    columnDefinition = entityFields[name];
                  }
                  catch (Exception e)
                  {
                    // Happens with denormalisation of fields if the column does not really exist.

                    throw
                      new DraritixSystemException(
                        owner,
                        executionOptions,
                        @"itgenase126",
                        $@"The column with name '{name}' can not be determined in '{fullQualifiedTableName}'.",
                        null,
                        null,
                        null,
                        e);
                  }

                  string colType = columnDefinition.DotnetDataType;
                  // This is the same rule as for insert: a missing .NET type throws only when
                  // check itgenase034 is needed. The hint names the parameter's own type.
                  if (string.IsNullOrEmpty(colType)
                      && LicenseUtility.IsCheckNeeded(
                           owner,
                           executionOptions,
                           @"itgenase034"))
                  {
                    throw new DraritixSystemException(
                      owner,
                      executionOptions,
                      @"itgenase034",
                      @"The metadata of the field for parameter '" + name + @"' has no .NET data type.",
                      @"Please include data type with all of the fields, such as '" + rec.DotnetDataType + @"'.");
                  }

                  // Add the field to record.
                  parameterValuesWithAlias.Add(
                    owner,
                    executionOptions,
                    new Parameter(owner, executionOptions, sqlParameterName, colType ?? rec.DotnetDataType, rec.Value, rec.ExcludeFromLogging, rec.Tag, rec.IsDefaultValue));
                }
              }
              catch (Exception e)
              {
                // Column name, value and type are attached here. The outer catch then adds table,
                // query object and SQL to the same exception.
                e.Data
                  .AddOrKeepUntyped(
                    owner, executionOptions,
                    @"draritix-ansi-update-column-name",
                    rec.Name);

                e.Data
                  .AddOrKeepUntyped(
                    owner, executionOptions,
                    @"draritix-ansi-update-column-value",
                    rec.Value);

                e.Data
                  .AddOrKeepUntyped(
                    owner, executionOptions,
                    @"draritix-ansi-update-column-type",
                    rec.DotnetDataType);

                throw;
              }

              // The counter also advances for column-to-column assignments, so placeholder indexes
              // skip those positions. For example, a = column, b = 5 gives b the index 1.
              parameterCount++;
            }

            var sqlWhereClauses =
              GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, false, allowSamplingInUpdateAndDelete);

            if (sqlWhereClauses == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenase353",
                "Can't determine SQL where clauses.");
            }

            // At least for this provider.
            if (sqlWhereClauses.Length > 1)
            {
              throw
                new DraritixSqlException(owner, executionOptions,
                                          @"itgenase327",
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_ase327_msg"));
            }

            // An empty array gives the default tuple here, whose Clause is null and appends
            // nothing.
            var sqlWhereClause = sqlWhereClauses.FirstOrDefault();

            // Space for 'where'.
            sb.Append(@" ");

            // An empty clause adds nothing, so the update then has no filter and applies to every
            // row of the table.
            sb.Append(sqlWhereClause.Clause);

            updateSqlStatement = sb.ToString();

            // Start the query.
            try
            {
              // Due to internal structures, we can have where parameters handed off, such as in Rule.
              var additionalParameters = GetQueryObjectSqlParameters(owner, executionOptions, sqlWhereClause.QueryObject);
              // Where parameters are appended after the set parameters, so both groups are bound
              // in a single list.
              if (additionalParameters != null)
              {
                parameterValuesWithAlias.AddRange(
                  owner,
                  executionOptions,
                  additionalParameters);
              }

              var res = PassthroughSqlAction(
                owner,
                executionOptions,
                sqlExecutionStep,
                updateSqlStatement,
                parameterValuesWithAlias,
                fullQualifiedTableName);

              // This replaces the base result's count with the count from the hand-built
              // statement.
              affectedRowCount = res.lastRowCount;

              return (res.resultStatus, affectedRowCount);
            }
            catch (Exception ex)
            {
              ex.ToString();

              ExceptionDispatchInfo.Capture(
                HandleException(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  ex,
                  updateSqlStatement,
                  parameterValuesWithAlias))
                .Throw();

              throw new NotSupportedException();
            }
          }

          // The base result is returned as is when it succeeded.
          return (response, affectedRowCount);
    }

    /// <summary>
    /// Execute a DELETE SQL to delete a record.
    /// </summary>
    /// <param name="owner">The system context.</param>
    /// <param name="executionOptions">The execution options in which the statement runs.</param>
    /// <param name="sqlExecutionStep">The context SQL for which the command is executed.</param>
    /// <param name="entityFields">Values for the update.</param>
    /// <param name="queryObject">The query object with during used filtering objects.</param>
    /// <returns>The number of effected rows.</returns>
    public override (ActionResultStatus ResultStatus, long RowCount) Delete(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject)
    {
      const bool allowSamplingInUpdateAndDelete = true;
      // Fields and query object are required before anything else, even on a closed provider.
      if (entityFields == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          @"itgenase120",
          @"Missing fields.");
      }

      if (queryObject == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,

          @"itgenase121",
          @"Missing query object.");
      }

      string fullQualifiedTableName = entityFields.FullQualifiedName;

      string deleteSqlStatement = null;
      try
      {
        if (IsOpened)
        {
          if (entityFields == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              @"itgenase023",
              @"The list of fields to insert is missing.");
          }

          if (!SoftLicenseValidation.AllowDraritixSqlDelete)
          {
            throw new DraritixLicenseException(
              owner,
              executionOptions,
              @"itgenlic321",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_lic321_user_message"),
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_lic321_hint"),
              null, null,
              fullQualifiedTableName);
          }

          return DeleteAfterLicenceCheck(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, ref fullQualifiedTableName, ref deleteSqlStatement);
        }
      }
      catch (Exception ex)
      {
        // Unlike update, no parameter values are attached here, only the table, the query object
        // and the SQL.
        ex.Data
          .AddOrKeepUntyped(
            owner, executionOptions,
            @"draritix-ansi-delete-table-name",
            fullQualifiedTableName);

        ex.Data
          .AddOrKeepUntyped(
            owner, executionOptions,
            @"draritix-ansi-delete-query-object",
            queryObject + "");

        ex.Data
          .AddOrKeepUntyped(
            owner, executionOptions,
            @"draritix-ansi-delete-sql",
            deleteSqlStatement);

        throw;
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        @"Delete not possible since provider not open.",
        messageId: @"itgenase426");

      // A count of -1 marks that nothing ran because the provider was not opened.
      return (ActionResultStatus.Error, -1);
    }

    /// <summary>
    /// The steps of <see cref="Delete"/> after its licence check (itgenlic321): the base's write, else the
    /// statement built here; the table name and the statement are handed back for the error data of the caller.
    /// </summary>
    internal (ActionResultStatus ResultStatus, long RowCount) DeleteAfterLicenceCheck(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ref string fullQualifiedTableName, ref string deleteSqlStatement)
    {
      const bool allowSamplingInUpdateAndDelete = true;
          var deleteResult =
            base.Delete(
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFields,
              queryObject);

          ActionResultStatus response = deleteResult.ResultStatus;
          long affectedRowCount = deleteResult.RowCount;

          if (!response.IsSuccessState())
          {
            var sb = new StringBuilder(256);

            // This stays null until the where parameters are fetched, so a failure before that
            // passes null to HandleException.
            ParameterList parameterValues = null;

            // Get the definition of the object.
            var objectMetadata =
              this.GetObjectMetadata(
                owner,
                executionOptions,
                sqlExecutionStep,
                fullQualifiedTableName,
                  true).Item2;

            if (objectMetadata == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                @"itgenase113",
                @"Data container with column data could not be determined of table '" + fullQualifiedTableName + "'.");
            }

            // The first is the data container for which this request has been made.
            var objectDefinition = objectMetadata.FirstOrDefault();

            // Also includes optional alias.
            string dataContainerName =
              GetEscapedTableName(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryObject,
                entityFields,
                objectDefinition.Value,
                false);

            fullQualifiedTableName = objectDefinition.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            // The prefix can vary with the query object, for example to limit how many rows one
            // run deletes.
            sb.Append(GetSqlPrefixDelete(owner, executionOptions, queryObject));

            sb.Append(@" ");
            sb.Append(dataContainerName);

            sb.Append(@" ");

            // Determine the where clauses.
            var sqlWhereClauses =
              GetQueryObjectSqlWhereClauses(owner, executionOptions, sqlExecutionStep, queryObject, false, allowSamplingInUpdateAndDelete);

            if (sqlWhereClauses == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenase354",
                "Can't determine SQL where clauses.");
            }

            // At least for this provider.
            if (sqlWhereClauses.Length > 1)
            {
              throw
                new DraritixSqlException(owner, executionOptions,
                                          @"itgenase328",
                                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, @"fenladex_sql_ase328_msg"));
            }

            var sqlWhereClause = sqlWhereClauses.FirstOrDefault();

            var sqlWhereClauseString = sqlWhereClause.Clause;
            sb.Append(sqlWhereClauseString);

            deleteSqlStatement = sb.ToString();

            // Start the query.
            try
            {
              // Delete binds only the where parameters, taken from the query object the where
              // clause came from, because it has no values to set.
              parameterValues = GetQueryObjectSqlParameters(owner, executionOptions, sqlWhereClause.QueryObject);

              var res = PassthroughSqlAction(
                owner,
                executionOptions,
                sqlExecutionStep,
                deleteSqlStatement,
                parameterValues,
                fullQualifiedTableName);
              var status = res.resultStatus;
              affectedRowCount = res.lastRowCount;

              return (status, affectedRowCount);
            }
            catch (Exception ex)
            {
              ex.ToString();

              ExceptionDispatchInfo.Capture(
                  HandleException(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    ex,
                    deleteSqlStatement,
                    parameterValues))
                .Throw();

              throw new NotSupportedException();
            }
          }

          return (response, affectedRowCount);
    }

    /// <summary>
    /// Optional SQL statement to prefix a DELETE optionally based on the QueryObject.
    /// For instance, Access prefers 'delete from'.
    /// In this way, you can add a "top 10" for pagination within executions if the server would normally delete all records.
    /// </summary>
    protected virtual string GetSqlPrefixDelete(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
    {
      // This is the default for standard SQL. A derived provider can override it to change the
      // keyword or add a row limit.
      return "delete";
    }

    /// <summary>
    /// Optional SQL statement to prefix a SELECT optionally based on the QueryObject.
    /// For instance, Access prefers 'select top ...'.
    /// In this way, you can add a "top 10" for pagination within executions.
    /// </summary>
    protected virtual string GetSqlPrefixSelect(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
    {
      return "select";
    }

    /// <summary>
    /// Optional SQL statement to prefix a INSERT optionally based on the QueryObject.
    /// For instance, Access prefers 'insert into ...'.
    /// </summary>
    protected virtual string GetSqlPrefixInsert(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
    {
      // Insert always calls this with a null query object.
      return "insert into";
    }

    /// <summary>
    /// This tells nullable analysis that the result is never null when queryObject is not null.
    /// </summary>
    [return: NotNullIfNotNull("queryObject")]
    protected (string Clause, QueryObject QueryObject)[] GetQueryObjectSqlWhereClauses(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      QueryObject queryObject,
      bool allowSampling,
      bool allowStandardize)
    {
      // A null query object gives null rather than an empty array.
      if (queryObject == null)
      {
        return null;
      }

      // Each flattened query object yields one entry, in order. Each clause is paired with the
      // query object it came from, so its parameters can be fetched from that same object.
      var whereCombinations =
        FlattenQueryObject(owner, executionOptions, queryObject)
          .Select(
            qo =>
            {
              var where =
                GetQueryObjectSqlWhereClause(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  qo,
                  false,
                  allowSampling,
                  allowStandardize);

              // Null and empty clauses both become "", which means no filtering.
              if (string.IsNullOrEmpty(where))
              {
                // Nothing to filter => just use "".
                return (Clause: "", qo);
              }

              // Surrounding whitespace is removed, so " x = 1 " becomes "x = 1". Callers add their
              // own separating space.
              var whereStripped = where.Trim();

              return (Clause: whereStripped, qo);
            })
          .ToArray();

      return whereCombinations;
    }
  }
}
