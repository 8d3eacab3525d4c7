using System.ComponentModel;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Wrapper for cumulative user privilege level enumerations to manipulate in the PropertyGrid.
    /// </summary>
    /// <remarks>
    /// Unfortunately Microsoft does not have something like two-dimensional XAML but a vertical single column, so we convert enumerations into bool like this documentation linked to http://stackoverflow.com/a/4495132/2624247.
    /// </remarks>
    public interface IPrivilegeWrapper : INotifyPropertyChanged
    {
        /// <summary>
        /// The privilege level currently held by this wrapper.
        /// </summary>
        PrivilegeLevel Level { get; }

        /// <summary>
        /// The level this entry moves to on a change.
        /// </summary>
        PrivilegeLevel NextLevel { get; }

        /// <summary>
        /// False when this privilege cannot be changed.
        /// </summary>
        bool CanChangePrivilege { get; }

        /// <summary>
        /// True once the level differs from its starting value.
        /// </summary>
        bool Changed { get; }

        /// <summary>
        /// Text shown for this entry.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Changes the held level.
        /// </summary>
        void SetLevel(PrivilegeLevel level);
    }
}
