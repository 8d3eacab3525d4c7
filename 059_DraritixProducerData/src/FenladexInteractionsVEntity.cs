/*
 * Exposes one interactions view row as typed properties. The constructor binds the factory from
 * DataContext.Current and requires the point in time, field and value lists. Each ian_ property
 * passes through GetField and SetField, keyed by FenladexInteractionsVFields.Current, so the
 * entity holds no state of its own.
 */
using Draritix.Data;
using System;
using System.Collections.Generic;
using Accessors;

namespace Draritix.Producer.Data
{
  public class FenladexInteractionsVEntity : EntityBase
  {
    /// <summary>
    /// All three arguments are required, unlike the index view entity, whose parameters default to
    /// null.
    /// </summary>
    public FenladexInteractionsVEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
      : base(DataContext.Current.FenladexInteractionsVFactory, pointInTime, fields, values)
    {
    }

    /// <summary>
    /// Create a new entity that is a clone of the current one.
    /// </summary>
    public FenladexInteractionsVEntity Clone()
    {
       // The cast throws InvalidCastException if the base returns an object of another type.
       return (FenladexInteractionsVEntity)base.Clone();
    }

    public string ian_action
    {
      get { return GetField<string>(FenladexInteractionsVFields.Current.ian_action); }
      set { SetField(FenladexInteractionsVFields.Current.ian_action, value); }
    }

    public DateTime? ian_date_reported
    {
      get { return GetField<DateTime?>(FenladexInteractionsVFields.Current.ian_date_reported); }
      set { SetField(FenladexInteractionsVFields.Current.ian_date_reported, value); }
    }

    public Decimal? ian_id
 {
      get { return GetField<Decimal?>(FenladexInteractionsVFields.Current.ian_id); }
      set { SetField(FenladexInteractionsVFields.Current.ian_id, value); }
    }

    /// <summary>
    /// A nullable decimal, so a missing number reads as null rather than zero.
    /// </summary>
    public Decimal? ian_interaction_number
 {
      get { return GetField<Decimal?>(FenladexInteractionsVFields.Current.ian_interaction_number); }
      set { SetField(FenladexInteractionsVFields.Current.ian_interaction_number, value); }
    }

    public string ian_label
    {
      get { return GetField<string>(FenladexInteractionsVFields.Current.ian_label); }
      set { SetField(FenladexInteractionsVFields.Current.ian_label, value); }
    }

    /// <summary>
    /// Kept as its own nullable decimal; nothing here links it to ian_interaction_number.
    /// </summary>
    public Decimal? ian_last_transaction_number
 {
      get { return GetField<Decimal?>(FenladexInteractionsVFields.Current.ian_last_transaction_number); }
      set { SetField(FenladexInteractionsVFields.Current.ian_last_transaction_number, value); }
    }

    public string ian_logon_code
    {
      get { return GetField<string>(FenladexInteractionsVFields.Current.ian_logon_code); }
      set { SetField(FenladexInteractionsVFields.Current.ian_logon_code, value); }
    }

    public string ian_machine
    {
      get { return GetField<string>(FenladexInteractionsVFields.Current.ian_machine); }
      set { SetField(FenladexInteractionsVFields.Current.ian_machine, value); }
    }

    public string ian_module
    {
      get { return GetField<string>(FenladexInteractionsVFields.Current.ian_module); }
      set { SetField(FenladexInteractionsVFields.Current.ian_module, value); }
    }

    public string ian_nk
    {
      get { return GetField<string>(FenladexInteractionsVFields.Current.ian_nk); }
      set { SetField(FenladexInteractionsVFields.Current.ian_nk, value); }
    }

    /// <summary>
    /// The three ian_oracle_ properties are nullable decimals, while ian_sessionid below is a
    /// string. The two kinds of session value cannot be swapped or compared without conversion.
    /// </summary>
    public Decimal? ian_oracle_audit_sessionid
 {
      get { return GetField<Decimal?>(FenladexInteractionsVFields.Current.ian_oracle_audit_sessionid); }
      set { SetField(FenladexInteractionsVFields.Current.ian_oracle_audit_sessionid, value); }
    }

    public Decimal? ian_oracle_session_serial
 {
      get { return GetField<Decimal?>(FenladexInteractionsVFields.Current.ian_oracle_session_serial); }
      set { SetField(FenladexInteractionsVFields.Current.ian_oracle_session_serial, value); }
    }

    public Decimal? ian_oracle_sessionid
 {
      get { return GetField<Decimal?>(FenladexInteractionsVFields.Current.ian_oracle_sessionid); }
      set { SetField(FenladexInteractionsVFields.Current.ian_oracle_sessionid, value); }
    }

    /// <summary>
    /// Free-text string with no length check or escaping in this class.
    /// </summary>
    public string ian_query
    {
      get { return GetField<string>(FenladexInteractionsVFields.Current.ian_query); }
      set { SetField(FenladexInteractionsVFields.Current.ian_query, value); }
    }

    public string ian_request_url
    {
      get { return GetField<string>(FenladexInteractionsVFields.Current.ian_request_url); }
      set { SetField(FenladexInteractionsVFields.Current.ian_request_url, value); }
    }

    /// <summary>
    /// A string, unlike the numeric ian_oracle_sessionid above.
    /// </summary>
    public string ian_sessionid
    {
      get { return GetField<string>(FenladexInteractionsVFields.Current.ian_sessionid); }
      set { SetField(FenladexInteractionsVFields.Current.ian_sessionid, value); }
    }

    /// <summary>
    /// ian_time is a nullable DateTime and ian_time_cs is a separate nullable decimal. Nothing in
    /// this class keeps the two in step when one is set.
    /// </summary>
    public DateTime? ian_time
    {
      get { return GetField<DateTime?>(FenladexInteractionsVFields.Current.ian_time); }
      set { SetField(FenladexInteractionsVFields.Current.ian_time, value); }
    }

    public Decimal? ian_time_cs
 {
      get { return GetField<Decimal?>(FenladexInteractionsVFields.Current.ian_time_cs); }
      set { SetField(FenladexInteractionsVFields.Current.ian_time_cs, value); }
    }
  }
}
