// ReSharper disable All

using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{

    /// <summary>
    /// One record of the module view, with one typed property per column. Every property goes
    /// through GetField and SetField with the matching entry of FenladexModulesVFields.Current, so a
    /// getter and its setter always address the same column.
    /// </summary>
    public class FenladexModulesVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexModulesVFields Metadata { get { return FenladexModulesVFields.Current; } }

        /// <summary>
        /// The constructor reads DataContext.Current when it runs, so a current context has to be
        /// in place before the entity is created, and the entity is tied to that context's
        /// FenladexModulesVFactory. All three parameters default to null, so the entity can be
        /// built with no arguments. They go to EntityBase unchanged, and EntityBase decides what a
        /// null point in time, field list or value list means.
        /// </summary>
        public FenladexModulesVEntity(
                DateTime? pointInTime = null,
                List<FieldDefinition> fields = null,
                List<object> values = null
            )
        : base(DataContext.Current.FenladexModulesVFactory, pointInTime, fields, values)
          {
          }



        /// <summary>
        /// This method hides the base Clone rather than overriding it, so it only runs when called
        /// through a FenladexModulesVEntity reference; a call through an EntityBase reference gets
        /// the base method instead. It casts the base copy to this type, and the cast throws
        /// InvalidCastException if the base ever returns another type.
        /// </summary>
        public FenladexModulesVEntity Clone()
        {
            return (FenladexModulesVEntity)base.Clone();
        }

        
        /// <summary>
        /// The field definition is fetched again from FenladexModulesVFields.Current on every get
        /// and set rather than stored in the entity, so each access uses whatever Current holds at
        /// that moment.
        /// </summary>
        public string apn_code
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.apn_code);
          }
          // The value is handed to SetField as given, with no null check or trimming here, so a
          // null or empty string reaches SetField unchanged.
          set
          {
            SetField(FenladexModulesVFields.Current.apn_code, value);
          }
        }
        
        /// <summary>
        /// A nullable flag has three states, and null is not false. Test it with GetValueOrDefault
        /// or compare it to true, because a bool? cannot be used directly as a condition.
        /// </summary>
        public System.Boolean? apn_deployed_flag
        {
          get
          {
            return GetField<System.Boolean?>(FenladexModulesVFields.Current.apn_deployed_flag);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.apn_deployed_flag, value);
          }
        }
        
        /// <summary>
        /// This property is named for what it reads but is backed by the apn_id column. The type is
        /// decimal? rather than an integer, so turning it into an int or long needs an explicit
        /// cast, which throws OverflowException for out-of-range values.
        /// </summary>
        public System.Decimal? ApplicationId
        {
          get
          {
            return GetField<System.Decimal?>(FenladexModulesVFields.Current.apn_id);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.apn_id, value);
          }
        }
        
        /// <summary>
        /// The apn_name column, read and written as a string like apn_code and apn_prefix.
        /// </summary>
        public string apn_name
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.apn_name);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.apn_name, value);
          }
        }
        
        public string apn_prefix
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.apn_prefix);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.apn_prefix, value);
          }
        }
        
        /// <summary>
        /// This flag is another nullable column, so the same three-state reading applies as for
        /// apn_deployed_flag.
        /// </summary>
        public System.Boolean? man_apn_changes_allowed_flag
        {
          get
          {
            return GetField<System.Boolean?>(FenladexModulesVFields.Current.man_apn_changes_allowed_flag);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.man_apn_changes_allowed_flag, value);
          }
        }
        
        /// <summary>
        /// A nullable flag; an unset value comes back as null, not false.
        /// </summary>
        public System.Boolean? mde_autocompleted_flag
        {
          get
          {
            return GetField<System.Boolean?>(FenladexModulesVFields.Current.mde_autocompleted_flag);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_autocompleted_flag, value);
          }
        }
        
        /// <summary>
        /// The getter returns the array that GetField hands back, so changing its elements in place
        /// never goes through SetField. To record a change through the entity, assign an array
        /// through the setter.
        /// </summary>
        public byte[] mde_binary_code
        {
          get
          {
            return GetField<byte[]>(FenladexModulesVFields.Current.mde_binary_code);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_binary_code, value);
          }
        }
        
        /// <summary>
        /// mde_code is a string column, while mde_volledige_code further down is a decimal, so the
        /// two cannot be compared without a conversion.
        /// </summary>
        public string mde_code
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_code);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_code, value);
          }
        }

        /// <summary>
        /// Nullable&lt;decimal&gt; is the same type as System.Decimal?. ModuleId passes this same
        /// mde_id field definition to GetField and SetField, so this property and ModuleId are two
        /// names for one column.
        /// </summary>
        public Nullable<decimal> mde_id
        {
          get
          {
            return GetField<Nullable<decimal>>(FenladexModulesVFields.Current.mde_id);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_id, value);
          }
        }
        
        /// <summary>
        /// The ten numbered string columns are declared in text order, so mde_column10 comes
        /// straight after mde_column1. Each one has its own field entry, and none of them depends
        /// on another.
        /// </summary>
        public string mde_column1
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column1);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column1, value);
          }
        }
        
        /// <summary>
        /// This is the tenth numbered column, placed here by alphabetical order of its name.
        /// </summary>
        public string mde_column10
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column10);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column10, value);
          }
        }
        
        public string mde_column2
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column2);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column2, value);
          }
        }
        
        public string mde_column3
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column3);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column3, value);
          }
        }
        
        public string mde_column4
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column4);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column4, value);
          }
        }
        
        public string mde_column5
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column5);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column5, value);
          }
        }
        
        public string mde_column6
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column6);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column6, value);
          }
        }
        
        public string mde_column7
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column7);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column7, value);
          }
        }
        
        public string mde_column8
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column8);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column8, value);
          }
        }
        
        /// <summary>
        /// This is the last of the numbered columns. mde_column_type, which follows, is a separate
        /// field.
        /// </summary>
        public string mde_column9
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column9);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column9, value);
          }
        }
        
        /// <summary>
        /// A string column, so no set of allowed values is enforced by this property.
        /// </summary>
        public string mde_column_type
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_column_type);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_column_type, value);
          }
        }
        
        /// <summary>
        /// A nullable flag; null, true and false are distinct values.
        /// </summary>
        public System.Boolean? mde_create_flag
        {
          get
          {
            return GetField<System.Boolean?>(FenladexModulesVFields.Current.mde_create_flag);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_create_flag, value);
          }
        }
        
        /// <summary>
        /// The mde_created_by column, a plain string, set and read as-is.
        /// </summary>
        public string mde_created_by
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_created_by);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_created_by, value);
          }
        }
        
        public string mde_created_in
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_created_in);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_created_in, value);
          }
        }
        
        /// <summary>
        /// DateTime? column; the property neither sets nor checks DateTime.Kind, so any time zone
        /// handling is up to the code that fills the value.
        /// </summary>
        public System.DateTime? mde_date_created
        {
          get
          {
            return GetField<System.DateTime?>(FenladexModulesVFields.Current.mde_date_created);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_date_created, value);
          }
        }
        
        /// <summary>
        /// A nullable date kept apart from mde_date_created; the two are separate fields, and
        /// setting one leaves the other unchanged.
        /// </summary>
        public System.DateTime? mde_date_intrf_created
        {
          get
          {
            return GetField<System.DateTime?>(FenladexModulesVFields.Current.mde_date_intrf_created);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_date_intrf_created, value);
          }
        }
        
        /// <summary>
        /// This date is independent of mde_date_last_updated; nothing here keeps the two in step.
        /// </summary>
        public System.DateTime? mde_date_intrf_last_updated
        {
          get
          {
            return GetField<System.DateTime?>(FenladexModulesVFields.Current.mde_date_intrf_last_updated);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_date_intrf_last_updated, value);
          }
        }
        
        /// <summary>
        /// A nullable timestamp, written only when a caller assigns it; reading or setting other
        /// properties does not update it.
        /// </summary>
        public System.DateTime? mde_date_last_updated
        {
          get
          {
            return GetField<System.DateTime?>(FenladexModulesVFields.Current.mde_date_last_updated);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_date_last_updated, value);
          }
        }
        
        public string mde_definition
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_definition);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_definition, value);
          }
        }
        
        public string mde_description
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_description);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_description, value);
          }
        }
        
        /// <summary>
        /// This string column is separate from mde_description, and the property does no lookup or
        /// translation between the two.
        /// </summary>
        public string mde_description_i18n
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_description_i18n);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_description_i18n, value);
          }
        }
        
        public string mde_documentation
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_documentation);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_documentation, value);
          }
        }
        
        /// <summary>
        /// The column is stored as a plain string rather than a Uri, so this property does not
        /// check its format.
        /// </summary>
        public string mde_icon_url
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_icon_url);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_icon_url, value);
          }
        }
        
        /// <summary>
        /// This property reads and writes the same mde_id field as the mde_id property above, so a
        /// value set through either one is what the other addresses.
        /// </summary>
        public System.Decimal? ModuleId
        {
          get
          {
            return GetField<System.Decimal?>(FenladexModulesVFields.Current.mde_id);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_id, value);
          }
        }
        
        public string mde_implementation_name
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_implementation_name);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_implementation_name, value);
          }
        }
        
        public string mde_label
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_label);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_label, value);
          }
        }
        
        public string mde_legacy_name
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_legacy_name);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_legacy_name, value);
          }
        }
        
        /// <summary>
        /// Named differently from its backing column mde_nk, which is the field it reads and
        /// writes.
        /// </summary>
        public string ModuleNaturalKey
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_nk);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_nk, value);
          }
        }
        
        public string mde_orig_system_group
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_orig_system_group);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_orig_system_group, value);
          }
        }
        
        public string mde_orig_system_reference
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_orig_system_reference);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_orig_system_reference, value);
          }
        }
        
        /// <summary>
        /// The mde_session_created column, a plain string.
        /// </summary>
        public string mde_session_created
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_session_created);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_session_created, value);
          }
        }
        
        public string mde_session_updated
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_session_updated);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_session_updated, value);
          }
        }
        
        public string mde_source_code
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_source_code);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_source_code, value);
          }
        }
        
        /// <summary>
        /// A decimal column, separate from mde_transaction_updated; neither one is derived from the
        /// other here.
        /// </summary>
        public System.Decimal? mde_transaction_created
        {
          get
          {
            return GetField<System.Decimal?>(FenladexModulesVFields.Current.mde_transaction_created);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_transaction_created, value);
          }
        }
        
        public System.Decimal? mde_transaction_updated
        {
          get
          {
            return GetField<System.Decimal?>(FenladexModulesVFields.Current.mde_transaction_updated);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_transaction_updated, value);
          }
        }
        
        public string mde_updated_by
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_updated_by);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_updated_by, value);
          }
        }
        
        public string mde_updated_in
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mde_updated_in);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_updated_in, value);
          }
        }
        
        /// <summary>
        /// Although its name ends in code, this column is a nullable decimal, unlike the string
        /// mde_code.
        /// </summary>
        public System.Decimal? mde_volledige_code
        {
          get
          {
            return GetField<System.Decimal?>(FenladexModulesVFields.Current.mde_volledige_code);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mde_volledige_code, value);
          }
        }
        
        /// <summary>
        /// The mle_ columns sit beside the mde_ columns in the same record, and ModuleLanguageId at
        /// the end reads mle_id.
        /// </summary>
        public string mle_code
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mle_code);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mle_code, value);
          }
        }
        
        public string mle_description
        {
          get
          {
            return GetField<string>(FenladexModulesVFields.Current.mle_description);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mle_description, value);
          }
        }
        
        /// <summary>
        /// Backed by the mle_id column under a different property name. Like the other ids it is
        /// decimal?, so converting it to an integer type needs an explicit cast.
        /// </summary>
        public System.Decimal? ModuleLanguageId
        {
          get
          {
            return GetField<System.Decimal?>(FenladexModulesVFields.Current.mle_id);
          }
          set
          {
            SetField(FenladexModulesVFields.Current.mle_id, value);
          }
        }
    }

}
