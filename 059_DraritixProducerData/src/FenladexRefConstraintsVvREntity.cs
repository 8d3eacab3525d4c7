using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Representation of a row in dataset FenladexRefConstraintsVvR.
    /// </summary>
    public class FenladexRefConstraintsVvREntity : EntityBase
    {

        /// <summary>
        /// Creation of an FenladexRefConstraintsVvREntity.
        /// </summary>
        public FenladexRefConstraintsVvREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
            : base(DataContext.Current.FenladexRefConstraintsVvRFactory, pointInTime, fields, values)
        {
            // Nothing.
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>The clone.</returns>
        public new FenladexRefConstraintsVvREntity Clone()
        {
            // The cast holds because the base clone is assumed to return an instance of the same
            // runtime type; a clone of a different type would throw InvalidCastException here.
            return (FenladexRefConstraintsVvREntity)base.Clone();
        }

        /// <summary>
        /// Gets or sets the field apn_code.
        /// </summary>
        public string apn_code
        {
            // Every accessor goes through the field definition held by
            // FenladexRefConstraintsVvRFields.Current, so the get and set of one property must name
            // the same field, or a write lands in a column the getter never reads.
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.apn_code); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.apn_code, value); }
        }

        /// <summary>
        /// Gets or sets the field apn_id.
        /// </summary>
        public decimal? apn_id
        {
            // The type argument given to GetField must match the property type; identifiers in
            // this row are decimal? rather than int or long, so a missing value reads as null
            // instead of zero.
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.apn_id); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.apn_id, value); }
        }

        /// <summary>
        /// Gets or sets the field apn_name.
        /// </summary>
        public string apn_name
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.apn_name); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.apn_name, value); }
        }

        /// <summary>
        /// Gets or sets the field apn_other_code.
        /// </summary>
        public string apn_other_code
        {
            // The apn_other_, tbe_other_ and tcn_other_ fields describe the second side of the
            // constraint and mirror the unprefixed fields; a change to one side's accessor should
            // be matched on the other side.
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.apn_other_code); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.apn_other_code, value); }
        }

        /// <summary>
        /// Gets or sets the field apn_other_id.
        /// </summary>
        public decimal? apn_other_id
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.apn_other_id); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.apn_other_id, value); }
        }

        /// <summary>
        /// Gets or sets the field apn_other_name.
        /// </summary>
        public string apn_other_name
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.apn_other_name); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.apn_other_name, value); }
        }

        /// <summary>
        /// Gets or sets the field code.
        /// </summary>
        public decimal? code
        {
            // Here code is decimal?, while in the role pick list row it is a string, so code from
            // the two rows cannot be compared without a conversion.
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.code); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.code, value); }
        }

        /// <summary>
        /// Gets or sets the field id.
        /// </summary>
        public decimal? id
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.id); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.id, value); }
        }

        /// <summary>
        /// Gets or sets the field lde_code.
        /// </summary>
        public string lde_code
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.lde_code); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.lde_code, value); }
        }

        /// <summary>
        /// Gets or sets the field lde_label.
        /// </summary>
        public string lde_label
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.lde_label); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.lde_label, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_autocompleted_flag.
        /// </summary>
        public bool? rct_autocompleted_flag
        {
            // Flags are bool?, so a row can hold true, false or null; callers that test them with
            // == true treat null the same as false.
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.rct_autocompleted_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_autocompleted_flag, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column1.
        /// </summary>
        public string rct_column1
        {
            // The numbered column fields sort as text, so the properties are declared in the order
            // 1, 10, 2, 3 and so on; the declaration order carries no meaning for the column
            // position.
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column1); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column1, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column10.
        /// </summary>
        public string rct_column10
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column10); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column10, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column2.
        /// </summary>
        public string rct_column2
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column2); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column2, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column3.
        /// </summary>
        public string rct_column3
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column3); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column3, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column4.
        /// </summary>
        public string rct_column4
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column4); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column4, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column5.
        /// </summary>
        public string rct_column5
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column5); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column5, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column6.
        /// </summary>
        public string rct_column6
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column6); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column6, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column7.
        /// </summary>
        public string rct_column7
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column7); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column7, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column8.
        /// </summary>
        public string rct_column8
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column8); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column8, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column9.
        /// </summary>
        public string rct_column9
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column9); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column9, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_column_type.
        /// </summary>
        public string rct_column_type
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_column_type); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_column_type, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_create_flag.
        /// </summary>
        public bool? rct_create_flag
        {
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.rct_create_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_create_flag, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_created_by.
        /// </summary>
        public string rct_created_by
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_created_by); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_created_by, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_created_in.
        /// </summary>
        public string rct_created_in
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_created_in); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_created_in, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_date_created.
        /// </summary>
        public DateTime? rct_date_created
        {
            // Date fields are DateTime? and come back as null when the row holds no value, not as
            // DateTime.MinValue.
            get { return GetField<DateTime?>(FenladexRefConstraintsVvRFields.Current.rct_date_created); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_date_created, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_date_intrf_created.
        /// </summary>
        public DateTime? rct_date_intrf_created
        {
            get { return GetField<DateTime?>(FenladexRefConstraintsVvRFields.Current.rct_date_intrf_created); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_date_intrf_created, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_date_intrf_last_updated.
        /// </summary>
        public DateTime? rct_date_intrf_last_updated
        {
            get { return GetField<DateTime?>(FenladexRefConstraintsVvRFields.Current.rct_date_intrf_last_updated); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_date_intrf_last_updated, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_date_last_updated.
        /// </summary>
        public DateTime? rct_date_last_updated
        {
            get { return GetField<DateTime?>(FenladexRefConstraintsVvRFields.Current.rct_date_last_updated); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_date_last_updated, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_display_flag.
        /// </summary>
        public bool? rct_display_flag
        {
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.rct_display_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_display_flag, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_documentation.
        /// </summary>
        public string rct_documentation
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_documentation); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_documentation, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_documentation_l.
        /// </summary>
        public string rct_documentation_l
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_documentation_l); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_documentation_l, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_full_name.
        /// </summary>
        public string rct_full_name
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_full_name); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_full_name, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_id.
        /// </summary>
        public decimal? rct_id
        {
            // rct_id is kept separately from id; the shown code does not tie the two together, so
            // setting one leaves the other unchanged.
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.rct_id); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_id, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_label.
        /// </summary>
        public string rct_label
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_label); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_label, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_name.
        /// </summary>
        public string rct_name
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_name); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_name, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_nk.
        /// </summary>
        public string rct_nk
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_nk); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_nk, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_on_delete_ind.
        /// </summary>
        public string rct_on_delete_ind
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_on_delete_ind); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_on_delete_ind, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_orig_system_group.
        /// </summary>
        public string rct_orig_system_group
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_orig_system_group); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_orig_system_group, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_orig_system_reference.
        /// </summary>
        public string rct_orig_system_reference
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_orig_system_reference); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_orig_system_reference, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_role_code.
        /// </summary>
        public string rct_role_code
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_role_code); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_role_code, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_role_label_from.
        /// </summary>
        public string rct_role_label_from
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_role_label_from); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_role_label_from, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_role_label_to.
        /// </summary>
        public string rct_role_label_to
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_role_label_to); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_role_label_to, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_session_created.
        /// </summary>
        public string rct_session_created
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_session_created); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_session_created, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_session_updated.
        /// </summary>
        public string rct_session_updated
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_session_updated); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_session_updated, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_sorting_order.
        /// </summary>
        public decimal? rct_sorting_order
        {
            // Sorting order is held as decimal?, so a null value must be handled by the caller
            // before it is used as an ordering key.
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.rct_sorting_order); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_sorting_order, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_transaction_created.
        /// </summary>
        public decimal? rct_transaction_created
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.rct_transaction_created); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_transaction_created, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_transaction_updated.
        /// </summary>
        public decimal? rct_transaction_updated
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.rct_transaction_updated); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_transaction_updated, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_updated_by.
        /// </summary>
        public string rct_updated_by
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_updated_by); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_updated_by, value); }
        }

        /// <summary>
        /// Gets or sets the field rct_updated_in.
        /// </summary>
        public string rct_updated_in
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rct_updated_in); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rct_updated_in, value); }
        }

        /// <summary>
        /// Gets or sets the field rcv_side.
        /// </summary>
        public string rcv_side
        {
            // rcv_side is a plain string; the shown code puts no limit on its values, so any check
            // on which side a row describes belongs to the caller.
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.rcv_side); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.rcv_side, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_code.
        /// </summary>
        public string tbe_code
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_code); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_code, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_create_flag.
        /// </summary>
        public bool? tbe_create_flag
        {
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.tbe_create_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_create_flag, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_data_ind.
        /// </summary>
        public string tbe_data_ind
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_data_ind); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_data_ind, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_default_ref_columns.
        /// </summary>
        public string tbe_default_ref_columns
        {
            // The default reference columns are held as a single string, and this property neither
            // splits nor validates it.
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_default_ref_columns); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_default_ref_columns, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_definition.
        /// </summary>
        public string tbe_definition
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_definition); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_definition, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_derived_flag.
        /// </summary>
        public bool? tbe_derived_flag
        {
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.tbe_derived_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_derived_flag, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_example.
        /// </summary>
        public string tbe_example
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_example); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_example, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_id.
        /// </summary>
        public decimal? tbe_id
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.tbe_id); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_id, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_is_interface_flag.
        /// </summary>
        public bool? tbe_is_interface_flag
        {
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.tbe_is_interface_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_is_interface_flag, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_name.
        /// </summary>
        public string tbe_name
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_name); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_name, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_other_code.
        /// </summary>
        public string tbe_other_code
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_other_code); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_other_code, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_other_create_flag.
        /// </summary>
        public bool? tbe_other_create_flag
        {
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.tbe_other_create_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_other_create_flag, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_other_data_ind.
        /// </summary>
        public string tbe_other_data_ind
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_other_data_ind); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_other_data_ind, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_other_default_ref_columns.
        /// </summary>
        public string tbe_other_default_ref_columns
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_other_default_ref_columns); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_other_default_ref_columns, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_other_definition.
        /// </summary>
        public string tbe_other_definition
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_other_definition); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_other_definition, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_other_derived_flag.
        /// </summary>
        public bool? tbe_other_derived_flag
        {
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.tbe_other_derived_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_other_derived_flag, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_other_example.
        /// </summary>
        public string tbe_other_example
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_other_example); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_other_example, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_other_id.
        /// </summary>
        public decimal? tbe_other_id
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.tbe_other_id); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_other_id, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_other_is_interface_flag.
        /// </summary>
        public bool? tbe_other_is_interface_flag
        {
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.tbe_other_is_interface_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_other_is_interface_flag, value); }
        }

        /// <summary>
        /// Gets or sets the field tbe_other_name.
        /// </summary>
        public string tbe_other_name
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tbe_other_name); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tbe_other_name, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_conversion.
        /// </summary>
        public string tcn_conversion
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_conversion); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_conversion, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_data_length.
        /// </summary>
        public decimal? tcn_data_length
        {
            // Length, precision and scale are each nullable on their own, so a value for one does
            // not imply values for the others.
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.tcn_data_length); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_data_length, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_data_length_type.
        /// </summary>
        public string tcn_data_length_type
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_data_length_type); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_data_length_type, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_data_precision.
        /// </summary>
        public decimal? tcn_data_precision
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.tcn_data_precision); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_data_precision, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_data_scale.
        /// </summary>
        public decimal? tcn_data_scale
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.tcn_data_scale); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_data_scale, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_data_type.
        /// </summary>
        public string tcn_data_type
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_data_type); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_data_type, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_definition.
        /// </summary>
        public string tcn_definition
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_definition); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_definition, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_example.
        /// </summary>
        public string tcn_example
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_example); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_example, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_id.
        /// </summary>
        public decimal? tcn_id
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.tcn_id); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_id, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_name.
        /// </summary>
        public string tcn_name
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_name); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_name, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_nullable_flag.
        /// </summary>
        public bool? tcn_nullable_flag
        {
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.tcn_nullable_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_nullable_flag, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_conversion.
        /// </summary>
        public string tcn_other_conversion
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_other_conversion); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_conversion, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_data_length.
        /// </summary>
        public decimal? tcn_other_data_length
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.tcn_other_data_length); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_data_length, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_data_length_type.
        /// </summary>
        public string tcn_other_data_length_type
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_other_data_length_type); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_data_length_type, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_data_precision.
        /// </summary>
        public decimal? tcn_other_data_precision
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.tcn_other_data_precision); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_data_precision, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_data_scale.
        /// </summary>
        public decimal? tcn_other_data_scale
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.tcn_other_data_scale); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_data_scale, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_data_type.
        /// </summary>
        public string tcn_other_data_type
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_other_data_type); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_data_type, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_definition.
        /// </summary>
        public string tcn_other_definition
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_other_definition); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_definition, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_example.
        /// </summary>
        public string tcn_other_example
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_other_example); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_example, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_id.
        /// </summary>
        public decimal? tcn_other_id
        {
            get { return GetField<decimal?>(FenladexRefConstraintsVvRFields.Current.tcn_other_id); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_id, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_name.
        /// </summary>
        public string tcn_other_name
        {
            get { return GetField<string>(FenladexRefConstraintsVvRFields.Current.tcn_other_name); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_name, value); }
        }

        /// <summary>
        /// Gets or sets the field tcn_other_nullable_flag.
        /// </summary>
        public bool? tcn_other_nullable_flag
        {
            get { return GetField<bool?>(FenladexRefConstraintsVvRFields.Current.tcn_other_nullable_flag); }
            set { SetField(FenladexRefConstraintsVvRFields.Current.tcn_other_nullable_flag, value); }
        }

    }
}
