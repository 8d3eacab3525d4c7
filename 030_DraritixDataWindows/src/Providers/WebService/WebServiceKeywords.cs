namespace Draritix.Data.Windows.Providers.WebService
{
    /// <summary>
    /// Keywords in communication with the web service.
    /// </summary>
    public static class WebServiceKeywords
    {
        /// <summary>
        /// id
        /// </summary>
        public const string ID = "id";

        /// <summary>
        /// name
        /// </summary>
        public const string NAME = "name";

        /// <summary>
        /// remotename
        /// </summary>
        public const string REMOTE_NAME = "remotename";

        /// <summary>
        /// comment
        /// </summary>
        public const string COMMENT = "comment";

        /// <summary>
        /// iuidsource
        /// </summary>
        public const string IUID_SOURCE = "iuidsource";

        /// <summary>
        /// description
        /// </summary>
        public const string DESCRIPTION = "description";

        /// <summary>
        /// short_description
        /// </summary>
        public const string SHORT_DESCRIPTION = "short_description";

        /// <summary>
        /// defaultUserLogonCode
        /// </summary>
        public const string DEFAULT_USER_LOGON_CODE = "defaultUserLogonCode";

        /// <summary>
        /// userLogonCodeMode
        /// </summary>
        public const string USER_LOGON_CODE_MODE = "userLogonCodeMode";

        /// <summary>
        /// defaultPassword
        /// </summary>
        public const string DEFAULT_PASSWORD = "defaultPassword";

        /// <summary>
        /// passwordMode
        /// </summary>
        public const string PASSWORD_MODE = "passwordMode";

        /// <summary>
        /// password
        /// </summary>
        public const string PASSWORD = "password";

        /// <summary>
        /// connection
        /// </summary>
        public const string DATABASE_FULL_NAME = "connection";

        /// <summary>
        /// hop
        /// </summary>
        public const string HOP = "hop";

        /// <summary>
        /// actionSql
        /// </summary>
        public const string ACTION_SQL = "actionSql";

        /// <summary>
        /// registerInteractions
        /// </summary>
        public const string REGISTER_INTERACTIONS = "registerInteractions";

        /// <summary>
        /// application
        /// </summary>
        public const string APPLICATION = "application";

        /// <summary>
        /// parameters
        /// </summary>
        public const string PARAMETERS = "parameters";

        /// <summary>
        /// callSafeNameOverrule
        /// </summary>
        public const string CALL_SAFE_NAME_OVERRULE = "callSafeNameOverrule";

        /// <summary>
        /// values
        /// </summary>
        public const string VALUES = "values";

        /// <summary>
        /// queryObject
        /// </summary>
        public const string QUERY_OBJECT = "queryObject";

        /// <summary>
        /// fetchSingle
        /// </summary>
        public const string FETCH_SINGLE = "fetchSingle";

        /// <summary>
        /// pagingSteps
        /// </summary>
        public const string PAGING_STEPS = "pagingSteps";

        /// <summary>
        /// fetchCount
        /// </summary>
        public const string FETCH_COUNT = "fetchCount";

        /// <summary>
        /// executionOptions
        /// </summary>
        public const string EXECUTION_OPTIONS = "executionOptions";

        /// <summary>
        /// fetchCountFirst
        /// </summary>
        public const string FETCH_COUNT_FIRST = "fetchCountFirst";

        /// <summary>
        /// applicationName
        /// </summary>
        public const string APPLICATION_NAME = "applicationName";

        /// <summary>
        /// currentVersion
        /// </summary>
        public const string CURRENT_VERSION = "currentVersion";

        /// <summary>
        /// installationFolder
        /// </summary>
        public const string INSTALLATION_FOLDER = "installationFolder";

        /// <summary>
        /// sortingOrder
        /// </summary>
        public const string SORTING_ORDER = "sortingOrder";

        /// <summary>
        /// passwordHint
        /// </summary>
        public const string PASSWORD_HINT = "passwordHint";

        /// <summary>
        /// passwordLabel
        /// </summary>
        public const string PASSWORD_LABEL = "passwordLabel";

        /// <summary>
        /// datacacheConnectionString
        /// </summary>
        public const string DATACACHE_CONNECTION_STRING = "datacacheConnectionString";

        /// <summary>
        /// encryptedDatacacheConnectionString
        /// </summary>
        public const string ENCRYPTED_DATACACHE_CONNECTION_STRING = "encryptedDatacacheConnectionString";

        /// <summary>
        /// iconResourceName16
        /// </summary>
        public const string ICON_RESOURCE_NAME_16 = "iconResourceName16";

        /// <summary>
        /// forceNative
        /// </summary>
        public const string FORCE_NATIVE = "forceNative";

        /// <summary>
        /// userLogonCodeHint
        /// </summary>
        public const string USER_LOGON_CODE_HINT = "userLogonCodeHint";

        /// <summary>
        /// userLogonCodeLabel
        /// </summary>
        public const string USER_LOGON_CODE_LABEL = "userLogonCodeLabel";

        /// <summary>
        /// transactionCompletion
        /// </summary>
        public const string TRANSACTION_COMPLETION = "transactionCompletion";

        /// <summary>
        /// entityFields
        /// </summary>
        public const string ENTITY_FIELDS = "entityFields";

        /// <summary>
        /// baseObject
        /// </summary>
        public const string BASE_OBJECT = "baseObject";

        /// <summary>
        /// dataContainerName
        /// </summary>
        public const string DATA_CONTAINER_NAME = "dataContainerName";

        /// <summary>
        /// entityName
        /// </summary>
        public const string ENTITY_NAME = "entityName";

        /// <summary>
        /// fieldName
        /// </summary>
        public const string FIELD_NAME = "fieldName";

        /// <summary>
        /// dotnetDataType
        /// </summary>
        public const string FIELD_DOTNET_DATA_TYPE = "dotnetDataType";

        /// <summary>
        /// databaseDataType
        /// </summary>
        public const string FIELD_DATABASE_DATA_TYPE = "databaseDataType";

        /// <summary>
        /// objectType
        /// </summary>
        public const string OBJECT_TYPE = "objectType";

        /// <summary>
        /// objectName
        /// </summary>
        public const string OBJECT_NAME = "objectName";

        /// <summary>
        /// objectSchema
        /// </summary>
        public const string OBJECT_SCHEMA = "objectSchema";

        /// <summary>
        /// objectCatalog
        /// </summary>
        public const string OBJECT_CATALOG = "objectCatalog";

        /// <summary>
        /// objectDescription
        /// </summary>
        public const string OBJECT_DESCRIPTION = "objectDescription";

        /// <summary>
        /// objectSafeName
        /// </summary>
        public const string OBJECT_SAFE_NAME = "objectSafeName";

        /// <summary>
        /// objectDocumentation
        /// </summary>
        public const string OBJECT_DOCUMENTATION = "objectDocumentation";

        /// <summary>
        /// objectLabelSingular
        /// </summary>
        public const string OBJECT_LABEL_SINGULAR = "objectLabelSingular";

        /// <summary>
        /// objectLabelPlural
        /// </summary>
        public const string OBJECT_LABEL_PLURAL = "objectLabelPlural";

        /// <summary>
        /// objectCreationDateUtc
        /// </summary>
        public const string OBJECT_CREATION_DATE_UTC = "objectCreationDateUtc";

        /// <summary>
        /// objectLastUpdateDateUtc
        /// </summary>
        public const string OBJECT_LAST_UPDATE_DATE_UTC = "objectLastUpdateDateUtc";

        /// <summary>
        /// objectEstimatedNumberOfRows
        /// </summary>
        public const string OBJECT_ESTIMATED_NUMBER_OF_ROWS = "objectEstimatedNumberOfRows";

        /// <summary>
        /// objectEstimatedSizeBytes
        /// </summary>
        public const string OBJECT_ESTIMATED_SIZE_BYTES = "objectEstimatedSizeBytes";

        /// <summary>
        /// objectCanSelect
        /// </summary>
        public const string OBJECT_CAN_SELECT = "objectCanSelect";

        /// <summary>
        /// objectCanInsert
        /// </summary>
        public const string OBJECT_CAN_INSERT = "objectCanInsert";

        /// <summary>
        /// objectCanUpdate
        /// </summary>
        public const string OBJECT_CAN_UPDATE = "objectCanUpdate";

        /// <summary>
        /// objectCanDelete
        /// </summary>
        public const string OBJECT_CAN_DELETE = "objectCanDelete";

        /// <summary>
        /// objectShortName
        /// </summary>
        public const string OBJECT_SHORT_NAME = "objectShortName";

        /// <summary>
        /// objectExample
        /// </summary>
        public const string OBJECT_EXAMPLE = "objectExample";

        /// <summary>
        /// objectValid
        /// </summary>
        public const string OBJECT_VALID = "objectValid";

        /// <summary>
        /// partitionSpecific
        /// </summary>        
        public const string OBJECT_PARTITION_SPECIFIC = "partitionSpecific";

        /// <summary>
        /// sqlPrefixParameter
        /// </summary>
        public const string SQL_PREFIX_PARAMETER = "sqlPrefixParameter";

        /// <summary>
        /// setPartitionMode
        /// </summary>
        public const string SET_PARTITION_MODE = "setPartitionMode";

        /// <summary>
        /// connectionProvider
        /// </summary>
        public const string ACTIVE_CONNECTION_PROVIDER_ULT = "connectionProvider";

        /// <summary>
        /// identifier
        /// </summary>
        public const string IDENTIFIER = "identifier";

        /// <summary>
        /// allow_standardize
        /// </summary>
        public const string ALLOW_STANDARDIZE = "allow_standardize";

        /// <summary>
        /// authentication_mode
        /// </summary>
        public const string AUTHENTICATION_MODE = "authentication_mode";

        /// <summary>
        /// userlogoncode
        /// </summary>
        public const string USER_LOGON_CODE = "userlogoncode";

        /// <summary>
        /// supports_ordering
        /// </summary>
        public const string SUPPORTS_ORDERING = "supports_ordering";

        /// <summary>
        /// supports_column_filtering
        /// </summary>
        public const string SUPPORTS_COLUMN_FILTERING = "supports_column_filtering";

        /// <summary>
        /// code
        /// </summary>
        public const string PARTITION_CODE = "code";

        /// <summary>
        /// codelist
        /// </summary>
        public const string PARTITION_CODE_LIST = "codelist";

        /// <summary>
        /// rollup
        /// </summary>
        public const string PARTITION_ROLLUP = "rollup";

        /// <summary>
        /// master_rollup
        /// </summary>
        public const string PARTITION_MASTER_ROLLUP = "master_rollup";

        /// <summary>
        /// name
        /// </summary>
        public const string PARTITION_NAME = "name";

        /// <summary>
        /// shortName
        /// </summary>
        public const string PARTITION_SHORT_NAME = "shortName";

        /// <summary>
        /// description
        /// </summary>
        public const string PARTITION_DESCRIPTION = "description";

        /// <summary>
        /// isselected
        /// </summary>
        public const string PARTITION_IS_SELECTED = "isselected";

        /// <summary>
        /// allowwrite
        /// </summary>
        public const string PARTITION_ALLOW_WRITE = "allowwrite";

        /// <summary>
        /// isselectedbydefault
        /// </summary>
        public const string PARTITION_IS_SELECTED_BY_DEFAULT = "isselectedbydefault";

        /// <summary>
        /// ownercompanycode
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_CODE = "ownercompanycode";

        /// <summary>
        /// ownercompanyid
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_ID = "ownercompanyid";

        /// <summary>
        /// ownercompanyguid
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_GUID = "ownercompanyguid";

        /// <summary>
        /// ownercompanyname
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_NAME = "ownercompanyname";

        /// <summary>
        /// ownercompanyvatnumber
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_VAT_NUMBER = "ownercompanyvatnumber";

        /// <summary>
        /// ownercompanycountry
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_COUNTRY = "ownercompanycountry";

        /// <summary>
        /// ownercompanycity
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_CITY = "ownercompanycity";

        /// <summary>
        /// ownercompanywebsite
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_WEB_SITE = "ownercompanywebsite";

        /// <summary>
        /// ownercompanyzipcode
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_ZIP_CODE = "ownercompanyzipcode";

        /// <summary>
        /// ownercompanyemailaddress
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_EMAIL_ADDRESS = "ownercompanyemailaddress";

        /// <summary>
        /// ownercompanycocnumber
        /// </summary>
        public const string PARTITION_OWNER_COMPANY_COC_NUMBER = "ownercompanycocnumber";

        /// <summary>
        /// isactive
        /// </summary>
        public const string PARTITION_IS_ACTIVE = "isactive";

        /// <summary>
        /// isarchived
        /// </summary>
        public const string PARTITION_IS_ARCHIVED = "isarchived";

        /// <summary>
        /// companyname
        /// </summary>
        public const string PARTITION_COMPANY_NAME = "companyname";

        /// <summary>
        /// companyaddress
        /// </summary>
        public const string PARTITION_COMPANY_ADDRESS = "companyaddress";

        /// <summary>
        /// companycity
        /// </summary>
        public const string PARTITION_COMPANY_CITY = "companycity";

        /// <summary>
        /// companyzipcode
        /// </summary>
        public const string PARTITION_COMPANY_ZIP_CODE = "companyzipcode";

        /// <summary>
        /// companycocnumber
        /// </summary>
        public const string PARTITION_COMPANY_COC_NUMBER = "companycocnumber";

        /// <summary>
        /// companyvatnumber
        /// </summary>
        public const string PARTITION_COMPANY_VAT_NUMBER = "companyvatnumber";

        /// <summary>
        /// companywebsite
        /// </summary>
        public const string PARTITION_COMPANY_WEB_SITE = "companywebsite";

        /// <summary>
        /// companyemailaddress
        /// </summary>
        public const string PARTITION_COMPANY_EMAIL_ADDRESS = "companyemailaddress";

        /// <summary>
        /// companyibannumber
        /// </summary>
        public const string PARTITION_COMPANY_IBAN_NUMBER = "companyibannumber";

        /// <summary>
        /// companyrsinnumber
        /// </summary>
        public const string PARTITION_COMPANY_RSIN_NUMBER = "companyrsinnumber";

        /// <summary>
        /// companywagetaxnumber
        /// </summary>
        public const string PARTITION_COMPANY_WAGE_TAX_NUMBER = "companywagetaxnumber";

        /// <summary>
        /// companytwitteraccount
        /// </summary>
        public const string PARTITION_COMPANY_TWITTER_ACCOUNT = "companytwitteraccount";

        /// <summary>
        /// companystate
        /// </summary>
        public const string PARTITION_COMPANY_STATE = "companystate";

        /// <summary>
        /// companycountry
        /// </summary>
        public const string PARTITION_COMPANY_COUNTRY = "companycountry";

        /// <summary>
        /// companyphone
        /// </summary>
        public const string PARTITION_COMPANY_PHONE = "companyphone";

        /// <summary>
        /// created
        /// </summary>
        public const string PARTITION_CREATED = "created";

        /// <summary>
        /// modified
        /// </summary>
        public const string PARTITION_MODIFIED = "modified";

        /// <summary>
        /// objectLabelList
        /// </summary>
        public const string LABEL_LIST = "objectLabelList";

        /// <summary>
        /// objectLabelList1
        /// </summary>
        public const string STATIC_AVERAGE_ACCESS_LATENCY_MS = "objectLabelList1";

        /// <summary>
        /// objectLabelList2
        /// </summary>
        public const string STATIC_AVERAGE_FULL_SCAN_ROWS_PER_MINUTE = "objectLabelList2";

        /// <summary>
        /// objectLabelList3
        /// </summary>
        public const string STATIC_AVERAGE_POINT_QUERY_ROWS_PER_MINUTE = "objectLabelList3";

        /// <summary>
        /// objectLabelList4
        /// </summary>
        public const string STATIC_AVERAGE_ROWS_PER_MINUTE = "objectLabelList4";

        /// <summary>
        /// part_label_singular
        /// </summary>
        public const string PARTITIONS_LABEL_SINGULAR = "part_label_singular";

        /// <summary>
        /// part_label_plural
        /// </summary>
        public const string PARTITIONS_LABEL_PLURAL = "part_label_plural";

        /// <summary>
        /// part_rollup_label
        /// </summary>
        public const string PARTITIONS_ROLLUP_LABEL = "part_rollup_label";

        /// <summary>
        /// part_master_rollup_label
        /// </summary>
        public const string PARTITIONS_MASTER_ROLLUP_LABEL = "part_master_rollup_label";

        /// <summary>
        /// action
        /// </summary>
        public const string ACTION = "action";

        /// <summary>
        /// token
        /// </summary>
        public const string TOKEN = "token";

        /// <summary>
        /// provider
        /// </summary>
        public const string PROVIDER = "provider";

        /// <summary>
        /// supports_no_active_partitions
        /// </summary>
        public const string PARTITIONS_SUPPORTS_NO_ACTIVE_PARTITIONS = "supports_no_active_partitions";

        /// <summary>
        /// supports_partitions
        /// </summary>
        public const string PARTITIONS_SUPPORTS_PARTITIONS = "supports_partitions";

        /// <summary>
        /// supports_multiple_active_partitions
        /// </summary>
        public const string PARTITIONS_SUPPORTS_MULTIPLE_ACTIVE_PARTITIONS = "supports_multiple_active_partitions";

        /// <summary>
        /// default_partitions
        /// </summary>
        public const string PARTITIONS_DEFAULT_PARTITIONS = "default_partitions";
    
        /// <summary>
        /// function
        /// </summary>
        public const string FUNCTION = "function";

        /// <summary>
        /// arguments
        /// </summary>
        public const string ARGUMENTS = "arguments";

        /// <summary>
        /// field
        /// </summary>
        public const string ENTITY_FIELD = "field";

        /// <summary>
        /// identifiedBy
        /// </summary>
        public const string IDENTIFIED_BY = "identifiedBy";

        /// <summary>
        /// attachTo
        /// </summary>
        public const string ATTACH_TO = "attachTo";

        /// <summary>
        /// client_side_cacheable
        /// </summary>
        public const string CLIENT_SIDE_CACHEABLE = "client_side_cacheable";

        /// <summary>
        /// catalog_name
        /// </summary>
        public const string CATALOG_NAME = "catalog_name";

        /// <summary>
        /// schema_name
        /// </summary>
        public const string SCHEMA_NAME = "schema_name";

        /// <summary>
        /// table_name
        /// </summary>
        public const string TABLE_NAME = "table_name";

        /// <summary>
        /// raise_error_if_not_found
        /// </summary>
        public const string RAISE_ERROR_IF_NOT_FOUND = "raise_error_if_not_found";

        /// <summary>
        /// row_type
        /// </summary>
        public const string ROW_TYPE = "row_type";

        /// <summary>
        /// Database
        /// </summary>
        public const string DATABASE = "database";

        /// <summary>
        /// DataContainer
        /// </summary>
        public const string DATA_CONTAINER = "data_container";
    }
}
