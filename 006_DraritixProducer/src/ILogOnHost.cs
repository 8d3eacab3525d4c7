/*
 * Extends the database definition helper with opening discovery and repairing a favorite, each
 * returning a bool.
 */
using Draritix.Basics;

namespace Draritix.Producer;

public interface ILogOnHost : IDatabaseDefinitionHelper
{
    bool OpenDiscovery(GlobalState owner, ExecutionOptions executionOptions);

    bool RepairFavorite(GlobalState owner, ExecutionOptions executionOptions, FavoriteDatabaseEntry favorite);
}
