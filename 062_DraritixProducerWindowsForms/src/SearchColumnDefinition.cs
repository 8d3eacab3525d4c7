/*
 * Holds the search fields of one column by unique key, remembering the column's position. Fields
 * are numbered in order of addition, and a duplicate name gets a numeric suffix so every key stays
 * distinct. Empty placeholder entries get their own generated names. The fields' database columns
 * can be gathered into a list, and the column can be deep-copied.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class SearchColumnDefinition : Dictionary<string, SearchFieldDefinition>
  {
    /// <summary>
    /// Counts fields added through Add; AddEmpty does not advance it.
    /// </summary>
    private int fieldNumber = 0;
    /// <summary>
    /// Source of the "empty_N" names; kept apart from fieldNumber.
    /// </summary>
    private int emptyNumber = 0;

    public SearchColumnDefinition()
    {

    }
    
    public SearchColumnDefinition(int position)
    {
      Position = position;
    }

    public int Position { get; private set; }

    public SearchFieldDefinition Add(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn entityField, string label = null, string key = null, string displayControl = null, IGenericUIComponentOptions controlOptions = null, SearchFieldOptions options = SearchFieldOptions.None, int? width = null, int? height = null, string format = null, string postText = null, GetContentEventHandler getContent = null, Func<IEnumerable<object>> getDataSource = null, SearchBaseTextChangedEventHandler textChanged = null, GetQueryObjectEventHandler getCustomQueryObject = null)
    {
      var fieldDefinition = new SearchFieldDefinition(entityField, label, key, displayControl, controlOptions, options, width, height, fieldNumber++, format, postText, getContent, getDataSource, textChanged, getCustomQueryObject);

      SearchFieldDefinition dummy;
      int suffix = 1;
      // The dictionary key comes from the Name the new definition derived from its arguments, so
      // the key argument only reaches this point through that constructor.
      string originalKey = key = fieldDefinition.Name;

      // A clash is only an existing entry with a non-null value. Suffixes count up from 1: if
      // "City" and "City_1" are taken, the field becomes "City_2", with a warning logged for each
      // attempt.
      while (TryGetValue(key, out dummy) && dummy != null)
      {
        key = StringifyFormat.FormatSafe("{0}_{1}", originalKey, suffix++);

        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Concurrent field name found: changing '{0}' to '{1}'. Label '{2}'. Entity field '{3}'.", originalKey, key, label, entityField == null ? null : entityField.Name), "itgenscn023", null, null, null, null, LoggingLevel.Warning);
      }

      // The definition's own Name is kept equal to its final dictionary key.
      fieldDefinition.Name = key;
      
      this.AddSafe(owner, executionOptions, key, fieldDefinition);

      return fieldDefinition;
    }

    public SearchFieldDefinition AddEmpty(GlobalState owner, ExecutionOptions executionOptions)
    {
      var fieldDefinition = new SearchFieldDefinition();
      // Names run "empty_0", "empty_1" and so on, one per call.
      fieldDefinition.Name = StringifyFormat.FormatSafe("empty_{0}", emptyNumber++);
      fieldDefinition.Label = null;

      this.AddSafe(owner, executionOptions, fieldDefinition.Name, fieldDefinition);

      return fieldDefinition;
    }

    public DatabaseColumnList GetFields()
    {
      var result = new DatabaseColumnList(Values.Count);

      foreach (var field in Values)
      {
        result.Append(field.DatabaseColumn);
      }
      
      return result;
    }

    public SearchColumnDefinition Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
      var result = new SearchColumnDefinition();
      result.Position = Position;
      // Both counters are copied, so later Add or AddEmpty calls on the clone continue the
      // numbering and do not repeat names.
      result.emptyNumber = emptyNumber;
      result.fieldNumber = fieldNumber;
      
      foreach (var field in this)
      {
        result.AddSafe(owner, executionOptions, field.Key, field.Value.Clone());
      }
      
      return result;
    }
  }
}
