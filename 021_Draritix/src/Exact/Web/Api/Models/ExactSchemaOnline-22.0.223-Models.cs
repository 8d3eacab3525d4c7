/*
 * Defines plain data holders that Json.NET fills from JSON responses, with one namespace per
 * response shape. In the first namespace, each shape has a RootObject whose "d" member wraps the
 * payload. Most of those payloads are Data objects holding a "results" list, and most Data classes
 * also hold an optional "__next" link; FinancialPeriod instead maps "d" straight to a list of
 * rows. Every property wraps a private backing field, and its JsonProperty string, not the C#
 * name, ties it to a JSON key. The second namespace holds a separate name, metadata and id shape,
 * whose Metadata lists Field entries beside a string-to-string connections map.
 */
namespace Exact.Web.Api.Models
{
    using System.Diagnostics;
    using DRABEDEX;

    #region Models

    #region ReportingBalance
    namespace ReportingBalance
    {
        using Newtonsoft.Json;
        using Newtonsoft.Json.Linq;
        using System.Collections.Generic;
        using System;


        /// <summary>
        /// One row of the ReportingBalance payload. Json.NET assigns each property whose key
        /// appears in the JSON. A missing key leaves the field at its default, so Count reads 0 and
        /// each amount reads 0m rather than showing that the value was absent.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class Row 
        {
            /// <summary>
            /// DebuggerBrowsable(Never) hides the backing field, so a watch window shows each value
            /// once, through its property.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Metadata _metadata;

            /// <summary>
            /// This field is an int, so a JSON null cannot be stored here and Json.NET raises a
            /// conversion error instead of giving 0.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _type;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _balanceType;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _count;

            /// <summary>
            /// The decimal type keeps base-10 values exact, so 0.10 plus 0.20 gives exactly 0.30
            /// where double would not.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _amount;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _amountCredit;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private decimal _amountDebit;

            /// <summary>
            /// Json.NET uses this public parameterless constructor to create the instance before it
            /// sets properties. Replacing it with a constructor that takes parameters would change
            /// how Json.NET builds the object.
            /// </summary>
            public Row() {}

            /// <summary>
            /// This property stays null when the JSON has no "__metadata" key, so readers must
            /// allow for null.
            /// </summary>
            [JsonProperty(PropertyName = "__metadata")]
            public Metadata Metadata
            {
                get
                {
                    return _metadata;
                }
                set
                {
                    _metadata = value;
                }
            }

            [JsonProperty(PropertyName = "Type")]
            public int Type
            {
                get
                {
                    return _type;
                }
                set
                {
                    _type = value;
                }
            }

            /// <summary>
            /// The string is stored as received; no check limits it to a fixed set of values.
            /// </summary>
            [JsonProperty(PropertyName = "BalanceType")]
            public string BalanceType
            {
                get
                {
                    return _balanceType;
                }
                set
                {
                    _balanceType = value;
                }
            }

            /// <summary>
            /// A missing "Count" key and an explicit 0 both read as 0.
            /// </summary>
            [JsonProperty(PropertyName = "Count")]
            public int Count
            {
                get
                {
                    return _count;
                }
                set
                {
                    _count = value;
                }
            }

            [JsonProperty(PropertyName = "Amount")]
            public decimal Amount
            {
                get
                {
                    return _amount;
                }
                set
                {
                    _amount = value;
                }
            }

            /// <summary>
            /// AmountCredit, AmountDebit and Amount are stored independently. No code here computes
            /// one from the others or checks that they agree.
            /// </summary>
            [JsonProperty(PropertyName = "AmountCredit")]
            public decimal AmountCredit
            {
                get
                {
                    return _amountCredit;
                }
                set
                {
                    _amountCredit = value;
                }
            }

            [JsonProperty(PropertyName = "AmountDebit")]
            public decimal AmountDebit
            {
                get
                {
                    return _amountDebit;
                }
                set
                {
                    _amountDebit = value;
                }
            }
             
        }



        /// <summary>
        /// This class holds one page of rows. When the JSON omits "__next", NextUrl stays null, so
        /// a page that has a link can be told apart from one that has none.
        /// </summary>
        [QVX(0)]
        [HVX(1)]
        public class Data 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _next;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<Row> _results;

            public Data() {}

            /// <summary>
            /// The link is kept as given, with no parsing or validation, and an empty string stays
            /// empty rather than becoming null.
            /// </summary>
            [JsonProperty(PropertyName = "__next")]
            public string NextUrl
            {
                get
                {
                    return _next;
                }
                set
                {
                    _next = value;
                }
            }

            /// <summary>
            /// The field starts out null, so Json.NET creates the list itself. An empty "results"
            /// array gives an empty list, and a missing key leaves the property null.
            /// </summary>
            [JsonProperty(PropertyName = "results")]
            public List<Row> Rows
            {
                get
                {
                    return _results;
                }
                set
                {
                    _results = value;
                }
            }
             
        }



        /// <summary>
        /// This is the top-level object for the response. The JSON root must be an object with a
        /// "d" key holding the Data page. If "d" holds an array instead, the conversion fails, and
        /// if "d" is missing, Data stays null.
        /// </summary>
        [QVX(0)]
        [HVX(1)]
        public class RootObject 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Data _d;

            public RootObject() {}

            [JsonProperty(PropertyName = "d")]
            public Data Data
            {
                get
                {
                    return _d;
                }
                set
                {
                    _d = value;
                }
            }
             
        }


    }

    #endregion ReportingBalance


    #region HrmDivisionblocking
    namespace HrmDivisionblocking
    {
        using Newtonsoft.Json;
        using Newtonsoft.Json.Linq;
        using System.Collections.Generic;
        using System;


        /// <summary>
        /// One record of the HrmDivisionblocking payload. Its strings, ints, dates and ids each
        /// bind one-to-one to a JSON key, except CustomerCode, which is kept out of JSON.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class Result 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Metadata _metadata;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _blockingStatus;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _code;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _country;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _countryDescription;

            /// <summary>
            /// This field is a plain DateTime. A missing "Created" key leaves DateTime.MinValue
            /// (0001-01-01), and a JSON null causes a conversion error. Json.NET reads both ISO
            /// 8601 text and the /Date(ms)/ form into it.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime _created;

            /// <summary>
            /// This field is Nullable, so both a missing key and a JSON null give null here, unlike
            /// Created.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Nullable<Guid> _creator;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _creatorFullName;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _currency;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _currencyDescription;

            /// <summary>
            /// Unlike Creator and Modifier, this field is a plain Guid, so a JSON null cannot be
            /// stored in it. Json.NET reads the value from its string form, and any text that does
            /// not parse as a GUID fails the conversion.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Guid _customer;

            /// <summary>
            /// This is the only backing field in the class without DebuggerBrowsable(Never), so the
            /// debugger shows it next to its property.
            /// </summary>
            private string _customerCode;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _customerName;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _description;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _hid;

            /// <summary>
            /// A missing "Main" key leaves false, which cannot be told apart from an explicit
            /// false.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool _main;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime _modified;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Nullable<Guid> _modifier;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _modifierFullName;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _siretNumber;

            /// <summary>
            /// This field has no link to Created or Modified, and no code checks how the three
            /// dates are ordered.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime _startDate;

            /// <summary>
            /// The status is stored as a raw integer, separately from BlockingStatus, and neither
            /// value is checked against a range.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int _status;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _taxOfficeNumber;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _taxReferenceNumber;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _vatNumber;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _website;

            public Result() {}

            [JsonProperty(PropertyName = "__metadata")]
            public Metadata Metadata
            {
                get
                {
                    return _metadata;
                }
                set
                {
                    _metadata = value;
                }
            }

            [JsonProperty(PropertyName = "BlockingStatus")]
            public int BlockingStatus
            {
                get
                {
                    return _blockingStatus;
                }
                set
                {
                    _blockingStatus = value;
                }
            }

            [JsonProperty(PropertyName = "Code")]
            public int Code
            {
                get
                {
                    return _code;
                }
                set
                {
                    _code = value;
                }
            }

            [JsonProperty(PropertyName = "Country")]
            public string Country
            {
                get
                {
                    return _country;
                }
                set
                {
                    _country = value;
                }
            }

            [JsonProperty(PropertyName = "CountryDescription")]
            public string CountryDescription
            {
                get
                {
                    return _countryDescription;
                }
                set
                {
                    _countryDescription = value;
                }
            }

            [JsonProperty(PropertyName = "Created")]
            public DateTime Created
            {
                get
                {
                    return _created;
                }
                set
                {
                    _created = value;
                }
            }

            [JsonProperty(PropertyName = "Creator")]
            public Nullable<Guid> Creator
            {
                get
                {
                    return _creator;
                }
                set
                {
                    _creator = value;
                }
            }

            [JsonProperty(PropertyName = "CreatorFullName")]
            public string CreatorFullName
            {
                get
                {
                    return _creatorFullName;
                }
                set
                {
                    _creatorFullName = value;
                }
            }

            [JsonProperty(PropertyName = "Currency")]
            public string Currency
            {
                get
                {
                    return _currency;
                }
                set
                {
                    _currency = value;
                }
            }

            [JsonProperty(PropertyName = "CurrencyDescription")]
            public string CurrencyDescription
            {
                get
                {
                    return _currencyDescription;
                }
                set
                {
                    _currencyDescription = value;
                }
            }

            [JsonProperty(PropertyName = "Customer")]
            public Guid Customer
            {
                get
                {
                    return _customer;
                }
                set
                {
                    _customer = value;
                }
            }

            /// <summary>
            /// JsonIgnore keeps this property out of both reading and writing, so a key of the same
            /// name in the payload is skipped. The value can only be set from code.
            /// </summary>
            [JsonIgnore]
            public string CustomerCode
            {
                get
                {
                    return _customerCode;
                }

                // A null input becomes IZN.I, and any other input is trimmed. For example, "  C100
                // " is stored as "C100", so a non-null input never keeps surrounding whitespace.
                set
                {
                    _customerCode = value == null ? IZN.I : value.Trim();
                }
            }

            [JsonProperty(PropertyName = "CustomerName")]
            public string CustomerName
            {
                get
                {
                    return _customerName;
                }
                set
                {
                    _customerName = value;
                }
            }

            [JsonProperty(PropertyName = "Description")]
            public string Description
            {
                get
                {
                    return _description;
                }
                set
                {
                    _description = value;
                }
            }

            /// <summary>
            /// The HID key is matched by its exact uppercase spelling when writing, and the text is
            /// stored without change.
            /// </summary>
            [JsonProperty(PropertyName = "HID")]
            public string HID
            {
                get
                {
                    return _hid;
                }
                set
                {
                    _hid = value;
                }
            }

            [JsonProperty(PropertyName = "Main")]
            public bool Main
            {
                get
                {
                    return _main;
                }
                set
                {
                    _main = value;
                }
            }

            [JsonProperty(PropertyName = "Modified")]
            public DateTime Modified
            {
                get
                {
                    return _modified;
                }
                set
                {
                    _modified = value;
                }
            }

            /// <summary>
            /// This field is nullable like Creator, so a record that was never modified can carry
            /// null here.
            /// </summary>
            [JsonProperty(PropertyName = "Modifier")]
            public Nullable<Guid> Modifier
            {
                get
                {
                    return _modifier;
                }
                set
                {
                    _modifier = value;
                }
            }

            [JsonProperty(PropertyName = "ModifierFullName")]
            public string ModifierFullName
            {
                get
                {
                    return _modifierFullName;
                }
                set
                {
                    _modifierFullName = value;
                }
            }

            [JsonProperty(PropertyName = "SiretNumber")]
            public string SiretNumber
            {
                get
                {
                    return _siretNumber;
                }
                set
                {
                    _siretNumber = value;
                }
            }

            [JsonProperty(PropertyName = "StartDate")]
            public DateTime StartDate
            {
                get
                {
                    return _startDate;
                }
                set
                {
                    _startDate = value;
                }
            }

            [JsonProperty(PropertyName = "Status")]
            public int Status
            {
                get
                {
                    return _status;
                }
                set
                {
                    _status = value;
                }
            }

            [JsonProperty(PropertyName = "TaxOfficeNumber")]
            public string TaxOfficeNumber
            {
                get
                {
                    return _taxOfficeNumber;
                }
                set
                {
                    _taxOfficeNumber = value;
                }
            }

            [JsonProperty(PropertyName = "TaxReferenceNumber")]
            public string TaxReferenceNumber
            {
                get
                {
                    return _taxReferenceNumber;
                }
                set
                {
                    _taxReferenceNumber = value;
                }
            }

            /// <summary>
            /// Json.NET writes this value under exactly "VATNumber"; the JsonProperty string alone
            /// decides the casing of the key.
            /// </summary>
            [JsonProperty(PropertyName = "VATNumber")]
            public string VATNumber
            {
                get
                {
                    return _vatNumber;
                }
                set
                {
                    _vatNumber = value;
                }
            }

            [JsonProperty(PropertyName = "Website")]
            public string Website
            {
                get
                {
                    return _website;
                }
                set
                {
                    _website = value;
                }
            }
             
        }



        /// <summary>
        /// This wrapper has the same "__next" and "results" layout as ReportingBalance.Data, but it
        /// is typed to Result. Its list property is still named Rows even though it maps the
        /// "results" key.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class Data 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _next;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<Result> _results;

            public Data() {}

            /// <summary>
            /// NextUrl is null when the page carries no "__next" key.
            /// </summary>
            [JsonProperty(PropertyName = "__next")]
            public string NextUrl
            {
                get
                {
                    return _next;
                }
                set
                {
                    _next = value;
                }
            }

            [JsonProperty(PropertyName = "results")]
            public List<Result> Rows
            {
                get
                {
                    return _results;
                }
                set
                {
                    _results = value;
                }
            }
             
        }



        /// <summary>
        /// Deserialising starts here: the "d" key must hold an object shaped like Data.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class RootObject 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Data _d;

            public RootObject() {}

            [JsonProperty(PropertyName = "d")]
            public Data Data
            {
                get
                {
                    return _d;
                }
                set
                {
                    _d = value;
                }
            }
             
        }


    }

    #endregion HrmDivisionblocking



    #region FinancialPeriod
    namespace FinancialPeriod
    {
        using Newtonsoft.Json;
        using Newtonsoft.Json.Linq;
        using System.Collections.Generic;
        using System;


        /// <summary>
        /// A period row bound to the FinYear, FinPeriod, StartDate and EndDate keys. All four are
        /// value types, so a missing key reads as 0 or DateTime.MinValue rather than null.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class Row 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Metadata _metadata;

            /// <summary>
            /// Int16 spans -32768 to 32767. A year such as 2024 fits, but a JSON number outside
            /// that range makes Json.NET fail the conversion rather than wrap the value.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int16 _finYear;

            /// <summary>
            /// This field also uses Int16, so period numbers are bounded the same way as FinYear.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Int16 _finPeriod;

            /// <summary>
            /// No code ties EndDate to StartDate, so a row whose EndDate falls before its StartDate
            /// is stored as given.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime _endDate;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private DateTime _startDate;

            public Row() {}

            [JsonProperty(PropertyName = "__metadata")]
            public Metadata Metadata
            {
                get
                {
                    return _metadata;
                }
                set
                {
                    _metadata = value;
                }
            }

            [JsonProperty(PropertyName = "FinYear")]
            public Int16 FinYear
            {
                get
                {
                    return _finYear;
                }
                set
                {
                    _finYear = value;
                }
            }

            [JsonProperty(PropertyName = "FinPeriod")]
            public Int16 FinPeriod
            {
                get
                {
                    return _finPeriod;
                }
                set
                {
                    _finPeriod = value;
                }
            }

            [JsonProperty(PropertyName = "EndDate")]
            public DateTime EndDate
            {
                get
                {
                    return _endDate;
                }
                set
                {
                    _endDate = value;
                }
            }

            [JsonProperty(PropertyName = "StartDate")]
            public DateTime StartDate
            {
                get
                {
                    return _startDate;
                }
                set
                {
                    _startDate = value;
                }
            }
             
        }



        /// <summary>
        /// Here "d" holds the row list directly, with no "results" array and no "__next" link, so
        /// this shape cannot carry a follow-up link. A JSON object under "d" instead of an array
        /// fails the conversion.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class RootObject 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<Row> _d;

            public RootObject() {}

            /// <summary>
            /// This list property is null when "d" is absent, and an empty array gives an empty
            /// list.
            /// </summary>
            [JsonProperty(PropertyName = "d")]
            public List<Row> Rows
            {
                get
                {
                    return _d;
                }
                set
                {
                    _d = value;
                }
            }
             
        }


    }

    #endregion FinancialPeriod


    #region CustomerCooperation
    namespace CustomerCooperation
    {
        using Newtonsoft.Json;
        using Newtonsoft.Json.Linq;
        using System.Collections.Generic;
        using System;


        /// <summary>
        /// This wrapper has the same "__next" and "results" layout as the other Data classes.
        /// NextUrl stays null when the response has no further link.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class Data 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _next;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<Row> _results;

            public Data() {}

            [JsonProperty(PropertyName = "__next")]
            public string NextUrl
            {
                get
                {
                    return _next;
                }
                set
                {
                    _next = value;
                }
            }

            /// <summary>
            /// This property binds the "results" array and is null if that key is missing.
            /// </summary>
            [JsonProperty(PropertyName = "results")]
            public List<Row> Rows
            {
                get
                {
                    return _results;
                }
                set
                {
                    _results = value;
                }
            }
             
        }



        /// <summary>
        /// The JSON root must carry a "d" object shaped like this namespace's Data.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class RootObject 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Data _d;

            public RootObject() {}

            [JsonProperty(PropertyName = "d")]
            public Data Data
            {
                get
                {
                    return _d;
                }
                set
                {
                    _d = value;
                }
            }
             
        }


    }

    #endregion CustomerCooperation


    #region CurrentMe
    namespace CurrentMe
    {
        using Newtonsoft.Json;
        using Newtonsoft.Json.Linq;
        using System.Collections.Generic;
        using System;


        /// <summary>
        /// This class has no "__next" member. Json.NET skips unmatched keys by default, so any
        /// follow-up link in the JSON is dropped and only "results" is read.
        /// </summary>
        [QVX(0)]
        [HVX(1)]
        public class Data 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<Result> _results;

            public Data() {}

            /// <summary>
            /// This property is named Results, unlike the Rows property of the other Data classes,
            /// but it binds the same "results" key.
            /// </summary>
            [JsonProperty(PropertyName = "results")]
            public List<Result> Results
            {
                get
                {
                    return _results;
                }
                set
                {
                    _results = value;
                }
            }
             
        }



        /// <summary>
        /// This class wraps the "d" object in the same way as the other RootObject classes.
        /// </summary>
        [QVX(0)]
        [HVX(1)]
        public class RootObject 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Data _d;

            public RootObject() {}

            [JsonProperty(PropertyName = "d")]
            public Data Data
            {
                get
                {
                    return _d;
                }
                set
                {
                    _d = value;
                }
            }
             
        }


    }

    #endregion CurrentMe

    #endregion Models
}

namespace DynamicsCrm.GraphApi.Models.Metadata
{
    using System.Diagnostics;
    using DRABEDEX;
    #region BEGIN GENERATED CONTENT - DO NOT MODIFY
    #region Models

        using Newtonsoft.Json;
        using Newtonsoft.Json.Linq;
        using System.Collections.Generic;
        using System;

        /// <summary>
        /// Describes one field by name, description and type. All three are plain strings, and the
        /// type text is not parsed or checked against a set of values.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class Field 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _name;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _description;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _type;

            public Field() {}

            /// <summary>
            /// The C# property names here are lowercase, like the JSON keys, but the JsonProperty
            /// string decides the mapping. When reading, Json.NET first looks for an exact key
            /// match and then falls back to a case-insensitive one, so a "Name" key would also
            /// bind.
            /// </summary>
            [JsonProperty("name")]
            public string name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }

            [JsonProperty("description")]
            public string description
            {
                get
                {
                    return _description;
                }
                set
                {
                    _description = value;
                }
            }

            [JsonProperty("type")]
            public string type
            {
                get
                {
                    return _type;
                }
                set
                {
                    _type = value;
                }
            }
             
        }



        /// <summary>
        /// This class shares its name with the last segment of its namespace. Inside the namespace,
        /// Metadata refers to this class; from outside, the full name ends in Metadata.Metadata.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class Metadata 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private List<Field> _fields;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _type;

            /// <summary>
            /// Json.NET builds this dictionary with the default string comparer, so key lookups are
            /// case-sensitive. The JSON object's values must be readable as strings.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Dictionary<string, string> _connections;

            public Metadata() {}

            /// <summary>
            /// This property is null when the "fields" key is missing, and an empty array gives an
            /// empty list.
            /// </summary>
            [JsonProperty("fields")]
            public List<Field> fields
            {
                get
                {
                    return _fields;
                }
                set
                {
                    _fields = value;
                }
            }

            [JsonProperty("type")]
            public string type
            {
                get
                {
                    return _type;
                }
                set
                {
                    _type = value;
                }
            }

            /// <summary>
            /// This property binds the "connections" JSON object and stays null when that key is
            /// absent.
            /// </summary>
            [JsonProperty("connections")]
            public Dictionary<string, string> connections
            {
                get
                {
                    return _connections;
                }
                set
                {
                    _connections = value;
                }
            }
             
        }



        /// <summary>
        /// In this shape, name, id and the nested metadata object are read straight from the JSON
        /// root, without the "d" wrapper used by the first namespace.
        /// </summary>
        [HVX(1)]
        [QVX(0)]
        public class RootObject 
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _name;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private Metadata _metadata;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private string _id;

            public RootObject() {}

            [JsonProperty("name")]
            public string name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }

            [JsonProperty("metadata")]
            public Metadata metadata
            {
                get
                {
                    return _metadata;
                }
                set
                {
                    _metadata = value;
                }
            }

            /// <summary>
            /// The id is held as a string rather than a Guid, so any id text is accepted without a
            /// format check.
            /// </summary>
            [JsonProperty("id")]
            public string id
            {
                get
                {
                    return _id;
                }
                set
                {
                    _id = value;
                }
            }
             
        }


    #endregion Models
    #endregion END GENERATED CONTENT - DO NOT MODIFY
}
