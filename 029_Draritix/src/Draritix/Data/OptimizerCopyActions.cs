using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Draritix.Data
{
    /// <summary>
    /// Copy actions to use by the Draritix® Optimizer.
    /// </summary>
    public class OptimizerCopyActions
    {
        /// <summary>
        /// Items in this collection.
        /// </summary>
        public List<OptimizerCopyAction> Items { get; } = new List<OptimizerCopyAction>();

        /// <summary>
        /// Constructor with no specific parameters.
        /// </summary>
        public OptimizerCopyActions()
        {
        }

        /// <summary>
        /// Constructor with known copy actions.
        /// </summary>
        /// <param name="actions"></param>
        public OptimizerCopyActions(IEnumerable<OptimizerCopyAction> actions)
        {
            // Duplicates are kept, and a null sequence throws.
            Items.AddRange(actions);
        }

        /// <summary>
        /// Adds a new mapping to the set and returns the new action.
        /// </summary>
        public OptimizerCopyAction Add(string from, string to)
        {
            var item = new OptimizerCopyAction(@from, to);
            Items.Add(item);

            return item;
        }


        /// <summary>
        /// Add a range of copy actions based on another collection
        /// </summary>
        /// <param name="copyActions">Copy actions to be added</param>
        public void AddRange(IEnumerable<OptimizerCopyAction> copyActions)
        {
            Items.AddRange(copyActions);
        }

        /// <summary>
        /// Reads a document with copy actions from the indicated file.
        /// </summary>
        /// <param name="path">Path to read.</param>
        /// <returns>Collection with known copy actions.</returns>
        public static OptimizerCopyActions Read(string path)
        {
            // The whole file is read at once, and a missing file throws before anything is added.
            var lines = File.ReadAllLines(path);

            var result = new OptimizerCopyActions();

            foreach (var line in lines)
            {
                // Only truly empty lines are skipped; a line of spaces still becomes an action
                // with those spaces as From.
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                // A line with no tab gives a single field, so To is null; fields after the second
                // are dropped.
                var pair = line.Split('\t');
                var from = pair.FirstOrDefault();
                var to = pair.Skip(1).FirstOrDefault();

                result.Add(from, to);
            }

            return result;
        }

        /// <summary>
        /// Save to the indicated path.
        /// </summary>
        /// <param name="path">Path to write.</param>
        public void Write(string path)
        {
            var builder = new StringBuilder();

            foreach (var occurrence in Items)
            {
                // A From or To holding a tab or line break will not split back into the same pair
                // when read.
                builder.AppendLine($"{occurrence.From}\t{occurrence.To}");
            }

            File.WriteAllText(path, builder.ToString());
        }
    }
}
