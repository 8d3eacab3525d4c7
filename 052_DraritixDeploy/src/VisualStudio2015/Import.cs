/*
 * Maps an MSBuild Import element in the 2003 MSBuild XML namespace for XmlSerializer, carrying the
 * imported project path and its optional Condition as plain string attributes.
 */
using System.Xml.Serialization;

namespace Draritix.Deploy.VisualStudio2015
{
  /// <summary>
  /// The namespace must match the file's default xmlns, or the root element will not be recognised.
  /// </summary>
  [System.Xml.Serialization.XmlRoot(ElementName = "Import", Namespace = "http://schemas.microsoft.com/developer/msbuild/2003")]
  public class Import
  {
    private string projectField;
    private string conditionField;

    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Project")]
    public string Project
    {
      get
      {
        return this.projectField;
      }
      set
      {
        this.projectField = value;
      }
    }

    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Condition")]
    public string Condition
    {
      get
      {
        return this.conditionField;
      }
      set
      {
        this.conditionField = value;
      }
    }
  }
}
