using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Business.Data
{
    /// <summary>
    /// Entity representing the BusGlJournalsR object.
    /// </summary>
    public class BusGlJournalsREntity : EntityBase
    {
        /// <summary>
        /// Implements a default constructor for <see cref="BusGlJournalsREntity"/>.
        /// </summary>
        public BusGlJournalsREntity()
            : base(DataContext.Current.BusGlJournalsRFactory, null, null, null)
        {
        }

        /// <summary>
        /// Implements a constructor for <see cref="BusGlJournalsREntity"/> having a pointInTime indication, the fields and values of the fields for initialization.
        /// </summary>
        public BusGlJournalsREntity(
            DateTime? pointInTime,
            System.Collections.Generic.List<FieldDefinition> fields,
            System.Collections.Generic.List<object> values)
            : base(DataContext.Current.BusGlJournalsRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        public BusGlJournalsREntity Clone()
        {
            // Cloning depends on base.Clone producing a BusGlJournalsREntity. Any other runtime
            // type throws InvalidCastException.
            return (BusGlJournalsREntity)base.Clone();
        }
        /// <summary>
        /// Gets or sets the 'code'.
        /// </summary>
        public string code 
        {
            get
            {
                // The literal given to ForAuto repeats the property name, and the descriptor is
                // BusGlJournalsRFields.Current.code. Keep both aligned on rename.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "code"), null, BusGlJournalsRFields.Current.code);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "code"), null, BusGlJournalsRFields.Current.code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gjl_code'.
        /// </summary>
        public string gjl_code 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gjl_code"), null, BusGlJournalsRFields.Current.gjl_code);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gjl_code"), null, BusGlJournalsRFields.Current.gjl_code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gjl_date_created'.
        /// </summary>
        public DateTime? gjl_date_created 
        {
            get
            {
                // Reads null when no creation date is stored, because the value is DateTime?
                // rather than DateTime.
                return GetFieldValue<DateTime?>(GlobalState.ForAuto(string.Empty, "gjl_date_created"), null, BusGlJournalsRFields.Current.gjl_date_created);
            }

            set
            {
                // Null passes through unchanged, which clears the stored creation date.
                SetField(GlobalState.ForAuto(string.Empty, "gjl_date_created"), null, BusGlJournalsRFields.Current.gjl_date_created, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gjl_label'.
        /// </summary>
        public string gjl_label 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gjl_label"), null, BusGlJournalsRFields.Current.gjl_label);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gjl_label"), null, BusGlJournalsRFields.Current.gjl_label, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gjl_name'.
        /// </summary>
        public string gjl_name 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gjl_name"), null, BusGlJournalsRFields.Current.gjl_name);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gjl_name"), null, BusGlJournalsRFields.Current.gjl_name, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gjl_partition'.
        /// </summary>
        public string gjl_partition 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gjl_partition"), null, BusGlJournalsRFields.Current.gjl_partition);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gjl_partition"), null, BusGlJournalsRFields.Current.gjl_partition, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'gjl_site'.
        /// </summary>
        public string gjl_site 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "gjl_site"), null, BusGlJournalsRFields.Current.gjl_site);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "gjl_site"), null, BusGlJournalsRFields.Current.gjl_site, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'id'.
        /// </summary>
        public string id 
        {
            get
            {
                // Must use the same BusGlJournalsRFields descriptor as the setter below, or
                // written ids would not read back.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "id"), null, BusGlJournalsRFields.Current.id);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "id"), null, BusGlJournalsRFields.Current.id, value);
            }
        }
    }
}
