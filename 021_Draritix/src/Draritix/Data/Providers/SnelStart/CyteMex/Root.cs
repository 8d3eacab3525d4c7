namespace Draritix.Data.Providers.SnelStart.CyteMex;

using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

/// <summary>
/// Company information and settings of an administration.
/// </summary>
public class Root
{
    /// <summary>
    /// Gets or sets the identifier of the administration to retrieve.
    /// </summary>
    [JsonProperty("administratieIdentifier")]
    [JsonPropertyName("administratieIdentifier")]
    public string AdministrationIdentifier { get; set; }

    /// <summary>
    /// Gets or sets the name of the administration to retrieve.
    /// </summary>
    [JsonProperty("administratieNaam")]
    [JsonPropertyName("administratieNaam")]
    public string AdministrationNaam { get; set; }

    /// <summary>
    /// Gets or sets the name of the legal entity of the administration matching the identifier.
    /// </summary>
    [JsonProperty("bedrijfsnaam")]
    [JsonPropertyName("bedrijfsnaam")]
    public string LegalEntityName { get; set; }

    /// <summary>
    /// Gets or sets the person to contact for more information about the administration.
    /// </summary>
    [JsonProperty("contactpersoon")]
    [JsonPropertyName("contactpersoon")]
    public string ContactPerson { get; set; }

    /// <summary>
    /// Gets or sets the address or the administration.
    /// </summary>
    [JsonProperty("adres")]
    [JsonPropertyName("adres")]
    public string Address { get; set; }

    /// <summary>
    /// Gets or sets the zip or postal code of the company.
    /// </summary>
    [JsonProperty("postcode")]
    [JsonPropertyName("postcode")]
    public string PostalCode { get; set; }

    /// <summary>
    /// Gets or sets the city of the company.
    /// </summary>
    [JsonProperty("plaats")]
    [JsonPropertyName("plaats")]
    public string City { get; set; }

    /// <summary>
    /// Gets or sets the phone number of the company.
    /// </summary>
    [JsonProperty("telefoon")]
    [JsonPropertyName("telefoon")]
    public string Phone { get; set; }

    /// <summary>
    /// Gets or sets the mobile phone number of the company.
    /// </summary>
    [JsonProperty("mobieleTelefoon")]
    [JsonPropertyName("mobieleTelefoon")]
    public string MobilePhone { get; set; }

    /// <summary>
    /// Gets or sets the facimile number of the company.
    /// </summary>
    [JsonProperty("fax")]
    [JsonPropertyName("fax")]
    public string Fax { get; set; }

    /// <summary>
    /// Gets or sets the bank account number of the company.
    /// </summary>
    [JsonProperty("bankrekeningnummer")]
    [JsonPropertyName("bankrekeningnummer")]
    public string BankAccountNumber { get; set; }

    /// <summary>
    /// Gets or sets the IBAN number of the company.
    /// </summary>
    [JsonProperty("iban")]
    [JsonPropertyName("iban")]
    public string Iban { get; set; }

    /// <summary>
    /// Gets or sets the BIC code of the company.
    /// </summary>
    [JsonProperty("bic")]
    [JsonPropertyName("bic")]
    public string Bic { get; set; }

    /// <summary>
    /// Gets or sets the legal entity type of the company.
    /// </summary>
    [JsonProperty("rechtsvorm")]
    [JsonPropertyName("rechtsvorm")]
    public string LegalEntityType { get; set; }

    /// <summary>
    /// Gets or sets the VAT number of the company.
    /// </summary>
    [JsonProperty("btwNummer")]
    [JsonPropertyName("btwNummer")]
    public string VatNumber { get; set; }

    /// <summary>
    /// Gets or sets the identfication VAT number of the company; deprecated.
    /// </summary>
    [JsonProperty("btwIdentificatieNummer")]
    [JsonPropertyName("btwIdentificatieNummer")]
    public string VatIdentificationNumber { get; set; }

    /// <summary>
    /// Gets or sets the CoC number of the company.
    /// </summary>
    [JsonProperty("kvKNummer")]
    [JsonPropertyName("kvKNummer")]
    public string CocNumber { get; set; }

    /// <summary>
    /// Gets or sets the email address of the company.
    /// </summary>
    [JsonProperty("email")]
    [JsonPropertyName("email")]
    public string EmailAddress { get; set; }

    /// <summary>
    /// Gets or sets the web site address of the company.
    /// </summary>
    [JsonProperty("website")]
    [JsonPropertyName("website")]
    public string Website { get; set; }

    /// <summary>
    /// Gets or sets the template specific free text.
    /// </summary>
    [JsonProperty("vrijeTekst1")]
    [JsonPropertyName("vrijeTekst1")]
    public string FreeText1 { get; set; }

    /// <summary>
    /// Gets or sets the template specific free text.
    /// </summary>
    [JsonProperty("vrijeTekst2")]
    [JsonPropertyName("vrijeTekst2")]
    public string FreeText2 { get; set; }

    /// <summary>
    /// Gets or sets the template specific free text.
    /// </summary>
    [JsonProperty("vrijeTekst3")]
    [JsonPropertyName("vrijeTekst3")]
    public string FreeText3 { get; set; }

    /// <summary>
    /// Gets or sets the template specific free text.
    /// </summary>
    [JsonProperty("vrijeTekst4")]
    [JsonPropertyName("vrijeTekst4")]
    public string FreeText4 { get; set; }

    /// <summary>
    /// Gets or sets the current financial year.
    /// </summary>
    [JsonProperty("huidigBoekjaar")]
    [JsonPropertyName("huidigBoekjaar")]
    public int CurrentFinancialYear { get; set; }

    /// <summary>
    /// Gets or sets the start month per year; 1: January, 2: February .. 12: December.
    /// </summary>
    [JsonProperty("beginmaandFiscaleBoekjaar")]
    [JsonPropertyName("beginmaandFiscaleBoekjaar")]
    public int StartMonthFiscalYear { get; set; }

    /// <summary>
    /// Gets or sets the VAT declaration period type; M: monthly, Q: quarterly, Y: yearly.
    /// </summary>
    [JsonProperty("btwAangiftePeriodeSoort")]
    [JsonPropertyName("btwAangiftePeriodeSoort")]
    public string VatDeclarationPeriodType { get; set; }

    /// <summary>
    /// Gets or sets the ICP declaration period type; M: monthly, Q: quarterly, Y: yearly.
    /// </summary>
    [JsonProperty("icpAangiftePeriodeSoort")]
    [JsonPropertyName("icpAangiftePeriodeSoort")]
    public string IcpDeclarationPeriodType { get; set; }

    /// <summary>
    /// Gets or sets the VAT number of the fiscal unit; optional.
    /// </summary>
    [JsonProperty("btwNummerFiscaleEenheid")]
    [JsonPropertyName("btwNummerFiscaleEenheid")]
    public string VatNumberFiscalUnit { get; set; }

    /// <summary>
    /// Gets or sets the value true to calculate interim suppletions for earlier declared VAT or value false not to.
    /// </summary>
    [JsonProperty("tussentijdseSuppletiesBerekenen")]
    [JsonPropertyName("tussentijdseSuppletiesBerekenen")]
    public bool CalculateInterimSuppletions { get; set; }

    /// <summary>
    /// Gets or sets the folder to place UBL files for e-invoicing in.
    /// </summary>
    [JsonProperty("mapUBLBestanden")]
    [JsonPropertyName("mapUBLBestanden")]
    public string FolderUblFiles { get; set; }

    /// <summary>
    /// Gets or sets the VAT percentage credit limit when declaring.
    /// </summary>
    [JsonProperty("btwPercentageAangifteKredietbeperking")]
    [JsonPropertyName("btwPercentageAangifteKredietbeperking")]
    public double VatPercentgeDeclarationCreditLimit { get; set; }

    /// <summary>
    /// Gets or sets the behaviour for bank statements; A: automatic, H: ask, N: never.
    /// </summary>
    [JsonProperty("markeergedragInlezenBankafschriften")]
    [JsonPropertyName("markeergedragInlezenBankafschriften")]
    public string MarkBehaviourLoadBankStatements { get; set; }

    /// <summary>
    /// Gets or sets the value true to enable preferences during booking in the GUI or false if preferences are ignored in the GUI.
    /// </summary>
    [JsonProperty("voorkeurenTijdensBoeken")]
    [JsonPropertyName("voorkeurenTijdensBoeken")]
    public bool PreferencesDuringEntry { get; set; }

    /// <summary>
    /// Gets or sets the number of leading zeroes to show for general ledger accounts.
    /// </summary>
    [JsonProperty("aantalVoorloopnullenGrootboekrekeningen")]
    [JsonPropertyName("aantalVoorloopnullenGrootboekrekeningen")]
    public int NumberLeadingZeroesGeneralLedgerAccount { get; set; }

    /// <summary>
    /// Gets or sets the whether the small business scheme is enabled; value 1 for enabled, value 0 for disabled.
    /// </summary>
    [JsonProperty("kleineOndernemersregeling")]
    [JsonPropertyName("kleineOndernemersregeling")]
    public KleineOndernemersregeling KleineOndernemersRegeling { get; set; }

    /// <summary>
    /// Gets or sets the next invoice number to use.
    /// </summary>
    [JsonProperty("volgendFactuurnummer")]
    [JsonPropertyName("volgendFactuurnummer")]
    public int NextInvoiceNumber { get; set; }

    /// <summary>
    /// Gets or sets the next sales order number to use.
    /// </summary>
    [JsonProperty("volgendVerkoopordernummer")]
    [JsonPropertyName("volgendVerkoopordernummer")]
    public int NextSalesOrderNumber { get; set; }

    /// <summary>
    /// Gets or sets the next cash receipt number to use.
    /// </summary>
    [JsonProperty("volgendContantbonnummer")]
    [JsonPropertyName("volgendContantbonnummer")]
    public int NextCashReceiptNumber { get; set; }

    /// <summary>
    /// Gets or sets the next purchase  order number to use.
    /// </summary>
    [JsonProperty("volgendInkoopordernummer")]
    [JsonPropertyName("volgendInkoopordernummer")]
    public int NextPurchaseOrderNumber { get; set; }

    /// <summary>
    /// Gets or sets the whether stock is checked when entering orders.
    /// </summary>
    [JsonProperty("voorraadcontroleOrderinvoer")]
    [JsonPropertyName("voorraadcontroleOrderinvoer")]
    public bool CheckStockOnOrderEntry { get; set; }

    /// <summary>
    /// Gets or sets the whether to fill in subscription columns or to hide them in the GUI.
    /// </summary>
    [JsonProperty("abonnementOvernemen")]
    [JsonPropertyName("abonnementOvernemen")]
    public bool TransferSubscription { get; set; }

    /// <summary>
    /// Gets or sets the whether to automatically fill in the delivered column in order entry.
    /// </summary>
    [JsonProperty("kolomGeleverdAutomatischVullen")]
    [JsonPropertyName("kolomGeleverdAutomatischVullen")]
    public bool? AutoFillColumnDelivered { get; set; }

    /// <summary>
    /// Gets or sets the whether to show the current and the expected stock in the GUI in purchase lines.
    /// </summary>
    [JsonProperty("voorraadkolommenTonenInInkoop")]
    [JsonPropertyName("voorraadkolommenTonenInInkoop")]
    public bool ShowStockColumnsInPurchase { get; set; }

    /// <summary>
    /// Gets or sets the whether to use a back-orderfunctionality.
    /// </summary>
    [JsonProperty("backorderGebruiken")]
    [JsonPropertyName("backorderGebruiken")]
    public bool UseBackorder { get; set; }

    /// <summary>
    /// Gets or sets the whether partial deliveries are allowed by default for sales orders.
    /// </summary>
    [JsonProperty("deelleveringOrdersDefaultAan")]
    [JsonPropertyName("deelleveringOrdersDefaultAan")]
    public bool DefaultOnPartialDeliveries { get; set; }

    /// <summary>
    /// Gets or sets the whether the invoice is an attachment to the sales entry.
    /// </summary>
    [JsonProperty("factuurAlsBijlageVerkoopboeking")]
    [JsonPropertyName("factuurAlsBijlageVerkoopboeking")]
    public bool InvoiceAsAttachmentToSalesEntry { get; set; }

    /// <summary>
    /// Gets or sets the whether text lines from orders are copied to a new backorder.
    /// </summary>
    [JsonProperty("tekstregelsOvernemenNaarBackorder")]
    [JsonPropertyName("tekstregelsOvernemenNaarBackorder")]
    public string CopyTextLinesToBackorder { get; set; }

    /// <summary>
    /// Gets or sets the line discount sales order; V: at sales order line, K: take from customer card, C: conditions, G: price agreements.
    /// </summary>
    [JsonProperty("regelkortingVerkooporder")]
    [JsonPropertyName("regelkortingVerkooporder")]
    public string LineDiscountSalesOrder { get; set; }

    /// <summary>
    /// Gets or sets the threshold amount sales order management.
    /// </summary>
    [JsonProperty("drempelbedragVerkooporderbeheer")]
    [JsonPropertyName("drempelbedragVerkooporderbeheer")]
    public double ThresholdAmountSalesOrderManagement { get; set; }


    /// <summary>
    /// Gets or sets the threshold amount maximum days delay sales order management.
    /// </summary>
    [JsonProperty("drempelbedragVerkooporderbeheerMaxDagenUitstel")]
    [JsonPropertyName("drempelbedragVerkooporderbeheerMaxDagenUitstel")]
    public int ThresholdAmountSalesOrderManagementMaximumDaysDelay { get; set; }

    /// <summary>
    /// Gets or sets the whether item file sales prices are excluding VAT.
    /// </summary>
    [JsonProperty("verkoopprijsArtikelbestandExclusiefBtw")]
    [JsonPropertyName("verkoopprijsArtikelbestandExclusiefBtw")]
    public bool SalesPriceItemFileExcludingVat { get; set; }

    /// <summary>
    /// Gets or sets the whether item file purchase prices are excluding VAT.
    /// </summary>
    [JsonProperty("inkoopprijsArtikelbestandExclusiefBtw")]
    [JsonPropertyName("inkoopprijsArtikelbestandExclusiefBtw")]
    public bool PurchasePriceItemFileExcludingVat { get; set; }

    /// <summary>
    /// Gets or sets the item code type; F: five digits, V: freely chosen.
    /// </summary>
    [JsonProperty("artikelcodeSoort")]
    [JsonPropertyName("artikelcodeSoort")]
    public string ItemCodeType { get; set; }

    /// <summary>
    /// Gets or sets the item code maximum length in case of freely chosen.
    /// </summary>
    [JsonProperty("artikelcodeMaxLengte")]
    [JsonPropertyName("artikelcodeMaxLengte")]
    public int ItemCodeMaximumLength { get; set; }

    /// <summary>
    /// Gets or sets the start date of stock counting; optional.
    /// </summary>
    [JsonProperty("begindatumVoorraadtelling")]
    [JsonPropertyName("begindatumVoorraadtelling")]
    public DateTime? StartDateStockCount { get; set; }

    /// <summary>
    /// Gets or sets the whether stock is shown in the search window.
    /// </summary>
    [JsonProperty("voorraadTonenInZoekvenster")]
    [JsonPropertyName("voorraadTonenInZoekvenster")]
    public bool ShowStockInSearchWindow { get; set; }

    /// <summary>
    /// Gets or sets the number of decimals for item prices.
    /// </summary>
    [JsonProperty("aantalDecimalenArtikelprijzen")]
    [JsonPropertyName("aantalDecimalenArtikelprijzen")]
    public int NumberDigitsItemPrices { get; set; }

    /// <summary>
    /// Gets or sets the number of decimals for item quantities.
    /// </summary>
    [JsonProperty("aantalDecimalenArtikelaantallen")]
    [JsonPropertyName("aantalDecimalenArtikelaantallen")]
    public int NumberDigitsItemQuantities { get; set; }

    /// <summary>
    /// Gets or sets the sales order stock from level; D: Delivery, F: Confirmed, R: Received, N: No.
    /// </summary>
    [JsonProperty("verkooporderVoorraadVanafNiveau")]
    [JsonPropertyName("verkooporderVoorraadVanafNiveau")]
    public string SalesOrderStockFromLevel { get; set; }

    /// <summary>
    /// Gets or sets the stock system.
    /// </summary>
    [JsonProperty("voorraadSysteem")]
    [JsonPropertyName("voorraadSysteem")]
    public string StockSystem { get; set; }

    /// <summary>
    /// Gets or sets the moment at which stock is updated; D: Day, N: No.
    /// </summary>
    [JsonProperty("momentVoorraadBijwerken")]
    [JsonPropertyName("momentVoorraadBijwerken")]
    public string MomentUpdateStock { get; set; }

    /// <summary>
    /// Gets or sets the default ledger account used on entering direct purchases.
    /// </summary>
    [JsonProperty("rekeningTeOntvangenInkoopfacturen")]
    [JsonPropertyName("rekeningTeOntvangenInkoopfacturen")]
    public RekeningTeOntvangenInkoopfacturen AccountPurchaseInvoicesToReceive { get; set; }

    /// <summary>
    /// Gets or sets the ledger used in Voorraadverschillenboekingen.
    /// </summary>
    [JsonProperty("dagboekVoorraadverschillen")]
    [JsonPropertyName("dagboekVoorraadverschillen")]
    public DagboekVoorraadverschillen JournalStockDifferences { get; set; }

    /// <summary>
    /// Gets or sets the ledger used for the VAT General Ledger Account on invoices.
    /// </summary>
    [JsonProperty("buitenlandseBtwGrootboek")]
    [JsonPropertyName("buitenlandseBtwGrootboek")]
    public BuitenlandseBtwGrootboek ForeignVatGeneralLedger { get; set; }

    /// <summary>
    /// Gets or sets the value true hen foreign VAT should be invoice or the value false if foreign VAT may not be invoiced without invoice lines.
    /// </summary>
    [JsonProperty("factureerBuitenlandsBtw")]
    [JsonPropertyName("factureerBuitenlandsBtw")]
    public bool InvoiceForeignVat { get; set; }

    /// <summary>
    /// Gets or sets the range in which the ledger used for the VAT General Ledger Account on invoices is valid.
    /// </summary>
    [JsonProperty("factureerBuitenlandsBtwRanges")]
    [JsonPropertyName("factureerBuitenlandsBtwRanges")]
    public List<FactureerBuitenlandsBtwRange> InvoiceForeignVatRanges { get; set; }
}
