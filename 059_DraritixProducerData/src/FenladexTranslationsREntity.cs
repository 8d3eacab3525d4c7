/*
 * Presents one translation row as a typed entity over EntityBase. It combines values under several
 * prefixes: identifiers and codes as decimal? or string, two bool? flags, and four text columns
 * from tln_text to tln_text_4. The constructor ties the instance to FenladexTranslationsRFactory
 * from DataContext.Current and forwards the point in time, field definitions and values to the
 * base. Every property reads through GetField with its declared type and writes through SetField,
 * keyed by the definition in FenladexTranslationsRFields.Current.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity of type 'FenladexTranslationsREntity'.
    /// </summary>
    public class FenladexTranslationsREntity : EntityBase
    {
         /// <summary>
        /// Factory to construct entities of type 'FenladexTranslationsREntity'.
        /// </summary>
        public FenladexTranslationsREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values) : 
                base(DataContext.Current.FenladexTranslationsRFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Clone this entity for safe reuse without side-effects.
        /// </summary>        
        public FenladexTranslationsREntity Clone()
        {
            // The cast to this type throws InvalidCastException if base.Clone returns an object of
            // a different runtime type.
            return (FenladexTranslationsREntity)base.Clone();
        }

        /// <summary>
        /// 'ale_id'.
        /// </summary>
        public decimal? ale_id
        {
            get { return GetField<decimal?>(FenladexTranslationsRFields.Current.ale_id); }
            set { SetField(FenladexTranslationsRFields.Current.ale_id, value); }
        }
                
        /// <summary>
        /// 'ale_usable_in_ui_flag'.
        /// </summary>
        public bool? ale_usable_in_ui_flag
        {
            // The flags are bool?, so they have three states. A test such as ale_usable_in_ui_flag
            // == true is false both for a false value and for null; checking for false needs ==
            // false, not a negation of the true test.
            get { return GetField<bool?>(FenladexTranslationsRFields.Current.ale_usable_in_ui_flag); }
            set { SetField(FenladexTranslationsRFields.Current.ale_usable_in_ui_flag, value); }
        }
                
        /// <summary>
        /// 'apn_code'.
        /// </summary>
        public string apn_code
        {
            get { return GetField<string>(FenladexTranslationsRFields.Current.apn_code); }
            set { SetField(FenladexTranslationsRFields.Current.apn_code, value); }
        }
                
        /// <summary>
        /// 'apn_deployed_flag'.
        /// </summary>
        public bool? apn_deployed_flag
        {
            get { return GetField<bool?>(FenladexTranslationsRFields.Current.apn_deployed_flag); }
            set { SetField(FenladexTranslationsRFields.Current.apn_deployed_flag, value); }
        }
                
        /// <summary>
        /// 'apn_id'.
        /// </summary>
        public decimal? apn_id
        {
            get { return GetField<decimal?>(FenladexTranslationsRFields.Current.apn_id); }
            set { SetField(FenladexTranslationsRFields.Current.apn_id, value); }
        }
                
        /// <summary>
        /// 'apn_prefix'.
        /// </summary>
        public string apn_prefix
        {
            get { return GetField<string>(FenladexTranslationsRFields.Current.apn_prefix); }
            set { SetField(FenladexTranslationsRFields.Current.apn_prefix, value); }
        }
                
        /// <summary>
        /// 'code'.
        /// </summary>
        public decimal? code
        {
            // code is a decimal? here, while apn_code and lge_code are strings. The same name
            // carries different types across these entities, so a code from this record cannot be
            // compared directly with a string code.
            get { return GetField<decimal?>(FenladexTranslationsRFields.Current.code); }
            set { SetField(FenladexTranslationsRFields.Current.code, value); }
        }
                
        /// <summary>
        /// 'id'.
        /// </summary>
        public decimal? id
        {
            // id and the prefixed ids ale_id, apn_id, lge_id and tln_id each have their own field
            // definition. Setting one through its property does not change the others in this
            // class.
            get { return GetField<decimal?>(FenladexTranslationsRFields.Current.id); }
            set { SetField(FenladexTranslationsRFields.Current.id, value); }
        }
                
        /// <summary>
        /// 'lge_code'.
        /// </summary>
        public string lge_code
        {
            get { return GetField<string>(FenladexTranslationsRFields.Current.lge_code); }
            set { SetField(FenladexTranslationsRFields.Current.lge_code, value); }
        }
                
        /// <summary>
        /// 'lge_id'.
        /// </summary>
        public decimal? lge_id
        {
            get { return GetField<decimal?>(FenladexTranslationsRFields.Current.lge_id); }
            set { SetField(FenladexTranslationsRFields.Current.lge_id, value); }
        }
                
        /// <summary>
        /// 'tln_id'.
        /// </summary>
        public decimal? tln_id
        {
            get { return GetField<decimal?>(FenladexTranslationsRFields.Current.tln_id); }
            set { SetField(FenladexTranslationsRFields.Current.tln_id, value); }
        }
                
        /// <summary>
        /// 'tln_resource_code'.
        /// </summary>
        public string tln_resource_code
        {
            get { return GetField<string>(FenladexTranslationsRFields.Current.tln_resource_code); }
            set { SetField(FenladexTranslationsRFields.Current.tln_resource_code, value); }
        }
                
        /// <summary>
        /// 'tln_text'.
        /// </summary>
        public string tln_text
        {
            // tln_text through tln_text_4 are four independent string fields. This class neither
            // copies nor falls back from one to another, so reading an unset tln_text_2 does not
            // return tln_text.
            get { return GetField<string>(FenladexTranslationsRFields.Current.tln_text); }
            set { SetField(FenladexTranslationsRFields.Current.tln_text, value); }
        }
                
        /// <summary>
        /// 'tln_text_2'.
        /// </summary>
        public string tln_text_2
        {
            get { return GetField<string>(FenladexTranslationsRFields.Current.tln_text_2); }
            set { SetField(FenladexTranslationsRFields.Current.tln_text_2, value); }
        }
                
        /// <summary>
        /// 'tln_text_3'.
        /// </summary>
        public string tln_text_3
        {
            get { return GetField<string>(FenladexTranslationsRFields.Current.tln_text_3); }
            set { SetField(FenladexTranslationsRFields.Current.tln_text_3, value); }
        }
                
        /// <summary>
        /// 'tln_text_4'.
        /// </summary>
        public string tln_text_4
        {
            get { return GetField<string>(FenladexTranslationsRFields.Current.tln_text_4); }
            set { SetField(FenladexTranslationsRFields.Current.tln_text_4, value); }
        }
    }
}
