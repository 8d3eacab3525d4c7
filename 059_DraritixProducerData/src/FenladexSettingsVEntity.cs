using Draritix.Data;
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Draritix Producer entity 'FENLADEX_SETTINGS_V'.
    /// </summary>
    public class FenladexSettingsVEntity : Draritix.Data.EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexSettingsVFields Meta { get { return FenladexSettingsVFields.Current; } }

        /// <summary>
        /// Create typed entity for 'FENLADEX_SETTINGS_V'.
        /// </summary>
        /// 
        /// <param name="pointInTime">Time at which the entity is current.</param>
        /// <param name="fields">Field metadata which depicts the mapping of values to columns.</param>
        /// <param name="values">Array of values as defined by the fields metadata.</param>
        public FenladexSettingsVEntity(
            System.DateTime? pointInTime,
            System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields,
            System.Collections.Generic.List<object> values)
           : base(DataContext.Current.FenladexSettingsVFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Create clone of this entity.
        /// </summary>
        /// 
        /// <returns>Clone of this entity.</returns>
        public FenladexSettingsVEntity Clone()
        {
            // The cast assumes base.Clone keeps the runtime type; a copy of another type would
            // throw InvalidCastException here.
            var _entityResult = (FenladexSettingsVEntity)base.Clone();

            return _entityResult;
        }
                
        /// <summary>
        /// De code van shared lookup.
        /// </summary>
        public string lge_code
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.lge_code); }
            set { SetField(FenladexSettingsVFields.Current.lge_code, value); }
        }
                
        /// <summary>
        /// Een omschrijving van shared lookup.
        /// </summary>
        public string lge_description
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.lge_description); }
            set { SetField(FenladexSettingsVFields.Current.lge_description, value); }
        }
                
        /// <summary>
        /// De interne id van shared lookup.
        /// </summary>
        public decimal? lge_id
        {
            get { return GetField<decimal?>(FenladexSettingsVFields.Current.lge_id); }
            set { SetField(FenladexSettingsVFields.Current.lge_id, value); }
        }
                
        /// <summary>
        /// Volgorde voor het gebruik van standaard/ldap. Beschikbaar voor invoer
        /// sinds versie 3.1.
        /// </summary>
        public string stg_authentication_order
        {
            // Stored as free text with no check here, so any order string the caller sets is
            // written as is.
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_authentication_order); }
            set { SetField(FenladexSettingsVFields.Current.stg_authentication_order, value); }
        }
                
        /// <summary>
        /// Eerste kolom. Vrije invoer om eventueel een eigen standaard optie toe te
        /// voegen.
        /// </summary>
        public string stg_column1
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column1); }
            set { SetField(FenladexSettingsVFields.Current.stg_column1, value); }
        }
                
        /// <summary>
        /// Tiende kolom. Vrije invoer om eventueel een eigen standaard optie toe te
        /// voegen.
        /// </summary>
        public string stg_column10
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column10); }
            set { SetField(FenladexSettingsVFields.Current.stg_column10, value); }
        }
                
        /// <summary>
        /// Tweede kolom. Vrije invoer om eventueel een eigen standaard optie toe te
        /// voegen.
        /// </summary>
        public string stg_column2
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column2); }
            set { SetField(FenladexSettingsVFields.Current.stg_column2, value); }
        }
                
        /// <summary>
        /// Derde kolom. Vrije invoer om eventueel een eigen standaard optie toe te
        /// voegen.
        /// </summary>
        public string stg_column3
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column3); }
            set { SetField(FenladexSettingsVFields.Current.stg_column3, value); }
        }
                
        /// <summary>
        /// Vierde kolom. Vrije invoer om eventueel een eigen standaard optie toe te
        /// voegen.
        /// </summary>
        public string stg_column4
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column4); }
            set { SetField(FenladexSettingsVFields.Current.stg_column4, value); }
        }
                
        /// <summary>
        /// Vijfde kolom. Vrije invoer om eventueel een eigen standaard optie toe te
        /// voegen.
        /// </summary>
        public string stg_column5
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column5); }
            set { SetField(FenladexSettingsVFields.Current.stg_column5, value); }
        }
                
        /// <summary>
        /// Zesde kolom. Vrije invoer om eventueel een eigen standaard optie toe te
        /// voegen.
        /// </summary>
        public string stg_column6
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column6); }
            set { SetField(FenladexSettingsVFields.Current.stg_column6, value); }
        }
                
        /// <summary>
        /// Zevende kolom. Vrije invoer om eventueel een eigen standaard optie toe te
        /// voegen.
        /// </summary>
        public string stg_column7
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column7); }
            set { SetField(FenladexSettingsVFields.Current.stg_column7, value); }
        }
                
        /// <summary>
        /// Achtste kolom. Vrije invoer om eventueel een eigen standaard optie toe te
        /// voegen.
        /// </summary>
        public string stg_column8
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column8); }
            set { SetField(FenladexSettingsVFields.Current.stg_column8, value); }
        }
                
        /// <summary>
        /// Negende kolom. Vrije invoer om eventueel een eigen standaard optie toe te
        /// voegen.
        /// </summary>
        public string stg_column9
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column9); }
            set { SetField(FenladexSettingsVFields.Current.stg_column9, value); }
        }
                
        /// <summary>
        /// DATE, NUMBER, BIT, VARCHAR
        /// </summary>
        public string stg_column_type
        {
            // The column type is a plain string; nothing here limits it to the four names listed
            // above, so the check is left to whoever reads it.
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_column_type); }
            set { SetField(FenladexSettingsVFields.Current.stg_column_type, value); }
        }
                
        /// <summary>
        /// This column stores the Oracle username under which the data row was created.
        /// </summary>
        public string stg_created_by
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_created_by); }
            set { SetField(FenladexSettingsVFields.Current.stg_created_by, value); }
        }
                
        public string stg_created_in
        {
            // Typed as string, unlike the date fields, so it is not compared or ordered as a date.
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_created_in); }
            set { SetField(FenladexSettingsVFields.Current.stg_created_in, value); }
        }
                
        /// <summary>
        /// This column stores the creation date.
        /// </summary>
        public System.DateTime? stg_date_created
        {
            get { return GetField<System.DateTime?>(FenladexSettingsVFields.Current.stg_date_created); }
            set { SetField(FenladexSettingsVFields.Current.stg_date_created, value); }
        }
                
        /// <summary>
        /// The interface dates are separate from stg_date_created and stg_date_last_updated;
        /// setting one pair leaves the other unchanged.
        /// </summary>
        public System.DateTime? stg_date_intrf_created
        {
            get { return GetField<System.DateTime?>(FenladexSettingsVFields.Current.stg_date_intrf_created); }
            set { SetField(FenladexSettingsVFields.Current.stg_date_intrf_created, value); }
        }
                
        public System.DateTime? stg_date_intrf_last_updated
        {
            get { return GetField<System.DateTime?>(FenladexSettingsVFields.Current.stg_date_intrf_last_updated); }
            set { SetField(FenladexSettingsVFields.Current.stg_date_intrf_last_updated, value); }
        }
                
        /// <summary>
        /// This column stores the latest update date.
        /// </summary>
        public System.DateTime? stg_date_last_updated
        {
            get { return GetField<System.DateTime?>(FenladexSettingsVFields.Current.stg_date_last_updated); }
            set { SetField(FenladexSettingsVFields.Current.stg_date_last_updated, value); }
        }
                
        /// <summary>
        /// Geeft een nadere toelichting op deze standaard optie.
        /// </summary>
        public string stg_documentation
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_documentation); }
            set { SetField(FenladexSettingsVFields.Current.stg_documentation, value); }
        }
                
        public string stg_dummy
        {
            // Mapped like every other column, so it is read and written even though no other
            // member refers to it.
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_dummy); }
            set { SetField(FenladexSettingsVFields.Current.stg_dummy, value); }
        }
                
        /// <summary>
        /// De interne identificatie.
        /// </summary>
        public decimal? stg_id
        {
            get { return GetField<decimal?>(FenladexSettingsVFields.Current.stg_id); }
            set { SetField(FenladexSettingsVFields.Current.stg_id, value); }
        }
                
        /// <summary>
        /// Een duidelijke korte omschrijving van deze OPTION SET.
        /// </summary>
        public string stg_label
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_label); }
            set { SetField(FenladexSettingsVFields.Current.stg_label, value); }
        }
                
        /// <summary>
        /// Vrije invoer van de gehele dn (Locatie in de LDAP boom).
        /// </summary>
        public string stg_ldap_dn
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_ldap_dn); }
            set { SetField(FenladexSettingsVFields.Current.stg_ldap_dn, value); }
        }
                
        /// <summary>
        /// Vrije invoer van de gehele dn (Locatie in de LDAP boom) voor het LDAP
        /// account gebruikt voor hulp functionaliteit.
        /// </summary>
        public string stg_ldap_dn_system
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_ldap_dn_system); }
            set { SetField(FenladexSettingsVFields.Current.stg_ldap_dn_system, value); }
        }
                
        /// <summary>
        /// Het IP adres of volledige dns naam van de LDAP server.
        /// </summary>
        public string stg_ldap_host
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_ldap_host); }
            set { SetField(FenladexSettingsVFields.Current.stg_ldap_host, value); }
        }
                
        /// <summary>
        /// Het poortnummer.
        /// </summary>
        public decimal? stg_ldap_port
        {
            // The port is decimal?, so a caller passing it to an API that takes int must convert
            // it and deal with null and fractional values first.
            get { return GetField<decimal?>(FenladexSettingsVFields.Current.stg_ldap_port); }
            set { SetField(FenladexSettingsVFields.Current.stg_ldap_port, value); }
        }
                
        /// <summary>
        /// Setting 'SSL'?
        /// </summary>
        public bool? stg_ldap_ssl_flag
        {
            // A nullable flag has three states; null is neither true nor false, so a test on ==
            // true treats null as off.
            get { return GetField<bool?>(FenladexSettingsVFields.Current.stg_ldap_ssl_flag); }
            set { SetField(FenladexSettingsVFields.Current.stg_ldap_ssl_flag, value); }
        }
                
        /// <summary>
        /// De file inclusief pad van de wallet.
        /// </summary>
        public string stg_ldap_wallet_file
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_ldap_wallet_file); }
            set { SetField(FenladexSettingsVFields.Current.stg_ldap_wallet_file, value); }
        }
                
        /// <summary>
        /// Het wachtwoord van de wallet.
        /// </summary>
        public string stg_ldap_wallet_pwd
        {
            // Read and written as plain text through the same field store as the other columns.
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_ldap_wallet_pwd); }
            set { SetField(FenladexSettingsVFields.Current.stg_ldap_wallet_pwd, value); }
        }
                
        /// <summary>
        /// Welkomst bericht voor de gebruiker.
        /// </summary>
        public string stg_logon_message
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_logon_message); }
            set { SetField(FenladexSettingsVFields.Current.stg_logon_message, value); }
        }
                
        /// <summary>
        /// Geldigheidstermijn paswoord. Beschikbaar voor invoer sinds versie 3.1.
        /// </summary>
        public decimal? stg_max_age_password_days
        {
            // Measured in days and nullable; null means no value was stored, which this class does
            // not turn into any default.
            get { return GetField<decimal?>(FenladexSettingsVFields.Current.stg_max_age_password_days); }
            set { SetField(FenladexSettingsVFields.Current.stg_max_age_password_days, value); }
        }
                
        /// <summary>
        /// De natuurlijke ID van de rij.
        /// </summary>
        public string stg_nk
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_nk); }
            set { SetField(FenladexSettingsVFields.Current.stg_nk, value); }
        }
                
        /// <summary>
        /// De groep, waarbinnen deze rij dient te systeem te worden geklassificeerd.
        /// Overigens vrij te gebruiken.
        /// </summary>
        public string stg_orig_system_group
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_orig_system_group); }
            set { SetField(FenladexSettingsVFields.Current.stg_orig_system_group, value); }
        }
                
        /// <summary>
        /// De identificerende, referentie naar het origineel systeem. De referentie
        /// richt zich op de gebruikte export en haar doel.
        /// </summary>
        public string stg_orig_system_reference
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_orig_system_reference); }
            set { SetField(FenladexSettingsVFields.Current.stg_orig_system_reference, value); }
        }
                
        /// <summary>
        /// Setting 'Registreer IAN per'?
        /// </summary>
        public bool? stg_register_ian_flag
        {
            // Like the other flags this is bool?, so an unset value reads as null.
            get { return GetField<bool?>(FenladexSettingsVFields.Current.stg_register_ian_flag); }
            set { SetField(FenladexSettingsVFields.Current.stg_register_ian_flag, value); }
        }
                
        /// <summary>
        /// Setting 'Registreer TAN per'?
        /// </summary>
        public bool? stg_register_tan_flag
        {
            get { return GetField<bool?>(FenladexSettingsVFields.Current.stg_register_tan_flag); }
            set { SetField(FenladexSettingsVFields.Current.stg_register_tan_flag, value); }
        }
                
        public string stg_session_created
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_session_created); }
            set { SetField(FenladexSettingsVFields.Current.stg_session_created, value); }
        }
                
        public string stg_session_updated
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_session_updated); }
            set { SetField(FenladexSettingsVFields.Current.stg_session_updated, value); }
        }
                
        /// <summary>
        /// Setting 'Gedeelde optie'?
        /// </summary>
        public bool? stg_shared_flag
        {
            get { return GetField<bool?>(FenladexSettingsVFields.Current.stg_shared_flag); }
            set { SetField(FenladexSettingsVFields.Current.stg_shared_flag, value); }
        }
                
        /// <summary>
        /// Technische sleutel van de transactie waarvan deze rij deel uitmaakt.
        /// </summary>
        public decimal? stg_transaction_created
        {
            // The created and updated transaction keys are separate columns; an update sets only
            // the updated one unless the caller sets both.
            get { return GetField<decimal?>(FenladexSettingsVFields.Current.stg_transaction_created); }
            set { SetField(FenladexSettingsVFields.Current.stg_transaction_created, value); }
        }
                
        /// <summary>
        /// Technische sleutel van de transactie waarvan deze rij deel uitmaakt.
        /// </summary>
        public decimal? stg_transaction_updated
        {
            // Same description as stg_transaction_created above, but this holds the transaction of
            // the latest update.
            get { return GetField<decimal?>(FenladexSettingsVFields.Current.stg_transaction_updated); }
            set { SetField(FenladexSettingsVFields.Current.stg_transaction_updated, value); }
        }
                
        /// <summary>
        /// This column stores the Oracle username under which the data row was most
        /// recently updated.
        /// </summary>
        public string stg_updated_by
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_updated_by); }
            set { SetField(FenladexSettingsVFields.Current.stg_updated_by, value); }
        }
                
        public string stg_updated_in
        {
            get { return GetField<string>(FenladexSettingsVFields.Current.stg_updated_in); }
            set { SetField(FenladexSettingsVFields.Current.stg_updated_in, value); }
        }
    }
}
