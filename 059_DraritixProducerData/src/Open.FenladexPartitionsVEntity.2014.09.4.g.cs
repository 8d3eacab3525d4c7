using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexPartitionsVEntity
      : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexPartitionsVFields Metadata { get { return FenladexPartitionsVFields.Current; } }

        public FenladexPartitionsVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexPartitionsVFactory, pointInTime, fields, values)
        {
            // Default empty.
        }

        public FenladexPartitionsVEntity Clone()
        {
            return (FenladexPartitionsVEntity)base.Clone();
        }

        public string ptn_column1
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column1);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column1, value);
            }
        }

        public string ptn_column10
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column10);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column10, value);
            }
        }

        public string ptn_column2
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column2);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column2, value);
            }
        }

        public string ptn_column3
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column3);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column3, value);
            }
        }

        public string ptn_column4
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column4);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column4, value);
            }
        }

        public string ptn_column5
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column5);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column5, value);
            }
        }

        public string ptn_column6
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column6);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column6, value);
            }
        }

        public string ptn_column7
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column7);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column7, value);
            }
        }

        public string ptn_column8
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column8);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column8, value);
            }
        }

        public string ptn_column9
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column9);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column9, value);
            }
        }

        public string ptn_column_type
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_column_type);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_column_type, value);
            }
        }

        public string ptn_created_by
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_created_by);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_created_by, value);
            }
        }

        public string ptn_created_in
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_created_in);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_created_in, value);
            }
        }

        public DateTime? ptn_date_created
        {
            get
            {
                return GetField<DateTime?>(FenladexPartitionsVFields.Current.ptn_date_created);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_date_created, value);
            }
        }

        public DateTime? ptn_date_intrf_created
        {
            get
            {
                return GetField<DateTime?>(FenladexPartitionsVFields.Current.ptn_date_intrf_created);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_date_intrf_created, value);
            }
        }

        public DateTime? ptn_date_intrf_last_updated
        {
            get
            {
                return GetField<DateTime?>(FenladexPartitionsVFields.Current.ptn_date_intrf_last_updated);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_date_intrf_last_updated, value);
            }
        }

        public DateTime? ptn_date_last_updated
        {
            get
            {
                return GetField<DateTime?>(FenladexPartitionsVFields.Current.ptn_date_last_updated);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_date_last_updated, value);
            }
        }

        public string ptn_description
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_description);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_description, value);
            }
        }

        public string ptn_documentation
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_documentation);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_documentation, value);
            }
        }

        public decimal? ptn_id
        {
            get
            {
                return GetField<decimal?>(FenladexPartitionsVFields.Current.PartitionId);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.PartitionId, value);
            }
        }

        public string ptn_label
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_label);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_label, value);
            }
        }

        public string ptn_nk
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.PartitionNaturalKey);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.PartitionNaturalKey, value);
            }
        }

        public string ptn_orig_system_group
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_orig_system_group);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_orig_system_group, value);
            }
        }

        public string ptn_orig_system_reference
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_orig_system_reference);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_orig_system_reference, value);
            }
        }

        public decimal? ptn_partition_number
        {
            get
            {
                return GetField<decimal?>(FenladexPartitionsVFields.Current.ptn_partition_number);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_partition_number, value);
            }
        }

        public string ptn_session_created
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_session_created);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_session_created, value);
            }
        }

        public string ptn_session_updated
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_session_updated);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_session_updated, value);
            }
        }

        public decimal? ptn_transaction_created
        {
            get
            {
                return GetField<decimal?>(FenladexPartitionsVFields.Current.ptn_transaction_created);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_transaction_created, value);
            }
        }

        public decimal? ptn_transaction_updated
        {
            get
            {
                return GetField<decimal?>(FenladexPartitionsVFields.Current.ptn_transaction_updated);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_transaction_updated, value);
            }
        }

        public string ptn_updated_by
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_updated_by);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_updated_by, value);
            }
        }

        public string ptn_updated_in
        {
            get
            {
                return GetField<string>(FenladexPartitionsVFields.Current.ptn_updated_in);
            }
            set
            {
                SetField(FenladexPartitionsVFields.Current.ptn_updated_in, value);
            }
        }
    }
}
