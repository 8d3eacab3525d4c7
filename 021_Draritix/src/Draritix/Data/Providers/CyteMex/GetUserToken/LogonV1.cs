/*
 * Gives XmlSerializer the shape of a SOAP login response. Envelope holds Body, Body holds
 * loginResponse, and loginResponse holds the reactid string. The outer two classes bind to the
 * SOAP envelope namespace and the inner one to the service namespace. An element in any other
 * namespace is skipped and leaves its property null. Envelope also carries a loaded flag for
 * ISerializableQueryable, which callers set and read themselves.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using DRABEDEX;

namespace Draritix.Data.Providers.CyteMex.GetUserToken
{
  /// <remarks/>
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.xmlsoap.org/soap/envelope/")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="http://schemas.xmlsoap.org/soap/envelope/", IsNullable=false)]
  [System.Serializable()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [DRABEDEX.QVX(0)]
  [DRABEDEX.HVX(1)]
  public class Envelope : ISerializableQueryable
  {
  /// <remarks/>
  public EnvelopeBody Body
  {
    get; set;
  }

  /// <summary>
  /// XmlSerializer ignores private fields, so this stays false after deserializing until SetLoaded
  /// is called.
  /// </summary>
  private bool isLoaded = false;

  public bool IsLoaded()
  {
     return isLoaded;
  }

  public void SetLoaded(bool loaded)
  {
     isLoaded = loaded;
  }
}

  /// <remarks/>
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.xmlsoap.org/soap/envelope/")]
  [System.Serializable()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [DRABEDEX.QVX(0)]
  [DRABEDEX.HVX(1)]
  public class EnvelopeBody
  {
  /// <remarks/>
  [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.webservices.nl/soap/")]
  public loginResponse loginResponse
  {
    // The element name comes from the property name, so the XML must use loginResponse exactly,
    // including its case.
    get; set;
  }
}

  /// <remarks/>
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.webservices.nl/soap/")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.webservices.nl/soap/", IsNullable=false)]
  [System.Serializable()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [DRABEDEX.QVX(0)]
  [DRABEDEX.HVX(1)]
  public class loginResponse
  {
  /// <remarks/>
  public string reactid
  {
    get; set;
  }
}
}
