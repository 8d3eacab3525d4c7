namespace Draritix.Producer.Data
{
using System;
using System.Collections.Generic;

using Draritix.Data;
using System.Transactions;

    /// <summary>
    /// Entity containing properties of Languages.
    /// </summary>
    public class FenladexLanguagesVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexLanguagesVFields Metadata { get { return FenladexLanguagesVFields.Current; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pointInTime">Point in time at which the data is retrieved or null for current data.</param>
        /// <param name="fields">All field definitions as projected in the cursor.</param>
        /// <param name="values">Values as available.</param>
        public FenladexLanguagesVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexLanguagesVFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Creates a clone of this entity.
        /// </summary>
        public FenladexLanguagesVEntity Clone()
		{
            // The cast relies on the base clone producing an instance of this same entity type; a
            // base clone of another type would make it throw InvalidCastException.
            return (FenladexLanguagesVEntity)base.Clone();
        }

        /// <summary>
        /// Field 'Code'.
        /// </summary>
        /// <SchemaField columnName="LGE_CODE" typeName="CHAR" typeCategory="varchar" size="3" precision="3" scale="0" label="Code" nullable="true">
        /// </SchemaField>
        public String lge_code
        {
        	get
        	{
        		// Values come from the base class field store, keyed by the field definition from
        		// FenladexLanguagesVFields.Current; the column is nullable, so null is a normal
        		// result.
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_code);
        	}
        	set
        	{
                // Writes go through the base class; the schema allows at most three characters
                // (CHAR 3), and nothing here checks length.
                SetField(FenladexLanguagesVFields.Current.lge_code, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 1'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN1" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 1" nullable="true">
        /// </SchemaField>
        public String lge_column1
        {
        	get
        	{
        		// The ten translation columns share one shape: NVARCHAR2 of 2000 characters,
        		// nullable, stored as String.
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column1);
        	}
        	set
        	{
                // No length check happens here; values longer than the 2000 characters the schema
                // allows reach the database unchanged.
                SetField(FenladexLanguagesVFields.Current.lge_column1, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 10'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN10" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 10" nullable="true">
        /// </SchemaField>
        public String lge_column10
        {
        	get
        	{
        		// Column 10 is declared between columns 1 and 2 because the properties follow
        		// alphabetical column order, not numeric order.
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column10);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_column10, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 2'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN2" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 2" nullable="true">
        /// </SchemaField>
        public String lge_column2
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column2);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_column2, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 3'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN3" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 3" nullable="true">
        /// </SchemaField>
        public String lge_column3
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column3);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_column3, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 4'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN4" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 4" nullable="true">
        /// </SchemaField>
        public String lge_column4
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column4);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_column4, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 5'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN5" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 5" nullable="true">
        /// </SchemaField>
        public String lge_column5
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column5);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_column5, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 6'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN6" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 6" nullable="true">
        /// </SchemaField>
        public String lge_column6
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column6);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_column6, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 7'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN7" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 7" nullable="true">
        /// </SchemaField>
        public String lge_column7
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column7);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_column7, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 8'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN8" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 8" nullable="true">
        /// </SchemaField>
        public String lge_column8
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column8);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_column8, value);
        	}
        }

        /// <summary>
        /// Field 'Vertalingskolom 9'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN9" typeName="NVARCHAR2" typeCategory="varchar" size="4000" precision="2000" scale="0" label="Vertalingskolom 9" nullable="true">
        /// </SchemaField>
        public String lge_column9
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column9);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_column9, value);
        	}
        }

        /// <summary>
        /// Field 'Kolomtype'.
        /// </summary>
        /// <SchemaField columnName="LGE_COLUMN_TYPE" typeName="NVARCHAR2" typeCategory="varchar" size="1000" precision="500" scale="0" label="Kolomtype" nullable="true">
        /// </SchemaField>
        public String lge_column_type
        {
        	get
        	{
        		// The column type is capped at 500 characters, narrower than the translation
        		// columns it sits beside.
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_column_type);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_column_type, value);
        	}
        }

        /// <summary>
        /// Field 'Aangemaakt door'.
        /// </summary>
        /// <SchemaField columnName="LGE_CREATED_BY" typeName="NVARCHAR2" typeCategory="varchar" size="401" precision="200" scale="0" label="Aangemaakt door" nullable="true">
        /// </SchemaField>
        public String lge_created_by
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_created_by);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_created_by, value);
        	}
        }

        /// <summary>
        /// Field 'Gemaakt in'.
        /// </summary>
        /// <SchemaField columnName="LGE_CREATED_IN" typeName="NVARCHAR2" typeCategory="varchar" size="401" precision="200" scale="0" label="Gemaakt in" nullable="true">
        /// </SchemaField>
        public String lge_created_in
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_created_in);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_created_in, value);
        	}
        }

        /// <summary>
        /// Field 'Datum aangemaakt'.
        /// </summary>
        /// <SchemaField columnName="LGE_DATE_CREATED" typeName="DATE" typeCategory="timestamp" size="7" precision="0" scale="0" label="Datum aangemaakt" nullable="true">
        /// </SchemaField>
        public DateTime? lge_date_created
        {
        	get
        	{
        		// DATE columns map to DateTime?; null stands for an empty column, not for a
        		// default date.
        		return GetField<DateTime?>(FenladexLanguagesVFields.Current.lge_date_created);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_date_created, value);
        	}
        }

        /// <summary>
        /// Field 'Interface gemaakt op'.
        /// </summary>
        /// <SchemaField columnName="LGE_DATE_INTRF_CREATED" typeName="DATE" typeCategory="timestamp" size="7" precision="0" scale="0" label="Interface gemaakt op" nullable="true">
        /// </SchemaField>
        public DateTime? lge_date_intrf_created
        {
        	get
        	{
        		// Interface dates are separate from the ordinary creation and update dates, so
        		// each pair must be read on its own.
        		return GetField<DateTime?>(FenladexLanguagesVFields.Current.lge_date_intrf_created);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_date_intrf_created, value);
        	}
        }

        /// <summary>
        /// Field 'Datum laatst gewijzigd door interface'.
        /// </summary>
        /// <SchemaField columnName="LGE_DATE_INTRF_LAST_UPDATED" typeName="DATE" typeCategory="timestamp" size="7" precision="0" scale="0" label="Datum laatst gewijzigd door interface" nullable="true">
        /// </SchemaField>
        public DateTime? lge_date_intrf_last_updated
        {
        	get
        	{
        		return GetField<DateTime?>(FenladexLanguagesVFields.Current.lge_date_intrf_last_updated);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_date_intrf_last_updated, value);
        	}
        }

        /// <summary>
        /// Field 'Datum laatst gewijzigd'.
        /// </summary>
        /// <SchemaField columnName="LGE_DATE_LAST_UPDATED" typeName="DATE" typeCategory="timestamp" size="7" precision="0" scale="0" label="Datum laatst gewijzigd" nullable="true">
        /// </SchemaField>
        public DateTime? lge_date_last_updated
        {
        	get
        	{
        		return GetField<DateTime?>(FenladexLanguagesVFields.Current.lge_date_last_updated);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_date_last_updated, value);
        	}
        }

        /// <summary>
        /// Field 'Omschrijving'.
        /// </summary>
        /// <SchemaField columnName="LGE_DESCRIPTION" typeName="NVARCHAR2" typeCategory="varchar" size="100" precision="50" scale="0" label="Omschrijving" nullable="true">
        /// </SchemaField>
        public String lge_description
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_description);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_description, value);
        	}
        }

        /// <summary>
        /// Field 'Omschrijving (Vertaalbaar)'.
        /// </summary>
        /// <SchemaField columnName="LGE_DESCRIPTION_I18N" typeName="NVARCHAR2" typeCategory="varchar" size="100" precision="50" scale="0" label="Omschrijving (Vertaalbaar)" nullable="true">
        /// </SchemaField>
        public String lge_description_i18n
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_description_i18n);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_description_i18n, value);
        	}
        }

        /// <summary>
        /// Field 'Documentatienotitie'.
        /// </summary>
        /// <SchemaField columnName="LGE_DOCUMENTATION" typeName="NVARCHAR2" typeCategory="varchar" size="2000" precision="1000" scale="0" label="Documentatienotitie" nullable="true">
        /// </SchemaField>
        public String lge_documentation
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_documentation);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_documentation, value);
        	}
        }

        /// <summary>
        /// Field 'Id'.
        /// </summary>
        /// <SchemaField columnName="LGE_ID" typeName="NUMBER" typeCategory="numeric" size="22" precision="39" scale="-127" label="Id" nullable="true">
        /// </SchemaField>
        public Decimal? lge_id
        {
        	get
        	{
        		// The Id is a NUMBER with no fixed scale, so it maps to Decimal? rather than an
        		// integer type; a missing value reads as null.
        		return GetField<Decimal?>(FenladexLanguagesVFields.Current.lge_id);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_id, value);
        	}
        }

        /// <summary>
        /// Field 'Omschrijving (Vertaalbaar, Max. 30 Karakters)'.
        /// </summary>
        /// <SchemaField columnName="LGE_LABEL" typeName="NVARCHAR2" typeCategory="varchar" size="100" precision="50" scale="0" label="Omschrijving (Vertaalbaar, Max. 30 Karakters)" nullable="true">
        /// </SchemaField>
        public String lge_label
        {
        	get
        	{
        		// The label states a 30 character limit, but the column allows 50, and neither is
        		// checked here.
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_label);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_label, value);
        	}
        }

        /// <summary>
        /// Field 'Natural key'.
        /// </summary>
        /// <SchemaField columnName="LGE_NK" typeName="NVARCHAR2" typeCategory="varchar" size="600" precision="300" scale="0" label="Natural key" nullable="true">
        /// </SchemaField>
        public String lge_nk
        {
        	get
        	{
        		// The natural key is stored as text of up to 300 characters.
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_nk);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_nk, value);
        	}
        }

        /// <summary>
        /// Field 'Oracle NLS_DATE_FORMAT'.
        /// </summary>
        /// <SchemaField columnName="LGE_ORACLE_NLS_DATE_FORMAT" typeName="NVARCHAR2" typeCategory="varchar" size="200" precision="100" scale="0" label="Oracle NLS_DATE_FORMAT" nullable="true">
        /// </SchemaField>
        public String lge_oracle_nls_date_format
        {
        	get
        	{
        		// The NLS format columns hold text settings of up to 100 characters each, read and
        		// written as given.
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_oracle_nls_date_format);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_oracle_nls_date_format, value);
        	}
        }

        /// <summary>
        /// Field 'Oracle NLS_DATE_S_FORMAT'.
        /// </summary>
        /// <SchemaField columnName="LGE_ORACLE_NLS_DATE_S_FORMAT" typeName="NVARCHAR2" typeCategory="varchar" size="200" precision="100" scale="0" label="Oracle NLS_DATE_S_FORMAT" nullable="true">
        /// </SchemaField>
        public String lge_oracle_nls_date_s_format
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_oracle_nls_date_s_format);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_oracle_nls_date_s_format, value);
        	}
        }

        /// <summary>
        /// Field 'Oracle NLS_DATE_T_FORMAT'.
        /// </summary>
        /// <SchemaField columnName="LGE_ORACLE_NLS_DATE_T_FORMAT" typeName="NVARCHAR2" typeCategory="varchar" size="200" precision="100" scale="0" label="Oracle NLS_DATE_T_FORMAT" nullable="true">
        /// </SchemaField>
        public String lge_oracle_nls_date_t_format
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_oracle_nls_date_t_format);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_oracle_nls_date_t_format, value);
        	}
        }

        /// <summary>
        /// Field 'Oracle NLS_DATE_TS_FORMAT'.
        /// </summary>
        /// <SchemaField columnName="LGE_ORACLE_NLS_DATE_TS_FORMAT" typeName="NVARCHAR2" typeCategory="varchar" size="200" precision="100" scale="0" label="Oracle NLS_DATE_TS_FORMAT" nullable="true">
        /// </SchemaField>
        public String lge_oracle_nls_date_ts_format
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_oracle_nls_date_ts_format);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_oracle_nls_date_ts_format, value);
        	}
        }

        /// <summary>
        /// Field 'Oracle NLS_LANGUAGE'.
        /// </summary>
        /// <SchemaField columnName="LGE_ORACLE_NLS_LANGUAGE" typeName="NVARCHAR2" typeCategory="varchar" size="200" precision="100" scale="0" label="Oracle NLS_LANGUAGE" nullable="true">
        /// </SchemaField>
        public String lge_oracle_nls_language
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_oracle_nls_language);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_oracle_nls_language, value);
        	}
        }

        /// <summary>
        /// Field 'Oracle NLS_NUMERIC_CHARS'.
        /// </summary>
        /// <SchemaField columnName="LGE_ORACLE_NLS_NUMERIC_CHARS" typeName="NVARCHAR2" typeCategory="varchar" size="200" precision="100" scale="0" label="Oracle NLS_NUMERIC_CHARS" nullable="true">
        /// </SchemaField>
        public String lge_oracle_nls_numeric_chars
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_oracle_nls_numeric_chars);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_oracle_nls_numeric_chars, value);
        	}
        }

        /// <summary>
        /// Field 'Oracle NLS_TERRITORY'.
        /// </summary>
        /// <SchemaField columnName="LGE_ORACLE_NLS_TERRITORY" typeName="NVARCHAR2" typeCategory="varchar" size="200" precision="100" scale="0" label="Oracle NLS_TERRITORY" nullable="true">
        /// </SchemaField>
        public String lge_oracle_nls_territory
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_oracle_nls_territory);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_oracle_nls_territory, value);
        	}
        }

        /// <summary>
        /// Field 'Originele Systeem Groep'.
        /// </summary>
        /// <SchemaField columnName="LGE_ORIG_SYSTEM_GROUP" typeName="NVARCHAR2" typeCategory="varchar" size="600" precision="300" scale="0" label="Originele Systeem Groep" nullable="true">
        /// </SchemaField>
        public String lge_orig_system_group
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_orig_system_group);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_orig_system_group, value);
        	}
        }

        /// <summary>
        /// Field 'Originele Systeem Referentie'.
        /// </summary>
        /// <SchemaField columnName="LGE_ORIG_SYSTEM_REFERENCE" typeName="NVARCHAR2" typeCategory="varchar" size="800" precision="400" scale="0" label="Originele Systeem Referentie" nullable="true">
        /// </SchemaField>
        public String lge_orig_system_reference
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_orig_system_reference);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_orig_system_reference, value);
        	}
        }

        /// <summary>
        /// Field 'Sessie'.
        /// </summary>
        /// <SchemaField columnName="LGE_SESSION_CREATED" typeName="NVARCHAR2" typeCategory="varchar" size="64" precision="32" scale="0" label="Sessie" nullable="true">
        /// </SchemaField>
        public String lge_session_created
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_session_created);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_session_created, value);
        	}
        }

        /// <summary>
        /// Field 'Laatst gewijzigd door'.
        /// </summary>
        /// <SchemaField columnName="LGE_SESSION_UPDATED" typeName="NVARCHAR2" typeCategory="varchar" size="64" precision="32" scale="0" label="Laatst gewijzigd door" nullable="true">
        /// </SchemaField>
        public String lge_session_updated
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_session_updated);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_session_updated, value);
        	}
        }

        /// <summary>
        /// Field 'Transactie'.
        /// </summary>
        /// <SchemaField columnName="LGE_TRANSACTION_CREATED" typeName="NUMBER" typeCategory="numeric" size="22" precision="15" scale="0" label="Transactie" nullable="true">
        /// </SchemaField>
        public Decimal? lge_transaction_created
        {
        	get
        	{
        		// Transaction numbers have precision 15 and scale 0, so every value is whole, yet
        		// it still travels as Decimal?.
        		return GetField<Decimal?>(FenladexLanguagesVFields.Current.lge_transaction_created);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_transaction_created, value);
        	}
        }

        /// <summary>
        /// Field 'Laatst gewijzigd door transactie'.
        /// </summary>
        /// <SchemaField columnName="LGE_TRANSACTION_UPDATED" typeName="NUMBER" typeCategory="numeric" size="22" precision="15" scale="0" label="Laatst gewijzigd door transactie" nullable="true">
        /// </SchemaField>
        public Decimal? lge_transaction_updated
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLanguagesVFields.Current.lge_transaction_updated);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_transaction_updated, value);
        	}
        }

        /// <summary>
        /// Field 'Laatst gewijzigd door'.
        /// </summary>
        /// <SchemaField columnName="LGE_UPDATED_BY" typeName="NVARCHAR2" typeCategory="varchar" size="401" precision="200" scale="0" label="Laatst gewijzigd door" nullable="true">
        /// </SchemaField>
        public String lge_updated_by
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_updated_by);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_updated_by, value);
        	}
        }

        /// <summary>
        /// Field 'Laatst gewijzigd in'.
        /// </summary>
        /// <SchemaField columnName="LGE_UPDATED_IN" typeName="NVARCHAR2" typeCategory="varchar" size="401" precision="200" scale="0" label="Laatst gewijzigd in" nullable="true">
        /// </SchemaField>
        public String lge_updated_in
        {
        	get
        	{
        		return GetField<String>(FenladexLanguagesVFields.Current.lge_updated_in);
        	}
        	set
        	{
                SetField(FenladexLanguagesVFields.Current.lge_updated_in, value);
        	}
        }
    }
}
