// Stand-in of WPF's PresentationCore under Mono (which has no WPF): the types that the signatures of 062's Windows
// Forms classes name, and the attribute that the WPF build writes on the Query Tool. Called members only; WPF's images are not drawn here.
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

namespace System.Windows.Resources
{
    /// <summary>
    /// Marks a content file that goes beside an assembly (the WPF build writes it for a program's content files, such as
    /// the Query Tool's native libraries); Mono reads it when it loads the program's attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AssemblyAssociatedContentFileAttribute : Attribute
    {
        public AssemblyAssociatedContentFileAttribute(string relativeContentFilePath)
        {
        }
    }
}
