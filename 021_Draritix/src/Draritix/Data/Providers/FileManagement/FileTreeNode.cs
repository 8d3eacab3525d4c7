namespace Draritix.Data.Providers.FileManagement
{
    /// <summary>
    /// An item of a file tree.
    /// </summary>
    public sealed class FileTreeNode
    {
        private readonly string _path;

        private readonly FileTreeItem _item;

        private readonly FileTreeNode _parent;

        private readonly string _partition;

        internal FileTreeNode(string path, FileTreeItem item, FileTreeNode parent)
        {
            _path      = path;
            _item      = item;
            _parent    = parent;
            // The partition is resolved once, here. An item without its own partition takes its
            // parent's, which was resolved the same way, so it comes from the nearest ancestor
            // that has one. Setting Item.Partition later leaves this node unchanged.
            _partition = item.Partition ?? parent?.Partition;
        }

        /// <summary>
        /// Path of the item in the file tree.
        /// </summary>
        public string Path => _path;

        /// <summary>
        /// Name of the item, that is the final part of its path.
        /// </summary>
        public string Name => Path.Substring(Path.LastIndexOf('/') + 1);

        /// <summary>
        /// Description of the item as it comes from the platform.
        /// </summary>
        public FileTreeItem Item => _item;

        /// <summary>
        /// The folder the item resides in, when known.
        /// </summary>
        public FileTreeNode Parent => _parent;

        /// <summary>
        /// Partition the item resides in, when it could be determined.
        /// </summary>
        public string Partition => _partition;

        /// <summary>
        /// Kind of item.
        /// </summary>
        public string Kind => Item.Kind;

        /// <summary>
        /// Identification of the item at the platform.
        /// </summary>
        public string Id => Item.Id;

        /// <summary>
        /// Whether the item contains items of itself.
        /// </summary>
        public bool IsFolder => Item.IsFolder;

        /// <summary>
        /// The closest item of the specified kind at or above the item.
        /// </summary>
        /// <param name="kind">Kind of item.</param>
        /// <returns>The item, or null when none exists.</returns>
        public FileTreeNode Ancestor(string kind)
        {
            // The search starts at the node itself, so a node of the kind returns itself. Kinds
            // are compared ordinally and case-sensitively.
            for (var node = this; node != null; node = node.Parent)
            {
                if (node.Kind == kind)
                {
                    return node;
                }
            }

            return null;
        }
    }
}
