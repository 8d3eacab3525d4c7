/*
 * Presents one row of fenladex.pre_load, taken at an optional point in time, as a typed object.
 * The constructor passes four things to EntityBase: the factory from the current data context, the
 * point in time, and the paired field and value lists. After that, every property reads through
 * GetField and writes through SetField. Each call uses a field definition fetched from
 * FenladexPreLoadRFields.Current, so that shared object must be in place for as long as the entity
 * is used. The row carries thirty numbered string parameters, action_requested, code and a
 * nullable decimal id. Clone returns a copy typed as this class.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Cursor on data in table <i>fenladex.pre_load</i> using a specific date/time for pseudo columns <i>pointintime</i> and <i>pointintime_to</i>.
    /// </summary>
    public class FenladexPreLoadREntity : EntityBase
    {
        #region Constructors and destructors

        /// <summary>
        /// The factory is read from DataContext.Current while the object is built, so a current
        /// data context must exist before any row of fenladex.pre_load can be made into this entity.
        /// The fields and values lists go to the base class unchanged, so the two lists are
        /// expected to line up by position.
        /// </summary>
        public FenladexPreLoadREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexPreLoadRFactory, pointInTime, fields, values)
        {}

        #endregion

        #region Clone() members

        /// <summary>
        /// This returns the same type so callers need no cast. It relies on the base copy producing
        /// an FenladexPreLoadREntity; any other type would make the cast throw InvalidCastException.
        /// </summary>
        public FenladexPreLoadREntity Clone()
        {
            return (FenladexPreLoadREntity)base.Clone();
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is the first of thirty numbered string parameters, action_parameter1 through
        /// action_parameter30, and all of them share the same get and set shape. The number belongs
        /// to the property and field name only. No array or index maps the number 12 to
        /// action_parameter12, so a caller that wants a parameter by number must name the property
        /// itself.
        /// </summary>
        public string action_parameter1
        {
            get
            {
                // Each access looks up the field definition through FenladexPreLoadRFields.Current,
                // not through a definition stored on the entity. Every read and write therefore
                // depends on that object being available.
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter1 );
            }
            // The setter passes the same field definition as the getter, which keeps the pair on
            // one column. If the field name changes in only one of the two accessors, a written
            // value goes to a different column than the one read back.
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter1, value );
            }
        }
        
        /// <summary>
        /// The properties are sorted as text, not by number, so action_parameter10 follows
        /// action_parameter1 here. The order has no effect on behavior, because each accessor names
        /// its own field.
        /// </summary>
        public string action_parameter10
        {
            get
            {
                // The type argument string sets what the getter returns. If the column's type
                // changes, this argument and the property type must change together, or the
                // property will not compile against the new type.
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter10 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter10, value );
            }
        }
        
        public string action_parameter11
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter11 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter11, value );
            }
        }
        
        public string action_parameter12
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter12 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter12, value );
            }
        }
        
        public string action_parameter13
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter13 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter13, value );
            }
        }
        
        public string action_parameter14
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter14 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter14, value );
            }
        }
        
        public string action_parameter15
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter15 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter15, value );
            }
        }
        
        public string action_parameter16
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter16 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter16, value );
            }
        }
        
        public string action_parameter17
        {
            get
            {
                // Each parameter has its own field definition, so a getter and setter pair touches
                // only its own column. Writing action_parameter17 leaves action_parameter16 and
                // action_parameter18 unchanged.
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter17 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter17, value );
            }
        }
        
        public string action_parameter18
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter18 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter18, value );
            }
        }
        
        public string action_parameter19
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter19 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter19, value );
            }
        }
        
        /// <summary>
        /// action_parameter2 appears after action_parameter19 for the same text ordering. Anyone
        /// searching for a parameter by position in the file must account for this.
        /// </summary>
        public string action_parameter2
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter2 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter2, value );
            }
        }
        
        public string action_parameter20
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter20 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter20, value );
            }
        }
        
        public string action_parameter21
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter21 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter21, value );
            }
        }
        
        public string action_parameter22
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter22 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter22, value );
            }
        }
        
        public string action_parameter23
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter23 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter23, value );
            }
        }
        
        public string action_parameter24
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter24 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter24, value );
            }
        }
        
        public string action_parameter25
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter25 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter25, value );
            }
        }
        
        public string action_parameter26
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter26 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter26, value );
            }
        }
        
        public string action_parameter27
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter27 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter27, value );
            }
        }
        
        public string action_parameter28
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter28 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter28, value );
            }
        }
        
        public string action_parameter29
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter29 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter29, value );
            }
        }
        
        public string action_parameter3
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter3 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter3, value );
            }
        }
        
        /// <summary>
        /// action_parameter30 is the highest numbered parameter declared. A thirty-first would need
        /// a new property here and a matching field on FenladexPreLoadRFields, because no accessor
        /// builds field names at run time.
        /// </summary>
        public string action_parameter30
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter30 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter30, value );
            }
        }
        
        public string action_parameter4
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter4 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter4, value );
            }
        }
        
        public string action_parameter5
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter5 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter5, value );
            }
        }
        
        public string action_parameter6
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter6 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter6, value );
            }
        }
        
        public string action_parameter7
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter7 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter7, value );
            }
        }
        
        public string action_parameter8
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter8 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter8, value );
            }
        }
        
        public string action_parameter9
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_parameter9 );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_parameter9, value );
            }
        }
        
        /// <summary>
        /// action_requested is kept apart from the numbered parameters, so the action and its
        /// arguments can be read separately. The property names must match the field names on
        /// FenladexPreLoadRFields exactly, because each accessor names its field directly.
        /// </summary>
        public string action_requested
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.action_requested );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.action_requested, value );
            }
        }
        
        /// <summary>
        /// code is read and written like the other string columns. It goes through the same
        /// FenladexPreLoadRFields.Current lookup, so it works only when that object supplies a code
        /// field definition.
        /// </summary>
        public string code
        {
            get
            {
                return GetField<string>( FenladexPreLoadRFields.Current.code );
            }
            set
            {
                SetField( FenladexPreLoadRFields.Current.code, value );
            }
        }
        
        /// <summary>
        /// id is Decimal?, so the property can return null. By C# rules for nullable values, id ==
        /// 5 is false when id is null, and id.Value throws InvalidOperationException in that case.
        /// Check HasValue before using the value.
        /// </summary>
        public Decimal? id
        {
            get
            {
                return GetField<Decimal?>( FenladexPreLoadRFields.Current.id );
            }
            // The setter accepts null for id, since the type is nullable. The null is passed to
            // SetField as it is.
            set
            {
                SetField( FenladexPreLoadRFields.Current.id, value );
            }
        }
        #endregion
    }
}
