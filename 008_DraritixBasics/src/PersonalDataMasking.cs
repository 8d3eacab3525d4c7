using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using PhoneNumbers;
using Draritix.Data;

namespace Draritix.Basics;

/// <summary>
///   Masks personal data during trace handling.
/// </summary>
public static class PersonalDataMasking
{
  /// <summary>
  ///  Template statement when masked.
  /// </summary>
  public const string PERSONAL_DATA_STATEMENT = "masked on a best-effort basis";

  /// <summary>
  /// An empty kind makes GetMask leave the kind out, as in "[masked: 12 characters]". It is used
  /// where a value must be masked but its kind is unknown, such as query values under unrecognised
  /// names, URL fragments and the whole-input fallback after a timeout.
  /// </summary>
  public const string KIND_VALUE = "";
  public const string KIND_SECRET = "secret";
  public const string KIND_NAME = "name";
  public const string KIND_USER_NAME = "user name";
  public const string KIND_EMAIL_ADDRESS = "e-mail address";
  public const string KIND_TELEPHONE_NUMBER = "telephone number";
  public const string KIND_IBAN = "IBAN";
  public const string KIND_POSTAL_ADDRESS = "postal address";
  public const string KIND_IP_ADDRESS = "IP address";
  public const string KIND_CITIZEN_SERVICE_NUMBER = "citizen service number";
  public const string KIND_DATE_OF_BIRTH = "date of birth";
  public const string KIND_PAY = "pay";
  public const string KIND_PERSONAL_ATTRIBUTE = "personal attribute";
  public const string KIND_HEALTH = "health";
  public const string KIND_SPECIAL_CATEGORY = "special category";
  public const string KIND_CRIMINAL_RECORD = "criminal record";
  public const string KIND_FREE_TEXT = "free text";

  /// <summary>
  /// Both forms GetMask produces, with and without a kind, start with this prefix. IsMask relies on
  /// that, and every later step leaves such a value alone instead of masking a mask again.
  /// </summary>
  private const string _maskStart = "[masked";

  /// <summary>
  /// Bounds each match operation of every pattern below. A RegexMatchTimeoutException passes out of
  /// the private helpers and is caught only by MaskText, MaskUrl and MaskStatement, which then mask
  /// their whole input.
  /// </summary>
  private static readonly TimeSpan _regexMatchTimeout = TimeSpan.FromSeconds(2);
  private const RegexOptions _regexOptions = RegexOptions.Compiled | RegexOptions.CultureInvariant;

  private static readonly Regex _maskedUrlRegex = new(
    @"(?<![\w@])(?:https?|ftps?|sftp|wss?)://[^\s""'<>]*[^\s""'<>.,;:!?)\]}]",
    RegexOptions.IgnoreCase | _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Takes one URL apart into scheme, an optional authority with optional userinfo before the first
  /// @, path, query and fragment. The pattern is anchored at both ends and Singleline lets the
  /// fragment run across line breaks, so on success the groups together cover the URL and
  /// MaskUrlUnchecked can rebuild it piece by piece.
  /// </summary>
  private static readonly Regex _maskedUrlSplitRegex = new(
    @"^(?<scheme>[A-Za-z][A-Za-z0-9+.\-]*:)(?<authority>//(?:(?<userinfo>[^/?#@]*)@)?(?<host>[^/?#]*))?(?<path>[^?#]*)(?:\?(?<query>[^#]*))?(?:#(?<fragment>.*))?$",
    _regexOptions | RegexOptions.Singleline,
    _regexMatchTimeout);

  private static readonly Regex _maskedUnquotedValueRegex = new(
    @"^[A-Za-z_$][A-Za-z0-9_.$\-]{0,63}$",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Matches a PEM private key block from its BEGIN line to the nearest END line. The lazy [\s\S]*?
  /// spans line breaks and stops at the first END, so two keys in one text become two masks rather
  /// than one mask swallowing the text between them.
  /// </summary>
  private static readonly Regex _maskedPrivateKeyRegex = new(
    @"-----BEGIN (?:[A-Z]+ )*PRIVATE KEY-----[\s\S]*?-----END (?:[A-Z]+ )*PRIVATE KEY-----",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Recognises a JSON Web Token by shape alone: two dot-separated segments, each starting with
  /// "eyJ" and at least 11 characters long, then a possibly empty third segment, not preceded by a
  /// word character or a dash.
  /// </summary>
  private static readonly Regex _maskedJwtRegex = new(
    @"(?<![\w\-])eyJ[A-Za-z0-9_\-]{8,}\.eyJ[A-Za-z0-9_\-]{8,}\.[A-Za-z0-9_\-]*",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Matches a 20-character access key id: "AKIA" or "ASIA" followed by 16 uppercase letters or
  /// digits. The lookarounds reject a run that is part of a longer uppercase-alphanumeric string.
  /// </summary>
  private static readonly Regex _maskedAwsAccessKeyIdRegex = new(
    @"(?<![A-Z0-9])(?:AKIA|ASIA)[A-Z0-9]{16}(?![A-Z0-9])",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Finds an HTTP authorization scheme word followed by a credential of at least 16 token
  /// characters plus optional padding. Only the value group is replaced later, so the scheme word
  /// and its space stay in front of the mask.
  /// </summary>
  private static readonly Regex _maskedAuthorizationSchemeRegex = new(
    @"\b(?:Bearer|Basic|Digest|Negotiate|NTLM)\s+(?<value>[A-Za-z0-9\-._~+/]{16,}=*)",
    RegexOptions.IgnoreCase | _regexOptions,
    _regexMatchTimeout);

  private static readonly Regex _maskedQuotedKeyValueRegex = new(
    @"""(?<name>[^""\\\r\n]{1,64})""\s*:\s*(?<value>""(?:[^""\\\r\n]|\\.)*"")",
    _regexOptions,
    _regexMatchTimeout);

  private static readonly Regex _maskedKeyValueRegex = new(
    @"(?<![\w.\-])(?<name>[A-Za-z_][\w.\-]{0,63})\s*:\s*(?<value>""(?:[^""\\\r\n]|\\.)*""|'(?:[^'\r\n]|'')*')",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Matches name=value, where the value is quoted or is an unquoted run stopping at whitespace and
  /// separators. The lookahead after = rejects "==" and "=&gt;", so comparisons and lambda arrows
  /// are not taken as assignments. Because the unquoted run may not contain '[', a mask written by
  /// an earlier step is never matched as a value.
  /// </summary>
  private static readonly Regex _maskedEqualsValueRegex = new(
    @"(?<![\w.\-])(?<name>[A-Za-z_][\w.\-]{0,63})\s*=(?![=>])\s*(?<value>""(?:[^""\\\r\n]|\\.)*""|'(?:[^'\r\n]|'')*'|[^\s;&,'""()\[\]{}<>]+)",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Finds the user key of a connection string, ignoring case, and captures its value up to the
  /// next semicolon, quote or line break. In "User ID=jdoe;Password=x" the value is "jdoe".
  /// </summary>
  private static readonly Regex _maskedConnectionStringUserIdRegex = new(
    @"(?<![\w])(?:User ID|User Name|UID)\s*=\s*(?<value>[^;""'\r\n]+)",
    RegexOptions.IgnoreCase | _regexOptions,
    _regexMatchTimeout);

  private static readonly Regex _maskedProseKeyValueRegex = new(
    @"\b(?<name>user|user name|username|login|logon|log-on code|e-mail address|e-mail|email|telephone|phone|IBAN|IP address|IP)\s+(?<value>'[^'\r\n]{1,256}'|""[^""\r\n]{1,256}"")",
    RegexOptions.IgnoreCase | _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Matches an e-mail address with a local part of up to 64 characters and a domain of one or more
  /// labels ending in a top-level label of 2 to 24 letters. The lookarounds keep a match from
  /// starting or ending inside a longer token.
  /// </summary>
  private static readonly Regex _maskedEmailAddressRegex = new(
    @"(?<![\w.%+\-])[A-Za-z0-9._%+\-]{1,64}@(?:[A-Za-z0-9\-]{1,63}\.)+[A-Za-z]{2,24}(?![\w\-])",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Finds IBAN candidates: two uppercase letters, two digits, then 11 to 30 letters or digits with
  /// optional single spaces between them. Matches are only candidates; IsIban checks length and
  /// checksum before anything is masked.
  /// </summary>
  private static readonly Regex _maskedIbanRegex = new(
    @"(?<![A-Za-z0-9])[A-Z]{2}[0-9]{2}(?: ?[A-Z0-9]){11,30}(?![A-Za-z0-9])",
    _regexOptions,
    _regexMatchTimeout);

  private static readonly Regex _maskedIpv4Regex = new(
    @"(?<![\w.])(?:(?:25[0-5]|2[0-4][0-9]|1[0-9]{2}|[1-9]?[0-9])\.){3}(?:25[0-5]|2[0-4][0-9]|1[0-9]{2}|[1-9]?[0-9])(?!\.?[0-9])(?![A-Za-z_])",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Matches IPv6-like text: two to seven colon-terminated groups of up to four hex digits, an
  /// optional final group or embedded IPv4 tail, and an optional zone suffix. The pattern is loose,
  /// so IsPublicIpAddress parses each candidate and leaves any unparsable one unchanged.
  /// </summary>
  private static readonly Regex _maskedIpv6Regex = new(
    @"(?<![\w:.%])(?:[0-9A-Fa-f]{0,4}:){2,7}(?:[0-9A-Fa-f]{1,4}|(?:[0-9]{1,3}\.){3}[0-9]{1,3})?(?:%[0-9A-Za-z]+)?(?![\w:.])",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Matches nine digits or the dotted 4-2-3 form such as 1234.56.789. The lookarounds reject
  /// digits that belong to a longer word or number, a dashed or slashed value, or a decimal such as
  /// 123456789.5. IsCitizenServiceNumber then applies the 11-test.
  /// </summary>
  private static readonly Regex _maskedCitizenServiceNumberRegex = new(
    @"(?<![\w.,\-/])(?:[0-9]{9}|[0-9]{4}\.[0-9]{2}\.[0-9]{3})(?![\w\-/])(?![.,][0-9])",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Matches a Dutch postal code: four digits not starting with zero, an optional space and two
  /// uppercase letters. The negative lookahead excludes the listed letter pairs, so "1024 MB" and
  /// "1030 PM" are left alone.
  /// </summary>
  private static readonly Regex _maskedDutchPostalCodeRegex = new(
    @"(?<![\w])[1-9][0-9]{3} ?(?!SA|SD|SS|KB|MB|GB|TB|PB|EB|KW|MW|GW|MS|NS|PS|AD|BC|CE|AM|PM)[A-Z]{2}(?![\w])",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Matches a street and house number: a capitalised word ending in one of the listed street
  /// suffixes, optionally followed by a period, a house number of up to five digits, an optional
  /// single letter and an optional number range such as "3 - 5".
  /// </summary>
  private static readonly Regex _maskedDutchPostalAddressRegex = new(
    @"(?<![\w])\p{Lu}[\p{L}'\-]{1,40}(?:straat|laan|weg|plein|gracht|kade|singel|dijk|dreef|hof|pad|steeg|markt|baan|straße|strasse|allee|gasse|platz)\.? [0-9]{1,5}(?: ?[A-Za-z](?![\w]))?(?: ?- ?[0-9]{1,5})?(?![\w])",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// Matches an English-style address: a house number of up to five digits, one to three
  /// capitalised words and one of the listed street types.
  /// </summary>
  private static readonly Regex _maskedEnglishPostalAddressRegex = new(
    @"(?<![\w])[0-9]{1,5} (?:\p{Lu}[\p{L}'\-]+ ){1,3}(?:Street|Road|Avenue|Lane|Drive|Boulevard|Way|Court|Place|Square)(?![\w])",
    _regexOptions,
    _regexMatchTimeout);

  /// <summary>
  /// PhoneNumberUtil.FindNumbers gets each region in turn and reads numbers without a country code
  /// by that region. A number valid in several regions yields several overlapping spans, which
  /// MaskSpans merges into one mask.
  /// </summary>
  private static readonly string[] _maskedTelephoneNumberRegions =
    [
      "NL", "BE", "DE", "GB", "FR"
    ];

  /// <summary>
  /// A cheap gate before the costly library search, never used for the spans themselves. It asks
  /// whether something starts with +, (+, (0 or 0, followed by a digit and at least five more
  /// digits, spaces, parentheses, dots, dashes or slashes. The lookbehinds reject a start right
  /// after a word character, a plus, or a digit and a colon.
  /// </summary>
  private static readonly Regex _maskedTelephoneNumberRegex =
    new(
      @"(?<![\w+])(?<!\d:)(?:\+|\(\+|\(0|0)[0-9][0-9\s().\p{Pd}/]{5,}",
      _regexOptions,
      _regexMatchTimeout);

  private static readonly PhoneNumberUtil _phoneNumberUtil = PhoneNumberUtil.GetInstance();

  /// <summary>
  ///  Words that, when preceding "name", indicate the name of a thing rather than of a person.
  /// </summary>
  private static readonly HashSet<string> _nameProneToNotBeAType =
    new(StringComparer.Ordinal)
    {
      "action",
      "alias",
      "api",
      "app",
      "application",
      "article",
      "assembly",
      "attribute",
      "block",
      "bucket",
      "catalog",
      "catalogue",
      "category",
      "class",
      "code",
      "column",
      "computer",
      "connection",
      "constraint",
      "container",
      "control",
      "country",
      "culture",
      "currency",
      "cursor",
      "database",
      "db",
      "dimension",
      "dir",
      "directory",
      "document",
      "domain",
      "driver",
      "edition",
      "element",
      "endpoint",
      "entity",
      "event",
      "feature",
      "field",
      "file",
      "filter",
      "folder",
      "font",
      "form",
      "format",
      "function",
      "group",
      "header",
      "host",
      "icon",
      "image",
      "index",
      "item",
      "job",
      "journal",
      "key",
      "kind",
      "label",
      "language",
      "ledger",
      "licence",
      "license",
      "location",
      "machine",
      "measure",
      "menu",
      "method",
      "metric",
      "mode",
      "model",
      "module",
      "namespace",
      "node",
      "object",
      "operation",
      "option",
      "package",
      "page",
      "param",
      "parameter",
      "partition",
      "path",
      "period",
      "phase",
      "plan",
      "procedure",
      "process",
      "product",
      "profile",
      "project",
      "property",
      "provider",
      "queue",
      "region",
      "release",
      "report",
      "repository",
      "resource",
      "right",
      "role",
      "schema",
      "scheme",
      "sequence",
      "server",
      "service",
      "set",
      "setting",
      "sheet",
      "site",
      "state",
      "status",
      "step",
      "style",
      "synonym",
      "tab",
      "table",
      "tag",
      "task",
      "template",
      "theme",
      "thread",
      "topic",
      "trigger",
      "type",
      "unit",
      "variable",
      "version",
      "view",
      "warehouse",
      "window",
      "workbook",
      "worksheet",
      "zone"
    };

  /// <summary>
  /// Consulted only when the last word is "address" or "addr": "ServerAddress" and "MacAddress"
  /// then get no kind instead of postal address, while "HomeAddress" stays a postal address.
  /// </summary>
  private static readonly HashSet<string> _resourceWordsPrecedingAnAddress =
    new(StringComparer.Ordinal)
    {
      "base",
      "bind",
      "endpoint",
      "host",
      "listen",
      "mac",
      "memory",
      "network",
      "node",
      "proxy",
      "return",
      "server",
      "service",
      "target",
      "url",
      "web"
    };

  /// <summary>
  /// Entries, as in the other sets read through MatchesWordList, are lower-case joins of the last
  /// one, two or three words from SplitNameIntoWords. "EMailAddress", "e_mail_address" and
  /// "emailAddress" therefore all end in the pair "mailaddress" or "emailaddress".
  /// </summary>
  private static readonly HashSet<string> _emailWordBeforeEmailAddress =
    new(StringComparer.Ordinal)
    {
      "bcc",
      "carboncopy",
      "cc",
      "email",
      "emailaddr",
      "emails",
      "emailaddress",
      "emailaddresses",
      "emailadres",
      "mail",
      "mailaddr",
      "mailaddress",
      "mailadres"
    };

  /// <summary>
  /// "ipv" is listed because SplitNameIntoWords drops trailing digits, so a name such as "IPv6"
  /// becomes the single word "ipv".
  /// </summary>
  private static readonly HashSet<string> _ipAddressWordBeforeIpAddress =
    new(StringComparer.Ordinal)
    {
      "clientaddress",
      "clientip",
      "clientipaddress",
      "forwardedfor",
      "ip",
      "ipaddr",
      "ipaddress",
      "ipaddresses",
      "ips",
      "ipv",
      "realip",
      "remoteaddr",
      "remoteaddress",
      "remoteip",
      "sourceaddress",
      "sourceip",
      "xforwardedfor",
      "xrealip"
    };

  /// <summary>
  /// "ContactPhone" hits through its last word. "MobilePhoneNumber" ends in "number", which is not
  /// listed, but hits through the pair "phonenumber".
  /// </summary>
  private static readonly HashSet<string> _telephoneNumberWordBeforeTelephoneNumber =
    new(StringComparer.Ordinal)
    {
      "cellphone",
      "cellphonenumber",
      "fax",
      "faxnumber",
      "gsm",
      "gsmnummer",
      "mobiel",
      "mobielnummer",
      "mobile",
      "mobilenumber",
      "mobilephone",
      "phone",
      "phonenumber",
      "phones",
      "tel",
      "telefoon",
      "telefoonnummer",
      "telephone",
      "telephonenumber",
      "telnr"
    };

  private static readonly HashSet<string> _ibanWordBeforeIban =
    new(StringComparer.Ordinal)
    {
      "bankaccount",
      "bankaccountno",
      "bankaccountnumber",
      "bankrekening",
      "bankrekeningnummer",
      "iban",
      "ibans",
      "rekeningnummer"
    };

  /// <summary>
  /// When any word of a name that matched the IBAN set is in this set, GetKindOfName returns no
  /// kind. "GlBankAccount" matches "bankaccount" but contains "gl", so it is not masked.
  /// </summary>
  private static readonly HashSet<string> _ledgerWordWithIban =
    new(StringComparer.Ordinal)
    {
      "generalledger",
      "gl",
      "grootboek",
      "grootboekrekening",
      "ledger"
    };

  private static readonly HashSet<string> _citizenServiceNumberWordBeforeIt =
    new(StringComparer.Ordinal)
    {
      "bsn",
      "burgerservicenummer",
      "citizenservicenumber",
      "insz",
      "nationalid",
      "nationalidnumber",
      "passportnumber",
      "rijksregisternummer",
      "socialsecuritynumber",
      "sofinr",
      "sofinummer",
      "ssn"
    };

  private static readonly HashSet<string> _dateOfBirthWordBeforeIt =
    new(StringComparer.Ordinal)
    {
      "birthdate",
      "birthday",
      "dateofbirth",
      "dob",
      "geboortedag",
      "geboortedatum"
    };

  private static readonly HashSet<string> _userNameWordBeforeIt =
    new(StringComparer.Ordinal)
    {
      "gebruiker",
      "gebruikersnaam",
      "guiuser",
      "login",
      "loginname",
      "logon",
      "logoncode",
      "logonname",
      "osuser",
      "upn",
      "user",
      "username",
      "usernames",
      "userprincipalname"
    };

  private static readonly HashSet<string> _nameWordBeforeName =
    new(StringComparer.Ordinal)
    {
      "accountname",
      "achternaam",
      "companyname",
      "contactperson",
      "contactpersoon",
      "creditorname",
      "customername",
      "debtorname",
      "displayname",
      "employeename",
      "familyname",
      "firstname",
      "fullname",
      "givenname",
      "initials",
      "lastname",
      "middlename",
      "nickname",
      "person",
      "persoon",
      "relationname",
      "roepnaam",
      "suppliername",
      "surname",
      "tradename",
      "tussenvoegsel",
      "voorletters",
      "voornaam"
    };

  private static readonly HashSet<string> _postalAddressWordBeforeAnAddress =
    new(StringComparer.Ordinal)
    {
      "addr",
      "address",
      "addresses",
      "addressfield",
      "addressline",
      "adres",
      "city",
      "housenumber",
      "housenumberaddition",
      "houseno",
      "huisnummer",
      "huisnummertoevoeging",
      "plaats",
      "pobox",
      "postalcode",
      "postbus",
      "postcode",
      "straat",
      "straatenhuisnummer",
      "straatnaam",
      "street",
      "streetaddress",
      "streetandhousenumber",
      "streetandnumber",
      "streetname",
      "streetnameandnumber",
      "town",
      "woonplaats",
      "zip",
      "zipcode"
    };

  /// <summary>
  /// When the last word is one of these and nothing else matched, GetKindOfName drops that word and
  /// tries again. "EmailRaw" is judged as "Email", and "MailTo" as "Mail", so both become e-mail
  /// address.
  /// </summary>
  private static readonly HashSet<string> _wordsAlteringAKind =
    new(StringComparer.Ordinal)
    {
      "formatted",
      "from",
      "normalised",
      "normalized",
      "original",
      "raw",
      "sanitised",
      "sanitized",
      "to"
    };

  /// <summary>
  /// Checked only as the join of the last two words, so "SessionKey" is a secret while a lone "key"
  /// or "session" is not.
  /// </summary>
  private static readonly HashSet<string> _sessionCredentialWords =
    new(StringComparer.Ordinal)
    {
      "sessionidentifier",
      "sessionkey",
      "sessionsecret"
    };

  /// <summary>
  /// Any word anywhere in the name makes it a secret, so "PinAttempts" counts as a secret too.
  /// </summary>
  private static readonly HashSet<string> _credentialWords =
    new(StringComparer.Ordinal)
    {
      "bearer",
      "jwt",
      "otp",
      "passphrase",
      "pin",
      "pincode",
      "sessionid",
      "signature",
      "totp",
      "wachtwoord"
    };

  /// <summary>
  /// Like the health, special category and criminal record sets, a hit on any single word counts,
  /// but only in GetKindOfColumnName.
  /// </summary>
  private static readonly HashSet<string> _payWordBeforeIt =
    new(StringComparer.Ordinal)
    {
      "brutoloon",
      "loon",
      "nettoloon",
      "payslip",
      "salaries",
      "salaris",
      "salary",
      "uurloon",
      "wage",
      "wages"
    };

  private static readonly HashSet<string> _personalAttributeWordBeforeIt =
    new(StringComparer.Ordinal)
    {
      "burgerlijkestaat",
      "civilstatus",
      "gender",
      "geslacht",
      "maritalstatus",
      "nationaliteit",
      "nationality"
    };

  private static readonly HashSet<string> _healthWordBeforeIt =
    new(StringComparer.Ordinal)
    {
      "absence",
      "absences",
      "arbeidsongeschikt",
      "arbeidsongeschiktheid",
      "disability",
      "illness",
      "medical",
      "sick",
      "sickness",
      "verzuim",
      "ziek",
      "ziekte",
      "ziekteverzuim"
    };

  private static readonly HashSet<string> _specialCategoryWord =
    new(StringComparer.Ordinal)
    {
      "biometric",
      "biometrics",
      "ethnic",
      "ethnicity",
      "geloof",
      "religion",
      "tradeunion",
      "vakbond"
    };

  private static readonly HashSet<string> _criminalRecordWord =
    new(StringComparer.Ordinal)
    {
      "conviction",
      "convictions",
      "criminal",
      "strafrechtelijk",
      "veroordeling"
    };

  private static readonly HashSet<string> _freeTextWord =
    new(StringComparer.Ordinal)
    {
      "body",
      "bodyhtml",
      "bodyplain",
      "bodytext",
      "comment",
      "comments",
      "memo",
      "note",
      "notes",
      "notitie",
      "notities",
      "opmerking",
      "opmerkingen",
      "remark",
      "remarks"
    };

  /// <summary>
  /// When the last word is one of these, GetKindOfColumnName skips its special-category checks.
  /// "SalaryScaleId" therefore keeps whatever GetKindOfName gives instead of becoming pay.
  /// </summary>
  private static readonly HashSet<string> _leaveSuffixWord =
    new(StringComparer.Ordinal)
    {
      "id",
      "ids",
      "key",
      "type",
      "uid",
      "uuid",
      "guid"
    };

  /// <summary>
  /// Read only by IsNameOfPerson.
  /// </summary>
  private static readonly HashSet<string> _baseNameParentWords =
    new(StringComparer.Ordinal)
    {
      "achternaam",
      "birthname",
      "contactname",
      "contactperson",
      "contactpersoon",
      "employeename",
      "familyname",
      "firstname",
      "fullname",
      "givenname",
      "initials",
      "lastname",
      "middlename",
      "nickname",
      "roepnaam",
      "surname",
      "tussenvoegsel",
      "voorletters",
      "voornaam"
    };

  /// <summary>
  /// Tax identifiers are reported by GetKindOfColumnName with the citizen service number kind;
  /// GetKindOfName does not consult this set.
  /// </summary>
  private static readonly HashSet<string> _taxidNumberWords =
    new(StringComparer.Ordinal)
    {
      "btwnummer",
      "rsin",
      "rsinnumber",
      "rsinnummer",
      "vatno",
      "vatnumber",
      "vatregistrationnumber"
    };

  /// <summary>
  /// A name containing '-' or ':' is judged by SecurityUtility.IsSecretSettingName, any other name
  /// by IsSecretColumnName.
  /// </summary>
  private static readonly char[] _indicatorsOfQualifiedSetting = ['-', ':'];

  /// <summary>
  /// Compared against raw statement text ignoring case, unlike the sets above, which see
  /// lower-cased words. A word from this set after a literal is not taken for a column alias, so in
  /// "'x' from t" the word "from" names nothing.
  /// </summary>
  private static readonly HashSet<string> _statementKeywords =
    new(StringComparer.OrdinalIgnoreCase)
    {
      "all",
      "and",
      "as",
      "asc",
      "between",
      "by",
      "case",
      "collate",
      "cross",
      "delete",
      "desc",
      "distinct",
      "else",
      "elsif",
      "end",
      "escape",
      "except",
      "false",
      "fetch",
      "first",
      "for",
      "from",
      "full",
      "group",
      "having",
      "if",
      "in",
      "inner",
      "insert",
      "intersect",
      "into",
      "is",
      "join",
      "last",
      "left",
      "like",
      "limit",
      "loop",
      "minus",
      "not",
      "null",
      "nulls",
      "offset",
      "on",
      "or",
      "order",
      "outer",
      "over",
      "partition",
      "range",
      "return",
      "right",
      "rows",
      "select",
      "set",
      "then",
      "top",
      "true",
      "union",
      "update",
      "using",
      "values",
      "when",
      "where",
      "with"
    };

  static PersonalDataMasking()
  {
    // The static constructor runs before any member of this class is used, so
    // NumberParseException, the exception type of the PhoneNumbers library, is registered with
    // ErrorToTrace before the first telephone number search.
    ErrorToTrace.RegisterSelfHandledFirstChanceExceptionType(
      typeof(NumberParseException));
  }

  /// <summary>
  ///   Checks that a mask presumes to be a name of a person.
  /// </summary>
  public static bool IsNameOfPerson(string name)
  {
    // "ContactFirstName2" splits into contact, first and name. The last word "name" is not in the
    // set, but the pair "firstname" is, so the result is true. A single word can only match on its
    // own.
    if (string.IsNullOrWhiteSpace(name))
    {
      return false;
    }

    List<string> words = SplitNameIntoWords(name);

    if (words.Count == 0)
    {
      return false;
    }

    string last = words[^1];

    return _baseNameParentWords.Contains(last)
           || words.Count > 1 && _baseNameParentWords.Contains(words[^2] + last);
  }

  /// <summary>
  ///   Gets the kind of personal data presumed to belong to the name of a column, including
  ///   special categories such as health, pay and free text.
  ///
  ///   Returns <see langword="null"/> when the name is not recognized as holding personal data.
  /// </summary>
  public static string? GetKindOfColumnName(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name)
  {
    if (string.IsNullOrWhiteSpace(name))
    {
      return null;
    }

    // Secrets are judged first, including setting names and HTTP header names, so a secret name
    // never ends up with one of the category kinds below.
    string? kind = GetKindOfName(owner, executionOptions, name);

    if (kind == KIND_SECRET || kind == KIND_CITIZEN_SERVICE_NUMBER)
    {
      return kind;
    }

    // Splitting again is cheap and gives the words the category checks need; an empty split keeps
    // the kind already found.
    List<string> words = SplitNameIntoWords(name);

    if (words.Count == 0)
    {
      return kind;
    }

    string last = words[^1];
    string twoWordPair = words.Count > 1 ? words[^2] + last : last;
    string three = words.Count > 2
      ? words[^3] + twoWordPair
      : twoWordPair;

    // Tax identifiers take precedence over every category below and over a kind from GetKindOfName
    // other than secret or citizen service number.
    if (MatchesWordList(_taxidNumberWords, last, twoWordPair, three))
    {
      return KIND_CITIZEN_SERVICE_NUMBER;
    }

    if (!_leaveSuffixWord.Contains(last))
    {
      // These checks run in a fixed order and the first hit wins, overriding a kind found by
      // GetKindOfName; "SickPayEmail" becomes health, not pay or e-mail address.
      if (words.Exists(_healthWordBeforeIt.Contains))
      {
        return KIND_HEALTH;
      }

      if (words.Exists(_specialCategoryWord.Contains) || _specialCategoryWord.Contains(twoWordPair))
      {
        return KIND_SPECIAL_CATEGORY;
      }

      if (words.Exists(_criminalRecordWord.Contains))
      {
        return KIND_CRIMINAL_RECORD;
      }

      if (words.Exists(_payWordBeforeIt.Contains))
      {
        return KIND_PAY;
      }

      if (_freeTextWord.Contains(last) || _freeTextWord.Contains(twoWordPair))
      {
        return KIND_FREE_TEXT;
      }

      // A personal attribute is reported only when no other kind was found, so "GenderEmail" stays
      // an e-mail address.
      if (kind == null && MatchesWordList(_personalAttributeWordBeforeIt, last, twoWordPair, three))
      {
        return KIND_PERSONAL_ATTRIBUTE;
      }
    }

    return kind;
  }

  /// <summary>
  ///  Gets a mask.
  /// </summary>
  public static string GetMask(string kind, int length)
  {
    // Besides the length we do not add user data.

    PersonalDataMaskingTally.Record(length);
    // With the invariant culture, "N0" groups thousands with commas and shows no decimals, so 1234
    // becomes "1,234".
    string lengthString = length.ToString("N0", CultureInfo.InvariantCulture);
    string characters = length == 1 ? "character" : "characters";

    // GetMask("pay", 1234) returns "[masked pay: 1,234 characters]" and GetMask("", 1) returns
    // "[masked: 1 character]". Each call also reports its length to
    // PersonalDataMaskingTally.Record.
    return string.IsNullOrEmpty(kind)
      ? $"[masked: {lengthString} {characters}]"
      : $"[masked {kind}: {lengthString} {characters}]";
  }

  /// <summary>
  ///   Determines whether a text is a mask.
  /// </summary>
  public static bool IsMask([NotNullWhen(true)] string? text) =>
    text != null && text.StartsWith(_maskStart, StringComparison.Ordinal);

  /// <summary>
  ///   Gets the kind of personal data presumed to belong to the name of a column, e.g. "e-mail address".
  ///
  ///   Returns <see langword="null"/> when the name is not recognized as holding personal data.
  /// </summary>
  public static string? GetKindOfName(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name)
  {
    if (string.IsNullOrWhiteSpace(name))
    {
      return null;
    }

    List<string> words = SplitNameIntoWords(name);

    if (words.Count == 0)
    {
      return null;
    }

    // A name holding '-' or ':' is checked as a setting name, any other as a column name; the
    // security utility, the HTTP header check and the credential word sets each can make the name
    // a secret.
    bool isSecret = name.IndexOfAny(_indicatorsOfQualifiedSetting) >= 0
      ? SecurityUtility.IsSecretSettingName(owner, executionOptions, name)
      : SecurityUtility.IsSecretColumnName(owner, executionOptions, name);

    // A credential word anywhere in the name suffices, while the session words count only as the
    // last two words joined, as in "SessionKey".
    if (isSecret
        || HttpHelper.IsHttpHeaderNameSecuritySensitive(owner, executionOptions, name)
        || words.Exists(_credentialWords.Contains)
        || words.Count > 1 && _sessionCredentialWords.Contains(words[^2] + words[^1]))
    {
      return KIND_SECRET;
    }

    return GetKindOfName(words);
  }

  private static string? GetKindOfName(List<string> words)
  {
    // With a single word, beforeLast is null and null + last is just last, so the pair and the
    // three-word join both equal the single word.
    string last = words[^1];
    string? beforeLast = words.Count > 1 ? words[^2] : null;
    string twoWordPair = beforeLast + last;
    string three = words.Count > 2
      ? words[words.Count - 3] + twoWordPair
      : twoWordPair;

    // The sets are tried in a fixed order and the first hit wins. "UserEmail" becomes an e-mail
    // address because only its last word, pair and three-word join are compared, and the e-mail
    // set comes first.
    if (MatchesWordList(_emailWordBeforeEmailAddress, last, twoWordPair, three))
    {
      return KIND_EMAIL_ADDRESS;
    }

    if (MatchesWordList(_ipAddressWordBeforeIpAddress, last, twoWordPair, three))
    {
      return KIND_IP_ADDRESS;
    }

    if (MatchesWordList(_telephoneNumberWordBeforeTelephoneNumber, last, twoWordPair, three))
    {
      return KIND_TELEPHONE_NUMBER;
    }

    if (MatchesWordList(_ibanWordBeforeIban, last, twoWordPair, three))
    {
      // A general ledger number is an account number which is not to be masked.
      return words.Exists(_ledgerWordWithIban.Contains)
        ? null
        : KIND_IBAN;
    }

    if (MatchesWordList(_citizenServiceNumberWordBeforeIt, last, twoWordPair, three))
    {
      return KIND_CITIZEN_SERVICE_NUMBER;
    }

    if (MatchesWordList(_dateOfBirthWordBeforeIt, last, twoWordPair, three))
    {
      return KIND_DATE_OF_BIRTH;
    }

    if (MatchesWordList(_userNameWordBeforeIt, last, twoWordPair, three))
    {
      return KIND_USER_NAME;
    }

    if (MatchesWordList(_nameWordBeforeName, last, twoWordPair, three))
    {
      return KIND_NAME;
    }

    if (MatchesWordList(_postalAddressWordBeforeAnAddress, last, twoWordPair, three))
    {
      // Resource identifiers are addresses to other resources which are not to be masked.
      if ((last.Equals("address", StringComparison.Ordinal)
           || last.Equals("addr", StringComparison.Ordinal))
          && beforeLast != null
          && _resourceWordsPrecedingAnAddress.Contains(beforeLast))
      {
        return null;
      }

      return KIND_POSTAL_ADDRESS;
    }

    // Reached only when no set matched; a trailing "name" or "naam" is judged by the word that
    // comes before it.
    string? kind = GetKindFromTrailingName(last, beforeLast);

    if (kind == null
        && words.Count > 1
        && _wordsAlteringAKind.Contains(last))
    {
      // Each retry removes one word, and words.Count > 1 guarantees at least one word remains, so
      // the recursion ends.
      return GetKindOfName(words.GetRange(0, words.Count - 1));
    }

    return kind;
  }

  private static string? GetKindFromTrailingName(string last, string? beforeLast)
  {
    string? subject;

    // "Name", "names" and "naam" as separate words take the previous word as subject. "UpnName"
    // gives subject "upn", a user name word, so it returns user name.
    if (last.Equals(KIND_NAME, StringComparison.Ordinal)
        || last.Equals("names", StringComparison.Ordinal)
        || last.Equals("naam", StringComparison.Ordinal))
    {
      subject = beforeLast;
    }
    else if (last.Length > 4 && last.EndsWith(KIND_NAME, StringComparison.Ordinal))
    {
      // A single word such as "filename" or "accountnaam" is split at its last four letters:
      // subject "file" is in the exclusion set and returns null, while "account" yields name.
      subject = last[..^4];
    }
    else if (last.Length > 4 && last.EndsWith("naam", StringComparison.Ordinal))
    {
      subject = last[..^4];
    }
    else
    {
      return null;
    }

    if (subject == null)
    {
      // A bare "name" with no subject is always taken for the name of a person.
      return KIND_NAME;
    }

    if (_nameProneToNotBeAType.Contains(subject))
    {
      return null;
    }

    return _userNameWordBeforeIt.Contains(subject)
      ? KIND_USER_NAME
      : KIND_NAME;
  }

  /// <summary>
  /// Set hits on the last word, the last two joined or the last three joined; all three strings are
  /// lower case because SplitNameIntoWords lower-cases every character.
  /// </summary>
  private static bool MatchesWordList(HashSet<string> words, string last, string twoWordPair, string three) =>
    words.Contains(last) || words.Contains(twoWordPair) || words.Contains(three);

  /// <summary>
  ///   Splits a name like "surname2" or "surnameAndVoornaam" into its words, omitting trailing digits.
  /// </summary>
  public static List<string> SplitNameIntoWords(string name)
  {
    List<string> words = new(4);
    StringBuilder current = new(name.Length);

    for (int i = 0; i < name.Length; i++)
    {
      char ch = name[i];

      if (!char.IsLetterOrDigit(ch))
      {
        EndWord(words, current);
        continue;
      }

      if (current.Length > 0)
      {
        char preceding = name[i - 1];

        // "surnameAndVoornaam" splits at each lower-to-upper change into surname, and, voornaam.
        bool camelCasedWord = char.IsLower(preceding)
                              && char.IsUpper(ch);

        // An uppercase run followed by a capitalised word splits before that word's capital, so
        // "HTTPServerName" becomes http, server, name rather than httpserver, name.
        bool fullWordAfterAcronym = char.IsUpper(preceding)
                                    && char.IsUpper(ch)
                                    && i + 1 < name.Length
                                    && char.IsLower(name[i + 1]);

        if (camelCasedWord || fullWordAfterAcronym)
        {
          EndWord(words, current);
        }
      }

      // Digits stay in the current word; EndWord strips only trailing ones. "IPv6" becomes "ipv",
      // but "user2Name" stays a single word "user2name" because a digit is not lower case.
      current.Append(char.ToLowerInvariant(ch));
    }

    EndWord(words, current);
    return words;
  }

  private static void EndWord(List<string> words, StringBuilder current)
  {
    // A trailing digit or a run of trailing digits is not part of a word but a piece index.
    int end = current.Length;
    // "address_line_1" ends three words: "address", "line", and "1", which is all digits and is
    // dropped, so no empty word is added.
    while (end > 0 && char.IsDigit(current[end - 1]))
    {
      end--;
    }

    if (end > 0)
    {
      words.Add(current.ToString(0, end));
    }

    // The builder is reused for the next word, so it must be cleared even when nothing was added.
    current.Clear();
  }

  /// <summary>
  ///   Replaces the value when under a name it is presumed to be personal data, and
  ///   personal data found in the value in any other case is masked too.
  ///
  ///   Returns the value unchanged when not presumed to be personal data.
  /// </summary>
  [return: NotNullIfNotNull(nameof(value))]
  public static string? MaskNamedValue(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? name,
    string? value)
  {
    // Empty values and values already masked are returned as they are, so calling this twice on
    // the same value does not mask a mask.
    if (string.IsNullOrEmpty(value) || IsMask(value))
    {
      return value;
    }

    // A null or blank name makes GetKindOfName return null, so the value goes through MaskText and
    // only personal data found inside it is masked.
    string? kind = GetKindOfName(owner, executionOptions, name!);

    // A recognised kind masks the whole value, even when it contains nothing that looks personal,
    // because the name alone decides.
    return kind != null
      ? GetMask(kind, value.Length)
      : MaskText(owner, executionOptions, value);
  }

  /// <summary>
  ///   Replaces personal data found in a text by masks.
  ///
  ///   Returns the text unchanged when no personal data is found.
  /// </summary>
  [return: NotNullIfNotNull(nameof(text))]
  public static string? MaskText(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? text)
  {
    if (string.IsNullOrEmpty(text))
    {
      return text;
    }

    // The tally position is saved before any mask is recorded, so a timeout can undo the masks
    // recorded by the partial attempt before the single whole-text mask is recorded.
    var tallySnapshot = PersonalDataMaskingTally.SaveTallyPosition();

    try
    {
      return MaskTextUnchecked(owner, executionOptions, text);
    }
    catch (RegexMatchTimeoutException exception)
    {
      // Restoring must come before the GetMask call below, otherwise the discarded partial masks
      // and the fallback mask would both be counted.
      PersonalDataMaskingTally.RestoreTallyPosition(tallySnapshot);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Masking personal data in a text of {text.Length:N0} characters took too long: {exception}. " +
        $"The whole text is masked instead.",
        "itgenpdm001",
        LoggingLevel.Warning,
        length: text.Length,
        tags: LoggingTags.ExceptionHandlingTags);

      // The content cannot be masked reliably, so the whole content is masked instead.

      return GetMask(KIND_VALUE, text.Length);
    }
  }

  private static string MaskTextUnchecked(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string text)
  {
    // URLs go first so their userinfo, query and fragment are masked by URL rules; the later steps
    // then run over the whole result, including the rebuilt URLs, and skip what is already masked.
    string result = _maskedUrlRegex.Replace(
      text,
      match => MaskUrlUnchecked(owner, executionOptions, match.Value));

    // Standalone secrets come before the key-value step; a masked token then fails IsMask-guarded
    // or bracket-excluding value checks and is left as it is.
    result = MaskUnquotedSensitiveValues(result);
    result = MaskKeyValuePairs(owner, executionOptions, result);
    result = MaskPlainText(owner, executionOptions, result);

    return result;
  }

  /// <summary>
  ///   Masks personal data in a URL.
  ///
  ///   The URL is masked as a whole in case it cannot be analyzed in a reliable manner.
  /// </summary>
  [return: NotNullIfNotNull(nameof(url))]
  public static string? MaskUrl(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? url)
  {
    if (string.IsNullOrEmpty(url))
    {
      return url;
    }

    var tallySnapshot = PersonalDataMaskingTally.SaveTallyPosition();

    try
    {
      return MaskUrlUnchecked(owner, executionOptions, url);
    }
    catch (RegexMatchTimeoutException exception)
    {
      PersonalDataMaskingTally.RestoreTallyPosition(tallySnapshot);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Masking personal data in a URL of {url.Length:N0} characters took too long: {exception}. " +
        $"The whole URL is masked instead.",
        "itgenpdm002",
        LoggingLevel.Warning,
        length: url.Length,
        tags: LoggingTags.ExceptionHandlingTags);

      return GetMask(KIND_VALUE, url.Length);
    }
  }

  private static string MaskUrlUnchecked(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string url)
  {
    // A string with no scheme, or one the split pattern cannot parse, is treated as plain text.
    Match match = _maskedUrlSplitRegex.Match(url);

    if (!match.Success)
    {
      return MaskPlainText(owner, executionOptions, url);
    }

    // The extra 64 characters give room for masks, which can be longer than the text they replace.
    StringBuilder result = new(url.Length + 64);

    result.Append(match.Groups["scheme"].Value);

    if (match.Groups["authority"].Success)
    {
      result.Append("//");

      Group userInfo = match.Groups["userinfo"];

      if (userInfo.Success)
      {
        // Credentials before the host, e.g. user:password@host.

        if (userInfo.Length > 0 && !IsMask(userInfo.Value))
        {
          result.Append(GetMask(KIND_SECRET, PhysicalValue(userInfo.Value).Length));
        }
        else
        {
          result.Append(userInfo.Value);
        }

        result.Append('@');
      }

      // Only IP addresses are masked in the host; host names stay readable.
      result.Append(MaskIpAddresses(owner, executionOptions, match.Groups["host"].Value));
    }

    // The path gets the plain-text patterns, so an e-mail address or IBAN inside a path segment is
    // masked while ordinary segments stay.
    result.Append(MaskPlainText(owner, executionOptions, match.Groups["path"].Value));

    if (match.Groups["query"].Success)
    {
      result.Append('?');
      result.Append(
        MaskUrlQuery(owner, executionOptions, match.Groups["query"].Value));
    }

    if (match.Groups["fragment"].Success)
    {
      // Single-page sites often carry state like "/#/path/as/page" in the fragment.

      string fragment = match.Groups["fragment"].Value;

      result.Append('#');

      if (fragment.Length > 0 && !IsMask(fragment))
      {
        // Any non-empty fragment is masked as a whole with no kind, since client-side routes in it
        // cannot be judged part by part.
        result.Append(GetMask(KIND_VALUE, PhysicalValue(fragment).Length));
      }
      else
      {
        result.Append(fragment);
      }
    }

    return result.ToString();
  }

  private static string MaskUrlQuery(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string query)
  {
    // Splitting and joining on '&' keeps empty parameters as empty strings, so "a=1&&b=2" comes
    // back with the same separators.
    string[] parameters = query.Split('&');

    for (int i = 0; i < parameters.Length; i++)
    {
      string parameter = parameters[i];

      if (parameter.Length == 0 || IsMask(parameter))
      {
        continue;
      }

      int equalsIndex = parameter.IndexOf('=');

      if (equalsIndex < 0)
      {
        // A valueless parameter might still carry personal data, e.g. a guid.

        if (!_maskedUnquotedValueRegex.IsMatch(parameter))
        {
          // A parameter without '=' is masked as a whole unless it is identifier-like; its length
          // is measured after percent-decoding.
          parameters[i] = GetMask(KIND_VALUE, PhysicalValue(parameter).Length);
        }

        continue;
      }

      string nameField = parameter[..equalsIndex];
      string value = parameter[(equalsIndex + 1)..];

      if (value.Length == 0 || IsMask(value))
      {
        continue;
      }

      string kind = GetKindOfName(owner, executionOptions, PhysicalValue(nameField)) ?? KIND_VALUE;
      parameters[i] = $"{nameField}={GetMask(kind, PhysicalValue(value).Length)}";
    }

    return string.Join('&', parameters);
  }

  private static string PhysicalValue(string text)
  {
    // Percent escapes are decoded with Uri.UnescapeDataString only when a '%' occurs; the decoded
    // text is used for name lookups and lengths, never written back.
    return text.IndexOf('%') >= 0
      ? Uri.UnescapeDataString(text)
      : text;
  }

  private static string MaskUnquotedSensitiveValues(string text)
  {
    // Bearer tokens and secret values might be present without a key-value or equals assignment.

    string result = _maskedPrivateKeyRegex.Replace(
      text,
      match => GetMask(KIND_SECRET, match.Length));

    // A JWT or AWS access key id needs no assignment to be recognised unambiguously.

    result = _maskedJwtRegex.Replace(
      result,
      match => GetMask(KIND_SECRET, match.Length));

    result = _maskedAwsAccessKeyIdRegex.Replace(
      result,
      match => GetMask(KIND_SECRET, match.Length));

    // For a scheme match only the value range is replaced; ReplaceValueRange keeps the scheme word
    // and the whitespace before it.
    result = _maskedAuthorizationSchemeRegex.Replace(
      result,
      match => ReplaceValueRange(
        match,
        match.Groups["value"],
        GetMask(KIND_SECRET, match.Groups["value"].Length)));

    return result;
  }

  private static string MaskKeyValuePairs(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string text)
  {
    // One evaluator serves all four named patterns; MaskNamedAssignment masks only when the
    // captured name maps to a kind and otherwise returns the match unchanged.
    MatchEvaluator mask = match => MaskNamedAssignment(owner, executionOptions, match);

    // Checked in order of precedence: a quoted name in a JSON or HTTP header, then a bare
    // named quoted value like "email: 'user@host'", then a bare named assignment like "email=user@host".

    string result = _maskedQuotedKeyValueRegex.Replace(text, mask);
    // Each pattern scans the output of the previous one; values masked by an earlier pattern are
    // recognised by IsMask and kept.
    result = _maskedKeyValueRegex.Replace(result, mask);
    result = _maskedEqualsValueRegex.Replace(result, mask);
    result = _maskedProseKeyValueRegex.Replace(result, mask);

    // A user id value gets the user name kind regardless of its key, unless an earlier step
    // already turned it into a mask.
    result = _maskedConnectionStringUserIdRegex.Replace(
      result,
      match => IsMask(match.Groups["value"].Value)
        ? match.Value
        : ReplaceValueRange(
            match,
            match.Groups["value"],
            GetMask(KIND_USER_NAME, match.Groups["value"].Length)));

    return result;
  }

  private static string MaskNamedAssignment(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Match match)
  {
    Group valueGroup = match.Groups["value"];

    string surroundingQuotes = string.Empty;
    string value = valueGroup.Value;

    if (value.Length >= 2
        && (value[0] == '"' || value[0] == '\'')
        && value[^1] == value[0])
    {
      surroundingQuotes = value[..1];
      value = value[1..^1];
    }

    if (value.Length == 0 || IsMask(value))
    {
      return match.Value;
    }

    string? kind = GetKindOfName(owner, executionOptions, match.Groups["name"].Value);

    // Names with no known kind leave the match as it is; the value may still be masked later by
    // MaskPlainText if it looks personal.
    return kind != null
      ? ReplaceValueRange(match, valueGroup, surroundingQuotes + GetMask(kind, value.Length) + surroundingQuotes)
      : match.Value;
  }

  private static string ReplaceValueRange(
    Match match,
    Group valueGroup,
    string replacement)
  {
    // Group indexes are absolute in the scanned text, so they are made relative to the match. A
    // match "email=x" at index 10 with its value at 16 gives relativeStart 6, and the replacement
    // lands after "email=".
    int relativeStart = valueGroup.Index - match.Index;

    return match.Value[..relativeStart]
           + replacement
           + match.Value[(relativeStart + valueGroup.Length)..];
  }

  private static string MaskPlainText(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string text)
  {
    if (text.Length == 0)
    {
      return text;
    }

    // The patterns run in this order on each other's output; text already turned into a mask no
    // longer matches the later, narrower patterns.
    string result = MaskEmailAddresses(text);
    result = MaskIbans(result);
    result = MaskIpAddresses(owner, executionOptions, result);
    result = MaskCitizenServiceNumbers(result);
    result = MaskTelephoneNumbers(result);
    result = MaskPostalAddresses(result);

    return result;
  }

  private static string MaskEmailAddresses(string text)
  {
    return _maskedEmailAddressRegex.Replace(
      text,
      match => GetMask(KIND_EMAIL_ADDRESS, match.Length));
  }

  private static string MaskIbans(string text)
  {
    // Matches failing the checksum stay unchanged, so codes that merely look like IBANs are kept.
    return _maskedIbanRegex.Replace(
      text,
      match => IsIban(match.Value)
        ? GetMask(KIND_IBAN, match.Length)
        : match.Value);
  }

  private static bool IsIban(string candidate)
  {
    // An IBAN is 2 country characters, 2 check digits and 11 to 30 alphanumeric characters.
    // A plain IBAN's mod-97 checksum is computed after moving the country code and check digits
    // to the end, translating letters to the numbers 10-35. A checksum equal to 1 suffices.

    string compact = candidate.Replace(" ", string.Empty);

    // After the spaces are removed, a length outside 15 to 34 characters cannot be an IBAN.
    if (compact.Length < 15 || compact.Length > 34)
    {
      return false;
    }

    // The first four characters, country code and check digits, move to the end; "NL12ABCD..." is
    // read as "ABCD...NL12".
    string rearranged = compact[4..] + compact[..4];

    int remainder = 0;

    foreach (char ch in rearranged)
    {
      if (ch is >= '0' and <= '9')
      {
        // The remainder is updated digit by digit so the long number never has to be built; each
        // step stays below 97 * 10 + 9.
        remainder = (remainder * 10 + (ch - '0')) % 97;
      }
      else if (ch is >= 'A' and <= 'Z')
      {
        // A letter stands for a two-digit number from 10 to 35, so it shifts the remainder by 100.
        // With remainder 5, 'B' gives (500 + 11) % 97 = 26.
        remainder = (remainder * 100 + (ch - 'A' + 10)) % 97;
      }
      else
      {
        return false;
      }
    }

    return remainder == 1;
  }

  private static string MaskCitizenServiceNumbers(string text)
  {
    return _maskedCitizenServiceNumberRegex.Replace(
      text,
      match => IsCitizenServiceNumber(match.Value)
        ? GetMask(KIND_CITIZEN_SERVICE_NUMBER, match.Length)
        : match.Value);
  }

  private static bool IsCitizenServiceNumber(string candidate)
  {
    // A citizen service number is 9 digits, possibly written in dotted form.
    // It passes the 11-test: the digits weighted 9 down to 2 and the last digit
    // weighted -1 sum to a multiple of 11.

    string digits = candidate.Replace(".", string.Empty);

    // Dots are removed first, so "1112.22.333" becomes the nine digits "111222333"; any other
    // length is rejected.
    if (digits.Length != 9)
    {
      return false;
    }

    int sum = 0;
    bool allZero = true;

    for (int i = 0; i < 9; i++)
    {
      int digit = digits[i] - '0';
      // For "111222333": 9+8+7 + 12+10+8 + 9+6 - 3 = 66, and 66 % 11 == 0, so it passes.
      int weight = i < 8
        ? 9 - i
        : -1;   // The rightmost digit is a check digit.

      sum += digit * weight;

      if (digit != 0)
      {
        allZero = false;
      }
    }

    // "000000000" sums to 0, which is a multiple of 11, so all-zero numbers are rejected
    // separately.
    return !allZero && sum % 11 == 0;
  }

  private static string MaskIpAddresses(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string text)
  {
    // A text shorter than two characters cannot hold an address of either family.
    if (text.Length < 2)
    {
      return text;
    }

    // The version check reads the original text, so match.Index from this first pass lines up with
    // it. Private, loopback and other non-public addresses are kept.
    string result = _maskedIpv4Regex.Replace(
      text,
      match => IsVersionNumber(text, match.Index) || !IsPublicIpAddress(owner, executionOptions, match.Value)
        ? match.Value
        : GetMask(KIND_IP_ADDRESS, match.Length));

    // IPv6 candidates are searched in the text with IPv4 masks already in place; the version check
    // is not applied to them.
    return _maskedIpv6Regex.Replace(
      result,
      match =>
      {
        if (!IsPublicIpAddress(owner, executionOptions, match.Value))
        {
          return match.Value;
        }

        return GetMask(KIND_IP_ADDRESS, match.Length);
      });
  }

  private static bool IsVersionNumber(string text, int start)
  {
    // Version numbers occur less frequently than the other masks, so no search pattern is compiled up front.

    const int range = 16;
    int windowStart = Math.Max(0, start - range);
    string window = text[windowStart..start];

    return window.IndexOf("version", StringComparison.OrdinalIgnoreCase) >= 0
           || window.IndexOf("release", StringComparison.OrdinalIgnoreCase) >= 0
           || window.IndexOf("build", StringComparison.OrdinalIgnoreCase) >= 0;
  }

  /// <summary>
  ///   Returns whether an IP address is public:
  ///   addresses not reachable from outside of a local network carry no personal data.
  /// </summary>
  private static bool IsPublicIpAddress(GlobalState owner, ExecutionOptions executionOptions, string candidate)
  {
    if (!IPAddress.TryParse(candidate, out var address))
    {
      return false;
    }

    if (address.IsIPv4MappedToIPv6)
    {
      address = address.MapToIPv4();
    }

    if (IPAddress.IsLoopback(address)
        || address.Equals(IPAddress.Any)
        || address.Equals(IPAddress.Broadcast)
        || address.Equals(IPAddress.IPv6Any)
        || address.Equals(IPAddress.IPv6None)
        || address.IsIPv6LinkLocal
        || address.IsIPv6Multicast)
    {
      return false;
    }

    if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
    {
      byte[] bytes = address.GetAddressBytes();

      if (bytes[0] == 169 && bytes[1] == 254)
      {
        return false; // link-local
      }
    }

    // Everything else counts as public unless NetworkUtility.IsIpAddressPrivateRange reports a
    // private range.
    return !NetworkUtility.IsIpAddressPrivateRange(owner, executionOptions, address);
  }

  private static string MaskTelephoneNumbers(string text)
  {
    // A scan that is certain not to find a telephone number costs less time than the
    // regular expression and the international telephone number parsing which follow.
    // Each telephone number carries at least 6 digits.

    if (!ContainsAtLeastDigits(text, 6) || !_maskedTelephoneNumberRegex.IsMatch(text))
    {
      return text;
    }

    // Created only on the first accepted number, so texts without telephone numbers allocate no
    // list.
    List<KeyValuePair<int, int>>? phoneNumberSpans = null;

    foreach (string region in _maskedTelephoneNumberRegions)
    {
      // VALID leniency reports only numbers the library accepts as valid for the region.
      // Int64.MaxValue as the last argument sets no practical limit on the library's attempts.
      foreach (PhoneNumberMatch phoneNumberMatch in _phoneNumberUtil.FindNumbers(
                 text, region, PhoneNumberUtil.Leniency.VALID, Int64.MaxValue))
      {
        // Non-international numbers are recognizable by the prefix zero and are not occurring without one.

        string raw = phoneNumberMatch.RawString;

        // Local numbers are only taken with a leading zero and international ones with a plus,
        // either possibly inside an opening parenthesis; other digit runs the library finds, such
        // as bare subscriber numbers, are skipped.
        if (!raw.StartsWith("+", StringComparison.Ordinal)
            && !raw.StartsWith("0", StringComparison.Ordinal)
            && !raw.StartsWith("(0", StringComparison.Ordinal)
            && !raw.StartsWith("(+", StringComparison.Ordinal))
        {
          continue;
        }

        phoneNumberSpans ??= new List<KeyValuePair<int, int>>(2);
        phoneNumberSpans.Add(new KeyValuePair<int, int>(
          phoneNumberMatch.Start,
          phoneNumberMatch.Length));
      }
    }

    // When nothing is accepted, the original string is returned without copying.
    return phoneNumberSpans == null
      ? text
      : MaskSpans(text, phoneNumberSpans, KIND_TELEPHONE_NUMBER);
  }

  private static bool ContainsAtLeastDigits(string text, int atLeast)
  {
    int count = 0;

    foreach (char ch in text)
    {
      if (ch is >= '0' and <= '9')
      {
        // Stops at the sixth digit, so long texts with many digits are not scanned to the end.
        if (++count >= atLeast)
        {
          return true;
        }
      }
    }

    return false;
  }

  private static string MaskSpans(string text, List<KeyValuePair<int, int>> spans, string kind)
  {
    // Spans are applied in the order of the text.

    spans.Sort((a, b) => a.Key.CompareTo(b.Key));

    // Spans are keyed by start index with the length as value; the capacity guess allows about 32
    // characters per mask.
    StringBuilder result = new(text.Length + (32 * spans.Count));
    int cursor = 0;

    for (int i = 0; i < spans.Count; i++)
    {
      int start = spans[i].Key;
      int end = start + spans[i].Value;

      // Overlapping spans are turned into a single mask.

      while (i + 1 < spans.Count && spans[i + 1].Key < end)
      {
        // Spans (5, 10) and (8, 12) overlap because 8 < 15; they merge into one span from 5 to
        // max(15, 20) = 20, masked as 15 characters.
        i++;

        end = Math.Max(end, spans[i].Key + spans[i].Value);
      }

      // Text between the previous span's end and this span's start is copied unchanged.
      result.Append(text, cursor, start - cursor);
      result.Append(GetMask(kind, end - start));

      cursor = end;
    }

    // The text after the last span is copied at the end.
    result.Append(text, cursor, text.Length - cursor);

    return result.ToString();
  }

  private static string MaskPostalAddresses(string text)
  {
    // Postal codes go first, so a code followed by a street and number leaves the street to the
    // address patterns that follow.
    string result = _maskedDutchPostalCodeRegex.Replace(
      text,
      match => GetMask(KIND_POSTAL_ADDRESS, match.Length));

    result = _maskedDutchPostalAddressRegex.Replace(
      result,
      match => GetMask(KIND_POSTAL_ADDRESS, match.Length));

    result = _maskedEnglishPostalAddressRegex.Replace(
      result,
      match => GetMask(KIND_POSTAL_ADDRESS, match.Length));

    return result;
  }

  /// <summary>
  ///   Masks personal data in an SQL or other statement.
  ///
  ///   The whole statement is masked in case personal data cannot be ruled out in a reliable manner.
  /// </summary>
  [return: NotNullIfNotNull(nameof(statement))]
  public static string? MaskStatement(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? statement)
  {
    if (string.IsNullOrEmpty(statement))
    {
      return statement;
    }

    var tallySnapshot = PersonalDataMaskingTally.SaveTallyPosition();

    try
    {
      // Literals tied to a telling column are masked first; the whole result then goes through the
      // same text pipeline, so personal data in other literals, identifiers or comments is still
      // caught by the patterns.
      return MaskTextUnchecked(
        owner,
        executionOptions,
        MaskTextOutsideStatementString(owner, executionOptions, statement));
    }
    catch (RegexMatchTimeoutException exception)
    {
      PersonalDataMaskingTally.RestoreTallyPosition(tallySnapshot);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Masking personal data in a statement of {statement.Length:N0} characters took too long: {exception}. " +
        $"The whole statement is masked instead.",
        "itgenpdm003",
        LoggingLevel.Warning,
        length: statement.Length,
        tags: LoggingTags.ExceptionHandlingTags);

      return GetMask(KIND_VALUE, statement.Length);
    }
  }

  private static string MaskTextOutsideStatementString(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string statement)
  {
    // Literals are only masked when tied to a name with a known kind.

    List<Token> tokens = TokenizeStatement(statement);
    // The builder is created only when the first literal needs masking, so a statement with
    // nothing to mask is returned as the same string.
    StringBuilder? masked = null;
    int copied = 0;

    for (int i = 0; i < tokens.Count; i++)
    {
      Token token = tokens[i];

      // Only single-quoted literals that are closed, ending in a quote and at least two characters
      // long, are considered; double-quoted identifiers and unterminated literals are skipped.
      if (token.Kind != TokenKind.StringLiteral
          || token.Length < 2
          || statement[token.Start + token.Length - 1] != '\'')
      {
        continue;
      }

      // The inner text between the quotes; doubled quotes are still doubled here.
      string value = statement.Substring(token.Start + 1, token.Length - 2);

      if (value.Length == 0 || IsMask(value))
      {
        continue;
      }

      string? name = TryGetNameOfValueAtToken(statement, tokens, i);
      // When no name can be found for the literal, the null name yields no kind and the literal is
      // left for the later patterns.
      string? kind = GetKindOfName(owner, executionOptions, name!);

      if (kind == null)
      {
        continue;
      }

      masked ??= new StringBuilder(statement.Length + 64);

      // The quotes are kept around the mask.

      masked.Append(statement, copied, token.Start + 1 - copied);
      // The mask length counts doubled quotes once: 'O''Brien' holds "O''Brien" of 8 characters
      // but is counted as 7.
      masked.Append(GetMask(kind, value.Replace("''", "'").Length));

      // The copy position is set to the closing quote, so the next copy writes that quote back
      // after the mask.
      copied = token.Start + token.Length - 1;
    }

    if (masked == null)
    {
      return statement;
    }

    // Everything after the last masked literal, starting with its closing quote, is appended.
    masked.Append(statement, copied, statement.Length - copied);

    return masked.ToString();
  }

  private static List<Token> TokenizeStatement(string text)
  {
    // The capacity guess assumes roughly one token per four characters.
    List<Token> tokens = new(text.Length / 4 + 4);

    int length = text.Length;
    int i = 0;

    while (i < length)
    {
      char ch = text[i];
      char next = i + 1 < length ? text[i + 1] : '\0';
      int start = i;

      if (char.IsWhiteSpace(ch))
      {
        i++;
        continue;
      }

      // Line comments are skipped to the end of the line and produce no tokens, so a literal
      // inside a comment is not tied to any name.
      if (ch == '-' && next == '-')
      {
        int lineEnd = text.IndexOf('\n', i);

        i = lineEnd < 0 ? length : lineEnd + 1;
        continue;
      }

      // An unclosed block comment runs to the end of the text.
      if (ch == '/' && next == '*')
      {
        int commentEnd = text.IndexOf("*/", i + 2, StringComparison.Ordinal);

        i = commentEnd < 0 ? length : commentEnd + 2;
        continue;
      }

      if (ch == '\'' || ch == '"')
      {
        i = SkipLiteral(text, i, ch);
        // Single quotes make a string literal and double quotes a quoted identifier, which
        // TryGetNameOfReference can use as a column name.
        tokens.Add(new Token(ch == '\'' ? TokenKind.StringLiteral : TokenKind.IdentifierLiteral, start, i - start));
        continue;
      }

      if (char.IsLetter(ch) || ch == '_')
      {
        // Words may contain digits, '$' and '#' after the first character, so names such as
        // "col$1" stay one token.
        while (i < length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '$'
                              || text[i] == '#'))
        {
          i++;
        }

        tokens.Add(new Token(TokenKind.Word, start, i - start));
        continue;
      }

      if (char.IsDigit(ch))
      {
        // Numbers run over letters and dots as well, so "1.5e3" or "10px" is a single number
        // token.
        while (i < length && (char.IsLetterOrDigit(text[i]) || text[i] == '.'))
        {
          i++;
        }

        tokens.Add(new Token(TokenKind.NumberLiteral, start, i - start));
        continue;
      }

      // Two-character comparison and assignment operators are read before the single-character
      // ones, so "<=" is one operator and not '<' followed by '='.
      if ((ch == ':' && next == '=') || (ch == '<' && next == '>') || (ch == '!' && next == '=')
          || (ch == '<' && next == '=') || (ch == '>' && next == '=') || (ch == '=' && next == '>'))
      {
        i += 2;
        tokens.Add(new Token(TokenKind.Operator, start, 2));
        continue;
      }

      if (ch == '=' || ch == '<' || ch == '>')
      {
        i++;
        tokens.Add(new Token(TokenKind.Operator, start, 1));
        continue;
      }

      // Any other character becomes a single token; only commas and parentheses get their own
      // kinds because the set and values logic counts them.
      i++;

      tokens.Add(new Token(
        ch switch
        {
          ',' => TokenKind.Comma,
          ')' => TokenKind.CloseParenthesis,
          '(' => TokenKind.OpenParenthesis,
          _ => TokenKind.OtherSymbol
        },
        start,
        1));
    }

    return tokens;
  }

  private static int SkipLiteral(string text, int start, char quote)
  {
    int i = start + 1;

    while (i < text.Length)
    {
      // Returns the index after the closing quote, or the text length when the literal is not
      // closed.
      if (text[i] != quote)
      {
        i++;
        continue;
      }

      // A doubled quote stands in for the quote itself.

      if (i + 1 < text.Length && text[i + 1] == quote)
      {
        // A doubled quote is stepped over as one character of content, so 'it''s' ends at its last
        // quote, not at the middle pair.
        i += 2;
        continue;
      }

      return i + 1;
    }

    return text.Length;
  }

  /// <summary>
  ///   Gets the name a literal belongs to, by looking at its operator or at the predicate
  ///   it is member of.
  /// </summary>
  private static string? TryGetNameOfValueAtToken(string text, List<Token> tokens, int literalIndex)
  {
    if (literalIndex > 0)
    {
      Token preceding = tokens[literalIndex - 1];

      if (preceding.Kind == TokenKind.Operator)
      {
        // For "email = 'x'" the operator sits at literalIndex - 1 and the column at literalIndex -
        // 2.
        return TryGetNameBeforeOperatorAt(text, tokens, literalIndex - 2);
      }

      if (IsWord(text, preceding, "like") || IsWord(text, preceding, "ilike"))
      {
        int i = literalIndex - 2;

        // "name not like 'x'" steps back over "not" to reach "name".
        if (i >= 0 && IsWord(text, tokens[i], "not"))
        {
          i--;
        }

        return TryGetNameBeforeOperatorAt(text, tokens, i);
      }

      // After "(" or "," the literal may be a member of an in-list or a values tuple; when that
      // yields no name, the checks after the literal are still tried.
      if (preceding.Kind is TokenKind.OpenParenthesis or TokenKind.Comma)
      {
        // List membership: an in-list or a values clause of an SQL insert.

        string? listMembership = TryGetNameInSetPredicateAt(text, tokens, literalIndex);

        if (listMembership != null)
        {
          return listMembership;
        }
      }
    }

    // A literal followed by an operator or alias, like "'user@host' = email" or "'user@host' as email".

    if (literalIndex + 2 < tokens.Count)
    {
      Token next = tokens[literalIndex + 1];

      // Needs two tokens after the literal: in "'x' = email" or "'x' as email" the name is the
      // second one.
      if (next.Kind == TokenKind.Operator || IsWord(text, next, "as"))
      {
        return TryGetNameOfReference(text, tokens[literalIndex + 2]);
      }
    }

    // A literal followed by a column alias, like "'user@host' email".

    if (literalIndex + 1 < tokens.Count)
    {
      Token next = tokens[literalIndex + 1];

      // A following quoted identifier, or a word that is not a statement keyword, is taken as a
      // column alias, as in "select 'x' email from t".
      if (next.Kind == TokenKind.IdentifierLiteral || (next.Kind == TokenKind.Word && !_statementKeywords.Contains(text.Substring(next.Start, next.Length))))
      {
        return TryGetNameOfReference(text, next);
      }
    }

    return null;
  }

  /// <summary>
  ///   Gets the name at the index, or for an expression in parentheses like "lower(email)"
  ///   the last name within.
  /// </summary>
  private static string? TryGetNameBeforeOperatorAt(
    string text,
    List<Token> tokens,
    int index)
  {
    if (index < 0)
    {
      return null;
    }

    Token token = tokens[index];

    if (token.Kind == TokenKind.CloseParenthesis)
    {
      // For "lower(email) = 'x'" the close parenthesis leads to its matching "(", and the loop
      // walks left from the close, returning the first word or quoted identifier it meets, here
      // "email". Without a matching "(" nothing is returned.
      for (
        int openingIndex = IndexOfNearestOpenParenthesisAt(tokens, index), i = index - 1;
        i > openingIndex && openingIndex >= 0;
        i--)
      {
        if (tokens[i].Kind != TokenKind.Word
            && tokens[i].Kind != TokenKind.IdentifierLiteral)
        {
          continue;
        }

        return TryGetNameOfReference(text, tokens[i]);
      }

      return null;
    }

    return TryGetNameOfReference(text, token);
  }

  /// <summary>
  ///   Gets the name a token refers to: a word or the contents of a quoted identifier.
  /// </summary>
  private static string? TryGetNameOfReference(string text, Token token)
  {
    // Quoted identifiers lose their surrounding quotes; any other token kind names nothing.
    return token.Kind == TokenKind.Word
      ? text.Substring(token.Start, token.Length)
      : token.Kind == TokenKind.IdentifierLiteral && token.Length >= 2
        ? text.Substring(token.Start + 1, token.Length - 2)
        : null;
  }

  private static string? TryGetNameInSetPredicateAt(
    string text,
    List<Token> tokens,
    int literalIndex)
  {
    // The nearest opening parenthesis is member of a set when either an in-operator or an
    // insert statement belongs to it.

    int originatingIndex = IndexOfNearestOpenParenthesisLeftOf(tokens, literalIndex - 1);

    // Without an opening parenthesis, or with one at the very start where nothing can precede it,
    // the literal belongs to no set.
    if (originatingIndex < 1)
    {
      return null;
    }

    // The position of the literal is the number of commas before it at the same nesting.

    int commaCount = 0;
    int nesting = 0;

    // Counts commas at the literal's own nesting level. In "('a', lower('b'), 'c')" the literal
    // 'c' is preceded by two top-level commas, so it is element 2.
    for (int i = originatingIndex + 1; i < literalIndex; i++)
    {
      TokenKind kind = tokens[i].Kind;

      if (kind == TokenKind.OpenParenthesis)
      {
        nesting++;
      }
      else if (kind == TokenKind.CloseParenthesis)
      {
        nesting--;
      }
      else if (kind == TokenKind.Comma && nesting == 0)
      {
        commaCount++;
      }
    }

    // The token just before the opening parenthesis decides what kind of list this is.
    int opening = originatingIndex - 1;

    // In a multi-row values clause, the preceding rows are skipped.

    while (opening > 0
           && tokens[opening].Kind == TokenKind.Comma
           && tokens[opening - 1].Kind == TokenKind.CloseParenthesis)
    {
      // In "values (...), (...)" each earlier row is skipped by jumping to its opening
      // parenthesis, until "values" is reached; an unmatched row gives up.
      int openingOfTuple = IndexOfNearestOpenParenthesisAt(tokens, opening - 1);

      if (openingOfTuple < 1)
      {
        return null;
      }

      opening = openingOfTuple - 1;
    }

    Token predicate = tokens[opening];

    // For "email not in ('a', 'b')" the column before "in", optionally before "not", names every
    // member.
    if (IsWord(text, predicate, "in"))
    {
      int operatorIndex = opening - 1;
      if (operatorIndex >= 0 && IsWord(text, tokens[operatorIndex], "not"))
      {
        operatorIndex--;
      }
      return TryGetNameBeforeOperatorAt(text, tokens, operatorIndex);
    }

    // For "insert into t (name, email) values ('a', 'b')" the column tuple before "values" is
    // walked: 'b' has commaCount 1, the comma after "name" moves to element 1, and the loop ends
    // with name "email".
    if (IsWord(text, predicate, "values") && opening > 0)
    {
      Token preceding = tokens[opening - 1];

      if (preceding.Kind == TokenKind.CloseParenthesis)
      {
        int closingIndex = opening - 1;
        int openingIndex = IndexOfNearestOpenParenthesisAt(tokens, closingIndex);

        int tupleElementCount = 0;
        string? name = null;

        for (int i = openingIndex + 1; i < closingIndex && openingIndex >= 0; i++)
        {
          Token element = tokens[i];

          if (element.Kind == TokenKind.Comma)
          {
            // At a comma closing the wanted element, the last word seen in that element is
            // returned.
            if (tupleElementCount == commaCount)
            {
              return name;
            }

            tupleElementCount++;
            name = null;
            continue;
          }

          if (element.Kind is TokenKind.Word or TokenKind.IdentifierLiteral)
          {
            name = TryGetNameOfReference(text, element);
          }
        }

        // A column list shorter than the literal's position yields no name.
        return tupleElementCount != commaCount
          ? null
          : name;
      }
    }

    return null;
  }

  private static int IndexOfNearestOpenParenthesisAt(List<Token> tokens, int index)
  {
    // Starts left of a close parenthesis, so that parenthesis does not count itself and the scan
    // finds the one that opens it.
    return IndexOfNearestOpenParenthesisLeftOf(tokens, index - 1);
  }

  private static int IndexOfNearestOpenParenthesisLeftOf(List<Token> tokens, int index)
  {
    int nesting = 0;

    for (int i = index; i >= 0; i--)
    {
      // Closing parentheses passed on the way raise the nesting, so only an opening parenthesis at
      // the starting level is returned; -1 means none.
      if (tokens[i].Kind == TokenKind.CloseParenthesis)
      {
        nesting++;
      }
      else if (tokens[i].Kind == TokenKind.OpenParenthesis)
      {
        if (nesting == 0)
        {
          return i;
        }

        nesting--;
      }
    }

    return -1;
  }

  private static bool IsWord(string text, Token token, string word)
  {
    // Compares in place without allocating a substring, ignoring case, and only for word tokens of
    // exactly the same length.
    return token.Kind == TokenKind.Word
           && token.Length == word.Length
           && String.Compare(
             text,
             token.Start,
             word,
             0,
             word.Length,
             StringComparison.OrdinalIgnoreCase) == 0;
  }

  /// <summary>
  ///   A lexical token of an SQL or other statement within a personal data masking.
  /// </summary>
  private readonly struct Token
  {
    /// <summary>
    /// Start is an offset into the tokenized text and Length a number of characters; quoted tokens
    /// include their quotes.
    /// </summary>
    public Token(TokenKind kind, int start, int length)
    {
      Kind = kind;
      Start = start;
      Length = length;
    }

    public TokenKind Kind { get; }
    public int Start { get; }
    public int Length { get; }
  }

  /// <summary>
  ///   A lexical token kind of an SQL or other statement.
  /// </summary>
  private enum TokenKind
  {
    Word,
    /// <summary>
    /// A double-quoted name; TryGetNameOfReference strips its quotes to use it as a column name.
    /// </summary>
    IdentifierLiteral,
    /// <summary>
    /// A single-quoted value; only these are masked by MaskTextOutsideStatementString.
    /// </summary>
    StringLiteral,
    NumberLiteral,
    Operator,
    OpenParenthesis,
    CloseParenthesis,
    Comma,
    OtherSymbol
  }
}
