/*
 * Extends table definitions after metadata loading: every table in the default catalog that
 * already has a Created or Modified column gains a matching UTC datetime column, and
 * partition-specific tables also gain division fields. Each added UTC column computes its value
 * per row from the row's JSON token, which is validated before conversion.
 */
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provides access to Exact Online through REST.
/// </summary>
public partial class ExactOnlineRestProvider
: ODataV2WithOAuthProviderBase
, IDocumentManagement
, IDataProvider
, DrabeDexProvider
, IBasicProviderInfo
, IDmlProvider
{
  #region Private methods

    private void AddDivisionNameToPartitionSpecificTables(
      GlobalState                    owner,
      ExecutionOptions               executionOptions,
      SqlExecutionStep               sqlExecutionStep,
      DataContainerMetadata          dataContainerMetadata,
      string                         defaultCatalog
    )
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Add division information to all Exact Online REST partitioned tables.", "itgenexl185");

      // Only tables whose catalog equals defaultCatalog are visited; tables in other catalogs are
      // left unchanged.
      foreach (ObjectDefinition objectDefinition in dataContainerMetadata.Select(ba => ba.Value).Where(ba => ba.CatalogName == defaultCatalog))
      {
        DatabaseColumnDefinitionCollection  fields   = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
        // A null result means the table has no Created column, so no UTC creation column is added
        // for it.
        DatabaseColumn?                     created  = fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "Created", true);

        if (created != null)
        {
          // The value delegate ignores most of its arguments and converts only the validated JSON
          // token; the label resource and description are fixed for this column.
          AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            CreatedUtcFieldName,
            "datetime",
            true,
            null,
            null,
            null,
            null,
            null,
            "{res:fenladex_created_utc}",
            null,
            (ownerIn, executionOptionsIn, _, objectDefinitionIn, jsonValueRef, name, _, namedArray, _, _) =>
            GetValueCreatedUtc(
              ownerIn,
              executionOptionsIn,
              ValidateToken(
                ownerIn,
                executionOptionsIn,
                jsonValueRef)),
              false,
              null,
              "Creation date in UTC."
            );
        }

        // Checked independently of Created, so a table may gain either, both or neither UTC
        // column.
        DatabaseColumn? modified = fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "Modified", true);

        if (modified != null)
        {
          // Unlike the creation column, the modified conversion also receives the row's named
          // array alongside the validated token.
          AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            ModifiedUtcFieldName,
            "datetime",
            true,
            null,
            null,
            null,
            null,
            null,
            "{res:fenladex_modified_utc}",
            null,
            (ownerIn, executionOptionsIn, _, objectDefinitionIn, jsonValueRef, name, _, namedArray, _, _) =>
            GetValueModifiedUtc(
              ownerIn,
              executionOptionsIn,
              ValidateToken(
                ownerIn,
                executionOptionsIn,
                jsonValueRef),
              namedArray),
              false,
              null,
              "Last modified date in UTC."
            );
        }

        // Division fields are added after the UTC columns, and only for tables flagged as
        // partition-specific.
        if (objectDefinition.IsPartitionSpecific)
        {
          AddDivisionFields(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, objectDefinition);
        }
      }
    }

  #endregion Private methods
}
