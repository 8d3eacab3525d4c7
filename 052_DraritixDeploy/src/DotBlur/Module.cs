/*
 * XML-serializable element naming one module file through its file attribute, shaped like the
 * example below; File stays null until a constructor argument, the setter or deserialization
 * supplies it.
 */
using System;
using System.Xml.Serialization;

namespace Draritix.Deploy.DotBlur;
/* Example for DotBlur
<Module file="$(ProjectDir)\Invantive.Deploy.Gui\bin\Release\Draritix.Deploy.Gui.exe"/>
 */

[XmlRoot(ElementName = "Module")]
public class Module
{
  public Module() : this(null)
  {
  }

  public Module(string file)
  {
    File = file;
  }

  private string _file;

  [XmlAttribute(AttributeName = "file")]
  public String File
  {
    get => _file;
    set => _file = value;
  }
}
