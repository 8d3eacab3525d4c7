/*
 * Builds folder image sets for the explorer, one method per icon, each handing a NodeLoader back
 * an ImageSet made of a fixed key ending in "_32_folder" and a delegate. The delegate calls
 * WindowsUIHelper.CreateFolderIconMedium with a resource image and a name, together with the owner
 * and execution options inherited from the base form. The class keeps no state of its own here;
 * the delegates read base.owner and base.executionOptions whenever they run, so those fields must
 * be set by then.
 */
namespace Draritix.Business.Windows.Forms
{
    using Draritix.Producer.Windows.Forms;

    public partial class ExplorerForm : AdvancedForm, IDocumentManager
    {
        /// <summary>
        /// Produces the set for the bus_dct_32 resource image, and every call yields the same key,
        /// whichever node is passed in.
        /// </summary>
        private ImageSet DctFolderImageSet(
            NodeLoader node)
        {
            // Because the icon is supplied through a lambda, CreateFolderIconMedium runs only when
            // the ImageSet invokes the delegate, not when this method returns, so owner and
            // options are read at that later time.
            return new ImageSet(
                "bus_dct_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_dct_32,
                        "bus_dct_32"
                    )
            );
        }

        /// <summary>
        /// Same construction with the bus_pjt_32 image; the key is the resource name plus
        /// "_folder", as in the other methods.
        /// </summary>
        private ImageSet PjtFolderImageSet(
            NodeLoader node)
        {
            return new ImageSet(
                "bus_pjt_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_pjt_32,
                        "bus_pjt_32"
                    )
            );
        }

        /// <summary>
        /// Builds the set for the bus_whe_32 resource image.
        /// </summary>
        private ImageSet WheFolderImageSet(
            NodeLoader node)
        {
            return new ImageSet(
                "bus_whe_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_whe_32,
                        "bus_where_32"
                    )
            );
        }

        /// <summary>
        /// Builds the set for the bus_vce_32 resource image.
        /// </summary>
        private ImageSet VceFolderImageSet(
            NodeLoader node)
        {
            return new ImageSet(
                "bus_vce_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_vce_32,
                        "bus_vce_32"
                    )
            );
        }

        /// <summary>
        /// Unlike the other methods, this one draws its image from the Producer library's resources
        /// rather than this namespace's own.
        /// </summary>
        private ImageSet PartitionFolderImageSet(
            NodeLoader node)
        {
            // The fully qualified name reaches the Producer resources, since the plain Properties
            // used elsewhere in this file refers to the resources holding the bus_ images.
            return new ImageSet(
                "partition_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Draritix.Producer.Windows.Forms.Properties.Resources
                            .partition_32,
                        "partition_32"
                    )
            );
        }

        /// <summary>
        /// Builds the set for the bus_cut_32 resource image, again deferring icon creation to the
        /// delegate.
        /// </summary>
        private ImageSet CutFolderImageSet(
            NodeLoader node)
        {
            return new ImageSet(
                "bus_cut_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_cut_32,
                        "bus_cut_32"
                    )
            );
        }

        /// <summary>
        /// Builds the set for the bus_cce_32 resource image.
        /// </summary>
        private ImageSet CceFolderImageSet(
            NodeLoader node)
        {
            return new ImageSet(
                "bus_cce_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_cce_32,
                        "bus_cce_32"
                    )
            );
        }

        /// <summary>
        /// Builds the set for the bus_gat_32 resource image.
        /// </summary>
        private ImageSet GatFolderImageSet(
            NodeLoader node)
        {
            return new ImageSet(
                "bus_gat_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_gat_32,
                        "bus_gat_32"
                    )
            );
        }

        /// <summary>
        /// Builds the set for the bus_gjl_32 resource image.
        /// </summary>
        private ImageSet GjlFolderImageSet(
            NodeLoader node)
        {
            return new ImageSet(
                "bus_gjl_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_gjl_32,
                        "bus_gjl_32"
                    )
            );
        }

        /// <summary>
        /// Builds the set for the bus_gyr_32 resource image.
        /// </summary>
        private ImageSet GyrFolderImageSet(
            NodeLoader node)
        {
            return new ImageSet(
                "bus_gyr_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_gyr_32,
                        "bus_gyr_32"
                    )
            );
        }

        /// <summary>
        /// Builds the set for the bus_gpd_32 resource image.
        /// </summary>
        private ImageSet GpdFolderImageSet(
            NodeLoader node)
        {
            return new ImageSet(
                "bus_gpd_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_gpd_32,
                        "bus_gpd_32"
                    )
            );
        }

        /// <summary>
        /// Builds the set for the bus_gtn_32 resource image; a new icon follows the same pattern,
        /// with its own key, resource and name.
        /// </summary>
        private ImageSet GtnFolderImageSet(
            NodeLoader node)
        {
            return new ImageSet(
                "bus_gtn_32_folder",
                () =>
                    WindowsUIHelper.CreateFolderIconMedium(
                        base.owner,
                        base.executionOptions,
                        Properties.Resources.bus_gtn_32,
                        "bus_gtn_32"
                    )
            );
        }
    }
}
