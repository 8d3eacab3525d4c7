/*
 * Exposes one row that combines the dmg, dst, viw, apn_dst, apn_viw and man fields as typed
 * properties over EntityBase. Construction passes the point in time and the field and value lists
 * to the base class, together with the factory read from DataContext.Current at that moment. Each
 * getter and setter fetches its field definition from FenladexDatasetMappingsVFields.Current on
 * every call and hands the work to GetField or SetField, and the class declares no fields of its
 * own. Ids and numbers are typed decimal?, flags bool? and dates DateTime?, so every non-string
 * property can hold null.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed record over EntityBase that joins a dataset column mapping with its dataset, view and
    /// the related apn dataset and view; each property maps one-to-one onto a field of
    /// FenladexDatasetMappingsVFields, so renaming a property without that field breaks the lookup.
    /// </summary>
    public class FenladexDatasetMappingsVEntity : global::Draritix.Data.EntityBase
    {
        
        /// <summary>
        /// The factory is taken from DataContext.Current only here, so an entity built under one
        /// context keeps that factory after Current moves on. pointInTime, fields and values go to
        /// the base class unchanged, and this constructor adds no checks of its own on them.
        /// </summary>
        public FenladexDatasetMappingsVEntity(Nullable<DateTime> pointInTime, List<global::Draritix.Data.FieldDefinition> fields, List<object> values) : base(DataContext.Current.FenladexDatasetMappingsVFactory, pointInTime, fields, values) { }
        
        
        
        /// <summary>
        /// Hides the base Clone with new instead of overriding it, so only calls made through a
        /// FenladexDatasetMappingsVEntity reference get this typed result; through an EntityBase
        /// reference the base method runs. The cast throws InvalidCastException if base.Clone
        /// returns some other type.
        /// </summary>
        public new FenladexDatasetMappingsVEntity Clone()
        {
            return (FenladexDatasetMappingsVEntity)base.Clone();
        }
        
        
        
        /// <summary>
        /// The apn_dst properties are a group apart from dst_code and dst_id. Each setter passes
        /// only its own field definition to SetField, so apn_dst_code and dst_code are written
        /// separately and may differ.
        /// </summary>
        public string apn_dst_code
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.apn_dst_code);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.apn_dst_code, value);
            }
        }
        
        
        
        /// <summary>
        /// A bool? flag has three states. A test such as apn_dst_deployed_flag == true is false for
        /// null, and so is == false, so code that must tell an unset flag from false has to check
        /// HasValue first.
        /// </summary>
        public bool? apn_dst_deployed_flag
        {
            get
            {
                return this.GetField<bool?>(FenladexDatasetMappingsVFields.Current.apn_dst_deployed_flag);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.apn_dst_deployed_flag, value);
            }
        }
        
        
        
        /// <summary>
        /// Typed decimal? rather than an integer. Casting it to int throws
        /// InvalidOperationException when it is null, and it drops any fraction, so 3.7m becomes 3.
        /// </summary>
        public decimal? apn_dst_id
        {
            get
            {
                return this.GetField<decimal?>(FenladexDatasetMappingsVFields.Current.apn_dst_id);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.apn_dst_id, value);
            }
        }
        
        
        
        public string apn_dst_name
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.apn_dst_name);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.apn_dst_name, value);
            }
        }
        
        
        
        /// <summary>
        /// Neither accessor trims the text or changes its case, so any prefix comparison made by
        /// callers sees the string exactly as it was passed in.
        /// </summary>
        public string apn_dst_prefix
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.apn_dst_prefix);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.apn_dst_prefix, value);
            }
        }
        
        
        
        public string apn_viw_code
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.apn_viw_code);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.apn_viw_code, value);
            }
        }
        
        
        
        /// <summary>
        /// Same pattern as apn_dst_deployed_flag, but it is a separate field; each setter names
        /// only its own field definition.
        /// </summary>
        public bool? apn_viw_deployed_flag
        {
            get
            {
                return this.GetField<bool?>(FenladexDatasetMappingsVFields.Current.apn_viw_deployed_flag);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.apn_viw_deployed_flag, value);
            }
        }
        
        
        
        /// <summary>
        /// Distinct from viw_id: the two ids are read and written through different field
        /// definitions. A row can carry a different value in each, and nothing in this class keeps
        /// them in step.
        /// </summary>
        public decimal? apn_viw_id
        {
            get
            {
                return this.GetField<decimal?>(FenladexDatasetMappingsVFields.Current.apn_viw_id);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.apn_viw_id, value);
            }
        }
        
        
        
        public string apn_viw_name
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.apn_viw_name);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.apn_viw_name, value);
            }
        }
        
        
        
        public string apn_viw_prefix
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.apn_viw_prefix);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.apn_viw_prefix, value);
            }
        }
        
        
        
        /// <summary>
        /// Starts the dmg group, which makes up more than half of the properties. Every dmg
        /// property follows the same get-and-set pattern and differs only in its field definition
        /// and in the type argument given to GetField.
        /// </summary>
        public string dmg_code
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_code);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_code, value);
            }
        }
        
        
        
        /// <summary>
        /// dmg_column1 to dmg_column10 are ten separate string fields, not an array, so code that
        /// walks them must name each property. They are declared in text order, which places
        /// dmg_column10 between dmg_column1 and dmg_column2; that order does not affect lookups,
        /// because each getter names its own field.
        /// </summary>
        public string dmg_column1
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column1);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column1, value);
            }
        }
        
        
        
        /// <summary>
        /// Declared second only because of text ordering. A loop over positions 1 to 10 must map
        /// position 10 to this property, not to the second one declared.
        /// </summary>
        public string dmg_column10
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column10);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column10, value);
            }
        }
        
        
        
        public string dmg_column2
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column2);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column2, value);
            }
        }
        
        
        
        public string dmg_column3
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column3);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column3, value);
            }
        }
        
        
        
        public string dmg_column4
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column4);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column4, value);
            }
        }
        
        
        
        public string dmg_column5
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column5);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column5, value);
            }
        }
        
        
        
        public string dmg_column6
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column6);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column6, value);
            }
        }
        
        
        
        public string dmg_column7
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column7);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column7, value);
            }
        }
        
        
        
        public string dmg_column8
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column8);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column8, value);
            }
        }
        
        
        
        public string dmg_column9
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column9);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column9, value);
            }
        }
        
        
        
        public string dmg_column_name
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column_name);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column_name, value);
            }
        }
        
        
        
        /// <summary>
        /// The position is a decimal?, so 3.0m and 3m compare as equal, and this setter accepts a
        /// fractional value such as 2.5m without any check.
        /// </summary>
        public decimal? dmg_column_position
        {
            get
            {
                return this.GetField<decimal?>(FenladexDatasetMappingsVFields.Current.dmg_column_position);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column_position, value);
            }
        }
        
        
        
        /// <summary>
        /// The type is free text; this setter does not limit it to any fixed set of values.
        /// </summary>
        public string dmg_column_type
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_column_type);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_column_type, value);
            }
        }
        
        
        
        /// <summary>
        /// created_by and created_in, like updated_by and updated_in further down, are plain
        /// strings, and this class checks no link between them and the matching date fields.
        /// </summary>
        public string dmg_created_by
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_created_by);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_created_by, value);
            }
        }
        
        
        
        public string dmg_created_in
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_created_in);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_created_in, value);
            }
        }
        
        
        
        /// <summary>
        /// This property does no time-zone or DateTimeKind conversion in either direction, and null
        /// is a legal value for its type.
        /// </summary>
        public DateTime? dmg_date_created
        {
            get
            {
                return this.GetField<DateTime?>(FenladexDatasetMappingsVFields.Current.dmg_date_created);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_date_created, value);
            }
        }
        
        
        
        /// <summary>
        /// The intrf dates are fields separate from dmg_date_created and dmg_date_last_updated;
        /// setting one of them passes only its own field definition to SetField.
        /// </summary>
        public DateTime? dmg_date_intrf_created
        {
            get
            {
                return this.GetField<DateTime?>(FenladexDatasetMappingsVFields.Current.dmg_date_intrf_created);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_date_intrf_created, value);
            }
        }
        
        
        
        public DateTime? dmg_date_intrf_last_updated
        {
            get
            {
                return this.GetField<DateTime?>(FenladexDatasetMappingsVFields.Current.dmg_date_intrf_last_updated);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_date_intrf_last_updated, value);
            }
        }
        
        
        
        /// <summary>
        /// No setter in this class writes this date apart from its own, so changing other
        /// properties here does not assign it.
        /// </summary>
        public DateTime? dmg_date_last_updated
        {
            get
            {
                return this.GetField<DateTime?>(FenladexDatasetMappingsVFields.Current.dmg_date_last_updated);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_date_last_updated, value);
            }
        }
        
        
        
        /// <summary>
        /// dmg_description and dmg_documentation are separate text fields, and neither getter falls
        /// back to the other when a value is null or empty.
        /// </summary>
        public string dmg_description
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_description);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_description, value);
            }
        }
        
        
        
        public string dmg_documentation
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_documentation);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_documentation, value);
            }
        }
        
        
        
        /// <summary>
        /// Like the other ids, a decimal? holds whole numbers of up to 28 digits exactly, so a
        /// value above long.MaxValue still fits, but casting such a value to long throws
        /// OverflowException.
        /// </summary>
        public decimal? dmg_id
        {
            get
            {
                return this.GetField<decimal?>(FenladexDatasetMappingsVFields.Current.dmg_id);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_id, value);
            }
        }
        
        
        
        public string dmg_nk
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_nk);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_nk, value);
            }
        }
        
        
        
        /// <summary>
        /// The two orig_system strings are independent; nothing here requires one to be set when
        /// the other is.
        /// </summary>
        public string dmg_orig_system_group
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_orig_system_group);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_orig_system_group, value);
            }
        }
        
        
        
        public string dmg_orig_system_reference
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_orig_system_reference);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_orig_system_reference, value);
            }
        }
        
        
        
        /// <summary>
        /// The session markers are strings while the transaction markers below are decimal?, so
        /// comparing one kind with the other needs an explicit conversion. Nothing in this class
        /// sets either kind on its own.
        /// </summary>
        public string dmg_session_created
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_session_created);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_session_created, value);
            }
        }
        
        
        
        public string dmg_session_updated
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_session_updated);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_session_updated, value);
            }
        }
        
        
        
        /// <summary>
        /// The text is carried as is: nothing here parses or checks it, and any string that is set
        /// goes to SetField unchanged.
        /// </summary>
        public string dmg_string2datatype_sql
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_string2datatype_sql);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_string2datatype_sql, value);
            }
        }
        
        
        
        public decimal? dmg_transaction_created
        {
            get
            {
                return this.GetField<decimal?>(FenladexDatasetMappingsVFields.Current.dmg_transaction_created);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_transaction_created, value);
            }
        }
        
        
        
        public decimal? dmg_transaction_updated
        {
            get
            {
                return this.GetField<decimal?>(FenladexDatasetMappingsVFields.Current.dmg_transaction_updated);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_transaction_updated, value);
            }
        }
        
        
        
        public string dmg_updated_by
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_updated_by);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_updated_by, value);
            }
        }
        
        
        
        public string dmg_updated_in
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dmg_updated_in);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dmg_updated_in, value);
            }
        }
        
        
        
        /// <summary>
        /// dst_code and dst_id are the row's own dst fields, separate from the apn_dst group at the
        /// top of the class.
        /// </summary>
        public string dst_code
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.dst_code);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dst_code, value);
            }
        }
        
        
        
        public decimal? dst_id
        {
            get
            {
                return this.GetField<decimal?>(FenladexDatasetMappingsVFields.Current.dst_id);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.dst_id, value);
            }
        }
        
        
        
        /// <summary>
        /// The only man field in the class. For a null value, !flag.GetValueOrDefault() is true, as
        /// it is for false, while flag != false is also true, as it is for true; pick the form that
        /// matches the default the caller needs for an unset flag.
        /// </summary>
        public bool? man_apn_changes_allowed_flag
        {
            get
            {
                return this.GetField<bool?>(FenladexDatasetMappingsVFields.Current.man_apn_changes_allowed_flag);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.man_apn_changes_allowed_flag, value);
            }
        }
        
        
        
        /// <summary>
        /// The clause text is stored and returned without any quoting or validation in this class.
        /// An empty string and null are different values here, and each is passed through as given.
        /// </summary>
        public string viw_additional_select_clause
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.viw_additional_select_clause);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_additional_select_clause, value);
            }
        }
        
        
        
        /// <summary>
        /// Handled the same pass-through way as viw_additional_select_clause.
        /// </summary>
        public string viw_additional_where_clause
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.viw_additional_where_clause);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_additional_where_clause, value);
            }
        }
        
        
        
        public string viw_code
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.viw_code);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_code, value);
            }
        }
        
        
        
        public bool? viw_create_flag
        {
            get
            {
                return this.GetField<bool?>(FenladexDatasetMappingsVFields.Current.viw_create_flag);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_create_flag, value);
            }
        }
        
        
        
        /// <summary>
        /// Held as one string; this property neither trims nor splits it, however long it is.
        /// </summary>
        public string viw_definition
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.viw_definition);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_definition, value);
            }
        }
        
        
        
        public string viw_example
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.viw_example);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_example, value);
            }
        }
        
        
        
        /// <summary>
        /// The four viw_grant flags are independent fields. Setting one leaves the other three
        /// alone, and any of them may be null.
        /// </summary>
        public bool? viw_grant_delete_flag
        {
            get
            {
                return this.GetField<bool?>(FenladexDatasetMappingsVFields.Current.viw_grant_delete_flag);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_grant_delete_flag, value);
            }
        }
        
        
        
        public bool? viw_grant_insert_flag
        {
            get
            {
                return this.GetField<bool?>(FenladexDatasetMappingsVFields.Current.viw_grant_insert_flag);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_grant_insert_flag, value);
            }
        }
        
        
        
        public bool? viw_grant_select_flag
        {
            get
            {
                return this.GetField<bool?>(FenladexDatasetMappingsVFields.Current.viw_grant_select_flag);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_grant_select_flag, value);
            }
        }
        
        
        
        public bool? viw_grant_update_flag
        {
            get
            {
                return this.GetField<bool?>(FenladexDatasetMappingsVFields.Current.viw_grant_update_flag);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_grant_update_flag, value);
            }
        }
        
        
        
        /// <summary>
        /// Read and written like the other viw flags; this class applies no rule that ties it to
        /// viw_create_flag or viw_definition.
        /// </summary>
        public bool? viw_hard_coded_flag
        {
            get
            {
                return this.GetField<bool?>(FenladexDatasetMappingsVFields.Current.viw_hard_coded_flag);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_hard_coded_flag, value);
            }
        }
        
        
        
        public decimal? viw_id
        {
            get
            {
                return this.GetField<decimal?>(FenladexDatasetMappingsVFields.Current.viw_id);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_id, value);
            }
        }
        
        
        
        /// <summary>
        /// The plural and singular labels are separate fields. Neither is built from the other
        /// here, so changing one leaves the other as it was.
        /// </summary>
        public string viw_label_plural
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.viw_label_plural);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_label_plural, value);
            }
        }
        
        
        
        public string viw_label_singular
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.viw_label_singular);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_label_singular, value);
            }
        }
        
        
        
        /// <summary>
        /// viw_name and viw_code are distinct fields, as are apn_viw_name and apn_viw_code, and
        /// none of them is derived from another in this class.
        /// </summary>
        public string viw_name
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.viw_name);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_name, value);
            }
        }
        
        
        
        /// <summary>
        /// Like the other clause properties, the value is returned unchanged, and nothing in this
        /// class combines it with viw_additional_where_clause or viw_additional_select_clause.
        /// </summary>
        public string viw_order_by_clause
        {
            get
            {
                return this.GetField<string>(FenladexDatasetMappingsVFields.Current.viw_order_by_clause);
            }
            set
            {
                this.SetField(FenladexDatasetMappingsVFields.Current.viw_order_by_clause, value);
            }
        }
    }
}
