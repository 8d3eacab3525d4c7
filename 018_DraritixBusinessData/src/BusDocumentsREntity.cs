using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Business.Data
{
    /// <summary>
    /// Entity representing the BusDocumentsR object.
    /// </summary>
    public class BusDocumentsREntity : EntityBase
    {
        /// <summary>
        /// Implements a default constructor for <see cref="BusDocumentsREntity"/>.
        /// </summary>
        public BusDocumentsREntity()
            : base(DataContext.Current.BusDocumentsRFactory, null, null, null)
        {
        }

        /// <summary>
        /// Implements a constructor for <see cref="BusDocumentsREntity"/> having a pointInTime indication, the fields and values of the fields for initialization.
        /// </summary>
        public BusDocumentsREntity(
            DateTime? pointInTime,
            System.Collections.Generic.List<FieldDefinition> fields,
            System.Collections.Generic.List<object> values)
            : base(DataContext.Current.BusDocumentsRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        public BusDocumentsREntity Clone()
        {
            // The cast only succeeds if the base clone keeps the runtime type; if it produced a
            // plain EntityBase, this line would throw InvalidCastException.
            return (BusDocumentsREntity)base.Clone();
        }
        /// <summary>
        /// Gets or sets the 'code'.
        /// </summary>
        public string code 
        {
            get
            {
                // The name passed to ForAuto matches the property name, and the descriptor comes
                // from BusDocumentsRFields.Current. Keep both in step when renaming, or the
                // reported name and the stored column will disagree.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "code"), null, BusDocumentsRFields.Current.code);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "code"), null, BusDocumentsRFields.Current.code, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'dct_contents'.
        /// </summary>
        public byte[] dct_contents 
        {
            get
            {
                // The array is returned as the store hands it back. Changing its elements does not
                // go through SetField.
                return GetFieldValue<byte[]>(GlobalState.ForAuto(string.Empty, "dct_contents"), null, BusDocumentsRFields.Current.dct_contents);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "dct_contents"), null, BusDocumentsRFields.Current.dct_contents, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'dct_date_created'.
        /// </summary>
        public DateTime? dct_date_created 
        {
            get
            {
                // The type is nullable, so an unset or empty creation date reads as null rather
                // than DateTime.MinValue.
                return GetFieldValue<DateTime?>(GlobalState.ForAuto(string.Empty, "dct_date_created"), null, BusDocumentsRFields.Current.dct_date_created);
            }

            set
            {
                // A null value is passed straight through, so assigning null clears the stored
                // date.
                SetField(GlobalState.ForAuto(string.Empty, "dct_date_created"), null, BusDocumentsRFields.Current.dct_date_created, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'dct_label'.
        /// </summary>
        public string dct_label 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "dct_label"), null, BusDocumentsRFields.Current.dct_label);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "dct_label"), null, BusDocumentsRFields.Current.dct_label, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'dct_original_filename'.
        /// </summary>
        public string dct_original_filename 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "dct_original_filename"), null, BusDocumentsRFields.Current.dct_original_filename);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "dct_original_filename"), null, BusDocumentsRFields.Current.dct_original_filename, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'dct_partition'.
        /// </summary>
        public string dct_partition 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "dct_partition"), null, BusDocumentsRFields.Current.dct_partition);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "dct_partition"), null, BusDocumentsRFields.Current.dct_partition, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'dct_site'.
        /// </summary>
        public string dct_site 
        {
            get
            {
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "dct_site"), null, BusDocumentsRFields.Current.dct_site);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "dct_site"), null, BusDocumentsRFields.Current.dct_site, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'id'.
        /// </summary>
        public string id 
        {
            get
            {
                // The field is read through the same descriptor the setter writes with. Both must
                // point at BusDocumentsRFields.Current.id.
                return GetFieldValue<string>(GlobalState.ForAuto(string.Empty, "id"), null, BusDocumentsRFields.Current.id);
            }

            set
            {
                SetField(GlobalState.ForAuto(string.Empty, "id"), null, BusDocumentsRFields.Current.id, value);
            }
        }
    }
}
