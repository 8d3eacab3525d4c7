using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenArch;

/// <summary>
/// Provider for access to Open Archieven.
/// </summary>
public partial class OpenArchProvider : JsonProviderFromHttpBase
{
  private const string ArchivesTableName = "openarch_archives";
  private const string PersonsTableName = "openarch_persons";
  private const string TranscriptionInventoriesTableName = "openarch_transcription_inventories";

  /// <summary>
  /// The description of the link from a source type to the list of source types.
  /// </summary>
  private const string SourceTypeListDescription = "The source type as the list of source types spells it; 43 of the 45 source types of the records checked are in the union of the lists of the 209 archives, two are spelled differently (a soft hyphen, and 'Memories van successie'). The list is empty without an archive code.";

  /// <summary>
  /// The description of the link from an event type to the list of event types.
  /// </summary>
  private const string EventTypeListDescription = "The event type as the list of event types spells it; 31 of the 32 event types of the records checked are in the union of the lists of the 209 archives, 'Begrafenis' is not. The list is empty without an archive code.";
  private const string ProviderCode = "OPENARCH";
  private const string ArchiveCode = "OPENARCH";

  /// <summary>
  /// The default API URI of the platform.
  /// </summary>
  internal const string ApiBaseUrl = "https://api.openarchieven.nl/1.1/";

  /// <summary>
  /// The API URI of the previous version of the platform.
  /// </summary>
  internal const string LegacyApiBaseUrl = "https://api.openarch.nl/1.0/";

  private const int PageSize = 100;

  /// <summary>
  /// Adds the foreign keys between the tables to the metadata.
  /// </summary>
  /// <param name="globalState">The generic processing related data.</param>
  /// <param name="executionOptions">Execution options for the current execution.</param>
  /// <param name="sqlExecutionStep">Execution step in the overall execution.</param>
  /// <param name="metadata">The metadata to adapt.</param>
  private void AddForeignKeys(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata)
  {
    // Each tuple holds the source table, source column, target table, target column and the
    // finding. The suffix "_cnd" keeps these names apart from the "_txt" list keys, even when both
    // start at the same column. Overlap is used because only part of the values was found to
    // match.
    var archiveKeys = from f in ForeignKeys
                      select (
                        f.Item1,
                        new ForeignKeyDefinition(
                          $"{f.Item1}_{f.Item2}_{f.Item3}_cnd",
                          new[] { f.Item2 },
                          "OPENARCH",
                          f.Item3,
                          new[] { f.Item4 },
                          KeyGuarantee.Declared,
                          ForeignKeyKind.Candidate,
                          "Not stated by the platform; found on the data of the live platform on 2026-10-31: " + f.Item5 + "."
                        )
                      );

    // Unlike the archive links, these are Defined keys and carry their description unchanged, such
    // as SourceTypeListDescription.
    var listKeys = from f in ListForeignKeys
                   select (
                     f.Item1,
                     new ForeignKeyDefinition(
                       $"{f.Item1}_{f.Item2}_{f.Item3}_txt",
                       new[] { f.Item2 },
                       "OPENARCH",
                       f.Item3,
                       new[] { f.Item4 },
                       KeyGuarantee.Declared,
                       ForeignKeyKind.Textual,
                       f.Item5
                     )
                   );

    // Grouping by table is needed because each assignment replaces a table's ForeignKeys. Setting
    // the archive keys and the list keys separately would drop the first set.
    foreach (var tableKeys in from f in archiveKeys.Concat(listKeys)
                              group f by f.Item1)
    {
      ObjectDefinition objectDefinition = metadata.GetObjectDefinitionByName(globalState, executionOptions, sqlExecutionStep, "OPENARCH", "OPENARCH", tableKeys.Key);
      // A table not present in the metadata gets no keys and raises no error.
      if (objectDefinition == null)
        continue;
      objectDefinition.ForeignKeys = tableKeys.Select((
        f => f.Item2
      )).ToArray();
    }
  }

  /// <summary>
  /// AddForeignKeys repeats this value as a literal instead of reading this property.
  /// </summary>
  protected override string MainCatalog {
    get { return "OPENARCH"; }
  }
}
