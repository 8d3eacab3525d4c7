using System.Collections.ObjectModel;

namespace Draritix.UniversalSQL.Server.DataModel.Catalog;

/// <summary>
/// A fixed list of the catalog that cannot be changed through the list.
/// </summary>
internal sealed class ReadOnlyArray<T>(T[] items) : ReadOnlyCollection<T>(items);
