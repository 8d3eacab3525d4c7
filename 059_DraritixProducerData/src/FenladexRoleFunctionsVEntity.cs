/*
 * Exposes one row of the role functions view as typed properties, with the values held by
 * EntityBase rather than in fields of this class. Each getter calls GetField with a descriptor
 * taken from FenladexRoleFunctionsVFields.Current, and the matching setter calls SetField with
 * that same descriptor, so both halves of a property reach the same stored field. The constructor
 * gives EntityBase the role functions factory from DataContext.Current, together with the optional
 * point in time, field list and value list. Clone returns a copy typed as this class. The
 * properties mix role function (rfn_) fields with fields from the related function (ftn_) and role
 * (rle_).
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{

  /// <summary>
  /// Keeps no state of its own. The static Metadata property and every instance property go through
  /// the same FenladexRoleFunctionsVFields.Current object, so whatever that object holds decides
  /// which stored field each property reaches.
  /// </summary>
  public class FenladexRoleFunctionsVEntity : EntityBase
  {
    /// <summary>
    /// The fields of the entity, with its table's name and keys.
    /// </summary>
    public static FenladexRoleFunctionsVFields Metadata { get { return FenladexRoleFunctionsVFields.Current; } }

    
    /// <summary>
    /// All three parameters default to null, so new FenladexRoleFunctionsVEntity() is valid and the
    /// base receives null for each. DataContext.Current is read here, at construction time. If it
    /// is null, the member access throws NullReferenceException before the base constructor runs.
    /// </summary>
    public FenladexRoleFunctionsVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null) : base(DataContext.Current.FenladexRoleFunctionsVFactory, pointInTime, fields, values)
    {
    }

    /// <summary>
    /// Creates a clone of this entity.
    /// </summary>
    /// <returns>A new instance with the same data as this instance.</returns>
    public FenladexRoleFunctionsVEntity Clone()
    {
      // The explicit cast throws InvalidCastException if base.Clone returns an object of another
      // type. This method hides the base Clone instead of overriding it, so a call made through an
      // EntityBase reference runs the base version and gets an EntityBase-typed result.
      return (FenladexRoleFunctionsVEntity)base.Clone();
    }

    /// <summary>
    /// Read-write property over ftn_code; the getter and setter both go through the shared field
    /// descriptor in FenladexRoleFunctionsVFields.Current, so renaming the property alone does not
    /// change which stored field it reads or writes.
    /// </summary>
    public string ftn_code 
    {
      get
      {
        // The descriptor object itself is passed, not a column name string, so renaming a member
        // on the fields class changes which value this getter asks for.
        return GetField<string>(FenladexRoleFunctionsVFields.Current.ftn_code);
      }
      set
      {
        // The setter passes the same descriptor as the getter above. Pointing one of them at a
        // different member would split reads and writes across two fields.
        SetField(FenladexRoleFunctionsVFields.Current.ftn_code, value);
      }
    }
    
    /// <summary>
    /// The type argument given to GetField matches the property type. If the property type changes,
    /// the getter's type argument must change with it, or the two disagree about what is stored.
    /// </summary>
    public string ftn_description 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.ftn_description);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.ftn_description, value);
      }
    }
    
    /// <summary>
    /// Reads and writes the ftn_description_i18n descriptor, not the ftn_description one. This
    /// class does nothing to keep the two texts in step.
    /// </summary>
    public string ftn_description_i18n 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.ftn_description_i18n);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.ftn_description_i18n, value);
      }
    }
    
    /// <summary>
    /// Identifiers in this class are decimal? rather than an integer type. The type admits null, so
    /// callers need HasValue or a null check before treating the value as a number.
    /// </summary>
    public decimal? ftn_id 
    {
      get
      {
        return GetField<decimal?>(FenladexRoleFunctionsVFields.Current.ftn_id);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.ftn_id, value);
      }
    }
    
    /// <summary>
    /// A bool? flag has three states: true, false and null. A test such as
    /// entity.rfn_changes_allowed_flag == true treats null the same as false.
    /// </summary>
    public bool? rfn_changes_allowed_flag 
    {
      get
      {
        return GetField<bool?>(FenladexRoleFunctionsVFields.Current.rfn_changes_allowed_flag);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_changes_allowed_flag, value);
      }
    }
    
    /// <summary>
    /// The ten numbered columns are declared in text order, so rfn_column10 sits between
    /// rfn_column1 and rfn_column2. Each one reads its own descriptor.
    /// </summary>
    public string rfn_column1 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column1);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column1, value);
      }
    }
    
    public string rfn_column10 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column10);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column10, value);
      }
    }
    
    public string rfn_column2 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column2);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column2, value);
      }
    }
    
    public string rfn_column3 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column3);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column3, value);
      }
    }
    
    public string rfn_column4 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column4);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column4, value);
      }
    }
    
    public string rfn_column5 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column5);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column5, value);
      }
    }
    
    public string rfn_column6 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column6);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column6, value);
      }
    }
    
    public string rfn_column7 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column7);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column7, value);
      }
    }
    
    public string rfn_column8 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column8);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column8, value);
      }
    }
    
    public string rfn_column9 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column9);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column9, value);
      }
    }
    
    /// <summary>
    /// A plain string like the numbered columns; nothing in this class relates it to their values.
    /// </summary>
    public string rfn_column_type 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_column_type);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_column_type, value);
      }
    }
    
    /// <summary>
    /// The audit properties from here down forward their values and do no other work. Keeping
    /// created, updated, session and transaction values consistent is left to code outside this
    /// class.
    /// </summary>
    public string rfn_created_by 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_created_by);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_created_by, value);
      }
    }
    
    public string rfn_created_in 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_created_in);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_created_in, value);
      }
    }
    
    /// <summary>
    /// DateTime? values pass through unchanged in both directions. Any point-in-time handling
    /// depends on the constructor argument passed on to EntityBase, not on these properties.
    /// </summary>
    public DateTime? rfn_date_created 
    {
      get
      {
        return GetField<DateTime?>(FenladexRoleFunctionsVFields.Current.rfn_date_created);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_date_created, value);
      }
    }
    
    /// <summary>
    /// The intrf dates are separate descriptors from rfn_date_created and rfn_date_last_updated.
    /// Setting one pair does not set the other here.
    /// </summary>
    public DateTime? rfn_date_intrf_created 
    {
      get
      {
        return GetField<DateTime?>(FenladexRoleFunctionsVFields.Current.rfn_date_intrf_created);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_date_intrf_created, value);
      }
    }
    
    public DateTime? rfn_date_intrf_last_updated 
    {
      get
      {
        return GetField<DateTime?>(FenladexRoleFunctionsVFields.Current.rfn_date_intrf_last_updated);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_date_intrf_last_updated, value);
      }
    }
    
    public DateTime? rfn_date_last_updated 
    {
      get
      {
        return GetField<DateTime?>(FenladexRoleFunctionsVFields.Current.rfn_date_last_updated);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_date_last_updated, value);
      }
    }
    
    public string rfn_documentation 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_documentation);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_documentation, value);
      }
    }
    
    /// <summary>
    /// One of three decimal? id properties here, alongside ftn_id and rle_id. Each is bound to its
    /// own descriptor, and any of them may hold null as far as its type allows.
    /// </summary>
    public decimal? rfn_id 
    {
      get
      {
        return GetField<decimal?>(FenladexRoleFunctionsVFields.Current.rfn_id);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_id, value);
      }
    }
    
    public string rfn_label 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_label);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_label, value);
      }
    }
    
    /// <summary>
    /// Stored as a string, unlike the decimal? rfn_id. Nothing in this class derives one from the
    /// other or checks that they agree.
    /// </summary>
    public string rfn_nk 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_nk);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_nk, value);
      }
    }
    
    public string rfn_orig_system_group 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_orig_system_group);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_orig_system_group, value);
      }
    }
    
    public string rfn_orig_system_reference 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_orig_system_reference);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_orig_system_reference, value);
      }
    }
    
    public string rfn_session_created 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_session_created);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_session_created, value);
      }
    }
    
    public string rfn_session_updated 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_session_updated);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_session_updated, value);
      }
    }
    
    /// <summary>
    /// Transaction values are decimal?, while the session values above are strings. Copying between
    /// the two kinds needs an explicit conversion.
    /// </summary>
    public decimal? rfn_transaction_created 
    {
      get
      {
        return GetField<decimal?>(FenladexRoleFunctionsVFields.Current.rfn_transaction_created);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_transaction_created, value);
      }
    }
    
    public decimal? rfn_transaction_updated 
    {
      get
      {
        return GetField<decimal?>(FenladexRoleFunctionsVFields.Current.rfn_transaction_updated);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_transaction_updated, value);
      }
    }
    
    /// <summary>
    /// Set independently of rfn_created_by. This class does not fill in either one.
    /// </summary>
    public string rfn_updated_by 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_updated_by);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_updated_by, value);
      }
    }
    
    public string rfn_updated_in 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rfn_updated_in);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rfn_updated_in, value);
      }
    }
    
    /// <summary>
    /// The rle_ fields here mirror those on FenladexRolesVEntity but are read through
    /// FenladexRoleFunctionsVFields, so each view keeps its own field descriptors.
    /// </summary>
    public string rle_code 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rle_code);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rle_code, value);
      }
    }
    
    public string rle_description 
    {
      get
      {
        return GetField<string>(FenladexRoleFunctionsVFields.Current.rle_description);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rle_description, value);
      }
    }
    
    /// <summary>
    /// The last of the three id properties. Like the others it passes its decimal? value straight
    /// to SetField, with no check against rle_code.
    /// </summary>
    public decimal? rle_id 
    {
      get
      {
        return GetField<decimal?>(FenladexRoleFunctionsVFields.Current.rle_id);
      }
      set
      {
        SetField(FenladexRoleFunctionsVFields.Current.rle_id, value);
      }
    }
  }
}
