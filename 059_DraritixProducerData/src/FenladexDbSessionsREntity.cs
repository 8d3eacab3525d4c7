/*
 * Wraps one row of session details as a typed object. Construction hands the field definitions,
 * values and optional point in time to EntityBase, with the factory taken from
 * DataContext.Current. Every property forwards to GetField or SetField with one column definition
 * fetched from FenladexDbSessionsRFields.Current on each call. Clone copies through the base and
 * casts the copy back to this type.
 */
namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;
    using Draritix.Data;

    /// <summary>
    /// Typed record for one row of the live database sessions list. Each property reads and writes
    /// through the field table that FenladexDbSessionsRFields.Current holds.
    /// </summary>
    public class FenladexDbSessionsREntity : EntityBase
    {
        /// <summary>
        /// This binds the entity to the factory of the DataContext that is current at construction.
        /// pointInTime may be null, and the fields and values lists are passed on without any check
        /// here.
        /// </summary>
        public FenladexDbSessionsREntity(DateTime? pointInTime,List<FieldDefinition> fields,List<object> values) : base(DataContext.Current.FenladexDbSessionsRFactory, pointInTime, fields, values) {}

        public FenladexDbSessionsREntity Clone()
        {
            // This is not an override: a call through an EntityBase reference reaches the base
            // Clone and gets back EntityBase. The cast throws InvalidCastException if the base
            // copy is of another type.
            return (FenladexDbSessionsREntity)base.Clone();
        }

        public string action
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.action);
            set => SetField(FenladexDbSessionsRFields.Current.action, value);
        }

        /// <summary>
        /// bool? gives three states, so callers test active_flag == true or use
        /// GetValueOrDefault(). The plain form if (active_flag) does not compile.
        /// </summary>
        public bool? active_flag
        {
            get => GetField<bool?>(FenladexDbSessionsRFields.Current.active_flag);
            set => SetField(FenladexDbSessionsRFields.Current.active_flag, value);
        }

        /// <summary>
        /// Identifiers such as this one are decimal?, not int. An explicit cast to int throws
        /// OverflowException beyond the int range, and InvalidOperationException when the value is
        /// null.
        /// </summary>
        public decimal? audsid
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.audsid);
            set => SetField(FenladexDbSessionsRFields.Current.audsid, value);
        }

        public decimal? block_changes
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.block_changes);
            set => SetField(FenladexDbSessionsRFields.Current.block_changes, value);
        }

        /// <summary>
        /// Counters are decimal?, and arithmetic on them is lifted. e.block_gets +
        /// e.consistent_gets is null when either side is null: 10 plus null gives null, not 10.
        /// </summary>
        public decimal? block_gets
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.block_gets);
            set => SetField(FenladexDbSessionsRFields.Current.block_gets, value);
        }

        public decimal? blocking_instance
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.blocking_instance);
            set => SetField(FenladexDbSessionsRFields.Current.blocking_instance, value);
        }

        /// <summary>
        /// blocking_session holds a number, while blocking_session_status below is a string. They
        /// are separate columns, and nothing here keeps them in step.
        /// </summary>
        public decimal? blocking_session
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.blocking_session);
            set => SetField(FenladexDbSessionsRFields.Current.blocking_session, value);
        }

        public string blocking_session_status
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.blocking_session_status);
            set => SetField(FenladexDbSessionsRFields.Current.blocking_session_status, value);
        }

        public string client_identifier
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.client_identifier);
            set => SetField(FenladexDbSessionsRFields.Current.client_identifier, value);
        }

        public string client_info
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.client_info);
            set => SetField(FenladexDbSessionsRFields.Current.client_info, value);
        }

        public string code
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.code);
            set => SetField(FenladexDbSessionsRFields.Current.code, value);
        }

        /// <summary>
        /// command is numeric, typed decimal?, unlike the text columns action and module around it.
        /// </summary>
        public decimal? command
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.command);
            set => SetField(FenladexDbSessionsRFields.Current.command, value);
        }

        public decimal? consistent_changes
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.consistent_changes);
            set => SetField(FenladexDbSessionsRFields.Current.consistent_changes, value);
        }

        public decimal? consistent_gets
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.consistent_gets);
            set => SetField(FenladexDbSessionsRFields.Current.consistent_gets, value);
        }

        public decimal? id
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.id);
            set => SetField(FenladexDbSessionsRFields.Current.id, value);
        }

        public DateTime? logon_time
        {
            get => GetField<DateTime?>(FenladexDbSessionsRFields.Current.logon_time);
            set => SetField(FenladexDbSessionsRFields.Current.logon_time, value);
        }

        public string machine
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.machine);
            set => SetField(FenladexDbSessionsRFields.Current.machine, value);
        }

        public string module
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.module);
            set => SetField(FenladexDbSessionsRFields.Current.module, value);
        }

        public string osuser
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.osuser);
            set => SetField(FenladexDbSessionsRFields.Current.osuser, value);
        }

        /// <summary>
        /// The three memory columns are independent decimal? values. A comparison such as
        /// pga_used_mem &gt; pga_max_mem gives false, not an error, when either side is null.
        /// </summary>
        public decimal? pga_alloc_mem
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.pga_alloc_mem);
            set => SetField(FenladexDbSessionsRFields.Current.pga_alloc_mem, value);
        }

        public decimal? pga_max_mem
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.pga_max_mem);
            set => SetField(FenladexDbSessionsRFields.Current.pga_max_mem, value);
        }

        public decimal? pga_used_mem
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.pga_used_mem);
            set => SetField(FenladexDbSessionsRFields.Current.pga_used_mem, value);
        }

        public decimal? physical_reads
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.physical_reads);
            set => SetField(FenladexDbSessionsRFields.Current.physical_reads, value);
        }

        public decimal? port
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.port);
            set => SetField(FenladexDbSessionsRFields.Current.port, value);
        }

        public string process
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.process);
            set => SetField(FenladexDbSessionsRFields.Current.process, value);
        }

        public string program
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.program);
            set => SetField(FenladexDbSessionsRFields.Current.program, value);
        }

        public string schemaname
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.schemaname);
            set => SetField(FenladexDbSessionsRFields.Current.schemaname, value);
        }

        /// <summary>
        /// seconds_in_wait is decimal?, so it can hold fractional values. Turning it into a
        /// TimeSpan needs an explicit conversion after a null check, such as
        /// TimeSpan.FromSeconds((double)value).
        /// </summary>
        public decimal? seconds_in_wait
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.seconds_in_wait);
            set => SetField(FenladexDbSessionsRFields.Current.seconds_in_wait, value);
        }

        public decimal? serialHash
        {
            // serialHash is written in mixed case, and the property name matches the field-table
            // member it reads exactly. Renaming one without the other breaks the build.
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.serialHash);
            set => SetField(FenladexDbSessionsRFields.Current.serialHash, value);
        }

        public string server
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.server);
            set => SetField(FenladexDbSessionsRFields.Current.server, value);
        }

        public decimal? sid
        {
            get => GetField<decimal?>(FenladexDbSessionsRFields.Current.sid);
            set => SetField(FenladexDbSessionsRFields.Current.sid, value);
        }

        public DateTime? sql_exec_start
        {
            get => GetField<DateTime?>(FenladexDbSessionsRFields.Current.sql_exec_start);
            set => SetField(FenladexDbSessionsRFields.Current.sql_exec_start, value);
        }

        public string sql_fulltext
        {
            // The full SQL text is a plain string with no length limit set in this class; SetField
            // receives the value as given.
            get => GetField<string>(FenladexDbSessionsRFields.Current.sql_fulltext);
            set => SetField(FenladexDbSessionsRFields.Current.sql_fulltext, value);
        }

        public bool? sql_trace_flag
        {
            // A null trace flag is neither true nor false, so sql_trace_flag == false does not
            // match it.
            get => GetField<bool?>(FenladexDbSessionsRFields.Current.sql_trace_flag);
            set => SetField(FenladexDbSessionsRFields.Current.sql_trace_flag, value);
        }

        public string state
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.state);
            set => SetField(FenladexDbSessionsRFields.Current.state, value);
        }

        public string terminal
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.terminal);
            set => SetField(FenladexDbSessionsRFields.Current.terminal, value);
        }

        public string tracefile
        {
            get => GetField<string>(FenladexDbSessionsRFields.Current.tracefile);
            set => SetField(FenladexDbSessionsRFields.Current.tracefile, value);
        }

        public string type
        {
            // type is not a C# keyword, so no @ prefix is needed. It holds the column's string
            // value and has nothing to do with System.Type or GetType().
            get => GetField<string>(FenladexDbSessionsRFields.Current.type);
            set => SetField(FenladexDbSessionsRFields.Current.type, value);
        }

        public string username
        {
            // The last property follows the same pattern as the others. A new column needs both a
            // property here and a matching member on FenladexDbSessionsRFields.Current.
            get => GetField<string>(FenladexDbSessionsRFields.Current.username);
            set => SetField(FenladexDbSessionsRFields.Current.username, value);
        }
    }
}
