using System.Drawing;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Single tab of multi-tab preferences configuration.
/// </summary>
public interface IConfigurationPane : IDocument
{
    /// <summary>
    /// Titel to show in the tab header.
    /// </summary>
    string Title { get; }

    /// <summary>
    /// Small icon to show in the tab header.
    /// </summary>
    Image ImageSmall { get; }

    /// <summary>
    /// Persist a user preference 
    /// </summary>
    bool Save();

    /// <summary>
    /// Dismiss changes made to preferences.
    /// </summary>
    void Discard();

    /// <summary>
    /// The underlying pane.
    /// </summary>
    PreferencePanes Pane { get; }
}
