using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexPartitionUsersVEntity
      : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexPartitionUsersVFields Metadata { get { return FenladexPartitionUsersVFields.Current; } }

        public FenladexPartitionUsersVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexPartitionUsersVFactory, pointInTime, fields, values)
        {
            // Default empty.
        }

        public FenladexPartitionUsersVEntity Clone()
        {
            return (FenladexPartitionUsersVEntity)base.Clone();
        }

        public string ptn_description
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.ptn_description);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.ptn_description, value);
            }
        }

        public decimal? ptn_id
        {
            get
            {
                return GetField<decimal?>(FenladexPartitionUsersVFields.Current.ptn_id);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.ptn_id, value);
            }
        }

        public decimal? ptn_partition_number
        {
            get
            {
                return GetField<decimal?>(FenladexPartitionUsersVFields.Current.ptn_partition_number);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.ptn_partition_number, value);
            }
        }

        public string pur_column1
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column1);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column1, value);
            }
        }

        public string pur_column10
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column10);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column10, value);
            }
        }

        public string pur_column2
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column2);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column2, value);
            }
        }

        public string pur_column3
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column3);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column3, value);
            }
        }

        public string pur_column4
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column4);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column4, value);
            }
        }

        public string pur_column5
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column5);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column5, value);
            }
        }

        public string pur_column6
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column6);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column6, value);
            }
        }

        public string pur_column7
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column7);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column7, value);
            }
        }

        public string pur_column8
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column8);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column8, value);
            }
        }

        public string pur_column9
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column9);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column9, value);
            }
        }

        public string pur_column_type
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_column_type);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_column_type, value);
            }
        }

        public string pur_created_by
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_created_by);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_created_by, value);
            }
        }

        public string pur_created_in
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_created_in);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_created_in, value);
            }
        }

        public DateTime? pur_date_created
        {
            get
            {
                return GetField<DateTime?>(FenladexPartitionUsersVFields.Current.pur_date_created);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_date_created, value);
            }
        }

        public DateTime? pur_date_intrf_created
        {
            get
            {
                return GetField<DateTime?>(FenladexPartitionUsersVFields.Current.pur_date_intrf_created);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_date_intrf_created, value);
            }
        }

        public DateTime? pur_date_intrf_last_updated
        {
            get
            {
                return GetField<DateTime?>(FenladexPartitionUsersVFields.Current.pur_date_intrf_last_updated);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_date_intrf_last_updated, value);
            }
        }

        public DateTime? pur_date_last_updated
        {
            get
            {
                return GetField<DateTime?>(FenladexPartitionUsersVFields.Current.pur_date_last_updated);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_date_last_updated, value);
            }
        }

        public string pur_documentation
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_documentation);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_documentation, value);
            }
        }

        public decimal? pur_id
        {
            get
            {
                return GetField<decimal?>(FenladexPartitionUsersVFields.Current.pur_id);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_id, value);
            }
        }

        public string pur_label
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_label);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_label, value);
            }
        }

        public string pur_nk
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_nk);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_nk, value);
            }
        }

        public string pur_orig_system_group
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_orig_system_group);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_orig_system_group, value);
            }
        }

        public string pur_orig_system_reference
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_orig_system_reference);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_orig_system_reference, value);
            }
        }

        public string pur_session_created
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_session_created);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_session_created, value);
            }
        }

        public string pur_session_updated
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_session_updated);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_session_updated, value);
            }
        }

        public decimal? pur_transaction_created
        {
            get
            {
                return GetField<decimal?>(FenladexPartitionUsersVFields.Current.pur_transaction_created);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_transaction_created, value);
            }
        }

        public decimal? pur_transaction_updated
        {
            get
            {
                return GetField<decimal?>(FenladexPartitionUsersVFields.Current.pur_transaction_updated);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_transaction_updated, value);
            }
        }

        public string pur_updated_by
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_updated_by);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_updated_by, value);
            }
        }

        public string pur_updated_in
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.pur_updated_in);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.pur_updated_in, value);
            }
        }

        public string usr_code
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.usr_code);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.usr_code, value);
            }
        }

        public decimal? usr_id
        {
            get
            {
                return GetField<decimal?>(FenladexPartitionUsersVFields.Current.usr_id);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.usr_id, value);
            }
        }

        public string usr_logon_code
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.usr_logon_code);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.usr_logon_code, value);
            }
        }

        public string usr_name
        {
            get
            {
                return GetField<string>(FenladexPartitionUsersVFields.Current.usr_name);
            }
            set
            {
                SetField(FenladexPartitionUsersVFields.Current.usr_name, value);
            }
        }
    }
}
