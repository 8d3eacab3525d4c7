using System;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Provides a tree view containing Assembly objects.
    /// </summary>
    /// <remarks>
    /// Each node is and instance of the Draritix.Data.Tree class with the Assembly or 
    /// AssemblyName to be an object of type Value of this Tree class.  
    /// No side effects of dependencies is generated.
    /// </remarks>
    public class AssemblyDepencyTree : UserControl
    {
        /// <summary>
        /// in-control tree view.
        /// </summary>
        private System.Windows.Forms.TreeView treeView;

        /// <summary>
        /// Constructor for AssemblyDepencyTree.
        /// </summary>
        public AssemblyDepencyTree()
        {
            try
            {
                this.treeView = new TreeView();
                this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
                this.Controls.Add(treeView);
                this.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);

                // exploring a refernced assembly is especially interesting when you are curious about the location of the dlls. 
                ContextMenu menu = new ContextMenu();
                MenuItem openItem = menu.MenuItems.Add(DataContext.Current.Translations.fenladex_open_file_location, this.openFileLocation_Click);
                this.treeView.ContextMenu = menu;
            }
            catch (Exception x)
            {
                // Construction failures are reported, not thrown, so the control can still be
                // created without its tree or menu.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(x, false, null);
            }
        }

        /// <summary>
        /// Event handler for MouseClicked event for TreeView.
        /// </summary>
        /// <param name="sender">TreeView object.</param>
        /// <param name="e">TreeNodeMouseClickEventArgs with information about the click.</param>
        /// <remarks>
        /// Ensures the context menu is available for the right clicked node.
        /// </remarks>
        void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right click does not select a node by itself, so it is selected here so that the
            // context menu acts on the clicked node.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
                this.treeView.SelectedNode = e.Node;
        }

        /// <summary>
        /// Event handler for the open folder 
        /// </summary>
        private void openFileLocation_Click(object sender, EventArgs e)
        {
            try
            {
                if (treeView.SelectedNode != null)
                {
                    // Nodes whose tag is not an assembly name tree are skipped silently.
                    Tree<String, System.Reflection.AssemblyName> assemblyNameTree = treeView.SelectedNode.Tag as Tree<String, System.Reflection.AssemblyName>;
                    if (null != assemblyNameTree)
                    {
                        // note: ReflectionOnly becouse the location is also in that assembly and just loading from assemblyname is not enough. 
                        System.Reflection.Assembly loadedAssembly = System.Reflection.Assembly.ReflectionOnlyLoad(assemblyNameTree.Value.FullName);

                        // Location of a reflection-only load is the path the assembly was resolved
                        // from, which is the file the folder is opened for.
                        if (loadedAssembly != null)
                            UtilityBase.Current.OpenExplorerWithFileSelected(loadedAssembly.Location);
                    }
                }

            }
            catch (Exception x)
            {
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(x, false, null);
            }
        }
        
        /// <summary>
        /// Set the assembly to be display its references.
        /// </summary>
        /// <param name="assembly">Assembly to build the tree for.</param>
        public void SetDataSource(System.Reflection.Assembly assembly)
        {
            try
            {
                // The returned tree holds the given assembly as its root value and its references
                // as child trees.
                Tree<string, System.Reflection.AssemblyName> tree = AssemblyHelper.GetRelatedAssembliesTree(assembly);

                // create the base
                TreeNode root = this.CreateNode(tree);

                // loop over the danglers....
                AddNodes(tree, root);

                // Each call adds another root node; earlier roots are not cleared.
                int index = treeView.Nodes.Add(root);
            }
            catch (Exception x)
            {
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(x, false, null);
            }
        }

        /// <summary>
        /// create a treeview node from the Tree give.
        /// </summary>
        /// <param name="assembly">The Tree to base the node on.</param>
        /// <returns>A TreeNode with the assembly info as text and a tag with the actual assembly esclosed.</returns>
        private TreeNode CreateNode(Tree<string, System.Reflection.AssemblyName> assembly)
        {
            try
            {
                string text = string.Format("{0} ({1})", assembly.Value.Name, assembly.Value.Version);
                TreeNode childNode = new TreeNode(text);
                // The whole Tree is kept as the tag, not just the AssemblyName, because the open
                // location handler casts the tag back to this Tree type.
                childNode.Tag = assembly;
                return childNode;
            }
            catch (Exception x)
            {
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(x, false, null);
            }
            // Reached only after a reported failure, so callers can receive null.
            return null;
        }
        
        /// <summary>
        /// Tranform from Tree to TreeNode.
        /// </summary>
        /// <param name="referencedAssemblies">Data to recurse on.</param>
        /// <param name="n">Node to add the result to.</param>
        private void AddNodes(Tree<string, System.Reflection.AssemblyName> referencedAssemblies, TreeNode n)
        {
            try
            {
                // recurse over structure and create node
                foreach (Tree<string, System.Reflection.AssemblyName> assemblyRef in referencedAssemblies.Values)
                {
                    // A null node from a failed CreateNode makes the Add throw, which ends the
                    // loop for the remaining siblings at this level.
                    TreeNode candidate = this.CreateNode(assemblyRef);
                    int index = n.Nodes.Add(candidate);

                    // Depth first recursion; a dependency chain that loops back on itself is not
                    // detected here, so termination depends on the tree being finite.
                    this.AddNodes(assemblyRef, candidate);
                }

            }
            catch (Exception x)
            {
                // A failure at one level is reported and stops only this level; the callers keep
                // adding their remaining siblings.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(x, false, null);
            }
        }
    }
}
