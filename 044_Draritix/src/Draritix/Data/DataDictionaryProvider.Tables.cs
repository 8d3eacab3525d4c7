namespace Draritix.Data;

/// <summary>
/// Names of the tables of the data dictionary in upper case, as statements address them case-insensitively.
/// </summary>
public partial class DataDictionaryProvider
{
    /// <summary>Upper-case name of the table AUDITEVENTS.</summary>
    internal const string DD_AUDIT_EVENTS_UC = "AUDITEVENTS";

    /// <summary>Upper-case name of DmlRowFailures, named by the runtime setting of the failed rows kept.</summary>
    internal const string DD_DML_ROW_FAILURES_UC = "DMLROWFAILURES";

    /// <summary>Upper-case name of the table JSONRECORDTYPES.</summary>
    internal const string DD_JSON_RECORD_TYPES_UC = "JSONRECORDTYPES";

    /// <summary>Upper-case name of the table JSONRECORDTYPECOLUMNS.</summary>
    internal const string DD_JSON_RECORD_TYPE_COLUMNS_UC = "JSONRECORDTYPECOLUMNS";

    /// <summary>Upper-case name of the name the performance measurement skips as its own table.</summary>
    internal const string DD_PERFORMANCE_MEASUREMENTS_LIVE_UC = "DD_PERFORMANCE_MEASUREMENTS_LIVE";

    /// <summary>Upper-case name of the table SESSIONGALVODOR.</summary>
    internal const string DD_SESSION_GALVODOR_UC = "SESSIONGALVODOR";

    /// <summary>Upper-case name of the table SESSIONROWSCHANGED.</summary>
    internal const string DD_SESSION_ROWS_CHANGED_UC = "SESSIONROWSCHANGED";

    /// <summary>Upper-case name of the table SYSTEMANONYMIZATIONMAPS.</summary>
    internal const string DD_SYSTEM_ANONYMIZATION_MAPS_UC = "SYSTEMANONYMIZATIONMAPS";

    /// <summary>Upper-case name of the table SYSTEMANONYMIZATIONMAPVALUES.</summary>
    internal const string DD_SYSTEM_ANONYMIZATION_MAP_VALUES_UC = "SYSTEMANONYMIZATIONMAPVALUES";

    /// <summary>Upper-case name of the table SYSTEMANONYMIZATIONPREDEFINEDMAPS.</summary>
    internal const string DD_SYSTEM_ANONYMIZATION_PREDEFINED_MAPS_UC = "SYSTEMANONYMIZATIONPREDEFINEDMAPS";

    /// <summary>Upper-case name of the table SYSTEMCATALOGS.</summary>
    internal const string DD_SYSTEM_CATALOGS_UC = "SYSTEMCATALOGS";

    /// <summary>Upper-case name of the table SYSTEMCOUNTRIES.</summary>
    internal const string DD_SYSTEM_COUNTRIES_UC = "SYSTEMCOUNTRIES";

    /// <summary>Upper-case name of the table SYSTEMDATABASES.</summary>
    internal const string DD_SYSTEM_DATABASES_UC = "SYSTEMDATABASES";

    /// <summary>Upper-case name of the table SYSTEMDATACONTAINERS.</summary>
    internal const string DD_SYSTEM_DATA_CONTAINERS_UC = "SYSTEMDATACONTAINERS";

    /// <summary>Upper-case name of the table SYSTEMDATACONTAINERATTRIBUTES.</summary>
    internal const string DD_SYSTEM_DATA_CONTAINER_ATTRIBUTES_UC = "SYSTEMDATACONTAINERATTRIBUTES";

    /// <summary>Upper-case name of the table SYSTEMDATACONTAINERHTTPCACHECONTENTS.</summary>
    internal const string DD_SYSTEM_DATA_CONTAINER_HTTP_CACHE_CONTENTS_UC = "SYSTEMDATACONTAINERHTTPCACHECONTENTS";

    /// <summary>Upper-case name of the table SYSTEMDATACONTAINERMESSAGES.</summary>
    internal const string DD_SYSTEM_DATA_CONTAINER_MESSAGES_UC = "SYSTEMDATACONTAINERMESSAGES";

    /// <summary>Upper-case name of the table SYSTEMDATACONTAINERPROPERTIES.</summary>
    internal const string DD_SYSTEM_DATA_CONTAINER_PROPERTIES_UC = "SYSTEMDATACONTAINERPROPERTIES";

    /// <summary>Upper-case name of the table SYSTEMDATACONTAINERRESERVEDWORDS.</summary>
    internal const string DD_SYSTEM_DATA_CONTAINER_RESERVED_WORDS_UC = "SYSTEMDATACONTAINERRESERVEDWORDS";

    /// <summary>Upper-case name of the table SYSTEMDATACONTAINERSLOTBASEDRATELIMITERS.</summary>
    internal const string DD_SYSTEM_DATA_CONTAINER_SLOT_BASED_RATE_LIMITERS_UC = "SYSTEMDATACONTAINERSLOTBASEDRATELIMITERS";

    /// <summary>Upper-case name of the table SYSTEMDATACONTAINERSLOTBASEDRATELIMITERSLOTS.</summary>
    internal const string DD_SYSTEM_DATA_CONTAINER_SLOT_BASED_RATE_LIMITER_SLOTS_UC = "SYSTEMDATACONTAINERSLOTBASEDRATELIMITERSLOTS";

    /// <summary>Upper-case name of the table SYSTEMDOMAINS.</summary>
    internal const string DD_SYSTEM_DOMAINS_UC = "SYSTEMDOMAINS";

    /// <summary>Upper-case name of the table SYSTEMDOMAINVALUES.</summary>
    internal const string DD_SYSTEM_DOMAIN_VALUES_UC = "SYSTEMDOMAINVALUES";

    /// <summary>Upper-case name of the table SYSTEMFILTERTOTABLEFUNCTIONPARAMETERS.</summary>
    internal const string DD_SYSTEM_FILTER_TO_TABLE_FUNCTION_PARAMETERS_UC = "SYSTEMFILTERTOTABLEFUNCTIONPARAMETERS";

    /// <summary>Upper-case name of the table SYSTEMFUNCTIONS.</summary>
    internal const string DD_SYSTEM_FUNCTIONS_UC = "SYSTEMFUNCTIONS";

    /// <summary>Upper-case name of the table SYSTEMGLOSSARIES.</summary>
    internal const string DD_SYSTEM_GLOSSARIES_UC = "SYSTEMGLOSSARIES";

    /// <summary>Upper-case name of the table SYSTEMGLOSSARYTERMS.</summary>
    internal const string DD_SYSTEM_GLOSSARY_TERMS_UC = "SYSTEMGLOSSARYTERMS";

    /// <summary>Upper-case name of the table SYSTEMGLOSSARYTERMTRANSLATIONS.</summary>
    internal const string DD_SYSTEM_GLOSSARY_TERM_TRANSLATIONS_UC = "SYSTEMGLOSSARYTERMTRANSLATIONS";

    /// <summary>Upper-case name of the table SYSTEMLANGUAGES.</summary>
    internal const string DD_SYSTEM_LANGUAGES_UC = "SYSTEMLANGUAGES";

    /// <summary>Upper-case name of the table SYSTEMLICENSES.</summary>
    internal const string DD_SYSTEM_LICENSES_UC = "SYSTEMLICENSES";

    /// <summary>Upper-case name of the table SYSTEMLICENSEMODULES.</summary>
    internal const string DD_SYSTEM_LICENSE_MODULES_UC = "SYSTEMLICENSEMODULES";

    /// <summary>Upper-case name of the table SYSTEMLOCKS.</summary>
    internal const string DD_SYSTEM_LOCKS_UC = "SYSTEMLOCKS";

    /// <summary>Upper-case name of the table SYSTEMLOGGINGMESSAGECOUNTERSTATISTICS.</summary>
    internal const string DD_SYSTEM_LOGGING_MESSAGE_COUNTER_STATISTICS_UC = "SYSTEMLOGGINGMESSAGECOUNTERSTATISTICS";

    /// <summary>Upper-case name of the table SYSTEMMANAGEDFILES.</summary>
    internal const string DD_SYSTEM_MANAGED_FILES_UC = "SYSTEMMANAGEDFILES";

    /// <summary>Upper-case name of the table SYSTEMMANAGEDFILEACTIONS.</summary>
    internal const string DD_SYSTEM_MANAGED_FILE_ACTIONS_UC = "SYSTEMMANAGEDFILEACTIONS";

    /// <summary>Upper-case name of the table SYSTEMOAUTHFLOWEVENTS.</summary>
    internal const string DD_SYSTEM_OAUTH_FLOW_EVENTS_UC = "SYSTEMOAUTHFLOWEVENTS";

    /// <summary>Upper-case name of the table SYSTEMPACKAGES.</summary>
    internal const string DD_SYSTEM_PACKAGES_UC = "SYSTEMPACKAGES";

    /// <summary>Upper-case name of the table SYSTEMPACKAGEFUNCTIONS.</summary>
    internal const string DD_SYSTEM_PACKAGE_FUNCTIONS_UC = "SYSTEMPACKAGEFUNCTIONS";

    /// <summary>Upper-case name of the table SYSTEMPACKAGEFUNCTIONARGUMENTS.</summary>
    internal const string DD_SYSTEM_PACKAGE_FUNCTION_ARGUMENTS_UC = "SYSTEMPACKAGEFUNCTIONARGUMENTS";

    /// <summary>Upper-case name of the view SystemPartitions@datadictionary that 021 ExactOnlineRestProvider queries.</summary>
    internal const string DD_SYSTEM_PARTITIONS_UC = "SYSTEMPARTITIONS";

    /// <summary>Upper-case name of the table SYSTEMPARTITIONSTATISTICS.</summary>
    internal const string DD_SYSTEM_PARTITION_STATISTICS_UC = "SYSTEMPARTITIONSTATISTICS";

    /// <summary>Upper-case name of the table SYSTEMPARTITIONTAGS.</summary>
    internal const string DD_SYSTEM_PARTITION_TAGS_UC = "SYSTEMPARTITIONTAGS";

    /// <summary>Upper-case name of SystemPreemptiveLoadingPartitions, named in the description of the candidates view.</summary>
    internal const string DD_SYSTEM_PREEMPTIVE_LOADING_PARTITIONS_UC = "SYSTEMPREEMPTIVELOADINGPARTITIONS";

    /// <summary>Upper-case name of the table SYSTEMPREEMPTIVELOADCANDIDATES.</summary>
    internal const string DD_SYSTEM_PREEMPTIVE_LOAD_CANDIDATES_UC = "SYSTEMPREEMPTIVELOADCANDIDATES";

    /// <summary>Upper-case name of the table SYSTEMPREEMPTIVELOADHINTS.</summary>
    internal const string DD_SYSTEM_PREEMPTIVE_LOAD_HINTS_UC = "SYSTEMPREEMPTIVELOADHINTS";

    /// <summary>Upper-case name of the table SYSTEMPROPERTIES.</summary>
    internal const string DD_SYSTEM_PROPERTIES_UC = "SYSTEMPROPERTIES";

    /// <summary>Upper-case name of the table SYSTEMPROVIDERSACTIVE.</summary>
    internal const string DD_SYSTEM_PROVIDERS_ACTIVE_UC = "SYSTEMPROVIDERSACTIVE";

    /// <summary>Upper-case name of the table SYSTEMPROVIDERS.</summary>
    internal const string DD_SYSTEM_PROVIDERS_UC = "SYSTEMPROVIDERS";

    /// <summary>Upper-case name of the table SYSTEMPROVIDERATTRIBUTES.</summary>
    internal const string DD_SYSTEM_PROVIDER_ATTRIBUTES_UC = "SYSTEMPROVIDERATTRIBUTES";

    /// <summary>Upper-case name of the table SYSTEMPROVIDERGLOSSARYTERMS.</summary>
    internal const string DD_SYSTEM_PROVIDER_GLOSSARY_TERMS_UC = "SYSTEMPROVIDERGLOSSARYTERMS";

    /// <summary>Upper-case name of the table SYSTEMPROVIDERSAMPLEQUERIES.</summary>
    internal const string DD_SYSTEM_PROVIDER_SAMPLE_QUERIES_UC = "SYSTEMPROVIDERSAMPLEQUERIES";

    /// <summary>Upper-case name of SystemPSqlAtomics, named by the documentation of dbms_atomic.</summary>
    internal const string DD_SYSTEM_PSQL_ATOMICS_UC = "SYSTEMPSQLATOMICS";

    /// <summary>Upper-case name of SystemPSqlLocks, named by the documentation of dbms_lock.</summary>
    internal const string DD_SYSTEM_PSQL_LOCKS_UC = "SYSTEMPSQLLOCKS";

    /// <summary>Upper-case name of the table SYSTEMRECENTLOGGINGMESSAGES.</summary>
    internal const string DD_SYSTEM_RECENT_LOGGING_MESSAGES_UC = "SYSTEMRECENTLOGGINGMESSAGES";

    /// <summary>Upper-case name of SystemRelationAnalysisRelations, named by the documentation of dbms_relation_analysis.</summary>
    internal const string DD_SYSTEM_RELATION_ANALYSIS_RELATIONS_UC = "SYSTEMRELATIONANALYSISRELATIONS";

    /// <summary>Upper-case name of the table SYSTEMRELATIONANALYSISTABLES.</summary>
    internal const string DD_SYSTEM_RELATION_ANALYSIS_TABLES_UC = "SYSTEMRELATIONANALYSISTABLES";

    /// <summary>Upper-case name of the table SYSTEMSCHEMAS.</summary>
    internal const string DD_SYSTEM_SCHEMAS_UC = "SYSTEMSCHEMAS";

    /// <summary>Upper-case name of the table SYSTEMSQLAREA.</summary>
    internal const string DD_SYSTEM_SQL_AREA_UC = "SYSTEMSQLAREA";

    /// <summary>Upper-case name of the table SYSTEMSQLEXECUTIONS.</summary>
    internal const string DD_SYSTEM_SQL_EXECUTIONS_UC = "SYSTEMSQLEXECUTIONS";

    /// <summary>Upper-case name of the table SYSTEMSQLEXECUTIONSLEEPS.</summary>
    internal const string DD_SYSTEM_SQL_EXECUTION_SLEEPS_UC = "SYSTEMSQLEXECUTIONSLEEPS";

    /// <summary>Upper-case name of the table SYSTEMSQLEXECUTIONSTEPS.</summary>
    internal const string DD_SYSTEM_SQL_EXECUTION_STEPS_UC = "SYSTEMSQLEXECUTIONSTEPS";

    /// <summary>Upper-case name of the table SYSTEMSQLPRECOMPILEDEXPRESSIONS.</summary>
    internal const string DD_SYSTEM_SQL_PRECOMPILED_EXPRESSIONS_UC = "SYSTEMSQLPRECOMPILEDEXPRESSIONS";

    /// <summary>Upper-case name of the table SYSTEMTABLES.</summary>
    internal const string DD_SYSTEM_TABLES_UC = "SYSTEMTABLES";

    /// <summary>Upper-case name of the table SYSTEMTABLECOLUMNSLIVE.</summary>
    internal const string DD_SYSTEM_TABLE_COLUMNS_LIVE_UC = "SYSTEMTABLECOLUMNSLIVE";

    /// <summary>Upper-case name of the table SYSTEMTABLECOLUMNS.</summary>
    internal const string DD_SYSTEM_TABLE_COLUMNS_UC = "SYSTEMTABLECOLUMNS";

    /// <summary>Upper-case name of the table SYSTEMTABLEFOREIGNKEYS.</summary>
    internal const string DD_SYSTEM_TABLE_FOREIGN_KEYS_UC = "SYSTEMTABLEFOREIGNKEYS";

    /// <summary>Upper-case name of the table SYSTEMTABLEFUNCTIONPARAMETERSLIVE.</summary>
    internal const string DD_SYSTEM_TABLE_FUNCTION_PARAMETERS_LIVE_UC = "SYSTEMTABLEFUNCTIONPARAMETERSLIVE";

    /// <summary>Upper-case name of the table SYSTEMTABLEFUNCTIONPARAMETERS.</summary>
    internal const string DD_SYSTEM_TABLE_FUNCTION_PARAMETERS_UC = "SYSTEMTABLEFUNCTIONPARAMETERS";

    /// <summary>Upper-case name of the table SYSTEMTABLEKEYS.</summary>
    internal const string DD_SYSTEM_TABLE_KEYS_UC = "SYSTEMTABLEKEYS";

    /// <summary>Upper-case name of the table SYSTEMTIMEZONES.</summary>
    internal const string DD_SYSTEM_TIMEZONES_UC = "SYSTEMTIMEZONES";

    /// <summary>Upper-case name of the table SYSTEMTRANSLATIONS.</summary>
    internal const string DD_SYSTEM_TRANSLATIONS_UC = "SYSTEMTRANSLATIONS";

    /// <summary>Upper-case name of the table SYSTEMUSERS.</summary>
    internal const string DD_SYSTEM_USERS_UC = "SYSTEMUSERS";

    /// <summary>Upper-case name of the table SYSTEMUTCOFFSETS.</summary>
    internal const string DD_SYSTEM_UTC_OFFSETS_UC = "SYSTEMUTCOFFSETS";

    /// <summary>Upper-case name of the table SYSTEMVIEWS.</summary>
    internal const string DD_SYSTEM_VIEWS_UC = "SYSTEMVIEWS";

    /// <summary>Upper-case name of the table USERMESSAGES.</summary>
    internal const string DD_USER_MESSAGES_UC = "USERMESSAGES";

    /// <summary>Upper-case name of the table USERSETTINGS.</summary>
    internal const string DD_USER_SETTINGS_UC = "USERSETTINGS";
}
