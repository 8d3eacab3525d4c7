namespace Draritix.Producer.Data
{
using System;
using System.Collections.Generic;

using Draritix.Data;
using System.Transactions;

    /// <summary>
    /// Entity containing properties of License Usages.
    /// </summary>
    public class FenladexLceUsageREntity : EntityBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pointInTime">Point in time at which the data is retrieved or null for current data.</param>
        /// <param name="fields">All field definitions as projected in the cursor.</param>
        /// <param name="values">Values as available.</param>
        public FenladexLceUsageREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexLceUsageRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Creates a clone of this entity.
        /// </summary>
        public FenladexLceUsageREntity Clone()
		{
            // The cast relies on the base clone returning an FenladexLceUsageREntity.
            return (FenladexLceUsageREntity)base.Clone();
        }

        /// <summary>
        /// Field 'Code'.
        /// </summary>
        /// <SchemaField columnName="CODE" typeName="CHAR" typeCategory="varchar" size="12" precision="12" scale="0" label="Code" nullable="true">
        /// Code of the usage field.
        /// </SchemaField>
        public String code
        {
        	get
        	{
        		// The code is a fixed-width CHAR of 12, so shorter values may come back padded
        		// with spaces.
        		return GetField<String>(FenladexLceUsageRFields.Current.code);
        	}
        	set
        	{
                SetField(FenladexLceUsageRFields.Current.code, value);
        	}
        }

        /// <summary>
        /// Field 'Id'.
        /// </summary>
        /// <SchemaField columnName="ID" typeName="NUMBER" typeCategory="numeric" size="22" precision="15" scale="0" label="Id" nullable="true">
        /// Internal identification of this data element. This ensures rename action can be performed without having consequences for other information.
        /// </SchemaField>
        public Decimal? id
        {
        	get
        	{
        		return GetField<Decimal?>(FenladexLceUsageRFields.Current.id);
        	}
        	set
        	{
                SetField(FenladexLceUsageRFields.Current.id, value);
        	}
        }

        /// <summary>
        /// Field 'Omschrijving'.
        /// </summary>
        /// <SchemaField columnName="LUE_DESCRIPTION" typeName="NVARCHAR2" typeCategory="varchar" size="100" precision="50" scale="0" label="Omschrijving" nullable="true">
        /// Description.
        /// </SchemaField>
        public String lue_description
        {
        	get
        	{
        		return GetField<String>(FenladexLceUsageRFields.Current.lue_description);
        	}
        	set
        	{
                SetField(FenladexLceUsageRFields.Current.lue_description, value);
        	}
        }

        /// <summary>
        /// Field 'Max.'.
        /// </summary>
        /// <SchemaField columnName="LUE_MAX" typeName="NUMBER" typeCategory="numeric" size="22" precision="9" scale="9" label="Max." nullable="true">
        /// Maximaal aantal
        /// </SchemaField>
        public Decimal? lue_max
        {
        	get
        	{
        		// The maximum has precision 9 and scale 9 in the schema; it maps to Decimal? and
        		// reads null when empty.
        		return GetField<Decimal?>(FenladexLceUsageRFields.Current.lue_max);
        	}
        	set
        	{
                SetField(FenladexLceUsageRFields.Current.lue_max, value);
        	}
        }

        /// <summary>
        /// Field 'Now'.
        /// </summary>
        /// <SchemaField columnName="LUE_NOW" typeName="NUMBER" typeCategory="numeric" size="22" precision="9" scale="9" label="Now" nullable="true">
        /// Value of the field
        /// </SchemaField>
        public Decimal? lue_now
        {
        	get
        	{
        		// The current value uses the same numeric shape as the maximum, so the two can be
        		// compared directly once neither is null.
        		return GetField<Decimal?>(FenladexLceUsageRFields.Current.lue_now);
        	}
        	set
        	{
                SetField(FenladexLceUsageRFields.Current.lue_now, value);
        	}
        }

        /// <summary>
        /// Field 'Now Type'.
        /// </summary>
        /// <SchemaField columnName="LUE_NOW_TYPE" typeName="NVARCHAR2" typeCategory="varchar" size="100" precision="50" scale="0" label="Now Type" nullable="true">
        /// Type of the value
        /// </SchemaField>
        public String lue_now_type
        {
        	get
        	{
        		// The value type is free text of up to 50 characters that describes the current
        		// value.
        		return GetField<String>(FenladexLceUsageRFields.Current.lue_now_type);
        	}
        	set
        	{
                SetField(FenladexLceUsageRFields.Current.lue_now_type, value);
        	}
        }
    }
}
