/*
 * Presents one BusGlPeriodsR record as typed properties whose values live in EntityBase, read
 * through GetFieldValue<T> and written through SetField. Both constructors take the
 * BusGlPeriodsRFactory from DataContext.Current, and the second also passes a point in time and
 * parallel field and value lists to the base. Every accessor keys its call with
 * GlobalState.ForAuto(string.Empty, name), a null, and the definition of the same name from
 * BusGlPeriodsRFields.Current. Clone narrows the base copy to this type.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Business.Data
{
    /// <summary>
    /// Entity representing the BusGlPeriodsR object.
    /// </summary>
    public class BusGlPeriodsREntity : EntityBase
    {
        /// <summary>
        /// Implements a default constructor for <see cref="BusGlPeriodsREntity"/>.
        /// </summary>
        public BusGlPeriodsREntity()
            : base(DataContext.Current.BusGlPeriodsRFactory, null, null, null)
        {
        }

        /// <summary>
        /// Implements a constructor for <see cref="BusGlPeriodsREntity"/> having a pointInTime indication, the fields and values of the fields for initialization.
        /// </summary>
        public BusGlPeriodsREntity(
            DateTime? pointInTime,
            System.Collections.Generic.List<FieldDefinition> fields,
            System.Collections.Generic.List<object> values)
            : base(DataContext.Current.BusGlPeriodsRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        public BusGlPeriodsREntity Clone()
        {
            // The cast relies on the base copy being a BusGlPeriodsREntity; if it is not, the cast
            // throws InvalidCastException.
            return (BusGlPeriodsREntity)base.Clone();
        }
        /// <summary>
        /// Gets or sets the 'code'.
        /// </summary>
        public string code 
        {
            get
            {
                // The getter and setter for code share the literal "code" and
                // BusGlPeriodsRFields.Current.code, so a rename has to change all four references.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "code"), null, BusGlPeriodsRFields.Current.code);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "code"), null, BusGlPeriodsRFields.Current.code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gpd_code'.
        /// </summary>
        public string gpd_code 
        {
            get
            {
                // gpd_code is distinct from code, and each reads its own field definition.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gpd_code"), null, BusGlPeriodsRFields.Current.gpd_code);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gpd_code"), null, BusGlPeriodsRFields.Current.gpd_code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gpd_date_created'.
        /// </summary>
        public DateTime? gpd_date_created 
        {
            get
            {
                // This is nullable, so a record without a creation date comes back as null rather
                // than DateTime.MinValue.
                return GetFieldValue<DateTime?>(GlobalState.ForAuto(string.Empty, "gpd_date_created"), null, BusGlPeriodsRFields.Current.gpd_date_created);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gpd_date_created"), null, BusGlPeriodsRFields.Current.gpd_date_created, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gpd_date_from'.
        /// </summary>
        public DateTime? gpd_date_from 
        {
            get
            {
                // gpd_date_from and gpd_date_till are read independently as DateTime?. This class
                // applies no ordering check between them, and either may come back null.
                return GetFieldValue<DateTime?>(GlobalState.ForAuto(string.Empty, "gpd_date_from"), null, BusGlPeriodsRFields.Current.gpd_date_from);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gpd_date_from"), null, BusGlPeriodsRFields.Current.gpd_date_from, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gpd_date_till'.
        /// </summary>
        public DateTime? gpd_date_till 
        {
            get
            {
                return GetFieldValue<DateTime?>(GlobalState.ForAuto(string.Empty, "gpd_date_till"), null, BusGlPeriodsRFields.Current.gpd_date_till);
            }

            set
            {
                // Setting gpd_date_till does not touch gpd_date_from; each write is a separate
                // SetField call.
                SetField(GlobalState.ForAuto(string.Empty, "gpd_date_till"), null, BusGlPeriodsRFields.Current.gpd_date_till, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gpd_label'.
        /// </summary>
        public string gpd_label 
        {
            get
            {
                // gpd_label and gpd_name are separate string fields with their own keys.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gpd_label"), null, BusGlPeriodsRFields.Current.gpd_label);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gpd_label"), null, BusGlPeriodsRFields.Current.gpd_label, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gpd_name'.
        /// </summary>
        public string gpd_name 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gpd_name"), null, BusGlPeriodsRFields.Current.gpd_name);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gpd_name"), null, BusGlPeriodsRFields.Current.gpd_name, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gpd_partition'.
        /// </summary>
        public string gpd_partition 
        {
            get
            {
                // gpd_partition and gpd_site are plain strings, and this class attaches no
                // partition or site logic to them.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gpd_partition"), null, BusGlPeriodsRFields.Current.gpd_partition);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gpd_partition"), null, BusGlPeriodsRFields.Current.gpd_partition, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gpd_site'.
        /// </summary>
        public string gpd_site 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gpd_site"), null, BusGlPeriodsRFields.Current.gpd_site);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gpd_site"), null, BusGlPeriodsRFields.Current.gpd_site, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gyr_code'.
        /// </summary>
        public string gyr_code 
        {
            get
            {
                // gyr_code and gyr_id are two separate string fields. Setting one does not update
                // the other within this class.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gyr_code"), null, BusGlPeriodsRFields.Current.gyr_code);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gyr_code"), null, BusGlPeriodsRFields.Current.gyr_code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gyr_id'.
        /// </summary>
        public string gyr_id 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gyr_id"), null, BusGlPeriodsRFields.Current.gyr_id);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gyr_id"), null, BusGlPeriodsRFields.Current.gyr_id, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'id'.
        /// </summary>
        public string id 
        {
            get
            {
                // id is read as a string, with no generation or format check in this class.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "id"), null, BusGlPeriodsRFields.Current.id);
            }

            set
            {
                // The setter passes the same key and definition as the getter, so the value
                // written is the one read back.
                SetField(GlobalState.ForAuto(string.Empty, "id"), null, BusGlPeriodsRFields.Current.id, value);
            }
        }
    }
}
