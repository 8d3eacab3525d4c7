using System;
using System.Collections.Generic;

using Draritix.Data;

#pragma warning disable 1591

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity of table GLOSSARY_TERMS_V.
    /// </summary>
    public class FenladexGlossaryTermsVEntity: EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexGlossaryTermsVFields Metadata { get { return FenladexGlossaryTermsVFields.Current; } }

        #region Constructor.

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pointInTime">Point in time in the past or null for current values.</param>
        /// <param name="fields">Fields to create entity for.</param>
        /// <param name="values">Values for fields.</param>
        public FenladexGlossaryTermsVEntity(System.Nullable<DateTime> pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null) : base(DataContext.Current.FenladexGlossaryTermsVFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Clones this entity.
        /// </summary>
        /// <returns>Clone of this entity.</returns>
        public FenladexGlossaryTermsVEntity Clone() {return (FenladexGlossaryTermsVEntity)base.Clone();}

        #endregion // Constructor.

        #region Members.

        /// <summary>
        /// Getter and Setter for field APN_CODE.
        /// </summary>
        public System.String apn_code
        {
            // Reads through FenladexGlossaryTermsVFields.Current rather than the glossaries fields
            // class, even where the column names match. Keys from one fields class must not be
            // used on the other entity.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.apn_code); }

            // The same key as the getter. The getter and setter of each property must stay paired
            // on one field definition.
            set { base.SetField(FenladexGlossaryTermsVFields.Current.apn_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_DEPLOYED_FLAG.
        /// </summary>
        public System.Nullable<System.Boolean> apn_deployed_flag
        {
            // A nullable Boolean. null, false and true are three distinct stored states.
            get { return base.GetField<System.Nullable<System.Boolean>>(FenladexGlossaryTermsVFields.Current.apn_deployed_flag); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.apn_deployed_flag, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_ID.
        /// </summary>
        public System.Nullable<System.Decimal> apn_id
        {
            // In this entity the key keeps the lower-case name apn_id, while the glossaries entity
            // uses ApnId for its APN_ID column.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossaryTermsVFields.Current.apn_id); }

            // Writes through apn_id, matching the getter.
            set { base.SetField(FenladexGlossaryTermsVFields.Current.apn_id, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_LGE_CODE.
        /// </summary>
        public System.String apn_lge_code
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.apn_lge_code); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.apn_lge_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_LGE_DESCRIPTION.
        /// </summary>
        public System.String apn_lge_description
        {
            // A description column. It is never derived from apn_lge_code here, and setting the
            // code does not refresh it.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.apn_lge_description); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.apn_lge_description, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_LGE_ID.
        /// </summary>
        public System.Nullable<System.Decimal> apn_lge_id
        {
            // The key is apn_lge_id here, but ApnLgeId on the glossaries entity.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossaryTermsVFields.Current.apn_lge_id); }

            // The same apn_lge_id key as the getter.
            set { base.SetField(FenladexGlossaryTermsVFields.Current.apn_lge_id, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_NAME.
        /// </summary>
        public System.String apn_name
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.apn_name); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.apn_name, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field APN_PREFIX.
        /// </summary>
        public System.String apn_prefix
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.apn_prefix); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.apn_prefix, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_CODE.
        /// </summary>
        public System.String gsy_code
        {
            // Glossary columns repeated on each term row. Setting them on a term writes this
            // entity's own field and nothing else.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gsy_code); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gsy_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_DESCRIPTION.
        /// </summary>
        public System.String gsy_description
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gsy_description); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gsy_description, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_ID.
        /// </summary>
        public System.Nullable<System.Decimal> gsy_id
        {
            // The key is gsy_id here, while the glossaries entity reaches its GSY_ID column
            // through GlossaryId.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossaryTermsVFields.Current.gsy_id); }

            // Writes through gsy_id, the key the getter reads.
            set { base.SetField(FenladexGlossaryTermsVFields.Current.gsy_id, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_LABEL.
        /// </summary>
        public System.String gsy_label
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gsy_label); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gsy_label, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GSY_VOLLEDIGE_CODE.
        /// </summary>
        public System.String gsy_volledige_code
        {
            // A string here, as on the glossaries entity, unlike the decimal column of the same
            // name on the pick list entity.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gsy_volledige_code); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gsy_volledige_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN1.
        /// </summary>
        public System.String gtm_column1
        {
            // The numbered gtm_column properties map one to one onto their columns. As with the
            // glossary columns, they are declared in text order, so column 10 follows column 1.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column1); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column1, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN10.
        /// </summary>
        public System.String gtm_column10
        {
            // The tenth numbered column, placed second only by text sorting.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column10); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column10, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN2.
        /// </summary>
        public System.String gtm_column2
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column2); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column2, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN3.
        /// </summary>
        public System.String gtm_column3
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column3); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column3, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN4.
        /// </summary>
        public System.String gtm_column4
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column4); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column4, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN5.
        /// </summary>
        public System.String gtm_column5
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column5); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column5, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN6.
        /// </summary>
        public System.String gtm_column6
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column6); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column6, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN7.
        /// </summary>
        public System.String gtm_column7
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column7); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column7, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN8.
        /// </summary>
        public System.String gtm_column8
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column8); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column8, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN9.
        /// </summary>
        public System.String gtm_column9
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column9); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column9, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_COLUMN_TYPE.
        /// </summary>
        public System.String gtm_column_type
        {
            // A string read as is. Nothing here checks it against the numbered columns.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_column_type); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_column_type, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_CREATED_BY.
        /// </summary>
        public System.String gtm_created_by
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_created_by); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_created_by, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_CREATED_IN.
        /// </summary>
        public System.String gtm_created_in
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_created_in); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_created_in, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_DATE_CREATED.
        /// </summary>
        public System.Nullable<System.DateTime> gtm_date_created
        {
            // A nullable DateTime. A missing date reads as null, and no default is supplied.
            get { return base.GetField<System.Nullable<System.DateTime>>(FenladexGlossaryTermsVFields.Current.gtm_date_created); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_date_created, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_DATE_INTRF_CREATED.
        /// </summary>
        public System.Nullable<System.DateTime> gtm_date_intrf_created
        {
            // The interface created date is separate from gtm_date_created. Setting one leaves the
            // other as it was.
            get { return base.GetField<System.Nullable<System.DateTime>>(FenladexGlossaryTermsVFields.Current.gtm_date_intrf_created); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_date_intrf_created, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_DATE_INTRF_LAST_UPDATED.
        /// </summary>
        public System.Nullable<System.DateTime> gtm_date_intrf_last_updated
        {
            get { return base.GetField<System.Nullable<System.DateTime>>(FenladexGlossaryTermsVFields.Current.gtm_date_intrf_last_updated); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_date_intrf_last_updated, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_DATE_LAST_UPDATED.
        /// </summary>
        public System.Nullable<System.DateTime> gtm_date_last_updated
        {
            // Null is returned when no date is stored. The getter never falls back to the created
            // date.
            get { return base.GetField<System.Nullable<System.DateTime>>(FenladexGlossaryTermsVFields.Current.gtm_date_last_updated); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_date_last_updated, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_DEFINITION.
        /// </summary>
        public System.String gtm_definition
        {
            // The definition, the documentation, the label and the term are four separate string
            // columns. None is filled from another.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_definition); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_definition, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_DOCUMENTATION.
        /// </summary>
        public System.String gtm_documentation
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_documentation); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_documentation, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_ID.
        /// </summary>
        public System.Nullable<System.Decimal> gtm_id
        {
            // The term's own id, distinct from gsy_id, which names the glossary the row belongs
            // to.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossaryTermsVFields.Current.gtm_id); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_id, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_LABEL.
        /// </summary>
        public System.String gtm_label
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_label); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_label, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_LANGUAGE_INDEPENDENT_FLAG.
        /// </summary>
        public System.Nullable<System.Boolean> gtm_language_independent_flag
        {
            // A nullable flag. When no value is stored, null is read back rather than false.
            get { return base.GetField<System.Nullable<System.Boolean>>(FenladexGlossaryTermsVFields.Current.gtm_language_independent_flag); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_language_independent_flag, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_NK.
        /// </summary>
        public System.String gtm_nk
        {
            // The GTM_NK column goes through the key gtm_nk here, while the glossaries entity uses
            // GlossaryNaturalKey for GSY_NK. Key naming is not uniform across the fields classes.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_nk); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_nk, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_ORIG_SYSTEM_GROUP.
        /// </summary>
        public System.String gtm_orig_system_group
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_orig_system_group); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_orig_system_group, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_ORIG_SYSTEM_REFERENCE.
        /// </summary>
        public System.String gtm_orig_system_reference
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_orig_system_reference); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_orig_system_reference, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_SESSION_CREATED.
        /// </summary>
        public System.String gtm_session_created
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_session_created); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_session_created, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_SESSION_UPDATED.
        /// </summary>
        public System.String gtm_session_updated
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_session_updated); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_session_updated, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_TERM.
        /// </summary>
        public System.String gtm_term
        {
            // The term text itself, read with no trimming or case change.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_term); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_term, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_TRANSACTION_CREATED.
        /// </summary>
        public System.Nullable<System.Decimal> gtm_transaction_created
        {
            // Nullable decimal, so a value too large for long still fits, and an unset value reads
            // as null.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossaryTermsVFields.Current.gtm_transaction_created); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_transaction_created, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_TRANSACTION_UPDATED.
        /// </summary>
        public System.Nullable<System.Decimal> gtm_transaction_updated
        {
            // Independent of gtm_transaction_created. Updating a row through this setter does not
            // touch the created value.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossaryTermsVFields.Current.gtm_transaction_updated); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_transaction_updated, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_UPDATED_BY.
        /// </summary>
        public System.String gtm_updated_by
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_updated_by); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_updated_by, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field GTM_UPDATED_IN.
        /// </summary>
        public System.String gtm_updated_in
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.gtm_updated_in); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.gtm_updated_in, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field LGE_CODE.
        /// </summary>
        public System.String lge_code
        {
            // These columns describe a language and are reached through this entity's own keys.
            // They are separate from the apn_lge columns.
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.lge_code); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.lge_code, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field LGE_CODE_ULT.
        /// </summary>
        public System.String lge_code_ult
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.lge_code_ult); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.lge_code_ult, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field LGE_DESCRIPTION.
        /// </summary>
        public System.String lge_description
        {
            get { return base.GetField<System.String>(FenladexGlossaryTermsVFields.Current.lge_description); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.lge_description, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field LGE_ID.
        /// </summary>
        public System.Nullable<System.Decimal> lge_id
        {
            // The key is lge_id here, but LgeId on the glossaries entity.
            get { return base.GetField<System.Nullable<System.Decimal>>(FenladexGlossaryTermsVFields.Current.lge_id); }

            // Writes through lge_id, matching the getter.
            set { base.SetField(FenladexGlossaryTermsVFields.Current.lge_id, value); }
        }
	
        /// <summary>
        /// Getter and Setter for field MAN_APN_CHANGES_ALLOWED_FLAG.
        /// </summary>
        public System.Nullable<System.Boolean> man_apn_changes_allowed_flag
        {
            // Nullable like the other flags. The getter does not turn null into false.
            get { return base.GetField<System.Nullable<System.Boolean>>(FenladexGlossaryTermsVFields.Current.man_apn_changes_allowed_flag); }

            set { base.SetField(FenladexGlossaryTermsVFields.Current.man_apn_changes_allowed_flag, value); }
        }
	
        #endregion // Members.
    }

}
