/*
 * Exposes one module-language row as typed properties over EntityBase, bound at construction to
 * DataContext.Current.FenladexModuleLanguagesVFactory. Each accessor resolves its field definition
 * through FenladexModuleLanguagesVFields.Current on every get and set and passes it to GetField or
 * SetField, so values live in the base class and this class adds only typing. Metadata and Meta
 * return the same FenladexModuleLanguagesVFields.Current object, and Clone narrows the inherited
 * copy. Unlike the other entity classes here, this constructor's arguments are all optional.
 */
using Draritix.Data;

using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Typed row for module languages with their audit fields. Every field name carries the mle_
  /// prefix, so any new property has to use the matching FenladexModuleLanguagesVFields entry.
  /// </summary>
  public class FenladexModuleLanguagesVEntity : EntityBase
  {
    /// <summary>
    /// The fields of the entity, with its table's name and keys.
    /// </summary>
    public static FenladexModuleLanguagesVFields Metadata { get { return FenladexModuleLanguagesVFields.Current; } }

    /// <summary>
    /// The fields of the entity, with its table's name and keys.
    /// </summary>
    public static FenladexModuleLanguagesVFields Meta { get { return FenladexModuleLanguagesVFields.Current; } }

    /// <summary>
    /// Every parameter defaults to null, so new FenladexModuleLanguagesVEntity() compiles and
    /// passes null pointInTime, fields and values to EntityBase; what an entity built that way
    /// holds is decided there, not here. The factory is still read from DataContext.Current at
    /// construction time.
    /// </summary>
    public FenladexModuleLanguagesVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<Object> values = null) : base (DataContext.Current.FenladexModuleLanguagesVFactory, pointInTime, fields, values)
    {
    } // FenladexModuleLanguagesVEntity
    
    /// <summary>
    /// Declared with new, so it is chosen only when the static type is
    /// FenladexModuleLanguagesVEntity; through an EntityBase reference the base Clone runs instead.
    /// </summary>
    public new FenladexModuleLanguagesVEntity Clone()
    {
      // The cast fails with InvalidCastException if the base copy is of a different runtime type.
      return (FenladexModuleLanguagesVEntity)base.Clone();
    } // Clone
    
    /// <summary>
    /// Plain text accessor. Like every property below it, it forwards straight to the base class
    /// and validates nothing itself.
    /// </summary>
    public String mle_code
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_code);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_code, value);
      }
    } // mle_code
    
    /// <summary>
    /// The numbered columns mle_column1 to mle_column10 are ten separate String properties, each
    /// tied to its own field definition.
    /// </summary>
    public String mle_column1
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column1);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column1, value);
      }
    } // mle_column1
    
    /// <summary>
    /// Declared in name order, which puts mle_column10 between mle_column1 and mle_column2.
    /// </summary>
    public String mle_column10
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column10);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column10, value);
      }
    } // mle_column10
    
    public String mle_column2
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column2);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column2, value);
      }
    } // mle_column2
    
    public String mle_column3
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column3);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column3, value);
      }
    } // mle_column3
    
    public String mle_column4
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column4);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column4, value);
      }
    } // mle_column4
    
    public String mle_column5
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column5);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column5, value);
      }
    } // mle_column5
    
    public String mle_column6
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column6);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column6, value);
      }
    } // mle_column6
    
    public String mle_column7
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column7);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column7, value);
      }
    } // mle_column7
    
    public String mle_column8
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column8);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column8, value);
      }
    } // mle_column8
    
    public String mle_column9
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column9);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column9, value);
      }
    } // mle_column9
    
    /// <summary>
    /// A String, not an enumeration, so any text can be assigned; this class checks no allowed set
    /// of values.
    /// </summary>
    public String mle_column_type
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_column_type);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_column_type, value);
      }
    } // mle_column_type
    
    /// <summary>
    /// One of the creation audit fields, together with mle_created_in, mle_date_created and
    /// mle_session_created. This class fills none of them automatically.
    /// </summary>
    public String mle_created_by
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_created_by);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_created_by, value);
      }
    } // mle_created_by
    
    /// <summary>
    /// mle_created_in is stored as text with no conversion or lookup in this class.
    /// </summary>
    public String mle_created_in
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_created_in);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_created_in, value);
      }
    } // mle_created_in
    
    /// <summary>
    /// DateTime?, so an unset date can be represented as null. The kind and time zone of the value
    /// are not adjusted here.
    /// </summary>
    public DateTime? mle_date_created
    {
      get
      {
        return GetField<DateTime?>(FenladexModuleLanguagesVFields.Current.mle_date_created);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_date_created, value);
      }
    } // mle_date_created
    
    /// <summary>
    /// Separate from mle_date_created; the two dates are read and written independently through
    /// their own field definitions.
    /// </summary>
    public DateTime? mle_date_intrf_created
    {
      get
      {
        return GetField<DateTime?>(FenladexModuleLanguagesVFields.Current.mle_date_intrf_created);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_date_intrf_created, value);
      }
    } // mle_date_intrf_created
    
    /// <summary>
    /// Nullable like the other dates, so a read can return null and callers must test HasValue
    /// before using Value.
    /// </summary>
    public DateTime? mle_date_intrf_last_updated
    {
      get
      {
        return GetField<DateTime?>(FenladexModuleLanguagesVFields.Current.mle_date_intrf_last_updated);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_date_intrf_last_updated, value);
      }
    } // mle_date_intrf_last_updated
    
    /// <summary>
    /// Nothing here updates this date when another property is set, so a caller who wants it
    /// current must assign it.
    /// </summary>
    public DateTime? mle_date_last_updated
    {
      get
      {
        return GetField<DateTime?>(FenladexModuleLanguagesVFields.Current.mle_date_last_updated);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_date_last_updated, value);
      }
    } // mle_date_last_updated
    
    /// <summary>
    /// mle_description and mle_documentation are distinct text fields, and neither is truncated or
    /// checked for length here.
    /// </summary>
    public String mle_description
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_description);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_description, value);
      }
    } // mle_description
    
    public String mle_documentation
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_documentation);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_documentation, value);
      }
    } // mle_documentation
    
    /// <summary>
    /// Kept as a plain String; it is not parsed or validated as a URI here.
    /// </summary>
    public String mle_icon_url
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_icon_url);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_icon_url, value);
      }
    } // mle_icon_url
    
    /// <summary>
    /// Decimal? rather than an integral type, so callers who need an int must convert and handle
    /// null themselves.
    /// </summary>
    public Decimal? mle_id
    {
      get
      {
        return GetField<Decimal?>(FenladexModuleLanguagesVFields.Current.mle_id);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_id, value);
      }
    } // mle_id
    
    public String mle_label
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_label);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_label, value);
      }
    } // mle_label
    
    /// <summary>
    /// Read by name like the rest; nothing here derives this value from other fields.
    /// </summary>
    public String mle_nk
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_nk);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_nk, value);
      }
    } // mle_nk
    
    /// <summary>
    /// mle_orig_system_group and mle_orig_system_reference are separate String fields that are set
    /// independently.
    /// </summary>
    public String mle_orig_system_group
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_orig_system_group);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_orig_system_group, value);
      }
    } // mle_orig_system_group
    
    public String mle_orig_system_reference
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_orig_system_reference);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_orig_system_reference, value);
      }
    } // mle_orig_system_reference
    
    /// <summary>
    /// Session values are Strings while the transaction values below are Decimal?, so the two
    /// cannot be compared directly.
    /// </summary>
    public String mle_session_created
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_session_created);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_session_created, value);
      }
    } // mle_session_created
    
    public String mle_session_updated
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_session_updated);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_session_updated, value);
      }
    } // mle_session_updated
    
    /// <summary>
    /// Decimal?, paired with mle_transaction_updated; this class assigns neither of them.
    /// </summary>
    public Decimal? mle_transaction_created
    {
      get
      {
        return GetField<Decimal?>(FenladexModuleLanguagesVFields.Current.mle_transaction_created);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_transaction_created, value);
      }
    } // mle_transaction_created
    
    public Decimal? mle_transaction_updated
    {
      get
      {
        return GetField<Decimal?>(FenladexModuleLanguagesVFields.Current.mle_transaction_updated);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_transaction_updated, value);
      }
    } // mle_transaction_updated
    
    /// <summary>
    /// Update-side counterpart of mle_created_by. With mle_updated_in it follows the same
    /// forwarding pattern as every other property.
    /// </summary>
    public String mle_updated_by
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_updated_by);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_updated_by, value);
      }
    } // mle_updated_by
    
    public String mle_updated_in
    {
      get
      {
        return GetField<String>(FenladexModuleLanguagesVFields.Current.mle_updated_in);
      }
      set
      {
        SetField(FenladexModuleLanguagesVFields.Current.mle_updated_in, value);
      }
    } // mle_updated_in
  } // FenladexModuleLanguagesVEntity
} // Draritix.Producer.Data
