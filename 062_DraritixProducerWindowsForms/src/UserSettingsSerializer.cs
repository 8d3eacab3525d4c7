using System.Xml.Serialization;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The XML serializer of the user's settings (UserSettings), with which their file is read and written; the build of
    /// another version generated it ahead, here it is made when it is first used.
    /// </summary>
    internal sealed class UserSettingsSerializer : XmlSerializer
    {
        public UserSettingsSerializer()
            : base(typeof(UserSettings))
        {
        }
    }
}
