using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Shows disk information.
    /// </summary>
    public interface IPartitionViewModel
    {
        /// <summary>
        /// Current information on each partition, re-read after a mount change or reset.
        /// </summary>
        PartitionInfo[] PartitionInfos { get; }

        /// <summary>
        /// Called after a disk is (un)mounted.
        /// </summary>
        void OnAfterPartitionChange();

        /// <summary>
        /// Disk mounting (registration) information are irrelevant. Simply re-read all disk information.
        /// </summary>
        void ResetPartitionInfo();
    }
}
