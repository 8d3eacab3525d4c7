using System;
using System.Collections.Generic;
using Draritix.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Columns keyed by their Key; each Add hands out the next position so columns keep input order.
  /// </summary>
  public class ColumnDefinitionCollection
    : Dictionary<string, ColumnDefinition>,
      ICloneable
  {
    private int position;

    public ColumnDefinitionCollection()
    {
    }

    public ColumnDefinition Add(
      EntityField entityField,
      string key = null,
      string name = null,
      string displayControl = null,
      Int32? width = null,
      ColumnOptions options = ColumnOptions.None,
      string format = null,
      Boolean? mandatory = null,
      Boolean showFilter = true,
      Boolean showGroupBy = true,
      Boolean showSummary = true,
      CustomDataFilterEventHandler customDataFilter = null,
      String groupedValueSortSeperator = null,
      Type customDataType = null,
      GetDataSourceEventHandler getDataSource = null,
      IFactory pickListFactory = null,
      String pickListDisplayMember = null,
      String pickListValueMember = null,
      EntityField pickListDisplayField = null,
      EntityField pickListValueField = null,
      GetListFilterObjectEventHandler getPickListFilterObject = null,
      EntityField imageEntityField = null,
      Image emptyImage = null,
      Boolean? readOnly = null
      )
    {
      // Position is taken before the add, so a rejected duplicate still uses up a number and
      // leaves a gap.
      var currentPosition = position;

      position = position + 1;

      var columnDefinition = new ColumnDefinition(
        entityField,
        key,
        name,
        displayControl,
        width,
        options,
        currentPosition,
        format,
        mandatory,
        showFilter,
        showGroupBy,
        showSummary,
        customDataFilter,
        groupedValueSortSeperator,
        customDataType,
        getDataSource,
        pickListFactory,
        pickListDisplayMember,
        pickListValueMember,
        pickListDisplayField,
        pickListValueField,
        getPickListFilterObject,
        imageEntityField,
        emptyImage,
        readOnly);

      try
      {
        this.AddSafe(
          columnDefinition.Key,
          columnDefinition);
      }
      catch (ArgumentException)
      {
        // Turns the dictionary's duplicate-key error into a message naming the column.
        throw new Exception(
          String.Format(
            "Column {0} already defined.",
            columnDefinition.Key));
      }

      return columnDefinition;
    }

    /// <summary>
    /// The forms of Add that the lists of other versions call (named headerText, forceload or integerColumnWidth),
    /// handed on to the Add above with the values that a column definition holds here; the reuse, relation and
    /// visibility flags have no place in it.
    /// </summary>
    public ColumnDefinition Add(
      EntityField field, Boolean allowReuse, Boolean allowFilter, Boolean allowEditing, Int32? width, String headerText, String toolTip, String format,
      ColumnOptions options, Int32? documentColumnWeigth, Boolean? columnAllowSummary, CustomDataFilterEventHandler dataFilterHandler,
      String customAspect, Type customType, GetDataSourceEventHandler customDataSourceHandler, IFactory customFactory, String forRelation,
      String customPropertyName, String multipleRecordsToPropertyRelation, String customFilterSortColumn, Boolean? resolveData,
      String forParameter, Image imageResource, Boolean? readOnly)
    {
      return Add(field, name: headerText, width: width, options: options, format: format, showFilter: allowFilter,
        showSummary: columnAllowSummary ?? true, customDataFilter: dataFilterHandler, customDataType: customType,
        getDataSource: customDataSourceHandler, pickListFactory: customFactory, emptyImage: imageResource, readOnly: readOnly ?? !allowEditing);
    }

    public ColumnDefinition Add(
      EntityField field, Boolean forceload, String parameterList, Boolean visible, Boolean readOnly, Int32? width, ColumnOptions columnOptions,
      CustomDataFilterEventHandler customFilter, String fieldLabel, String displayFormat, String editorType, GetDataSourceEventHandler getDataSourceHandler,
      IFactory nodeFactory, EntityField optimisticLockEntityField, EntityField uniqueIdentityEntityField, GetListFilterObjectEventHandler filterHandler,
      Boolean? fixedColumn, Image image, Boolean? nullable)
    {
      return Add(field, name: fieldLabel, displayControl: editorType, width: width, options: columnOptions, format: displayFormat,
        mandatory: nullable.HasValue ? !nullable : null, customDataFilter: customFilter, getDataSource: getDataSourceHandler,
        pickListFactory: nodeFactory, getPickListFilterObject: filterHandler, emptyImage: image, readOnly: readOnly);
    }

    /// <summary>
    /// The server page list's positional form, with the options as their number.
    /// </summary>
    public ColumnDefinition Add(EntityField field, Int32? width, Int32 options, Boolean? mandatory, Boolean showFilter, Boolean showGroupBy, Boolean showSummary, Boolean? readOnly)
    {
      return Add(field, width: width, options: (ColumnOptions)options, mandatory: mandatory, showFilter: showFilter, showGroupBy: showGroupBy, showSummary: showSummary, readOnly: readOnly);
    }

    /// <summary>
    /// The license usage list's form; its filter text transform has no place in a column definition here.
    /// </summary>
    public ColumnDefinition Add(EntityField field, Int32 integerColumnWidth, Boolean isRequired, Boolean isVisibleDefault, Func<string, string> transform = null)
    {
      return Add(field, width: integerColumnWidth, mandatory: isRequired);
    }

    /// <summary>
    /// The template list's form (label, width and options in that order); the user's freedom to hide, move and sort the
    /// column and the formatter's name have no place in a column definition here.
    /// </summary>
    public ColumnDefinition Add(EntityField field, String name, Int32 width, ColumnOptions options, Boolean visible = true, Boolean allowHide = true,
      Boolean allowMove = true, Boolean allowSort = true, CustomDataFilterEventHandler customFilterHandler = null, String formatterMethodName = null)
    {
      return Add(field, name: name, width: width, options: options, customDataFilter: customFilterHandler);
    }

    /// <summary>
    /// The attribute rule list's form: the column's key as its alias, and a code shown as the label of the foreign
    /// list's row that holds it.
    /// </summary>
    public ColumnDefinition Add(EntityField field, ColumnOptions options, Boolean visible, Boolean hideableByUser, Boolean hiderByUser, String alias = null,
      IFactory foreignFactory = null, EntityField foreignLabel = null, EntityField foreignName = null)
    {
      return Add(field, key: alias, options: options, pickListFactory: foreignFactory, pickListDisplayField: foreignLabel, pickListValueField: foreignName);
    }

    /// <summary>
    /// The interaction list's form; whether the column shows at first has no place in a column definition here.
    /// </summary>
    public ColumnDefinition Add(EntityField field, ColumnOptions columnOptions, Boolean isDefaultVisible)
    {
      return Add(field, options: columnOptions);
    }

    /// <summary>
    /// Collects every bound field and image field; a field used by two columns appears twice.
    /// </summary>
    public List<EntityField> GetFields()
    {
      var result = new List<EntityField>();

      foreach (var columnDefinition in Values)
      {
        if (columnDefinition.EntityField != null)
        {
          result.Add(columnDefinition.EntityField);
        }

        if (columnDefinition.ImageEntityField != null)
        {
          result.Add(columnDefinition.ImageEntityField);
        }
      }

      return result;
    }

    /// <summary>
    /// Matches by reference and returns the first hit in enumeration order; null input gives null.
    /// </summary>
    public ColumnDefinition GetByEntityField(EntityField entityField)
    {
      if (entityField != null)
      {
        foreach (
          var columnDefinition in Values)
        {
          if (columnDefinition.EntityField ==
              entityField)
          {
            return columnDefinition;
          }
        }
      }

      return null;
    }

    public ColumnDefinitionCollection Clone()
    {
      var newCollection = new ColumnDefinitionCollection();

      // Copies the counter so columns added to the copy continue numbering after the existing
      // ones.
      newCollection.position = position;

      foreach (var kvp in this)
      {
        // Each column is cloned, so edits to copied definitions do not reach the original.
        newCollection.AddSafe(kvp.Key, kvp.Value.Clone());
      }

      return newCollection;
    }


    Object ICloneable.Clone()
    {
      return Clone();
    }

    /// <summary>
    /// The form of another version, which names its arguments after the caption's string ids and the data item's
    /// columns; the width, options, format, filter and type take effect, the rest have no counterpart here.
    /// </summary>
    public ColumnDefinition Add(
      EntityField field, String captionStringId, String captionFormat, String captionFormatStringId, Int32? width, ColumnOptions columnOptions,
      String formatString, Boolean? defaultColumnVisible, Boolean isNumeric, Boolean isImportant, Boolean isDescribed,
      CustomDataFilterEventHandler customDataFilter, String sortOrderKeyword, Type systemType, Object entityToCollectionDataSourceFunction,
      Object rowAdapter, String tableName, String columnName, Object filterByDataItemColumn, Object filterByDataSourceColumn,
      Object filterByFunction, Object dataItemColumnToImageId, Object defaultDefinitionRow, Boolean? is_user_hideable)
    {
      return Add(field, width: width, options: columnOptions, format: formatString, customDataFilter: customDataFilter, customDataType: systemType);
    }
  }
}
