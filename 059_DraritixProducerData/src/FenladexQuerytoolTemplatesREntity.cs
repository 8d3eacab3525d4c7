/*
 * Presents one row of fenladex.querytool_templates, taken at an optional point in time, as a typed
 * object. The constructor passes the factory from the current data context, the point in time and
 * the paired field and value lists to EntityBase. Each property then reads or writes its column
 * through GetField and SetField, using a definition from
 * FenladexQuerytoolTemplatesRFields.Current. Unlike the other row types, these columns mix string,
 * nullable DateTime, nullable decimal and byte array values, and each type is fixed by the
 * GetField type argument.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Cursor on data in table <i>fenladex.querytool_templates</i> using a specific date/time for pseudo columns <i>pointintime</i> and <i>pointintime_to</i>.
    /// </summary>
    public class FenladexQuerytoolTemplatesREntity : EntityBase
    {
        #region Constructors and destructors

        /// <summary>
        /// DataContext.Current is read while the base constructor call is evaluated. A missing
        /// current context therefore fails at construction, before any property is touched. The
        /// fields and values lists are handed on by position.
        /// </summary>
        public FenladexQuerytoolTemplatesREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexQuerytoolTemplatesRFactory, pointInTime, fields, values)
        {}

        #endregion

        #region Clone() members

        /// <summary>
        /// The base copy is cast back to this class, so a caller gets typed access to the template
        /// properties without casting. The cast throws InvalidCastException if the base returns
        /// another type.
        /// </summary>
        public FenladexQuerytoolTemplatesREntity Clone()
        {
            return (FenladexQuerytoolTemplatesREntity)base.Clone();
        }

        #endregion

        #region Properties

        public string apn_ref_table
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.apn_ref_table );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.apn_ref_table, value );
            }
        }
        
        public string code
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.code );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.code, value );
            }
        }
        
        public string dct_author_name
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_author_name );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_author_name, value );
            }
        }
        
        public string dct_classifications
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_classifications );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_classifications, value );
            }
        }
        
        public string dct_classifications_c
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_classifications_c );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_classifications_c, value );
            }
        }
        
        public string dct_comment
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_comment );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_comment, value );
            }
        }
        
        /// <summary>
        /// dct_date_created is DateTime?, so the property can return null. Test HasValue before
        /// using the value, because reading dct_date_created.Value throws InvalidOperationException
        /// when it is null.
        /// </summary>
        public DateTime? dct_date_created
        {
            get
            {
                return GetField<DateTime?>( FenladexQuerytoolTemplatesRFields.Current.dct_date_created );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_date_created, value );
            }
        }
        
        /// <summary>
        /// The byte array is passed through GetField and SetField like any other value. Since
        /// byte[] is a reference type, the getter can return null, and a caller must check for that
        /// before reading Length.
        /// </summary>
        public byte[] dct_file_content
        {
            get
            {
                return GetField<byte[]>( FenladexQuerytoolTemplatesRFields.Current.dct_file_content );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_file_content, value );
            }
        }
        
        public string dct_file_name
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_file_name );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_file_name, value );
            }
        }
        
        /// <summary>
        /// dct_file_size is Decimal? rather than an integer type. A stored size of 2048 comes back
        /// as 2048m, and (int)dct_file_size converts it to 2048. When the value is null, the same
        /// cast throws InvalidOperationException.
        /// </summary>
        public Decimal? dct_file_size
        {
            get
            {
                return GetField<Decimal?>( FenladexQuerytoolTemplatesRFields.Current.dct_file_size );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_file_size, value );
            }
        }
        
        public string dct_file_size_c
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_file_size_c );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_file_size_c, value );
            }
        }
        
        public string dct_ref_nk
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_ref_nk );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_ref_nk, value );
            }
        }
        
        public string dct_ref_table
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_ref_table );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_ref_table, value );
            }
        }
        
        public string dct_ref_table_label
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_ref_table_label );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_ref_table_label, value );
            }
        }
        
        public string dct_search
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_search );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_search, value );
            }
        }
        
        public string dct_status
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_status );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_status, value );
            }
        }
        
        public byte[] dct_thumbnail
        {
            get
            {
                return GetField<byte[]>( FenladexQuerytoolTemplatesRFields.Current.dct_thumbnail );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_thumbnail, value );
            }
        }
        
        public string dct_type
        {
            get
            {
                return GetField<string>( FenladexQuerytoolTemplatesRFields.Current.dct_type );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_type, value );
            }
        }
        
        /// <summary>
        /// dct_use_until is nullable, and C# comparisons on a null DateTime? are false. With no
        /// date, both dct_use_until &lt; DateTime.Now and dct_use_until &gt;= DateTime.Now return
        /// false. A null date therefore passes neither test and needs its own check.
        /// </summary>
        public DateTime? dct_use_until
        {
            get
            {
                return GetField<DateTime?>( FenladexQuerytoolTemplatesRFields.Current.dct_use_until );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_use_until, value );
            }
        }
        
        /// <summary>
        /// dct_version_number is Decimal?, so a version read here can be null. Compare it only
        /// after checking HasValue, since version &gt; 1 is false for null.
        /// </summary>
        public Decimal? dct_version_number
        {
            get
            {
                return GetField<Decimal?>( FenladexQuerytoolTemplatesRFields.Current.dct_version_number );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.dct_version_number, value );
            }
        }
        
        /// <summary>
        /// id follows the same nullable decimal rule as the other row types. id.Value throws
        /// InvalidOperationException when no id is present.
        /// </summary>
        public Decimal? id
        {
            get
            {
                return GetField<Decimal?>( FenladexQuerytoolTemplatesRFields.Current.id );
            }
            set
            {
                SetField( FenladexQuerytoolTemplatesRFields.Current.id, value );
            }
        }
        #endregion
    }
}
