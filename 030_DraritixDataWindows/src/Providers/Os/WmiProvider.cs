/*
 * Exposes WMI classes as read-only tables of a catalog and schema both named "WMI", reading their
 * instances with WQL select statements. Opening runs from OnOpen, which checks the database and
 * data container, through OpenProvider, which stores them, to AfterOpenProvider, which sets
 * IsOpened and registers the provider with the Manager. OnAfterOpenInternal then fills the logon
 * code, container id, language and user information from the local machine.
 * RegisterDataContainerMetadata adds a fixed list of Win32 classes as views whose columns come
 * from the class's properties, typed by DeterminePropertyTypeAsDotnetTypeName.
 * FetchYieldUnfilteredInternal queries an object only while IsOpened is true, converting each
 * property value with CastValue into pooled sparse-array rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Management;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data.Windows.Providers.Os
{
    /// <summary>
    /// Provider for WMI.
    /// </summary>
    public class WmiProvider
        : GenericConnectionDataProvider
    {
        #region Constants
        /// <summary>
        /// Shown catalog in connection metadata.
        /// </summary>
        private const string cCatalog = "WMI";

        /// <summary>
        /// Shown schema in connection metadata.
        /// </summary>
        private const string cSchema = "WMI";

        /// <summary>
        /// WQL wildcard, used whenever the selected columns cannot be narrowed down to a list of
        /// plain property names.
        /// </summary>
        private const string cPropertyAll = "*";
        #endregion Constants

        /// <summary>
        /// Constructor with connection string.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Execution step to hang on.</param>
        public WmiProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
          : base(owner, executionOptions, sqlExecutionStep)
        { }

        /// <inheritdoc/>
        protected override string MainCatalog
        {
            get
            {
                // Same constant as the catalog given to every default view in
                // RegisterDataContainerMetadata, so the metadata and the connection report the
                // same catalog.
                return
                    cCatalog;
            }
        }

        /// <inheritdoc/>
        public override string MainCategory => "Cloud";

        /// <inheritdoc/>
        public override Guid DiscoveryGroupId =>
            SerializableDatabaseGroup.GroupVariousDefaultId;

        /// <inheritdoc/>
        public override string DiscoveryGroupName =>
            "{res:fenladex_various}";

        /// <inheritdoc/>
        public override int DiscoveryGroupSortingOrder =>
            7000;

        /// <inheritdoc/>
        public override string DiscoveryGroupIconResourceName16 =>
            "various_16.png";

        /// <inheritdoc/>
        public override string DiscoveryGroupIconResourceName32 =>
            "various_32.png";

        /// <inheritdoc/>
        public override int DiscoveryDatabaseSortingOrder =>
            2080;

        /// <inheritdoc/>
        public override string Name =>
          "Wmi";

        /// <inheritdoc/>
        public override string ShortName =>
            "wmi";

        /// <inheritdoc/>
        public override string Abbreviation =>
            "wmi";

        /// <inheritdoc/>
        public override string Description =>
          "{res:fenladex_wmi_provider_description_text}";

        /// <inheritdoc/>
        public override string Documentation =>
            null;

        /// <inheritdoc/>
        public override string PlatformTechnicalDocumentationURL =>
            null;

        /// <inheritdoc/>
        public override string PlatformTechnicalSupportEmailAddress =>
            null;

        /// <inheritdoc/>
        public override string PlatformTechnicalSupportUrl =>
            null;

        /// <inheritdoc/>
        public override string PlatformTechnicalSupportPhoneNumber =>
            null;

        /// <inheritdoc/>
        public override string PlatformTechnicalSupportDiscordCommunity =>
            null;

        /// <inheritdoc/>
        public override string PlatformMarketplaceUrl =>
            null;

        /// <inheritdoc/>
        public override string PlatformFunctionalDocumentationURL =>
            null;

        /// <inheritdoc/>
        public override string PlatformFunctionalSupportEmailAddress =>
            null;

        /// <inheritdoc/>
        public override string PlatformFunctionalSupportUrl =>
            null;

        /// <inheritdoc/>
        public override string PlatformFunctionalSupportPhoneNumber =>
            null;

        /// <inheritdoc/>
        public override string PlatformFunctionalSupportDiscordCommunity =>
            null;

        /// <inheritdoc/>
        public override string DefaultUserLogonCode =>
            null;

        /// <inheritdoc/>
        public override string DefaultPassword =>
            null;

        /// <inheritdoc/>
        public override Editability UserLogonCodeMode => Editability.Hidden;

        /// <inheritdoc/>
        public override Editability PasswordMode => Editability.Hidden;

        /// <inheritdoc/>
        public override Guid DefaultConnectionId =>
          new Guid("F57E6708-2824-4911-9347-1387325D0C1D");

        /// <inheritdoc/>
        public override string UserLogOnCodeLabel =>
          null;

        /// <inheritdoc/>
        public override string PasswordLabel =>
          null;

        /// <inheritdoc/>
        public override string PasswordHint =>
          null;

        /// <inheritdoc/>
        public override string IconResourceName16 =>
          null;

        /// <inheritdoc/>
        public override string IconResourceName32 =>
          null;

        /// <inheritdoc/>
        public override string UserLogonCodeHint =>
          null;

        /// <inheritdoc/>
        public override string DocumentationURL =>
          null;

        /// <inheritdoc/>
        public override string DownloadImplementationURL =>
          null;

        /// <inheritdoc/>
        public override bool IsProductionUseAllowed => true;

        /// <inheritdoc/>
        public override bool IsPublicDataSource =>
            false;

        /// <inheritdoc/>
        public override bool IsCommunityEdition =>
            false;

        /// <inheritdoc/>
        public override bool IsInfluencerMaximumNumberOfJoins =>
            false;

        /// <inheritdoc/>
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        {
            // The base work runs first; the values below are then set on top of what it prepared.
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            // The logon code comes from the machine rather than from credentials, which fits the
            // hidden logon code and password modes declared above.
            SetUserLogOnCode
              (owner, executionOptions, DeviceInfoUtility.UserLogonCodeWithDomain);

            // The container id is passed as a delegate, so the machine name is read by the setter
            // when it needs it rather than here.
            SetDataContainerId(
              owner, executionOptions, () => DeviceInfoUtility.MachineNameFull);
            SetUserLanguageCode
              (owner
              , executionOptions
              , BaseSystemHelper.GetOSUserPreferredLanguageCode(owner, executionOptions)
              );

            // Must stay after the setters above, because the UserInformation is built from
            // GetUserLogOnCode and GetUserLanguageCode, which read back the values just stored;
            // moving it earlier would capture values from before this call.
            SetUserInformation
              (owner
              , executionOptions
              , new UserInformation
                    (owner
                    , executionOptions
                    , null
                    , GetUserLogOnCode(owner, executionOptions)
                    , GetUserLanguageCode(owner, executionOptions)
                    )
              );
        }

        /// <inheritdoc/>
        public override void OnOpen(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, Credentials credentials)
        {
            // Any failure, including one from the base open, ends in the catch below, which resets
            // the open flags before rethrowing.
            try
            {
                base.OnOpen(owner, executionOptions, sqlExecutionStep, database, dataContainer, credentials);

                // The type pattern both rejects a container of another type and binds it as a
                // SerializableDataContainer for OpenProvider; a null database fails here in the
                // same way.
                if (database is null || dataContainer is not SerializableDataContainer serializableDataContainer)
                {
                    throw new DraritixSystemException
                        (owner, executionOptions, "itgenwmr002"
                        , "Could not use data container."
                        );
                }

                // Only when OpenProvider has stored the database and container is
                // AfterOpenProvider asked to mark the provider open and register it.
                if (OpenProvider(owner, executionOptions, database, serializableDataContainer))
                {
                    // Check if open.
                    //
                    AfterOpenProvider(owner, executionOptions, sqlExecutionStep);
                }
            }
            catch (Exception ex)
            {
                // Both flags are cleared so that a failed open never leaves the provider reporting
                // itself as open, which would let FetchYieldUnfilteredInternal run queries.
                IsOpened = false;
                IsAfterOpened = false;

                if (dataContainer is SerializableDataContainer serializableDataContainer)
                {
                    // The provider name is attached only when the container has the expected type;
                    // for a null or other container nothing is added here.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions
                        , "draritix-wmi-sql-open-provider-name"
                        , serializableDataContainer.ProviderName
                        );
                }

                // Adds the base provider details and the OS version (see
                // AddProviderPropertiesToException below) before the exception leaves.
                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);
                // A bare throw keeps the original exception and stack trace, now carrying the
                // extra data entries.
                throw;
            }
        }

        private bool AfterOpenProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            try
            {
                // Name is the constant "Wmi" here, so in practice the test comes down to both
                // Database and DataContainer having been stored by OpenProvider.
                if (Database is not null &&
                    DataContainer is not null
                    && !string.IsNullOrEmpty(Name)
                    )
                {
                    // IsOpened is set before registration; FetchYieldUnfilteredInternal checks
                    // this flag and answers Incapable while it is false.
                    IsOpened = true;
                    Manager.RegisterAsActiveConnectionProvider(owner, executionOptions, this);
                }
                else
                {
                    // A provider that does not meet the criteria only logs a warning and stays
                    // closed; no exception is raised on this path.
                    DraritixTrace.WriteLine
                        (owner
                        , executionOptions
                        , $"Provider '{Name}' does not meet criteria to open the "
                          + "connection."
                        , "itgenwmr004"
                        , loggingLevel: LoggingLevel.Warning
                        );
                    IsOpened = false;
                    IsAfterOpened = false;
                }
            }
            catch (Exception ex)
            {
                // Failures during registration get the provider properties attached and are
                // rethrown to OnOpen, whose own catch then resets the flags.
                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);
                throw;
            }

            // Reports the state reached by the branch above: true after registration, false after
            // the warning.
            return IsOpened;
        }

        private bool OpenProvider
                (GlobalState owner, ExecutionOptions executionOptions
                , SerializableDatabase database, SerializableDataContainer serializableDataContainer
                )
        {
            // Both arguments must be present; otherwise nothing is stored and false is returned,
            // leaving any earlier Database and DataContainer in place.
            if (database is not null && serializableDataContainer is not null)
            {
                // These are the properties AfterOpenProvider checks next, so this assignment has
                // to happen before it runs.
                Database = database;
                DataContainer = serializableDataContainer;

                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        protected override (ActionResultStatus, YieldedResultSet)
            FetchYieldUnfilteredInternal(GlobalState owner
                , ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
                , EntityFieldCollection entityFields, QueryObject queryObject
                , ParameterList parameters
                , bool fetchSingle
                , bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            // Resolves the requested entity by its fully qualified name in the container metadata,
            // where the default views registered below live.
            var objectDefinition
                = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                    .GetObjectDefinitionByName
                        (owner, executionOptions, sqlExecutionStep
                        , entityFields.GetFullQualifiedName(owner, executionOptions)
                        );

            // The property pattern is false for a null definition and for any other schema, so
            // only objects in the "WMI" schema take this path; all others go to the base
            // implementation at the end.
            if (objectDefinition is { SchemaName: cSchema })
            {
                var OpenStatus
                    = ActionResultStatus.Successful;

                YieldedResultSet OpenResult;

                // Queries run only on an opened provider; otherwise the else branch returns
                // Incapable with no result set.
                if (IsOpened)
                {
                    // Build select statement with all columns in use.
                    //
                    var wmiColumns = ConstructWmiColumnList
                                        (owner, executionOptions, sqlExecutionStep
                                            , objectDefinition, queryObject
                                            );

                    // Builds plain WQL such as "select Name, ProcessId from Win32_Process", or
                    // "select * from Win32_Bios" when the columns could not be narrowed; the table
                    // name is inserted as it stands.
                    var objectQuery
                        = "select " + wmiColumns + " from " + objectDefinition.TableName;

                    // Limit the number of rows fetched, if possible.
                    //
                    long? maximumNumberOfRows =
                        (queryObject is null || queryObject.HasAnyFilter)
                            ? null
                            : queryObject.EffectiveMaximumNumberOfRows;

                    // Opens a READ session entry holding the WQL text; it is completed in the
                    // inner finally and disposed in the outer one, so timing and errors are
                    // recorded even when the query fails.
                    var sessionIO
                        = BeginSessionIO(
                            owner, executionOptions, sqlExecutionStep,
                            "READ", objectQuery, null, objectDefinition, null, parameters);

                    try
                    {
                      // These three stay null, null and false unless reached otherwise, so the
                      // finally block reports a failure whenever an exception escapes the row
                      // loop.
                      string errorMessage = null;
                      string errorCode = null;
                      bool okay = false;

                      // The rows may be enumerated lazily, so WMI errors can surface during the
                      // foreach below rather than here, which is why the loop sits inside the try.
                      var wmiRows = WmiUtility.GetWmiRows(owner, executionOptions, objectQuery);
                      // The result set starts with no fields; its column list is built from the
                      // first row that comes back.
                      ResultSet resultSet = new ResultSet(owner, executionOptions, Manager, "itgenwmr011", QueryTreeType.InternalProvider);

                      // All rows in the same collection; all need all the columns.
                      //
                      var pool = executionOptions.GetSparseArrayObjectPool();

                      // Marks the first row, whose properties define the result columns; later
                      // rows only contribute data.
                      bool first = true;

                      try
                      {
                        // A null row collection yields an empty result that is still reported as
                        // successful.
                        if (wmiRows is not null)
                        {
                          foreach (ManagementObject wmiRow in wmiRows)
                          {
                            // Each row gets its own sparse array, drawn from the shared pool and
                            // sized to this row's property count.
                            ISparseArray sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, wmiRow.Properties.Count, wmiRow.Properties.Count, pool);

                            // The index restarts for every row, so a value's slot matches the
                            // position of the column created from the first row's property in the
                            // same order.
                            int i = 0;

                            foreach (var propertyColumn in wmiRow.Properties)
                            {
                              if (first)
                              {
                                // Columns are named after the property names of the first row, in
                                // enumeration order; later rows are placed by position, not by
                                // name.
                                resultSet.Fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, propertyColumn.Name, position: i));
                              }

                              // The raw value is read by property name and converted to the type
                              // that its CIM type maps to, so values agree with the column types
                              // reported in the metadata.
                              var value = CastValue(owner, executionOptions, propertyColumn, wmiRow[propertyColumn.Name]);

                              sparseArray[i] = value;

                              i++;
                            }
                            
                            // Cleared after the first row's properties are done, so fields are
                            // never added twice.
                            first = false;

                            resultSet.Data.Add(sparseArray);

                            // With a limit of 10, the tenth row brings the count to 10, the
                            // message is traced and enumeration stops, leaving the remaining
                            // instances unread; with a filter or no query object the limit is null
                            // and every instance is read, since rows are filtered only later.
                            if (maximumNumberOfRows.HasValue && resultSet.Data.Count >= maximumNumberOfRows.Value)
                            {
                              // We are done.
                              //
                              DraritixTrace.WriteLine
                                  (owner
                                  , executionOptions
                                  , $"Requested number of rows {maximumNumberOfRows.Value:N0} has been fetched; the remaining instances of '{objectDefinition.TableName}' are not retrieved."
                                  , "itgenwmr013"
                                  , null
                                  , null
                                  , null
                                  , resultSet.Data.Count
                                  , LoggingLevel.Debug
                                  , null
                                  , null
                                  , objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                  );

                              break;
                            }
                          }
                        }

                        // Reached only after enumeration finished or stopped at the limit, so the
                        // session is marked successful only when all wanted rows were read.
                        okay = true;
                      }
                      catch (ManagementException wmiException)
                      {
                          // Message and code are captured before rethrowing so that the finally
                          // block can record them on the session.
                          errorMessage = wmiException.GetAllMessages(owner, executionOptions);
                          errorCode = wmiException.GetMessageCode(owner, executionOptions
                              , "itgenwmr003"
                              );

                          // An invalid class (for example a misspelled class name) becomes a
                          // ValidationException with a translated user message, keeping the WMI
                          // exception as its inner exception.
                          if (wmiException.ErrorCode==ManagementStatus.InvalidClass) {
                            throw new ValidationException
                              (owner, executionOptions
                              , "itgenwmr003"
                              , Helpers.Translations.GetTranslationOfKey
                                   (owner, executionOptions, "fenladex_sql_opr003_user_message"
                                   )
                              , null
                              , null
                              , null
                              , wmiException
                              );
                          }

                          // Every other WMI failure is rethrown unchanged after its details were
                          // captured.
                          throw;

                      }
                      finally
                      {
                        // Elapsed time in milliseconds since the session started, measured at
                        // completion whether the query succeeded or failed.
                        var duration
                            = (DateTime.UtcNow - sessionIO.StartedUtc).TotalMilliseconds;

                        // The duration is split into a CPU share and the rest as network time; if
                        // the multiplier were 0.25, a 200 ms query would record 50 ms CPU and 150
                        // ms network.
                        var durationCpu
                            = duration * BaseSystemHelper.DurationCpuMultiplierCpu;

                        var durationNetwork
                            = duration - durationCpu;

                        // Records the outcome, the estimated uncompressed size of the rows read,
                        // the length of the WQL text and the number of rows returned.
                        sessionIO.Complete
                            (owner
                            , executionOptions
                            , duration
                            , durationCpu
                            , durationNetwork
                            , 0
                            , okay
                            , null
                            , errorMessage
                            , errorCode
                            , null
                            , resultSet.Data.GetEstimateSizeBytesUncompressed(
                                  owner, executionOptions
                                  )
                            , objectQuery.Length
                            , 1
                            , resultSet.Data.Count
                        );
                      }

                      // Reached only when the inner try completed without an exception, since
                      // every catch path rethrows.
                      OpenStatus = ActionResultStatus.Successful;
                      // Converts the collected rows into the yielded form returned to the caller.
                      OpenResult = resultSet.ToYieldedResultSet(owner, executionOptions, Manager, this);
                    }
                    finally
                    {
                      // Disposal runs on both success and failure, after Complete has recorded the
                      // session.
                      sessionIO?.Dispose();
                    }
                }
                else
                {
                    // Not an exception: callers get Incapable with a null result set and a warning
                    // in the trace.
                    OpenStatus = ActionResultStatus.Incapable;

                    DraritixTrace.WriteLine
                        (owner
                        , executionOptions
                        , "Pass-through SQL action table not possible since " +
                          "provider not open."
                        , "itgenwmr008"
                        , loggingLevel: LoggingLevel.Warning
                        );

                    OpenResult = null;
                }

                return (OpenStatus, OpenResult);
            }

            // Objects outside the "WMI" schema, or with no definition found, are handled by the
            // base provider.
            return base.FetchYieldUnfilteredInternal(owner, executionOptions
                                                    , sqlExecutionStep, entityFields
                                                    , queryObject, parameters
                                                    , fetchSingle, fetchCountFirst
                                                    , pagingSteps, fetchCount
                                                    );
        }

        /// <inheritdoc/>
        protected override bool GetObjectDefinitionFields(GlobalState owner
                                , ExecutionOptions executionOptions
                                , SqlExecutionStep sqlExecutionStep
                                , ObjectDefinition objectDefinition
                                , ref int idCounter
                                , [NotNullWhen(true)]
                                    out DatabaseColumnDefinitionCollection result)
        {
            // A null definition is a caller error and fails immediately, before the base or WMI
            // lookup.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException
                    (owner, executionOptions
                    , "itgenwmr009"
                    , "The object definition is missing for the system table " +
                        "metadata retrieval."
                    );
            }

            // Fields the base implementation can supply take precedence; WMI is asked only when it
            // finds none.
            if (base.GetObjectDefinitionFields
                (owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter
                , out result)

               )
            {
                return true;
            }

            // Falls back to reading the columns from the WMI class named by the object's table
            // name.
            return GetWmiClassFields(owner, executionOptions, objectDefinition, out result);
        }

        /// <summary>
        /// The fields of the object's WMI class, read from the class's properties; false when it has none.
        /// </summary>
        private bool GetWmiClassFields(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, out DatabaseColumnDefinitionCollection result)
        {
          // The class is disposed by the using declaration when the method returns, on every path
          // including the exception paths.
          string className = objectDefinition.TableName;
          using ManagementClass manClass =
            WmiUtility.GetWmiClass(owner, executionOptions, className);

          // The out parameter is given an empty collection first, so it is assigned before any
          // exception can leave and before the loop adds columns.
          result = new DatabaseColumnDefinitionCollection();

            try
            {
              if (manClass is not null)
              {
                int columnIndex = 0;

                // One column per class property, numbered from zero in the order the class lists
                // them, each typed through the same mapping that CastValue uses for values.
                foreach (PropertyData propertyColumn in manClass.Properties)
                {
                  var dataTypeDotnet = DeterminePropertyTypeAsDotnetTypeName(owner, executionOptions, propertyColumn);
                  var dataTypeDatabase = DotnetDataType.DotnetDataTypeToDatabaseDataType(dataTypeDotnet);

                  result.Add(new DatabaseColumn(owner, executionOptions, columnIndex++, propertyColumn.Name, dataTypeDotnet, dataTypeDatabase));
                }

                // A class with no properties counts as not found, the same as a missing class.
                if (columnIndex > 0)
                {
                  return true;
                }
              }
            }
            catch (ManagementException ex)
            {
              // The class name is attached to the exception so failures show which class was asked
              // for.
              ex.Data.AddOrKeepUntyped(owner, executionOptions,
                  "draritix-wmi-class-name", className
              );
              // An invalid class becomes a ValidationException with the translated user message;
              // any other WMI error is rethrown as it is.
              if (ex.ErrorCode==ManagementStatus.InvalidClass) {
                throw new ValidationException
                  (owner, executionOptions
                    , "itgenwmr010"
                    , Helpers.Translations.GetTranslationOfKey
                        (owner, executionOptions, "fenladex_sql_opr003_user_message"
                        )
                    , null
                    , null
                    , null
                    , ex
                  );
              }

              throw;
            }
          
            // A missing class or one without properties ends here with a null result and false,
            // honouring the NotNullWhen(true) contract of the caller.
            result = null;

            return false;
        }
        
        /// <summary>
        /// Determines the WQL list of properties to select from the columns in use.
        /// </summary>
        /// <param name="owner">For tracing and disposing.</param>
        /// <param name="executionOptions">For tracing and disposing.</param>
        /// <param name="sqlExecutionStep">The SQL statement in use.</param>
        /// <param name="objectDefinition">The data definition in use.</param>
        /// <param name="queryObject">Serializable query object.</param>
        /// <returns>Comma-separated property names for use with WMI WQL, or all properties.</returns>
        private static string ConstructWmiColumnList(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            QueryObject queryObject)
        {
          // A null query object and an empty field list both lead to selecting all properties.
          DatabaseColumnList extractPropertiesInUseFromTree = queryObject?.FieldsInUse;

          if (extractPropertiesInUseFromTree is null || extractPropertiesInUseFromTree.Count == 0)
          {
            return cPropertyAll;
          }

          List<string> properties = new List<string>(extractPropertiesInUseFromTree.Count);

          foreach (DatabaseColumn property in extractPropertiesInUseFromTree)
          {
            // One unusable name cancels the narrowing for the whole query: for example, "Name" and
            // "ProcessId" pass, but "Name Value" or "a-b" makes the statement fall back to "*".
            if (string.IsNullOrEmpty(property.Name) || !IsPlainPropertyName(property.Name))
            {
              DraritixTrace.WriteLine
                  (owner
                  , executionOptions
                  , $"The columns in use of '{objectDefinition.TableName}' are not narrowed down: '{property.Name}' is not a plain WMI property name."
                  , "itgenwmr012"
                  , null
                  , null
                  , null
                  , null
                  , LoggingLevel.Debug
                  , null
                  , null
                  , objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                  );
                return cPropertyAll;
            }

            // Names are kept in the order of the fields in use and are not checked for duplicates.
            properties.Add(property.Name);
          }

          // Traces the narrowed column list together with its count before the list is returned.
          DraritixTrace.WriteLine
              (owner
              , executionOptions
              , $"Narrowed the WQL statement of '{objectDefinition.TableName}' down to the {properties.Count:N0} columns in use: {string.Join(", ", properties)}."
              , "itgenwmr012"
              , null
              , null
              , null
              , properties.Count
              , LoggingLevel.Debug
              , null
              , null
              , objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
              );

          // Joined with comma and space, for example "Name, ProcessId", ready to be placed between
          // "select" and "from".
          return string.Join(", ", properties);
        }

        /// <summary>
        /// Accepts names that start with a letter or underscore followed by letters, digits or
        /// underscores, for example "_Path" or "Caption2" but not "2x"; it reads name[0], so
        /// callers must rule out empty strings first, as ConstructWmiColumnList does.
        /// </summary>
        private static bool IsPlainPropertyName(string name)
        {
          // char.IsLetter accepts any Unicode letter, not only ASCII letters.
          if (!char.IsLetter(name[0]) && name[0] != '_')
          {
            return false;
          }
          for (int i = 1; i < name.Length; i++)
          {
            if (!char.IsLetterOrDigit(name[i]) && name[i] != '_')
            {
              return false;
            }
          }
          return true;
        }

        /// <summary>
        /// Cast a value to a type consistent with the defined type by WMI.
        /// </summary>
        /// <param name="owner">For debugging and disposing.</param>
        /// <param name="executionOptions">For debugging and disposing.</param>
        /// <param name="propertyData">Property information aka column information.</param>
        /// <param name="value">Current value.</param>
        /// <returns>A value consistent with the column data type.</returns>
        private object CastValue(GlobalState owner, ExecutionOptions executionOptions, PropertyData propertyData, Object value)
        {
          // Null WMI values stay null, whatever the property type.
          if (value is null)
          {
              return null;
          }
          var typeDotnet = DeterminePropertyTypeAsDotnetTypeName(owner, executionOptions, propertyData);

          // String-mapped properties include arrays, CIM date-times, objects and references, so
          // their values are stored as text.
          if (typeDotnet=="string")
          {
              if (value is Array valueAsArray)
              {
                // Array elements are joined with a comma and a space, so a two-element array
                // becomes one text value instead of a nested array.
                return StringifyFormat.JoinNull(", ", valueAsArray.Cast<object>().ToArray());
              }
              // Values already typed as string are returned as they are; anything else falls back
              // to its ToString text.
              return (value as string) ?? value.ToString();
          }
            // Resolves the mapped type name, such as "uint16", to a runtime type for the
            // comparison and conversion below.
            var type = DotnetDataType.GetType(owner, executionOptions, typeDotnet, false);
            
            // When WMI already returns the mapped type, the value is returned without conversion.
            if (value.GetType() == type)
            {
                return value;
            }

            // Other values are converted to the mapped type with the invariant culture; for
            // example a CIM UInt8 value, mapped to "uint16", is widened here instead of being
            // returned as is.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

      /// <summary>
      /// Determines the type as a Dotnet type name. For example, when the property is a
      /// 16 bit signed integer, the result is '<code>int16</code>'. Arrays result in '<code>string</code>'.
      /// </summary>
      /// <param name="owner">For debugging and disposing.</param>
      /// <param name="executionOptions">For debugging and disposing.</param>
      /// <param name="propertyData">Property information aka column information.</param>
      /// <returns>Type.</returns>
      private string DeterminePropertyTypeAsDotnetTypeName(GlobalState owner, ExecutionOptions executionOptions, PropertyData propertyData)
      {
          // The array check comes before the type switch, so an array of any CIM type, numbers
          // included, maps to "string" to match the joined text that CastValue produces.
          if (propertyData.IsArray)
          {
              return "string";
          }

          switch (propertyData.Type)
          {
              case CimType.String:
                  return "string";
              case CimType.Char16:
                  return "char";
              // Eight-bit integers map to the sixteen-bit names, signed and unsigned alike.
              case CimType.UInt8:
                  return "uint16";
              case CimType.UInt16:
                  return "uint16";
              case CimType.UInt32:
                  return "uint32";
              case CimType.UInt64:
                  return "uint64";
              case CimType.SInt8:
                  return "int16";
              case CimType.SInt16:
                  return "int16";
              case CimType.SInt32:
                  return "int32";
              case CimType.SInt64:
                  return "int64";
              case CimType.Real32:
                  return "float";
              case CimType.Real64:
                  return "double";
              case CimType.Boolean:
                  return "boolean";
              // Date-times, embedded objects, references and any type not listed are all reported
              // as text.
              case CimType.DateTime:
                  return "string";
              case CimType.Object:
                  return "string";
              case CimType.Reference:
                  return "string";
              default:
                  return "string";
          }
        }

        #region Schema Metadata
        #region Partitions
        /// <inheritdoc />
        public override bool SupportsPartitions => false;

        /// <inheritdoc />
        public override bool SupportsNoSelectedPartitions => false;

        /// <inheritdoc />
        public override bool SupportsMultipleSelectedPartitions => false;

        /// <inheritdoc />
        public override bool IsDataModelStatic => true;


        #endregion Partitions

        #region Metadata Retrieval
        /// <inheritdoc />
        public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached
                        (GlobalState owner
                        , ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable
                        )
        {
          // Partitions are not supported, so a PartitionInfo without partition details is returned
          // as successful on every call.
          return
                (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null)
                );

        }

        /// <inheritdoc/>
        protected override void RegisterDataContainerMetadata
                (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection,
                 DataContainerMetadata dataContainerMetadata
                )
        {
          // Base registrations are added first; the defaults below are added only for names still
          // missing, so any object already registered keeps its definition.
          base.RegisterDataContainerMetadata(
              owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata
              );

          // Each class name serves as object name, table name and display name of its view; the
          // fetch path queries WMI with it directly.
          string[] defaultObjects =
            [
              "Win32_bios",
              "Win32_ClassInfoAction",
              "Win32_COMApplication",
              "Win32_COMApplicationSettings",
              "Win32_DMAChannel",
              "Win32_FileSpecification",
              "Win32_GroupUser",
              "Win32_IP4RouteTable",
              "Win32_LocalTime",
              "Win32_MoveFileAction",
              "Win32_NTEventlogFile",
              "Win32_PageFileSetting",
              "Win32_ProcessTrace",
              "Win32_ProcessStartTrace",
              "Win32_ProcessStopTrace",
              "Win32_PerfFormattedData_PerfOS_Memory",
              "Win32_PerfFormattedData_TapiSrv_Telephony",
              "Win32_PerfFormattedData_usbhub_USB",
              "Win32_PerfFormattedData_PerfOS_Processor",
              "Win32_PerfRawData_ESENT_DatabaseInstances",
              "Win32_PerfRawData_NETFramework_NETCLRMemory",
              "Win32_PerfRawData_PerfOS_System",
              "Win32_PerfRawData_RemoteAccess_RASPort",
              "Win32_PerfRawData_Tcpip_IPv4",
              "Win32_PnPDevice",
              "Win32_Process",
              "Win32_Refrigeration",
              "Win32_SystemSetting",
              "Win32_TimeZone",
              "Win32_Volume",
              "Win32_WMISetting",
              "Win32_Fan",
              "Win32_HeatPipe",
              "Win32_Keyboard",
              "Win32_DiskDrive",
              "Win32_NetworkAdapter",
              "Win32_NetworkAdapterConfiguration",
              "Win32_Printer",
              "Win32_Perf",
              "Win32_Desktop",
              "Win32_Environment",
              "Win32_UserDesktop",
              "Win32_SystemDriver",
            ]   ;

          // One delegate is shared by all default views; columns are read from WMI through
          // GetViewFields when a view's fields are needed, not while registering.
          var getViewFieldsDelegate
            = new GetViewFieldsDelegate
                (GetViewFields
                );

          foreach (var objectName in defaultObjects)
          {
            // Duplicate names are skipped instead of raising or replacing an existing definition.
            if (!dataContainerMetadata.ContainsKey(objectName))
            {
              // Catalog and schema are both "WMI", which is what FetchYieldUnfilteredInternal
              // checks before querying WMI for these views.
              dataContainerMetadata.Add
                (owner,
                 executionOptions, sqlExecutionStep, objectName,
                 new ViewObjectDefinition
                     (owner,
                      executionOptions,
                      cCatalog, cSchema, objectName,
                      "system view",
                      "System view used for automation",
                      objectName,
                      null, null, objectName, objectName,
                      null, null, null, null, true, false, false, false, null, null, null, false, null, null, null, null, null, null,
                      getFieldsFunc: getViewFieldsDelegate
                     )
                );
            }
          }
        }
        #endregion Metadata Retrieval
        #endregion Schema Metadata

        /// <summary>
        /// The fields of a default view: those of its WMI class.
        /// </summary>
        private DatabaseColumnDefinitionCollection GetViewFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
        {
            // The boolean result is not used; a missing class, or one without properties, gives a
            // null collection to the caller.
            GetWmiClassFields(owner, executionOptions, objectDefinition, out DatabaseColumnDefinitionCollection result);
            return result;
        }

        /// <inheritdoc/>
        protected override void AddProviderPropertiesToException(
                                    GlobalState owner
                                    , ExecutionOptions executionOptions
                                    , SqlExecutionStep sqlExecutionStep
                                    , ExecutionStatistics executionStatistics
                                    , Exception ex)
        {
            // The base properties are added first; the OS version is added on top of them.
            base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

            try
            {
                // Records the OS version on the exception, since the available WMI classes and
                // properties can differ between Windows versions.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-wmi-os-version", BaseSystemHelper.GetOSVersion(owner, executionOptions));
            }
            catch (Exception exProperties)
            {
                // A failure while gathering these details is logged and swallowed, so the caller
                // still rethrows the original exception rather than this secondary one.
                DraritixTrace.WriteLine
                    (owner
                    , executionOptions
                    , $"Silently ignored exception during determination of " +
                      $"user-friendly exception: {exProperties}"
                    , "itgenwmr007"
                    , loggingLevel: LoggingLevel.Debug
                    )
                    ;

                // The secondary error text is stored on the original exception, keeping it visible
                // where the error is reported.
                ex.Data.AddOrKeepUntyped(owner, executionOptions
                    , "draritix-wmi-add-properties-error", exProperties.ToString()
                    );
            }
        }
    }
}
