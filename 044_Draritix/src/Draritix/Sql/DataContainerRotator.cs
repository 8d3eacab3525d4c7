namespace Draritix.Sql.V1;

using System.Linq;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// The data containers a table is read from or written to, named after the table with @alias or
/// @(alias, alias, ...): each use takes the next of them in turn.
/// </summary>
internal abstract class DataContainerRotator
{
    /// <summary>
    /// The aliases of the data containers, for messages.
    /// </summary>
    public abstract string DataContainerAlias { get; }

    /// <summary>
    /// The data container to use now, with its provider.
    /// </summary>
    public abstract RotatedDataContainer GetNext(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager);

    /// <summary>
    /// The active provider of the alias.
    /// </summary>
    protected static RotatedDataContainer GetDataContainer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string alias)
    {
        return new RotatedDataContainer(alias, manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, alias, true));
    }

    /// <inheritdoc />
    public override string ToString() => DataContainerAlias;
}

/// <summary>
/// One data container, named with @alias.
/// </summary>
internal sealed class DataContainerRotatorFixed : DataContainerRotator
{
    private readonly string alias;

    public DataContainerRotatorFixed(GlobalState owner, ExecutionOptions executionOptions, string alias)
    {
        if (string.IsNullOrEmpty(alias))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql904", "A data container needs an alias.");
        }

        this.alias = alias;
    }

    /// <inheritdoc />
    public override string DataContainerAlias => alias;

    /// <inheritdoc />
    public override RotatedDataContainer GetNext(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager)
        => GetDataContainer(owner, executionOptions, sqlExecutionStep, manager, alias);
}

/// <summary>
/// Data containers shared in turn, named with @(alias, alias, ...).
/// </summary>
internal sealed class DataContainerRotatorShared : DataContainerRotator
{
    private readonly string[] aliases;

    private int next = -1;

    public DataContainerRotatorShared(GlobalState owner, ExecutionOptions executionOptions, string[] aliases)
    {
        if (aliases == null || aliases.Length == 0)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql905", "A rotator needs at least one data container.");
        }

        this.aliases = aliases;
    }

    /// <inheritdoc />
    public override string DataContainerAlias => string.Join(", ", aliases);

    /// <inheritdoc />
    public override RotatedDataContainer GetNext(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager)
    {
        var index = (int)((uint)Interlocked.Increment(ref next) % (uint)aliases.Length);

        return GetDataContainer(owner, executionOptions, sqlExecutionStep, manager, aliases[index]);
    }
}

/// <summary>
/// A data container taken from a rotator, with its provider.
/// </summary>
internal sealed class RotatedDataContainer
{
    public RotatedDataContainer(string dataContainerAlias, IDataProvider provider)
    {
        DataContainerAlias = dataContainerAlias;
        Provider           = provider;
    }

    /// <summary>
    /// Alias of the data container.
    /// </summary>
    public string DataContainerAlias { get; }

    /// <summary>
    /// Active provider of the data container.
    /// </summary>
    public IDataProvider Provider { get; }
}
