using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;

namespace Draritix.Producer;

/// <summary>
/// The pick and refresh logic of the tiles of the Server Connections window: several definitions can share
/// a merged name, which definition a tile shows.
/// </summary>
public static class DatabaseTileDefinitions
{
  /// <summary>
  /// Picks the definition a tile shows: the definition of the file of the tile if it still has one, otherwise a
  /// definition which wins its location in the merge, otherwise the first (in merge order).
  /// </summary>
  public static SerializableDatabase? Pick(String? tileFileNamePath, IReadOnlyList<SerializableDatabase> candidates, IReadOnlyList<DefinedDatabaseLocation> locations)
  {
    // An empty list means the merged name no longer exists, which Refresh reports as false.
    if (candidates.Count == 0)
    {
      return null;
    }

    if (!string.IsNullOrEmpty(tileFileNamePath))
    {
      // Staying with the tile's own file keeps the tile stable when another file also defines the
      // same name.
      var sameFile= candidates.FirstOrDefault(a => string.Equals(a.SourceFileNamePath, tileFileNamePath, StringComparison.OrdinalIgnoreCase));

      if (sameFile != null)
      {
        return sameFile;
      }
    }

    foreach (var candidate in candidates)
    {
      // A candidate qualifies only if a winning location matches both its file and its name,
      // compared without case.
      if (locations.Any(a => a.WinsMerge && string.Equals(a.FileNamePath, candidate.SourceFileNamePath, StringComparison.OrdinalIgnoreCase) && string.Equals(a.Database.Name, candidate.Name, StringComparison.OrdinalIgnoreCase)))
      {
        return candidate;
      }
    }

    // The first candidate is the one earliest in merge order, as the list is passed in.
    return candidates[0];
  }

  /// <summary>
  /// Refreshes a tile from the latest configuration: finds the definition with the same merged name and picks its
  /// definition and location.
  /// Returns false in case no definition with that name exists any more.
  /// </summary>
  public static Boolean Refresh(GlobalState owner, ExecutionOptions executionOptions, ConnectionItem tile, IEnumerable<SerializableDatabaseGroup> groups, IReadOnlyList<DefinedDatabaseLocation> locations, Func<SerializableDatabase, String> nameOf)
  {
    var candidates= groups.SelectMany(a => a.Databases).Where(a => string.Equals(nameOf(a), tile.Name, StringComparison.OrdinalIgnoreCase)).ToList();

    var pickedDatabase= Pick(tile.Database?.SourceFileNamePath, candidates, locations);

    if (pickedDatabase == null)
    {
      return false;
    }

    // Compared by reference: a reloaded configuration yields new objects, so even an unchanged
    // file replaces the tile's definition and logs the switch.
    if (!ReferenceEquals(pickedDatabase, tile.Database))
    {
      tile.ReplaceDatabase(pickedDatabase);

      DraritixTrace.WriteLine(owner, executionOptions, $"The tile '{tile.Name}' now shows the definition in '{pickedDatabase.SourceFileNamePath}'.", "itgenadl028", LoggingLevel.Warning);
    }

    return true;
  }
}
