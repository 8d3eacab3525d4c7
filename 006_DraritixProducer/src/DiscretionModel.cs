using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer;

/// <summary>
/// A discretion container - a provider with its discretion view.
/// </summary>
public sealed class DiscretionContainer
{
    private readonly string _alias;
    private readonly IDataProvider _provider;
    private readonly DiscretionView _view;

    /// <summary>
    /// Constructor.
    /// </summary>
    public DiscretionContainer(string alias, IDataProvider provider, DiscretionView view)
    {
        // Fields are assigned once here and never changed, so a container is fixed for its
        // lifetime.
        _alias = alias;
        _provider = provider;
        _view = view;
    }

    /// <summary>
    /// The alias of the provider.
    /// </summary>
    public string Alias => _alias;

    /// <summary>
    /// The data provider.
    /// </summary>
    public IDataProvider Provider => _provider;

    /// <summary>
    /// The data discretion view of the provider.
    /// </summary>
    public DiscretionView View => _view;
}

/// <summary>
/// One row in the discretion resolution table per data kind.
/// </summary>
public sealed class DiscretionKindRow
{
    /// <summary>
    /// One immutable row per data kind, built once and read by the resolution table.
    /// </summary>
    private readonly int _kind;
    private readonly int _level;
    private readonly string _label;
    private readonly string _word;
    private readonly bool _isLocked;
    private readonly bool _isClickable;

    /// <summary>
    /// Constructor.
    /// </summary>
    public DiscretionKindRow(int kind, int level, string label, string word, bool isLocked, bool isClickable)
    {
        _kind = kind;
        _level = level;
        _label = label;
        _word = word;
        _isLocked = isLocked;
        _isClickable = isClickable;
    }

    /// <summary>
    /// The data kind.
    /// </summary>
    public int Kind => _kind;

    /// <summary>
    /// The data discretion level index.
    /// </summary>
    public int Level => _level;

    /// <summary>
    /// The data discretion level code.
    /// </summary>
    public string Code => DiscretionView.GetLevelCode(Level);

    /// <summary>
    /// The data discretion level label.
    /// </summary>
    public string Label => _label;

    /// <summary>
    /// The word.
    /// </summary>
    public string Word => _word;

    /// <summary>
    /// Whether the kind is locked.
    /// </summary>
    public bool IsLocked => _isLocked;

    /// <summary>
    /// Whether the row is clickable.
    /// </summary>
    public bool IsClickable => _isClickable;
}
