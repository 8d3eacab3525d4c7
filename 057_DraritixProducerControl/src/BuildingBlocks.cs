/*
 * Serves as the XML root for a flat list of formula menu items, along with the document's xsd and
 * xsi attributes and any text content. The loaded flag is a private field that is reached only
 * through methods, so XmlSerializer does not read or write it, and it holds only in-memory state.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Draritix.Data;

namespace Draritix.Producer.Control {
  [XmlRoot(ElementName = "ArrayOfFormulaMenuItem")]
  public class BuildingBlocks : ISerializableQueryable {

    /// <summary>
    /// Starts as false on a new or deserialized instance and changes only through SetLoaded.
    /// </summary>
    private bool loaded;

    public bool IsLoaded() {
      return loaded;
    }


    public void SetLoaded(bool loaded) {
      this.loaded = loaded;
    }

    /// <summary>
    /// Stays null until it is assigned or until deserialization finds at least one FormulaMenuItem
    /// element.
    /// </summary>
    private List<FormulaMenuItem> formulaMenuItems;
    [XmlElement(ElementName = "FormulaMenuItem")]
    public List<FormulaMenuItem> FormulaMenuItems {
      get {
        return formulaMenuItems;
      }
      set {
        formulaMenuItems = value;
      }
    }

    private string xsd;
    [XmlAttribute(AttributeName = "xsd")]
    public string Xsd {
      get {
        return xsd;
      }
      set {
        xsd = value;
      }
    }

    private string xsi;
    [XmlAttribute(AttributeName = "xsi")]
    public string Xsi {
      get {
        return xsi;
      }
      set {
        xsi = value;
      }
    }

    private string text;
    [XmlText]
    public string Text {
      get {
        return text;
      }
      set {
        text = value;
      }
    }
  }
}
