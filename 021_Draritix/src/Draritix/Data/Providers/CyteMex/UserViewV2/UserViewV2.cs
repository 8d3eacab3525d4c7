/*
 * Gives XmlSerializer the shape of a SOAP user-view response, nested as Envelope, Body,
 * userViewV2Response, out, then the user's fields and groups. The envelope classes bind to the
 * SOAP namespace and the response classes to the service namespace. Elements whose name or
 * namespace does not match are skipped, which leaves their properties null or at their defaults,
 * so callers should check each level before going deeper. Envelope also carries a loaded flag
 * through ISerializableQueryable that the serializer never touches.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using DRABEDEX;

namespace Draritix.Data.Providers.CyteMex.UserViewV2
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
  /// This is a private field, so it is neither written nor read by XmlSerializer and stays false
  /// after deserializing.
  /// </summary>
  private bool isLoaded = false;
  
  public bool IsLoaded()
  {
     return isLoaded;
  }

  /// <summary>
  /// This is the only way the flag changes, and callers decide when to mark the envelope as loaded.
  /// </summary>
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
  public userViewV2Response userViewV2Response
  {
    // This is null unless the body contains userViewV2Response in the service namespace, so check
    // it before reading out.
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
  public class userViewV2Response
  {
  /// <remarks/>
  public userViewV2ResponseOut @out
  {
    // The @ escapes the C# keyword, and the element is still matched under the plain name out.
    get; set;
  }
}

  /// <remarks/>
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.webservices.nl/soap/")]
  [System.Serializable()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [DRABEDEX.QVX(0)]
  [DRABEDEX.HVX(1)]
  public class userViewV2ResponseOut
  {
  /// <remarks/>
  public long id { get; set; }

  /// <remarks/>
  public string nickname { get; set; }
  
  /// <remarks/>
  public string email { get; set; }
  
  /// <remarks/>
  public decimal balance { get; set; }
  
  /// <remarks/>
  public decimal balancethreshold { get; set; }

  /// <remarks/>
  public string notificationrecipients { get; set; }
  
  /// <remarks/>
  public string companyname { get; set; }

  /// <remarks/>
  public string address { get; set; }

  /// <remarks/>
  public string contactname { get; set; }

  /// <remarks/>
  public string contactemail { get; set; }

  /// <remarks/>
  public string telephone { get; set; }

  /// <remarks/>
  public string fax { get; set; }

  /// <remarks/>
  public bool active { get; set; }

  /// <remarks/>
  public int account_id { get; set; }

  /// <remarks/>
  public string account_name { get; set; }

  /// <remarks/>
  [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
  public userViewV2ResponseOutItem[] usergroups
  {
    // XmlArrayItem makes usergroups a wrapper element whose item children each become one group. A
    // missing wrapper leaves the array null, while an empty wrapper gives an array of length zero.
    get; set;
  }
}

  /// <remarks/>
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.webservices.nl/soap/")]
  [System.Serializable()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [DRABEDEX.QVX(0)]
  [DRABEDEX.HVX(1)]
  public class userViewV2ResponseOutItem
  {
  /// <remarks/>
  public long id { get; set; }

    /// <remarks/>
    public string name { get; set; }
}

}
