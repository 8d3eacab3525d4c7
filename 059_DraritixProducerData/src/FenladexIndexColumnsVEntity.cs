/*
 * Wraps one record held by the shared entity base as a set of typed properties, each read or
 * written through the base class by a field definition taken from
 * FenladexIndexColumnsVFields.Current. No property keeps its own storage. A getter calls
 * GetField<T> with that property's definition, and a setter passes the value to SetField, so all
 * values live in the base entity's fields and values. A new instance gets its factory from
 * DataContext.Current, so a context must be current before construction. Clone returns a copy
 * already typed as this class.
 */
using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Declares only a constructor, a typed Clone, a static Metadata shortcut and one property per
    /// field. Any new field needs a matching definition on FenladexIndexColumnsVFields before a
    /// property here can compile.
    /// </summary>
    public class FenladexIndexColumnsVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexIndexColumnsVFields Metadata { get { return FenladexIndexColumnsVFields.Current; } }

        #region constructor
        /// <summary>
        /// All three parameters are optional and are handed unchanged to the base constructor,
        /// together with the factory. So new FenladexIndexColumnsVEntity() passes null for
        /// pointInTime, fields and values. What the base does with those nulls is decided there,
        /// not here.
        /// </summary>
        public FenladexIndexColumnsVEntity(
            DateTime? pointInTime = null,
            List<FieldDefinition> fields = null,
            List<object> values = null) : base(DataContext.Current.FenladexIndexColumnsVFactory, pointInTime, fields, values)
        {
        }
        #endregion

        #region clone
        /// <summary>
        /// Hides the base Clone with one that returns this type, so callers can chain typed
        /// property access without a cast of their own.
        /// </summary>
        public FenladexIndexColumnsVEntity Clone()
        {
            // The cast succeeds only if base.Clone produces an object of this class. Otherwise the
            // runtime throws InvalidCastException, rather than this method returning null.
            return (FenladexIndexColumnsVEntity)base.Clone();
        }
        #endregion

        #region property apn_idx_code
        /// <summary>
        /// The first of the string properties. Every property below follows the same shape: the
        /// getter's type argument equals the property type, and getter and setter name the same
        /// field definition. A change to one accessor must be copied to the other, or reads and
        /// writes will address different fields.
        /// </summary>
        public string apn_idx_code
        {
            // Reads FenladexIndexColumnsVFields.Current on each access instead of caching a field
            // definition. A getter therefore always uses the definition that is current at the
            // time of the call.
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.apn_idx_code);
            }
            set
            {
                // The value goes straight to SetField with no checks here, so null, empty or
                // oversized strings reach the base unchanged.
                base.SetField(FenladexIndexColumnsVFields.Current.apn_idx_code, value);
            }
        }
        #endregion

        #region property apn_idx_deployed_flag
        /// <summary>
        /// A bool? holds three states: true, false and null. Code that tests it must pick a case,
        /// for example apn_idx_deployed_flag == true, because if (apn_idx_deployed_flag) does not
        /// compile for a nullable bool.
        /// </summary>
        public bool? apn_idx_deployed_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.apn_idx_deployed_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.apn_idx_deployed_flag, value);
            }
        }
        #endregion

        #region property apn_idx_id
        /// <summary>
        /// Identifiers in this class are typed decimal?, not int or long. Assigning an int such as
        /// 42 converts it implicitly to 42m before SetField receives it. Reading it back into an
        /// int needs an explicit cast and a null check.
        /// </summary>
        public decimal? apn_idx_id
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.apn_idx_id);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.apn_idx_id, value);
            }
        }
        #endregion

        #region property apn_idx_name
        /// <summary>
        /// Stored and returned as given. This class does no trimming or case change, so "ABC" and
        /// "abc" stay distinct values.
        /// </summary>
        public string apn_idx_name
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.apn_idx_name);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.apn_idx_name, value);
            }
        }
        #endregion

        #region property apn_idx_prefix
        /// <summary>
        /// Like the other string accessors, this one hands the value to the base untouched. Any
        /// length or format rule must be enforced by callers or by the base.
        /// </summary>
        public string apn_idx_prefix
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.apn_idx_prefix);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.apn_idx_prefix, value);
            }
        }
        #endregion

        #region property apn_tbe_code
        /// <summary>
        /// Starts the apn_tbe_ group. Its properties mirror the apn_idx_ group above: code,
        /// deployed flag, id, name and prefix. Each pair addresses its own field definition, so the
        /// two groups never share a value.
        /// </summary>
        public string apn_tbe_code
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.apn_tbe_code);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.apn_tbe_code, value);
            }
        }
        #endregion

        #region property apn_tbe_deployed_flag
        /// <summary>
        /// Independent of apn_idx_deployed_flag. Setting one of the two flags leaves the other's
        /// stored value as it was.
        /// </summary>
        public bool? apn_tbe_deployed_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.apn_tbe_deployed_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.apn_tbe_deployed_flag, value);
            }
        }
        #endregion

        #region property apn_tbe_id
        /// <summary>
        /// One of five properties whose field definition does not share the property's name. This
        /// getter and setter use ApnTableId, not an apn_tbe_id member. Searching the fields class
        /// for the property name will not find the field it reads.
        /// </summary>
        public decimal? apn_tbe_id
        {
            get
            {
                // If ApnTableId is renamed or retyped on the fields class, this getter and the
                // setter below must change together. Otherwise the property name stays the same
                // while it reads a different column.
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.ApnTableId);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.ApnTableId, value);
            }
        }
        #endregion

        #region property apn_tbe_name
        /// <summary>
        /// Plain string mapping. Null is a valid value here, and it is passed through to the base
        /// like any other.
        /// </summary>
        public string apn_tbe_name
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.apn_tbe_name);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.apn_tbe_name, value);
            }
        }
        #endregion

        #region property apn_tbe_prefix
        /// <summary>
        /// Last member of the apn_tbe_ group. It follows the same pattern as apn_idx_prefix, with a
        /// separate field definition.
        /// </summary>
        public string apn_tbe_prefix
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.apn_tbe_prefix);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.apn_tbe_prefix, value);
            }
        }
        #endregion

        #region property icn_autocompleted_flag
        /// <summary>
        /// Starts the icn_ group, the largest run of properties. Flags in this group use bool? like
        /// every other flag in the class, so null stays distinct from false.
        /// </summary>
        public bool? icn_autocompleted_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.icn_autocompleted_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_autocompleted_flag, value);
            }
        }
        #endregion

        #region property icn_column1
        /// <summary>
        /// Ten numbered string properties, icn_column1 through icn_column10, each with its own
        /// field definition. None of them is computed from another, so setting icn_column1 does not
        /// change icn_column2.
        /// </summary>
        public string icn_column1
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column1);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column1, value);
            }
        }
        #endregion

        #region property icn_column10
        /// <summary>
        /// Declared in string order, which puts column10 between column1 and column2. The order in
        /// this file has no effect, because each accessor names its field directly rather than by
        /// position.
        /// </summary>
        public string icn_column10
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column10);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column10, value);
            }
        }
        #endregion

        #region property icn_column2
        /// <summary>
        /// Each numbered column accessor addresses only its own field. Adding an eleventh column
        /// would need both a new definition on the fields class and a new property here.
        /// </summary>
        public string icn_column2
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column2);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column2, value);
            }
        }
        #endregion

        #region property icn_column3
        /// <summary>
        /// Same pattern as the other numbered columns. The suffix digit is the only difference in
        /// the field it reaches.
        /// </summary>
        public string icn_column3
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column3);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column3, value);
            }
        }
        #endregion

        #region property icn_column4
        /// <summary>
        /// Same mapping as the other numbered columns.
        /// </summary>
        public string icn_column4
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column4);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column4, value);
            }
        }
        #endregion

        #region property icn_column5
        /// <summary>
        /// Same mapping as the other numbered columns.
        /// </summary>
        public string icn_column5
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column5);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column5, value);
            }
        }
        #endregion

        #region property icn_column6
        /// <summary>
        /// Same mapping as the other numbered columns.
        /// </summary>
        public string icn_column6
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column6);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column6, value);
            }
        }
        #endregion

        #region property icn_column7
        /// <summary>
        /// Same mapping as the other numbered columns.
        /// </summary>
        public string icn_column7
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column7);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column7, value);
            }
        }
        #endregion

        #region property icn_column8
        /// <summary>
        /// Same mapping as the other numbered columns.
        /// </summary>
        public string icn_column8
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column8);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column8, value);
            }
        }
        #endregion

        #region property icn_column9
        /// <summary>
        /// Completes the numbered set. Together with icn_column10 above, the file covers suffixes 1
        /// through 10 once each.
        /// </summary>
        public string icn_column9
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column9);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column9, value);
            }
        }
        #endregion

        #region property icn_column_type
        /// <summary>
        /// A free string. This class does not check it against a list of allowed values, so any
        /// text, including null, is stored.
        /// </summary>
        public string icn_column_type
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_column_type);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_column_type, value);
            }
        }
        #endregion

        #region property icn_created_by
        /// <summary>
        /// The first of several string audit fields: created_by, created_in, updated_by and
        /// updated_in. This class never fills them itself; they change only when a caller sets them
        /// or the base loads them.
        /// </summary>
        public string icn_created_by
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_created_by);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_created_by, value);
            }
        }
        #endregion

        #region property icn_created_in
        /// <summary>
        /// A separate field from icn_created_by. Setting one does not fill in the other.
        /// </summary>
        public string icn_created_in
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_created_in);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_created_in, value);
            }
        }
        #endregion

        #region property icn_date_created
        /// <summary>
        /// Dates are DateTime? and can be null. The property does no time-zone conversion, so a
        /// value's Kind is whatever the caller or the base supplied.
        /// </summary>
        public DateTime? icn_date_created
        {
            get
            {
                return base.GetField<DateTime?>(FenladexIndexColumnsVFields.Current.icn_date_created);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_date_created, value);
            }
        }
        #endregion

        #region property icn_date_intrf_created
        /// <summary>
        /// Kept apart from icn_date_created. The two dates can differ, or either one can be null,
        /// and this class does not relate them.
        /// </summary>
        public DateTime? icn_date_intrf_created
        {
            get
            {
                return base.GetField<DateTime?>(FenladexIndexColumnsVFields.Current.icn_date_intrf_created);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_date_intrf_created, value);
            }
        }
        #endregion

        #region property icn_date_intrf_last_updated
        /// <summary>
        /// Stored independently of icn_date_last_updated. Nothing here keeps the two last-updated
        /// dates in step.
        /// </summary>
        public DateTime? icn_date_intrf_last_updated
        {
            get
            {
                return base.GetField<DateTime?>(FenladexIndexColumnsVFields.Current.icn_date_intrf_last_updated);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_date_intrf_last_updated, value);
            }
        }
        #endregion

        #region property icn_date_last_updated
        /// <summary>
        /// Not touched automatically by any setter in this class. Changing another property leaves
        /// this value as it was unless the base updates it.
        /// </summary>
        public DateTime? icn_date_last_updated
        {
            get
            {
                return base.GetField<DateTime?>(FenladexIndexColumnsVFields.Current.icn_date_last_updated);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_date_last_updated, value);
            }
        }
        #endregion

        #region property icn_documentation
        /// <summary>
        /// Paired with icn_documentation_l below. The two are separate fields, so writing one
        /// leaves the other unchanged.
        /// </summary>
        public string icn_documentation
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_documentation);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_documentation, value);
            }
        }
        #endregion

        #region property icn_documentation_l
        /// <summary>
        /// Maps to its own definition, icn_documentation_l, not to icn_documentation.
        /// </summary>
        public string icn_documentation_l
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_documentation_l);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_documentation_l, value);
            }
        }
        #endregion

        #region property icn_id
        /// <summary>
        /// Reads and writes IndexColumnId, not a field named icn_id. IndexColumnId and icn_id are
        /// the same value, reached under two names.
        /// </summary>
        public decimal? icn_id
        {
            get
            {
                // Keep this getter and the setter below on the same definition. Both use
                // IndexColumnId today.
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.IndexColumnId);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.IndexColumnId, value);
            }
        }
        #endregion

        #region property icn_label
        /// <summary>
        /// Plain string mapping, with no default supplied when the stored value is null.
        /// </summary>
        public string icn_label
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_label);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_label, value);
            }
        }
        #endregion

        #region property icn_nk
        /// <summary>
        /// Reads and writes IndexColumnNaturalKey, another case where the property name and the
        /// field definition name differ.
        /// </summary>
        public string icn_nk
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.IndexColumnNaturalKey);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.IndexColumnNaturalKey, value);
            }
        }
        #endregion

        #region property icn_orig_system_group
        /// <summary>
        /// Paired with icn_orig_system_reference. The two strings are held in separate fields and
        /// set independently.
        /// </summary>
        public string icn_orig_system_group
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_orig_system_group);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_orig_system_group, value);
            }
        }
        #endregion

        #region property icn_orig_system_reference
        /// <summary>
        /// Same pattern as the other strings, with its own definition.
        /// </summary>
        public string icn_orig_system_reference
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_orig_system_reference);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_orig_system_reference, value);
            }
        }
        #endregion

        #region property icn_position
        /// <summary>
        /// A decimal?, so fractional values are accepted. For example, assigning 2.5m stores 2.5,
        /// and assigning the int 3 stores 3m. No rounding or range check happens here.
        /// </summary>
        public decimal? icn_position
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.icn_position);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_position, value);
            }
        }
        #endregion

        #region property icn_session_created
        /// <summary>
        /// Paired with icn_session_updated. Neither is filled automatically by this class.
        /// </summary>
        public string icn_session_created
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_session_created);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_session_created, value);
            }
        }
        #endregion

        #region property icn_session_updated
        /// <summary>
        /// Independent of icn_session_created. Changing one leaves the other as stored.
        /// </summary>
        public string icn_session_updated
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_session_updated);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_session_updated, value);
            }
        }
        #endregion

        #region property icn_transaction_created
        /// <summary>
        /// Typed decimal? like the identifiers. An int or long assigned here converts implicitly,
        /// and a null read must be handled before any arithmetic.
        /// </summary>
        public decimal? icn_transaction_created
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.icn_transaction_created);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_transaction_created, value);
            }
        }
        #endregion

        #region property icn_transaction_updated
        /// <summary>
        /// Separate from icn_transaction_created. The class does not compare or order the two
        /// values.
        /// </summary>
        public decimal? icn_transaction_updated
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.icn_transaction_updated);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_transaction_updated, value);
            }
        }
        #endregion

        #region property icn_updated_by
        /// <summary>
        /// Counterpart of icn_created_by. Setting it leaves the creation fields unchanged.
        /// </summary>
        public string icn_updated_by
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_updated_by);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_updated_by, value);
            }
        }
        #endregion

        #region property icn_updated_in
        /// <summary>
        /// Last string audit field in the icn_ group. Same pass-through behaviour as the rest.
        /// </summary>
        public string icn_updated_in
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.icn_updated_in);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.icn_updated_in, value);
            }
        }
        #endregion

        #region property idx_id
        /// <summary>
        /// Uses a field named exactly idx_id. It is distinct from apn_idx_id and tbe_idx_id, each
        /// of which maps to its own definition.
        /// </summary>
        public decimal? idx_id
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.idx_id);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.idx_id, value);
            }
        }
        #endregion

        #region property idx_name
        /// <summary>
        /// Separate from apn_idx_name and tbe_idx_name. The three names can hold different values
        /// at the same time.
        /// </summary>
        public string idx_name
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.idx_name);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.idx_name, value);
            }
        }
        #endregion

        #region property idx_unique_flag
        /// <summary>
        /// Three states again: a null here is neither true nor false to a caller that tests with ==
        /// true or == false.
        /// </summary>
        public bool? idx_unique_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.idx_unique_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.idx_unique_flag, value);
            }
        }
        #endregion

        #region property man_apn_changes_allowed_flag
        /// <summary>
        /// The only man_ property. It maps like the other flags, with no effect on other fields
        /// when set.
        /// </summary>
        public bool? man_apn_changes_allowed_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.man_apn_changes_allowed_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.man_apn_changes_allowed_flag, value);
            }
        }
        #endregion

        #region property tbe_idx_attach_documents_flag
        /// <summary>
        /// Starts the tbe_idx_ group. Its members recur with the same suffixes in the tbe_tcn_
        /// group further down, each with its own field definition.
        /// </summary>
        public bool? tbe_idx_attach_documents_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_idx_attach_documents_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_attach_documents_flag, value);
            }
        }
        #endregion

        #region property tbe_idx_code
        /// <summary>
        /// Distinct from apn_idx_code and tbe_tcn_code. Three separate fields share the _code
        /// suffix.
        /// </summary>
        public string tbe_idx_code
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_idx_code);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_code, value);
            }
        }
        #endregion

        #region property tbe_idx_create_flag
        /// <summary>
        /// A bool? flag. This class gives no meaning to the flag beyond storing and returning it.
        /// </summary>
        public bool? tbe_idx_create_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_idx_create_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_create_flag, value);
            }
        }
        #endregion

        #region property tbe_idx_data_ind
        /// <summary>
        /// Kept as a string, not an enum. Any text is accepted, because the property does no
        /// parsing.
        /// </summary>
        public string tbe_idx_data_ind
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_idx_data_ind);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_data_ind, value);
            }
        }
        #endregion

        #region property tbe_idx_default_ref_columns
        /// <summary>
        /// Stored as one string. This class does not split it into separate columns.
        /// </summary>
        public string tbe_idx_default_ref_columns
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_idx_default_ref_columns);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_default_ref_columns, value);
            }
        }
        #endregion

        #region property tbe_idx_definition
        /// <summary>
        /// Independent of tbe_tcn_definition and tcn_definition, which are separate fields with the
        /// same suffix.
        /// </summary>
        public string tbe_idx_definition
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_idx_definition);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_definition, value);
            }
        }
        #endregion

        #region property tbe_idx_derived_flag
        /// <summary>
        /// Setting this flag computes nothing. Any derived values must be produced outside this
        /// class.
        /// </summary>
        public bool? tbe_idx_derived_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_idx_derived_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_derived_flag, value);
            }
        }
        #endregion

        #region property tbe_idx_example
        /// <summary>
        /// Plain string mapping.
        /// </summary>
        public string tbe_idx_example
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_idx_example);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_example, value);
            }
        }
        #endregion

        #region property tbe_idx_grant_delete_flag
        /// <summary>
        /// The first of four grant flags: delete, insert, select and update. They are independent
        /// bool? fields, so setting one leaves the others unchanged.
        /// </summary>
        public bool? tbe_idx_grant_delete_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_idx_grant_delete_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_grant_delete_flag, value);
            }
        }
        #endregion

        #region property tbe_idx_grant_insert_flag
        /// <summary>
        /// Second grant flag. Same mapping pattern as tbe_idx_grant_delete_flag.
        /// </summary>
        public bool? tbe_idx_grant_insert_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_idx_grant_insert_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_grant_insert_flag, value);
            }
        }
        #endregion

        #region property tbe_idx_grant_select_flag
        /// <summary>
        /// Third grant flag. A null here stays null on read.
        /// </summary>
        public bool? tbe_idx_grant_select_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_idx_grant_select_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_grant_select_flag, value);
            }
        }
        #endregion

        #region property tbe_idx_grant_update_flag
        /// <summary>
        /// Last of the four tbe_idx_ grant flags.
        /// </summary>
        public bool? tbe_idx_grant_update_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_idx_grant_update_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_grant_update_flag, value);
            }
        }
        #endregion

        #region property tbe_idx_id
        /// <summary>
        /// Unlike tbe_tcn_id below, this property reads a field named exactly tbe_idx_id.
        /// </summary>
        public decimal? tbe_idx_id
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.tbe_idx_id);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_id, value);
            }
        }
        #endregion

        #region property tbe_idx_is_interface_flag
        /// <summary>
        /// A bool? flag. It maps one to one to its definition.
        /// </summary>
        public bool? tbe_idx_is_interface_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_idx_is_interface_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_is_interface_flag, value);
            }
        }
        #endregion

        #region property tbe_idx_label_plural
        /// <summary>
        /// The first of four label strings: plural, plural_ref, singular and singular_ref. Each is
        /// held in its own field.
        /// </summary>
        public string tbe_idx_label_plural
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_idx_label_plural);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_label_plural, value);
            }
        }
        #endregion

        #region property tbe_idx_label_plural_ref
        /// <summary>
        /// Separate from tbe_idx_label_plural. The _ref variant is not derived from it here.
        /// </summary>
        public string tbe_idx_label_plural_ref
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_idx_label_plural_ref);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_label_plural_ref, value);
            }
        }
        #endregion

        #region property tbe_idx_label_singular
        /// <summary>
        /// Singular label, stored independently of the plural ones.
        /// </summary>
        public string tbe_idx_label_singular
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_idx_label_singular);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_label_singular, value);
            }
        }
        #endregion

        #region property tbe_idx_label_singular_ref
        /// <summary>
        /// Last of the tbe_idx_ label strings.
        /// </summary>
        public string tbe_idx_label_singular_ref
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_idx_label_singular_ref);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_label_singular_ref, value);
            }
        }
        #endregion

        #region property tbe_idx_name
        /// <summary>
        /// Separate from idx_name and apn_idx_name.
        /// </summary>
        public string tbe_idx_name
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_idx_name);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_name, value);
            }
        }
        #endregion

        #region property tbe_idx_partition_flag
        /// <summary>
        /// Last member of the tbe_idx_ group.
        /// </summary>
        public bool? tbe_idx_partition_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_idx_partition_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_idx_partition_flag, value);
            }
        }
        #endregion

        #region property tbe_tcn_attach_documents_flag
        /// <summary>
        /// Starts the tbe_tcn_ group. It carries the same suffixes as the tbe_idx_ group, but every
        /// member addresses its own field.
        /// </summary>
        public bool? tbe_tcn_attach_documents_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_tcn_attach_documents_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_attach_documents_flag, value);
            }
        }
        #endregion

        #region property tbe_tcn_code
        /// <summary>
        /// Independent of tbe_idx_code.
        /// </summary>
        public string tbe_tcn_code
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_tcn_code);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_code, value);
            }
        }
        #endregion

        #region property tbe_tcn_create_flag
        public bool? tbe_tcn_create_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_tcn_create_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_create_flag, value);
            }
        }
        #endregion

        #region property tbe_tcn_data_ind
        public string tbe_tcn_data_ind
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_tcn_data_ind);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_data_ind, value);
            }
        }
        #endregion

        #region property tbe_tcn_default_ref_columns
        public string tbe_tcn_default_ref_columns
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_tcn_default_ref_columns);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_default_ref_columns, value);
            }
        }
        #endregion

        #region property tbe_tcn_definition
        public string tbe_tcn_definition
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_tcn_definition);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_definition, value);
            }
        }
        #endregion

        #region property tbe_tcn_derived_flag
        public bool? tbe_tcn_derived_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_tcn_derived_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_derived_flag, value);
            }
        }
        #endregion

        #region property tbe_tcn_example
        public string tbe_tcn_example
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_tcn_example);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_example, value);
            }
        }
        #endregion

        #region property tbe_tcn_grant_delete_flag
        /// <summary>
        /// The tbe_tcn_ grant flags match the tbe_idx_ set by suffix but are separate fields.
        /// Setting tbe_tcn_grant_delete_flag does not affect tbe_idx_grant_delete_flag.
        /// </summary>
        public bool? tbe_tcn_grant_delete_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_tcn_grant_delete_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_grant_delete_flag, value);
            }
        }
        #endregion

        #region property tbe_tcn_grant_insert_flag
        public bool? tbe_tcn_grant_insert_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_tcn_grant_insert_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_grant_insert_flag, value);
            }
        }
        #endregion

        #region property tbe_tcn_grant_select_flag
        public bool? tbe_tcn_grant_select_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_tcn_grant_select_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_grant_select_flag, value);
            }
        }
        #endregion

        #region property tbe_tcn_grant_update_flag
        public bool? tbe_tcn_grant_update_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_tcn_grant_update_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_grant_update_flag, value);
            }
        }
        #endregion

        #region property tbe_tcn_id
        /// <summary>
        /// Reads and writes TableColumnId, not a tbe_tcn_id member. Compare tcn_id below, which
        /// uses TableColumnIdentifier. The two definition names are close, so check which one is
        /// meant before editing either property.
        /// </summary>
        public decimal? tbe_tcn_id
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.TableColumnId);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.TableColumnId, value);
            }
        }
        #endregion

        #region property tbe_tcn_is_interface_flag
        public bool? tbe_tcn_is_interface_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_tcn_is_interface_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_is_interface_flag, value);
            }
        }
        #endregion

        #region property tbe_tcn_label_plural
        /// <summary>
        /// The label strings here mirror the tbe_idx_ label set, with no link between the two
        /// groups.
        /// </summary>
        public string tbe_tcn_label_plural
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_tcn_label_plural);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_label_plural, value);
            }
        }
        #endregion

        #region property tbe_tcn_label_plural_ref
        public string tbe_tcn_label_plural_ref
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_tcn_label_plural_ref);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_label_plural_ref, value);
            }
        }
        #endregion

        #region property tbe_tcn_label_singular
        public string tbe_tcn_label_singular
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_tcn_label_singular);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_label_singular, value);
            }
        }
        #endregion

        #region property tbe_tcn_label_singular_ref
        public string tbe_tcn_label_singular_ref
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_tcn_label_singular_ref);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_label_singular_ref, value);
            }
        }
        #endregion

        #region property tbe_tcn_name
        /// <summary>
        /// Independent of tbe_idx_name and tcn_name.
        /// </summary>
        public string tbe_tcn_name
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tbe_tcn_name);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_name, value);
            }
        }
        #endregion

        #region property tbe_tcn_partition_flag
        /// <summary>
        /// Last member of the tbe_tcn_ group.
        /// </summary>
        public bool? tbe_tcn_partition_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tbe_tcn_partition_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tbe_tcn_partition_flag, value);
            }
        }
        #endregion

        #region property tcn_conversion
        /// <summary>
        /// Starts the tcn_ group. It holds plain strings, decimals and flags, and maps them the
        /// same way as the rest of the class.
        /// </summary>
        public string tcn_conversion
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tcn_conversion);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_conversion, value);
            }
        }
        #endregion

        #region property tcn_data_length
        /// <summary>
        /// A decimal?. For example, 255 assigned as an int is stored as 255m. The property does no
        /// check that it is positive.
        /// </summary>
        public decimal? tcn_data_length
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.tcn_data_length);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_data_length, value);
            }
        }
        #endregion

        #region property tcn_data_length_type
        /// <summary>
        /// Kept as free text beside tcn_data_length. The class does not tie the two values
        /// together.
        /// </summary>
        public string tcn_data_length_type
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tcn_data_length_type);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_data_length_type, value);
            }
        }
        #endregion

        #region property tcn_data_precision
        /// <summary>
        /// Precision and scale are stored independently. For example, precision 10 with scale 12 is
        /// accepted here, because nothing compares the two.
        /// </summary>
        public decimal? tcn_data_precision
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.tcn_data_precision);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_data_precision, value);
            }
        }
        #endregion

        #region property tcn_data_scale
        /// <summary>
        /// A decimal? like tcn_data_precision. Null is accepted and returned unchanged.
        /// </summary>
        public decimal? tcn_data_scale
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.tcn_data_scale);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_data_scale, value);
            }
        }
        #endregion

        #region property tcn_data_type
        /// <summary>
        /// A free string. No mapping to a .NET type takes place in this class.
        /// </summary>
        public string tcn_data_type
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tcn_data_type);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_data_type, value);
            }
        }
        #endregion

        #region property tcn_definition
        public string tcn_definition
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tcn_definition);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_definition, value);
            }
        }
        #endregion

        #region property tcn_display_control_name
        public string tcn_display_control_name
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tcn_display_control_name);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_display_control_name, value);
            }
        }
        #endregion

        #region property tcn_display_filter_flag
        /// <summary>
        /// The first of the tcn_display_ flags. Each is a separate bool? that does not change any
        /// display field when set.
        /// </summary>
        public bool? tcn_display_filter_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tcn_display_filter_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_display_filter_flag, value);
            }
        }
        #endregion

        #region property tcn_display_length_avg
        /// <summary>
        /// A decimal?, so fractional values such as 12.5m are kept without rounding.
        /// </summary>
        public decimal? tcn_display_length_avg
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.tcn_display_length_avg);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_display_length_avg, value);
            }
        }
        #endregion

        #region property tcn_display_length_sd
        /// <summary>
        /// Independent of tcn_display_length_avg. Nothing here computes one value from the other.
        /// </summary>
        public decimal? tcn_display_length_sd
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.tcn_display_length_sd);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_display_length_sd, value);
            }
        }
        #endregion

        #region property tcn_display_lov_flag
        public bool? tcn_display_lov_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tcn_display_lov_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_display_lov_flag, value);
            }
        }
        #endregion

        #region property tcn_display_order
        /// <summary>
        /// A decimal?. Ordering by it must first decide where null values go, because the type
        /// admits them.
        /// </summary>
        public decimal? tcn_display_order
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.tcn_display_order);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_display_order, value);
            }
        }
        #endregion

        #region property tcn_display_record_flag
        public bool? tcn_display_record_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tcn_display_record_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_display_record_flag, value);
            }
        }
        #endregion

        #region property tcn_display_results_flag
        public bool? tcn_display_results_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tcn_display_results_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_display_results_flag, value);
            }
        }
        #endregion

        #region property tcn_example
        public string tcn_example
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tcn_example);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_example, value);
            }
        }
        #endregion

        #region property tcn_id
        /// <summary>
        /// Reads and writes TableColumnIdentifier. This is the fifth property whose field name
        /// differs from its own, and it is distinct from TableColumnId used by tbe_tcn_id.
        /// </summary>
        public decimal? tcn_id
        {
            get
            {
                return base.GetField<decimal?>(FenladexIndexColumnsVFields.Current.TableColumnIdentifier);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.TableColumnIdentifier, value);
            }
        }
        #endregion

        #region property tcn_name
        public string tcn_name
        {
            get
            {
                return base.GetField<string>(FenladexIndexColumnsVFields.Current.tcn_name);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_name, value);
            }
        }
        #endregion

        #region property tcn_nullable_flag
        /// <summary>
        /// The last property. A bool? like the others, so null, true and false are all possible
        /// reads.
        /// </summary>
        public bool? tcn_nullable_flag
        {
            get
            {
                return base.GetField<bool?>(FenladexIndexColumnsVFields.Current.tcn_nullable_flag);
            }
            set
            {
                base.SetField(FenladexIndexColumnsVFields.Current.tcn_nullable_flag, value);
            }
        }
        #endregion
    }
}
