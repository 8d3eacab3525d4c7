/*
 * Wraps one translation record as a typed entity over EntityBase. It carries string codes,
 * decimal? ids, DateTime? creation and update times, several bool? flags, and a set of text
 * variants. The constructor binds the instance to FenladexTranslationsSmokeRFactory from
 * DataContext.Current and passes the point in time, field definitions and values to the base
 * class. Each property is a pass-through: the getter calls GetField with the property's own type
 * and the setter calls SetField, both keyed by the definition in
 * FenladexTranslationsSmokeRFields.Current. No property here computes or checks any value against
 * another.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity of type 'FenladexTranslationsSmokeREntity'.
    /// </summary>
    public class FenladexTranslationsSmokeREntity : EntityBase
    {
         /// <summary>
        /// Factory to construct entities of type 'FenladexTranslationsSmokeREntity'.
        /// </summary>
        public FenladexTranslationsSmokeREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values) : 
                base(DataContext.Current.FenladexTranslationsSmokeRFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Clone this entity for safe reuse without side-effects.
        /// </summary>        
        public FenladexTranslationsSmokeREntity Clone()
        {
            // Returns the base copy cast to this type; the explicit cast throws
            // InvalidCastException if base.Clone hands back another runtime type.
            return (FenladexTranslationsSmokeREntity)base.Clone();
        }

        /// <summary>
        /// 'apn_code'.
        /// </summary>
        public string apn_code
        {
            // apn_code is text here, as in FenladexTranslationsREntity, so values from the two
            // entities share a type and can be compared directly.
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.apn_code); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.apn_code, value); }
        }
                
        /// <summary>
        /// 'code'.
        /// </summary>
        public string code
        {
            // Code is a string in this record, unlike the decimal code of
            // FenladexTranslationsREntity, so the two cannot be compared directly.
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.code); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.code, value); }
        }
                
        /// <summary>
        /// 'id'.
        /// </summary>
        public decimal? id
        {
            // id is decimal?. It is a different field from tln_id further down, with its own
            // definition, and nothing in this class keeps the two equal.
            get { return GetField<decimal?>(FenladexTranslationsSmokeRFields.Current.id); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.id, value); }
        }
                
        /// <summary>
        /// 'lge_code'.
        /// </summary>
        public string lge_code
        {
            // lge_code is a string, matching the lge_code of FenladexTranslationsREntity. This
            // entity has no lge_id beside it.
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.lge_code); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.lge_code, value); }
        }
                
        /// <summary>
        /// 'tln_created_by'.
        /// </summary>
        public string tln_created_by
        {
            // tln_created_by and tln_updated_by are plain string fields. This class itself never
            // assigns them; they hold only what was loaded or set explicitly.
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_created_by); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_created_by, value); }
        }
                
        /// <summary>
        /// 'tln_date_created'.
        /// </summary>
        public DateTime? tln_date_created
        {
            // tln_date_created and tln_date_last_updated are separate DateTime? fields. This class
            // adds no check between them, so a last-updated time earlier than the created time is
            // not refused here.
            get { return GetField<DateTime?>(FenladexTranslationsSmokeRFields.Current.tln_date_created); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_date_created, value); }
        }
                
        /// <summary>
        /// 'tln_date_last_updated'.
        /// </summary>
        public DateTime? tln_date_last_updated
        {
            get { return GetField<DateTime?>(FenladexTranslationsSmokeRFields.Current.tln_date_last_updated); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_date_last_updated, value); }
        }
                
        /// <summary>
        /// 'tln_glossary_flag'.
        /// </summary>
        public bool? tln_glossary_flag
        {
            // The flags are bool? with three states. A null flag fails both == true and == false,
            // so treat null as its own case rather than as false.
            get { return GetField<bool?>(FenladexTranslationsSmokeRFields.Current.tln_glossary_flag); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_glossary_flag, value); }
        }
                
        /// <summary>
        /// 'tln_id'.
        /// </summary>
        public decimal? tln_id
        {
            // tln_id is decimal? and independent of id. Lifted comparisons such as tln_id == id
            // are false when only one side is null, and true when both sides are null.
            get { return GetField<decimal?>(FenladexTranslationsSmokeRFields.Current.tln_id); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_id, value); }
        }
                
        /// <summary>
        /// 'tln_ie_flag'.
        /// </summary>
        public bool? tln_ie_flag
        {
            get { return GetField<bool?>(FenladexTranslationsSmokeRFields.Current.tln_ie_flag); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_ie_flag, value); }
        }
                
        /// <summary>
        /// 'tln_iv_flag'.
        /// </summary>
        public bool? tln_iv_flag
        {
            get { return GetField<bool?>(FenladexTranslationsSmokeRFields.Current.tln_iv_flag); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_iv_flag, value); }
        }
                
        /// <summary>
        /// 'tln_resource_code'.
        /// </summary>
        public string tln_resource_code
        {
            // tln_resource_code and tln_resource_code_np are two independent string fields, and
            // neither is derived from the other in this class.
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_resource_code); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_resource_code, value); }
        }
                
        /// <summary>
        /// 'tln_resource_code_np'.
        /// </summary>
        public string tln_resource_code_np
        {
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_resource_code_np); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_resource_code_np, value); }
        }
                
        /// <summary>
        /// 'tln_resource_flag'.
        /// </summary>
        public bool? tln_resource_flag
        {
            get { return GetField<bool?>(FenladexTranslationsSmokeRFields.Current.tln_resource_flag); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_resource_flag, value); }
        }
                
        /// <summary>
        /// 'tln_text'.
        /// </summary>
        public string tln_text
        {
            // tln_text to tln_text_4 are separate string fields. No property here falls back from
            // one to another when a value is null or empty.
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_text); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_text, value); }
        }
                
        /// <summary>
        /// 'tln_text_2'.
        /// </summary>
        public string tln_text_2
        {
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_text_2); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_text_2, value); }
        }
                
        /// <summary>
        /// 'tln_text_3'.
        /// </summary>
        public string tln_text_3
        {
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_text_3); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_text_3, value); }
        }
                
        /// <summary>
        /// 'tln_text_4'.
        /// </summary>
        public string tln_text_4
        {
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_text_4); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_text_4, value); }
        }
                
        /// <summary>
        /// 'tln_text_flat'.
        /// </summary>
        public string tln_text_flat
        {
            // tln_text_flat, tln_text_property and tln_text_unesc are stored fields read straight
            // through GetField. They are not computed from tln_text in this class, so a change to
            // tln_text alone is not reflected in them here.
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_text_flat); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_text_flat, value); }
        }
                
        /// <summary>
        /// 'tln_text_property'.
        /// </summary>
        public string tln_text_property
        {
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_text_property); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_text_property, value); }
        }
                
        /// <summary>
        /// 'tln_text_unesc'.
        /// </summary>
        public string tln_text_unesc
        {
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_text_unesc); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_text_unesc, value); }
        }
                
        /// <summary>
        /// 'tln_translateable_flag'.
        /// </summary>
        public bool? tln_translateable_flag
        {
            // tln_translateable_flag is bool? like the other flags, so a caller must decide
            // whether a null value counts as translatable.
            get { return GetField<bool?>(FenladexTranslationsSmokeRFields.Current.tln_translateable_flag); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_translateable_flag, value); }
        }
                
        /// <summary>
        /// 'tln_updated_by'.
        /// </summary>
        public string tln_updated_by
        {
            get { return GetField<string>(FenladexTranslationsSmokeRFields.Current.tln_updated_by); }
            set { SetField(FenladexTranslationsSmokeRFields.Current.tln_updated_by, value); }
        }
    }
}
