using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The tag of a Studio node as the application it stands for; null when it stands for something else.
    /// </summary>
    internal static class ApplicationsEntityCast
    {
        public static FenladexApplicationsVEntity AsApplicationsEntity(object tag)
        {
            return tag as FenladexApplicationsVEntity;
        }
    }
}
