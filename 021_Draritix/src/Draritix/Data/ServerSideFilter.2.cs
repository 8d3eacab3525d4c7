/*
 * Describes one named server-side filter with an optional default value, alternative names and a
 * path. The long constructor rejects an empty name and fills every property. The short constructor
 * and the implicit string conversion both go through it, so the same empty-name check applies
 * everywhere. The conversion uses the shared static owner and null execution options.
 */
namespace Draritix.Data;

public class ServerSideFilter
{
  private static readonly GlobalState _owner = GlobalState.ForAuto(nameof(ServerSideFilter), "_owner");
  private const ExecutionOptions _executionOptions = null;
  private string _name;
  private object _defaultValue;
  private string[] _deviatingNames;
  private string _path;

  public ServerSideFilter(GlobalState owner, ExecutionOptions executionOptions, string name, object defaultValue, string? path = null, string[]? deviatingNames = null)
  {
    if (string.IsNullOrEmpty(name))
    {
      throw new DraritixSystemException(
        owner, executionOptions, "itgenssr002",
        "Name of server side filter is required.");
    }

    Name = name;
    DefaultValue = defaultValue;
    DeviatingNames = deviatingNames;
    // A null or empty path falls back to the name, so name "Division" with no path gives Path
    // "Division".
    Path = !string.IsNullOrEmpty(path) ? path : name;
  }

  public ServerSideFilter(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name) : this(owner, executionOptions, name,null, null, null) { }

  public string Name
  {
    get => _name;
    set => _name = value;
  }

  public object DefaultValue
  {
    get => _defaultValue;
    set => _defaultValue = value;
  }
  
  public string[]? DeviatingNames
  {
    get => _deviatingNames;
    set => _deviatingNames = value;
  }

  public string Path
  {
    get => _path;
    set => _path = value;
  }

  /// <summary>
  /// Whether the filter is sent only when the query asks for it; an unconditional one is always sent (the Exact Online
  /// XML provider's server-side filters). No file marks one conditional.
  /// </summary>
  public bool IsConditional { get; set; }

  public override string ToString() => Name + " (" + Path + ")";

  /// <summary>
  /// For example, `ServerSideFilter f = "Top";` gives Name and Path "Top", with no default and no
  /// deviating names; an empty string throws itgenssr002.
  /// </summary>
  public static implicit operator ServerSideFilter(string name) => new ServerSideFilter(_owner, _executionOptions, name);
}
