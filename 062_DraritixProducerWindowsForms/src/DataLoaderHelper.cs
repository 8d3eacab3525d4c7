/*
 * Reads column metadata and row data for a DataSourceInfo through the connection manager of the
 * current DataContext. Both methods pick a route in the same order. A non-empty SqlStatement wins.
 * Otherwise the TableName is used, through the provider found by DataContainerAlias when an alias
 * is set, or through the connection manager directly when it is not. GetColumns returns null when
 * the source is null or has no statement or table. GetDataForSource throws for a null source. A
 * missing provider, an unsuccessful status or an empty metadata result raises a
 * DraritixSystemException, each with its own code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public static class DataLoaderHelper
  {
    /// <summary>
    /// Returns a list of columns. On the SQL route this is the query metadata's Fields as given. On
    /// the table routes each field is passed through Clone with the caller's owner and options.
    /// </summary>
    public static List<DatabaseColumn> GetColumns(GlobalState    owner,
                                                  ExecutionOptions executionOptions,
                                                  DataSourceInfo dataSource)
    {
      // The connection manager is only requested inside this block, so a null dataSource returns
      // null without touching the DataContext.
      if (dataSource != null)
      {
        var connectionManager = DataContext.
                                  Current.
                                  GetConnectionManager(owner, executionOptions);

        // If both SqlStatement and TableName are set, only the statement is inspected, and
        // nameof(GetColumns) is passed as the last argument of the metadata call.
        if (!string.IsNullOrEmpty(dataSource.SqlStatement))
        {
          var sqlMetadata = connectionManager.
                            GetQueryMetadata(owner,
                                             executionOptions,
                                             null,
                                             null,
                                             dataSource.SqlStatement,
                                             null,
                                             nameof(GetColumns)).
                            Fields;

          // These fields are returned without Clone, unlike the table routes below.
          return sqlMetadata.ToList();
        }

        if (!string.IsNullOrEmpty(dataSource.TableName))
        {
          // With an alias, the metadata comes from the active provider registered under that
          // alias; the final true is passed to that lookup.
          if (!string.IsNullOrEmpty(dataSource.DataContainerAlias))
          {
            var provider = connectionManager.
                           GetActiveProviderByConnectionAlias(owner,
                                                              executionOptions,
                                                              dataSource.DataContainerAlias,
                                                              true);

            if (provider != null)
            {
              (ActionResultStatus actionResultStatus, DataContainerColumnMetadata metaDataDefinitionPerAlias, string, string, string) objectMetadataResult = provider.
                                         GetObjectMetadata(owner,
                                                           executionOptions,
                                                           null,
                                                           dataSource.TableName,
                                                           false);

              // Of the five-element result, only the status and the per-alias metadata are used. A
              // non-success status stops here with itgenmcl001.
              if (!objectMetadataResult.actionResultStatus.IsSuccessState())
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenmcl001", $"Retrieving metadata for '{dataSource.TableName}' with alias '{dataSource.DataContainerAlias}' was not succesful.");
              }

              // Only the first entry's Value is used; any further entries are ignored.
              var metaData = objectMetadataResult.metaDataDefinitionPerAlias.FirstOrDefault().Value;

              if (metaData != null)
              {
                return
                  metaData.
                    GetFields(owner,
                              executionOptions,
                              null).
                    Select(c => c.Clone(owner, executionOptions)).
                    ToList();
              }

              // Reached when the first entry holds no metadata.
              throw new DraritixSystemException(owner, executionOptions, "itgenmcl002", $"Retrieving metadata for '{dataSource.TableName}' with alias '{dataSource.DataContainerAlias}' did not yield an object.");
            }

            // Reached when no active provider matches the alias.
            throw new DraritixSystemException(owner, executionOptions, "itgenmcl003", $"Could not find the provider when retrieving metadata for '{dataSource.TableName}' with alias '{dataSource.DataContainerAlias}'.");
          }
          else
          {
            // Without an alias, the connection manager resolves the table itself. Again only the
            // first result's Value is kept, and null leads to itgenmcl004.
            var metaData =
              connectionManager.
                GetObjectMetadata(owner,
                                  executionOptions,
                                  null,
                                  dataSource.TableName,
                                  nameof(GetColumns)).
                FirstOrDefault().
                Value;

            if (metaData != null)
            {
              return
                metaData.
                  GetFields(owner,
                            executionOptions,
                            null).
                  Select(c => c.Clone(owner, executionOptions)).
                  ToList();
            }

            throw new DraritixSystemException(owner, executionOptions, "itgenmcl004", $"Retrieving metadata for '{dataSource.TableName}' did not yield an object.");
          }
        }

        // A source with neither SqlStatement nor TableName gives null rather than an empty list,
        // so callers must handle null.
        return null;
      }

      return null;
    }

    /// <summary>
    /// Returns a yielded result set for the source, with the same statement-then-table precedence
    /// as GetColumns. Table loads run under options cloned from executionOptions, with the source's
    /// Partitions applied.
    /// </summary>
    public static YieldedResultSet GetDataForSource(GlobalState    owner,
                                                    ExecutionOptions executionOptions,
                                                    DataSourceInfo source)
    {
      // Unlike GetColumns, a null source is an error here and not a null result.
      if (source == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenmcl005", "Source not set.");
      }

      ActionResultStatus resultStatus;

      YieldedResultSet resultSet;

      var connectionManager = DataContext.
                                Current.
                                GetConnectionManager(owner, executionOptions);

      if (!string.IsNullOrEmpty(source.SqlStatement))
      {
        // The statement is passed straight through; Partitions, TableName and the alias play no
        // part on this route.
        resultSet = connectionManager.
                      PassthroughSqlActionTableYield(owner,
                                                     executionOptions,
                                                     source.SqlStatement,
                                                     null);
      }
      else
      {
        // Built from TableName alone, with every other constructor argument null.
        var dataSelectFieldCollection =
          new DynamicEntityFieldCollection(source.TableName,
                                           null,
                                           null,
                                           null,
                                           null);

        // Partitions is set on the clone returned here and not on the caller's executionOptions.
        var loadExecutionOptions = executionOptions.
                                     Clone(owner,
                                           executionOptions,
                                           nameof(GetDataForSource));

        loadExecutionOptions.Partitions = source.Partitions;

        // Both fetch routes below receive a null query object and an empty ParameterList.
        QueryObject queryObject = null;

        var parameters = new ParameterList();

        if (!string.IsNullOrEmpty(source.DataContainerAlias))
        {
          // The provider lookup uses the original executionOptions, while the fetch itself uses
          // loadExecutionOptions.
          var provider = connectionManager.
                         GetActiveProviderByConnectionAlias(owner,
                                                            executionOptions,
                                                            source.DataContainerAlias,
                                                            true);

          if (provider != null)
          {
            (resultStatus, resultSet) = provider.
                                          FetchYieldUnfiltered(owner,
                                                               loadExecutionOptions,
                                                               null,
                                                               dataSelectFieldCollection,
                                                               queryObject,
                                                               parameters,
                                                               false,
                                                               false,
                                                               0,
                                                               false);

            // The result set leaves this branch only after a successful status; otherwise
            // itgenmcl006 is thrown.
            if (!resultStatus.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenmcl006", "Retrieving data was not successful, but didn't return an exception either.");
            }
          }
          else
          {
            // An alias that resolves to no active provider fails here, instead of falling back to
            // the connection manager.
            throw new DraritixSystemException(owner, executionOptions, "itgenmcl007", $"Provider not found by its alias '{source.DataContainerAlias}'.");
          }
        }
        else
        {
          // Without an alias, the connection manager fetches directly. This call returns the
          // result set alone, with no status to inspect.
          resultSet = connectionManager.
                        FetchYieldUnfiltered(owner,
                                             loadExecutionOptions,
                                             null,
                                             dataSelectFieldCollection,
                                             queryObject,
                                             parameters,
                                             false,
                                             false,
                                             0);
        }
      }

      // Every path that reaches this line has assigned resultSet on exactly one of the three
      // routes.
      return resultSet;
    }
  }
}
