/*
 * Models a response whose "d" object carries a "results" array of Row records and an optional
 * "__next" string, which Newtonsoft.Json reads into RootObject.Data.Rows and Data.NextUrl. Most
 * Row properties map one JSON field each, but some change values as they are set: the Code setter
 * keeps CodeAsString in step, CustomerCode is trimmed, and each DivisionClass turns a Modified of
 * DateTime.MinValue into null. Label, MoveTimestampEnvironment and ShareableProperties are built
 * from the mapped fields on each read. These and the Customer-prefixed extras are skipped by JSON.
 */
#nullable disable

namespace Exact.Web.Api.Models.SystemDivision;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// One record from "results". With nullable warnings off, any string property can be null when its
/// field is missing or JSON null. Value-type properties keep their defaults when the field is
/// absent.
/// </summary>
[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class Row
{
    [JsonProperty(PropertyName = "__metadata")]
    public Metadata Metadata
    {
        get; set;
    }

    /// <summary>
    /// Every assignment to Code, by Newtonsoft.Json or by other code, also rewrites CodeAsString,
    /// so 12345 gives "12345". If Code is never set, Code reads 0 while CodeAsString stays null.
    /// </summary>
    [JsonProperty(PropertyName = "Code")]
    public int Code
    {
        get
        {
            return code;
        }
        set
        {
            code       = value;
            CodeAsString = code.ToString();
        }
    }

    /// <summary>
    /// Backing field for Code. Writing it directly would skip the CodeAsString update.
    /// </summary>
    private int code;

    /// <summary>
    /// The setter is private, so only the Code setter assigns it. JsonIgnore keeps it out of both
    /// reading and writing JSON.
    /// </summary>
    [JsonIgnore]    
    public string CodeAsString
    {
        get; private set;
    }

    [JsonProperty(PropertyName = "AddressLine1")]
    public string AddressLine1
    {
        get; set;
    }

    [JsonProperty(PropertyName = "AddressLine2")]
    public string AddressLine2
    {
        get; set;
    }

    [JsonProperty(PropertyName = "AddressLine3")]
    public string AddressLine3
    {
        get; set;
    }

    [JsonProperty(PropertyName = "BusinessTypeCode")]
    public string BusinessTypeCode
    {
        get; set;
    }

    [JsonProperty(PropertyName = "BusinessTypeDescription")]
    public string BusinessTypeDescription
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ChamberOfCommerceNumber")]
    public string ChamberOfCommerceNumber
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ChamberOfCommerceEstablishment")]
    public string ChamberOfCommerceEstablishment
    {
        get; set;
    }

    [JsonProperty(PropertyName = "City")]
    public string City
    {
        get; set;
    }

    [JsonProperty(PropertyName = "CompanySizeCode")]
    public string CompanySizeCode
    {
        get; set;
    }

    [JsonProperty(PropertyName = "CompanySizeDescription")]
    public string CompanySizeDescription
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Country")]
    public string Country
    {
        get; set;
    }

    /// <summary>
    /// Created, Customer, Modified and StartDate are non-nullable. A JSON null in any of them makes
    /// Newtonsoft.Json throw, while a missing field leaves DateTime.MinValue or Guid.Empty.
    /// </summary>
    [JsonProperty(PropertyName = "Created")]
    public System.DateTime Created
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Creator")]
    public System.Nullable<System.Guid> Creator
    {
        get; set;
    }

    [JsonProperty(PropertyName = "CreatorFullName")]
    public string CreatorFullName
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Currency")]
    public string Currency
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Current")]
    public bool Current
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Customer")]
    public System.Guid Customer
    {
        get; set;
    }

    [JsonProperty(PropertyName = "CustomerCode")]
    public string CustomerCode
    {
        get
        {
            return customerCode;
        }
        set
        {
            // Trims on every assignment: null stays null through ?., and "  A12 " becomes "A12". A
            // whitespace-only code therefore ends up empty, and ShareableProperties then drops it.
            customerCode = value?.Trim();
        }
    }

    /// <summary>
    /// Built on each read from HID, Description and Code. For example, HID 7, Description "Main"
    /// and Code 12345 give "7 - Main (12345)". A null Description gives "7 -  (12345)", because
    /// interpolation prints null as nothing.
    /// </summary>
    [JsonIgnore]
    public string Label
    {
        get
        {
            return $"{HID} - {Description} ({Code})";
        }
    }

    /// <summary>
    /// Backing field for CustomerCode. It holds only the trimmed form or null.
    /// </summary>
    private string customerCode;

    [JsonProperty(PropertyName = "CustomerName")]
    public string CustomerName
    {
        get; set;
    }

    /// <summary>
    /// This property and the other Customer-prefixed JsonIgnore properties through
    /// CustomerAddressLine3 are never read from or written to JSON. They stay null until other code
    /// assigns them.
    /// </summary>
    [JsonIgnore]
    public string CustomerBusinessTypeCode
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerBusinessTypeDescription
    {
        get; set;
    }

    [JsonIgnore]    
    public string CustomerChamberOfCommerceNumber
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerCity
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerSbiCode
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerSbiDescription
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerPostcode
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerPhone
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerEmail
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerCountry
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerWebsite
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerAddressLine1
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerAddressLine2
    {
        get; set;
    }

    [JsonIgnore]
    public string CustomerAddressLine3
    {
        get; set;
    }

    [JsonProperty(PropertyName = "DatevAccountantNumber")]
    public string DatevAccountantNumber
    {
        get; set;
    }

    [JsonProperty(PropertyName = "DatevClientNumber")]
    public string DatevClientNumber
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Description")]
    public string Description
    {
        get; set;
    }

    [JsonProperty(PropertyName = "DivisionMoveDate")]
    public System.Nullable<System.DateTime> DivisionMoveDate
    {
        get; set;
    }

    [JsonProperty(PropertyName = "DivisionHRLinkUnlinkDate")]
    public System.Nullable<System.DateTime> DivisionHRLinkUnlinkDate
    {
        get; set;
    }

    /// <summary>
    /// Returns the later of DivisionHRLinkUnlinkDate and DivisionMoveDate as 14 digits in the form
    /// yyyyMMddHHmmss on a 24-hour clock, or "never-moved" when both are null. When only one is
    /// set, that one is used. When both are set and equal, the strict &gt; picks DivisionMoveDate,
    /// which gives the same text. A time of 14:05:09 makes the string end in 140509.
    /// </summary>
    [JsonIgnore]
    public string MoveTimestampEnvironment
    {
        get
        {
            if (DivisionHRLinkUnlinkDate == null &&
                DivisionMoveDate == null)
            {
                return "never-moved";
            }

            if (DivisionHRLinkUnlinkDate != null &&
                DivisionMoveDate == null)
            {
                return DivisionHRLinkUnlinkDate.Value.ToString("yyyyMMddHHmmss");
            }

            if (DivisionHRLinkUnlinkDate == null &&
                DivisionMoveDate != null)
            {
                return DivisionMoveDate.Value.ToString("yyyyMMddHHmmss");
            }

            // Both values are non-null here, because the three branches above return for every
            // combination that has a null, so .Value cannot throw.
            return (DivisionHRLinkUnlinkDate.Value > DivisionMoveDate.Value
                        ? DivisionHRLinkUnlinkDate.Value
                        : DivisionMoveDate.Value).ToString("yyyyMMddHHmmss");
        }
    }

    [JsonProperty(PropertyName = "Email")]
    public string Email
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Fax")]
    public string Fax
    {
        get; set;
    }

    /// <summary>
    /// Read from the JSON field "Hid" and held as a long, unlike the int Code. Label prints it
    /// first.
    /// </summary>
    [JsonProperty(PropertyName = "Hid")]
    public long HID
    {
        get; set;
    }

    [JsonProperty(PropertyName = "IsDossierDivision")]
    public System.Nullable<bool> IsDossierDivision
    {
        get; set;
    }

    [JsonProperty(PropertyName = "IsPracticeDivision")]
    public System.Nullable<bool> IsPracticeDivision
    {
        get; set;
    }

    [JsonProperty(PropertyName = "IsHRDivision")]
    public System.Nullable<bool> IsHRDivision
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Legislation")]
    public string Legislation
    {
        get; set;
    }

    [JsonProperty(PropertyName = "IsMainDivision")]
    public bool IsMainDivision
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Modified")]
    public System.DateTime Modified
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ArchiveDate")]
    public System.Nullable<System.DateTime> ArchiveDate
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Modifier")]
    public System.Nullable<System.Guid> Modifier
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ModifierFullName")]
    public string ModifierFullName
    {
        get; set;
    }

    [JsonProperty(PropertyName = "OBNumber")]
    public string OBNumber
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Phone")]
    public string Phone
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Postcode")]
    public string Postcode
    {
        get; set;
    }

    [JsonProperty(PropertyName = "SbiCode")]
    public string SbiCode
    {
        get; set;
    }

    [JsonProperty(PropertyName = "SbiDescription")]
    public string SbiDescription
    {
        get; set;
    }

    [JsonProperty(PropertyName = "SectorCode")]
    public string SectorCode
    {
        get; set;
    }

    [JsonProperty(PropertyName = "SectorDescription")]
    public string SectorDescription
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ShareCapital")]
    public System.Nullable<double> ShareCapital
    {
        get; set;
    }

    [JsonProperty(PropertyName = "SiretNumber")]
    public string SiretNumber
    {
        get; set;
    }

    /// <summary>
    /// Has no JsonProperty attribute, so Newtonsoft.Json matches it against a field named after the
    /// property itself and writes it back under that name.
    /// </summary>
    public string RsinNumber
    {
        get; set;
    }

    [JsonProperty(PropertyName = "StartDate")]
    public System.DateTime StartDate
    {
        get; set;
    }

    [JsonProperty(PropertyName = "State")]
    public string State
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Status")]
    public int Status
    {
        get; set;
    }

    [JsonProperty(PropertyName = "SubsectorCode")]
    public string SubsectorCode
    {
        get; set;
    }

    [JsonProperty(PropertyName = "SubsectorDescription")]
    public string SubsectorDescription
    {
        get; set;
    }

    [JsonProperty(PropertyName = "TaxOfficeNumber")]
    public string TaxOfficeNumber
    {
        get; set;
    }

    [JsonProperty(PropertyName = "TaxReferenceNumber")]
    public string TaxReferenceNumber
    {
        get; set;
    }

    [JsonProperty(PropertyName = "TemplateCode")]
    public string TemplateCode
    {
        get; set;
    }

    [JsonProperty(PropertyName = "VATNumber")]
    public string VATNumber
    {
        get; set;
    }

    [JsonProperty(PropertyName = "BlockingStatus")]
    public int BlockingStatus
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Website")]
    public string Website
    {
        get; set;
    }

    /// <summary>
    /// Class_01 to Class_05 each hold a nested DivisionClass object, and each is null when its
    /// field is missing or null.
    /// </summary>
    [JsonProperty(PropertyName = "Class_01")]
    public DivisionClass Class_01
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Class_02")]
    public DivisionClass Class_02
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Class_03")]
    public DivisionClass Class_03
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Class_04")]
    public DivisionClass Class_04
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Class_05")]
    public DivisionClass Class_05
    {
        get; set;
    }

    /// <summary>
    /// An iterator, so it is rebuilt from the current property values each time it is enumerated.
    /// It first yields Code boxed as int and Customer boxed as Guid, even when they are 0 or
    /// Guid.Empty. Then come the 25 listed strings in the order shown, skipping null or empty ones.
    /// Label is never empty, so at least three items come out. Positions after the first three
    /// shift with whichever strings are missing.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<object> ShareableProperties
    {
        get
        {
            // ReSharper disable Obfuscation
            yield return Code;
            yield return Customer;

            foreach (var propertyValue in new string[]
                                          {
                                              Label,
                                              AddressLine1,
                                              City,
                                              Postcode,
                                              Country,
                                              ChamberOfCommerceNumber,
                                              CustomerCode,
                                              CustomerName,
                                              Description,
                                              Email,
                                              Phone,
                                              VATNumber,
                                              BusinessTypeCode,
                                              BusinessTypeDescription,
                                              Legislation,
                                              CompanySizeCode,
                                              CompanySizeDescription,
                                              SbiCode,
                                              SbiDescription,
                                              OBNumber,
                                              SectorCode,
                                              SectorDescription,
                                              SubsectorCode,
                                              SubsectorDescription,
                                              TemplateCode
                                          })
            {
                // Only null and "" are skipped; a string of spaces is still yielded as is.
                if (!string.IsNullOrEmpty(propertyValue))
                {
                    yield return propertyValue;
                }
            }

            // ReSharper restore Obfuscation
        }
    }
}

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class Data
{
    /// <summary>
    /// Null when the response has no "__next" field, so a null value is the only sign that no
    /// further URL was given.
    /// </summary>
    [JsonProperty(PropertyName = "__next")]
    public string NextUrl
    {
        get; set;
    }

    /// <summary>
    /// Null, not an empty list, when "results" is absent, so check it before iterating.
    /// </summary>
    [JsonProperty(PropertyName = "results")]
    public List<Row> Rows
    {
        get; set;
    }
} 

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class RootObject
{
      [JsonProperty(PropertyName = "d")]
   public Data Data
   {
      get; set;
   }
}

/// <summary>
/// Nested object under each Class_0x field of Row. Its value-type fields are all nullable, so a
/// JSON null in them does not throw as it would in Row. Modified also changes its value as it is
/// set.
/// </summary>
[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class DivisionClass
{
    [JsonProperty(PropertyName = "__metadata")]
    public Metadata Metadata
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ClassNameCustomer")]
    public string ClassNameCustomer
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ClassNameID")]
    public System.Nullable<System.Guid> ClassNameID
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ClassNameDescription")]
    public string ClassNameDescription
    {
        get; set;
    }

    [JsonProperty(PropertyName = "SequenceNr")]
    public System.Nullable<int> SequenceNr
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Code")]
    public string Code
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Created")]
    public System.Nullable<System.DateTime> Created
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Creator")]
    public System.Nullable<System.Guid> Creator
    {
        get; set;
    }

    [JsonProperty(PropertyName = "CreatorFullName")]
    public string CreatorFullName
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Description")]
    public string Description
    {
        get; set;
    }

    [JsonProperty(PropertyName = "DescriptionTermID")]
    public System.Nullable<int> DescriptionTermID
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ID")]
    public System.Nullable<System.Guid> ID
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Modified")]
    public System.Nullable<System.DateTime> Modified
    {
        get
        {
            return modified;
        }
        set
        {
            // Maps DateTime.MinValue to null, so a default date and a real null both read back as
            // null. Any other value, including null itself, is stored unchanged.
            modified = value == DateTime.MinValue ? null : value;
        }
    }

    private System.Nullable<System.DateTime> modified;

    [JsonProperty(PropertyName = "Modifier")]
    public System.Nullable<System.Guid> Modifier
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ModifierFullName")]
    public string ModifierFullName
    {
        get; set;
    }
}
