using System;
using System.Collections.Generic;

using Draritix.Data;
using Draritix.Producer.Windows.Forms.Model;

namespace Draritix.Producer.Windows.Forms.ViewModel
{
  /// <summary>
  /// The rest of the content compare: two versions of one entity compared by the cells of its property grid, then
  /// its child collections by the collection settings of its business settings (written from its callers, the
  /// entity and collection comparisons of ContentCompareViewModel.cs).
  /// </summary>
  public partial class ContentCompareViewModel
  {
    /// <summary>
    /// Compares the left and the right version of an entity: a cell that differs gives the node the edit that
    /// replaces the left version by the right one (with the difference of their names when these differ), and each
    /// child collection that the user may see becomes a child node with the comparison of its rows.
    /// </summary>
    /// <returns>Whether the entity or one of its children differs.</returns>
    private bool CompareObjects(
      IEntity left,
      DateTime? leftdate,
      IEntity right,
      DateTime? rightdate,
      TreeNode node,
      string leftParentText,
      string rightParentText,
      List<string> parentCodes,
      List<string> leftParentNames,
      List<string> rightParentNames,
      PropertyCategoryDefinition cellDefinitions,
      BusinessNodeSettings settings)
    {
      var leftName = settings.DisplayField == null ? null : Convert.ToString(left.GetField(left.Factory.EntityFields[settings.DisplayField]));
      var rightName = settings.DisplayField == null || right == null ? null : Convert.ToString(right.GetField(right.Factory.EntityFields[settings.DisplayField]));
      node.Name = node.Name ?? leftName;

      foreach (var cell in cellDefinitions ?? new PropertyCategoryDefinition())
      {
        var field = cell.Value.EntityField;

        if (field != null && (right == null || !Equals(left.GetField(field), right.GetField(field))))
        {
          node.NodeEdit = new BusinessEdit { Change = Edit.Replace, Original = left, Actual = right, CellDefinitions = cellDefinitions };

          if (leftName != rightName)
          {
            node.NodeEdit.NameDifference = new DifferenceCell { HasDifference = true, original = leftName ?? string.Empty, actual = rightName ?? string.Empty, difference = UtilityBase.Current.Difference(leftName ?? string.Empty, rightName ?? string.Empty) };
          }

          node.HasDifference = true;
          break;
        }
      }

      // The children are filtered on this entity's code, which their cells then leave out.
      var childCodes = new List<string>(parentCodes);
      var childLeftNames = new List<string>(leftParentNames);
      var childRightNames = new List<string>(rightParentNames);

      if (!string.IsNullOrEmpty(settings.ParentCode) && left.Factory.EntityFields.ContainsKey(settings.ParentCode))
      {
        var parentCode = left.Factory.EntityFields[settings.ParentCode];
        childCodes.Add(parentCode.FieldName);
        childLeftNames.Add(Convert.ToString(left.GetField(parentCode)));
        childRightNames.Add(right == null ? string.Empty : Convert.ToString(right.GetField(parentCode)));
      }

      foreach (var collectionType in settings.ChildCollections)
      {
        if (this.comparisonCancelled || !CollectionNodeSettings.GetCollectionSettings(collectionType).UserIsPrivileged)
        {
          continue;
        }

        var child = new TreeNode { PointInTimeLeft = leftdate, PointInTimeRight = rightdate, CollectionChanges = new CollectionEdit() };
        node.Children.Add(child);

        if (this.CompareCollection(left, leftdate, right, rightdate, child, collectionType, childCodes, childLeftNames, childRightNames))
        {
          node.HasDifference = true;
        }
      }

      this.progressDisplay.Progress += 1;
      return node.HasDifference;
    }
  }

  /// <summary>
  /// The parent codes of the compare in the form of another version, where the fields were their names.
  /// </summary>
  internal static class FieldNameListExtensions
  {
    /// <summary>Adds the name of the field.</summary>
    public static void Add(this List<string> fieldNames, EntityField field)
    {
      fieldNames.Add(field.FieldName);
    }
  }
}
