namespace Draritix.Producer.Data
{
using System;
using System.Collections.Generic;

using Draritix.Data;
using System.Transactions;

    /// <summary>
    /// Entity containing properties of Languages for List of Values.
    /// </summary>
    public class FenladexLgePicklistREntity : EntityBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pointInTime">Point in time at which the data is retrieved or null for current data.</param>
        /// <param name="fields">All field definitions as projected in the cursor.</param>
        /// <param name="values">Values as available.</param>
        public FenladexLgePicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexLgePicklistRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Creates a clone of this entity.
        /// </summary>
        public FenladexLgePicklistREntity Clone()
		{
            // The cast relies on the base clone returning an FenladexLgePicklistREntity.
            return (FenladexLgePicklistREntity)base.Clone();
        }

        /// <summary>
        /// Field 'Code'.
        /// </summary>
        /// <SchemaField columnName="CODE" typeName="NVARCHAR2" typeCategory="varchar" size="200" precision="100" scale="0" label="Code" nullable="true">
        /// The code to uniquely identify the language.
        /// </SchemaField>
        public String code
        {
        	get
        	{
        		// This code is NVARCHAR2 of 100 characters, unlike lge_code, which is a CHAR
        		// column.
        		return GetField<String>(FenladexLgePicklistRFields.Current.code);
        	}
        	set
        	{
                SetField(FenladexLgePicklistRFields.Current.code, value);
        	}
        }

        /// <summary>
        /// Field 'Id'.
        /// </summary>
        /// <SchemaField columnName="ID" typeName="NUMBER" typeCategory="numeric" size="22" precision="39" scale="0" label="Id" nullable="true">
        /// Internal identification of this data element. This ensures rename action can be performed without having consequences for other information.
        /// </SchemaField>
        public Decimal? id
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLgePicklistRFields.Current.id);
        	}
        	set
        	{
                SetField(FenladexLgePicklistRFields.Current.id, value);
        	}
        }

        /// <summary>
        /// Field 'Code'.
        /// </summary>
        /// <SchemaField columnName="LGE_CODE" typeName="CHAR" typeCategory="varchar" size="4" precision="2" scale="0" label="Code" nullable="true">
        /// Code of the language
        /// </SchemaField>
        public String lge_code
        {
        	get
        	{
        		// The language code is a CHAR column, so values may be padded to its fixed width.
        		return GetField<String>(FenladexLgePicklistRFields.Current.lge_code);
        	}
        	set
        	{
                SetField(FenladexLgePicklistRFields.Current.lge_code, value);
        	}
        }

        /// <summary>
        /// Field 'Internal Id'.
        /// </summary>
        /// <SchemaField columnName="LGE_ID" typeName="NUMBER" typeCategory="numeric" size="22" precision="39" scale="0" label="Internal Id" nullable="true">
        /// The internal identification to uniquely identify the language.
        /// </SchemaField>
        public Decimal? lge_id
        {
        	get
        	{
        		// The internal id and the id are separate columns; do not treat one as the other.
        		return GetField<Decimal?>(FenladexLgePicklistRFields.Current.lge_id);
        	}
        	set
        	{
                SetField(FenladexLgePicklistRFields.Current.lge_id, value);
        	}
        }

        /// <summary>
        /// Field 'Omschrijving (Max. 30 Karakters)'.
        /// </summary>
        /// <SchemaField columnName="LGE_LABEL" typeName="NVARCHAR2" typeCategory="varchar" size="100" precision="50" scale="0" label="Omschrijving (Max. 30 Karakters)" nullable="true">
        /// The maximal thirty character description of the language
        /// </SchemaField>
        public String lge_label
        {
        	get
        	{
        		// The 30 character limit in the label is not enforced here.
        		return GetField<String>(FenladexLgePicklistRFields.Current.lge_label);
        	}
        	set
        	{
                SetField(FenladexLgePicklistRFields.Current.lge_label, value);
        	}
        }
    }
}
