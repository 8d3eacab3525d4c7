/*
 * Defines plain data classes that mirror JSON objects and store their properties without any
 * behavior. Each property carries one Newtonsoft.Json attribute and one System.Text.Json attribute
 * with the same key, so either serializer can read or write these objects, and the two key strings
 * must stay identical. The JSON key decides the mapping, not the C# name: in two classes the key
 * zipCode fills PostalCode. Employee nests a DepartmentSimple and Organization nests a Logo, and
 * each is filled by the same serializer call as its parent. The remaining properties are scalars
 * or strings.
 */
using Draritix.Data;

using System;

namespace Draritix.Data.Providers.Bouw7.Organization
{
    /// <summary>
    /// Account codes and cost centers are kept as strings, so the text survives exactly as sent: a
    /// code of "0800" stays "0800", where an int property would read 800. Id is a non-nullable int,
    /// so a missing id key leaves 0, and a JSON null makes both serializers throw.
    /// </summary>
    public class WorkInProgressSettings
    {
        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public int Id{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("glAccountCodeHours")]
        [System.Text.Json.Serialization.JsonPropertyName("glAccountCodeHours")]
        public string GlAccountCodeHours{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("glAccountCodeHoursDebit")]
        [System.Text.Json.Serialization.JsonPropertyName("glAccountCodeHoursDebit")]
        public string GlAccountCodeHoursDebit{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("glAccountCodeHoursClosing")]
        [System.Text.Json.Serialization.JsonPropertyName("glAccountCodeHoursClosing")]
        public string GlAccountCodeHoursClosing{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("costCenterHours")]
        [System.Text.Json.Serialization.JsonPropertyName("costCenterHours")]
        public string CostCenterHours{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("costCenterHoursDebit")]
        [System.Text.Json.Serialization.JsonPropertyName("costCenterHoursDebit")]
        public string CostCenterHoursDebit{ get; set; }
    }

    /// <summary>
    /// Holds only the id and name keys. Any other keys in a department object are skipped, because
    /// neither serializer fails on unknown members by default.
    /// </summary>
    public class DepartmentSimple
    {
        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public int Id{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name{ get; set; }
    }

    /// <summary>
    /// Mixes typed values (int Id, nullable DateTime stamps and a nested department) with strings
    /// that carry numbers and dates, so the two serializers accept different input shapes, as noted
    /// on each group.
    /// </summary>
    public class Employee
    {
        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public int Id{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("firstName")]
        [System.Text.Json.Serialization.JsonPropertyName("firstName")]
        public string FirstName{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("lastName")]
        [System.Text.Json.Serialization.JsonPropertyName("lastName")]
        public string LastName{ get; set; }
        /// <summary>
        /// Department is null when the key is missing or null; otherwise it is read with
        /// DepartmentSimple's own key mapping. Callers must null-check it before reading
        /// Department.Name.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("department")]
        [System.Text.Json.Serialization.JsonPropertyName("department")]
        public DepartmentSimple Department{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("employeeMail")]
        [System.Text.Json.Serialization.JsonPropertyName("employeeMail")]
        public string EmployeeMail{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("address")]
        [System.Text.Json.Serialization.JsonPropertyName("address")]
        public string Address{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("zipCode")]
        [System.Text.Json.Serialization.JsonPropertyName("zipCode")]
        public string PostalCode{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("city")]
        [System.Text.Json.Serialization.JsonPropertyName("city")]
        public string City{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("phoneNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("phoneNumber")]
        public string PhoneNumber{ get; set; }
        /// <summary>
        /// BirthDate, Workload and the two rates are strings and are not parsed here. If the
        /// payload sends a rate as a JSON number such as 45.5, Newtonsoft stores the text "45.5",
        /// but System.Text.Json with default options throws, because it does not turn numbers into
        /// strings.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("birthDate")]
        [System.Text.Json.Serialization.JsonPropertyName("birthDate")]
        public string BirthDate{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("workload")]
        [System.Text.Json.Serialization.JsonPropertyName("workload")]
        public string Workload{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("hourlyRate")]
        [System.Text.Json.Serialization.JsonPropertyName("hourlyRate")]
        public string HourlyRate{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("sellingHourlyRate")]
        [System.Text.Json.Serialization.JsonPropertyName("sellingHourlyRate")]
        public string SellingHourlyRate{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("bsn")]
        [System.Text.Json.Serialization.JsonPropertyName("bsn")]
        public string Bsn{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("function")]
        [System.Text.Json.Serialization.JsonPropertyName("function")]
        public string Function{ get; set; }
        /// <summary>
        /// CreatedAt and UpdatedAt are nullable, so a JSON null or a missing key leaves null rather
        /// than DateTime.MinValue. A value that is present must be a date string the serializer can
        /// parse.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("createdAt")]
        [System.Text.Json.Serialization.JsonPropertyName("createdAt")]
        public DateTime? CreatedAt{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("createdBy")]
        [System.Text.Json.Serialization.JsonPropertyName("createdBy")]
        public string CreatedBy{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("updatedAt")]
        [System.Text.Json.Serialization.JsonPropertyName("updatedAt")]
        public DateTime? UpdatedAt{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("updatedBy")]
        [System.Text.Json.Serialization.JsonPropertyName("updatedBy")]
        public string UpdatedBy{ get; set; }
    }

    public class Organization
    {
        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public int Id{ get; set; }
        /// <summary>
        /// Status is stored as the raw integer with no enum mapping, and a missing key reads as 0.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("status")]
        [System.Text.Json.Serialization.JsonPropertyName("status")]
        public int Status{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("streetName")]
        [System.Text.Json.Serialization.JsonPropertyName("streetName")]
        public string StreetName{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("houseNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("houseNumber")]
        public string HouseNumber{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("zipCode")]
        [System.Text.Json.Serialization.JsonPropertyName("zipCode")]
        public string PostalCode{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("city")]
        [System.Text.Json.Serialization.JsonPropertyName("city")]
        public string City{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("country")]
        [System.Text.Json.Serialization.JsonPropertyName("country")]
        public string Country{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("emailAddress")]
        [System.Text.Json.Serialization.JsonPropertyName("emailAddress")]
        public string EmailAddress{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("website")]
        [System.Text.Json.Serialization.JsonPropertyName("website")]
        public string Website{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("phoneNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("phoneNumber")]
        public string PhoneNumber{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("iban")]
        [System.Text.Json.Serialization.JsonPropertyName("iban")]
        public string Iban{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("vatNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("vatNumber")]
        public string VatNumber{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("glnNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("glnNumber")]
        public string GlnNumber{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("cocNumber")]
        [System.Text.Json.Serialization.JsonPropertyName("cocNumber")]
        public string CocNumber{ get; set; }
        /// <summary>
        /// Logo is filled by the same serializer call as Organization and stays null when the key
        /// is missing or null.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("logo")]
        [System.Text.Json.Serialization.JsonPropertyName("logo")]
        public Logo Logo{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("note")]
        [System.Text.Json.Serialization.JsonPropertyName("note")]
        public string Note{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("shouldCopyProjectDescription")]
        [System.Text.Json.Serialization.JsonPropertyName("shouldCopyProjectDescription")]
        public bool ShouldCopyProjectDescription{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("language")]
        [System.Text.Json.Serialization.JsonPropertyName("language")]
        public string Language{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("currency")]
        [System.Text.Json.Serialization.JsonPropertyName("currency")]
        public string Currency{ get; set; }
        /// <summary>
        /// Unlike Employee's string rates, these three rates are nullable decimals, so null or a
        /// missing key gives null, and decimal keeps amounts such as 0.1 exact where double would
        /// not. A quoted value such as "62.50" is parsed by Newtonsoft but rejected by
        /// System.Text.Json unless its options allow reading numbers from strings.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("hourlyRate")]
        [System.Text.Json.Serialization.JsonPropertyName("hourlyRate")]
        public decimal? HourlyRate{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("sellingHourlyRate")]
        [System.Text.Json.Serialization.JsonPropertyName("sellingHourlyRate")]
        public decimal? SellingHourlyRate{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("prognosisHourlyRate")]
        [System.Text.Json.Serialization.JsonPropertyName("prognosisHourlyRate")]
        public decimal? PrognosisHourlyRate{ get; set; }
        /// <summary>
        /// Typed object, so its runtime type depends on the serializer: Newtonsoft yields a JToken
        /// or a primitive value, while System.Text.Json yields a JsonElement. Code that reads it
        /// must handle the type of whichever serializer filled it. A JSON null gives null in both.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("expirationReminder")]
        [System.Text.Json.Serialization.JsonPropertyName("expirationReminder")]
        public object ExpirationReminder{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("contactFirstName")]
        [System.Text.Json.Serialization.JsonPropertyName("contactFirstName")]
        public string ContactFirstName{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("contactLastName")]
        [System.Text.Json.Serialization.JsonPropertyName("contactLastName")]
        public string ContactLastName{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("invoiceMail")]
        [System.Text.Json.Serialization.JsonPropertyName("invoiceMail")]
        public string InvoiceMail{ get; set; }
        /// <summary>
        /// These bool flags are non-nullable, so a missing key reads as false. A JSON null makes
        /// both serializers throw, and one null flag therefore fails the whole Organization read.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("alternativeAddressPosition")]
        [System.Text.Json.Serialization.JsonPropertyName("alternativeAddressPosition")]
        public bool AlternativeAddressPosition{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("requireHourLogTimes")]
        [System.Text.Json.Serialization.JsonPropertyName("requireHourLogTimes")]
        public bool RequireHourLogTimes{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("isEnableAlternativeEmail")]
        [System.Text.Json.Serialization.JsonPropertyName("isEnableAlternativeEmail")]
        public bool IsEnableAlternativeEmail{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("isAutomaticInvoiceNumbering")]
        [System.Text.Json.Serialization.JsonPropertyName("isAutomaticInvoiceNumbering")]
        public bool IsAutomaticInvoiceNumbering{ get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute("hasExactHostingAssociation")]
        [System.Text.Json.Serialization.JsonPropertyName("hasExactHostingAssociation")]
        public bool HasExactHostingAssociation{ get; set; }
    }

}
