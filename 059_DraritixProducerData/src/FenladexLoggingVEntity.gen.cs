using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
	// Entity 'FenladexLoggingV'.
	public class FenladexLoggingVEntity : EntityBase
	{
	   // Instance constructor.
		public FenladexLoggingVEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
		   : base(DataContext.Current.FenladexLoggingVFactory, pointInTime, fields, values)
		{
		}
		
	    // Cloning support.
		public FenladexLoggingVEntity Clone()
		{
		    // The base clone is returned typed as the base class, so the caster is needed to give
		    // callers this entity type back; the cast would fail if the factory passed to the
		    // constructor produced a different entity type.
		    return (FenladexLoggingVEntity)base.Clone();
		}
		
		// Properties
		
		public System.Nullable<Boolean> lgg_acknowledged_flag
		{
		    get
			{
			   // Every getter reads through the field definition held by
			   // FenladexLoggingVFields.Current, so renaming a property alone leaves the column
			   // mapping unchanged; the definition must change with it.
			   return base.GetField<System.Nullable<Boolean>>(FenladexLoggingVFields.Current.lgg_acknowledged_flag);
			}
		    set
			{
			   // Every setter goes through SetField so the base class sees each change; assigning
			   // to a backing field would bypass it.
			   base.SetField(FenladexLoggingVFields.Current.lgg_acknowledged_flag, value);
			}
		}
		
		public System.String lgg_activated_roles
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_activated_roles);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_activated_roles, value);
			}
		}
		
		/// <summary>
		/// Numeric columns map to nullable Decimal rather than int or long, so values keep the
		/// database precision and a database null stays null instead of turning into zero.
		/// </summary>
		public System.Nullable<Decimal> lgg_appl_partition
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLoggingVFields.Current.lgg_appl_partition);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_appl_partition, value);
			}
		}
		
		public System.String lgg_caller_action
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_action);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_action, value);
			}
		}
		
		public System.String lgg_caller_appl_user
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_appl_user);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_appl_user, value);
			}
		}
		
		/// <summary>
		/// This and the other caller columns describe the database session that wrote the log row,
		/// kept apart from the gui columns that describe the client side.
		/// </summary>
		public System.Nullable<Decimal> lgg_caller_audsid
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLoggingVFields.Current.lgg_caller_audsid);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_audsid, value);
			}
		}
		
		public System.String lgg_caller_client_charset
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_client_charset);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_client_charset, value);
			}
		}
		
		public System.String lgg_caller_client_driver
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_client_driver);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_client_driver, value);
			}
		}
		
		public System.String lgg_caller_client_identifier
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_client_identifier);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_client_identifier, value);
			}
		}
		
		public System.String lgg_caller_client_info
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_client_info);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_client_info, value);
			}
		}
		
		public System.String lgg_caller_client_version
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_client_version);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_client_version, value);
			}
		}
		
		public System.String lgg_caller_context
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_context);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_context, value);
			}
		}
		
		public System.String lgg_caller_database
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_database);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_database, value);
			}
		}
		
		public System.String lgg_caller_event
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_event);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_event, value);
			}
		}
		
		public System.String lgg_caller_language
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_language);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_language, value);
			}
		}
		
		/// <summary>
		/// Nullable DateTime keeps a missing logon time as null; reading it with .Value when the
		/// column is null throws.
		/// </summary>
		public System.Nullable<DateTime> lgg_caller_logon_time
		{
		    get
			{
			   return base.GetField<System.Nullable<DateTime>>(FenladexLoggingVFields.Current.lgg_caller_logon_time);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_logon_time, value);
			}
		}
		
		public System.String lgg_caller_machine
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_machine);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_machine, value);
			}
		}
		
		public System.String lgg_caller_module
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_module);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_module, value);
			}
		}
		
		public System.String lgg_caller_os_user
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_os_user);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_os_user, value);
			}
		}
		
		public System.Nullable<Decimal> lgg_caller_port
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLoggingVFields.Current.lgg_caller_port);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_port, value);
			}
		}
		
		public System.String lgg_caller_process
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_process);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_process, value);
			}
		}
		
		public System.String lgg_caller_program
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_program);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_program, value);
			}
		}
		
		/// <summary>
		/// Held as nullable Decimal like the other numeric columns; converting it to an integer
		/// type needs a range check first.
		/// </summary>
		public System.Nullable<Decimal> lgg_caller_sid
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLoggingVFields.Current.lgg_caller_sid);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_sid, value);
			}
		}
		
		public System.String lgg_caller_stack
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_stack);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_stack, value);
			}
		}
		
		public System.String lgg_caller_user
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_caller_user);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_caller_user, value);
			}
		}
		
		/// <summary>
		/// The creation time reads back as null when the column is empty, so ordering by it must
		/// decide where null rows go.
		/// </summary>
		public System.Nullable<DateTime> lgg_date_created
		{
		    get
			{
			   return base.GetField<System.Nullable<DateTime>>(FenladexLoggingVFields.Current.lgg_date_created);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_date_created, value);
			}
		}
		
		/// <summary>
		/// The flag columns map to nullable Boolean, so each one has three states: true, false and
		/// unset, and null must not be read as false.
		/// </summary>
		public System.Nullable<Boolean> lgg_forwarded_flag
		{
		    get
			{
			   return base.GetField<System.Nullable<Boolean>>(FenladexLoggingVFields.Current.lgg_forwarded_flag);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_forwarded_flag, value);
			}
		}
		
		public System.String lgg_gui_action
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_gui_action);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_gui_action, value);
			}
		}
		
		public System.String lgg_gui_context
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_gui_context);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_gui_context, value);
			}
		}
		
		public System.String lgg_gui_ip_address_external
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_gui_ip_address_external);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_gui_ip_address_external, value);
			}
		}
		
		public System.String lgg_gui_ip_address_internal
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_gui_ip_address_internal);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_gui_ip_address_internal, value);
			}
		}
		
		public System.String lgg_gui_machine
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_gui_machine);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_gui_machine, value);
			}
		}
		
		public System.String lgg_gui_module
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_gui_module);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_gui_module, value);
			}
		}
		
		public System.String lgg_gui_os_user
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_gui_os_user);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_gui_os_user, value);
			}
		}
		
		/// <summary>
		/// The id is nullable, so an entity that has not yet been stored can have no id; code that
		/// looks rows up by id must check HasValue first.
		/// </summary>
		public System.Nullable<Decimal> lgg_id
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLoggingVFields.Current.lgg_id);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_id, value);
			}
		}
		
		public System.String lgg_last_nk
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_last_nk);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_last_nk, value);
			}
		}
		
		/// <summary>
		/// The level is a plain string with no check here, so any value written is stored as given.
		/// </summary>
		public System.String lgg_lvl
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_lvl);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_lvl, value);
			}
		}
		
		public System.String lgg_message_code
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_message_code);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_message_code, value);
			}
		}
		
		public System.String lgg_nk
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_nk);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_nk, value);
			}
		}
		
		public System.Nullable<Decimal> lgg_ref_key
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLoggingVFields.Current.lgg_ref_key);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_ref_key, value);
			}
		}
		
		public System.String lgg_ref_table
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_ref_table);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_ref_table, value);
			}
		}
		
		/// <summary>
		/// The sequence is nullable Decimal; sorting log rows by it must place null values
		/// explicitly.
		/// </summary>
		public System.Nullable<Decimal> lgg_seq
		{
		    get
			{
			   return base.GetField<System.Nullable<Decimal>>(FenladexLoggingVFields.Current.lgg_seq);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_seq, value);
			}
		}
		
		public System.Nullable<Boolean> lgg_shown_to_user_flag
		{
		    get
			{
			   return base.GetField<System.Nullable<Boolean>>(FenladexLoggingVFields.Current.lgg_shown_to_user_flag);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_shown_to_user_flag, value);
			}
		}
		
		public System.String lgg_site
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_site);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_site, value);
			}
		}
		
		/// <summary>
		/// The parameters are kept as one string beside the statement text, so both columns must be
		/// read together to rebuild the executed SQL.
		/// </summary>
		public System.String lgg_sql_parameters
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_sql_parameters);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_sql_parameters, value);
			}
		}
		
		public System.String lgg_sql_statement
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_sql_statement);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_sql_statement, value);
			}
		}
		
		/// <summary>
		/// The message text is an unbounded string here; any length limit comes from the column,
		/// not from this property.
		/// </summary>
		public System.String lgg_txt
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_txt);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_txt, value);
			}
		}
		
		public System.String lgg_window_title
		{
		    get
			{
			   return base.GetField<System.String>(FenladexLoggingVFields.Current.lgg_window_title);
			}
		    set
			{
			   base.SetField(FenladexLoggingVFields.Current.lgg_window_title, value);
			}
		}
	}
}
