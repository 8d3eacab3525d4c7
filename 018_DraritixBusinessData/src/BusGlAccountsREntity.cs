/*
 * Presents one BusGlAccountsR record as typed properties but keeps no field values of its own:
 * every read goes through EntityBase.GetFieldValue<T> and every write through EntityBase.SetField.
 * Both constructors pass the base the BusGlAccountsRFactory read from DataContext.Current when the
 * constructor runs. The default constructor passes nulls; the other passes a point in time and
 * parallel lists of field definitions and values. Each accessor passes the same three leading
 * arguments: a key from GlobalState.ForAuto built from string.Empty and the property's own name, a
 * null, and the matching definition from BusGlAccountsRFields.Current. As a result, each getter
 * and setter pair addresses one field. Clone leaves the copying to the base and narrows the result
 * back to this type.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Business.Data
{
    /// <summary>
    /// Entity representing the BusGlAccountsR object.
    /// </summary>
    public class BusGlAccountsREntity : EntityBase
    {
        /// <summary>
        /// Implements a default constructor for <see cref="BusGlAccountsREntity"/>.
        /// </summary>
        public BusGlAccountsREntity()
            : base(DataContext.Current.BusGlAccountsRFactory, null, null, null)
        {
        }

        /// <summary>
        /// Implements a constructor for <see cref="BusGlAccountsREntity"/> having a pointInTime indication, the fields and values of the fields for initialization.
        /// </summary>
        public BusGlAccountsREntity(
            DateTime? pointInTime,
            System.Collections.Generic.List<FieldDefinition> fields,
            System.Collections.Generic.List<object> values)
            : base(DataContext.Current.BusGlAccountsRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        public BusGlAccountsREntity Clone()
        {
            // The base does the copying, and the explicit cast gives callers a
            // BusGlAccountsREntity. The cast throws InvalidCastException if the base returns an
            // instance of another type.
            return (BusGlAccountsREntity)base.Clone();
        }
        /// <summary>
        /// Gets or sets the 'cce_default_code'.
        /// </summary>
        public string cce_default_code 
        {
            // There is no backing field. The value comes from the storage the base holds for this
            // entity at the time of the call.
            get
            {
                // The string literal, the property name and the BusGlAccountsRFields.Current
                // member all read cce_default_code. Renaming the property means changing the
                // literal and the field reference together, in both accessors.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "cce_default_code"), null, BusGlAccountsRFields.Current.cce_default_code);
            }

            set
            {
                // Writes pass exactly the same key, null and field definition as the getter above,
                // so a value set here is the one the getter later asks the base for.
                SetField(GlobalState.ForAuto(string.Empty, "cce_default_code"), null, BusGlAccountsRFields.Current.cce_default_code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'cce_default_name'.
        /// </summary>
        public string cce_default_name 
        {
            get
            {
                // The type argument string matches the property type. This class converts nothing,
                // so turning the stored value into a string is left to GetFieldValue.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "cce_default_name"), null, BusGlAccountsRFields.Current.cce_default_name);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "cce_default_name"), null, BusGlAccountsRFields.Current.cce_default_name, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'code'.
        /// </summary>
        public string code 
        {
            get
            {
                // code sits alongside gat_code and vce_code, each with its own literal and field
                // definition. They are separate fields, and this class does not keep them in step.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "code"), null, BusGlAccountsRFields.Current.code);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "code"), null, BusGlAccountsRFields.Current.code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'cut_default_code'.
        /// </summary>
        public string cut_default_code 
        {
            get
            {
                // cut_default_code and cut_default_name are read by separate calls. Setting one
                // does not change the other within this class.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "cut_default_code"), null, BusGlAccountsRFields.Current.cut_default_code);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "cut_default_code"), null, BusGlAccountsRFields.Current.cut_default_code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'cut_default_name'.
        /// </summary>
        public string cut_default_name 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "cut_default_name"), null, BusGlAccountsRFields.Current.cut_default_name);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "cut_default_name"), null, BusGlAccountsRFields.Current.cut_default_name, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_balance_side_ind'.
        /// </summary>
        public string gat_balance_side_ind 
        {
            get
            {
                // Typed as string, so the getter returns the stored text as is. This class does
                // not check which values the indicator may hold.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_balance_side_ind"), null, BusGlAccountsRFields.Current.gat_balance_side_ind);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_balance_side_ind"), null, BusGlAccountsRFields.Current.gat_balance_side_ind, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_balance_type_ind'.
        /// </summary>
        public string gat_balance_type_ind 
        {
            get
            {
                // This follows the same pattern as gat_balance_side_ind. Copying one accessor to
                // make another requires changing the literal and the field reference in both get
                // and set.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_balance_type_ind"), null, BusGlAccountsRFields.Current.gat_balance_type_ind);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_balance_type_ind"), null, BusGlAccountsRFields.Current.gat_balance_type_ind, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_blocked_flag'.
        /// </summary>
        public bool? gat_blocked_flag 
        {
            get
            {
                // The type argument is bool?, so callers can receive null as well as true or
                // false. A caller that needs a plain bool has to pick a default, for example
                // gat_blocked_flag ?? false.
                return GetFieldValue<bool?>(GlobalState.ForAuto(string.Empty, "gat_blocked_flag"), null, BusGlAccountsRFields.Current.gat_blocked_flag);
            }

            set
            {
                // A null written here goes to SetField like any other value; the property does not
                // turn it into false.
                SetField(GlobalState.ForAuto(string.Empty, "gat_blocked_flag"), null, BusGlAccountsRFields.Current.gat_blocked_flag, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_code'.
        /// </summary>
        public string gat_code 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_code"), null, BusGlAccountsRFields.Current.gat_code);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_code"), null, BusGlAccountsRFields.Current.gat_code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_compress_flag'.
        /// </summary>
        public bool? gat_compress_flag 
        {
            get
            {
                // Like gat_blocked_flag, this is read with bool? as the type argument, so null is
                // a possible result.
                return GetFieldValue<bool?>(GlobalState.ForAuto(string.Empty, "gat_compress_flag"), null, BusGlAccountsRFields.Current.gat_compress_flag);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_compress_flag"), null, BusGlAccountsRFields.Current.gat_compress_flag, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_date_created'.
        /// </summary>
        public DateTime? gat_date_created 
        {
            get
            {
                // DateTime? lets the getter return null when no date is held. This class makes no
                // time zone or range adjustment to the value.
                return GetFieldValue<DateTime?>(GlobalState.ForAuto(string.Empty, "gat_date_created"), null, BusGlAccountsRFields.Current.gat_date_created);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_date_created"), null, BusGlAccountsRFields.Current.gat_date_created, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_label'.
        /// </summary>
        public string gat_label 
        {
            get
            {
                // gat_label, gat_name and gat_short_name are three separate string fields, each
                // read with its own key and definition.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_label"), null, BusGlAccountsRFields.Current.gat_label);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_label"), null, BusGlAccountsRFields.Current.gat_label, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_name'.
        /// </summary>
        public string gat_name 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_name"), null, BusGlAccountsRFields.Current.gat_name);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_name"), null, BusGlAccountsRFields.Current.gat_name, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_partition'.
        /// </summary>
        public string gat_partition 
        {
            get
            {
                // gat_partition and gat_site use the same plain string pattern, and this class
                // applies no partition or site logic to them.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_partition"), null, BusGlAccountsRFields.Current.gat_partition);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_partition"), null, BusGlAccountsRFields.Current.gat_partition, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_reporting_group'.
        /// </summary>
        public string gat_reporting_group 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_reporting_group"), null, BusGlAccountsRFields.Current.gat_reporting_group);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_reporting_group"), null, BusGlAccountsRFields.Current.gat_reporting_group, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_short_name'.
        /// </summary>
        public string gat_short_name 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_short_name"), null, BusGlAccountsRFields.Current.gat_short_name);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_short_name"), null, BusGlAccountsRFields.Current.gat_short_name, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_site'.
        /// </summary>
        public string gat_site 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_site"), null, BusGlAccountsRFields.Current.gat_site);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_site"), null, BusGlAccountsRFields.Current.gat_site, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_type_ind'.
        /// </summary>
        public string gat_type_ind 
        {
            get
            {
                // gat_type_ind, like the other _ind properties, is a plain string here rather than
                // an enum or a bool.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_type_ind"), null, BusGlAccountsRFields.Current.gat_type_ind);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_type_ind"), null, BusGlAccountsRFields.Current.gat_type_ind, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_use_cce_ind'.
        /// </summary>
        public string gat_use_cce_ind 
        {
            get
            {
                // gat_use_cce_ind and gat_use_cut_ind are strings, unlike the bool? _flag
                // properties, so the setter accepts any text or null.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_use_cce_ind"), null, BusGlAccountsRFields.Current.gat_use_cce_ind);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_use_cce_ind"), null, BusGlAccountsRFields.Current.gat_use_cce_ind, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gat_use_cut_ind'.
        /// </summary>
        public string gat_use_cut_ind 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gat_use_cut_ind"), null, BusGlAccountsRFields.Current.gat_use_cut_ind);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gat_use_cut_ind"), null, BusGlAccountsRFields.Current.gat_use_cut_ind, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'id'.
        /// </summary>
        public string id 
        {
            get
            {
                // id is a string field like the others. This class neither generates nor validates
                // it.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "id"), null, BusGlAccountsRFields.Current.id);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "id"), null, BusGlAccountsRFields.Current.id, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'vce_code'.
        /// </summary>
        public string vce_code 
        {
            get
            {
                // vce_code and vce_name follow the same accessor pattern, with matching arguments
                // in get and set.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "vce_code"), null, BusGlAccountsRFields.Current.vce_code);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "vce_code"), null, BusGlAccountsRFields.Current.vce_code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'vce_name'.
        /// </summary>
        public string vce_name 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "vce_name"), null, BusGlAccountsRFields.Current.vce_name);
            }

            set
            {
                // This class triggers no save or notification after the write. Whatever SetField
                // does applies to every property alike.
                SetField(GlobalState.ForAuto(string.Empty, "vce_name"), null, BusGlAccountsRFields.Current.vce_name, value);
            }
        }
    }
}
