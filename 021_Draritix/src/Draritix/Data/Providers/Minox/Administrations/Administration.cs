/*
 * Maps the JSON of an administration record and its nested parts onto plain classes that
 * Newtonsoft.Json and System.Text.Json can both read and write. Collection sits at the top and
 * holds a ChamberOfCommerce, a Currency, a DecimalSettings, and lists of Address, Bank, FiscalYear
 * and CustomField, among other settings. Address in turn holds lists of PhoneNumber and
 * EmailAddress. There is no logic, shared state or call order: each property only gets or sets its
 * private backing field. The attributes pin the snake_case JSON keys, so the C# names can differ
 * from the keys without changing the wire format.
 */
namespace Draritix.Data.Providers.Minox.Administrations
{
    using Newtonsoft.Json;

    using System.Text.Json.Serialization;

    /// <summary>
    /// One postal or contact entry of Collection.Addresses. A key that the payload omits leaves its
    /// string or list at null rather than at an empty value.
    /// </summary>
    public class Address
    {
        /// <summary>
        /// Street name and house number arrive together in one string under one key and are never
        /// split here.
        /// </summary>
        private string streetname_and_numberField;

        /// <summary>
        /// Kept as a string, so leading zeros, spaces or letters in a postal code come through
        /// unchanged.
        /// </summary>
        private string postal_codeField;

        private string cityField;

        /// <summary>
        /// Read as plain text from country_code; nothing here checks its length or its case.
        /// </summary>
        private string country_codeField;

        /// <summary>
        /// Read as a plain string from the www key; nothing here checks that it forms a well-formed
        /// URL.
        /// </summary>
        private string wwwField;

        /// <summary>
        /// Stays null, not an empty list, when phone_numbers is missing, so code that loops over it
        /// needs a null check first; a JSON [] gives an empty list instead.
        /// </summary>
        private System.Collections.Generic.List<PhoneNumber> phone_numbersField;

        /// <summary>
        /// Each entry wraps a single address string in its own object under the email_address key
        /// rather than holding a bare string, and the list is null when the key is missing.
        /// </summary>
        private System.Collections.Generic.List<EmailAddress> email_addressesField;

        private string address_typeField;

        /// <summary>
        /// Every property in this file carries both attributes with the same key so that either
        /// serializer maps the same JSON; editing one attribute without the other makes the two
        /// serializers disagree about the key.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("streetname_and_number")]
        [System.Text.Json.Serialization.JsonPropertyName("streetname_and_number")]
        public string StreetnameAndNumber
        {
            get
            {
                return this.streetname_and_numberField;
            }
            set
            {
                this.streetname_and_numberField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("postal_code")]
        [System.Text.Json.Serialization.JsonPropertyName("postal_code")]
        public string PostalCode
        {
            get
            {
                return this.postal_codeField;
            }
            set
            {
                this.postal_codeField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("city")]
        [System.Text.Json.Serialization.JsonPropertyName("city")]
        public string City
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("country_code")]
        [System.Text.Json.Serialization.JsonPropertyName("country_code")]
        public string CountryCode
        {
            get
            {
                return this.country_codeField;
            }
            set
            {
                this.country_codeField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("www")]
        [System.Text.Json.Serialization.JsonPropertyName("www")]
        public string Www
        {
            get
            {
                return this.wwwField;
            }
            set
            {
                this.wwwField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("phone_numbers")]
        [System.Text.Json.Serialization.JsonPropertyName("phone_numbers")]
        public System.Collections.Generic.List<PhoneNumber> PhoneNumbers
        {
            get
            {
                return this.phone_numbersField;
            }
            set
            {
                this.phone_numbersField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("email_addresses")]
        [System.Text.Json.Serialization.JsonPropertyName("email_addresses")]
        public System.Collections.Generic.List<EmailAddress> EmailAddresses
        {
            get
            {
                return this.email_addressesField;
            }
            set
            {
                this.email_addressesField = value;
            }
        }

        /// <summary>
        /// The C# name Type differs from the JSON key address_type, so renaming this property is
        /// harmless, while changing either attribute string changes which key is read and written.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("address_type")]
        [System.Text.Json.Serialization.JsonPropertyName("address_type")]
        public string Type
        {
            get
            {
                return this.address_typeField;
            }
            set
            {
                this.address_typeField = value;
            }
        }
    }

    /// <summary>
    /// One bank account entry of Collection.Banks, with a numeric id and its account codes, name
    /// and city.
    /// </summary>
    public class Bank
    {
        /// <summary>
        /// The id is an int here but a string in ChamberOfCommerce, Currency and FiscalYear. A
        /// missing key leaves 0, and a quoted number such as "12" does not bind under
        /// System.Text.Json's default number handling.
        /// </summary>
        private int idField;

        /// <summary>
        /// The IBAN and BIC are stored exactly as received; this class does no format or checksum
        /// validation.
        /// </summary>
        private string ibanField;

        private string bicField;

        private string nameField;

        /// <summary>
        /// This city is separate from Address.City and ChamberOfCommerce.City, and nothing keeps
        /// the three in step.
        /// </summary>
        private string cityField;

        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public int Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("iban")]
        [System.Text.Json.Serialization.JsonPropertyName("iban")]
        public string Iban
        {
            get
            {
                return this.ibanField;
            }
            set
            {
                this.ibanField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("bic")]
        [System.Text.Json.Serialization.JsonPropertyName("bic")]
        public string Bic
        {
            get
            {
                return this.bicField;
            }
            set
            {
                this.bicField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("city")]
        [System.Text.Json.Serialization.JsonPropertyName("city")]
        public string City
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }
    }

    /// <summary>
    /// A registration entry nested in Collection.ChamberOfCommerce. Id is a string, unlike Bank.Id
    /// and Collection.Id, so leading zeros or letters in the value survive a round trip.
    /// </summary>
    public class ChamberOfCommerce
    {
        private string idField;

        private string cityField;

        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("city")]
        [System.Text.Json.Serialization.JsonPropertyName("city")]
        public string City
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }
    }

    /// <summary>
    /// The root of the administration record. It holds identity, VAT and tax flags, fiscal years,
    /// banking, numbering and document preferences, each bound one to one from its JSON key.
    /// </summary>
    public class Collection
    {
        /// <summary>
        /// A missing id key yields 0, which a reader cannot tell apart from a real id of 0.
        /// </summary>
        private int idField;

        private string nameField;

        /// <summary>
        /// This count is separate from FiscalYear.NumberOfPeriods on each fiscal year, and nothing
        /// here keeps the two values consistent.
        /// </summary>
        private int number_of_periodsField;

        private System.Collections.Generic.List<Address> addressesField;

        /// <summary>
        /// This and the other bool flags default to false when the key is absent, so an absent key
        /// and an explicit false read the same way.
        /// </summary>
        private bool show_on_accountancy_dashboardField;

        private string vat_numberField;

        /// <summary>
        /// Typed as object so that the key can hold a number, a string, null or a nested structure.
        /// Newtonsoft.Json stores a boxed primitive or a JToken here, while System.Text.Json stores
        /// a JsonElement, so code that reads it must handle whichever serializer filled it.
        /// </summary>
        private object vat_idField;

        private bool vat_in_europe_threshold_activeField;

        private ChamberOfCommerce chamber_of_commerceField;

        private System.Collections.Generic.List<FiscalYear> fiscal_yearsField;

        private Currency currencyField;

        private System.Collections.Generic.List<Bank> banksField;

        /// <summary>
        /// A free string with no format applied; it is null when the key is missing.
        /// </summary>
        private string incasso_mandate_idField;

        private System.Collections.Generic.List<CustomField> custom_fieldsField;

        private System.Collections.Generic.List<Layout> layoutsField;

        private bool vat_on_subField;

        /// <summary>
        /// A whole number only: a fractional JSON value such as 0.5 fails to bind to this int, and
        /// a missing key gives 0.
        /// </summary>
        private int write_off_vat_difference_untilField;

        private LedgerAccounts ledger_accountsField;

        private VatCodes vat_codesField;

        /// <summary>
        /// The declaration type, include_invoice, new_document and order_collection_sorting
        /// settings are free strings with no enum mapping, so any value the payload sends is kept
        /// as is.
        /// </summary>
        private string declaration_typeField;

        private TaxSourcing tax_sourcingField;

        private NextNumber next_numberField;

        private string include_invoiceField;

        private FollowUpDescription follow_up_descriptionField;

        private DecimalSettings decimalsField;

        /// <summary>
        /// The elements keep the order of the JSON array, and the list is null when the key is
        /// absent.
        /// </summary>
        private System.Collections.Generic.List<string> order_processField;

        private string new_documentField;

        private string order_collection_sortingField;

        /// <summary>
        /// Bound from the key g_rekening even though the property is named GAccount; keep the
        /// attribute strings when renaming the property.
        /// </summary>
        private GAccount g_rekeningField;

        /// <summary>
        /// The share_id and uuid values stay strings and are not parsed into a Guid, so any text is
        /// accepted and compared only as text.
        /// </summary>
        private string share_idField;

        private string uuidField;

        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public int Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("name")]
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("number_of_periods")]
        [System.Text.Json.Serialization.JsonPropertyName("number_of_periods")]
        public int NumberOfPeriods
        {
            get
            {
                return this.number_of_periodsField;
            }
            set
            {
                this.number_of_periodsField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("addresses")]
        [System.Text.Json.Serialization.JsonPropertyName("addresses")]
        public System.Collections.Generic.List<Address> Addresses
        {
            get
            {
                return this.addressesField;
            }
            set
            {
                this.addressesField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("show_on_accountancy_dashboard")]
        [System.Text.Json.Serialization.JsonPropertyName("show_on_accountancy_dashboard")]
        public bool ShowOnAccountancyDashboard
        {
            get
            {
                return this.show_on_accountancy_dashboardField;
            }
            set
            {
                this.show_on_accountancy_dashboardField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("vat_number")]
        [System.Text.Json.Serialization.JsonPropertyName("vat_number")]
        public string VatNumber
        {
            get
            {
                return this.vat_numberField;
            }
            set
            {
                this.vat_numberField = value;
            }
        }

        /// <summary>
        /// Because of the object type, casting this value straight to int or string fails at run
        /// time; it first has to be unwrapped according to the serializer that produced it.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("vat_id")]
        [System.Text.Json.Serialization.JsonPropertyName("vat_id")]
        public object VatId
        {
            get
            {
                return this.vat_idField;
            }
            set
            {
                this.vat_idField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("vat_in_europe_threshold_active")]
        [System.Text.Json.Serialization.JsonPropertyName("vat_in_europe_threshold_active")]
        public bool VatInEuropeThresholdActive
        {
            get
            {
                return this.vat_in_europe_threshold_activeField;
            }
            set
            {
                this.vat_in_europe_threshold_activeField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("chamber_of_commerce")]
        [System.Text.Json.Serialization.JsonPropertyName("chamber_of_commerce")]
        public ChamberOfCommerce ChamberOfCommerce
        {
            get
            {
                return this.chamber_of_commerceField;
            }
            set
            {
                this.chamber_of_commerceField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("fiscal_years")]
        [System.Text.Json.Serialization.JsonPropertyName("fiscal_years")]
        public System.Collections.Generic.List<FiscalYear> FiscalYears
        {
            get
            {
                return this.fiscal_yearsField;
            }
            set
            {
                this.fiscal_yearsField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("currency")]
        [System.Text.Json.Serialization.JsonPropertyName("currency")]
        public Currency Currency
        {
            get
            {
                return this.currencyField;
            }
            set
            {
                this.currencyField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("banks")]
        [System.Text.Json.Serialization.JsonPropertyName("banks")]
        public System.Collections.Generic.List<Bank> Banks
        {
            get
            {
                return this.banksField;
            }
            set
            {
                this.banksField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("incasso_mandate_id")]
        [System.Text.Json.Serialization.JsonPropertyName("incasso_mandate_id")]
        public string IncassoMandateId
        {
            get
            {
                return this.incasso_mandate_idField;
            }
            set
            {
                this.incasso_mandate_idField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("custom_fields")]
        [System.Text.Json.Serialization.JsonPropertyName("custom_fields")]
        public System.Collections.Generic.List<CustomField> CustomFields
        {
            get
            {
                return this.custom_fieldsField;
            }
            set
            {
                this.custom_fieldsField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("layouts")]
        [System.Text.Json.Serialization.JsonPropertyName("layouts")]
        public System.Collections.Generic.List<Layout> Layouts
        {
            get
            {
                return this.layoutsField;
            }
            set
            {
                this.layoutsField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("vat_on_sub")]
        [System.Text.Json.Serialization.JsonPropertyName("vat_on_sub")]
        public bool VatOnSub
        {
            get
            {
                return this.vat_on_subField;
            }
            set
            {
                this.vat_on_subField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("write_off_vat_difference_until")]
        [System.Text.Json.Serialization.JsonPropertyName("write_off_vat_difference_until")]
        public int WriteOffVatDifferenceUntil
        {
            get
            {
                return this.write_off_vat_difference_untilField;
            }
            set
            {
                this.write_off_vat_difference_untilField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("ledger_accounts")]
        [System.Text.Json.Serialization.JsonPropertyName("ledger_accounts")]
        public LedgerAccounts LedgerAccounts
        {
            get
            {
                return this.ledger_accountsField;
            }
            set
            {
                this.ledger_accountsField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("vat_codes")]
        [System.Text.Json.Serialization.JsonPropertyName("vat_codes")]
        public VatCodes VatCodes
        {
            get
            {
                return this.vat_codesField;
            }
            set
            {
                this.vat_codesField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("declaration_type")]
        [System.Text.Json.Serialization.JsonPropertyName("declaration_type")]
        public string DeclarationType
        {
            get
            {
                return this.declaration_typeField;
            }
            set
            {
                this.declaration_typeField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("tax_sourcing")]
        [System.Text.Json.Serialization.JsonPropertyName("tax_sourcing")]
        public TaxSourcing TaxSourcing
        {
            get
            {
                return this.tax_sourcingField;
            }
            set
            {
                this.tax_sourcingField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("next_number")]
        [System.Text.Json.Serialization.JsonPropertyName("next_number")]
        public NextNumber NextNumber
        {
            get
            {
                return this.next_numberField;
            }
            set
            {
                this.next_numberField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("include_invoice")]
        [System.Text.Json.Serialization.JsonPropertyName("include_invoice")]
        public string IncludeInvoice
        {
            get
            {
                return this.include_invoiceField;
            }
            set
            {
                this.include_invoiceField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("follow_up_description")]
        [System.Text.Json.Serialization.JsonPropertyName("follow_up_description")]
        public FollowUpDescription FollowUpDescription
        {
            get
            {
                return this.follow_up_descriptionField;
            }
            set
            {
                this.follow_up_descriptionField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("decimals")]
        [System.Text.Json.Serialization.JsonPropertyName("decimals")]
        public DecimalSettings Decimals
        {
            get
            {
                return this.decimalsField;
            }
            set
            {
                this.decimalsField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("order_process")]
        [System.Text.Json.Serialization.JsonPropertyName("order_process")]
        public System.Collections.Generic.List<string> OrderProcess
        {
            get
            {
                return this.order_processField;
            }
            set
            {
                this.order_processField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("new_document")]
        [System.Text.Json.Serialization.JsonPropertyName("new_document")]
        public string NewDocument
        {
            get
            {
                return this.new_documentField;
            }
            set
            {
                this.new_documentField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("order_collection_sorting")]
        [System.Text.Json.Serialization.JsonPropertyName("order_collection_sorting")]
        public string OrderCollectionSorting
        {
            get
            {
                return this.order_collection_sortingField;
            }
            set
            {
                this.order_collection_sortingField = value;
            }
        }

        /// <summary>
        /// The JSON key and the C# name differ here, as they do for Address.Type,
        /// EmailAddress.Email and FiscalYear.Number.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("g_rekening")]
        [System.Text.Json.Serialization.JsonPropertyName("g_rekening")]
        public GAccount GAccount
        {
            get
            {
                return this.g_rekeningField;
            }
            set
            {
                this.g_rekeningField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("share_id")]
        [System.Text.Json.Serialization.JsonPropertyName("share_id")]
        public string ShareId
        {
            get
            {
                return this.share_idField;
            }
            set
            {
                this.share_idField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("uuid")]
        [System.Text.Json.Serialization.JsonPropertyName("uuid")]
        public string Uuid
        {
            get
            {
                return this.uuidField;
            }
            set
            {
                this.uuidField = value;
            }
        }
    }

    /// <summary>
    /// Holds only the currency id, as a string.
    /// </summary>
    public class Currency
    {
        private string idField;

        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }

    /// <summary>
    /// A custom field carries a type string and a single value slot, custom1. Under the default
    /// settings of both serializers, any other keys in the JSON object are dropped on read and are
    /// not written back.
    /// </summary>
    public class CustomField
    {
        private string typeField;

        private string custom1Field;

        [Newtonsoft.Json.JsonPropertyAttribute("type")]
        [System.Text.Json.Serialization.JsonPropertyName("type")]
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("custom1")]
        [System.Text.Json.Serialization.JsonPropertyName("custom1")]
        public string Custom1
        {
            get
            {
                return this.custom1Field;
            }
            set
            {
                this.custom1Field = value;
            }
        }
    }

    /// <summary>
    /// Two integer settings read from the amount and volume keys. A missing key gives 0, and a
    /// fractional JSON value fails to bind.
    /// </summary>
    public class DecimalSettings
    {
        private int amountField;

        private int volumeField;

        [Newtonsoft.Json.JsonPropertyAttribute("amount")]
        [System.Text.Json.Serialization.JsonPropertyName("amount")]
        public int Amount
        {
            get
            {
                return this.amountField;
            }
            set
            {
                this.amountField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("volume")]
        [System.Text.Json.Serialization.JsonPropertyName("volume")]
        public int Volume
        {
            get
            {
                return this.volumeField;
            }
            set
            {
                this.volumeField = value;
            }
        }
    }

    /// <summary>
    /// The Email property reads and writes the email_address key.
    /// </summary>
    public class EmailAddress
    {
        private string email_addressField;

        [Newtonsoft.Json.JsonPropertyAttribute("email_address")]
        [System.Text.Json.Serialization.JsonPropertyName("email_address")]
        public string Email
        {
            get
            {
                return this.email_addressField;
            }
            set
            {
                this.email_addressField = value;
            }
        }
    }

    /// <summary>
    /// One entry of Collection.FiscalYears, with its own string id, period count, year number and
    /// date range.
    /// </summary>
    public class FiscalYear
    {
        private string idField;

        private int number_of_periodsField;

        /// <summary>
        /// Bound to a property named Number rather than FiscalYear, because a C# member cannot
        /// share the name of its enclosing type.
        /// </summary>
        private int fiscal_yearField;

        /// <summary>
        /// The start and end dates stay strings. Nothing here parses or compares them, so any text,
        /// or an end date earlier than the start date, passes through unchanged.
        /// </summary>
        private string start_dateField;

        private string end_dateField;

        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("number_of_periods")]
        [System.Text.Json.Serialization.JsonPropertyName("number_of_periods")]
        public int NumberOfPeriods
        {
            get
            {
                return this.number_of_periodsField;
            }
            set
            {
                this.number_of_periodsField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("fiscal_year")]
        [System.Text.Json.Serialization.JsonPropertyName("fiscal_year")]
        public int Number
        {
            get
            {
                return this.fiscal_yearField;
            }
            set
            {
                this.fiscal_yearField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("start_date")]
        [System.Text.Json.Serialization.JsonPropertyName("start_date")]
        public string StartDate
        {
            get
            {
                return this.start_dateField;
            }
            set
            {
                this.start_dateField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("end_date")]
        [System.Text.Json.Serialization.JsonPropertyName("end_date")]
        public string EndDate
        {
            get
            {
                return this.end_dateField;
            }
            set
            {
                this.end_dateField = value;
            }
        }
    }
}
