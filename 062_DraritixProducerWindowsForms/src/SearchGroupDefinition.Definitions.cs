using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;


namespace Draritix.Producer.Windows.Forms;
/// <summary>   Definition of a search group.    </summary>
public class SearchGroupDefinition : List<SearchColumnDefinition>
{
  /// <summary>
  /// Counter for the position handed to the next column added. It is separate from Position, which
  /// is the group's own place.
  /// </summary>
  private int _Position;

  /// <summary>   Gets the position.    </summary>
  public int Position { get; private set; }

  /// <summary>   Gets or sets the key.                          </summary>
  public string Key { get; set; }

  /// <summary>   Gets or sets the name.                         </summary>
  public string Name { get; set; }

  /// <summary>   Gets or sets a value indicating whether the collapsed.    </summary>
  public bool Collapsed { get; set; }

  /// <summary>   Gets or sets the check group show.             </summary>
  public CheckSearchGroupShowEventHandler? CheckGroupShow { get; set; }

  /// <summary>   Constructor.        </summary>
  public SearchGroupDefinition()
  {}

  /// <summary>   Constructor.    </summary>
  public SearchGroupDefinition(int position, string key, string name, bool collapsed, CheckSearchGroupShowEventHandler? checkGroupShow)
  {
    Position = position;
    Key = key;
    Name = name;
    Collapsed = collapsed;
    CheckGroupShow = checkGroupShow;
  }

  /// <summary>   Adds a new column (section) to this search panel.   </summary>
  /// <param name="owner">            The owner. </param>
  /// <param name="executionOptions"> Options for controlling the execution. </param>
  /// <returns>   A SearchColumnDefinition. </returns>
  public SearchColumnDefinition? Add(GlobalState owner, ExecutionOptions executionOptions)
  {
    // New columns are numbered from 0 in the order they are added. On a fresh group, the third
    // call gets position 2.
    var sectionDefinition = new SearchColumnDefinition(_Position);

    Add(sectionDefinition);

    // The counter moves only after the column is in the list, so a column's position always equals
    // the counter's value at the time it was added.
    _Position++;

    return sectionDefinition;
  }

  /// <summary>   Gets the fields.    </summary>
  /// <returns>   The fields. </returns>
  public DatabaseColumnList GetFields()
  {
    // Count is the number of columns, not fields, so this is only an initial capacity and the list
    // grows as columns contribute fields.
    DatabaseColumnList fields = new DatabaseColumnList(Count);

    foreach (var column in this)
    {
      fields.AddRange(column.GetFields());
    }

    return fields;
  }

  /// <summary>   Gets a value indicating whether this object is default.   </summary>
  public bool IsDefault
  {
    // Exact, case-sensitive match on the key.
    get { return Key == "DEFAULT"; }
  }

  /// <summary>   Makes a deep copy of this object.  </summary>
  /// <param name="owner">            The owner. </param>
  /// <param name="executionOptions"> Options for controlling the execution. </param>
  /// <returns>   A copy of this object. </returns>
  public SearchGroupDefinition? Clone(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The counter is copied too, so columns added to the clone later continue the numbering
    // instead of restarting at 0.
    var clone = new SearchGroupDefinition
    {
      CheckGroupShow = CheckGroupShow,
      Collapsed = Collapsed,
      _Position = _Position,
      Key = Key,
      Name = Name,
      Position = Position,
    };

    foreach (var searchColumn in this)
    {
      // Null columns are dropped, so the clone can hold fewer entries than this group. The
      // single-argument Add is the list's own Add and leaves the counter untouched.
      if (searchColumn != null)
      {
        clone.Add(searchColumn.Clone(owner, executionOptions));
      }
    }

    return clone;
  }
}
