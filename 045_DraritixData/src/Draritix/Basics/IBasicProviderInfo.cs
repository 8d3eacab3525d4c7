namespace Draritix.Basics;

/// <summary>
/// What every data provider tells about itself to the basic services: its names, the data container it
/// serves and the manager it runs under.
/// </summary>
public interface IBasicProviderInfo
{
    /// <summary>
    /// Name of the provider, for example 'ExactOnlineAll'.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Description of the provider.
    /// </summary>
    string Description { get; }

    /// <summary>
    /// Short name of the provider, used in messages.
    /// </summary>
    string ShortName { get; }

    /// <summary>
    /// Alias of the data container the provider serves; null when none.
    /// </summary>
    string DataContainerAlias { get; }

    /// <summary>
    /// Identifier of the data container the provider serves; null when none.
    /// </summary>
    string DataContainerId { get; }

    /// <summary>
    /// Identifier of the provider object within the process.
    /// </summary>
    Guid ObjectId { get; }

    /// <summary>
    /// Whether the provider reads a public data source, which needs no credentials of the user.
    /// </summary>
    bool IsPublicDataSource { get; }

    /// <summary>
    /// The manager of the connections the provider runs under.
    /// </summary>
    IBasicProviderManager Manager { get; }
}
