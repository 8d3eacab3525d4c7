using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// A producer's add-in.
/// </summary>
public interface IProducerAddIn
{
    /// <summary>
    /// Gets the name of this add-in.
    /// </summary>
    string Name { get; }

    /// <summary>Performs add-in initializations.</summary>
    void Activate();

    /// <summary> Performs add-in finalizations.</summary>
    void Deactivate();

    /// <summary>
    /// Initializes the add-in with <paramref name="applicationContext"/>.
    /// </summary>
    void Initialize(IAddInMediator? applicationContext);

    /// <summary>
    /// Handles a <paramref name="eventCode"/> produced within the context of
    /// <paramref name="function"/>.
    /// </summary>
    void HandleEvent(string? eventCode, string? function, object? control, IEntity? entity, IEntityCollection? collection);

    /// <summary>
    /// Gets a help topic.
    /// </summary>
    bool GetHelpFileForTopic(string topic, out string? helpFileLocation);
}
