/*
 * Keeps search groups by key, numbering each one in the order it is added. A default group is
 * created first by the constructor. The groups' fields can be gathered into one list, and the
 * whole set can be deep-copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class SearchCellDefinitionCollection : Dictionary<string, SearchGroupDefinition>
  {
    public const string DEFAULT_CATEGORY_KEY="DEFAULT";

    private static readonly string DefaultCategoryName = "{res:fenladex_general}";
    
    /// <summary>
    /// Next number handed to a new group; the constructor's default group takes 0, so the first
    /// group added afterwards gets 1.
    /// </summary>
    private int categoryNumber = 0;

    public SearchCellDefinitionCollection(GlobalState owner, ExecutionOptions executionOptions)
    {
      Add(owner, executionOptions, DEFAULT_CATEGORY_KEY, DefaultCategoryName, false, null);
    }

    public SearchGroupDefinition Add(GlobalState owner, ExecutionOptions executionOptions, string key, string name = null, bool collapsed = false, CheckSearchGroupShowEventHandler checkGroupShow = null)
    {
      if (string.IsNullOrEmpty(name))
      {
        name = key;
      }

      // The post-increment numbers groups in order of addition; with no name given, the key
      // doubles as the name, e.g. key "Address" gives name "Address".
      var group = new SearchGroupDefinition(categoryNumber++, key, name, collapsed, checkGroupShow);

      this.AddSafe(owner, executionOptions, key, group);
      
      return group;
    }

    public SearchGroupDefinition DefaultGroup
    {
      get { return this[DEFAULT_CATEGORY_KEY]; }
      private set { this[DEFAULT_CATEGORY_KEY] = value; }
    }

    /// <summary>
    /// Concatenates each group's fields in the dictionary's enumeration order of the groups.
    /// </summary>
    public DatabaseColumnList GetFields()
    {
      var result = new DatabaseColumnList(Values.Count);

      foreach (var group in Values)
      {
        result.AddRange(group.GetFields());
      }

      return result;
    }

    public SearchCellDefinitionCollection Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The new collection already holds a fresh default group numbered 0; the counter and that
      // group are then overwritten from this one, so later additions continue this collection's
      // numbering.
      var result = new SearchCellDefinitionCollection(owner, executionOptions);
      
      result.categoryNumber = categoryNumber;
      result.DefaultGroup = DefaultGroup.Clone(owner, executionOptions);

      foreach (var group in this)
      {
        // The default group is skipped because it is already present in the result under this key
        // from the steps above.
        if (group.Key != DEFAULT_CATEGORY_KEY)
        {
          result.AddSafe(owner, executionOptions, group.Key, group.Value.Clone(owner, executionOptions));
        }
      }
      
      return result;
    }
  }
}
