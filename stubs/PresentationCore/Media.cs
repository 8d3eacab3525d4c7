// Stand-in of WPF's PresentationCore under Mono (which has no WPF): the types that the signatures of 062's Windows
// Forms classes name. Called members only; WPF's images are not drawn here.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    /// <summary>
    /// An image of WPF, as the application's icon for the WPF windows (which do not run under Mono).
    /// </summary>
    public abstract class ImageSource
    {
    }
}
