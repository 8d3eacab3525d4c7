using System;
using System.Collections.Generic;

namespace Draritix.Data
{
    /// <summary>
    /// Identifies the current application launch context.
    /// </summary>
    public sealed class AppStoreContext
    {
        /// <summary>
        /// Unique application identifier.
        /// </summary>
        public Guid ApplicationUid
        {
            get; set;
        }

        /// <summary>
        /// Human-readable application code.
        /// </summary>
        public string ApplicationCode
        {
            get; set;
        }

        /// <summary>
        /// Code of the selected release, or null when none is selected.
        /// </summary>
        public string ReleaseCode
        {
            // No default is assigned, so a newly constructed context already has a null release
            // code. That is the same value as "none selected", so an unset code and an explicit
            // absence look alike.
            get; set;
        }

        /// <summary>
        /// URL of the Draritix Cloud instance used by the launch context.
        /// </summary>
        public string CloudUrl
        {
            // Stored as a string rather than a Uri, so nothing checks at assignment that the value
            // is a well-formed address.
            get; set;
        }

        /// <summary>
        /// Unique installation identifier.
        /// </summary>
        public Guid InstallationUid
        {
            get; set;
        }

        /// <summary>
        /// Unique user identifier.
        /// </summary>
        public Guid UserUid
        {
            get; set;
        }

        /// <summary>
        /// Full user name.
        /// </summary>
        public string UserFullName
        {
            get; set;
        }

        /// <summary>
        /// User e-mail address.
        /// </summary>
        public string UserEmailAddress
        {
            get; set;
        }

        /// <summary>
        /// User preferred language.
        /// </summary>
        public string UserLanguageCode
        {
            get; set;
        }

        /// <summary>
        /// Whether delegation applies.
        /// </summary>
        public bool Delegated
        {
            // A bool with no initializer, so a context reads as not delegated unless a caller sets
            // it.
            get; set;
        }

        /// <summary>
        /// Unique organisation identifier. (deprecated!). Only in case of data ownership.
        /// </summary>
        public Guid OrganisationUid
        {
            // A non-nullable Guid always holds a value, so a missing organisation cannot be shown
            // as null here. The comparison with DatabaseUid on the bindings shows the difference.
            get; set;
        }

        /// <summary>
        /// Organisation or organizations name(s).
        /// </summary>
        public string OrganisationName
        {
            get; set;
        }

        /// <summary>
        /// Coc identifier.
        /// </summary>
        public string CocNumber
        {
            get; set;
        }

        /// <summary>
        /// VAT number.
        /// </summary>
        public string VatNumber
        {
            get; set;
        }

        /// <summary>
        /// IBAN.
        /// </summary>
        public string IbanNumber
        {
            // Like the CoC and VAT numbers, the IBAN is kept as a plain string with no format or
            // checksum validation.
            get; set;
        }

        /// <summary>
        /// Organisation address line 1.
        /// </summary>
        public string AddressLine1
        {
            get; set;
        }

        /// <summary>
        /// Organisation address line 2.
        /// </summary>
        public string AddressLine2
        {
            get; set;
        }

        /// <summary>
        /// Organisation address line 3.
        /// </summary>
        public string AddressLine3
        {
            get; set;
        }

        /// <summary>
        /// Organisation postal code.
        /// </summary>
        public string PostalCode
        {
            get; set;
        }

        /// <summary>
        /// Organisation city.
        /// </summary>
        public string City
        {
            get; set;
        }

        /// <summary>
        /// Organisation country (ISO 3166-1-alpha-2 code).
        /// </summary>
        public string Country
        {
            // The setter stores any string as given. The two-letter format is a rule for callers,
            // and nothing here checks it.
            get; set;
        }

        /// <summary>
        /// Bindings of alias to data container when an installation for this release is required.
        /// 
        /// For example, for API Store a binding of connection alias to named collection.
        /// </summary>
        public List<AppStoreBinding> Bindings { get; set; } = new List<AppStoreBinding>();
    }

    /// <summary>
    /// Represents an alias to a database installation.
    /// </summary>
    public sealed class AppStoreBinding
    {
        /// <summary>
        /// The name of the database connection.
        /// </summary>
        public string Alias
        {
            // No rule here keeps aliases unique within the Bindings list. A duplicate alias is
            // stored as given, and which entry wins is left to the code that reads the list.
            get; set;
        }

        /// <summary>
        /// The database connection provider.
        /// </summary>
        public string ProviderCode
        {
            get; set;
        }

        /// <summary>
        /// The identifier of the container, e.g. a database connection string, account name, ...
        /// </summary>
        public string DataContainerId
        {
            get; set;
        }

        /// <summary>
        /// The unique identifier of the installation database from which the alias is bound on startup.
        /// </summary>
        public Guid? DatabaseUid
        {
            // Nullable, so a binding can carry no installation database at all, unlike the Guid
            // properties of the context. DatabaseName is a separate string, and nothing here keeps
            // the two in step.
            get; set;
        }

        /// <summary>
        /// The name of the installation database from which the alias is bound on startup.
        /// </summary>
        public string DatabaseName
        {
            get; set;
        }
    }
}
