using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity FENLADEX_VIEW_COLUMNS_V with 143 columns.
    /// 
    /// Columns:
    /// - APN_TBE_CODE (original name in database: 'APN_TBE_CODE'), type: String, nullable, derived.
    /// - APN_TBE_DEPLOYED_FLAG (original name in database: 'APN_TBE_DEPLOYED_FLAG'), type: Boolean, nullable, derived.
    /// - APN_TBE_ID (original name in database: 'APN_TBE_ID'), type: Decimal, nullable, derived.
    /// - APN_TBE_NAME (original name in database: 'APN_TBE_NAME'), type: String, nullable, derived.
    /// - APN_TBE_PREFIX (original name in database: 'APN_TBE_PREFIX'), type: String, nullable, derived.
    /// - APN_VET_CODE (original name in database: 'APN_VET_CODE'), type: String, nullable, derived.
    /// - APN_VET_ID (original name in database: 'APN_VET_ID'), type: Decimal, nullable, derived.
    /// - APN_VET_PREFIX (original name in database: 'APN_VET_PREFIX'), type: String, nullable, derived.
    /// - APN_VIW_CODE (original name in database: 'APN_VIW_CODE'), type: String, nullable, derived.
    /// - APN_VIW_DEPLOYED_FLAG (original name in database: 'APN_VIW_DEPLOYED_FLAG'), type: Boolean, nullable, derived.
    /// - APN_VIW_ID (original name in database: 'APN_VIW_ID'), type: Decimal, nullable, derived.
    /// - APN_VIW_NAME (original name in database: 'APN_VIW_NAME'), type: String, nullable, derived.
    /// - APN_VIW_PREFIX (original name in database: 'APN_VIW_PREFIX'), type: String, nullable, derived.
    /// - MAN_APN_CHANGES_ALLOWED_FLAG (original name in database: 'MAN_APN_CHANGES_ALLOWED_FLAG'), type: Boolean, nullable, derived.
    /// - TBE_ATTACH_DOCUMENTS_FLAG (original name in database: 'TBE_ATTACH_DOCUMENTS_FLAG'), type: Boolean, nullable, derived.
    /// - TBE_C_ICON (original name in database: 'TBE_C_ICON'), type: String, nullable, derived.
    /// - TBE_C_LABEL (original name in database: 'TBE_C_LABEL'), type: String, nullable, derived.
    /// - TBE_CODE (original name in database: 'TBE_CODE'), type: String, nullable, derived.
    /// - TBE_CREATE_FLAG (original name in database: 'TBE_CREATE_FLAG'), type: Boolean, nullable, derived.
    /// - TBE_DATA_IND (original name in database: 'TBE_DATA_IND'), type: String, nullable, derived.
    /// - TBE_DEFAULT_REF_COLUMNS (original name in database: 'TBE_DEFAULT_REF_COLUMNS'), type: String, nullable, derived.
    /// - TBE_DEFINITION (original name in database: 'TBE_DEFINITION'), type: String, nullable, derived.
    /// - TBE_DERIVED_FLAG (original name in database: 'TBE_DERIVED_FLAG'), type: Boolean, nullable, derived.
    /// - TBE_EXAMPLE (original name in database: 'TBE_EXAMPLE'), type: String, nullable, derived.
    /// - TBE_GRANT_DELETE_FLAG (original name in database: 'TBE_GRANT_DELETE_FLAG'), type: Boolean, nullable, derived.
    /// - TBE_GRANT_INSERT_FLAG (original name in database: 'TBE_GRANT_INSERT_FLAG'), type: Boolean, nullable, derived.
    /// - TBE_GRANT_SELECT_FLAG (original name in database: 'TBE_GRANT_SELECT_FLAG'), type: Boolean, nullable, derived.
    /// - TBE_GRANT_UPDATE_FLAG (original name in database: 'TBE_GRANT_UPDATE_FLAG'), type: Boolean, nullable, derived.
    /// - TBE_ID (original name in database: 'TBE_ID'), type: Decimal, nullable, derived.
    /// - TBE_IS_INTERFACE_FLAG (original name in database: 'TBE_IS_INTERFACE_FLAG'), type: Boolean, nullable, derived.
    /// - TBE_LABEL_PLURAL (original name in database: 'TBE_LABEL_PLURAL'), type: String, nullable, derived.
    /// - TBE_LABEL_PLURAL_REF (original name in database: 'TBE_LABEL_PLURAL_REF'), type: String, nullable, derived.
    /// - TBE_LABEL_SINGULAR (original name in database: 'TBE_LABEL_SINGULAR'), type: String, nullable, derived.
    /// - TBE_LABEL_SINGULAR_REF (original name in database: 'TBE_LABEL_SINGULAR_REF'), type: String, nullable, derived.
    /// - TBE_NAME (original name in database: 'TBE_NAME'), type: String, nullable, derived.
    /// - TBE_PARTITION_FLAG (original name in database: 'TBE_PARTITION_FLAG'), type: Boolean, nullable, derived.
    /// - TCN_CONVERSION (original name in database: 'TCN_CONVERSION'), type: String, nullable, derived.
    /// - TCN_DATA_LENGTH (original name in database: 'TCN_DATA_LENGTH'), type: Decimal, nullable, derived.
    /// - TCN_DATA_LENGTH_TYPE (original name in database: 'TCN_DATA_LENGTH_TYPE'), type: String, nullable, derived.
    /// - TCN_DATA_PRECISION (original name in database: 'TCN_DATA_PRECISION'), type: Decimal, nullable, derived.
    /// - TCN_DATA_SCALE (original name in database: 'TCN_DATA_SCALE'), type: Decimal, nullable, derived.
    /// - TCN_DATA_TYPE (original name in database: 'TCN_DATA_TYPE'), type: String, nullable, derived.
    /// - TCN_DEFINITION (original name in database: 'TCN_DEFINITION'), type: String, nullable, derived.
    /// - TCN_DISPLAY_CONTROL_NAME (original name in database: 'TCN_DISPLAY_CONTROL_NAME'), type: String, nullable, derived.
    /// - TCN_DISPLAY_FILTER_FLAG (original name in database: 'TCN_DISPLAY_FILTER_FLAG'), type: Boolean, nullable, derived.
    /// - TCN_DISPLAY_LENGTH_AVG (original name in database: 'TCN_DISPLAY_LENGTH_AVG'), type: Decimal, nullable, derived.
    /// - TCN_DISPLAY_LENGTH_SD (original name in database: 'TCN_DISPLAY_LENGTH_SD'), type: Decimal, nullable, derived.
    /// - TCN_DISPLAY_LOV_FLAG (original name in database: 'TCN_DISPLAY_LOV_FLAG'), type: Boolean, nullable, derived.
    /// - TCN_DISPLAY_ORDER (original name in database: 'TCN_DISPLAY_ORDER'), type: Decimal, nullable, derived.
    /// - TCN_DISPLAY_RECORD_FLAG (original name in database: 'TCN_DISPLAY_RECORD_FLAG'), type: Boolean, nullable, derived.
    /// - TCN_DISPLAY_RESULTS_FLAG (original name in database: 'TCN_DISPLAY_RESULTS_FLAG'), type: Boolean, nullable, derived.
    /// - TCN_EXAMPLE (original name in database: 'TCN_EXAMPLE'), type: String, nullable, derived.
    /// - TCN_ID (original name in database: 'TCN_ID'), type: Decimal, nullable, derived.
    /// - TCN_NAME (original name in database: 'TCN_NAME'), type: String, nullable, derived.
    /// - TCN_NULLABLE_FLAG (original name in database: 'TCN_NULLABLE_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_AUTOCOMPLETED_FLAG (original name in database: 'VCN_AUTOCOMPLETED_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_COLUMN1 (original name in database: 'VCN_COLUMN1'), type: String, nullable, derived.
    /// - VCN_COLUMN10 (original name in database: 'VCN_COLUMN10'), type: String, nullable, derived.
    /// - VCN_COLUMN2 (original name in database: 'VCN_COLUMN2'), type: String, nullable, derived.
    /// - VCN_COLUMN3 (original name in database: 'VCN_COLUMN3'), type: String, nullable, derived.
    /// - VCN_COLUMN4 (original name in database: 'VCN_COLUMN4'), type: String, nullable, derived.
    /// - VCN_COLUMN5 (original name in database: 'VCN_COLUMN5'), type: String, nullable, derived.
    /// - VCN_COLUMN6 (original name in database: 'VCN_COLUMN6'), type: String, nullable, derived.
    /// - VCN_COLUMN7 (original name in database: 'VCN_COLUMN7'), type: String, nullable, derived.
    /// - VCN_COLUMN8 (original name in database: 'VCN_COLUMN8'), type: String, nullable, derived.
    /// - VCN_COLUMN9 (original name in database: 'VCN_COLUMN9'), type: String, nullable, derived.
    /// - VCN_COLUMN_TYPE (original name in database: 'VCN_COLUMN_TYPE'), type: String, nullable, derived.
    /// - VCN_CONFIDENTIAL_FLAG (original name in database: 'VCN_CONFIDENTIAL_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_CONFIDENTIAL_FLAG_ULT (original name in database: 'VCN_CONFIDENTIAL_FLAG_ULT'), type: String, nullable, derived.
    /// - VCN_CONVERSION (original name in database: 'VCN_CONVERSION'), type: String, nullable, derived.
    /// - VCN_CONVERSION_ULT (original name in database: 'VCN_CONVERSION_ULT'), type: String, nullable, derived.
    /// - VCN_CREATE_FLAG (original name in database: 'VCN_CREATE_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_CREATED_BY (original name in database: 'VCN_CREATED_BY'), type: String, nullable, derived.
    /// - VCN_CREATED_IN (original name in database: 'VCN_CREATED_IN'), type: String, nullable, derived.
    /// - VCN_DATA_LENGTH (original name in database: 'VCN_DATA_LENGTH'), type: Decimal, nullable, derived.
    /// - VCN_DATA_LENGTH_TYPE (original name in database: 'VCN_DATA_LENGTH_TYPE'), type: String, nullable, derived.
    /// - VCN_DATA_LENGTH_TYPE_ULT (original name in database: 'VCN_DATA_LENGTH_TYPE_ULT'), type: String, nullable, derived.
    /// - VCN_DATA_LENGTH_ULT (original name in database: 'VCN_DATA_LENGTH_ULT'), type: String, nullable, derived.
    /// - VCN_DATA_PRECISION (original name in database: 'VCN_DATA_PRECISION'), type: Decimal, nullable, derived.
    /// - VCN_DATA_PRECISION_ULT (original name in database: 'VCN_DATA_PRECISION_ULT'), type: String, nullable, derived.
    /// - VCN_DATA_SCALE (original name in database: 'VCN_DATA_SCALE'), type: Decimal, nullable, derived.
    /// - VCN_DATA_SCALE_ULT (original name in database: 'VCN_DATA_SCALE_ULT'), type: String, nullable, derived.
    /// - VCN_DATA_TYPE (original name in database: 'VCN_DATA_TYPE'), type: String, nullable, derived.
    /// - VCN_DATA_TYPE_COMPLETE (original name in database: 'VCN_DATA_TYPE_COMPLETE'), type: String, nullable, derived.
    /// - VCN_DATA_TYPE_DOTNET (original name in database: 'VCN_DATA_TYPE_DOTNET'), type: String, nullable, derived.
    /// - VCN_DATA_TYPE_ULT (original name in database: 'VCN_DATA_TYPE_ULT'), type: String, nullable, derived.
    /// - VCN_DATE_CREATED (original name in database: 'VCN_DATE_CREATED'), type: DateTime, nullable, derived.
    /// - VCN_DATE_INTRF_CREATED (original name in database: 'VCN_DATE_INTRF_CREATED'), type: DateTime, nullable, derived.
    /// - VCN_DATE_INTRF_LAST_UPDATED (original name in database: 'VCN_DATE_INTRF_LAST_UPDATED'), type: DateTime, nullable, derived.
    /// - VCN_DATE_LAST_UPDATED (original name in database: 'VCN_DATE_LAST_UPDATED'), type: DateTime, nullable, derived.
    /// - VCN_DEFINITION (original name in database: 'VCN_DEFINITION'), type: String, nullable, derived.
    /// - VCN_DEFINITION_ULT (original name in database: 'VCN_DEFINITION_ULT'), type: String, nullable, derived.
    /// - VCN_DERIVED_FLAG (original name in database: 'VCN_DERIVED_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_DERIVED_FLAG_ULT (original name in database: 'VCN_DERIVED_FLAG_ULT'), type: String, nullable, derived.
    /// - VCN_DISPLAY_CONTROL_NAME (original name in database: 'VCN_DISPLAY_CONTROL_NAME'), type: String, nullable, derived.
    /// - VCN_DISPLAY_CONTROL_NAME_ULT (original name in database: 'VCN_DISPLAY_CONTROL_NAME_ULT'), type: String, nullable, derived.
    /// - VCN_DISPLAY_CONTROL_OPT_ULT (original name in database: 'VCN_DISPLAY_CONTROL_OPT_ULT'), type: String, nullable, derived.
    /// - VCN_DISPLAY_CONTROL_OPTIONS (original name in database: 'VCN_DISPLAY_CONTROL_OPTIONS'), type: String, nullable, derived.
    /// - VCN_DISPLAY_FILTER_FLAG (original name in database: 'VCN_DISPLAY_FILTER_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_DISPLAY_FILTER_FLAG_ULT (original name in database: 'VCN_DISPLAY_FILTER_FLAG_ULT'), type: String, nullable, derived.
    /// - VCN_DISPLAY_LENGTH_AVG (original name in database: 'VCN_DISPLAY_LENGTH_AVG'), type: Decimal, nullable, derived.
    /// - VCN_DISPLAY_LENGTH_AVG_ULT (original name in database: 'VCN_DISPLAY_LENGTH_AVG_ULT'), type: String, nullable, derived.
    /// - VCN_DISPLAY_LENGTH_SD (original name in database: 'VCN_DISPLAY_LENGTH_SD'), type: Decimal, nullable, derived.
    /// - VCN_DISPLAY_LENGTH_SD_ULT (original name in database: 'VCN_DISPLAY_LENGTH_SD_ULT'), type: String, nullable, derived.
    /// - VCN_DISPLAY_LOV_FLAG (original name in database: 'VCN_DISPLAY_LOV_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_DISPLAY_LOV_FLAG_ULT (original name in database: 'VCN_DISPLAY_LOV_FLAG_ULT'), type: String, nullable, derived.
    /// - VCN_DISPLAY_ORDER (original name in database: 'VCN_DISPLAY_ORDER'), type: Decimal, nullable, derived.
    /// - VCN_DISPLAY_ORDER_ULT (original name in database: 'VCN_DISPLAY_ORDER_ULT'), type: String, nullable, derived.
    /// - VCN_DISPLAY_RECORD_FLAG (original name in database: 'VCN_DISPLAY_RECORD_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_DISPLAY_RECORD_FLAG_ULT (original name in database: 'VCN_DISPLAY_RECORD_FLAG_ULT'), type: String, nullable, derived.
    /// - VCN_DISPLAY_RESULTS_FLAG (original name in database: 'VCN_DISPLAY_RESULTS_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_DISPLAY_RESULTS_FLAG_ULT (original name in database: 'VCN_DISPLAY_RESULTS_FLAG_ULT'), type: String, nullable, derived.
    /// - VCN_DOCUMENTATION (original name in database: 'VCN_DOCUMENTATION'), type: String, nullable, derived.
    /// - VCN_EXAMPLE (original name in database: 'VCN_EXAMPLE'), type: String, nullable, derived.
    /// - VCN_EXAMPLE_ULT (original name in database: 'VCN_EXAMPLE_ULT'), type: String, nullable, derived.
    /// - VCN_ID (original name in database: 'VCN_ID'), type: Decimal, nullable, derived.
    /// - VCN_INFLUENCES_INSERT_FLAG (original name in database: 'VCN_INFLUENCES_INSERT_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_LABEL (original name in database: 'VCN_LABEL'), type: String, nullable, derived.
    /// - VCN_LABEL_HEADING (original name in database: 'VCN_LABEL_HEADING'), type: String, nullable, derived.
    /// - VCN_LABEL_HEADING_I18N (original name in database: 'VCN_LABEL_HEADING_I18N'), type: String, nullable, derived.
    /// - VCN_LABEL_HEADING_ULT (original name in database: 'VCN_LABEL_HEADING_ULT'), type: String, nullable, derived.
    /// - VCN_LABEL_PLURAL (original name in database: 'VCN_LABEL_PLURAL'), type: String, nullable, derived.
    /// - VCN_LABEL_PLURAL_FULL_I18N (original name in database: 'VCN_LABEL_PLURAL_FULL_I18N'), type: String, nullable, derived.
    /// - VCN_LABEL_PLURAL_FULL_ULT (original name in database: 'VCN_LABEL_PLURAL_FULL_ULT'), type: String, nullable, derived.
    /// - VCN_LABEL_PLURAL_I18N (original name in database: 'VCN_LABEL_PLURAL_I18N'), type: String, nullable, derived.
    /// - VCN_LABEL_PLURAL_PREFIX (original name in database: 'VCN_LABEL_PLURAL_PREFIX'), type: String, nullable, derived.
    /// - VCN_LABEL_PLURAL_ULT (original name in database: 'VCN_LABEL_PLURAL_ULT'), type: String, nullable, derived.
    /// - VCN_LABEL_SINGULAR (original name in database: 'VCN_LABEL_SINGULAR'), type: String, nullable, derived.
    /// - VCN_LABEL_SINGULAR_FULL_I18N (original name in database: 'VCN_LABEL_SINGULAR_FULL_I18N'), type: String, nullable, derived.
    /// - VCN_LABEL_SINGULAR_FULL_ULT (original name in database: 'VCN_LABEL_SINGULAR_FULL_ULT'), type: String, nullable, derived.
    /// - VCN_LABEL_SINGULAR_I18N (original name in database: 'VCN_LABEL_SINGULAR_I18N'), type: String, nullable, derived.
    /// - VCN_LABEL_SINGULAR_PREFIX (original name in database: 'VCN_LABEL_SINGULAR_PREFIX'), type: String, nullable, derived.
    /// - VCN_LABEL_SINGULAR_ULT (original name in database: 'VCN_LABEL_SINGULAR_ULT'), type: String, nullable, derived.
    /// - VCN_NAME (original name in database: 'VCN_NAME'), type: String, nullable, derived.
    /// - VCN_NAME_ULT (original name in database: 'VCN_NAME_ULT'), type: String, nullable, derived.
    /// - VCN_NK (original name in database: 'VCN_NK'), type: String, nullable, derived.
    /// - VCN_NULLABLE_FLAG (original name in database: 'VCN_NULLABLE_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_NULLABLE_FLAG_ULT (original name in database: 'VCN_NULLABLE_FLAG_ULT'), type: String, nullable, derived.
    /// - VCN_ORIG_SYSTEM_GROUP (original name in database: 'VCN_ORIG_SYSTEM_GROUP'), type: String, nullable, derived.
    /// - VCN_ORIG_SYSTEM_REFERENCE (original name in database: 'VCN_ORIG_SYSTEM_REFERENCE'), type: String, nullable, derived.
    /// - VCN_SELECT_CLAUSE (original name in database: 'VCN_SELECT_CLAUSE'), type: String, nullable, derived.
    /// - VCN_SESSION_CREATED (original name in database: 'VCN_SESSION_CREATED'), type: String, nullable, derived.
    /// - VCN_SESSION_UPDATED (original name in database: 'VCN_SESSION_UPDATED'), type: String, nullable, derived.
    /// - VCN_SPELL_CHECK_FLAG (original name in database: 'VCN_SPELL_CHECK_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_TRANSACTION_CREATED (original name in database: 'VCN_TRANSACTION_CREATED'), type: Decimal, nullable, derived.
    /// - VCN_TRANSACTION_UPDATED (original name in database: 'VCN_TRANSACTION_UPDATED'), type: Decimal, nullable, derived.
    /// - VCN_UPDATED_BY (original name in database: 'VCN_UPDATED_BY'), type: String, nullable, derived.
    /// - VCN_UPDATED_IN (original name in database: 'VCN_UPDATED_IN'), type: String, nullable, derived.
    /// - VCN_USER_CHANGEABLE_FLAG (original name in database: 'VCN_USER_CHANGEABLE_FLAG'), type: Boolean, nullable, derived.
    /// - VCN_USER_CHANGEABLE_FLAG_ULT (original name in database: 'VCN_USER_CHANGEABLE_FLAG_ULT'), type: String, nullable, derived.
    /// - VET_ADDITIONAL_WHERE_CLAUSE (original name in database: 'VET_ADDITIONAL_WHERE_CLAUSE'), type: String, nullable, derived.
    /// - VET_ALIAS (original name in database: 'VET_ALIAS'), type: String, nullable, derived.
    /// - VET_COLUMN_NAME (original name in database: 'VET_COLUMN_NAME'), type: String, nullable, derived.
    /// - VET_ID (original name in database: 'VET_ID'), type: Decimal, nullable, derived.
    /// - VET_JOINED_COLUMN_NAME (original name in database: 'VET_JOINED_COLUMN_NAME'), type: String, nullable, derived.
    /// - VET_REF_COLUMNS (original name in database: 'VET_REF_COLUMNS'), type: String, nullable, derived.
    /// - VET_SEQ (original name in database: 'VET_SEQ'), type: Decimal, nullable, derived.
    /// - VET_TBE_JOINED_CODE (original name in database: 'VET_TBE_JOINED_CODE'), type: String, nullable, derived.
    /// - VIW_ADDITIONAL_SELECT_CLAUSE (original name in database: 'VIW_ADDITIONAL_SELECT_CLAUSE'), type: String, nullable, derived.
    /// - VIW_ADDITIONAL_WHERE_CLAUSE (original name in database: 'VIW_ADDITIONAL_WHERE_CLAUSE'), type: String, nullable, derived.
    /// - VIW_CODE (original name in database: 'VIW_CODE'), type: String, nullable, derived.
    /// - VIW_CREATE_FLAG (original name in database: 'VIW_CREATE_FLAG'), type: Boolean, nullable, derived.
    /// - VIW_DEFINITION (original name in database: 'VIW_DEFINITION'), type: String, nullable, derived.
    /// - VIW_EXAMPLE (original name in database: 'VIW_EXAMPLE'), type: String, nullable, derived.
    /// - VIW_GRANT_DELETE_FLAG (original name in database: 'VIW_GRANT_DELETE_FLAG'), type: Boolean, nullable, derived.
    /// - VIW_GRANT_INSERT_FLAG (original name in database: 'VIW_GRANT_INSERT_FLAG'), type: Boolean, nullable, derived.
    /// - VIW_GRANT_SELECT_FLAG (original name in database: 'VIW_GRANT_SELECT_FLAG'), type: Boolean, nullable, derived.
    /// - VIW_GRANT_UPDATE_FLAG (original name in database: 'VIW_GRANT_UPDATE_FLAG'), type: Boolean, nullable, derived.
    /// - VIW_HARD_CODED_FLAG (original name in database: 'VIW_HARD_CODED_FLAG'), type: Boolean, nullable, derived.
    /// - VIW_ID (original name in database: 'VIW_ID'), type: Decimal, nullable, derived.
    /// - VIW_LABEL_PLURAL (original name in database: 'VIW_LABEL_PLURAL'), type: String, nullable, derived.
    /// - VIW_LABEL_SINGULAR (original name in database: 'VIW_LABEL_SINGULAR'), type: String, nullable, derived.
    /// - VIW_NAME (original name in database: 'VIW_NAME'), type: String, nullable, derived.
    /// - VIW_ORDER_BY_CLAUSE (original name in database: 'VIW_ORDER_BY_CLAUSE'), type: String, nullable, derived.
    /// - VIW_VET_CODE (original name in database: 'VIW_VET_CODE'), type: String, nullable, derived.
    /// - VIW_VET_DEFINITION (original name in database: 'VIW_VET_DEFINITION'), type: String, nullable, derived.
    /// - VIW_VET_EXAMPLE (original name in database: 'VIW_VET_EXAMPLE'), type: String, nullable, derived.
    /// - VIW_VET_ID (original name in database: 'VIW_VET_ID'), type: Decimal, nullable, derived.
    /// - VIW_VET_NAME (original name in database: 'VIW_VET_NAME'), type: String, nullable, derived.
    /// </summary>
    public class FenladexViewColumnsVEntity : Draritix.Data.EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexViewColumnsVFields Metadata { get { return FenladexViewColumnsVFields.Current; } }

        public FenladexViewColumnsVEntity(DateTime? pointInTime = null,
                    List<FieldDefinition> fields = null,
         List<Object> values = null) : base(DataContext.Current.FenladexViewColumnsVFactory, pointInTime, fields, values)
        {
        }

        public FenladexViewColumnsVEntity Clone()
        {
            return (FenladexViewColumnsVEntity)base.Clone();
        }

        public string apn_tbe_code
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.apn_tbe_code); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_tbe_code, (object)value); }
        }

        public bool? apn_tbe_deployed_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.apn_tbe_deployed_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_tbe_deployed_flag, (object)value); }
        }

        public decimal? apn_tbe_id
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.apn_tbe_id); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_tbe_id, (object)value); }
        }

        public string apn_tbe_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.apn_tbe_name); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_tbe_name, (object)value); }
        }

        public string apn_tbe_prefix
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.apn_tbe_prefix); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_tbe_prefix, (object)value); }
        }

        public string apn_vet_code
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.apn_vet_code); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_vet_code, (object)value); }
        }

        public decimal? apn_vet_id
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.apn_vet_id); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_vet_id, (object)value); }
        }

        public string apn_vet_prefix
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.apn_vet_prefix); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_vet_prefix, (object)value); }
        }

        public string apn_viw_code
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.apn_viw_code); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_viw_code, (object)value); }
        }

        public bool? apn_viw_deployed_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.apn_viw_deployed_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_viw_deployed_flag, (object)value); }
        }

        public decimal? apn_viw_id
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.apn_viw_id); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_viw_id, (object)value); }
        }

        public string apn_viw_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.apn_viw_name); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_viw_name, (object)value); }
        }

        public string apn_viw_prefix
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.apn_viw_prefix); }
            set { SetField(FenladexViewColumnsVFields.Current.apn_viw_prefix, (object)value); }
        }

        public bool? man_apn_changes_allowed_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.man_apn_changes_allowed_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.man_apn_changes_allowed_flag, (object)value); }
        }

        public bool? tbe_attach_documents_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tbe_attach_documents_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_attach_documents_flag, (object)value); }
        }

        public string tbe_c_icon
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_c_icon); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_c_icon, (object)value); }
        }

        public string tbe_c_label
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_c_label); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_c_label, (object)value); }
        }

        public string tbe_code
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_code); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_code, (object)value); }
        }

        public bool? tbe_create_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tbe_create_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_create_flag, (object)value); }
        }

        public string tbe_data_ind
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_data_ind); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_data_ind, (object)value); }
        }

        public string tbe_default_ref_columns
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_default_ref_columns); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_default_ref_columns, (object)value); }
        }

        public string tbe_definition
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_definition); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_definition, (object)value); }
        }

        public bool? tbe_derived_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tbe_derived_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_derived_flag, (object)value); }
        }

        public string tbe_example
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_example); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_example, (object)value); }
        }

        public bool? tbe_grant_delete_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tbe_grant_delete_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_grant_delete_flag, (object)value); }
        }

        public bool? tbe_grant_insert_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tbe_grant_insert_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_grant_insert_flag, (object)value); }
        }

        public bool? tbe_grant_select_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tbe_grant_select_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_grant_select_flag, (object)value); }
        }

        public bool? tbe_grant_update_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tbe_grant_update_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_grant_update_flag, (object)value); }
        }

        public decimal? tbe_id
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.tbe_id); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_id, (object)value); }
        }

        public bool? tbe_is_interface_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tbe_is_interface_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_is_interface_flag, (object)value); }
        }

        public string tbe_label_plural
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_label_plural); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_label_plural, (object)value); }
        }

        public string tbe_label_plural_ref
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_label_plural_ref); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_label_plural_ref, (object)value); }
        }

        public string tbe_label_singular
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_label_singular); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_label_singular, (object)value); }
        }

        public string tbe_label_singular_ref
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_label_singular_ref); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_label_singular_ref, (object)value); }
        }

        public string tbe_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tbe_name); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_name, (object)value); }
        }

        public bool? tbe_partition_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tbe_partition_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tbe_partition_flag, (object)value); }
        }

        public string tcn_conversion
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tcn_conversion); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_conversion, (object)value); }
        }

        public decimal? tcn_data_length
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.tcn_data_length); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_data_length, (object)value); }
        }

        public string tcn_data_length_type
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tcn_data_length_type); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_data_length_type, (object)value); }
        }

        public decimal? tcn_data_precision
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.tcn_data_precision); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_data_precision, (object)value); }
        }

        public decimal? tcn_data_scale
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.tcn_data_scale); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_data_scale, (object)value); }
        }

        public string tcn_data_type
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tcn_data_type); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_data_type, (object)value); }
        }

        public string tcn_definition
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tcn_definition); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_definition, (object)value); }
        }

        public string tcn_display_control_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tcn_display_control_name); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_display_control_name, (object)value); }
        }

        public bool? tcn_display_filter_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tcn_display_filter_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_display_filter_flag, (object)value); }
        }

        public decimal? tcn_display_length_avg
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.tcn_display_length_avg); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_display_length_avg, (object)value); }
        }

        public decimal? tcn_display_length_sd
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.tcn_display_length_sd); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_display_length_sd, (object)value); }
        }

        public bool? tcn_display_lov_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tcn_display_lov_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_display_lov_flag, (object)value); }
        }

        public decimal? tcn_display_order
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.tcn_display_order); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_display_order, (object)value); }
        }

        public bool? tcn_display_record_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tcn_display_record_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_display_record_flag, (object)value); }
        }

        public bool? tcn_display_results_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tcn_display_results_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_display_results_flag, (object)value); }
        }

        public string tcn_example
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tcn_example); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_example, (object)value); }
        }

        public decimal? tcn_id
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.tcn_id); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_id, (object)value); }
        }

        public string tcn_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.tcn_name); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_name, (object)value); }
        }

        public bool? tcn_nullable_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.tcn_nullable_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.tcn_nullable_flag, (object)value); }
        }

        public bool? vcn_autocompleted_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_autocompleted_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_autocompleted_flag, (object)value); }
        }

        public string vcn_column1
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column1); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column1, (object)value); }
        }

        public string vcn_column10
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column10); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column10, (object)value); }
        }

        public string vcn_column2
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column2); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column2, (object)value); }
        }

        public string vcn_column3
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column3); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column3, (object)value); }
        }

        public string vcn_column4
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column4); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column4, (object)value); }
        }

        public string vcn_column5
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column5); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column5, (object)value); }
        }

        public string vcn_column6
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column6); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column6, (object)value); }
        }

        public string vcn_column7
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column7); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column7, (object)value); }
        }

        public string vcn_column8
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column8); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column8, (object)value); }
        }

        public string vcn_column9
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column9); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column9, (object)value); }
        }

        public string vcn_column_type
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_column_type); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_column_type, (object)value); }
        }

        public bool? vcn_confidential_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_confidential_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_confidential_flag, (object)value); }
        }

        public string vcn_confidential_flag_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_confidential_flag_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_confidential_flag_ult, (object)value); }
        }

        public string vcn_conversion
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_conversion); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_conversion, (object)value); }
        }

        public string vcn_conversion_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_conversion_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_conversion_ult, (object)value); }
        }

        public bool? vcn_create_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_create_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_create_flag, (object)value); }
        }

        public string vcn_created_by
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_created_by); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_created_by, (object)value); }
        }

        public string vcn_created_in
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_created_in); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_created_in, (object)value); }
        }

        public decimal? vcn_data_length
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vcn_data_length); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_length, (object)value); }
        }

        public string vcn_data_length_type
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_data_length_type); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_length_type, (object)value); }
        }

        public string vcn_data_length_type_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_data_length_type_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_length_type_ult, (object)value); }
        }

        public string vcn_data_length_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_data_length_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_length_ult, (object)value); }
        }

        public decimal? vcn_data_precision
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vcn_data_precision); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_precision, (object)value); }
        }

        public string vcn_data_precision_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_data_precision_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_precision_ult, (object)value); }
        }

        public decimal? vcn_data_scale
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vcn_data_scale); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_scale, (object)value); }
        }

        public string vcn_data_scale_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_data_scale_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_scale_ult, (object)value); }
        }

        public string vcn_data_type
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_data_type); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_type, (object)value); }
        }

        public string vcn_data_type_complete
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_data_type_complete); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_type_complete, (object)value); }
        }

        public string vcn_data_type_dotnet
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_data_type_dotnet); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_type_dotnet, (object)value); }
        }

        public string vcn_data_type_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_data_type_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_data_type_ult, (object)value); }
        }

        public DateTime? vcn_date_created
        {
            get { return GetField<DateTime?>(FenladexViewColumnsVFields.Current.vcn_date_created); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_date_created, (object)value); }
        }

        public DateTime? vcn_date_intrf_created
        {
            get { return GetField<DateTime?>(FenladexViewColumnsVFields.Current.vcn_date_intrf_created); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_date_intrf_created, (object)value); }
        }

        public DateTime? vcn_date_intrf_last_updated
        {
            get { return GetField<DateTime?>(FenladexViewColumnsVFields.Current.vcn_date_intrf_last_updated); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_date_intrf_last_updated, (object)value); }
        }

        public DateTime? vcn_date_last_updated
        {
            get { return GetField<DateTime?>(FenladexViewColumnsVFields.Current.vcn_date_last_updated); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_date_last_updated, (object)value); }
        }

        public string vcn_definition
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_definition); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_definition, (object)value); }
        }

        public string vcn_definition_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_definition_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_definition_ult, (object)value); }
        }

        public bool? vcn_derived_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_derived_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_derived_flag, (object)value); }
        }

        public string vcn_derived_flag_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_derived_flag_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_derived_flag_ult, (object)value); }
        }

        public string vcn_display_control_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_control_name); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_control_name, (object)value); }
        }

        public string vcn_display_control_name_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_control_name_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_control_name_ult, (object)value); }
        }

        public string vcn_display_control_opt_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_control_opt_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_control_opt_ult, (object)value); }
        }

        public string vcn_display_control_options
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_control_options); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_control_options, (object)value); }
        }

        public bool? vcn_display_filter_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_display_filter_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_filter_flag, (object)value); }
        }

        public string vcn_display_filter_flag_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_filter_flag_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_filter_flag_ult, (object)value); }
        }

        public decimal? vcn_display_length_avg
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vcn_display_length_avg); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_length_avg, (object)value); }
        }

        public string vcn_display_length_avg_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_length_avg_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_length_avg_ult, (object)value); }
        }

        public decimal? vcn_display_length_sd
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vcn_display_length_sd); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_length_sd, (object)value); }
        }

        public string vcn_display_length_sd_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_length_sd_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_length_sd_ult, (object)value); }
        }

        public bool? vcn_display_lov_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_display_lov_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_lov_flag, (object)value); }
        }

        public string vcn_display_lov_flag_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_lov_flag_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_lov_flag_ult, (object)value); }
        }

        public decimal? vcn_display_order
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vcn_display_order); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_order, (object)value); }
        }

        public string vcn_display_order_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_order_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_order_ult, (object)value); }
        }

        public bool? vcn_display_record_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_display_record_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_record_flag, (object)value); }
        }

        public string vcn_display_record_flag_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_record_flag_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_record_flag_ult, (object)value); }
        }

        public bool? vcn_display_results_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_display_results_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_results_flag, (object)value); }
        }

        public string vcn_display_results_flag_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_display_results_flag_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_display_results_flag_ult, (object)value); }
        }

        public string vcn_documentation
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_documentation); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_documentation, (object)value); }
        }

        public string vcn_example
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_example); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_example, (object)value); }
        }

        public string vcn_example_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_example_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_example_ult, (object)value); }
        }

        public decimal? vcn_id
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vcn_id); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_id, (object)value); }
        }

        public bool? vcn_influences_insert_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_influences_insert_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_influences_insert_flag, (object)value); }
        }

        public string vcn_label
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label, (object)value); }
        }

        public string vcn_label_heading
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_heading); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_heading, (object)value); }
        }

        public string vcn_label_heading_i18n
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_heading_i18n); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_heading_i18n, (object)value); }
        }

        public string vcn_label_heading_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_heading_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_heading_ult, (object)value); }
        }

        public string vcn_label_plural
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_plural); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_plural, (object)value); }
        }

        public string vcn_label_plural_full_i18n
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_plural_full_i18n); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_plural_full_i18n, (object)value); }
        }

        public string vcn_label_plural_full_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_plural_full_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_plural_full_ult, (object)value); }
        }

        public string vcn_label_plural_i18n
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_plural_i18n); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_plural_i18n, (object)value); }
        }

        public string vcn_label_plural_prefix
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_plural_prefix); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_plural_prefix, (object)value); }
        }

        public string vcn_label_plural_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_plural_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_plural_ult, (object)value); }
        }

        public string vcn_label_singular
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_singular); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_singular, (object)value); }
        }

        public string vcn_label_singular_full_i18n
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_singular_full_i18n); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_singular_full_i18n, (object)value); }
        }

        public string vcn_label_singular_full_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_singular_full_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_singular_full_ult, (object)value); }
        }

        public string vcn_label_singular_i18n
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_singular_i18n); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_singular_i18n, (object)value); }
        }

        public string vcn_label_singular_prefix
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_singular_prefix); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_singular_prefix, (object)value); }
        }

        public string vcn_label_singular_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_label_singular_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_label_singular_ult, (object)value); }
        }

        public string vcn_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_name); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_name, (object)value); }
        }

        public string vcn_name_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_name_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_name_ult, (object)value); }
        }

        public string vcn_nk
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_nk); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_nk, (object)value); }
        }

        public bool? vcn_nullable_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_nullable_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_nullable_flag, (object)value); }
        }

        public string vcn_nullable_flag_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_nullable_flag_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_nullable_flag_ult, (object)value); }
        }

        public string vcn_orig_system_group
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_orig_system_group); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_orig_system_group, (object)value); }
        }

        public string vcn_orig_system_reference
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_orig_system_reference); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_orig_system_reference, (object)value); }
        }

        public string vcn_select_clause
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_select_clause); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_select_clause, (object)value); }
        }

        public string vcn_session_created
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_session_created); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_session_created, (object)value); }
        }

        public string vcn_session_updated
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_session_updated); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_session_updated, (object)value); }
        }

        public bool? vcn_spell_check_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_spell_check_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_spell_check_flag, (object)value); }
        }

        public decimal? vcn_transaction_created
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vcn_transaction_created); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_transaction_created, (object)value); }
        }

        public decimal? vcn_transaction_updated
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vcn_transaction_updated); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_transaction_updated, (object)value); }
        }

        public string vcn_updated_by
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_updated_by); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_updated_by, (object)value); }
        }

        public string vcn_updated_in
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_updated_in); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_updated_in, (object)value); }
        }

        public bool? vcn_user_changeable_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.vcn_user_changeable_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_user_changeable_flag, (object)value); }
        }

        public string vcn_user_changeable_flag_ult
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vcn_user_changeable_flag_ult); }
            set { SetField(FenladexViewColumnsVFields.Current.vcn_user_changeable_flag_ult, (object)value); }
        }

        public string vet_additional_where_clause
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vet_additional_where_clause); }
            set { SetField(FenladexViewColumnsVFields.Current.vet_additional_where_clause, (object)value); }
        }

        public string vet_alias
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vet_alias); }
            set { SetField(FenladexViewColumnsVFields.Current.vet_alias, (object)value); }
        }

        public string vet_column_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vet_column_name); }
            set { SetField(FenladexViewColumnsVFields.Current.vet_column_name, (object)value); }
        }

        public decimal? vet_id
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vet_id); }
            set { SetField(FenladexViewColumnsVFields.Current.vet_id, (object)value); }
        }

        public string vet_joined_column_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vet_joined_column_name); }
            set { SetField(FenladexViewColumnsVFields.Current.vet_joined_column_name, (object)value); }
        }

        public string vet_ref_columns
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vet_ref_columns); }
            set { SetField(FenladexViewColumnsVFields.Current.vet_ref_columns, (object)value); }
        }

        public decimal? vet_seq
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.vet_seq); }
            set { SetField(FenladexViewColumnsVFields.Current.vet_seq, (object)value); }
        }

        public string vet_tbe_joined_code
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.vet_tbe_joined_code); }
            set { SetField(FenladexViewColumnsVFields.Current.vet_tbe_joined_code, (object)value); }
        }

        public string viw_additional_select_clause
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_additional_select_clause); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_additional_select_clause, (object)value); }
        }

        public string viw_additional_where_clause
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_additional_where_clause); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_additional_where_clause, (object)value); }
        }

        public string viw_code
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_code); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_code, (object)value); }
        }

        public bool? viw_create_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.viw_create_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_create_flag, (object)value); }
        }

        public string viw_definition
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_definition); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_definition, (object)value); }
        }

        public string viw_example
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_example); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_example, (object)value); }
        }

        public bool? viw_grant_delete_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.viw_grant_delete_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_grant_delete_flag, (object)value); }
        }

        public bool? viw_grant_insert_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.viw_grant_insert_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_grant_insert_flag, (object)value); }
        }

        public bool? viw_grant_select_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.viw_grant_select_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_grant_select_flag, (object)value); }
        }

        public bool? viw_grant_update_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.viw_grant_update_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_grant_update_flag, (object)value); }
        }

        public bool? viw_hard_coded_flag
        {
            get { return GetField<bool?>(FenladexViewColumnsVFields.Current.viw_hard_coded_flag); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_hard_coded_flag, (object)value); }
        }

        public decimal? viw_id
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.viw_id); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_id, (object)value); }
        }

        public string viw_label_plural
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_label_plural); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_label_plural, (object)value); }
        }

        public string viw_label_singular
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_label_singular); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_label_singular, (object)value); }
        }

        public string viw_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_name); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_name, (object)value); }
        }

        public string viw_order_by_clause
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_order_by_clause); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_order_by_clause, (object)value); }
        }

        public string viw_vet_code
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_vet_code); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_vet_code, (object)value); }
        }

        public string viw_vet_definition
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_vet_definition); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_vet_definition, (object)value); }
        }

        public string viw_vet_example
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_vet_example); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_vet_example, (object)value); }
        }

        public decimal? viw_vet_id
        {
            get { return GetField<decimal?>(FenladexViewColumnsVFields.Current.viw_vet_id); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_vet_id, (object)value); }
        }

        public string viw_vet_name
        {
            get { return GetField<string>(FenladexViewColumnsVFields.Current.viw_vet_name); }
            set { SetField(FenladexViewColumnsVFields.Current.viw_vet_name, (object)value); }
        }
    }
}
