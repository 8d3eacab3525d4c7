using System;
using System.Collections.Generic;

using Draritix.Data;

#pragma warning disable 1591

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity of table GLOSSARIES_V.
    /// </summary>
    public class FenladexGlossariesVEntity: EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexGlossariesVFields Metadata { get { return FenladexGlossariesVFields.Current; } }

        #region Constructor.

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pointInTime">Point in time in the past or null for current values.</param>
        /// <param name="fields">Fields to create entity for.</param>
        /// <param name="values">Values for fields.</param>
        public FenladexGlossariesVEntity(System.Nullable<DateTime> pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null) : base(DataContext.Current.FenladexGlossariesVFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Clones this entity.
        /// </summary>
        /// <returns>Clone of this entity.</returns>
        public FenladexGlossariesVEntity Clone() {return (FenladexGlossariesVEntity)base.Clone();}

        #endregion // Constructor.

        #region Members.

        /// <summary>
        /// Getter and Setter for field APN_CODE.
        /// </summary>
        public System.String apn_code
        {
            // The getter and setter of each property name the same field definition from
            // FenladexGlossariesVFields.Current, so a value written here reads back through the same
            // column. If only one side is renamed, the property reads one column and writes
            // another.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.apn_code); }

            // The value goes to the base class as given. Any check on length or content is left to
            // SetField and the field definition, not done here.
            set { base.SetField(FenladexGlossariesVFields.Current.apn_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_DEPLOYED_FLAG.
        /// </summary>
        public System.Nullable<System.Boolean> apn_deployed_flag
        {
            // The type argument must match the declared property type.
            // System.Nullable<System.Boolean> lets an unset flag read as null rather than false,
            // so callers must not treat null as false.
            get { return base.GetField<System.Nullable<System.Boolean>>(FenladexGlossariesVFields.Current.apn_deployed_flag); }

            // Assigning null stores an empty flag. It is a distinct third state next to true and
            // false.
            set { base.SetField(FenladexGlossariesVFields.Current.apn_deployed_flag, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_ID.
        /// </summary>
        public System.Nullable<System.Decimal> apn_id
        {
            // This key is named ApnId rather than apn_id, unlike most of its neighbours. Renaming
            // the property does not rename the key, and renaming the key must be done on both the
            // getter and the setter.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossariesVFields.Current.ApnId); }

            // The same ApnId key as the getter. Keep both in step when the fields class changes.
            set { base.SetField(FenladexGlossariesVFields.Current.ApnId, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_LGE_CODE.
        /// </summary>
        public System.String apn_lge_code
        {
            // A string column. Null comes back as null when the field holds no value, so callers
            // should not assume an empty string.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.apn_lge_code); }

            set { base.SetField(FenladexGlossariesVFields.Current.apn_lge_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_LGE_DESCRIPTION.
        /// </summary>
        public System.String apn_lge_description
        {
            // Reads the description paired with apn_lge_code. The two are separate columns and
            // setting one never changes the other.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.apn_lge_description); }

            set { base.SetField(FenladexGlossariesVFields.Current.apn_lge_description, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_LGE_ID.
        /// </summary>
        public System.Nullable<System.Decimal> apn_lge_id
        {
            // This key is named ApnLgeId, not apn_lge_id. The glossary terms entity uses the
            // lower-case apn_lge_id on its own fields class, so code shared between the two cannot
            // assume the same key names.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossariesVFields.Current.ApnLgeId); }

            // Writes through the same ApnLgeId key as the getter.
            set { base.SetField(FenladexGlossariesVFields.Current.ApnLgeId, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_NAME.
        /// </summary>
        public System.String apn_name
        {
            // A plain string column with no conversion, read as of the entity's point in time when
            // one was given to the constructor.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.apn_name); }

            set { base.SetField(FenladexGlossariesVFields.Current.apn_name, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_PREFIX.
        /// </summary>
        public System.String apn_prefix
        {
            // The prefix is stored and returned as is. Nothing here trims or joins it to other
            // values.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.apn_prefix); }

            set { base.SetField(FenladexGlossariesVFields.Current.apn_prefix, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_CODE.
        /// </summary>
        public System.String gsy_code
        {
            // The gsy_code column. The pick list entity has a column of the same name, but each
            // reads its own fields class.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_code); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN1.
        /// </summary>
        public System.String gsy_column1
        {
            // The numbered gsy_column properties map one to one onto their columns. The names sort
            // as text (1, 10, 2 and so on), so declaration order is not numeric order.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column1); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column1, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN10.
        /// </summary>
        public System.String gsy_column10
        {
            // Column 10 sits after column 1 here only because of text sorting. It is still the
            // tenth of the numbered columns.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column10); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column10, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN2.
        /// </summary>
        public System.String gsy_column2
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column2); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column2, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN3.
        /// </summary>
        public System.String gsy_column3
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column3); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column3, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN4.
        /// </summary>
        public System.String gsy_column4
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column4); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column4, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN5.
        /// </summary>
        public System.String gsy_column5
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column5); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column5, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN6.
        /// </summary>
        public System.String gsy_column6
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column6); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column6, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN7.
        /// </summary>
        public System.String gsy_column7
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column7); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column7, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN8.
        /// </summary>
        public System.String gsy_column8
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column8); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column8, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN9.
        /// </summary>
        public System.String gsy_column9
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column9); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column9, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COLUMN_TYPE.
        /// </summary>
        public System.String gsy_column_type
        {
            // A string column read without interpretation. Any meaning given to its value lies
            // outside this class.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_column_type); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_column_type, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_COPYRIGHT.
        /// </summary>
        public System.String gsy_copyright
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_copyright); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_copyright, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_CREATED_BY.
        /// </summary>
        public System.String gsy_created_by
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_created_by); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_created_by, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_CREATED_IN.
        /// </summary>
        public System.String gsy_created_in
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_created_in); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_created_in, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_DATE_CREATED.
        /// </summary>
        public System.Nullable<System.DateTime> gsy_date_created
        {
            // A nullable DateTime. A missing date reads as null, not DateTime.MinValue.
            get { return base.GetField<System.Nullable<System.DateTime>>(FenladexGlossariesVFields.Current.gsy_date_created); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_date_created, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_DATE_INTRF_CREATED.
        /// </summary>
        public System.Nullable<System.DateTime> gsy_date_intrf_created
        {
            // The interface created date is a separate column from gsy_date_created. Setting one
            // leaves the other unchanged.
            get { return base.GetField<System.Nullable<System.DateTime>>(FenladexGlossariesVFields.Current.gsy_date_intrf_created); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_date_intrf_created, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_DATE_INTRF_LAST_UPDATED.
        /// </summary>
        public System.Nullable<System.DateTime> gsy_date_intrf_last_updated
        {
            get { return base.GetField<System.Nullable<System.DateTime>>(FenladexGlossariesVFields.Current.gsy_date_intrf_last_updated); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_date_intrf_last_updated, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_DATE_LAST_UPDATED.
        /// </summary>
        public System.Nullable<System.DateTime> gsy_date_last_updated
        {
            // Null means no value is stored. The getter never substitutes the created date.
            get { return base.GetField<System.Nullable<System.DateTime>>(FenladexGlossariesVFields.Current.gsy_date_last_updated); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_date_last_updated, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_DESCRIPTION.
        /// </summary>
        public System.String gsy_description
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_description); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_description, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_DESCRIPTION_I18N.
        /// </summary>
        public System.String gsy_description_i18n
        {
            // A separate column from gsy_description. Setting one never fills the other.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_description_i18n); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_description_i18n, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_DOCUMENTATION.
        /// </summary>
        public System.String gsy_documentation
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_documentation); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_documentation, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_ID.
        /// </summary>
        public System.Nullable<System.Decimal> gsy_id
        {
            // This property reads the key named GlossaryId, not gsy_id. The terms and pick list
            // entities use gsy_id on their own fields classes for their GSY_ID columns.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossariesVFields.Current.GlossaryId); }

            // Writes through GlossaryId, matching the getter. Changing one alone would split reads
            // and writes across two columns.
            set { base.SetField(FenladexGlossariesVFields.Current.GlossaryId, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_LABEL.
        /// </summary>
        public System.String gsy_label
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_label); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_label, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_NK.
        /// </summary>
        public System.String gsy_nk
        {
            // The GSY_NK column is reached through the key GlossaryNaturalKey, so searching for
            // gsy_nk in the fields class will not find it.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.GlossaryNaturalKey); }

            // Writes through the same GlossaryNaturalKey key as the getter.
            set { base.SetField(FenladexGlossariesVFields.Current.GlossaryNaturalKey, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_ORIG_SYSTEM_GROUP.
        /// </summary>
        public System.String gsy_orig_system_group
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_orig_system_group); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_orig_system_group, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_ORIG_SYSTEM_REFERENCE.
        /// </summary>
        public System.String gsy_orig_system_reference
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_orig_system_reference); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_orig_system_reference, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_SESSION_CREATED.
        /// </summary>
        public System.String gsy_session_created
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_session_created); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_session_created, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_SESSION_UPDATED.
        /// </summary>
        public System.String gsy_session_updated
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_session_updated); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_session_updated, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_TRANSACTION_CREATED.
        /// </summary>
        public System.Nullable<System.Decimal> gsy_transaction_created
        {
            // Transaction numbers are held as nullable decimals, so a value beyond the range of
            // long still fits, and an unset value reads as null.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossariesVFields.Current.gsy_transaction_created); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_transaction_created, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_TRANSACTION_UPDATED.
        /// </summary>
        public System.Nullable<System.Decimal> gsy_transaction_updated
        {
            // A nullable decimal like gsy_transaction_created. The two columns are independent.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossariesVFields.Current.gsy_transaction_updated); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_transaction_updated, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_UPDATED_BY.
        /// </summary>
        public System.String gsy_updated_by
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_updated_by); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_updated_by, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_UPDATED_IN.
        /// </summary>
        public System.String gsy_updated_in
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_updated_in); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_updated_in, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_VOLLEDIGE_CODE.
        /// </summary>
        public System.String gsy_volledige_code
        {
            // In this entity the GSY_VOLLEDIGE_CODE column is a string. In the pick list entity
            // the column of the same name is a nullable decimal, so moving a value between them
            // needs an explicit conversion.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.gsy_volledige_code); }

            set { base.SetField(FenladexGlossariesVFields.Current.gsy_volledige_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field LGE_CODE.
        /// </summary>
        public System.String lge_code
        {
            // lge_code is a column in its own right, separate from apn_lge_code above. The two may
            // hold different values.
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.lge_code); }

            set { base.SetField(FenladexGlossariesVFields.Current.lge_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field LGE_CODE_ULT.
        /// </summary>
        public System.String lge_code_ult
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.lge_code_ult); }

            set { base.SetField(FenladexGlossariesVFields.Current.lge_code_ult, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field LGE_DESCRIPTION.
        /// </summary>
        public System.String lge_description
        {
            get { return base.GetField<System.String>(FenladexGlossariesVFields.Current.lge_description); }

            set { base.SetField(FenladexGlossariesVFields.Current.lge_description, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field LGE_ID.
        /// </summary>
        public System.Nullable<System.Decimal> lge_id
        {
            // This key is named LgeId, not lge_id. In the terms entity the same column is reached
            // through lge_id.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossariesVFields.Current.LgeId); }

            // Writes through LgeId, the same key the getter uses.
            set { base.SetField(FenladexGlossariesVFields.Current.LgeId, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field MAN_APN_CHANGES_ALLOWED_FLAG.
        /// </summary>
        public System.Nullable<System.Boolean> man_apn_changes_allowed_flag
        {
            // Nullable like the other flags, so callers must decide how null is treated; the
            // getter does not default it.
            get { return base.GetField<System.Nullable<System.Boolean>>(FenladexGlossariesVFields.Current.man_apn_changes_allowed_flag); }

            set { base.SetField(FenladexGlossariesVFields.Current.man_apn_changes_allowed_flag, value); }
        }
	
        #endregion // Members.
    }

}
