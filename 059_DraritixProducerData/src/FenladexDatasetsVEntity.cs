/*
 * Gives typed access to one row of the dataset catalogue view. The constructor passes the row's
 * field definitions, its values and an optional point in time to EntityBase, along with the
 * factory held by the current DataContext. EntityBase then keeps the row, and each property here
 * is a thin get/set pair that calls GetField or SetField with one column definition looked up in
 * FenladexDatasetsVFields.Current. Clone copies through the base and casts the copy back, so
 * callers keep the typed properties.
 */
namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;
    using Draritix.Data;

    /// <summary>
    /// Typed record for one row of the dataset catalogue view. Every property reads and writes
    /// through the field table that FenladexDatasetsVFields.Current holds, so a column that property
    /// and table do not both name cannot be reached here.
    /// </summary>
    public class FenladexDatasetsVEntity : EntityBase
    {
        /// <summary>
        /// The factory is read from DataContext.Current at the moment of construction, so an entity
        /// built while a different context is current is bound to that context's factory. The
        /// fields and values lists go to the base unchanged. This class checks neither their counts
        /// nor their order, and pointInTime may be null.
        /// </summary>
        public FenladexDatasetsVEntity(DateTime? pointInTime,List<FieldDefinition> fields,List<object> values) : base(DataContext.Current.FenladexDatasetsVFactory, pointInTime, fields, values) {}

        public FenladexDatasetsVEntity Clone()
        {
            // This method is not marked override, so it hides the base Clone. A call made through
            // an EntityBase reference runs the base method and gets back EntityBase, not this
            // type. The cast throws InvalidCastException if the base returns an object of another
            // type.
            return (FenladexDatasetsVEntity)base.Clone();
        }

        /// <summary>
        /// Each property names its column through FenladexDatasetsVFields.Current on every get and
        /// set. If that object is swapped while entities are alive, later reads use the new field
        /// definitions.
        /// </summary>
        public string apn_code
        {
            // String columns are read with GetField<string>. Because string is a reference type,
            // null can be assigned to these properties directly, with no nullable wrapper.
            get => GetField<string>(FenladexDatasetsVFields.Current.apn_code);
            set => SetField(FenladexDatasetsVFields.Current.apn_code, value);
        }

        /// <summary>
        /// Flags are typed bool?, so they have three states: true, false and null. A test has to be
        /// written as e.apn_deployed_flag == true or with GetValueOrDefault(), because if
        /// (e.apn_deployed_flag) does not compile.
        /// </summary>
        public bool? apn_deployed_flag
        {
            get => GetField<bool?>(FenladexDatasetsVFields.Current.apn_deployed_flag);
            set => SetField(FenladexDatasetsVFields.Current.apn_deployed_flag, value);
        }

        /// <summary>
        /// Numeric columns, ids included, are typed decimal? rather than int or long. Narrowing
        /// needs an explicit cast, which throws OverflowException out of range: (int)3000000000m
        /// fails, while (long)3000000000m gives 3000000000. A null value throws
        /// InvalidOperationException on the same cast.
        /// </summary>
        public decimal? apn_id
        {
            get => GetField<decimal?>(FenladexDatasetsVFields.Current.apn_id);
            set => SetField(FenladexDatasetsVFields.Current.apn_id, value);
        }

        public string apn_name
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.apn_name);
            set => SetField(FenladexDatasetsVFields.Current.apn_name, value);
        }

        public string apn_prefix
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.apn_prefix);
            set => SetField(FenladexDatasetsVFields.Current.apn_prefix, value);
        }

        public bool? dst_autocompleted_flag
        {
            get => GetField<bool?>(FenladexDatasetsVFields.Current.dst_autocompleted_flag);
            set => SetField(FenladexDatasetsVFields.Current.dst_autocompleted_flag, value);
        }

        public string dst_code
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_code);
            set => SetField(FenladexDatasetsVFields.Current.dst_code, value);
        }

        /// <summary>
        /// The numbered text columns are declared in text order: column1, then column10, then
        /// column2. Declaration order has no effect, because each property finds its column by its
        /// own field definition, not by position.
        /// </summary>
        public string dst_column1
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column1);
            set => SetField(FenladexDatasetsVFields.Current.dst_column1, value);
        }

        public string dst_column10
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column10);
            set => SetField(FenladexDatasetsVFields.Current.dst_column10, value);
        }

        public string dst_column2
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column2);
            set => SetField(FenladexDatasetsVFields.Current.dst_column2, value);
        }

        public string dst_column3
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column3);
            set => SetField(FenladexDatasetsVFields.Current.dst_column3, value);
        }

        public string dst_column4
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column4);
            set => SetField(FenladexDatasetsVFields.Current.dst_column4, value);
        }

        public string dst_column5
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column5);
            set => SetField(FenladexDatasetsVFields.Current.dst_column5, value);
        }

        public string dst_column6
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column6);
            set => SetField(FenladexDatasetsVFields.Current.dst_column6, value);
        }

        public string dst_column7
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column7);
            set => SetField(FenladexDatasetsVFields.Current.dst_column7, value);
        }

        public string dst_column8
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column8);
            set => SetField(FenladexDatasetsVFields.Current.dst_column8, value);
        }

        public string dst_column9
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column9);
            set => SetField(FenladexDatasetsVFields.Current.dst_column9, value);
        }

        public string dst_column_type
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_column_type);
            set => SetField(FenladexDatasetsVFields.Current.dst_column_type, value);
        }

        public string dst_created_by
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_created_by);
            set => SetField(FenladexDatasetsVFields.Current.dst_created_by, value);
        }

        public string dst_created_in
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_created_in);
            set => SetField(FenladexDatasetsVFields.Current.dst_created_in, value);
        }

        /// <summary>
        /// Date columns are typed DateTime?. As with the flags and numbers, null can be assigned,
        /// so check HasValue or test for null before reading .Value.
        /// </summary>
        public DateTime? dst_date_created
        {
            get => GetField<DateTime?>(FenladexDatasetsVFields.Current.dst_date_created);
            set => SetField(FenladexDatasetsVFields.Current.dst_date_created, value);
        }

        public DateTime? dst_date_intrf_created
        {
            get => GetField<DateTime?>(FenladexDatasetsVFields.Current.dst_date_intrf_created);
            set => SetField(FenladexDatasetsVFields.Current.dst_date_intrf_created, value);
        }

        public DateTime? dst_date_intrf_last_updated
        {
            get => GetField<DateTime?>(FenladexDatasetsVFields.Current.dst_date_intrf_last_updated);
            set => SetField(FenladexDatasetsVFields.Current.dst_date_intrf_last_updated, value);
        }

        public DateTime? dst_date_last_updated
        {
            get => GetField<DateTime?>(FenladexDatasetsVFields.Current.dst_date_last_updated);
            set => SetField(FenladexDatasetsVFields.Current.dst_date_last_updated, value);
        }

        /// <summary>
        /// The setter hands the string to SetField as it is; nothing in this class parses or checks
        /// the text it holds.
        /// </summary>
        public string dst_default_string2date_sql
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_default_string2date_sql);
            set => SetField(FenladexDatasetsVFields.Current.dst_default_string2date_sql, value);
        }

        public string dst_default_string2number_sql
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_default_string2number_sql);
            set => SetField(FenladexDatasetsVFields.Current.dst_default_string2number_sql, value);
        }

        public string dst_description
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_description);
            set => SetField(FenladexDatasetsVFields.Current.dst_description, value);
        }

        public string dst_documentation
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_documentation);
            set => SetField(FenladexDatasetsVFields.Current.dst_documentation, value);
        }

        /// <summary>
        /// This has the same decimal? typing as apn_id. e.dst_id == 7 compiles because int converts
        /// implicitly to decimal, and it is false when dst_id is null.
        /// </summary>
        public decimal? dst_id
        {
            get => GetField<decimal?>(FenladexDatasetsVFields.Current.dst_id);
            set => SetField(FenladexDatasetsVFields.Current.dst_id, value);
        }

        public string dst_label
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_label);
            set => SetField(FenladexDatasetsVFields.Current.dst_label, value);
        }

        public string dst_nk
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_nk);
            set => SetField(FenladexDatasetsVFields.Current.dst_nk, value);
        }

        public string dst_orig_system_group
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_orig_system_group);
            set => SetField(FenladexDatasetsVFields.Current.dst_orig_system_group, value);
        }

        public string dst_orig_system_reference
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_orig_system_reference);
            set => SetField(FenladexDatasetsVFields.Current.dst_orig_system_reference, value);
        }

        public string dst_session_created
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_session_created);
            set => SetField(FenladexDatasetsVFields.Current.dst_session_created, value);
        }

        public string dst_session_updated
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_session_updated);
            set => SetField(FenladexDatasetsVFields.Current.dst_session_updated, value);
        }

        /// <summary>
        /// Transaction columns are decimal? too, so the created and updated values can each be null
        /// on their own. Nothing here keeps them consistent with each other or with the date
        /// columns.
        /// </summary>
        public decimal? dst_transaction_created
        {
            get => GetField<decimal?>(FenladexDatasetsVFields.Current.dst_transaction_created);
            set => SetField(FenladexDatasetsVFields.Current.dst_transaction_created, value);
        }

        public decimal? dst_transaction_updated
        {
            get => GetField<decimal?>(FenladexDatasetsVFields.Current.dst_transaction_updated);
            set => SetField(FenladexDatasetsVFields.Current.dst_transaction_updated, value);
        }

        public string dst_updated_by
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_updated_by);
            set => SetField(FenladexDatasetsVFields.Current.dst_updated_by, value);
        }

        public string dst_updated_in
        {
            get => GetField<string>(FenladexDatasetsVFields.Current.dst_updated_in);
            set => SetField(FenladexDatasetsVFields.Current.dst_updated_in, value);
        }

        /// <summary>
        /// This column comes from the same field table as the rest. Any property added here must
        /// have a matching member on FenladexDatasetsVFields.Current, or the class will not
        /// compile.
        /// </summary>
        public bool? man_apn_changes_allowed_flag
        {
            get => GetField<bool?>(FenladexDatasetsVFields.Current.man_apn_changes_allowed_flag);
            set => SetField(FenladexDatasetsVFields.Current.man_apn_changes_allowed_flag, value);
        }
    }
}
