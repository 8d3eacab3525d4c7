/*
 * Names two kinds of platform: a database or a web service.
 */
namespace Draritix.Producer.Windows.Forms
{
    public enum PlatformType
    {
        Database,
        WebService
    }
}
