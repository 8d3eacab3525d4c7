/*
 * Supplies column definitions for the table names this Exact Online XML provider handles itself,
 * beyond what the base provider resolves. The single override compares the object name of the
 * requested table without regard to case. It then either declares a fixed column list through
 * AddField, or takes columns from the XML schema of one or two existing API objects by way of
 * GetDataContainerMetadata, GetXmlSchema and GetFieldsForCollectionType. A ref idCounter numbers
 * the columns added here, so ids continue from whatever value the caller passes in. Names that
 * match no branch go to the base class. Any exception has the table name and the counter attached
 * before it is rethrown.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using System.Xml.Schema;
using System.Data.Common;
using System.Net.Http;
using System.Text.Json;
using Newtonsoft.Json;


namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Database provider for the Exact Online XML API over HTTP.
    /// </summary>
    public partial class ExactOnlineXmlProvider
        : XmlProviderFromHttpBase
    {

        /// <summary>
        /// Returns true with a filled column collection when the requested table is one of the
        /// names handled here; for any other name the base class decides. Every column added
        /// through AddField reads and advances idCounter, so the caller's next id follows the last
        /// one used here. For example, entering with 10 for GLAccountClassificationRelations gives
        /// its seven columns ids 10 through 16 and leaves the counter at 17. NotNullWhen(true)
        /// promises callers that result is set on every true return, and each branch below assigns
        /// it before returning true.
        /// </summary>
        protected override bool GetFieldsForAddedApplicationTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string requestedTableFullQualifiedName, ref int idCounter, [NotNullWhen(true)] out XmlDatabaseColumnDefinitionCollection result)
        {
            // The try wraps both the branches here and the base call, so every failure path gets
            // the diagnostic data added in the catch below.
            try
            {
                // Only the parsed ObjectName is compared below; other parts of the qualified name
                // play no role in choosing a branch. Every comparison uses OrdinalIgnoreCase, so
                // "uploadxmltopics" selects the same branch as "UploadXMLTopics".
                var reqObjectSpecification = ObjectSpecification.Parse(owner, executionOptions, requestedTableFullQualifiedName);

                // Fixed list of seven columns describing a classification within a reporting
                // scheme together with its parent; nothing is looked up from API metadata in this
                // branch.
                if (String.Equals(reqObjectSpecification.ObjectName, "GLAccountClassificationRelations", StringComparison.OrdinalIgnoreCase))
                {
                    // A new collection is created on each call in this branch, and every column
                    // below is added to it in declaration order.
                    result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions, null);

                    // The id comes from idCounter++, so this first column takes the counter's
                    // incoming value and each later column takes the next value in call order. The
                    // label is given as a {res:…} reference rather than literal text, while the
                    // documentation is plain English.
                    result.AddField(owner, executionOptions, idCounter++, "SCHEME_CODE_ATTR", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_scheme_code}"
                        , documentation: "Code of the reporting scheme."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "SCHEME_DESCRIPTION", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_scheme_description}"
                        , documentation: "Description of the reporting scheme."
                        , nullable: false
                    );

                    // Depth is declared as int32 with precision 2 and scale 0, a whole number of
                    // at most two digits, so 0 through 99 fit while a depth of 100 would exceed
                    // the declared precision.
                    result.AddField(owner, executionOptions, idCounter++, "CLASSIFICATION_DEPTH", "int32", "number", null, XmlTypeCode.Integer
                        , maxLength: null
                        , scale: 0
                        , precision: 2
                        , labelSingular: "{res:fenladex_eol_depth}"
                        , documentation: "Depth."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "CODE_ATTR", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_code}"
                        , documentation: "Code of the classification."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DESCRIPTION", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_description}"
                        , documentation: "Description of the classification."
                        , nullable: false
                    );

                    // The parent code and description are the only nullable columns of this table,
                    // so a row may carry no parent values at all.
                    result.AddField(owner, executionOptions, idCounter++, "PARENT_CODE_ATTR", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_parent_code}"
                        , documentation: "Code of the parent classification."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "PARENT_DESCRIPTION", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_parent_description}"
                        , documentation: "Description of the parent classification."
                        , nullable: true
                    );

                    // Returning true tells the caller the name was handled; result was assigned
                    // above, meeting the NotNullWhen(true) contract.
                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "GLClassificationMemberClassifications", StringComparison.OrdinalIgnoreCase))
                {
                    // Fixed list of seven columns pairing a classification (scheme, code, depth)
                    // with a child classification; CHILD_DEPTH, DEPTH_DISTANCE and DIRECT_CHILD
                    // describe the child and how far it lies below the master classification.
                    result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions, null);

                    result.AddField(owner, executionOptions, idCounter++, "SCHEME_CODE_ATTR", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_scheme_code}"
                        , documentation: "Code of the reporting scheme."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "CODE_ATTR", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_code}"
                        , documentation: "Code of the classification."
                        , nullable: false
                    );

                    // CLASSIFICATION_DEPTH is declared third here but second in
                    // GLAccountClassificationRelations, so the same column name gets a different
                    // position and relative id in the two tables.
                    result.AddField(owner, executionOptions, idCounter++, "CLASSIFICATION_DEPTH", "int32", "number", null, XmlTypeCode.Integer
                        , maxLength: null
                        , scale: 0
                        , precision: 2
                        , labelSingular: "{res:fenladex_eol_depth}"
                        , documentation: "Depth."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "CHILD_CODE_ATTR", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_child_code}"
                        , documentation: "Child classification."
                        , nullable: false
                    );

                    // CHILD_DEPTH and DEPTH_DISTANCE use the same two-digit integer shape as
                    // CLASSIFICATION_DEPTH: int32 with precision 2 and scale 0, so values up to
                    // 99.
                    result.AddField(owner, executionOptions, idCounter++, "CHILD_DEPTH", "int32", "number", null, XmlTypeCode.Integer
                        , maxLength: null
                        , scale: 0
                        , precision: 2
                        , labelSingular: "{res:fenladex_eol_child_depth}"
                        , documentation: "Child depth."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DEPTH_DISTANCE", "int32", "number", null, XmlTypeCode.Integer
                        , maxLength: null
                        , scale: 0
                        , precision: 2
                        , labelSingular: "{res:fenladex_eol_depth_distance}"
                        , documentation: "Distance in levels."
                        , nullable: false
                    );

                    // Booleans are declared with the type pair boolean and char and
                    // XmlTypeCode.Boolean, and every boolean column in this file follows the same
                    // pattern.
                    result.AddField(owner, executionOptions, idCounter++, "DIRECT_CHILD", "boolean", "char", null, XmlTypeCode.Boolean
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_direct_child}"
                        , documentation: "Is classification a direct child of master classification?"
                        , nullable: false
                    );

                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "TimeTransactionsExtended", StringComparison.OrdinalIgnoreCase))
                {
                    // The column list is assembled from two API objects appended into the same
                    // result: TimeTransactions first, then EmploymentOrganizations. No column is
                    // declared literally in this branch.
                    result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions, null);

                    // All TimeTransaction fields.
                    var ttObjectDefinition =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                            .GetObjectDefinitionByName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "TimeTransactions"
                            ) as XmlObjectDefinition;

                    // The as cast yields null both when the lookup gives no definition and when it
                    // gives a definition of another type. Either case stops the build, because the
                    // schema steps below work on the cast value.
                    if (ttObjectDefinition == null)
                    {
                        // Each throw site in this method carries its own code, itgenexl215 through
                        // itgenexl218 for the extended tables. The code in a log therefore
                        // identifies which lookup failed, even though the messages are identical.
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgenexl215",
                            "Object definition is not of the correct type."
                        );
                    }

                    {
                        // The inner braces scope xmlSchema and fields so the same names can be
                        // reused for the second object below. The TimeTransactions schema is
                        // fetched first and then turned into a column collection by
                        // GetFieldsForCollectionType.
                        var xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, ttObjectDefinition);

                        var fields = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, ttObjectDefinition);

                        // Hands the derived fields, the target result and the
                        // _initialTimeTransactionIgnoreFields list to the helper. idCounter goes
                        // by ref, so ids used in this call are consumed and the
                        // EmploymentOrganizations call continues numbering after them.
                        PatchIncorrectTimeTransactionFields(owner, executionOptions, result, fields, _initialTimeTransactionIgnoreFields, ref idCounter);
                    }

                    // The same lookup-and-check pattern, now for EmploymentOrganizations. It runs
                    // after the TimeTransactions part, so any columns it contributes come after
                    // those in both order and id.
                    var eoObjectDefinition =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                            .GetObjectDefinitionByName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "EmploymentOrganizations"
                            ) as XmlObjectDefinition;

                    // A failed cast here reports itgenexl216, which separates it from the
                    // TimeTransactions lookup above.
                    if (eoObjectDefinition == null)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgenexl216",
                            "Object definition is not of the correct type."
                        );
                    }

                    {
                        // A second schema and field collection, scoped to this block so it does
                        // not clash with the TimeTransactions variables.
                        var xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, eoObjectDefinition);

                        var fields = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, eoObjectDefinition);

                        // The same helper is applied with a different list,
                        // _fieldsEmploymentOrganization, and the same result and counter. The
                        // helper is used here for EmploymentOrganizations and below for
                        // ProjectPlanningLines, not only for TimeTransactions.
                        PatchIncorrectTimeTransactionFields(owner, executionOptions, result, fields, _fieldsEmploymentOrganization, ref idCounter);
                    }

                    // result has been assigned at the top of this branch, so returning true keeps
                    // the NotNullWhen contract even if the helper calls add nothing.
                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "ProjectPlanningLinesExtended", StringComparison.OrdinalIgnoreCase))
                {
                    // Built the same way as TimeTransactionsExtended, but starting from
                    // ProjectPlanningLines. It uses the _fieldsProjectPlanningLine and
                    // _fieldsProjectPlanningEmploymentOrganization lists, so the
                    // EmploymentOrganizations columns chosen here can differ from those chosen for
                    // TimeTransactionsExtended.
                    result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions, null);

                    // All ProjectPlanningLine fields.
                    var pplObjectDefinition =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                            .GetObjectDefinitionByName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "ProjectPlanningLines"
                            ) as XmlObjectDefinition;

                    // A failed cast of the ProjectPlanningLines definition reports itgenexl217.
                    if (pplObjectDefinition == null)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgenexl217",
                            "Object definition is not of the correct type."
                        );
                    }

                    {
                        // Scoped as in the TimeTransactions branch so the variable names can be
                        // reused for the second object.
                        var xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, pplObjectDefinition);

                        var fields = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, pplObjectDefinition);

                        // ProjectPlanningLines columns are added first, advancing idCounter by ref
                        // for the object that follows.
                        PatchIncorrectTimeTransactionFields(owner, executionOptions, result, fields, _fieldsProjectPlanningLine, ref idCounter);
                    }

                    // EmploymentOrganizations is looked up again here rather than shared with the
                    // TimeTransactionsExtended branch, since each call enters exactly one branch.
                    var eoObjectDefinition =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                            .GetObjectDefinitionByName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "EmploymentOrganizations"
                            ) as XmlObjectDefinition;

                    // A failed cast of the second lookup in this branch reports itgenexl218.
                    if (eoObjectDefinition == null)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgenexl218",
                            "Object definition is not of the correct type."
                        );
                    }

                    {
                        var xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, eoObjectDefinition);

                        var fields = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, eoObjectDefinition);

                        // The planning-specific list _fieldsProjectPlanningEmploymentOrganization
                        // selects the EmploymentOrganizations columns for this table.
                        PatchIncorrectTimeTransactionFields(owner, executionOptions, result, fields, _fieldsProjectPlanningEmploymentOrganization, ref idCounter);
                    }

                    // Both parts have been appended to the same result, in the order
                    // ProjectPlanningLines then EmploymentOrganizations.
                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "GLClassificationMemberAccounts", StringComparison.OrdinalIgnoreCase))
                {
                    // Fixed list of eight columns that combines classification data with General
                    // Ledger account data.
                    result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions, null);

                    result.AddField(owner, executionOptions, idCounter++, "SCHEME_CODE_ATTR", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_scheme_code}"
                        , documentation: "Code of the reporting scheme."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "CODE_ATTR", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_code}"
                        , documentation: "Code of the classification."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DESCRIPTION", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_description}"
                        , documentation: "Description of the classification."
                        , nullable: false
                    );

                    // Unlike the depth columns, the group is a plain int32 with no precision or
                    // scale, so it is not limited to two digits.
                    result.AddField(owner, executionOptions, idCounter++, "CLASSIFICATION_GROUP", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_group}"
                        , documentation: "Classification group. All GL accounts within a classification have the same group number."
                        , nullable: false
                    );

                    // Same two-digit depth shape as elsewhere. The named arguments are listed in a
                    // different order, which has no effect because C# binds them by name.
                    result.AddField(owner, executionOptions, idCounter++, "CLASSIFICATION_DEPTH", "int32", "number", null, XmlTypeCode.Integer
                        , scale: 0
                        , precision: 2
                        , maxLength: null, labelSingular: "{res:fenladex_eol_depth}"
                        , documentation: "Depth."
                        , nullable: false
                    );

                    // The three account columns are nullable, so a classification row may have no
                    // account values.
                    result.AddField(owner, executionOptions, idCounter++, "GLACCOUNT_CODE_ATTR", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_gl_account_code}"
                        , documentation: "General Ledger account code."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "GLACCOUNT_DESCRIPTION", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_gl_account_description}"
                        , documentation: "General Ledger account description."
                        , nullable: true
                    );

                    // maxLength 1 limits the balance type to a single character. It is the only
                    // length limit set on any column in this method; every other column passes
                    // maxLength: null.
                    result.AddField(owner, executionOptions, idCounter++, "GLACCOUNT_BALANCE_TYPE", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: 1
                        , scale: null, precision: null, labelSingular: "{res:fenladex_eol_gl_account_balance_type}"
                        , documentation: "General Ledger account balance type."
                        , nullable: true
                    );

                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "UploadXMLTopics", StringComparison.OrdinalIgnoreCase))
                {
                    // Fixed list of thirteen columns describing an XML upload request: the payload
                    // with its topic and division, origin references, and settings for
                    // fragmenting, delays, dry runs and failure handling.
                    result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions, null);

                    // TRANSACTION_ID is int64 and has the same name, type and label as the first
                    // column of UploadXMLTopicFragments.
                    result.AddField(owner, executionOptions, idCounter++, "TRANSACTION_ID", "int64", "int64", null, XmlTypeCode.Long
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_transaction_id}"
                        , documentation: "Incrementing ID of the transaction."
                        , nullable: false
                    );

                    // Topic and payload are non-nullable here, while the same columns are nullable
                    // in UploadXMLTopicFragments.
                    result.AddField(owner, executionOptions, idCounter++, "TOPIC", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_topic}"
                        , documentation: "Topic."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "PAYLOAD", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_payload}"
                        , documentation: "Payload."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_CODE", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_division}"
                        , documentation: "Division."
                        , nullable: false
                    );

                    // The two origin-system columns are the only nullable ones in this table.
                    result.AddField(owner, executionOptions, idCounter++, "ORIG_SYSTEM_REFERENCE", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_orig_system_reference}"
                        , documentation: "Original system reference."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "ORIG_SYSTEM_GROUP", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_orig_system_group}"
                        , documentation: "Original system group."
                        , nullable: true
                    );

                    // The flag and every fragment size and delay are declared non-nullable, so
                    // each row carries them even when FRAGMENT_PAYLOAD_FLAG is false.
                    result.AddField(owner, executionOptions, idCounter++, "FRAGMENT_PAYLOAD_FLAG", "boolean", "char", null, XmlTypeCode.Boolean
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_fragment_payload}"
                        , documentation: "Whether to fragment the payload when it exceeds the desired maximum size."
                        , nullable: false
                    );

                    // Two independent limits are declared, one counted in characters and one in
                    // elements (FRAGMENT_MAX_SIZE_ELEMENTS below), both as int32.
                    result.AddField(owner, executionOptions, idCounter++, "FRAGMENT_MAX_SIZE_CHARACTERS", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_fragment_max_size}"
                        , documentation: "Maximum fragment size when fragmenting."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "FRAGMENT_MAX_SIZE_ELEMENTS", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_fragment_max_size_elements}"
                        , documentation: "Maximum fragment size in elements when fragmenting."
                        , nullable: false
                    );

                    // Delays are int32 milliseconds, so the largest value, 2,147,483,647 ms, is
                    // about 24.8 days.
                    result.AddField(owner, executionOptions, idCounter++, "FRAGMENT_PRE_LOAD_DELAY_MS", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_fragment_pre_load_delay_ms}"
                        , documentation: "Delay in milliseconds before a fragment is loaded."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "FRAGMENT_POST_LOAD_DELAY_MS", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_fragment_post_load_delay_ms}"
                        , documentation: "Delay in milliseconds after a fragment is loaded."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DRY_RUN", "boolean", "char", null, XmlTypeCode.Boolean
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_dry_run}"
                        , documentation: "Whether to skip actual loading of the XML."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "FAIL_ON_ERROR", "boolean", "char", null, XmlTypeCode.Boolean
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_fail_on_error}"
                        , documentation: "Whether to raise an exception at the end of loading all fragments of a XML message when an error occurs during loading any fragment in that XML message."
                        , nullable: false
                    );

                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "UploadXMLTopicFragments", StringComparison.OrdinalIgnoreCase))
                {
                    // Fixed list of twenty columns, one row per fragment: identity within the
                    // transaction, the fragment payload and its size, outcome and errors, timing,
                    // a retry payload, and per-outcome counters.
                    result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions, null);

                    result.AddField(owner, executionOptions, idCounter++, "TRANSACTION_ID", "int64", "int64", null, XmlTypeCode.Long
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_transaction_id}"
                        , documentation: "Incrementing ID of the transaction."
                        , nullable: false
                    );

                    // FRAGMENT_NUMBER is int64 like TRANSACTION_ID; the two columns together
                    // locate a fragment within its transaction.
                    result.AddField(owner, executionOptions, idCounter++, "FRAGMENT_NUMBER", "int64", "int64", null, XmlTypeCode.Long
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_fragment_number}"
                        , documentation: "Number of fragment within transaction."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "TOPIC", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_topic}"
                        , documentation: "Topic."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "PAYLOAD", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_payload}"
                        , documentation: "Payload."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "PAYLOAD_NODE_COUNT", "int64", "int64", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_payload_node_count}"
                        , documentation: "Payload number of topic nodes."
                        , nullable: true
                    );

                    // Length is int32 and counted in characters, matching the unit of
                    // FRAGMENT_MAX_SIZE_CHARACTERS in UploadXMLTopics.
                    result.AddField(owner, executionOptions, idCounter++, "PAYLOAD_LENGTH", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_payload_length}"
                        , documentation: "Payload length in characters."
                        , nullable: true
                    );

                    // SUCCESSFUL is a required boolean, while the textual RESULT and RESULT_ERRORS
                    // beside it are nullable.
                    result.AddField(owner, executionOptions, idCounter++, "SUCCESSFUL", "boolean", "char", null, XmlTypeCode.Boolean
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_successful}"
                        , documentation: "Successful."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "RESULT", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_result}"
                        , documentation: "Result."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "RESULT_ERRORS", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_result_errors}"
                        , documentation: "Errors and warnings in result."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_CODE", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_division}"
                        , documentation: "Division."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "ORIG_SYSTEM_REFERENCE", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_orig_system_reference}"
                        , documentation: "Original system reference."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "ORIG_SYSTEM_GROUP", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_orig_system_group}"
                        , documentation: "Original system group."
                        , nullable: true
                    );

                    // Start and end times are nullable datetime columns, documented as UTC, so a
                    // fragment row can exist before either time is known.
                    result.AddField(owner, executionOptions, idCounter++, "DATE_STARTED_UTC", "datetime", "datetime", null, XmlTypeCode.DateTime
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_date_started}"
                        , documentation: "Date and time at which the upload started (UTC)."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DATE_ENDED_UTC", "datetime", "datetime", null, XmlTypeCode.DateTime
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_date_ended}"
                        , documentation: "Date and time at which the upload ended (UTC)."
                        , nullable: true
                    );

                    // PAYLOAD_RETRY_FAILED is nullable text, so rows can exist without a retry
                    // payload.
                    result.AddField(owner, executionOptions, idCounter++, "PAYLOAD_RETRY_FAILED", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_payload_retry_failed}"
                        , documentation: "Payload to retry to load the failed elements.."
                        , nullable: true
                    );

                    // The five outcome counters are all non-nullable int64 columns: success,
                    // warning, normal error, no-access error and fatal error.
                    result.AddField(owner, executionOptions, idCounter++, "COUNT_SUCCESS", "int64", "int64", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_count_success}"
                        , documentation: "Number of successful uploads."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "COUNT_WARNING", "int64", "int64", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_count_warning}"
                        , documentation: "Number of uploads with a warning."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "COUNT_NORMAL_ERROR", "int64", "int64", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_count_error}"
                        , documentation: "Number of erroneous uploads."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "COUNT_NO_ACCESS_ERROR", "int64", "int64", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_count_no_access_error}"
                        , documentation: "Number of no-access erroneous uploads."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "COUNT_FATAL_ERROR", "int64", "int64", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_count_fatal_error}"
                        , documentation: "Number of uploads with a fatal error."
                        , nullable: false
                    );

                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "AllAdministrationCustomers", StringComparison.OrdinalIgnoreCase))
                {
                    // Fixed list of thirteen columns per customer: identity, code and name,
                    // division counts in total and by state, and the first division overall and
                    // for each state.
                    result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions, null);

                    // The guid type pair is combined with XmlTypeCode.String, so at the XML level
                    // the value is treated as text.
                    result.AddField(owner, executionOptions, idCounter++, "ID", "guid", "guid", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_id}"
                        , documentation: "Incrementing ID of the transaction."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "CODE", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_code}"
                        , documentation: "Code of customer in Exact Online division 1."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "NAME", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_name}"
                        , documentation: "Name."
                        , nullable: false
                    );

                    // The total division count is required, while the per-state counts that follow
                    // are nullable.
                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_CNT", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_number_of_divisions}"
                        , documentation: "Number of divisions of the customer."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_CNT_INACTIVE", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_number_of_inactive_divisions}"
                        , documentation: "Number of divisions of the customer."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_CNT_ACTIVE", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_number_of_active_divisions}"
                        , documentation: "Number of divisions of the customer."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_CNT_ARCHIVED", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_number_of_archived_divisions}"
                        , documentation: "Number of divisions of the customer."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_CNT_MAIN", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_number_of_main_divisions}"
                        , documentation: "Number of divisions of the customer."
                        , nullable: true
                    );

                    // The first division's code and description are required; the first inactive,
                    // active and archived divisions are nullable int32 values.
                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_FIRST_CODE", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_first_division_code}"
                        , documentation: "Number of first division of the customer."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_FIRST_DESCRIPTION", "string", "varchar2", null, XmlTypeCode.String
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_first_division_description}"
                        , documentation: "Name of first division of the customer."
                        , nullable: false
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_FIRST_INACTIVE", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_first_inactive_division}"
                        , documentation: "Number of first inactive division of the customer."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_FIRST_ACTIVE", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_first_active_division}"
                        , documentation: "Number of first active division of the customer."
                        , nullable: true
                    );

                    result.AddField(owner, executionOptions, idCounter++, "DIVISION_FIRST_ARCHIVED", "int32", "int32", null, XmlTypeCode.Integer
                        , maxLength: null, scale: null, precision: null, labelSingular: "{res:fenladex_eol_first_archived_division}"
                        , documentation: "Number of first archived division of the customer."
                        , nullable: true
                    );

                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "AllAdministrations", StringComparison.OrdinalIgnoreCase))
                {
                    // No columns are declared for AllAdministrations: they are taken from the
                    // schema of the OwnerAdministrations object, so both tables share one column
                    // set.
                    var objectDefinition =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                            .GetObjectDefinitionByName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "OwnerAdministrations"
                            ) as XmlObjectDefinition;

                    // A missing definition or one of another type reports itgenexl049 with a
                    // message naming the requested table.
                    if (objectDefinition == null)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgenexl049",
                            "Can not determine columns for AllAdministrations."
                        );
                    }

                    var xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, objectDefinition);

                    // result is the collection returned by GetFieldsForCollectionType as-is.
                    // idCounter is not passed to these calls, so it leaves this branch unchanged,
                    // and the same holds for the other All* branches below.
                    result = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, objectDefinition);

                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "AllAdministrationAssignedTypes", StringComparison.OrdinalIgnoreCase))
                {
                    // AllAdministrationAssignedTypes takes its columns from
                    // OwnerAdministrationAssignedTypes in the same way.
                    var objectDefinition =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                            .GetObjectDefinitionByName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "OwnerAdministrationAssignedTypes"
                            ) as XmlObjectDefinition;

                    // A failed lookup or cast reports itgenexl050.
                    if (objectDefinition == null)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgenexl050",
                            "Can not determine columns for AllAdministrationAssignedTypes."
                        );
                    }

                    var xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, objectDefinition);

                    // The schema-derived collection becomes the result directly; the counter is
                    // not advanced.
                    result = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, objectDefinition);

                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "AllUserAdministrations", StringComparison.OrdinalIgnoreCase))
                {
                    // AllUserAdministrations takes its columns from OwnerUserAdministrations.
                    var objectDefinition =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                            .GetObjectDefinitionByName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "OwnerUserAdministrations"
                            ) as XmlObjectDefinition;

                    // A failed lookup or cast reports itgenexl063.
                    if (objectDefinition == null)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgenexl063",
                            "Can not determine columns for AllUserAdministrations."
                        );
                    }

                    var xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, objectDefinition);

                    result = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, objectDefinition);

                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "AllUsers", StringComparison.OrdinalIgnoreCase))
                {
                    // AllUsers takes its columns from OwnerUsers.
                    var objectDefinition =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                            .GetObjectDefinitionByName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "OwnerUsers"
                            ) as XmlObjectDefinition;

                    // A failed lookup or cast reports itgenexl052.
                    if (objectDefinition == null)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgenexl052",
                            "Can not determine columns for AllUsers."
                        );
                    }

                    var xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, objectDefinition);

                    result = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, objectDefinition);

                    return true;
                }
                else if (String.Equals(reqObjectSpecification.ObjectName, "AllAdministrationClassifications", StringComparison.OrdinalIgnoreCase))
                {
                    // AllAdministrationClassifications takes its columns from
                    // OwnerAdministrationClassifications.
                    var objectDefinition =
                        GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                            .GetObjectDefinitionByName(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                "OwnerAdministrationClassifications"
                            ) as XmlObjectDefinition;

                    // A failed lookup or cast reports itgenexl051.
                    if (objectDefinition == null)
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgenexl051",
                            "Can not determine columns for AllAdministrationClassifications."
                        );
                    }

                    var xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, objectDefinition);

                    result = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, objectDefinition);

                    return true;
                }
                else
                {
                    // Any other name goes to the base class with the same ref counter and out
                    // result, so its true or false outcome and any ids it assigns pass straight
                    // back to the caller.
                    return base.GetFieldsForAddedApplicationTables(owner, executionOptions, sqlExecutionStep, requestedTableFullQualifiedName, ref idCounter, out result);
                }
            }
            catch (Exception ex)
            {
                // Before rethrowing, the requested table name is attached to ex.Data under the key
                // shown, so a failure can be traced to the table whose columns were being built.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-exactonline-added-fields-table-name", requestedTableFullQualifiedName);
                // The counter recorded is its value at the moment of failure. Compared with the
                // value the caller passed in, it shows how many ids were consumed before the
                // error; entering with 10 and failing at 13 means three columns were numbered.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, @"draritix-exactonline-added-fields-id-counter", idCounter);
                // throw; rethrows the same exception object, keeping its original stack trace
                // together with the data just added.
                throw;
            }
        }
    }
}
