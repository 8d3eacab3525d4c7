using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// The heading of one column of the exported connection activity, paired with its name.
/// </summary>
public sealed class ConnectionActivityExportColumn
{
    /// <summary>
    /// Creates the heading for one export column.
    /// </summary>
    /// <param name="name">Invariant column name.</param>
    /// <param name="heading">Localized heading.</param>
    public ConnectionActivityExportColumn(string name, string heading)
    {
        // Both values are stored as given; the name is meant to stay the same across languages
        // while the heading is localized.
        Name = name;
        Heading = heading;
    }

    /// <summary>
    /// Invariant column name.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Localized heading.
    /// </summary>
    public string Heading { get; private set; }
}
