namespace Draritix.Producer.Data
{
using System;
using System.Collections.Generic;

using Draritix.Data;
using System.Transactions;

    /// <summary>
    /// Entity containing properties of Licenses.
    /// </summary>
    public class FenladexLicensesVEntity : EntityBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pointInTime">Point in time at which the data is retrieved or null for current data.</param>
        /// <param name="fields">All field definitions as projected in the cursor.</param>
        /// <param name="values">Values as available.</param>
        public FenladexLicensesVEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexLicensesVFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Creates a clone of this entity.
        /// </summary>
        public FenladexLicensesVEntity Clone()
		{
            // The cast relies on the base clone returning an FenladexLicensesVEntity.
            return (FenladexLicensesVEntity)base.Clone();
        }

        /// <summary>
        /// Field 'Helpdesk code '.
        /// </summary>
        /// <SchemaField columnName="LCE_CODE_HELPDESK" typeName="VARCHAR2" typeCategory="varchar" size="16" precision="4" scale="0" label="Helpdesk code " nullable="true">
        /// </SchemaField>
        public String lce_code_helpdesk
        {
        	get
        	{
        		// The helpdesk code and licence code are both VARCHAR2 with precision 4.
        		return GetField<String>(FenladexLicensesVFields.Current.lce_code_helpdesk);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_code_helpdesk, value);
        	}
        }

        /// <summary>
        /// Field 'Code'.
        /// </summary>
        /// <SchemaField columnName="LCE_CODE_LICENSE" typeName="VARCHAR2" typeCategory="varchar" size="16" precision="4" scale="0" label="Code" nullable="true">
        /// </SchemaField>
        public String lce_code_license
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_code_license);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_code_license, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 1'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN1" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 1" nullable="true">
        /// </SchemaField>
        public String lce_column1
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column1);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column1, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 10'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN10" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 10" nullable="true">
        /// </SchemaField>
        public String lce_column10
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column10);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column10, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 2'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN2" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 2" nullable="true">
        /// </SchemaField>
        public String lce_column2
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column2);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column2, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 3'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN3" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 3" nullable="true">
        /// </SchemaField>
        public String lce_column3
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column3);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column3, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 4'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN4" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 4" nullable="true">
        /// </SchemaField>
        public String lce_column4
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column4);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column4, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 5'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN5" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 5" nullable="true">
        /// </SchemaField>
        public String lce_column5
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column5);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column5, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 6'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN6" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 6" nullable="true">
        /// </SchemaField>
        public String lce_column6
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column6);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column6, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 7'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN7" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 7" nullable="true">
        /// </SchemaField>
        public String lce_column7
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column7);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column7, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 8'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN8" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 8" nullable="true">
        /// </SchemaField>
        public String lce_column8
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column8);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column8, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 9'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN9" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 9" nullable="true">
        /// </SchemaField>
        public String lce_column9
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column9);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column9, value);
        	}
        }

        /// <summary>
        /// Field 'Kolomtype'.
        /// </summary>
        /// <SchemaField columnName="LCE_COLUMN_TYPE" typeName="NVARCHAR2" typeCategory="varchar" size="2000" precision="1000" scale="0" label="Kolomtype" nullable="true">
        /// </SchemaField>
        public String lce_column_type
        {
        	get
        	{
        		// In licences the column type allows 1000 characters, twice the limit in the
        		// languages view.
        		return GetField<String>(FenladexLicensesVFields.Current.lce_column_type);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_column_type, value);
        	}
        }

        /// <summary>
        /// Field 'Aangemaakt door'.
        /// </summary>
        /// <SchemaField columnName="LCE_CREATED_BY" typeName="NVARCHAR2" typeCategory="varchar" size="401" precision="201" scale="0" label="Aangemaakt door" nullable="true">
        /// </SchemaField>
        public String lce_created_by
        {
        	get
        	{
        		// Here the precision is 201 in the schema, while the languages view uses 200.
        		return GetField<String>(FenladexLicensesVFields.Current.lce_created_by);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_created_by, value);
        	}
        }

        /// <summary>
        /// Field 'Gemaakt in'.
        /// </summary>
        /// <SchemaField columnName="LCE_CREATED_IN" typeName="NVARCHAR2" typeCategory="varchar" size="401" precision="200" scale="0" label="Gemaakt in" nullable="true">
        /// </SchemaField>
        public String lce_created_in
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_created_in);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_created_in, value);
        	}
        }

        /// <summary>
        /// Field 'Datum aangemaakt'.
        /// </summary>
        /// <SchemaField columnName="LCE_DATE_CREATED" typeName="DATE" typeCategory="timestamp" size="7" precision="0" scale="0" label="Datum aangemaakt" nullable="true">
        /// </SchemaField>
        public DateTime? lce_date_created
        {
        	get
        	{
        		return GetField<DateTime?>(FenladexLicensesVFields.Current.lce_date_created);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_date_created, value);
        	}
        }

        /// <summary>
        /// Field 'Interface gemaakt op'.
        /// </summary>
        /// <SchemaField columnName="LCE_DATE_INTRF_CREATED" typeName="DATE" typeCategory="timestamp" size="7" precision="0" scale="0" label="Interface gemaakt op" nullable="true">
        /// </SchemaField>
        public DateTime? lce_date_intrf_created
        {
        	get
        	{
        		return GetField<DateTime?>(FenladexLicensesVFields.Current.lce_date_intrf_created);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_date_intrf_created, value);
        	}
        }

        /// <summary>
        /// Field 'Datum laatst gewijzigd door interface'.
        /// </summary>
        /// <SchemaField columnName="LCE_DATE_INTRF_LAST_UPDATED" typeName="DATE" typeCategory="timestamp" size="7" precision="0" scale="0" label="Datum laatst gewijzigd door interface" nullable="true">
        /// </SchemaField>
        public DateTime? lce_date_intrf_last_updated
        {
        	get
        	{
        		return GetField<DateTime?>(FenladexLicensesVFields.Current.lce_date_intrf_last_updated);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_date_intrf_last_updated, value);
        	}
        }

        /// <summary>
        /// Field 'Datum laatst gewijzigd'.
        /// </summary>
        /// <SchemaField columnName="LCE_DATE_LAST_UPDATED" typeName="DATE" typeCategory="timestamp" size="7" precision="0" scale="0" label="Datum laatst gewijzigd" nullable="true">
        /// </SchemaField>
        public DateTime? lce_date_last_updated
        {
        	get
        	{
        		return GetField<DateTime?>(FenladexLicensesVFields.Current.lce_date_last_updated);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_date_last_updated, value);
        	}
        }

        /// <summary>
        /// Field 'Geldig van'.
        /// </summary>
        /// <SchemaField columnName="LCE_DATE_VALID_FROM" typeName="DATE" typeCategory="timestamp" size="7" precision="0" scale="0" label="Geldig van" nullable="true">
        /// </SchemaField>
        public DateTime? lce_date_valid_from
        {
        	get
        	{
        		// A null start date reads as null; this accessor applies no open-ended default.
        		return GetField<DateTime?>(FenladexLicensesVFields.Current.lce_date_valid_from);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_date_valid_from, value);
        	}
        }

        /// <summary>
        /// Field 'Geldig tot'.
        /// </summary>
        /// <SchemaField columnName="LCE_DATE_VALID_TILL" typeName="DATE" typeCategory="timestamp" size="7" precision="0" scale="0" label="Geldig tot" nullable="true">
        /// </SchemaField>
        public DateTime? lce_date_valid_till
        {
        	get
        	{
        		// The end date is stored next to the start date; nothing here checks that the
        		// start comes before the end.
        		return GetField<DateTime?>(FenladexLicensesVFields.Current.lce_date_valid_till);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_date_valid_till, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal DB CPU's'.
        /// </summary>
        /// <SchemaField columnName="LCE_DB_CPU_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="18" scale="18" label="Maximum aantal DB CPU's" nullable="true">
        /// </SchemaField>
        public Decimal? lce_db_cpu_max_number
        {
        	get
        	{
        		// The CPU limit maps to Decimal?; a null value means the column is empty, and this
        		// code gives it no meaning of its own.
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_db_cpu_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_db_cpu_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Helpdesk nummer'.
        /// </summary>
        /// <SchemaField columnName="LCE_DB_HELPDESK_NUMBER" typeName="NVARCHAR2" typeCategory="varchar" size="50" precision="50" scale="0" label="Helpdesk nummer" nullable="true">
        /// </SchemaField>
        public String lce_db_helpdesk_number
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_db_helpdesk_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_db_helpdesk_number, value);
        	}
        }

        /// <summary>
        /// Field 'Omschrijving'.
        /// </summary>
        /// <SchemaField columnName="LCE_DB_LICENSE_DESCRIPTION" typeName="NVARCHAR2" typeCategory="varchar" size="2000" precision="2000" scale="0" label="Omschrijving" nullable="true">
        /// </SchemaField>
        public String lce_db_license_description
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_db_license_description);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_db_license_description, value);
        	}
        }

        /// <summary>
        /// Field 'Inkoopnummer'.
        /// </summary>
        /// <SchemaField columnName="LCE_DB_PURCHASE_ORDER" typeName="NVARCHAR2" typeCategory="varchar" size="50" precision="50" scale="0" label="Inkoopnummer" nullable="true">
        /// </SchemaField>
        public String lce_db_purchase_order
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_db_purchase_order);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_db_purchase_order, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal conc. gebruikers'.
        /// </summary>
        /// <SchemaField columnName="LCE_DB_USERS_CONC_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="9" scale="9" label="Maximum aantal conc. gebruikers" nullable="true">
        /// </SchemaField>
        public Decimal? lce_db_users_conc_max_number
        {
        	get
        	{
        		// The concurrent and named user limits share precision 9 and scale 9.
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_db_users_conc_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_db_users_conc_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal named gebruikers'.
        /// </summary>
        /// <SchemaField columnName="LCE_DB_USERS_NAMED_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="9" scale="9" label="Maximum aantal named gebruikers" nullable="true">
        /// </SchemaField>
        public Decimal? lce_db_users_named_max_number
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_db_users_named_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_db_users_named_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Documentatienotitie'.
        /// </summary>
        /// <SchemaField columnName="LCE_DOCUMENTATION" typeName="NVARCHAR2" typeCategory="varchar" size="2000" precision="1000" scale="0" label="Documentatienotitie" nullable="true">
        /// </SchemaField>
        public String lce_documentation
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_documentation);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_documentation, value);
        	}
        }

        /// <summary>
        /// Field 'Id'.
        /// </summary>
        /// <SchemaField columnName="LCE_ID" typeName="NUMBER" typeCategory="numeric" size="22" precision="39" scale="-127" label="Id" nullable="true">
        /// </SchemaField>
        public Decimal? lce_id
        {
        	get
        	{
        		// Unlike the other properties, this uses the shared Id field definition rather
        		// than a field named after its column, so renaming it in FenladexLicensesVFields
        		// affects this accessor too.
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.Id);
        	}
        	set
        	{
                // Writes go to the same Id definition that the getter reads.
                SetField(FenladexLicensesVFields.Current.Id, value);
        	}
        }

        /// <summary>
        /// Field 'Sleutel'.
        /// </summary>
        /// <SchemaField columnName="LCE_KEY" typeName="NVARCHAR2" typeCategory="varchar" size="100" precision="50" scale="0" label="Sleutel" nullable="true">
        /// </SchemaField>
        public String lce_key
        {
        	get
        	{
        		// The key is plain text of up to 50 characters and is passed through unchanged.
        		return GetField<String>(FenladexLicensesVFields.Current.lce_key);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_key, value);
        	}
        }

        /// <summary>
        /// Field 'Locatie'.
        /// </summary>
        /// <SchemaField columnName="LCE_LOCATION" typeName="NVARCHAR2" typeCategory="varchar" size="3000" precision="1500" scale="0" label="Locatie" nullable="true">
        /// </SchemaField>
        public String lce_location
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_location);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_location, value);
        	}
        }

        /// <summary>
        /// Field 'Databasenaam'.
        /// </summary>
        /// <SchemaField columnName="LCE_NAME_DATABASE" typeName="NVARCHAR2" typeCategory="varchar" size="100" precision="100" scale="0" label="Databasenaam" nullable="true">
        /// </SchemaField>
        public String lce_name_database
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_name_database);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_name_database, value);
        	}
        }

        /// <summary>
        /// Field 'Omschrijving'.
        /// </summary>
        /// <SchemaField columnName="LCE_NAME_LICENSEE" typeName="NVARCHAR2" typeCategory="varchar" size="1000" precision="1000" scale="0" label="Omschrijving" nullable="true">
        /// </SchemaField>
        public String lce_name_licensee
        {
        	get
        	{
        		// The label 'Omschrijving' is the same as on lce_db_license_description, although
        		// this is the licensee name column.
        		return GetField<String>(FenladexLicensesVFields.Current.lce_name_licensee);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_name_licensee, value);
        	}
        }

        /// <summary>
        /// Field 'Productnaam'.
        /// </summary>
        /// <SchemaField columnName="LCE_NAME_PRODUCT" typeName="NVARCHAR2" typeCategory="varchar" size="1000" precision="1000" scale="0" label="Productnaam" nullable="true">
        /// </SchemaField>
        public String lce_name_product
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_name_product);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_name_product, value);
        	}
        }

        /// <summary>
        /// Field 'Schemanaam'.
        /// </summary>
        /// <SchemaField columnName="LCE_NAME_SCHEMA" typeName="NVARCHAR2" typeCategory="varchar" size="100" precision="100" scale="0" label="Schemanaam" nullable="true">
        /// </SchemaField>
        public String lce_name_schema
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_name_schema);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_name_schema, value);
        	}
        }

        /// <summary>
        /// Field 'Systeemnaam'.
        /// </summary>
        /// <SchemaField columnName="LCE_NAME_SYSTEM" typeName="NVARCHAR2" typeCategory="varchar" size="200" precision="200" scale="0" label="Systeemnaam" nullable="true">
        /// </SchemaField>
        public String lce_name_system
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_name_system);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_name_system, value);
        	}
        }

        /// <summary>
        /// Field 'Natural key'.
        /// </summary>
        /// <SchemaField columnName="LCE_NK" typeName="NVARCHAR2" typeCategory="varchar" size="600" precision="300" scale="0" label="Natural key" nullable="true">
        /// </SchemaField>
        public String lce_nk
        {
        	get
        	{
        		// The natural key is read through NaturalKeyColumn rather than a field named
        		// lce_nk, so it depends on how the fields class defines that column.
        		return GetField<String>(FenladexLicensesVFields.Current.NaturalKeyColumn);
        	}
        	set
        	{
                // Writes use the same NaturalKeyColumn definition as the getter.
                SetField(FenladexLicensesVFields.Current.NaturalKeyColumn, value);
        	}
        }

        /// <summary>
        /// Field 'Originele Systeem Groep'.
        /// </summary>
        /// <SchemaField columnName="LCE_ORIG_SYSTEM_GROUP" typeName="NVARCHAR2" typeCategory="varchar" size="600" precision="300" scale="0" label="Originele Systeem Groep" nullable="true">
        /// </SchemaField>
        public String lce_orig_system_group
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_orig_system_group);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_orig_system_group, value);
        	}
        }

        /// <summary>
        /// Field 'Originele Systeem Referentie'.
        /// </summary>
        /// <SchemaField columnName="LCE_ORIG_SYSTEM_REFERENCE" typeName="NVARCHAR2" typeCategory="varchar" size="800" precision="400" scale="0" label="Originele Systeem Referentie" nullable="true">
        /// </SchemaField>
        public String lce_orig_system_reference
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_orig_system_reference);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_orig_system_reference, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal archieven'.
        /// </summary>
        /// <SchemaField columnName="LCE_OWN_ARE_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="39" scale="-127" label="Maximum aantal archieven" nullable="true">
        /// </SchemaField>
        public Decimal? lce_own_are_max_number
        {
        	get
        	{
        		// The owner limits (archives, models, tables, conditions, views) are NUMBER with
        		// no fixed scale, mapped to Decimal?.
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_own_are_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_own_are_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal modellen'.
        /// </summary>
        /// <SchemaField columnName="LCE_OWN_MDE_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="39" scale="-127" label="Maximum aantal modellen" nullable="true">
        /// </SchemaField>
        public Decimal? lce_own_mde_max_number
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_own_mde_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_own_mde_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal tabellen'.
        /// </summary>
        /// <SchemaField columnName="LCE_OWN_TBE_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="39" scale="-127" label="Maximum aantal tabellen" nullable="true">
        /// </SchemaField>
        public Decimal? lce_own_tbe_max_number
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_own_tbe_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_own_tbe_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal terugkerende condities'.
        /// </summary>
        /// <SchemaField columnName="LCE_OWN_TCN_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="39" scale="-127" label="Maximum aantal terugkerende condities" nullable="true">
        /// </SchemaField>
        public Decimal? lce_own_tcn_max_number
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_own_tcn_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_own_tcn_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal views'.
        /// </summary>
        /// <SchemaField columnName="LCE_OWN_VIW_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="39" scale="-127" label="Maximum aantal views" nullable="true">
        /// </SchemaField>
        public Decimal? lce_own_viw_max_number
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_own_viw_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_own_viw_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Sequentie'.
        /// </summary>
        /// <SchemaField columnName="LCE_SEQ" typeName="NUMBER" typeCategory="numeric" size="22" precision="15" scale="0" label="Sequentie" nullable="true">
        /// </SchemaField>
        public Decimal? lce_seq
        {
        	get
        	{
        		// The sequence is a whole number of up to 15 digits.
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_seq);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_seq, value);
        	}
        }

        /// <summary>
        /// Field 'Sessie'.
        /// </summary>
        /// <SchemaField columnName="LCE_SESSION_CREATED" typeName="NVARCHAR2" typeCategory="varchar" size="64" precision="32" scale="0" label="Sessie" nullable="true">
        /// </SchemaField>
        public String lce_session_created
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_session_created);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_session_created, value);
        	}
        }

        /// <summary>
        /// Field 'Laatst gewijzigd door'.
        /// </summary>
        /// <SchemaField columnName="LCE_SESSION_UPDATED" typeName="NVARCHAR2" typeCategory="varchar" size="64" precision="32" scale="0" label="Laatst gewijzigd door" nullable="true">
        /// </SchemaField>
        public String lce_session_updated
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_session_updated);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_session_updated, value);
        	}
        }

        /// <summary>
        /// Field 'Transactie'.
        /// </summary>
        /// <SchemaField columnName="LCE_TRANSACTION_CREATED" typeName="NUMBER" typeCategory="numeric" size="22" precision="15" scale="0" label="Transactie" nullable="true">
        /// </SchemaField>
        public Decimal? lce_transaction_created
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_transaction_created);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_transaction_created, value);
        	}
        }

        /// <summary>
        /// Field 'Laatst gewijzigd door transactie'.
        /// </summary>
        /// <SchemaField columnName="LCE_TRANSACTION_UPDATED" typeName="NUMBER" typeCategory="numeric" size="22" precision="15" scale="0" label="Laatst gewijzigd door transactie" nullable="true">
        /// </SchemaField>
        public Decimal? lce_transaction_updated
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_transaction_updated);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_transaction_updated, value);
        	}
        }

        /// <summary>
        /// Field 'Laatst gewijzigd door'.
        /// </summary>
        /// <SchemaField columnName="LCE_UPDATED_BY" typeName="NVARCHAR2" typeCategory="varchar" size="401" precision="201" scale="0" label="Laatst gewijzigd door" nullable="true">
        /// </SchemaField>
        public String lce_updated_by
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_updated_by);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_updated_by, value);
        	}
        }

        /// <summary>
        /// Field 'Laatst gewijzigd in'.
        /// </summary>
        /// <SchemaField columnName="LCE_UPDATED_IN" typeName="NVARCHAR2" typeCategory="varchar" size="401" precision="200" scale="0" label="Laatst gewijzigd in" nullable="true">
        /// </SchemaField>
        public String lce_updated_in
        {
        	get
        	{
        		return GetField<String>(FenladexLicensesVFields.Current.lce_updated_in);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_updated_in, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal gecompileerde gebruikers'.
        /// </summary>
        /// <SchemaField columnName="LCE_USERS_COMP_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="18" scale="18" label="Maximum aantal gecompileerde gebruikers" nullable="true">
        /// </SchemaField>
        public Decimal? lce_users_comp_max_number
        {
        	get
        	{
        		// The user limits declared here have precision 18 and scale 18 in the schema and
        		// travel as Decimal?.
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_users_comp_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_users_comp_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal ECA-gebruikers'.
        /// </summary>
        /// <SchemaField columnName="LCE_USERS_ECA_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="18" scale="18" label="Maximum aantal ECA-gebruikers" nullable="true">
        /// </SchemaField>
        public Decimal? lce_users_eca_max_number
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_users_eca_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_users_eca_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal gebruikers'.
        /// </summary>
        /// <SchemaField columnName="LCE_USERS_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="18" scale="18" label="Maximum aantal gebruikers" nullable="true">
        /// </SchemaField>
        public Decimal? lce_users_max_number
        {
        	get
        	{
        		// The general user maximum is a separate column from the per-kind limits around
        		// it; each is read on its own.
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_users_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_users_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal query-gebruikers'.
        /// </summary>
        /// <SchemaField columnName="LCE_USERS_QT_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="18" scale="18" label="Maximum aantal query-gebruikers" nullable="true">
        /// </SchemaField>
        public Decimal? lce_users_qt_max_number
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_users_qt_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_users_qt_max_number, value);
        	}
        }

        /// <summary>
        /// Field 'Maximum aantal studiogebruikers'.
        /// </summary>
        /// <SchemaField columnName="LCE_USERS_STUDIO_MAX_NUMBER" typeName="NUMBER" typeCategory="numeric" size="22" precision="18" scale="18" label="Maximum aantal studiogebruikers" nullable="true">
        /// </SchemaField>
        public Decimal? lce_users_studio_max_number
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLicensesVFields.Current.lce_users_studio_max_number);
        	}
        	set
        	{
                SetField(FenladexLicensesVFields.Current.lce_users_studio_max_number, value);
        	}
        }
    }
}
