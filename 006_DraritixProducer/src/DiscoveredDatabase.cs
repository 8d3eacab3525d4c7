using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// A server discovered by a provider. One instance per server, whether known already or newly discovered.
/// </summary>
/// <remarks>
/// A rediscovered database keeps its identity, so the groups do not fill up with duplicates.
/// </remarks>
/// <param name="database">The server, kept as discovered.</param>
/// <param name="name">The display name, translated. Defaults to the server's ID when there is none.</param>
/// <param name="iconResourceName16">The 16 pixels icon, from the server's or, failing that, the provider's icon.</param>
/// <param name="existing">Whether the server was already known before the wizard started.</param>
public sealed class DiscoveredDatabase(SerializableDatabase database, string name, string? iconResourceName16, bool existing)
{
    /// <summary>
    /// The server, as discovered.
    /// </summary>
    public SerializableDatabase Database { get; } = database;

    /// <summary>
    /// The display name, translated. Defaults to the server's ID when there is none.
    /// </summary>
    public string Name { get; } = name;

    /// <summary>
    /// The 16 pixels icon, from the server's, the provider's or, failing those, the default icon.
    /// </summary>
    public string? IconResourceName16 { get; } = iconResourceName16;

    /// <summary>
    /// <c>true</c> when already known before the wizard started; <c>false</c> when discovered by it.
    /// </summary>
    public bool Existing { get; } = existing;
}
