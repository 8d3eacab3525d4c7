namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity class which represents an active session.
    /// </summary>
    public class FenladexActiveSessionsREntity : Draritix.Data.EntityBase
    {
        /// <summary>
        /// Creates a new EntityBase descendant.
        /// </summary>
        /// <param name="pointInTime">Point in time relative to which all data was/will be retrieved (using PIT Flashback).
        /// <br/>If the value is null, the PIT Flashback timestamp will be taken from the data context connection.</param>
        /// <param name="fields">Available fields. If this is null, <paramref name="values"/> described the fields and the factory is not used to resolve fields.</param>
        /// <param name="values">Value in the same order as the field list.</param>
        public FenladexActiveSessionsREntity(System.Nullable<System.DateTime> pointInTime, System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields, System.Collections.Generic.List<object> values) : 
                base(DataContext.Current.FenladexActiveSessionsRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Creates a clone of the entity.
        /// </summary>
        /// <returns>Cloned entity.</returns>
        public FenladexActiveSessionsREntity Clone()
        {
            // This hides the base Clone rather than overriding it, so only calls made through this
            // type get the typed copy. The explicit cast throws InvalidCastException if the base
            // returns any other type.
            return (FenladexActiveSessionsREntity)(base.Clone());
        }

        /// <summary>
        /// Gets or sets the asn_action_last value in the field asn_action_last.
        /// </summary>
        public string asn_action_last
        {
           get
           {
               // Every property reads and writes through its FenladexActiveSessionsRFields key. The
               // getter and setter must name the same key, or a value set here reads back from
               // another field.
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.asn_action_last);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.asn_action_last, value);
            }
        }

        /// <summary>
        /// Gets or sets the asn_duration_in_hours value in the field asn_duration_in_hours.
        /// </summary>
        public System.Nullable<decimal> asn_duration_in_hours
        {
           get
           {
               // Hours are held as a decimal, not a TimeSpan. TimeSpan.FromHours((double)value)
               // turns 1.5 into 90 minutes, and a null value must be checked before converting.
               return base.GetField<System.Nullable<decimal>>(FenladexActiveSessionsRFields.Current.asn_duration_in_hours);
            }
           set
           {
               // Setting this leaves asn_time_first and asn_time_last untouched, and nothing in
               // this class keeps the three values consistent.
               base.SetField(FenladexActiveSessionsRFields.Current.asn_duration_in_hours, value);
            }
        }

        /// <summary>
        /// Gets or sets the asn_logon_code value in the field asn_logon_code.
        /// </summary>
        public string asn_logon_code
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.asn_logon_code);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.asn_logon_code, value);
            }
        }

        /// <summary>
        /// Gets or sets the asn_machine value in the field asn_machine.
        /// </summary>
        public string asn_machine
        {
           get
           {
               // This is separate from db_client_machine. The two are stored and set
               // independently, and nothing here makes them agree.
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.asn_machine);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.asn_machine, value);
            }
        }

        /// <summary>
        /// Gets or sets the asn_module_first value in the field asn_module_first.
        /// </summary>
        public string asn_module_first
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.asn_module_first);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.asn_module_first, value);
            }
        }

        /// <summary>
        /// Gets or sets the asn_module_last value in the field asn_module_last.
        /// </summary>
        public string asn_module_last
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.asn_module_last);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.asn_module_last, value);
            }
        }

        /// <summary>
        /// Gets or sets the asn_query_last value in the field asn_query_last.
        /// </summary>
        public string asn_query_last
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.asn_query_last);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.asn_query_last, value);
            }
        }

        /// <summary>
        /// Gets or sets the asn_request_url_last value in the field asn_request_url_last.
        /// </summary>
        public string asn_request_url_last
        {
           get
           {
               // This is a plain string, not a Uri. Parse it with Uri.TryCreate before use, since
               // it may be null or not a well-formed address.
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.asn_request_url_last);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.asn_request_url_last, value);
            }
        }

        /// <summary>
        /// Gets or sets the asn_sessionid value in the field asn_sessionid.
        /// </summary>
        public string asn_sessionid
        {
           get
           {
               // Compared as a string, so "abc" and "ABC" differ under ordinal equality. Choose
               // the comparison explicitly when matching session ids.
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.asn_sessionid);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.asn_sessionid, value);
            }
        }

        /// <summary>
        /// Gets or sets the asn_time_first value in the field asn_time_first.
        /// </summary>
        public System.Nullable<System.DateTime> asn_time_first
        {
           get
           {
               // This is nullable, so a session can lack a start time. asn_time_last -
               // asn_time_first is a lifted operation that yields null when either side is null.
               return base.GetField<System.Nullable<System.DateTime>>(FenladexActiveSessionsRFields.Current.asn_time_first);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.asn_time_first, value);
            }
        }

        /// <summary>
        /// Gets or sets the asn_time_last value in the field asn_time_last.
        /// </summary>
        public System.Nullable<System.DateTime> asn_time_last
        {
           get
           {
               // This is read independently of asn_time_first. With first at 09:00 and last at
               // 10:30 on one day, the difference is 1.5 hours, matching the unit of
               // asn_duration_in_hours.
               return base.GetField<System.Nullable<System.DateTime>>(FenladexActiveSessionsRFields.Current.asn_time_last);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.asn_time_last, value);
            }
        }

        /// <summary>
        /// Gets or sets the code value in the field code.
        /// </summary>
        public System.Nullable<decimal> code
        {
           get
           {
               // Numeric values such as this and id come back as Nullable<decimal>. Test HasValue
               // before use, since .Value on null throws InvalidOperationException.
               return base.GetField<System.Nullable<decimal>>(FenladexActiveSessionsRFields.Current.code);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.code, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_action value in the field db_action.
        /// </summary>
        public string db_action
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.db_action);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_action, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_client_identifier value in the field db_client_identifier.
        /// </summary>
        public string db_client_identifier
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.db_client_identifier);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_client_identifier, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_client_machine value in the field db_client_machine.
        /// </summary>
        public string db_client_machine
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.db_client_machine);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_client_machine, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_client_osuser value in the field db_client_osuser.
        /// </summary>
        public string db_client_osuser
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.db_client_osuser);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_client_osuser, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_client_port value in the field db_client_port.
        /// </summary>
        public System.Nullable<decimal> db_client_port
        {
           get
           {
               // This is stored as a decimal. An explicit (int) cast truncates toward zero and
               // throws OverflowException for values outside the int range; for example, 1521m
               // becomes 1521.
               return base.GetField<System.Nullable<decimal>>(FenladexActiveSessionsRFields.Current.db_client_port);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_client_port, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_client_process value in the field db_client_process.
        /// </summary>
        public string db_client_process
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.db_client_process);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_client_process, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_client_program value in the field db_client_program.
        /// </summary>
        public string db_client_program
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.db_client_program);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_client_program, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_client_terminal value in the field db_client_terminal.
        /// </summary>
        public string db_client_terminal
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.db_client_terminal);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_client_terminal, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_module value in the field db_module.
        /// </summary>
        public string db_module
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.db_module);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_module, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_status value in the field db_status.
        /// </summary>
        public string db_status
        {
           get
           {
               // This is kept as free text rather than an enum, so an ordinal comparison must
               // match the exact stored casing.
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.db_status);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_status, value);
            }
        }

        /// <summary>
        /// Gets or sets the db_username value in the field db_username.
        /// </summary>
        public string db_username
        {
           get
           {
               return base.GetField<string>(FenladexActiveSessionsRFields.Current.db_username);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.db_username, value);
            }
        }

        /// <summary>
        /// Gets or sets the id value in the field id.
        /// </summary>
        public System.Nullable<decimal> id
        {
           get
           {
               // The type allows a null id, so code keying sessions by id must handle null.
               // Equality is decimal equality, where 5m and 5.0m compare equal.
               return base.GetField<System.Nullable<decimal>>(FenladexActiveSessionsRFields.Current.id);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.id, value);
            }
        }

        /// <summary>
        /// Gets or sets the oracle_audsid_ltst value in the field oracle_audsid_ltst.
        /// </summary>
        public System.Nullable<decimal> oracle_audsid_ltst
        {
           get
           {
               // The three oracle_*_ltst values are separate nullable fields. One can be null
               // while another is set, so check each one before combining them.
               return base.GetField<System.Nullable<decimal>>(FenladexActiveSessionsRFields.Current.oracle_audsid_ltst);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.oracle_audsid_ltst, value);
            }
        }

        /// <summary>
        /// Gets or sets the oracle_session_serial_ltst value in the field oracle_session_serial_ltst.
        /// </summary>
        public System.Nullable<decimal> oracle_session_serial_ltst
        {
           get
           {
               return base.GetField<System.Nullable<decimal>>(FenladexActiveSessionsRFields.Current.oracle_session_serial_ltst);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.oracle_session_serial_ltst, value);
            }
        }

        /// <summary>
        /// Gets or sets the oracle_sessionid_ltst value in the field oracle_sessionid_ltst.
        /// </summary>
        public System.Nullable<decimal> oracle_sessionid_ltst
        {
           get
           {
               return base.GetField<System.Nullable<decimal>>(FenladexActiveSessionsRFields.Current.oracle_sessionid_ltst);
            }
           set
           {
               base.SetField(FenladexActiveSessionsRFields.Current.oracle_sessionid_ltst, value);
            }
        }
    }
}
