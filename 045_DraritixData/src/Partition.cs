/*
 * Builds and holds one partition: a code, names, company and owner-company details, tags,
 * statistics, and a selection state tied to an optional PartitionCollection. The constructor first
 * rejects non-UTC creation and server-move dates and then checks the company and owner-company
 * countries with CountryInfo. It then stores every argument through the property setters, and if
 * anything fails inside its main block it attaches the raw arguments to the exception data before
 * rethrowing. Display text is built on demand: Label joins code, name and short name unless a
 * forced label was given, and GetSuperTip adds company details, sorted tag labels and the owner
 * company name. SetIsSelected stamps selection times and keeps the attached collection's selected
 * set in step, SetDataSource attaches that collection later, and AddExceptionProperties copies the
 * current property values into an exception for diagnostics.
 */
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;

using System.Text;

namespace Draritix.Data;

/// <summary>
/// Most properties are fixed after construction, because their setters are protected or private.
/// AllowWrite, IsSelectedByDefault and Statistics can be set publicly, and IsUsed and
/// FirstUseDateUtc can be set by code in the same assembly. Selection is changed only through
/// SetIsSelected, never by writing the flag directly.
/// </summary>
public class Partition
{
    /// <summary>
    /// Takes the identity values and the selection flags first, then a long tail of optional
    /// company and owner-company values. These default to null, except isActive (true) and
    /// isArchived (false), so callers normally pass them by name. Validation runs before any
    /// property is assigned, and a throwing constructor returns no instance, so a rejected
    /// partition never reaches a collection.
    /// </summary>
    public Partition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string code,
        string? shortName,
        string name,
        string? description,
        bool allowWrite,

        bool isSelected,
        bool isSelectedByDefault,
        string? forcedLabel = null,
        string? rollup = null,
        string? masterRollup = null,
        string? companyName = null,
        string? companyAddressLine1 = null,
        string? companyCity = null,
        string? companyPostalCode = null,
        string? companyCoCNumber = null,
        string? companyVatNumber = null,
        string? companyWebSite = null,
        string? companyEmailAddress = null,
        string? companyIbanNumber = null,

        string? companyRsinNumber = null,
        string? companyWageTaxNumber = null,
        string? companyTwitterAccount = null,

        List<PartitionTag>? tagValues = null,

        // New in version 21.11.0.0.
        string? companyState = null,
        string? companyCountry = null,
        string? companyPhone = null,
        DateTime? createdUtc = null,
        DateTime? modifiedUtc = null,
        string? ownerCompanyCode = null,
        string? ownerCompanyName = null,
        bool isActive = true,
        bool isArchived = false,
        Guid? ownerCompanyGuid = null,
        string? ownerCompanyId = null,
        string? forcedSuperTip = null,
        PartitionStatistics? partitionStatistics = null,

        // New in version 21.23.0.0.
        string? ownerCompanyCountry = null,
        string? ownerCompanyVatNumber = null,
        string? ownerCompanyCity = null,
        string? ownerCompanyWebSite = null,
        string? ownerCompanyPostalCode = null,
        string? ownerCompanyEmailAddress = null,
        string? ownerCompanyCocNumber = null,
        string? ownerCompanyPhone = null,
        string? ownerCompanyAddressLine1 = null,
        string? ownerCompanyAddressLine2 = null,
        string? ownerCompanyAddressLine3 = null,
        string? ownerCompanySbiCode = null,
        string? ownerCompanyLegalForm = null,

        // New in version 27.1.0.0.
        DateTime? companyServerMoveDateUtc = null,
        string? ownerCompanyBicCode = null,
        string? ownerCompanyCurrencyCode = null,
        string? ownerCompanyGlnNumber = null,
        string? ownerCompanyIbanNumber = null,
        string? ownerCompanyPaypalIdentifier = null,
        string? ownerCompanyRsinNumber = null,
        string? ownerCompanySiretNumber = null,
        string? ownerCompanyWageTaxNumber = null,
        string? companyAddressLine2 = null,
        string? companyAddressLine3 = null,
        string? companyBicCode = null,
        string? companyCurrencyCode = null,
        string? companyGlnNumber = null,
        string? companyLegalForm = null,
        string? companyPaypalIdentifier = null,
        string? companyTradenames = null,
        string? companyId = null
    )
    {
        // Only a Kind of Utc passes. A value from DateTime.Now (Kind Local) or one parsed without
        // a kind (Unspecified) is rejected even if its clock time happens to be UTC. Both date
        // checks sit before the try block, so their exceptions do not get the argument data that
        // the catch attaches.
        if (createdUtc != null && createdUtc.Value.Kind != DateTimeKind.Utc)
        {
            // The message names the partition by code and description. A null description
            // interpolates as an empty string, leaving nothing after the dash.
            throw new DraritixSystemException(owner, executionOptions, "itgenptn008", $"The creation date of partition '{code} - {description}' is not UTC.");
        }

        // The server move date follows the same Kind rule, with its own error code, so both dates
        // can be compared as UTC without conversion later.
        if (companyServerMoveDateUtc != null && companyServerMoveDateUtc.Value.Kind != DateTimeKind.Utc)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenptn009", $"The server move date of partition '{code} - {description}' is not UTC.");
        }

        // Everything from here through the final trace is wrapped, including the country checks
        // and the Code setter. Any exception raised there, validation or otherwise, is enriched in
        // the catch and then rethrown.
        try
        {
            // The HasIccWarrant check comes before the service-area lookup, so a company country
            // that fails both throws itgenptn003 and never reaches the trace below. A null or
            // empty company country skips both company checks entirely.
            if (!String.IsNullOrEmpty(companyCountry)
                && CountryInfo.HasIccWarrant(owner, executionOptions, companyCountry))
            {
                // The user message is a translated template filled with the country through
                // StringifyFormat.FormatSafe, and the hint has its own translation key. Name, code
                // and the main company fields go along as structured parameters so the failing
                // record can be found.
                throw new ValidationException(owner, executionOptions, "itgenptn003", StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_ptn003_msg_par1"), companyCountry), TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_ptn003_hint"), naturalKey: name, partitionCode: code, parameter1: companyName, parameter2: companyAddressLine1, parameter3: companyCity, parameter4: companyCoCNumber, parameter5: companyWebSite);
            }

            // A company country outside the service area mapping is only traced, at
            // LoggingLevel.Failure, and construction continues. The owner company country gets the
            // stricter treatment at 131.
            if (!String.IsNullOrEmpty(companyCountry)
                && !CountryInfo.ServiceAreaCountriesMapping.TryGetValue(companyCountry, out _))
            {
                const LoggingLevel loggingLevel = LoggingLevel.Failure;

                string userMessage =
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_ptn004_msg_par1"), companyCountry);

                // The trace carries the partition name and code plus the main company fields, with
                // the unmapped country itself as parameter7, so the log line can be matched to its
                // source record without stopping the load.
                DraritixTrace.WriteLine(owner, executionOptions, userMessage, "itgenptn006", loggingLevel, value: name, code: code, name: companyName, parameter1: companyAddressLine1, parameter2: companyAddressLine2, parameter3: companyCity, parameter4: companyCoCNumber, parameter5: companyWebSite, parameter6: companyEmailAddress, parameter7: companyCountry, parameter8: companyVatNumber);
            }

            // The owner company gets the same warrant check as the company, under its own error
            // code itgenptn002. It fills the exception with owner-company fields instead of
            // company fields.
            if (!String.IsNullOrEmpty(ownerCompanyCountry)
                && CountryInfo.HasIccWarrant(owner, executionOptions, ownerCompanyCountry))
            {
                throw new ValidationException(owner, executionOptions, "itgenptn002", StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_ptn002_msg_par1"), ownerCompanyCountry), TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_ptn002_hint"), naturalKey: ownerCompanyName, partitionCode: code, parameter1: ownerCompanyAddressLine1, parameter2: ownerCompanyCity, parameter3: ownerCompanyCocNumber, parameter4: ownerCompanyEmailAddress, parameter5: ownerCompanyVatNumber);
            }

            if (!String.IsNullOrEmpty(ownerCompanyCountry)
                && !CountryInfo.ServiceAreaCountriesMapping.TryGetValue(ownerCompanyCountry, out _))
            {
                string userMessage =
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_ptn005_msg_par1"), ownerCompanyCountry);

                string hint = TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_ptn005_hint");

                // The hint comes from a separate translation key. The exception carries the
                // owner-company name, first address line, city, CoC number, email and VAT number,
                // so the record can be located.
                throw new ValidationException(owner, executionOptions, "itgenptn005", userMessage, hint, naturalKey: ownerCompanyName, partitionCode: code, parameter1: ownerCompanyAddressLine1, parameter2: ownerCompanyCity, parameter3: ownerCompanyCocNumber, parameter4: ownerCompanyEmailAddress, parameter5: ownerCompanyVatNumber);
            }

            // Assignment goes through the property setters. Company and identity strings are
            // passed through MemoryUtility.StringInternOptional on the way in, and an empty code
            // throws here, still inside the try, where the catch can attach the arguments.
            AllowWrite = allowWrite;
            // Code is assigned before SetIsSelected below, so the selection trace written there
            // already shows the code.
            Code = code;
            Description = description;
            // FirstUseDateUtc and IsUsed start cleared. After construction only code in the same
            // assembly can set them, through their internal setters.
            FirstUseDateUtc = null;
            ForcedLabel = forcedLabel;
            ForcedSuperTip = forcedSuperTip;
            IsActive = isActive;
            IsArchived = isArchived;
            // Called as a method rather than a plain field write so this first call stamps
            // SelectedLastModifiedUtc with origin itgenptn013, plus the matching set or unset
            // time. No collection is attached yet, so no registration happens here; SetDataSource
            // registers the partition later if it is selected.
            SetIsSelected(owner, executionOptions, isSelected, "itgenptn013");
            IsSelectedByDefault = isSelectedByDefault;
            IsUsed = false;
            MasterRollup = masterRollup;
            Name = name;
            Rollup = rollup;
            ShortName = shortName;

            // The owner-company properties have plain private setters, so these values are stored
            // exactly as given, without interning.
            OwnerCompanyAddressLine1 = ownerCompanyAddressLine1;
            OwnerCompanyAddressLine2 = ownerCompanyAddressLine2;
            OwnerCompanyAddressLine3 = ownerCompanyAddressLine3;
            OwnerCompanyBic = ownerCompanyBicCode;
            OwnerCompanyCity = ownerCompanyCity;
            OwnerCompanyCocNumber = ownerCompanyCocNumber;
            OwnerCompanyCode = ownerCompanyCode;
            OwnerCompanyCountry = ownerCompanyCountry;
            OwnerCompanyCurrencyCode = ownerCompanyCurrencyCode;
            OwnerCompanyEmailAddress = ownerCompanyEmailAddress;
            OwnerCompanyGlnNumber = ownerCompanyGlnNumber;
            OwnerCompanyGuid = ownerCompanyGuid;
            OwnerCompanyIbanNumber = ownerCompanyIbanNumber;
            OwnerCompanyId = ownerCompanyId;
            OwnerCompanyLegalForm = ownerCompanyLegalForm;
            OwnerCompanyName = ownerCompanyName;
            OwnerCompanyPaypalIdentifier = ownerCompanyPaypalIdentifier;
            OwnerCompanyPhone = ownerCompanyPhone;
            OwnerCompanyRsinNumber = ownerCompanyRsinNumber;
            OwnerCompanySbiCode = ownerCompanySbiCode;
            OwnerCompanySiretNumber = ownerCompanySiretNumber;
            OwnerCompanyVatNumber = ownerCompanyVatNumber;
            OwnerCompanyWageTaxNumber = ownerCompanyWageTaxNumber;
            OwnerCompanyWebSite = ownerCompanyWebSite;
            OwnerCompanyPostalCode = ownerCompanyPostalCode;

            // Each company string goes through a setter that calls
            // MemoryUtility.StringInternOptional. CompanyServerMoveDateUtc is stored unchanged.
            CompanyAddressLine1 = companyAddressLine1;
            CompanyAddressLine2 = companyAddressLine2;
            CompanyAddressLine3 = companyAddressLine3;
            CompanyBicCode = companyBicCode;
            CompanyCity = companyCity;
            CompanyCoCNumber = companyCoCNumber;
            CompanyCountry = companyCountry;
            CompanyCurrencyCode = companyCurrencyCode;
            CompanyEmailAddress = companyEmailAddress;
            CompanyGlnNumber = companyGlnNumber;
            CompanyIbanNumber = companyIbanNumber;
            CompanyId = companyId;
            CompanyLegalForm = companyLegalForm;
            CompanyName = companyName;
            CompanyPaypalIdentifier = companyPaypalIdentifier;
            CompanyPhone = companyPhone;
            CompanyPostalCode = companyPostalCode;
            CompanyRsinNumber = companyRsinNumber;
            CompanyServerMoveDateUtc = companyServerMoveDateUtc;
            CompanyState = companyState;
            CompanyTradenames = companyTradenames;
            CompanyTwitterAccount = companyTwitterAccount;
            CompanyVatNumber = companyVatNumber;
            CompanyWageTaxNumber = companyWageTaxNumber;
            CompanyWebSite = companyWebSite;

            CreatedUtc = createdUtc;
            ModifiedUtc = modifiedUtc;
            // A missing tag list becomes a new empty list. Tags is therefore never null after
            // construction, and GetSuperTip can call Any() on it without a null check.
            Tags = tagValues ?? [];

            // Without supplied statistics, a PartitionStatistics built from four nulls is used.
            // Statistics therefore starts non-null, even though its type allows null and its
            // public setter can clear it later.
            if (partitionStatistics == null)
            {
                Statistics = new PartitionStatistics(owner, executionOptions, null, null, null, null);
            }
            else
            {
                Statistics = partitionStatistics;
            }

            // Written only after every assignment succeeded, so a Debug record here means the
            // instance was fully built. It shows the stored selection flag and the archive state,
            // not the arguments.
            DraritixTrace.WriteLine(owner, executionOptions, $"Registered partition '{Code}' for '{Name}' ({OwnerCompanyName}, {CompanyCountry}, {_isSelected}, {IsArchived})", "itgenptn015", LoggingLevel.Debug, code: Code);
        }
        catch (Exception ex)
        {
            // The arguments are recorded rather than the properties, because the failure may have
            // happened before the properties were assigned. The keys follow the pattern
            // "draritix-partition-…".
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-allow-write", allowWrite);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-code", code);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-description", description);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-is-active", isActive);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-is-archived", isArchived);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-is-selected", isSelected);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-master-rollup", masterRollup);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-name", name);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-name-short", shortName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-rollup", rollup);

            // The company values recorded here leave out the BIC, currency code, GLN, legal form,
            // PayPal, trade names, id and server move date. AddExceptionProperties covers those
            // from the stored properties.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-address-line-1", companyAddressLine1);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-address-line-2", companyAddressLine2);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-address-line-3", companyAddressLine3);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-city", companyCity);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-coc-number", companyCoCNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-country", companyCountry);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-email-address", companyEmailAddress);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-iban-number", companyIbanNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-name", companyName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-phone", companyPhone);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-postal-code", companyPostalCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-rsin-number", companyRsinNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-state", companyState);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-twitter-account", companyTwitterAccount);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-vat-number", companyVatNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-wage-tax-number", companyWageTaxNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-company-web-site", companyWebSite);

            // Every owner-company argument is recorded except the GUID; AddExceptionProperties
            // includes that one.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-address-line-1", ownerCompanyAddressLine1);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-address-line-2", ownerCompanyAddressLine2);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-address-line-3", ownerCompanyAddressLine3);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-bic", ownerCompanyBicCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-currency-code", ownerCompanyCurrencyCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-city", ownerCompanyCity);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-coc-number", ownerCompanyCocNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-gln-number", ownerCompanyGlnNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-iban", ownerCompanyIbanNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-code", ownerCompanyCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-country", ownerCompanyCountry);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-email-address", ownerCompanyEmailAddress);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-id", ownerCompanyId);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-legal-form", ownerCompanyLegalForm);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-paypal-identifier", ownerCompanyPaypalIdentifier);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-rsin-number", ownerCompanyRsinNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-siret-number", ownerCompanySiretNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-wage-tax-number", ownerCompanyWageTaxNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-name", ownerCompanyName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-phone", ownerCompanyPhone);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-postal-code", ownerCompanyPostalCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-sbi-code", ownerCompanySbiCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-vat-number", ownerCompanyVatNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-owner-company-web-site", ownerCompanyWebSite);

            // A bare throw rethrows the same exception with its original stack trace. Callers see
            // the validation or setter failure itself, now carrying the extra data entries.
            throw;
        }
    }

    /// <summary>
    /// A new value is assigned per instance by the field initializer, which runs before the
    /// constructor body. It tells apart instances that share a code, for example in the
    /// selection-change trace.
    /// </summary>
    private readonly Guid _objectId = Guid.NewGuid();

    public Guid ObjectId { get => _objectId; }

    private string? _code;

    /// <summary>
    /// MemberNotNull tells the compiler that _code is non-null once this property's accessor has
    /// run. The getter returns the field with a null-forgiving operator.
    /// </summary>
    [MemberNotNull(nameof(_code))]
    public string Code
    {
        get => _code!;
        set
        {
            // Null and empty are rejected. Whitespace-only text passes, because
            // String.IsNullOrEmpty does not trim.
            if (String.IsNullOrEmpty(value))
            {
                // The setter has no caller context, so it builds an automatic GlobalState and
                // default options only to raise and translate the error.
                GlobalState owner = GlobalState.ForAuto();
                ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);
                throw new ValidationException(owner, executionOptions, "itgenptn001", TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ptn001_user_message"), TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ptn001_hint"));
            }

            _code = MemoryUtility.StringInternOptional(value, true);
        }
    }

    private string? _shortName;

    /// <summary>
    /// ShortName, Rollup, MasterRollup, Name and Description share one pattern: a nullable backing
    /// field and a protected setter that passes the value through
    /// MemoryUtility.StringInternOptional. Subclasses may change these values; outside callers
    /// cannot.
    /// </summary>
    public string? ShortName
    {
        get { return _shortName; }
        protected set { _shortName = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _rollup;

    public string? Rollup
    {
        get { return _rollup; }
        protected set { _rollup = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _masterRollup;

    public string? MasterRollup
    {
        get { return _masterRollup; }
        protected set { _masterRollup = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _name;

    /// <summary>
    /// Name is typed non-null but its backing field is nullable. The getter's null-forgiving
    /// operator only silences the compiler; it does not supply a value.
    /// </summary>
    public string Name
    {
        get { return _name!; }
        protected set { _name = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _description;

    public string? Description
    {
        get { return _description; }
        protected set { _description = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyName;

    /// <summary>
    /// The company properties from here follow the same protected, interning pattern. City and
    /// country feed GetSuperTip, as do the RSIN, CoC, VAT and wage tax numbers and the web site,
    /// each on its own line.
    /// </summary>
    public string? CompanyName
    {
        get { return _companyName; }
        protected set { _companyName = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyAddressLine1;

    public string? CompanyAddressLine1
    {
        get { return _companyAddressLine1; }
        protected set { _companyAddressLine1 = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyAddressLine2;

    public string? CompanyAddressLine2
    {
        get { return _companyAddressLine2; }
        protected set { _companyAddressLine2 = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyAddressLine3;

    public string? CompanyAddressLine3
    {
        get { return _companyAddressLine3; }
        protected set { _companyAddressLine3 = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyCity;

    public string? CompanyCity
    {
        get { return _companyCity; }
        protected set { _companyCity = MemoryUtility.StringInternOptional(value, true); }
    }

    // New in version 21.11.0.0.

    private string? _companyState;

    public string? CompanyState
    {
        get { return _companyState; }
        protected set { _companyState = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyPhone;

    public string? CompanyPhone
    {
        get { return _companyPhone; }
        protected set { _companyPhone = MemoryUtility.StringInternOptional(value, true); }
    }

    private DateTime? _createdUtc;

    /// <summary>
    /// CreatedUtc, ModifiedUtc and CompanyServerMoveDateUtc are stored without conversion. The
    /// constructor has already required a Utc Kind for the creation and server-move dates.
    /// </summary>
    public DateTime? CreatedUtc
    {
        get { return _createdUtc; }
        protected set { _createdUtc = value; }
    }

    private DateTime? _modifiedUtc;

    public DateTime? ModifiedUtc
    {
        get { return _modifiedUtc; }
        protected set { _modifiedUtc = value; }
    }

    // New in version 21.23.0.0.
    private string? _companyCountry;

    /// <summary>
    /// The country checks live only in the constructor, so a later assignment through this
    /// protected setter does not repeat the HasIccWarrant or service-area checks.
    /// </summary>
    public string? CompanyCountry
    {
        get { return _companyCountry; }
        protected set { _companyCountry = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyPostalCode;

    public string? CompanyPostalCode
    {
        get { return _companyPostalCode; }
        protected set { _companyPostalCode = MemoryUtility.StringInternOptional(value, true); }
    }

    // New in version 27.1.0.0.
    private DateTime? _companyServerMoveDateUtc;

    public DateTime? CompanyServerMoveDateUtc
    {
        get { return _companyServerMoveDateUtc; }
        protected set { _companyServerMoveDateUtc = value; }
    }

    private string? _companyCoCNumber;

    public string? CompanyCoCNumber
    {
        get { return _companyCoCNumber; }
        protected set { _companyCoCNumber = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyVatNumber;

    public string? CompanyVatNumber
    {
        get { return _companyVatNumber; }
        protected set { _companyVatNumber = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyWebSite;

    public string? CompanyWebSite
    {
        get { return _companyWebSite; }
        protected set { _companyWebSite = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyEmailAddress;

    public string? CompanyEmailAddress
    {
        get { return _companyEmailAddress; }
        protected set { _companyEmailAddress = MemoryUtility.StringInternOptional(value, true); }
    }

    // New in version 27.1.0.0.

    private string? _companyBicCode;

    /// <summary>
    /// BIC, currency code, GLN number, id, legal form, PayPal identifier and trade names follow the
    /// same pattern. Among this class's methods, only AddExceptionProperties reads them.
    /// </summary>
    public string? CompanyBicCode
    {
        get { return _companyBicCode; }
        protected set { _companyBicCode = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyCurrencyCode;

    public string? CompanyCurrencyCode
    {
        get { return _companyCurrencyCode; }
        protected set { _companyCurrencyCode = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyGlnNumber;

    public string? CompanyGlnNumber
    {
        get { return _companyGlnNumber; }
        protected set { _companyGlnNumber = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyId;

    public string? CompanyId
    {
        get { return _companyId; }
        protected set { _companyId = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyLegalForm;

    public string? CompanyLegalForm
    {
        get { return _companyLegalForm; }
        protected set { _companyLegalForm = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyPaypalIdentifier;

    public string? CompanyPaypalIdentifier
    {
        get { return _companyPaypalIdentifier; }
        protected set { _companyPaypalIdentifier = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyTradenames;

    public string? CompanyTradenames
    {
        get { return _companyTradenames; }
        protected set { _companyTradenames = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyIbanNumber;

    public string? CompanyIbanNumber
    {
        get { return _companyIbanNumber; }
        protected set { _companyIbanNumber = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyWageTaxNumber;

    public string? CompanyWageTaxNumber
    {
        get { return _companyWageTaxNumber; }
        protected set { _companyWageTaxNumber = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyRsinNumber;

    public string? CompanyRsinNumber
    {
        get { return _companyRsinNumber; }
        protected set { _companyRsinNumber = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _companyTwitterAccount;

    public string? CompanyTwitterAccount
    {
        get { return _companyTwitterAccount; }
        protected set { _companyTwitterAccount = MemoryUtility.StringInternOptional(value, true); }
    }

    /// <summary>
    /// Indication if the partition would be operational.
    /// If archived, values may still be visible in the optional query-feature.
    /// </summary>
    public bool IsActive { get; private set; }

    /// <summary>
    /// Archived means 'discontinued', 'invisible'.
    /// </summary>
    public bool IsArchived { get; private set; }

    /// <summary>
    /// Returns the label for optimal display to customers.
    /// </summary>
    public string Label
    {
        // The label is rebuilt on every read rather than cached. A forced label wins outright;
        // otherwise the branches below choose between the name, the bare code and a composed form.
        get
        {
            if (_forcedLabel != null)
            {
                return _forcedLabel;
            }

            bool isCodeEmpty = String.IsNullOrEmpty(Code);
            bool isNameEmpty = String.IsNullOrEmpty(Name);
            bool isShortNameEmpty = String.IsNullOrEmpty(ShortName);

            if (isCodeEmpty && isShortNameEmpty)
            {
                // This is sort of a wildcard. Prefer showing longest name.

                return Name;
            }

            // With neither name nor short name, the bare code is returned, for example "A1".
            if (isNameEmpty && isShortNameEmpty)
            {
                return Code;
            }

            // The composed form is the code, then " - " and the name when present, then the short
            // name in parentheses when present. Code A1, name Main and short name M give "A1 -
            // Main (M)"; with an empty name the result is "A1 (M)"; with an empty short name it is
            // "A1 - Main".
            StringBuilder labelBuilder = new StringBuilder(128);
            labelBuilder.Append(Code);

            if (!isNameEmpty)
            {
                labelBuilder.Append(" - ");
                labelBuilder.Append(Name);
            }

            if (!isShortNameEmpty)
            {
                labelBuilder.Append(" (");
                labelBuilder.Append(ShortName);
                labelBuilder.Append(')');
            }

            // Each read builds a new string and passes it through StringInternOptional. The
            // null-forgiving operator asserts that the result is non-null.
            return MemoryUtility.StringInternOptional(labelBuilder.ToString(), true)!;
        }
    }

    private string? _forcedLabel;

    /// <summary>
    /// ForcedLabel and ForcedSuperTip are private and assigned only by the constructor, so a forced
    /// text cannot be changed after construction.
    /// </summary>
    private string? ForcedLabel
    {
        get { return _forcedLabel; }
        set { _forcedLabel = MemoryUtility.StringInternOptional(value, true); }
    }

    private string? _superTip;
    private string? ForcedSuperTip
    {
        get { return _superTip; }
        set { _superTip = MemoryUtility.StringInternOptional(value, true); }
    }

    /// <summary>
    /// Returns the forced super tip when one was given. Otherwise it builds a new multi-line text
    /// on each call and does not store it, so later changes to company fields or tags show up on
    /// the next call.
    /// </summary>
    public string GetSuperTip(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (_superTip != null)
        {
            return _superTip;
        }

        StringBuilder stringBuilder = new StringBuilder(256);

        // Each item is added with AppendSeparated and Environment.NewLine as the separator. The
        // order is: label, city (with the country in parentheses when both exist), registration
        // and tax numbers, web site, tag labels, then the owner company name. Example: label "A1 -
        // Main", city Town and country NL give "A1 - Main", a new line, then "Town (NL)".
        stringBuilder.Append(Label);

        stringBuilder.AppendSeparated(CompanyCity, Environment.NewLine);

        if (!String.IsNullOrEmpty(CompanyCountry))
        {
            // The country shares the city's line in parentheses only when a city is present;
            // otherwise it goes on its own line.
            if (!String.IsNullOrEmpty(CompanyCity))
            {
                stringBuilder.Append(" (");
                stringBuilder.Append(CompanyCountry);
                stringBuilder.Append(')');
            }
            else
            {
                stringBuilder.AppendSeparated(CompanyCountry, Environment.NewLine);
            }
        }

        stringBuilder.AppendSeparated(CompanyRsinNumber, Environment.NewLine);
        stringBuilder.AppendSeparated(CompanyCoCNumber, Environment.NewLine);
        stringBuilder.AppendSeparated(CompanyVatNumber, Environment.NewLine);
        stringBuilder.AppendSeparated(CompanyWageTaxNumber, Environment.NewLine);
        stringBuilder.AppendSeparated(CompanyWebSite, Environment.NewLine);

        if (Tags.Any())
        {
            // Sorting a copy leaves the stored Tags order untouched. Tags are ordered by
            // SequenceNumber, and Comparer<int?>.Default places null numbers before any number.
            // Ties are broken by DomainCode with the default string comparer, which is
            // culture-sensitive.
            List<PartitionTag> sortableTags = new List<PartitionTag>(Tags);
            sortableTags.Sort((t1, t2) =>
            {
                int result = Comparer<int?>.Default.Compare(t1.SequenceNumber, t2.SequenceNumber);
                return result == 0 ? Comparer<string>.Default.Compare(t1.DomainCode, t2.DomainCode) : result;
            });

            // The tag labels are joined with new lines through StringifyFormat.JoinNull, and the
            // joined text is appended as one block.
            stringBuilder.AppendSeparated(
                StringifyFormat.JoinNull(
                    Environment.NewLine,
                    sortableTags
                        .Select(t => t.GetLabel(owner, executionOptions))), Environment.NewLine);
        }

        // The owner company name is appended after everything else, including the tags.
        stringBuilder.AppendSeparated(OwnerCompanyName, Environment.NewLine);

        return stringBuilder.ToString();
    }

    /// <summary>
    /// These four properties record selection history and are written only by SetIsSelected: the
    /// time of the last change with its origin code, and the last times the flag was set and unset.
    /// </summary>
    public DateTime? SelectedLastModifiedUtc { get; private set; }

    public string? SelectedLastModifiedOriginCode { get; private set; }

    public DateTime? SelectedLastSetUtc { get; private set; }

    public DateTime? SelectedLastUnsetUtc { get; private set; }

    private bool _isSelected;

    /// <summary>
    /// Returns the flag maintained by SetIsSelected, which the constructor and every later change
    /// write.
    /// </summary>
    public bool GetIsSelected(GlobalState owner, ExecutionOptions executionOptions)
    {
        return _isSelected;
    }

    /// <summary>
    /// All timestamps stamped in one call share a single DateTime.UtcNow read. A timestamp is
    /// updated on a real change, or on the first call that finds it empty, so the constructor's
    /// call gives every partition a last-modified time. Example: going from false to true stamps
    /// the last-modified and last-set times, writes a trace and registers the partition with the
    /// collection; a second call with true changes nothing.
    /// </summary>
    public void SetIsSelected(GlobalState owner, ExecutionOptions executionOptions, bool value, string originCode)
    {
        DateTime utcNow = DateTime.UtcNow;

        if (value != _isSelected || !SelectedLastModifiedUtc.HasValue)
        {
            SelectedLastModifiedUtc = utcNow;
            SelectedLastModifiedOriginCode = originCode;
        }

        if (value)
        {
            if (value != _isSelected || !SelectedLastSetUtc.HasValue)
            {
                SelectedLastSetUtc = utcNow;
            }
        }

        if (!value)
        {
            if (value != _isSelected || !SelectedLastUnsetUtc.HasValue)
            {
                SelectedLastUnsetUtc = utcNow;
            }
        }

        // The flag is written before the collection is touched, so any GetIsSelected check the
        // collection makes during registration or deregistration sees the new value.
        if (value != _isSelected)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Change selection of partition '{Code}' from {_isSelected} to {value}.", "itgenptn014", LoggingLevel.Debug, value: ObjectId.ToString(), code: Code, name: originCode);

            _isSelected = value;

            // With no collection attached, as during construction, only the flag changes. The
            // Contains checks stop a partition from being registered twice or deregistered when it
            // is not in the selected set.
            PartitionCollection? partitions = GetDataSource(owner, executionOptions);

            if (partitions != null)
            {
                if (value)
                {
                    if (!partitions.SelectedPartitions.Contains(this))
                    {
                        partitions.RegisterForSelection(owner, executionOptions, this);
                    }
                }
                else
                {
                    if (partitions.SelectedPartitions.Contains(this))
                    {
                        partitions.DeregisterForSelection(owner, executionOptions, this);
                    }
                }
            }
        }
    }

    private bool _allowWrite;

    /// <summary>
    /// Is the partition associated with the user towards the current data source?
    /// </summary>
    public bool AllowWrite
    {
        // A plain stored flag; nothing in this class reacts when it changes.
        get { return _allowWrite; }
        set { _allowWrite = value; }
    }

    /// <summary>
    /// Indicates if this partition should be used by default.
    /// 
    /// A data source may have no partitions selected by default. Depending on the application, this may require partition selection, optionally to be filled through persistence.
    /// </summary>
    public bool IsSelectedByDefault
    {
        // Stored as given. Neither the constructor's selection step nor SetIsSelected reads it, so
        // it does not select the partition on its own.
        get { return _isSelectedByDefault; }
        set { _isSelectedByDefault = value; }
    }
    private bool _isSelectedByDefault;

    /// <summary>
    /// Is the partition used in a transaction? When yes, it's no longer modiafiable.
    /// </summary>
    public bool IsUsed
    {
        // Cleared by the constructor. Only code in this assembly can change it, through the
        // internal setter.
        get { return _isUsed; }
        internal set { _isUsed = value; }
    }
    private bool _isUsed;

    /// <summary>
    /// First time in current process used on UTC.
    /// This date is useful for bulkoperations which shall commit per partition use.
    /// </summary>
    public DateTime? FirstUseDateUtc
    {
        get { return _firstUseDateUtc; }
        internal set { _firstUseDateUtc = value; }
    }
    private DateTime? _firstUseDateUtc;

    /// <summary>
    /// The setter is private and the constructor is its only caller, but the list itself can still
    /// be changed in place. GetSuperTip reads whatever the list holds at call time.
    /// </summary>
    public List<PartitionTag> Tags { get; private set; }

    public PartitionStatistics? Statistics { get; set; }

    // New in version 21.23.0.0.

    private string? _ownerCompanyCode;

    /// <summary>
    /// OwnerCompanyCode and OwnerCompanyName are typed non-null but keep whatever the constructor
    /// received, which defaults to null. The null-forgiving getters do not supply a value.
    /// </summary>
    public string OwnerCompanyCode
    {
        get { return _ownerCompanyCode!; }
        private set { _ownerCompanyCode = value; }
    }

    /// <summary>
    /// The owner-company properties have private setters without interning and are filled only by
    /// the constructor, so they stay as constructed.
    /// </summary>
    private Guid? _ownerCompanyGuid;

    public Guid? OwnerCompanyGuid
    {
        get { return _ownerCompanyGuid; }
        private set { _ownerCompanyGuid = value; }
    }

    private string? _ownerCompanyId;

    public string? OwnerCompanyId
    {
        get { return _ownerCompanyId; }
        private set { _ownerCompanyId = value; }
    }

    private string? _ownerCompanyName;

    public string OwnerCompanyName
    {
        get { return _ownerCompanyName!; }
        private set { _ownerCompanyName = value; }
    }

    private string? _ownerCompanyCountry;

    public string? OwnerCompanyCountry
    {
        get { return _ownerCompanyCountry; }
        private set { _ownerCompanyCountry = value; }
    }

    private string? _ownerCompanyVatNumber;

    public string? OwnerCompanyVatNumber
    {
        get { return _ownerCompanyVatNumber; }
        private set { _ownerCompanyVatNumber = value; }
    }

    private string? _ownerCompanyWageTaxNumber;

    public string? OwnerCompanyWageTaxNumber
    {
        get { return _ownerCompanyWageTaxNumber; }
        private set { _ownerCompanyWageTaxNumber = value; }
    }

    private string? _ownerCompanyCocNumber;

    public string? OwnerCompanyCocNumber
    {
        get { return _ownerCompanyCocNumber; }
        private set { _ownerCompanyCocNumber = value; }
    }

    private string? _ownerCompanyIbanNumber;

    public string? OwnerCompanyIbanNumber
    {
        get { return _ownerCompanyIbanNumber; }
        private set { _ownerCompanyIbanNumber = value; }
    }

    private string? _ownerCompanyPhone;

    public string? OwnerCompanyPhone
    {
        get { return _ownerCompanyPhone; }
        private set { _ownerCompanyPhone = value; }
    }

    private string? _ownerCompanyAddressLine1;

    public string? OwnerCompanyAddressLine1
    {
        get { return _ownerCompanyAddressLine1; }
        private set { _ownerCompanyAddressLine1 = value; }
    }

    private string? _ownerCompanyAddressLine2;

    public string? OwnerCompanyAddressLine2
    {
        get { return _ownerCompanyAddressLine2; }
        private set { _ownerCompanyAddressLine2 = value; }
    }

    private string? _ownerCompanyAddressLine3;

    public string? OwnerCompanyAddressLine3
    {
        get { return _ownerCompanyAddressLine3; }
        private set { _ownerCompanyAddressLine3 = value; }
    }

    private string? _ownerCompanyBic;

    public string? OwnerCompanyBic
    {
        get { return _ownerCompanyBic; }
        private set { _ownerCompanyBic = value; }
    }

    private string? _ownerCompanyGlnNumber;

    public string? OwnerCompanyGlnNumber
    {
        get { return _ownerCompanyGlnNumber; }
        private set { _ownerCompanyGlnNumber = value; }
    }

    private string? _ownerCompanyCurrencyCode;

    public string? OwnerCompanyCurrencyCode
    {
        get { return _ownerCompanyCurrencyCode; }
        private set { _ownerCompanyCurrencyCode = value; }
    }

    private string? _ownerCompanySbiCode;

    public string? OwnerCompanySbiCode
    {
        get { return _ownerCompanySbiCode; }
        private set { _ownerCompanySbiCode = value; }
    }

    private string? _ownerCompanyLegalForm;

    public string? OwnerCompanyLegalForm
    {
        get { return _ownerCompanyLegalForm; }
        private set { _ownerCompanyLegalForm = value; }
    }

    private string? _ownerCompanyRsinNumber;

    public string? OwnerCompanyRsinNumber
    {
        get { return _ownerCompanyRsinNumber; }
        private set { _ownerCompanyRsinNumber = value; }
    }

    private string? _ownerCompanyPaypalIdentifier;

    public string? OwnerCompanyPaypalIdentifier
    {
        get { return _ownerCompanyPaypalIdentifier; }
        private set { _ownerCompanyPaypalIdentifier = value; }
    }

    private string? _ownerCompanySiretNumber;

    public string? OwnerCompanySiretNumber
    {
        get { return _ownerCompanySiretNumber; }
        private set { _ownerCompanySiretNumber = value; }
    }

    private string? _ownerCompanyEmailAddress;

    public string? OwnerCompanyEmailAddress
    {
        get { return _ownerCompanyEmailAddress; }
        private set { _ownerCompanyEmailAddress = value; }
    }

    private string? _ownerCompanyPostalCode;

    public string? OwnerCompanyPostalCode
    {
        get { return _ownerCompanyPostalCode; }
        private set { _ownerCompanyPostalCode = value; }
    }

    private string? _ownerCompanyWebSite;

    public string? OwnerCompanyWebSite
    {
        get { return _ownerCompanyWebSite; }
        private set { _ownerCompanyWebSite = value; }
    }

    private string? _ownerCompanyCity;

    public string? OwnerCompanyCity
    {
        get { return _ownerCompanyCity; }
        private set { _ownerCompanyCity = value; }
    }

    /// <summary>
    /// The attached collection, which is null until SetDataSource runs. SetIsSelected reads it
    /// through GetDataSource to keep the collection's selected set in step with the flag.
    /// </summary>
    PartitionCollection? _partitions;
    private PartitionCollection? GetDataSource(GlobalState owner, ExecutionOptions executionOptions)
    {
        return _partitions;
    }

    /// <summary>
    /// Attaching a collection registers a partition that is already selected, which covers
    /// selections made by the constructor before any collection existed. Passing null only clears
    /// the reference and makes no call on any collection.
    /// </summary>
    internal void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, PartitionCollection value)
    {
        _partitions = value;

        if (value != null && _isSelected)
        {
            value.RegisterForSelection(owner, executionOptions, this);
        }
    }

    /// <summary>
    /// Returns Label, so debuggers and string formatting show the same text as the display label,
    /// forced or composed.
    /// </summary>
    public override string ToString()
    {
        return Label;
    }

    /// <summary>
    /// Adds the current property values to the exception data. The prefix is joined directly to
    /// each key, so it must end with its own separator. Example: prefix "draritix-partition-" gives
    /// the key "draritix-partition-name".
    /// </summary>
    public void AddExceptionProperties(GlobalState owner, ExecutionOptions executionOptions, Exception ex, string prefix)
    {
        // Dates are written as invariant 17-digit strings in the format yyyyMMddHHmmssfff, from
        // year down to milliseconds. A null date passes null.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "created-utc", CreatedUtc?.ToString("yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "description", Description);
        // Label is computed at call time, so the data shows the forced label if there is one, and
        // the composed label otherwise.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "label", Label);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "modified-utc", ModifiedUtc?.ToString("yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "name", Name);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "short-name", ShortName);

        // Unlike the constructor's catch, which records raw arguments, this reads the stored
        // properties. It therefore also covers the bank, currency, legal form, trade name, id and
        // server-move fields.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-address-line-1", CompanyAddressLine1);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-address-line-2", CompanyAddressLine2);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-address-line-3", CompanyAddressLine3);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-bic", CompanyBicCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-city", CompanyCity);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-coc-number", CompanyCoCNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-country", CompanyCountry);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-currency-code", CompanyCurrencyCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-email-address", CompanyEmailAddress);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-gln-number", CompanyGlnNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-iban-number", CompanyIbanNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-id", CompanyId);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-legal-form", CompanyLegalForm);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-name", CompanyName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-paypal-id", CompanyPaypalIdentifier);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-phone", CompanyPhone);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-postal-code", CompanyPostalCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-rsin-number", CompanyRsinNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-server-move", CompanyServerMoveDateUtc?.ToString("yyyyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-state", CompanyState);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-tradenames", CompanyTradenames);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-twitter-account", CompanyTwitterAccount);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-vat-number", CompanyVatNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-wage-tax-number", CompanyWageTaxNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "company-web-site", CompanyWebSite);

        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-address-line-1", OwnerCompanyAddressLine1);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-address-line-2", OwnerCompanyAddressLine2);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-address-line-3", OwnerCompanyAddressLine3);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-bic", OwnerCompanyBic);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-currency-code", OwnerCompanyCurrencyCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-city", OwnerCompanyCity);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-coc-number", OwnerCompanyCocNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-iban", OwnerCompanyIbanNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-gln-number", OwnerCompanyGlnNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-code", OwnerCompanyCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-country", OwnerCompanyCountry);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-email-address", OwnerCompanyEmailAddress);
        // The owner company GUID is passed as the nullable Guid value itself, not formatted as a
        // string like the dates.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-guid", OwnerCompanyGuid);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-id", OwnerCompanyId);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-legal-form", OwnerCompanyLegalForm);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-paypal-identifier", OwnerCompanyPaypalIdentifier);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-rsin-number", OwnerCompanyRsinNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-siret-number", OwnerCompanySiretNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-wage-tax-number", OwnerCompanyWageTaxNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-name", OwnerCompanyName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-phone", OwnerCompanyPhone);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-postal-code", OwnerCompanyPostalCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-sbi-code", OwnerCompanySbiCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-vat-number", OwnerCompanyVatNumber);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, prefix + "owner-company-web-site", OwnerCompanyWebSite);
    }
}
