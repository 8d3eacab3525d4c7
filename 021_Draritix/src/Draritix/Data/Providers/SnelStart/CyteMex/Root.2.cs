/*
 * Maps one JSON object of administration settings onto properties through Newtonsoft.Json. The
 * keys are Dutch and the property names English, so each JsonProperty string, not the property
 * name, decides which key fills which property. The class has no logic of its own: values arrive
 * only through deserialization or the public setters. Most members are plain strings, numbers and
 * flags. A few are nested objects or a list of objects, which the serializer fills by the same
 * attribute matching inside their own classes.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

#pragma warning disable 1591

namespace Draritix.Data.Providers.SnelStart.CyteMex
{
  /// <summary>
  /// Under the serializer's default settings, a JSON key with no matching attribute string is
  /// ignored. A property whose key is absent keeps its CLR default: null for strings, nested
  /// objects and the list, 0 for numbers, and false for bools.
  /// </summary>
  public class Root
  {
    [JsonProperty("administratieIdentifier")]
    public string AdministrationIdentifier { get; set; }

    [JsonProperty("administratieNaam")]
    public string AdministrationNaam { get; set; }

    [JsonProperty("bedrijfsnaam")]
    public string LegalEntityName { get; set; }

    [JsonProperty("contactpersoon")]
		public string ContactPerson { get; set; }

    [JsonProperty("adres")]
    public string Address { get; set; }

    [JsonProperty("postcode")]
    public string PostalCode { get; set; }

    [JsonProperty("plaats")]
    public string City { get; set; }

    [JsonProperty("telefoon")]
    public string Phone { get; set; }

    [JsonProperty("mobieleTelefoon")]
    public string MobilePhone { get; set; }

    [JsonProperty("fax")]
    public string Fax { get; set; }

    [JsonProperty("bankrekeningnummer")]
    public string BankAccountNumber { get; set; }

    [JsonProperty("iban")]
    public string Iban { get; set; }

    [JsonProperty("bic")]
    public string Bic { get; set; }

    [JsonProperty("rechtsvorm")]
    public string LegalEntityType { get; set; }

    [JsonProperty("btwNummer")]
    public string VatNumber { get; set; }

    [JsonProperty("btwIdentificatieNummer")]
    public string VatIdentificationNumber { get; set; }

    [JsonProperty("kvKNummer")]
    public string CocNumber { get; set; }

    [JsonProperty("email")]
    public string EmailAddress { get; set; }

    [JsonProperty("website")]
    public string Website { get; set; }

    [JsonProperty("vrijeTekst1")]
    public string FreeText1 { get; set; }

    [JsonProperty("vrijeTekst2")]
    public string FreeText2 { get; set; }

    [JsonProperty("vrijeTekst3")]
    public string FreeText3 { get; set; }

    [JsonProperty("vrijeTekst4")]
    public string FreeText4 { get; set; }

    /// <summary>
    /// Non-nullable int, so a JSON null here makes Newtonsoft.Json throw during deserialization
    /// instead of storing a value.
    /// </summary>
    [JsonProperty("huidigBoekjaar")]
    public int CurrentFinancialYear { get; set; }

    [JsonProperty("beginmaandFiscaleBoekjaar")]
    public int StartMonthFiscalYear { get; set; }

    [JsonProperty("btwAangiftePeriodeSoort")]
    public string VatDeclarationPeriodType { get; set; }

    [JsonProperty("icpAangiftePeriodeSoort")]
    public string IcpDeclarationPeriodType { get; set; }

    [JsonProperty("btwNummerFiscaleEenheid")]
    public string VatNumberFiscalUnit { get; set; }

    /// <summary>
    /// Non-nullable bool: a missing key reads as false, while a JSON null throws rather than
    /// becoming false.
    /// </summary>
    [JsonProperty("tussentijdseSuppletiesBerekenen")]
    public bool CalculateInterimSuppletions { get; set; }

    [JsonProperty("mapUBLBestanden")]
    public string FolderUblFiles { get; set; }

    /// <summary>
    /// Held as a double, so both 21 and 21.5 in the JSON convert without error.
    /// </summary>
    [JsonProperty("btwPercentageAangifteKredietbeperking")]
    public double VatPercentgeDeclarationCreditLimit { get; set; }

    [JsonProperty("markeergedragInlezenBankafschriften")]
    public string MarkBehaviourLoadBankStatements { get; set; }

    [JsonProperty("voorkeurenTijdensBoeken")]
    public bool PreferencesDuringEntry { get; set; }

    [JsonProperty("aantalVoorloopnullenGrootboekrekeningen")]
    public int NumberLeadingZeroesGeneralLedgerAccount { get; set; }

    /// <summary>
    /// Filled from a nested JSON object; stays null when the key is absent or its value is null.
    /// </summary>
    [JsonProperty("kleineOndernemersregeling")]
    public KleineOndernemersregeling KleineOndernemersRegeling { get; set; }

    /// <summary>
    /// Held in a 32-bit int, so a counter above 2147483647 fails to convert and deserialization
    /// throws.
    /// </summary>
    [JsonProperty("volgendFactuurnummer")]
    public int NextInvoiceNumber { get; set; }

    [JsonProperty("volgendVerkoopordernummer")]
    public int NextSalesOrderNumber { get; set; }

    [JsonProperty("volgendContantbonnummer")]
    public int NextCashReceiptNumber { get; set; }

    [JsonProperty("volgendInkoopordernummer")]
    public int NextPurchaseOrderNumber { get; set; }

    [JsonProperty("voorraadcontroleOrderinvoer")]
    public bool CheckStockOnOrderEntry { get; set; }

    [JsonProperty("abonnementOvernemen")]
    public bool TransferSubscription { get; set; }

    /// <summary>
    /// Nullable, unlike the other flags, so a null or missing value stays null and can be told
    /// apart from an explicit false.
    /// </summary>
    [JsonProperty("kolomGeleverdAutomatischVullen")]
    public bool? AutoFillColumnDelivered { get; set; }

    [JsonProperty("voorraadkolommenTonenInInkoop")]
    public bool ShowStockColumnsInPurchase { get; set; }

    [JsonProperty("backorderGebruiken")]
    public bool UseBackorder { get; set; }

    [JsonProperty("deelleveringOrdersDefaultAan")]
    public bool DefaultOnPartialDeliveries { get; set; }

    [JsonProperty("factuurAlsBijlageVerkoopboeking")]
    public bool InvoiceAsAttachmentToSalesEntry { get; set; }

    [JsonProperty("tekstregelsOvernemenNaarBackorder")]
    public string CopyTextLinesToBackorder { get; set; }

    [JsonProperty("regelkortingVerkooporder")]
    public string LineDiscountSalesOrder { get; set; }

    /// <summary>
    /// Double, so a fractional amount such as 250.75 keeps its fraction.
    /// </summary>
    [JsonProperty("drempelbedragVerkooporderbeheer")]
    public double ThresholdAmountSalesOrderManagement { get; set; }

    [JsonProperty("drempelbedragVerkooporderbeheerMaxDagenUitstel")]
    public int ThresholdAmountSalesOrderManagementMaximumDaysDelay { get; set; }

    [JsonProperty("verkoopprijsArtikelbestandExclusiefBtw")]
    public bool SalesPriceItemFileExcludingVat { get; set; }

    [JsonProperty("inkoopprijsArtikelbestandExclusiefBtw")]
    public bool PurchasePriceItemFileExcludingVat { get; set; }

    [JsonProperty("artikelcodeSoort")]
    public string ItemCodeType { get; set; }

    [JsonProperty("artikelcodeMaxLengte")]
    public int ItemCodeMaximumLength { get; set; }

    /// <summary>
    /// Nullable, so a JSON null is stored as null rather than throwing; a date string is parsed
    /// into a DateTime.
    /// </summary>
    [JsonProperty("begindatumVoorraadtelling")]
    public System.DateTime? StartDateStockCount { get; set; }

    [JsonProperty("voorraadTonenInZoekvenster")]
    public bool ShowStockInSearchWindow { get; set; }

    [JsonProperty("aantalDecimalenArtikelprijzen")]
    public int NumberDigitsItemPrices { get; set; }

    [JsonProperty("aantalDecimalenArtikelaantallen")]
    public int NumberDigitsItemQuantities { get; set; }

    [JsonProperty("verkooporderVoorraadVanafNiveau")]
    public string SalesOrderStockFromLevel { get; set; }

    [JsonProperty("voorraadSysteem")]
    public string StockSystem { get; set; }

    [JsonProperty("momentVoorraadBijwerken")]
    public string MomentUpdateStock { get; set; }

    /// <summary>
    /// Nested object like the one above, left null when the JSON omits it.
    /// </summary>
    [JsonProperty("rekeningTeOntvangenInkoopfacturen")]
    public RekeningTeOntvangenInkoopfacturen AccountPurchaseInvoicesToReceive { get; set; }

    [JsonProperty("dagboekVoorraadverschillen")]
    public DagboekVoorraadverschillen JournalStockDifferences { get; set; }

    [JsonProperty("buitenlandseBtwGrootboek")]
    public BuitenlandseBtwGrootboek ForeignVatGeneralLedger { get; set; }

    [JsonProperty("factureerBuitenlandsBtw")]
    public bool InvoiceForeignVat { get; set; }

    /// <summary>
    /// A JSON array becomes a new List, with each element deserialized as one range object; if the
    /// key is absent the property stays null rather than an empty list.
    /// </summary>
    [JsonProperty("factureerBuitenlandsBtwRanges")]
    public List<FactureerBuitenlandsBtwRange> InvoiceForeignVatRanges { get; set; }
  }
}
