/*
 * Gives typed access to one row of session context data. The constructor gives the row's field
 * definitions and values, with an optional point in time, to EntityBase together with the factory
 * from DataContext.Current. Each property then reads or writes one column by its definition in
 * FenladexDbCtxRFields.Current.
 */
namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;
    using Draritix.Data;

    public class FenladexDbCtxREntity : EntityBase
    {
        /// <summary>
        /// The factory comes from whichever DataContext is current when the entity is built. The
        /// fields and values lists are passed to the base without any check here.
        /// </summary>
        public FenladexDbCtxREntity(DateTime? pointInTime,List<FieldDefinition> fields,List<object> values) : base(DataContext.Current.FenladexDbCtxRFactory, pointInTime, fields, values) {}

        public FenladexDbCtxREntity Clone()
        {
            // This hides the base Clone rather than overriding it, so only calls made through this
            // type get the typed copy.
            return (FenladexDbCtxREntity)base.Clone();
        }

        public string code
        {
            get => GetField<string>(FenladexDbCtxRFields.Current.code);
            set => SetField(FenladexDbCtxRFields.Current.code, value);
        }

        public string csg_lge_code
        {
            get => GetField<string>(FenladexDbCtxRFields.Current.csg_lge_code);
            set => SetField(FenladexDbCtxRFields.Current.csg_lge_code, value);
        }

        public decimal? id
        {
            get => GetField<decimal?>(FenladexDbCtxRFields.Current.id);
            set => SetField(FenladexDbCtxRFields.Current.id, value);
        }

        public DateTime? point_in_time
        {
            // Nothing in this class links this column to the constructor's pointInTime argument;
            // each is set on its own path.
            get => GetField<DateTime?>(FenladexDbCtxRFields.Current.point_in_time);
            set => SetField(FenladexDbCtxRFields.Current.point_in_time, value);
        }

        public DateTime? point_in_time_not_null
        {
            // This is typed DateTime?, the same as point_in_time, so the type itself lets null be
            // read and assigned.
            get => GetField<DateTime?>(FenladexDbCtxRFields.Current.point_in_time_not_null);
            set => SetField(FenladexDbCtxRFields.Current.point_in_time_not_null, value);
        }

        public string session_action
        {
            get => GetField<string>(FenladexDbCtxRFields.Current.session_action);
            set => SetField(FenladexDbCtxRFields.Current.session_action, value);
        }

        public string session_module
        {
            get => GetField<string>(FenladexDbCtxRFields.Current.session_module);
            set => SetField(FenladexDbCtxRFields.Current.session_module, value);
        }

        public string session_query
        {
            get => GetField<string>(FenladexDbCtxRFields.Current.session_query);
            set => SetField(FenladexDbCtxRFields.Current.session_query, value);
        }

        public string session_remote_address
        {
            get => GetField<string>(FenladexDbCtxRFields.Current.session_remote_address);
            set => SetField(FenladexDbCtxRFields.Current.session_remote_address, value);
        }

        public string session_remote_host
        {
            get => GetField<string>(FenladexDbCtxRFields.Current.session_remote_host);
            set => SetField(FenladexDbCtxRFields.Current.session_remote_host, value);
        }

        public string session_request_url
        {
            get => GetField<string>(FenladexDbCtxRFields.Current.session_request_url);
            set => SetField(FenladexDbCtxRFields.Current.session_request_url, value);
        }

        /// <summary>
        /// The user id is decimal?, while login and name are strings. Turning the id into an int or
        /// long needs an explicit cast, which throws when the value is null or out of range.
        /// </summary>
        public decimal? session_user_id
        {
            get => GetField<decimal?>(FenladexDbCtxRFields.Current.session_user_id);
            set => SetField(FenladexDbCtxRFields.Current.session_user_id, value);
        }

        public string session_user_login
        {
            get => GetField<string>(FenladexDbCtxRFields.Current.session_user_login);
            set => SetField(FenladexDbCtxRFields.Current.session_user_login, value);
        }

        public string session_user_name
        {
            get => GetField<string>(FenladexDbCtxRFields.Current.session_user_name);
            set => SetField(FenladexDbCtxRFields.Current.session_user_name, value);
        }
    }
}
