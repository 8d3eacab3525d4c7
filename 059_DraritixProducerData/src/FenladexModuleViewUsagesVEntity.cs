using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity class which represents the virtual table 'Fenladex Module View Usages (V)'.
    /// </summary>
    public class FenladexModuleViewUsagesVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexModuleViewUsagesVFields Metadata { get { return FenladexModuleViewUsagesVFields.Current; } }


        /// <summary>
        /// Initializes a new instance of <see cref="FenladexModuleViewUsagesVEntity"/>.
        /// </summary>
        public FenladexModuleViewUsagesVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexModuleViewUsagesVFactory, pointInTime, fields, values)
        {

        }

        /// <summary>
        /// Clones the entity.
        /// </summary>
        public new FenladexModuleViewUsagesVEntity Clone()
        {
            // The base method's result is cast back to this type, so callers get an
            // FenladexModuleViewUsagesVEntity without casting themselves. The cast throws
            // InvalidCastException if base.Clone returns an object of another runtime type.
            // Because this method is declared with new rather than override, it is chosen only
            // when the static type is FenladexModuleViewUsagesVEntity; a call through an EntityBase
            // reference goes to base.Clone and returns the base type.
            return (FenladexModuleViewUsagesVEntity)base.Clone();
        }



        /// <summary>
        /// APN Module Code (MDE)
        /// </summary>
        public System.String apn_mde_code
        {
            get
            {
                // Every property in this class has the same pattern. The getter reads a value from
                // the store in EntityBase by a field key taken from
                // FenladexModuleViewUsagesVFields.Current, and the setter writes it there under the
                // same key. The property holds no state of its own. A getter and its setter must
                // use the same key, or a value written through one property will be read back
                // through another. When copying this pattern for a new column, change the key in
                // both accessors.
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.apn_mde_code);
            }
            set
            {
                // This writes through the shared field store, not a backing field, so a clone and
                // its source differ only as far as base.Clone separates their stored values. The
                // value is passed unchanged; this class adds no trimming, length check or
                // validation.
                SetField(FenladexModuleViewUsagesVFields.Current.apn_mde_code, value);
            }
        }

        /// <summary>
        /// APN Module Deployed (MDE)
        /// </summary>
        public System.Boolean? apn_mde_deployed_flag
        {
            get
            {
                // The type is bool?, so the flag has three states: true, false and null. Callers
                // that test it should not treat null as false without meaning to; "if
                // (e.apn_mde_deployed_flag == true)" is false for both false and null.
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.apn_mde_deployed_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.apn_mde_deployed_flag, value);
            }
        }

        /// <summary>
        /// APN Module Id (MDE)
        /// </summary>
        public System.Decimal? apn_mde_id
        {
            get
            {
                // Identifiers here are decimal?, not int or long. A numeric column is mapped to
                // decimal so large or fractional stored values still fit without overflow. Convert
                // with care: a cast to int throws OverflowException for values outside int's range
                // and drops any fraction. A null id can only be read as null; comparing ids with
                // == on decimal? gives false when one side is null.
                return GetField<System.Decimal?>(FenladexModuleViewUsagesVFields.Current.apn_mde_id);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.apn_mde_id, value);
            }
        }

        /// <summary>
        /// APN Module Name (MDE)
        /// </summary>
        public System.String apn_mde_name
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.apn_mde_name);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.apn_mde_name, value);
            }
        }

        /// <summary>
        /// APN Module Prefix (MDE)
        /// </summary>
        public System.String apn_mde_prefix
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.apn_mde_prefix);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.apn_mde_prefix, value);
            }
        }

        /// <summary>
        /// APN View Code (VIW)
        /// </summary>
        public System.String apn_viw_code
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.apn_viw_code);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.apn_viw_code, value);
            }
        }

        /// <summary>
        /// APN View Deployed (VIW)
        /// </summary>
        public System.Boolean? apn_viw_deployed_flag
        {
            get
            {
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.apn_viw_deployed_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.apn_viw_deployed_flag, value);
            }
        }

        /// <summary>
        /// APN View Id (VIW)
        /// </summary>
        public System.Decimal? apn_viw_id
        {
            get
            {
                // Both apn_viw_id and viw_id are present on one record as separate fields with
                // separate keys. Setting one does not change the other, because each has its own
                // entry in the field store.
                return GetField<System.Decimal?>(FenladexModuleViewUsagesVFields.Current.apn_viw_id);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.apn_viw_id, value);
            }
        }

        /// <summary>
        /// APN View Name (VIW)
        /// </summary>
        public System.String apn_viw_name
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.apn_viw_name);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.apn_viw_name, value);
            }
        }

        /// <summary>
        /// APN View Prefix (VIW)
        /// </summary>
        public System.String apn_viw_prefix
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.apn_viw_prefix);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.apn_viw_prefix, value);
            }
        }

        /// <summary>
        /// Used to indicate whether changes in an Apenv module are allowed to be part of a transport of this module's contents (MAN)
        /// </summary>
        public System.Boolean? man_apn_changes_allowed_flag
        {
            get
            {
                // Like the other flags, this reads a nullable Boolean. Null, false and true are
                // all distinct values that can be stored.
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.man_apn_changes_allowed_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.man_apn_changes_allowed_flag, value);
            }
        }

        /// <summary>
        /// (MDE)
        /// </summary>
        public System.String mde_code
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mde_code);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mde_code, value);
            }
        }

        /// <summary>
        /// (MDE)
        /// </summary>
        public System.String mde_description
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mde_description);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mde_description, value);
            }
        }

        /// <summary>
        /// (MDE). Application internal use.
        /// </summary>
        public System.String mde_description_i18n
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mde_description_i18n);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mde_description_i18n, value);
            }
        }

        /// <summary>
        /// Module.
        /// </summary>
        public System.Decimal? mde_id
        {
            get
            {
                // mde_id and apn_mde_id are kept under different keys. Code that joins or compares
                // modules must pick the one it means, because writing either leaves the other as
                // it was.
                return GetField<System.Decimal?>(FenladexModuleViewUsagesVFields.Current.mde_id);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mde_id, value);
            }
        }

        /// <summary>
        /// Module Implementation class name. If null, no implementation for this thin document is possible. (MDE)
        /// </summary>
        public System.String mde_implementation_name
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mde_implementation_name);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mde_implementation_name, value);
            }
        }

        /// <summary>
        /// Complete code (MDE)
        /// </summary>
        public System.Decimal? mde_volledige_code
        {
            get
            {
                // In spite of its name, this value is typed decimal?, not string. Any formatting
                // of it as a code is left to the caller; for example 12.0m and 12m are equal
                // decimals but format differently by default.
                return GetField<System.Decimal?>(FenladexModuleViewUsagesVFields.Current.mde_volledige_code);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mde_volledige_code, value);
            }
        }

        /// <summary>
        /// (MLE)
        /// </summary>
        public System.String mle_code
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mle_code);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mle_code, value);
            }
        }

        /// <summary>
        /// (MLE)
        /// </summary>
        public System.String mle_description
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mle_description);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mle_description, value);
            }
        }

        /// <summary>
        /// Multilanguage.
        /// </summary>
        public System.Decimal? mle_id
        {
            get
            {
                // The identifier is decimal?, so the same rules about null and conversion as for
                // the other ids apply.
                return GetField<System.Decimal?>(FenladexModuleViewUsagesVFields.Current.mle_id);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mle_id, value);
            }
        }

        /// <summary>
        /// Column is auto completed.
        /// </summary>
        public System.Boolean? mve_autocompleted_flag
        {
            get
            {
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.mve_autocompleted_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_autocompleted_flag, value);
            }
        }

        /// <summary>
        /// Database column to which the column relates.
        /// </summary>
        public System.String mve_column1
        {
            get
            {
                // mve_column1 to mve_column10 are ten separate string fields with separate keys;
                // there is no indexer or array over them here. Code that walks all ten must name
                // each property. The declaration order is 1, 10, 2, 3 and so on, which sorts as
                // text; reflection over declared members does not give the numeric order 1 to 10.
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column1);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column1, value);
            }
        }

        /// <summary>
        /// Database column to which the column relates.
        /// </summary>
        public System.String mve_column10
        {
            get
            {
                // This is the tenth of the numbered column fields. Its place in the file follows
                // text order, not its number.
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column10);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column10, value);
            }
        }

        /// <summary>
        /// Database column to which the column relates.
        /// </summary>
        public System.String mve_column2
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column2);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column2, value);
            }
        }

        /// <summary>
        /// Database column to which the column relates.
        /// </summary>
        public System.String mve_column3
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column3);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column3, value);
            }
        }

        /// <summary>
        /// Database column to which the column relates.
        /// </summary>
        public System.String mve_column4
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column4);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column4, value);
            }
        }

        /// <summary>
        /// Database column to which the column relates.
        /// </summary>
        public System.String mve_column5
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column5);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column5, value);
            }
        }

        /// <summary>
        /// Database column to which the column relates.
        /// </summary>
        public System.String mve_column6
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column6);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column6, value);
            }
        }

        /// <summary>
        /// Database column to which the column relates.
        /// </summary>
        public System.String mve_column7
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column7);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column7, value);
            }
        }

        /// <summary>
        /// Database column to which the column relates.
        /// </summary>
        public System.String mve_column8
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column8);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column8, value);
            }
        }

        /// <summary>
        /// Database column to which the column relates.
        /// </summary>
        public System.String mve_column9
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column9);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column9, value);
            }
        }

        /// <summary>
        /// Column type.
        /// </summary>
        public System.String mve_column_type
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_column_type);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_column_type, value);
            }
        }

        /// <summary>
        /// Column can be filled in this record manually.
        /// </summary>
        public System.Boolean? mve_create_flag
        {
            get
            {
                // mve_create_flag and mve_select_flag carry the same summary text in this file but
                // are distinct fields with distinct keys. Setting one leaves the other unchanged.
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.mve_create_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_create_flag, value);
            }
        }

        /// <summary>
        /// Added content is based on the database role name by which was logged in at insert time.
        /// </summary>
        public System.String mve_created_by
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_created_by);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_created_by, value);
            }
        }

        /// <summary>
        /// Added content is based on the database schema name in which data was added.
        /// </summary>
        public System.String mve_created_in
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_created_in);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_created_in, value);
            }
        }

        /// <summary>
        /// Standard who column (by whom added).
        /// </summary>
        public System.DateTime? mve_date_created
        {
            get
            {
                // The value is a DateTime?, not a role or session name. Null means no date is
                // stored in this field. No time zone conversion is done in this class; the value
                // is returned as the field store holds it.
                return GetField<System.DateTime?>(FenladexModuleViewUsagesVFields.Current.mve_date_created);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_date_created, value);
            }
        }

        /// <summary>
        /// Interface general created date
        /// </summary>
        public System.DateTime? mve_date_intrf_created
        {
            get
            {
                // The interface dates are kept apart from mve_date_created and
                // mve_date_last_updated, each under its own key. Setting one does not update the
                // others.
                return GetField<System.DateTime?>(FenladexModuleViewUsagesVFields.Current.mve_date_intrf_created);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_date_intrf_created, value);
            }
        }

        /// <summary>
        /// Interface general updated date
        /// </summary>
        public System.DateTime? mve_date_intrf_last_updated
        {
            get
            {
                return GetField<System.DateTime?>(FenladexModuleViewUsagesVFields.Current.mve_date_intrf_last_updated);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_date_intrf_last_updated, value);
            }
        }

        /// <summary>
        /// Standard who column (by whom updated last).
        /// </summary>
        public System.DateTime? mve_date_last_updated
        {
            get
            {
                // The value is a DateTime?. This class does not set it on write; it changes only
                // when a caller assigns it or the store is loaded with a new value.
                return GetField<System.DateTime?>(FenladexModuleViewUsagesVFields.Current.mve_date_last_updated);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_date_last_updated, value);
            }
        }

        /// <summary>
        /// View can be removed from the screen.
        /// </summary>
        public System.Boolean? mve_delete_flag
        {
            get
            {
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.mve_delete_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_delete_flag, value);
            }
        }

        /// <summary>
        /// Additional information about a column, displayed behind the label.
        /// </summary>
        public System.String mve_documentation
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_documentation);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_documentation, value);
            }
        }

        /// <summary>
        /// Column of a view.
        /// </summary>
        public System.Decimal? mve_id
        {
            get
            {
                return GetField<System.Decimal?>(FenladexModuleViewUsagesVFields.Current.mve_id);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_id, value);
            }
        }

        /// <summary>
        /// Indicator whether inserts are allowed into this column
        /// </summary>
        public System.Boolean? mve_insert_flag
        {
            get
            {
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.mve_insert_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_insert_flag, value);
            }
        }

        /// <summary>
        /// Label is which shown on this view in a Block.
        /// </summary>
        public System.String mve_label
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_label);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_label, value);
            }
        }

        /// <summary>
        /// Column forms a lookup with the previous|next column column.
        /// </summary>
        public System.Boolean? mve_lookup_flag
        {
            get
            {
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.mve_lookup_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_lookup_flag, value);
            }
        }

        /// <summary>
        /// Application-internal
        /// </summary>
        public System.String mve_nk
        {
            get
            {
                // The value is returned as a plain string and is not parsed here.
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_nk);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_nk, value);
            }
        }

        /// <summary>
        /// Standard first column of descriptive flexfield (segment qualifier name)
        /// </summary>
        public System.String mve_orig_system_group
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_orig_system_group);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_orig_system_group, value);
            }
        }

        /// <summary>
        /// Standard first column of descriptive flexfield (segment qualifier description)
        /// </summary>
        public System.String mve_orig_system_reference
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_orig_system_reference);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_orig_system_reference, value);
            }
        }

        /// <summary>
        /// Column can be filled in this record manually.
        /// </summary>
        public System.Boolean? mve_select_flag
        {
            get
            {
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.mve_select_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_select_flag, value);
            }
        }

        /// <summary>
        /// Standard who column (session by whom added).
        /// </summary>
        public System.String mve_session_created
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_session_created);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_session_created, value);
            }
        }

        /// <summary>
        /// Standard who column (session by whom updated last).
        /// </summary>
        public System.String mve_session_updated
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_session_updated);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_session_updated, value);
            }
        }

        /// <summary>
        /// (sorting order of the additional columns |displayed in one string, the entity itself can be requested as seperate scalar documents). Order can be reversed when the value is negative (increment |by 1 is then implicit in the sorting).
        /// </summary>
        public System.Decimal? mve_sorting_order
        {
            get
            {
                // The sorting order is decimal?, so it may be negative, zero, fractional or null.
                // Its summary says a negative value reverses the order. For instance, 3 and -3
                // would then name the same position with opposite directions, so code that sorts
                // by this field should not simply sort ascending on the raw value without handling
                // the sign. Null has no position and must be placed by the caller.
                return GetField<System.Decimal?>(FenladexModuleViewUsagesVFields.Current.mve_sorting_order);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_sorting_order, value);
            }
        }

        /// <summary>
        /// Standard who column (transaction by whom added).
        /// </summary>
        public System.Decimal? mve_transaction_created
        {
            get
            {
                // Transaction markers are decimal?, not string, unlike the session markers. Read
                // them as numbers; null means none is stored.
                return GetField<System.Decimal?>(FenladexModuleViewUsagesVFields.Current.mve_transaction_created);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_transaction_created, value);
            }
        }

        /// <summary>
        /// Standard who column (transaction by whom updated last).
        /// </summary>
        public System.Decimal? mve_transaction_updated
        {
            get
            {
                return GetField<System.Decimal?>(FenladexModuleViewUsagesVFields.Current.mve_transaction_updated);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_transaction_updated, value);
            }
        }

        /// <summary>
        /// Column can be modified in the screen manually.
        /// </summary>
        public System.Boolean? mve_update_flag
        {
            get
            {
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.mve_update_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_update_flag, value);
            }
        }

        /// <summary>
        /// Last modified content is based on the database role name by which was logged in at update time.
        /// </summary>
        public System.String mve_updated_by
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_updated_by);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_updated_by, value);
            }
        }

        /// <summary>
        /// Last modified content is based on the database schema name in which data was last updated.
        /// </summary>
        public System.String mve_updated_in
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.mve_updated_in);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.mve_updated_in, value);
            }
        }

        /// <summary>
        /// Additional (runtime) select columns.
        /// </summary>
        public System.String viw_additional_select_clause
        {
            get
            {
                // The clause is returned as a raw string. If it is put into a query, nothing in
                // this class escapes or checks it, and an empty string and null are stored as
                // given.
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_additional_select_clause);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_additional_select_clause, value);
            }
        }

        /// <summary>
        /// Additional (runtime) where.
        /// </summary>
        public System.String viw_additional_where_clause
        {
            get
            {
                // As with the select clause, the text is returned exactly as stored, with no
                // parsing or checks here.
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_additional_where_clause);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_additional_where_clause, value);
            }
        }

        /// <summary>
        /// (VIW)
        /// </summary>
        public System.String viw_c_identity
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_c_identity);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_c_identity, value);
            }
        }

        /// <summary>
        /// (VIW)
        /// </summary>
        public System.String viw_c_nk
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_c_nk);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_c_nk, value);
            }
        }

        /// <summary>
        /// (VIW)
        /// </summary>
        public System.String viw_code
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_code);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_code, value);
            }
        }

        /// <summary>
        /// Row for this view can be created.
        /// </summary>
        public System.Boolean? viw_create_flag
        {
            get
            {
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.viw_create_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_create_flag, value);
            }
        }

        /// <summary>
        /// (VIW)
        /// </summary>
        public System.String viw_definition
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_definition);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_definition, value);
            }
        }

        /// <summary>
        /// Example value for the appliance of this column.
        /// </summary>
        public System.String viw_example
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_example);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_example, value);
            }
        }

        /// <summary>
        /// Row for this view can be deleted. (Single) records can always be deleted, unless record is disabled.
        /// </summary>
        public System.Boolean? viw_grant_delete_flag
        {
            get
            {
                // The grant flags are bool? like the others. A null grant is neither true nor
                // false; code that decides access from it has to choose how null is treated.
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.viw_grant_delete_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_grant_delete_flag, value);
            }
        }

        /// <summary>
        /// Row for this view can be inserted. 
        /// </summary>
        public System.Boolean? viw_grant_insert_flag
        {
            get
            {
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.viw_grant_insert_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_grant_insert_flag, value);
            }
        }

        /// <summary>
        /// Rows for this view can be selected by this role. (P: Personal, G:{Global,Domain,System}|X: Extra)
        /// </summary>
        public System.Boolean? viw_grant_select_flag
        {
            get
            {
                // This is a single nullable Boolean. The letters in its summary are not stored
                // here; this field holds only true, false or null.
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.viw_grant_select_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_grant_select_flag, value);
            }
        }

        /// <summary>
        /// Row for this view can be updated. (Single) records cannot be updated, for instance to support messages for disabled records.
        /// </summary>
        public System.Boolean? viw_grant_update_flag
        {
            get
            {
                // The update grant is separate from mve_update_flag. Each lives under its own key,
                // and setting one does not change the other.
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.viw_grant_update_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_grant_update_flag, value);
            }
        }

        /// <summary>
        /// Used to indicate whether a view can be changed by the right privileges then CUSTOM.VIEWS should be used.
        /// </summary>
        public System.Boolean? viw_hard_coded_flag
        {
            get
            {
                // The flag is a nullable Boolean; this class does not act on it.
                return GetField<System.Boolean?>(FenladexModuleViewUsagesVFields.Current.viw_hard_coded_flag);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_hard_coded_flag, value);
            }
        }

        /// <summary>
        /// View.
        /// </summary>
        public System.Decimal? viw_id
        {
            get
            {
                return GetField<System.Decimal?>(FenladexModuleViewUsagesVFields.Current.viw_id);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_id, value);
            }
        }

        /// <summary>
        /// (VIW)
        /// </summary>
        public System.String viw_label_plural
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_label_plural);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_label_plural, value);
            }
        }

        /// <summary>
        /// (VIW)
        /// </summary>
        public System.String viw_label_singular
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_label_singular);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_label_singular, value);
            }
        }

        /// <summary>
        /// (VIW)
        /// </summary>
        public System.String viw_name
        {
            get
            {
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_name);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_name, value);
            }
        }

        /// <summary>
        /// Order by.
        /// </summary>
        public System.String viw_order_by_clause
        {
            get
            {
                // The clause is returned as a raw string, with null and empty kept as given.
                return GetField<System.String>(FenladexModuleViewUsagesVFields.Current.viw_order_by_clause);
            }
            set
            {
                SetField(FenladexModuleViewUsagesVFields.Current.viw_order_by_clause, value);
            }
        }
    }
}
