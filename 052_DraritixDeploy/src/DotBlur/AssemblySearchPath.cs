/*
 * XML-serializable element holding one directory in its path attribute, as in the example below;
 * Path stays null until a constructor argument, the setter or deserialization sets it.
 */
using System;
using System.Xml.Serialization;

namespace Draritix.Deploy.DotBlur;
/* Example for DotBlur

<AssemblySearchPath path="$(ProjectDir)\bin\Release" />
<AssemblySearchPath path="$(ProjectDir)\obj\Release" />

*/
[XmlRoot(ElementName = "AssemblySearchPath")]
public class AssemblySearchPath
{
  /// <summary>
  /// XmlSerializer requires this public parameterless constructor.
  /// </summary>
  public AssemblySearchPath() : this(null)
  {
  }

  public AssemblySearchPath(string path)
  {
    Path = path;
  }

  private string _path;

  [XmlAttribute(AttributeName = "path")]
  public String Path
  {
    get => _path;
    set => _path = value;
  }
}
