/*
 * Wraps a record holding an id and code plus a user's id, code and label as a typed object over
 * EntityBase. It is built from the FenladexUsrPicklistRFactory of DataContext.Current, and each
 * property delegates to GetField or SetField with a definition from
 * FenladexUsrPicklistRFields.Current.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data {
/// <summary>
/// Entity class which represents the database run-time view 'FenladexUsrPicklistREntity'.<br/><br/>
/// </summary> 
public class FenladexUsrPicklistREntity : EntityBase { 
   /// <summary>
   /// None of the three arguments has a default, unlike the constructor of FenladexUsersVEntity.
   /// Every caller must pass a point in time, a field list and a value list, even if some of them
   /// are null.
   /// </summary>
   public FenladexUsrPicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
             : base(DataContext.Current.FenladexUsrPicklistRFactory, pointInTime, fields, values) { }

        /// <summary>
        /// The base copy is returned with its type narrowed by a cast. That cast throws if the copy
        /// is of another type.
        /// </summary>
        public  FenladexUsrPicklistREntity Clone() {
            return ((FenladexUsrPicklistREntity) (base.Clone()));
        }
    public string code { get { return base.GetField<string>(FenladexUsrPicklistRFields.Current.code); }
                                     set { base.SetField(FenladexUsrPicklistRFields.Current.code, value); } }

    /// <summary>
    /// The record's own id and usr_id are two distinct decimal? fields, and this class sets no link
    /// between them.
    /// </summary>
    public decimal? id { get { return base.GetField<decimal?>(FenladexUsrPicklistRFields.Current.id); }
                                     set { base.SetField(FenladexUsrPicklistRFields.Current.id, value); } }

    public string usr_code { get { return base.GetField<string>(FenladexUsrPicklistRFields.Current.usr_code); }
                                     set { base.SetField(FenladexUsrPicklistRFields.Current.usr_code, value); } }

    public decimal? usr_id { get { return base.GetField<decimal?>(FenladexUsrPicklistRFields.Current.usr_id); }
                                     set { base.SetField(FenladexUsrPicklistRFields.Current.usr_id, value); } }

    public string usr_label { get { return base.GetField<string>(FenladexUsrPicklistRFields.Current.usr_label); }
                                     set { base.SetField(FenladexUsrPicklistRFields.Current.usr_label, value); } }
 } 
} 
