/*
 * Presents one row of fenladex.qt_viewlist, taken at an optional point in time, as a typed object.
 * The constructor hands the factory from the current data context and the paired field and value
 * lists to EntityBase. Each property then reads or writes its column through GetField and
 * SetField, using a definition from FenladexQtViewlistRFields.Current. All columns are strings
 * except the nullable decimal id.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Cursor on data in table <i>fenladex.qt_viewlist</i> using a specific date/time for pseudo columns <i>pointintime</i> and <i>pointintime_to</i>.
    /// </summary>
    public class FenladexQtViewlistREntity : EntityBase
    {
        #region Constructors and destructors

        /// <summary>
        /// This constructor needs the same preconditions as the other entities: DataContext.Current
        /// must be set to supply FenladexQtViewlistRFactory. The fields and values lists are passed to
        /// the base class by position.
        /// </summary>
        public FenladexQtViewlistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexQtViewlistRFactory, pointInTime, fields, values)
        {}

        #endregion

        #region Clone() members

        /// <summary>
        /// This calls the base Clone explicitly and casts the copy to this class. The cast succeeds
        /// only when the base returns a FenladexQtViewlistREntity, and otherwise throws
        /// InvalidCastException.
        /// </summary>
        public FenladexQtViewlistREntity Clone()
        {
            return (FenladexQtViewlistREntity)base.Clone();
        }

        #endregion

        #region Properties

        public string apn_code
        {
            get
            {
                return GetField<string>( FenladexQtViewlistRFields.Current.apn_code );
            }
            set
            {
                SetField( FenladexQtViewlistRFields.Current.apn_code, value );
            }
        }
        
        public string code
        {
            get
            {
                return GetField<string>( FenladexQtViewlistRFields.Current.code );
            }
            set
            {
                SetField( FenladexQtViewlistRFields.Current.code, value );
            }
        }
        
        /// <summary>
        /// id is Decimal?, so it can be null. A comparison such as id &gt; 0 is false when it is
        /// null, and reading id.Value then throws InvalidOperationException.
        /// </summary>
        public Decimal? id
        {
            get
            {
                return GetField<Decimal?>( FenladexQtViewlistRFields.Current.id );
            }
            set
            {
                SetField( FenladexQtViewlistRFields.Current.id, value );
            }
        }
        
        public string tbl_definition
        {
            get
            {
                return GetField<string>( FenladexQtViewlistRFields.Current.tbl_definition );
            }
            set
            {
                SetField( FenladexQtViewlistRFields.Current.tbl_definition, value );
            }
        }
        
        public string tbl_example
        {
            get
            {
                return GetField<string>( FenladexQtViewlistRFields.Current.tbl_example );
            }
            set
            {
                SetField( FenladexQtViewlistRFields.Current.tbl_example, value );
            }
        }
        
        /// <summary>
        /// The plural and singular label properties are separate columns with their own field
        /// definitions. Setting one does not change the other.
        /// </summary>
        public string viw_label_plural_i18n
        {
            get
            {
                return GetField<string>( FenladexQtViewlistRFields.Current.viw_label_plural_i18n );
            }
            set
            {
                SetField( FenladexQtViewlistRFields.Current.viw_label_plural_i18n, value );
            }
        }
        
        public string viw_label_singular_i18n
        {
            get
            {
                return GetField<string>( FenladexQtViewlistRFields.Current.viw_label_singular_i18n );
            }
            set
            {
                SetField( FenladexQtViewlistRFields.Current.viw_label_singular_i18n, value );
            }
        }
        
        public string viw_name
        {
            get
            {
                return GetField<string>( FenladexQtViewlistRFields.Current.viw_name );
            }
            set
            {
                SetField( FenladexQtViewlistRFields.Current.viw_name, value );
            }
        }
        #endregion
    }
}
