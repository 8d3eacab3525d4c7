/*
 * Plans a drag-and-drop reorder over sparse integer orders without changing the input. PlanMove
 * and PlanMoveToEnd copy the items, move the dragged entry and ask OrderBetween for a value
 * strictly between its new neighbours. When no such value exists, every item is renumbered to
 * multiples of STEP. The returned map compares keys case-insensitively and holds only orders that
 * change; an empty map means nothing to write.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>Pure move plan used by drag and drop reordering.</summary>
    public static class DatabaseOrderPlan
    {
        /// <summary>
        /// Spacing used when renumbering and the offset used when placing an item past either end.
        /// </summary>
        public const int STEP = 10;

        /// <summary>Computes the new ordering for moving one item after or before another target.</summary>
        public static Dictionary<string, int> PlanMove(IReadOnlyList<OrderedItem> items, string draggedKey, string targetKey, bool after)
        {
            Dictionary<string, int> result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            if (items == null || items.Count < 2 || string.IsNullOrEmpty(draggedKey) || string.IsNullOrEmpty(targetKey))
                return result;
            List<OrderedItem> ordered = items.ToList();
            int draggedIndex = ordered.FindIndex(item => string.Equals(item.Key, draggedKey, StringComparison.OrdinalIgnoreCase));
            if (draggedIndex < 0 || string.Equals(draggedKey, targetKey, StringComparison.OrdinalIgnoreCase))
                return result;
            OrderedItem moved = ordered[draggedIndex];
            // The dragged item is removed first so the target index refers to the list without it.
            // A drop after the target then inserts at that index plus one.
            ordered.RemoveAt(draggedIndex);
            int targetIndex = ordered.FindIndex(item => string.Equals(item.Key, targetKey, StringComparison.OrdinalIgnoreCase));
            if (targetIndex < 0)
                return result;
            int insertAt = after ? targetIndex + 1 : targetIndex;
            ordered.Insert(insertAt, moved);
            // The neighbours' orders are null at either end, so OrderBetween steps STEP away from
            // the single neighbour.
            int? before = insertAt > 0 ? ordered[insertAt - 1].Order : (int?)null;
            int? afterValue = insertAt < ordered.Count - 1 ? ordered[insertAt + 1].Order : (int?)null;
            int? between = OrderBetween(before, afterValue);
            if (between.HasValue)
            {
                if (between.Value != moved.Order)
                    result[moved.Key] = between.Value;
                return result;
            }
            // Reached when the neighbours leave no gap. For example, orders 10 and 11 with the
            // item inserted between them become 10, 20 and 30 in list order.
            for (int i = 0; i < ordered.Count; i++)
            {
                int rebalanced = (i + 1) * STEP;
                if (ordered[i].Order != rebalanced)
                    result[ordered[i].Key] = rebalanced;
            }
            return result;
        }

        /// <summary>Computes the new ordering for moving one item to the end.</summary>
        public static Dictionary<string, int> PlanMoveToEnd(IReadOnlyList<OrderedItem> items, string draggedKey)
        {
            Dictionary<string, int> result = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            if (items == null || items.Count == 0 || string.IsNullOrEmpty(draggedKey))
                return result;
            List<OrderedItem> ordered = items.ToList();
            int draggedIndex = ordered.FindIndex(item => string.Equals(item.Key, draggedKey, StringComparison.OrdinalIgnoreCase));
            // A single item, or one already last, needs no move.
            if (draggedIndex < 0 || draggedIndex == ordered.Count - 1)
                return result;
            OrderedItem moved = ordered[draggedIndex];
            ordered.RemoveAt(draggedIndex);
            // The list still holds at least one item here, because an item already at the end
            // returned above.
            int? between = OrderBetween(ordered[ordered.Count - 1].Order, null);
            if (between.HasValue)
            {
                if (between.Value != moved.Order)
                    result[moved.Key] = between.Value;
                return result;
            }
            ordered.Add(moved);
            for (int i = 0; i < ordered.Count; i++)
            {
                int rebalanced = (i + 1) * STEP;
                if (ordered[i].Order != rebalanced)
                    result[ordered[i].Key] = rebalanced;
            }
            return result;
        }

        /// <summary>Returns a sparse gap between two orders, or null when the gap is exhausted.</summary>
        public static int? OrderBetween(int? before, int? after)
        {
            if (!before.HasValue && !after.HasValue)
                return STEP;
            if (!before.HasValue)
                return after.Value > int.MinValue + STEP ? after.Value - STEP : (int?)null;
            if (!after.HasValue)
                return before.Value < int.MaxValue - STEP ? before.Value + STEP : (int?)null;
            // The subtraction is done in long so that extreme orders cannot overflow. For example,
            // 10 and 20 give a gap of 10 and a result of 15, while 10 and 11 give null. A reversed
            // pair gives a negative gap and also null.
            long gap = (long)after.Value - before.Value;
            return gap >= 2 ? (int)(before.Value + gap / 2) : (int?)null;
        }

        public readonly record struct OrderedItem(string Key, int Order);
    }
}
