using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Producer
{
    /// <summary>
    /// Fractional-ordinal plan for drag reordering on a flat list. STEP = 10, so a single move
    /// recomputes the dragged item between its neighbours without disturbing anyone else.
    /// </summary>
    public static class DatabaseOrderPlan
    {
        public const int STEP = 10;

        /// <summary>
        /// Items as (key, order), in current display order.
        /// draggedKey was dropped onto targetKey; after = below the target.
        /// Returns key -> new order, for the dragged item only; when a neighbour has no spare
        /// integer on its side, everything is renumbered in STEPS instead and every changed item returns.
        /// </summary>
        public static Dictionary<string, int> PlanMove(IReadOnlyList<OrderedItem> items, string draggedKey,
                                                       string targetKey, bool after)
        {
            var changes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            if (items is null || items.Count < 2 || string.IsNullOrEmpty(draggedKey) ||
                string.IsNullOrEmpty(targetKey))
            {
                return changes;
            }

            var working = items.ToList();

            // Take the dragged item out of place first; its old slot stops counting as a gap.
            var from = working.FindIndex(a => string.Equals(a.Key, draggedKey, StringComparison.OrdinalIgnoreCase));
            // Dropping an item onto itself is a no-op; the target is looked up only after removal
            // so indexes match the reduced list.
            if (from < 0 || string.Equals(draggedKey, targetKey, StringComparison.OrdinalIgnoreCase))
            {
                return changes;
            }

            var dragged = working[from];
            working.RemoveAt(from);

            var insert = working.FindIndex(a => string.Equals(a.Key, targetKey, StringComparison.OrdinalIgnoreCase));
            if (insert < 0)
            {
                return changes;
            }

            // Insert index is taken in the list without the dragged item, so it stays valid
            // whichever side it came from.
            var at = after ? insert + 1 : insert;
            working.Insert(at, dragged);

            // Neighbours are read after the dragged item is reinserted, so at-1 and at+1 are the
            // items that will sit around it; null at either end lets OrderBetween step past the
            // one neighbour.
            var before = at > 0 ? (int?)working[at - 1].Order : null;
            var next = at < working.Count - 1 ? (int?)working[at + 1].Order : null;
            var mintBefore = OrderBetween(before, next);

            if (mintBefore.HasValue)
            {
                // An unchanged order is left out, so an empty result can mean either nothing to do
                // or the item already fits.
                if (mintBefore.Value != dragged.Order)
                {
                    changes[dragged.Key] = mintBefore.Value;
                }

                return changes;
            }

            // No integer left on either side: renumber everything in steps and report it all.
            for (var i = 0; i < working.Count; i++)
            {
                var order = (i + 1) * STEP;
                if (working[i].Order != order)
                {
                    changes[working[i].Key] = order;
                }
            }

            return changes;
        }

        /// <summary>Plan dropping onto empty space below the last item: move to the very end.</summary>
        public static Dictionary<string, int> PlanMoveToEnd(IReadOnlyList<OrderedItem> items, string draggedKey)
        {
            var changes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            if (items is null || items.Count == 0 || string.IsNullOrEmpty(draggedKey))
            {
                return changes;
            }

            var working = items.ToList();
            var from = working.FindIndex(a => string.Equals(a.Key, draggedKey, StringComparison.OrdinalIgnoreCase));
            // An item already last needs no move, even if its order is not the highest.
            if (from < 0 || from == working.Count - 1)
            {
                return changes;
            }

            var dragged = working[from];
            working.RemoveAt(from);

            // Only the new last item's order matters; with last order 40 the dragged item gets 50.
            var mint = OrderBetween(working[working.Count - 1].Order, null);
            if (mint.HasValue)
            {
                if (mint.Value != dragged.Order)
                {
                    changes[dragged.Key] = mint.Value;
                }

                return changes;
            }

            working.Add(dragged);
            for (var i = 0; i < working.Count; i++)
            {
                var order = (i + 1) * STEP;
                if (working[i].Order != order)
                {
                    changes[working[i].Key] = order;
                }
            }

            return changes;
        }

        /// <summary>
        /// Mid-way between the numbers, or one STEP beyond the only one given; null only when there is no
        /// integer left in between — the caller then reseats the lot.
        /// </summary>
        public static int? OrderBetween(int? before, int? after)
        {
            if (!before.HasValue)
            {
                // With no lower neighbour the result is one STEP below the upper one, or STEP
                // itself for an empty range; it gives up when subtracting would pass int.MinValue.
                return after.HasValue ? after.Value <= int.MinValue + STEP ? (int?)null : after.Value - STEP : STEP;
            }

            if (!after.HasValue)
            {
                return before.Value >= int.MaxValue - STEP ? (int?)null : before.Value + STEP;
            }

            // The gap is computed in long so that far-apart values such as int.MinValue and
            // int.MaxValue do not overflow; between 10 and 20 the result is 15, between 10 and 11
            // there is none.
            var gap = (long) after.Value - before.Value;
            return gap < 2 ? (int?)null : (int) (before.Value + gap / 2);
        }

        public readonly struct OrderedItem : IEquatable<OrderedItem>
        {
            public OrderedItem(string key, int order)
            {
                Key = key;
                Order = order;
            }

            public string Key { get; }
            public int Order { get; }

            /// <summary>
            /// Equality compares keys ordinally and case-sensitively, unlike the case-insensitive
            /// key lookups in the planning methods.
            /// </summary>
            public bool Equals(OrderedItem other) => string.Equals(Key, other.Key, StringComparison.Ordinal) &&
                                                     Order == other.Order;

            public override bool Equals(object obj) => obj is OrderedItem other && Equals(other);
            /// <summary>
            /// A null key hashes as 0 so items with no key can still be hashed.
            /// </summary>
            public override int GetHashCode() => (Key?.GetHashCode() ?? 0) * 397 ^ Order;
        }
    }
}
