// The enums of the current schema's hooks and fields, declared nowhere in the first commit: the hook languages are those
// the last migration step (Utility.7.cs) maps. No file names a member of the description's origin or channel (the fields
// leave them null): each has one, none, as the repository's XML serializer maps no enum without members.
namespace Draritix.Producer.Control
{
    [System.Serializable]
    public enum iea_hooks_vHok_language
    {
        CS,
        EXE,
        BAT,
        // the names that other versions of the add-in give C# (one value; the repository reads and writes CS)
        [System.Xml.Serialization.XmlIgnore] CSharp = CS,
        [System.Xml.Serialization.XmlIgnore] C_SHARP_SCRIPT = CS,
        [System.Xml.Serialization.XmlIgnore] hok_c_sharp = CS,
        [System.Xml.Serialization.XmlIgnore] fenladex_csharp = CS,
        // the languages that other versions name and that the schema does not (PowerShell, Visual Basic) and no language: values
        // of their own that the repository never holds
        [System.Xml.Serialization.XmlIgnore] PowerShell = 3,
        [System.Xml.Serialization.XmlIgnore] fenladex_visual_basic = 4,
        [System.Xml.Serialization.XmlIgnore] hok_visual_basic_dot_net = 4,
        [System.Xml.Serialization.XmlIgnore] None = 5,
    }

    [System.Serializable]
    public enum iea_fields_vFid_description_origin
    {
        none
    }

    [System.Serializable]
    public enum iea_fields_vFid_description_channel
    {
        none
    }
}

namespace CastHelpers
{
    /// <summary>
    /// The byte array a hook's content starts with (none until one is set), as Draritix.Data's holder of the same name.
    /// </summary>
    internal sealed class ByteArrayHolder
    {
        internal static byte[] Current;
    }
}
