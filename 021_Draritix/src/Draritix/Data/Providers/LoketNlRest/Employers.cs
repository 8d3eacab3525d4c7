/*
 * Json.NET data classes that describe one page of employer records. RootObject is the outer
 * envelope, holding paging counters, a version object, a message list and the "_embedded" array.
 * Each element of that array is an Embedded record, which in turn holds an Address, a
 * DeviatingPostalAddress and further nested objects. Every class is a field-backed property bag
 * whose JsonProperty attribute fixes the JSON key, so C# property names can be renamed freely but
 * the attribute strings cannot change without breaking the binding. No member validates or
 * computes anything: when Json.NET deserializes a RootObject it fills the whole graph, and keys
 * absent from the JSON leave numbers at 0, the Guid at Guid.Empty and references null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.LoketNlRest
{
  namespace Employers
  {
    /// <summary>
    /// Country of an Address, made of three JSON keys: "isoCode" text, an integer "key" and text
    /// under "value". Country2 has identical members and keys but is a separate type used by
    /// DeviatingPostalAddress, so a value of one cannot be assigned to the other without copying
    /// its fields.
    /// </summary>
    public class Country
    {

      /// <summary>
      /// DebuggerBrowsableState.Never hides this backing field in the debugger's variable windows,
      /// so only the IsoCode property appears there; every backing field in this file carries the
      /// same attribute for the same effect.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string isoCode;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int key;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string valueText;

      public Country()
      {
      }

      [JsonProperty("isoCode")]
      public string IsoCode
      {
        get
        {
          return this.isoCode;
        }
        set
        {
          this.isoCode = value;
        }
      }

      /// <summary>
      /// Bound as a 32-bit int, so a missing "key" reads as 0 and cannot be told apart from a real
      /// key of 0; a JSON number outside the Int32 range makes deserialization fail rather than
      /// wrap.
      /// </summary>
      [JsonProperty("key")]
      public int Key
      {
        get
        {
          return this.key;
        }
        set
        {
          this.key = value;
        }
      }

      [JsonProperty("value")]
      public string Value
      {
        get
        {
          return this.valueText;
        }
        set
        {
          this.valueText = value;
        }
      }
    }

    /// <summary>
    /// Key and text pair read from "key" and "value". It has no isoCode, unlike Country, and only
    /// Address refers to it because DeviatingPostalAddress has no province.
    /// </summary>
    public class Province
    {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int key;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string valueText;

      public Province()
      {
      }

      [JsonProperty("key")]
      public int Key
      {
        get
        {
          return this.key;
        }
        set
        {
          this.key = value;
        }
      }

      [JsonProperty("value")]
      public string Value
      {
        get
        {
          return this.valueText;
        }
        set
        {
          this.valueText = value;
        }
      }
    }

    /// <summary>
    /// Address of an employer record, read from the "address" object. Numbers, nested objects and
    /// text are bound independently, so any subset may be missing; for example, a record with only
    /// "street" and "city" leaves HouseNumber at 0 and Country, Province and PostalCode null.
    /// </summary>
    public class Address
    {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int houseNumber;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Country country;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Province province;

      /// <summary>
      /// Declared as object, so Json.NET keeps whatever arrives here in its raw form: a JSON string
      /// stays a string, a number becomes a numeric type, and an object or array becomes a JToken.
      /// Callers must check the runtime type before using it.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private object furtherIndication;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string street;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string city;

      /// <summary>
      /// A string here, whereas the same key in DeviatingPostalAddress is an object, so copying
      /// between the two address types needs a conversion.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string houseNumberAddition;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string postalCode;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private object location;

      public Address()
      {
      }

      /// <summary>
      /// Holds only the numeric part; "houseNumberAddition" is a separate key, and a missing
      /// "houseNumber" reads as 0.
      /// </summary>
      [JsonProperty("houseNumber")]
      public int HouseNumber
      {
        get
        {
          return this.houseNumber;
        }
        set
        {
          this.houseNumber = value;
        }
      }

      /// <summary>
      /// Stays null when the record has no "country" object, so reading IsoCode or Key through it
      /// needs a null check first.
      /// </summary>
      [JsonProperty("country")]
      public Country Country
      {
        get
        {
          return this.country;
        }
        set
        {
          this.country = value;
        }
      }

      [JsonProperty("province")]
      public Province Province
      {
        get
        {
          return this.province;
        }
        set
        {
          this.province = value;
        }
      }

      [JsonProperty("furtherIndication")]
      public object FurtherIndication
      {
        get
        {
          return this.furtherIndication;
        }
        set
        {
          this.furtherIndication = value;
        }
      }

      [JsonProperty("street")]
      public string Street
      {
        get
        {
          return this.street;
        }
        set
        {
          this.street = value;
        }
      }

      [JsonProperty("city")]
      public string City
      {
        get
        {
          return this.city;
        }
        set
        {
          this.city = value;
        }
      }

      [JsonProperty("houseNumberAddition")]
      public string HouseNumberAddition
      {
        get
        {
          return this.houseNumberAddition;
        }
        set
        {
          this.houseNumberAddition = value;
        }
      }

      [JsonProperty("postalCode")]
      public string PostalCode
      {
        get
        {
          return this.postalCode;
        }
        set
        {
          this.postalCode = value;
        }
      }

      [JsonProperty("location")]
      public object Location
      {
        get
        {
          return this.location;
        }
        set
        {
          this.location = value;
        }
      }
    }

    /// <summary>
    /// Same three members and JSON keys as Country, kept as its own type for
    /// DeviatingPostalAddress.Country. Code that handles both addresses must therefore treat the
    /// two country types separately or copy field by field.
    /// </summary>
    public class Country2
    {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string isoCode;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int key;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string valueText;

      public Country2()
      {
      }

      [JsonProperty("isoCode")]
      public string IsoCode
      {
        get
        {
          return this.isoCode;
        }
        set
        {
          this.isoCode = value;
        }
      }

      [JsonProperty("key")]
      public int Key
      {
        get
        {
          return this.key;
        }
        set
        {
          this.key = value;
        }
      }

      [JsonProperty("value")]
      public string Value
      {
        get
        {
          return this.valueText;
        }
        set
        {
          this.valueText = value;
        }
      }
    }

    /// <summary>
    /// Second address of an employer, read from "deviatingPostalAddress". It has the same keys as
    /// Address except that it adds "poBox", has no "province", and binds "houseNumberAddition" as
    /// object rather than string. The whole object is null when the record lacks that key.
    /// </summary>
    public class DeviatingPostalAddress
    {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int houseNumber;

      /// <summary>
      /// Kept in raw Json.NET form like the other object-typed members, so its runtime type depends
      /// on the JSON token received.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private object poBox;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Country2 country;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private object furtherIndication;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string street;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string city;

      /// <summary>
      /// An object here but a string in Address: a JSON string still arrives as a string, while any
      /// other token keeps its raw Json.NET form, so a cast to string can fail.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private object houseNumberAddition;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string postalCode;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private object location;

      public DeviatingPostalAddress()
      {
      }

      [JsonProperty("houseNumber")]
      public int HouseNumber
      {
        get
        {
          return this.houseNumber;
        }
        set
        {
          this.houseNumber = value;
        }
      }

      [JsonProperty("poBox")]
      public object PoBox
      {
        get
        {
          return this.poBox;
        }
        set
        {
          this.poBox = value;
        }
      }

      [JsonProperty("country")]
      public Country2 Country
      {
        get
        {
          return this.country;
        }
        set
        {
          this.country = value;
        }
      }

      [JsonProperty("furtherIndication")]
      public object FurtherIndication
      {
        get
        {
          return this.furtherIndication;
        }
        set
        {
          this.furtherIndication = value;
        }
      }

      [JsonProperty("street")]
      public string Street
      {
        get
        {
          return this.street;
        }
        set
        {
          this.street = value;
        }
      }

      [JsonProperty("city")]
      public string City
      {
        get
        {
          return this.city;
        }
        set
        {
          this.city = value;
        }
      }

      [JsonProperty("houseNumberAddition")]
      public object HouseNumberAddition
      {
        get
        {
          return this.houseNumberAddition;
        }
        set
        {
          this.houseNumberAddition = value;
        }
      }

      [JsonProperty("postalCode")]
      public string PostalCode
      {
        get
        {
          return this.postalCode;
        }
        set
        {
          this.postalCode = value;
        }
      }

      [JsonProperty("location")]
      public object Location
      {
        get
        {
          return this.location;
        }
        set
        {
          this.location = value;
        }
      }
    }

    /// <summary>
    /// One element of the page's "_embedded" array: an employer record with scalar fields alongside
    /// nested objects (Sbi, LegalForm, Branch, ProviderSettings, Contact, ContactInformation and
    /// the two addresses), each bound by its own JsonProperty key. Any nested member is null when
    /// its key is missing.
    /// </summary>
    public class Embedded
    {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int employerNumber;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string companyName;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string chamberOfCommerceNumber;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string employerLogo;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private object providerLogo;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Sbi sbi;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private LegalForm legalForm;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Branch branch;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private ProviderSettings providerSettings;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Contact contact;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private ContactInformation contactInformation;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Address address;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private DeviatingPostalAddress deviatingPostalAddress;

      /// <summary>
      /// Read from "id"; Json.NET parses a GUID string into it. A record without the key keeps
      /// Guid.Empty, so an empty id means the key was absent rather than identifying a real record.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private global::System.Guid id;

      public Embedded()
      {
      }

      [JsonProperty("employerNumber")]
      public int EmployerNumber
      {
        get
        {
          return this.employerNumber;
        }
        set
        {
          this.employerNumber = value;
        }
      }

      [JsonProperty("companyName")]
      public string CompanyName
      {
        get
        {
          return this.companyName;
        }
        set
        {
          this.companyName = value;
        }
      }

      [JsonProperty("chamberOfCommerceNumber")]
      public string ChamberOfCommerceNumber
      {
        get
        {
          return this.chamberOfCommerceNumber;
        }
        set
        {
          this.chamberOfCommerceNumber = value;
        }
      }

      [JsonProperty("employerLogo")]
      public string EmployerLogo
      {
        get
        {
          return this.employerLogo;
        }
        set
        {
          this.employerLogo = value;
        }
      }

      [JsonProperty("providerLogo")]
      public object ProviderLogo
      {
        get
        {
          return this.providerLogo;
        }
        set
        {
          this.providerLogo = value;
        }
      }

      [JsonProperty("sbi")]
      public Sbi Sbi
      {
        get
        {
          return this.sbi;
        }
        set
        {
          this.sbi = value;
        }
      }

      [JsonProperty("legalForm")]
      public LegalForm LegalForm
      {
        get
        {
          return this.legalForm;
        }
        set
        {
          this.legalForm = value;
        }
      }

      [JsonProperty("branch")]
      public Branch Branch
      {
        get
        {
          return this.branch;
        }
        set
        {
          this.branch = value;
        }
      }

      [JsonProperty("providerSettings")]
      public ProviderSettings ProviderSettings
      {
        get
        {
          return this.providerSettings;
        }
        set
        {
          this.providerSettings = value;
        }
      }

      [JsonProperty("contact")]
      public Contact Contact
      {
        get
        {
          return this.contact;
        }
        set
        {
          this.contact = value;
        }
      }

      [JsonProperty("contactInformation")]
      public ContactInformation ContactInformation
      {
        get
        {
          return this.contactInformation;
        }
        set
        {
          this.contactInformation = value;
        }
      }

      [JsonProperty("address")]
      public Address Address
      {
        get
        {
          return this.address;
        }
        set
        {
          this.address = value;
        }
      }

      [JsonProperty("deviatingPostalAddress")]
      public DeviatingPostalAddress DeviatingPostalAddress
      {
        get
        {
          return this.deviatingPostalAddress;
        }
        set
        {
          this.deviatingPostalAddress = value;
        }
      }

      [JsonProperty("id")]
      public global::System.Guid Id
      {
        get
        {
          return this.id;
        }
        set
        {
          this.id = value;
        }
      }
    }

    /// <summary>
    /// Top-level object of an employers page. The four counters and the version describe the page
    /// as sent, and the record list comes from "_embedded"; none of the counters are checked
    /// against the list length here.
    /// </summary>
    public class RootObject
    {

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int totalSize;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int pageSize;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int totalPages;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int currentPage;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private Version version;

      /// <summary>
      /// Items are kept as raw Json.NET values because the element type is object, and the list is
      /// null, not empty, when "messages" is absent.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private List<object> messages;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private List<Embedded> embedded;

      public RootObject()
      {
      }

      [JsonProperty("totalSize")]
      public int TotalSize
      {
        get
        {
          return this.totalSize;
        }
        set
        {
          this.totalSize = value;
        }
      }

      [JsonProperty("pageSize")]
      public int PageSize
      {
        get
        {
          return this.pageSize;
        }
        set
        {
          this.pageSize = value;
        }
      }

      [JsonProperty("totalPages")]
      public int TotalPages
      {
        get
        {
          return this.totalPages;
        }
        set
        {
          this.totalPages = value;
        }
      }

      [JsonProperty("currentPage")]
      public int CurrentPage
      {
        get
        {
          return this.currentPage;
        }
        set
        {
          this.currentPage = value;
        }
      }

      [JsonProperty("version")]
      public Version Version
      {
        get
        {
          return this.version;
        }
        set
        {
          this.version = value;
        }
      }

      [JsonProperty("messages")]
      public List<object> Messages
      {
        get
        {
          return this.messages;
        }
        set
        {
          this.messages = value;
        }
      }

      /// <summary>
      /// The leading underscore in the key is required: without this attribute Json.NET would look
      /// for a key named "embedded", miss "_embedded", and leave the list null. Callers iterating
      /// the list must still handle null when the key is absent.
      /// </summary>
      [JsonProperty("_embedded")]
      public List<Embedded> Embedded
      {
        get
        {
          return this.embedded;
        }
        set
        {
          this.embedded = value;
        }
      }
    }
  }
}
