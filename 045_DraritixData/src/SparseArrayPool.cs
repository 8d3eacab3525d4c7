using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading;
using Draritix.Basics;
using Microsoft.Extensions.ObjectPool;

namespace Draritix.Data
{
    /// <summary>
    /// A pool of the raw <see cref="SparseArray"/> rows.
    /// </summary>
    public sealed class SparseArrayPool
    {
        /// <summary>
        /// For when you do not want to pool here.
        /// </summary>
        public const SparseArrayPool NoPooling = null;

        private readonly ObjectPool<SparseArray> pool;
        private readonly SparseArrayPool root;

        /// <summary>
        /// Filter on the positions of the fields in use; null when all positions are in use.
        /// </summary>
        private readonly bool[] positionsInUse;
        private readonly int positionsInUseCount;

        private SparseArrayPool Root => root ?? this;

        /// <summary>
        /// Initialization for at most <paramref name="maxPoolSize"/> retained sparse arrays.
        /// </summary>
        public SparseArrayPool(int maxPoolSize)
        {
            var provider = new DefaultObjectPoolProvider { MaximumRetained = maxPoolSize };
            pool = provider.Create(new SparseArrayPoolPolicy(this));
        }

        /// <summary>
        /// A view shares the root's pool and reports through the root's counters; only the column
        /// filter is its own.
        /// </summary>
        private SparseArrayPool(SparseArrayPool root, bool[] positionsInUse, int positionsInUseCount)
        {
            this.root = root;
            pool = root.pool;
            this.positionsInUse = positionsInUse;
            this.positionsInUseCount = positionsInUseCount;
        }

        /// <summary>
        /// A view of the <paramref name="sparseArrayPool"/> which marks only the columns of <paramref name="fields"/> which are used downstream.
        /// </summary>
        /// <param name="sparseArrayPool">The pool, null to keep pooling off.</param>
        /// <param name="fields">The fields of the rows who travel through the pool view.</param>
        /// <param name="queryObject">The query for which the view is set up, null to leave the pool unfiltered.</param>
        public static SparseArrayPool ForFieldsInUse(SparseArrayPool sparseArrayPool, IEnumerable<DatabaseColumn> fields, QueryObject queryObject)
        {
            DatabaseColumnList fieldsInUse = queryObject?.FieldsInUse;
            // With no pool, no fields, or no query fields the caller gets its own pool back, so
            // NoPooling stays null.
            if (sparseArrayPool == null || fields == null || fieldsInUse == null || fieldsInUse.Count == 0)
            { return sparseArrayPool; }

            var fieldNamesInUse = new HashSet<string>(fieldsInUse.Select(field => field.Name), SqlUtility.ColumnNameComparer);
            DatabaseColumn[] transferedFields = fields.ToArray();
            var positionsInUse = new bool[transferedFields.Length];
            int positionsInUseCount = 0;

            // A field whose position differs from its index makes the filter unreliable, so the
            // whole view is dropped rather than partly built.
            for (int index = 0; index < transferedFields.Length; index++)
            {
                DatabaseColumn field = transferedFields[index];
                if (field.Position != index)
                { return sparseArrayPool; } // Positions and list order disagree.

                if (fieldNamesInUse.Contains(field.Name))
                {
                    positionsInUse[index] = true;
                    positionsInUseCount++;
                }
            }

            // All columns used gives a filter equal to none, so the unfiltered pool is returned; a
            // view of a view hangs off the root, never the intermediate view.
            if (positionsInUseCount == positionsInUse.Length)
            { return sparseArrayPool; } // Nothing to win.

            return new SparseArrayPool(sparseArrayPool.Root, positionsInUse, positionsInUseCount);
        }

        /// <summary>
        /// The pool with everything handed out, without a <see cref="ForFieldsInUse">fields in use filter</see>.
        /// </summary>
        public SparseArrayPool Unfiltered => Root;

        /// <summary>
        /// True when the data array at <paramref name="position"/> is in use, or when the filter does not cover it.
        /// </summary>
        public bool IsPositionInUse(int position, int length)
        {
            bool[] positionsInUse = GetPositionsInUse(length);
            // Positions outside the filter count as in use, so callers never drop data the filter
            // cannot describe.
            return positionsInUse == null || position < 0 || position >= positionsInUse.Length || positionsInUse[position];
        }

        /// <summary>
        /// The positions in use and their count; null with <paramref name="length"/> as count when the filter does not apply to that length.
        /// </summary>
        internal bool[] GetPositionsInUse(int length, out int positionsInUseCount)
        {
            bool[] positionsInUse = GetPositionsInUse(length);
            // Without a filter every position counts; for example length 8 with no filter reports
            // 8.
            positionsInUseCount = positionsInUse != null ? this.positionsInUseCount : length;
            return positionsInUse;
        }

        private bool[] GetPositionsInUse(int length)
        {
            bool[] positionsInUse = this.positionsInUse;
            // The filter applies only to rows exactly as wide as the fields it was built from; any
            // other length is treated as unfiltered.
            return positionsInUse != null && positionsInUse.Length == length ? positionsInUse : null;
        }

        private long getCounter;
        private long newCounter;
        private long returnCounter;
        private long returnRefusedCounter;

        /// <summary>
        /// The number of gets from the sparse array pool.
        /// </summary>
        public long NumberOfGets => Root.getCounter;

        /// <summary>
        /// The number of news because nothing pooled was available for re-use.
        /// </summary>
        public long NumberOfNews => Root.newCounter;

        /// <summary>
        /// The number of sparse arrays who were succesfully returned for re-use.
        /// </summary>
        public long NumberOfReturns => Root.returnCounter;

        /// <summary>
        /// The number of sparse arrays who were not returned, usually since someone else still held onto it for a view.
        /// </summary>
        public long NumberOfReturnsRefused => Root.returnRefusedCounter;

        /// <summary>
        /// Plain-text statement on how much of the hand-outs came from the pool; should give a hint of the yield of pooling.
        /// </summary>
        public string DescribeEffectiveness()
        {
            long requested = NumberOfGets;
            long made = NumberOfNews;
            // Rows served from the pool are the gets that did not need a new row; for example
            // 1,000 gets and 150 news give 850 reused, 85%.
            long reused = requested - made;
            long refused = NumberOfReturnsRefused;

            // A zero request count reports 0% instead of dividing by zero.
            return $"{requested:N0} rows asked from the sparse array pool, {reused:N0} served from it ({(requested == 0 ? 0 : reused * 100d / requested):N0}%), {made:N0} made, {NumberOfReturns:N0} taken back and {refused:N0} refused."
                    + (refused > NumberOfReturns ? " More rows were refused than taken back, so the pool is costing what it costs without handing much out again." : string.Empty);
        }

        /// <summary>
        /// Get <see cref="SparseArray"/>.
        /// </summary>
        public SparseArray Get(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Counted on the root so all views of one pool add to one total.
            Interlocked.Increment(ref Root.getCounter);
            return pool.Get();
        }

        /// <summary>
        /// Return <see cref="ISparseArray"/>.
        /// </summary>
        /// <param name="owner">The state for managing global things.</param>
        /// <param name="executionOptions">Execution options, e.g. whether to log an error when resources are not released.</param>
        /// <param name="obj">The <see cref="ISparseArray"/>.</param>
        public void Return(GlobalState owner, ExecutionOptions executionOptions, ISparseArray obj)
        {
            if (obj is SparseArray sparseArray)
            {
                // A row still borrowed or read-only is kept out of the pool, since reusing it
                // would change data that is still shared.
                if (!sparseArray.IsBorrowed && !sparseArray.IsReadOnly)
                {
                    pool.Return(sparseArray);
                    Interlocked.Increment(ref Root.returnCounter);
                }
                else
                {
                    Interlocked.Increment(ref Root.returnRefusedCounter);
                }
            }
            else if (obj is MultiSparseArray multiSparseArray)
            {
                // Combined rows hand their backing rows back themselves through this view; only a
                // failed hand-back counts as refused here.
                if (!multiSparseArray.ReturnBackingItems(owner, executionOptions, this))
                {
                    Interlocked.Increment(ref Root.returnRefusedCounter);
                }
            }
            else
            {
                // Any other row type, including null, is counted as refused and not pooled.
                Interlocked.Increment(ref Root.returnRefusedCounter);
            }
        }

        /// <summary>
        /// Hooks into creation so that every row the pool has to make counts as a new one.
        /// </summary>
        private class SparseArrayPoolPolicy : DefaultPooledObjectPolicy<SparseArray>
        {
            private readonly SparseArrayPool pool;

            public SparseArrayPoolPolicy(SparseArrayPool pool)
            {
                this.pool = pool;
            }

            public override SparseArray Create()
            {
                // The policy holds the pool passed at creation, which is always a root, so views
                // that share its pool count new rows there.
                Interlocked.Increment(ref pool.newCounter);
                return base.Create();
            }
        }
    }
}
