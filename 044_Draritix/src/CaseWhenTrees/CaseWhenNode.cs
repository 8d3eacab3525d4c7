using System.Collections.Generic;
using Antlr4.Runtime.Tree;
using Antlr4.Runtime;
using CaseWhenParsing;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using Draritix.Sql;
using CaseWhenModel;

namespace CaseWhenTrees
{
    /// <summary>
    /// Holds an ordered list of parse trees.
    /// </summary>
    class CaseWhenNode : ParseTreeNode
    {
        private List<ParseTreeNode> children;

        /// <summary>
        /// Initializes a new instance of the <see cref="CaseWhenNode"/> class.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options to use during execution.</param>
        /// <param name="context">Evaluation context.</param>
        public CaseWhenNode(GlobalState owner, ExecutionOptions executionOptions, EvaluationContext context)
            : base(owner, executionOptions, context)
        {
            children = new List<ParseTreeNode>();
        }

        /// <summary>
        /// Initializes a new instance with the given parse trees.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options to use during execution.</param>
        /// <param name="context">Evaluation context.</param>
        /// <param name="parseTrees">List containing the parse trees in this sequence.</param>
        private CaseWhenNode(GlobalState owner, ExecutionOptions executionOptions, EvaluationContext context, List<ParseTreeNode> parseTrees)
            : this(owner, executionOptions, context)
        {
            // A null list becomes an empty one, so a node cloned from a null child list still
            // enumerates safely and Prepare never sees null.
            children = parseTrees ?? new List<ParseTreeNode>();
        }

        /// <summary>
        /// Gets the parse trees.
        /// </summary>
        public List<ParseTreeNode> Children
        {
            // The live list is returned, not a copy, so callers that add or reorder items change
            // what Prepare, Optimize and Clone visit.
            get
            {
                return children;
            }
        }

        /// <summary>
        /// Prepares all child steps.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options to use during execution.</param>
        protected override void Prepare(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Children are handled in list order; an exception from one child stops the loop and
            // leaves later children unprepared.
            foreach (ParseTreeNode child in Children)
            {
                child.B(owner, executionOptions);
            }
        }

        /// <summary>
        /// Optimizes all child steps.
        /// </summary>
        /// <param name="owner">The owner namespace of all the user-owned objects.</param>
        /// <param name="executionOptions">Options to use during execution.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="optimizerMode">Optimizer mode to use.</param>
        protected override void Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OptimizerMode optimizerMode)
        {
            if (Children != null)
            {
                // Count is read on every pass, so a child that changes this list during
                // optimization changes which items are reached.
                for (int i = 0; i < Children.Count; i++)
                    Children[i].a(owner, executionOptions, sqlExecutionStep, optimizerMode);
            }
        }

        /// <summary>
        /// Gets a clone of the parse tree.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Options to use during execution.</param>
        /// <returns>A clone of this step.</returns>
        protected override ParseTreeNode Clone(GlobalState owner, ExecutionOptions executionOptions)
        {
            List<ParseTreeNode> clones;

            if (Children != null)
            {
                clones = new List<ParseTreeNode>();
                for (int i = 0; i < Children.Count; i++)
                {
                    // Each child is copied through its own member, so the new node shares no child
                    // instances with this one and later changes to either tree stay separate.
                    ParseTreeNode clone = Children[i].b(owner, executionOptions);
                    clones.Add(clone);
                }
            }
            else
                clones = null;

            // Clones of the children keep their original order, which the CASE WHEN branches
            // depend on; passing null clones still yields an empty child list through the private
            // constructor.
            return new CaseWhenNode(owner, executionOptions, e_, clones);
        }
    }
}
