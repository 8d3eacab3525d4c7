/*
 * Acts as a read-only connection data provider over a remote HTTP service that answers in XML.
 * Open copies the manager's credentials and logs in with a form POST, keeping the session cookies.
 * Table queries arrive as SQL text, and a regex splits that text into a table name, equality
 * filters and a field list. GetData turns those into a GET query string, caches the parsed XML per
 * URL and maps row nodes onto columns; the column names and types come from an embedded XML
 * schema, cached per lower-cased collection name. Initialize must run before Open, and Fetch,
 * PassthroughSqlActionTable and GetQueryMetadata fail until Open succeeds; transactions, writes,
 * scalars and action calls all return FeatureNotSupported.
 */
using Draritix.Configuration;
using Draritix.Data.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Text.RegularExpressions;
using System.IO;

namespace Draritix.Data
{
    /// <summary>
    /// Implementation of a Exact Online data provider.
    /// </summary>
    public class ExactOnlineProvider : IConnectionDataProvider
    {
        /// <summary>
        /// Column definitions per lower-cased collection name, filled only by
        /// GetFieldsForCollectionType and never cleared by this class. An empty list stored after a
        /// failed schema lookup is non-null, so later calls skip the rebuild and throw the same "no
        /// metadata" error again.
        /// </summary>
        private Dictionary<string, List<FieldDefinition>> fieldDefinitionCache;
        /// <summary>
        /// Parsed responses keyed by the full request URL, which includes the application key and
        /// every filter pair. Entries live as long as the instance, across Close and Open, so a
        /// repeated identical query is served from memory and never shows later server-side
        /// changes.
        /// </summary>
        private Dictionary<string, XmlDocument> resultCache;
        /// <summary>
        /// Backing field for Schema; it stays null until the first successful read of the embedded
        /// schema resource.
        /// </summary>
        private XmlSchema schema = null;

        /// <summary>
        /// Initializes a new instance of the ExactOnlineProvider class.
        /// </summary>
        public ExactOnlineProvider()
        {
            // Runs before any default is assigned, so an exception here stops construction with no
            // state set up.
            BuildValidator.ValidateAssemblyBuildStatus(this.GetType().Assembly);

            // These defaults hold unless Initialize supplies non-null "exactonlinebaseurl" or
            // "applicationkey" attributes.
            ExactOnlineBaseUrl = "https://start.exactonline.nl"; // Exact Online Start in the Netherlands.
            ApplicationKey = "2j1T3r7uZp5xDm2t";

            // Both caches belong to this instance, so reopening the same provider object keeps
            // earlier metadata and responses.
            fieldDefinitionCache = new Dictionary<string, List<FieldDefinition>>();
            resultCache = new Dictionary<string, XmlDocument>();
        }

        /// <summary>
        /// Set by Initialize and cleared by Uninitialize; Open and Close dereference it, so they
        /// need Initialize to have run first.
        /// </summary>
        private IProviderManager Manager { get; set; }

        private Dictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// Gate for every data call: set only after a successful Login in Open, and cleared by
        /// Close.
        /// </summary>
        private bool IsOpened { get; set; }

        private string ApplicationKey { get; set; }

        /// <summary>
        /// Copied from the manager in Open; Login posts it, and Fetch returns it as both columns of
        /// the user row.
        /// </summary>
        private string UserId { get; set; }

        /// <summary>
        /// Copied from the manager in Open and sent only in the login form body.
        /// </summary>
        private string Password { get; set; }

        /// <summary>
        /// Initializes the connection Provider. A Provider can add Actions to the ProviderManager automatic call
        /// is not required. Attributes key values are Provider specific.
        /// </summary>
        /// <param name="manager">The ProviderManager</param>
        /// <param name="attributes">Dictionary with the Provider attributes in keywords key/value pairs.</param>
        public void Initialize(IProviderManager manager, Dictionary<string, object> attributes)
        {
            // The attribute dictionary is stored even when null; only the recognised keys below
            // change provider state.
            Manager = manager;
            Attributes = attributes;

            // With no attributes the constructor defaults for base URL and application key stay in
            // place.
            if (Attributes != null)
            {
                foreach (KeyValuePair<string, object> attribute in attributes)
                {
                    // Entries with a null or empty key cannot match a case, so they are skipped
                    // before ToLower is called.
                    if (string.IsNullOrEmpty(attribute.Key)) continue;

                    // Keys are matched after lower-casing, so "ExactOnlineBaseUrl",
                    // "EXACTONLINEBASEURL" and "exactonlinebaseurl" all set the base URL;
                    // unrecognised keys are ignored.
                    switch(attribute.Key.ToLower())
                    {
                        case "exactonlinebaseurl":
                            // A continue inside this switch moves on to the next attribute; a null
                            // value therefore keeps the current URL, just as the null check in the
                            // next case keeps the current key.
                            if (attribute.Value == null) continue;
                            ExactOnlineBaseUrl = attribute.Value.ToString();
                            break;
                        case "applicationkey":
                            if (attribute.Value != null)
                                ApplicationKey = attribute.Value.ToString();
                            break;
                        default:
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Uninitialize called when Manager has closed
        /// </summary>
        public void Uninitialize()
        {
            // Only the manager reference is dropped; IsOpened, the credentials, the cookies and
            // both caches keep their values.
            Manager = null;
        }

        /// <summary>
        /// Name of the provider.
        /// </summary>
        public string Name
        {
            // Open compares a connection setting's ProviderName with this full type name, ignoring
            // case, to decide whether the setting belongs to this provider.
            get { return this.GetType().FullName; }
        }

        /// <summary>
        /// Open is not used since a connection string is required. Use open open(SerializableConnection, ConnectionSetting)
        /// </summary>
        public void Open()
        {
            // nothing
        }

        /// <summary>
        /// Closes the connection Provider.
        /// </summary>
        public void Close()
        {
            // The flag is cleared before unregistering, so data calls fail even if unregistering
            // throws. Cookies and caches are kept for a later Open.
            IsOpened = false;
            Manager.UnregisterAsConnectionProvider(this);
        }

        /// <summary>
        /// Reinitialize connection
        /// </summary>
        public void ReInitializeConnection()
        {
        }

        /// <summary>
        /// Opens the connection will be called only once to initialize the connection! Only connection with attribute providername are available for current Provider.
        /// </summary>
        /// <param name="connection">The connection with all the connection string possibilites</param>
        /// <param name="setting">The connection setting</param>
        /// <returns>bool</returns>
        public bool Open(SerializableConnection connection, ConnectionSetting setting)
        {
            // Only a SerializableConnectionString whose ProviderName equals Name is accepted; any
            // other setting returns false and leaves all state untouched.
            SerializableConnectionString connectionString = setting as SerializableConnectionString;
            if (connectionString != null && string.Equals(connectionString.ProviderName, Name, StringComparison.OrdinalIgnoreCase))
            {
                // Credentials come from the manager, not from the connection string, and are read
                // again on every successful Open.
                this.UserId = Manager.Username;
                this.Password = Manager.Password;

                // Login returns false when the status is not OK or the request was redirected, and
                // that case becomes this exception; errors raised inside Login, such as a
                // WebException for an HTTP error status, reach the caller unchanged.
                if (!Login())
                {
                    throw new Exception("Login failed");
                }
                // The flag is set only after login succeeds, so a failed login leaves the provider
                // closed and unregistered.
                this.IsOpened = true;

                Manager.RegisterAsConnectionProvider(this);

                return true;
            }
            return false; // not found to open connection
        }

        /// <summary>
        /// Sql parameter format used in Preprocessor.ReformatAndMergeParameters
        /// </summary>
        public string SqlParameterFormat
        {
            // GetData treats a filter value that starts with this same "@" as a reference to a
            // named parameter.
            get { return "@"; }
        }

        /// <summary>
        /// Returns the properties that must be there in the connection setting
        /// </summary>
        public Dictionary<string, string> ConnectionSettings
        {
            // An empty dictionary: no properties are required in the connection setting, because
            // the base URL and key come from the provider attributes.
            get { return new Dictionary<string, string>(); }
        }

        /// <summary>
        /// Last executed action Sql
        /// </summary>
        public string LastActionSql
        {
            get { return null; }
        }

        /// <summary>
        /// Returns true in case the data provider is remote or otherwise unable to reach local resources.
        /// </summary>
        public bool IsRemote
        {
            // Reports true unconditionally, because all data is fetched over HTTP from the
            // configured base URL.
            get { return true; }
        }

        /// <summary>
        /// Begins a transaction.
        /// </summary>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus BeginTransaction()
        {
            // No transaction support: the remote calls are read-only GETs, so there is nothing to
            // commit or roll back.
            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Completes or rolls back a transaction.
        /// </summary>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus EndTransaction(TransactionCompletion transactionCompletion)
        {
            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Execute an action, must be an action that returns the amount of rows affected.
        /// </summary>
        /// <param name="action">Action text to execute</param>
        /// <param name="parameters">Parameter in xml part of a string formatted as ! name ! value ! Argument</param>
        /// <param name="result">Returns result, nr of affected rows, -1 if not possible</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus ExecuteAction(string action, ParameterList parameters, out int result)
        {
            // Out values are assigned before the unsupported status is returned, because C#
            // requires out parameters to be set on every path; callers get 0 here.
            result = 0;

            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Executes an action that returns a scalar
        /// </summary>
        /// <param name="action">Action text to execute</param>
        /// <param name="parameters">Parameter in xml part of a string formatted as ! name ! value ! Argument</param>
        /// <param name="result">Returns scalar value. For Tables and such it should not be implemented.</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus ExecuteScalar(string action, ParameterList parameters, out object result)
        {
            result = null;

            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Executes an action that returns a table
        /// </summary>
        /// <param name="action">Action text to execute</param>
        /// <param name="parameters">Parameter in xml part of a string formatted as ! name ! value ! Argument</param>
        /// <param name="result">Returns the table result.</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus ExecuteTable(string action, ParameterList parameters, out ResultSet result)
        {
            result = null;

            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Fetch is called when the connection must perfom a select statement.
        /// </summary>
        /// <param name="entityFields">Contains a list of table fields with order and direction</param>
        /// <param name="filterObject">The filters that must be skipped for select statement, can be null which means no filtering</param>
        /// <param name="fetchSingle">when true it executes a single row select statement</param>
        /// <param name="fetchCountFirst">when true it execute rowcount before the select for retrieval</param>
        /// <param name="result">ResultSet with the fields that are in the select statement</param>
        /// <param name="totalNumberOfRows">Number with the counted rows the fetchsingle</param>
        /// <param name="pagingSteps">The amount of paging steps to take when striding the dataset.</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus Fetch(EntityFieldCollection entityFields, FilterObject filterObject, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount, out ResultSet result, out int totalNumberOfRows)
        {
            // Fetch only serves one built-in table while open; filters, paging and counting flags
            // are ignored.
            if (IsOpened)
            {
                // The short key is compared ordinally and case-sensitively, so only the exact key
                // "usr_username" yields a row; every other table returns Failed with a null result
                // and zero rows.
                if (string.Equals(entityFields.TableShortKey, "usr_username"))
                {
                    result = new ResultSet();
                    // Two text columns are declared in this order, and the row below fills them
                    // positionally.
                    result.Fields.Add(new FieldDefinition("usr_id", "varchar", "nvarchar", null, null, null, null, null));
                    result.Fields.Add(new FieldDefinition("username", "varchar", "nvarchar", null, null, null, null, null));

                    // The login name fills both the id column and the name column, because no
                    // separate user id is known.
                    result.Result.Add(new[] { (object)this.UserId, (object)this.UserId });
                    totalNumberOfRows = 1;

                    return ActionResultStatus.Success;
                }
                else
                {
                    result = null;
                    totalNumberOfRows = 0;
                    return ActionResultStatus.Failed;
                }
            }
            else
            {
                result = null;
                totalNumberOfRows = 0;
                return ActionResultStatus.Failed;
            }
        }

        /// <summary>
        /// Insert new record in datasource
        /// </summary>
        /// <param name="entityFields">The entity with only the modified fields that can be inserted, only insertable fields are in the collection</param>
        /// <param name="values">The parameter values to where the field(s) will be updated to.</param>
        /// <param name="result">Returns in case of an identity column the last identity else the affected rows can be returned depending on the user of the Provider</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus Insert(EntityFieldCollection entityFields, ParameterList values, out decimal? result)
        {
            result = null;

            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Insert new record in datasource
        /// </summary>
        /// <param name="entityFields">The entity with only the modified fields that can be inserted, only insertable fields are in the collection.</param>
        /// <param name="values">The parameter values to where the field(s) will be updated to.</param>
        /// <param name="result">Returns in case of an identity column the last identity else the affected rows can be returned depending on the user of the Provider.</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus InsertReturnAffectedCount(EntityFieldCollection entityFields, ParameterList values, out int result)
        {
            result = 0;

            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Update existing record(s) in datasource
        /// </summary>
        /// <param name="entityFields">The entity with only the modified fields that must be updated</param>
        /// <param name="filterObject">The filters that must be added to the update statement or null</param>
        /// <param name="values">The parameter values to where the field(s) will be updated to.</param>
        /// <param name="result">Returns the affected rows</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus Update(EntityFieldCollection entityFields, FilterObject filterObject, ParameterList values, out int result)
        {
            result = 0;

            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Delete existing record(s) in datasource
        /// </summary>
        /// <param name="entityFields">The entity with only the modified fields that must be updated</param>
        /// <param name="filterObject">The filters that must be added to the delete statement or null</param>
        /// <param name="result">Returns the affected rows</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus Delete(EntityFieldCollection entityFields, FilterObject filterObject, out int result)
        {
            result = 0;

            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Pass a Sql action (select, update, delete, store procedure execution) to datasource.
        /// </summary>
        /// <param name="actionSql">Sql action to execute</param>
        /// <param name="parameters">Parameter in xml part of a string formatted as ! name ! value ! Argument</param>
        /// <param name="result">Returns the affected rows</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus PassthroughSqlAction(string actionSql, ParameterList parameters, out int result)
        {
            result = 0;

            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Pass a Sql action (select, update, delete, store procedure execution) to datasource.
        /// </summary>
        /// <param name="actionSql">Sql action to execute</param>
        /// <param name="parameters">Parameter in xml part of a string formatted as ! name ! value ! argument</param>
        /// <param name="result">Returns result</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus PassthroughSqlActionScalar(string actionSql, ParameterList parameters, out object result)
        {
            result = null;

            return ActionResultStatus.FeatureNotSupported;
        }

        /// <summary>
        /// Pass a Sql action (select, update, delete, store procedure execution) to datasource.
        /// </summary>
        /// <param name="actionSql">Sql action to execute</param>
        /// <param name="parameters">Parameter in xml part of a string formatted as ! name ! value ! Argument</param>
        /// <param name="result">ResultSet with the fields that are in the select statement</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus PassthroughSqlActionTable(string actionSql, ParameterList parameters, out ResultSet result)
        {
            // Requires an open provider; the SQL is only parsed for table, filter and fields, and
            // the data comes from an HTTP GET, not from a database.
            if (IsOpened)
            {
                string table;
                FilterObject filterObject;
                string[] fieldsToReturn;

                // A parse failure gives Failed. GetData may return null when no XML was obtained,
                // and that case still reports Success with a null result.
                if (GetQueryInfoFromSql(actionSql, out table, out filterObject, out fieldsToReturn))
                {
                    result = GetData(table, filterObject, parameters, fieldsToReturn);

                    return ActionResultStatus.Success;
                }
                else
                {
                    result = null;
                    return ActionResultStatus.Failed;
                }
            }
            else
            {
                result = null;
                return ActionResultStatus.Failed;
            }
        }

        /// <summary>
        /// Convenience overload that keeps only the table name and discards the parsed filter and
        /// field list.
        /// </summary>
        private bool GetQueryInfoFromSql(string actionSql, out string table)
        {
            FilterObject filterObject;

            return GetQueryInfoFromSql(actionSql, out table, out filterObject);
        }

        /// <summary>
        /// Convenience overload that keeps table and filter and discards the field list.
        /// </summary>
        private bool GetQueryInfoFromSql(string actionSql, out string table, out FilterObject filterObject)
        {
            string[] fieldsToReturn;

            return GetQueryInfoFromSql(actionSql, out table, out filterObject, out fieldsToReturn);
        }

        /// <summary>
        /// Regex group 1 is the table, group 2 the WHERE text and group 3 the select list. Only
        /// equality conditions joined by " AND " are understood. For the WHERE text "a = 1 AND (b =
        /// 2)" the parts are "a = 1" and "(b = 2)", which give the filters a = "1" and b = "2".
        /// </summary>
        private bool GetQueryInfoFromSql(string actionSql, out string table, out FilterObject filterObject, out string[] fields)
        {
            // E.g. SELECT account, account_number FROM acc_accounts WHERE 12 = 132

            Match match = DataUtility.SqlExtractionRegex.Match(actionSql);
            // When the regex does not match, all three outputs are set to null and false is
            // returned.
            if(match.Success)
            {
                // Table
                table = match.Groups[1].Value;

                // Filter
                string filter = match.Groups[2].Value;

                // Fields
                string fieldList = match.Groups[3].Value;
                if (!string.IsNullOrEmpty(fieldList))
                {
                    // The select list is split on commas and each name is trimmed, so "account,
                    // account_number" becomes ["account", "account_number"].
                    fields = fieldList.Split(",".ToCharArray()).Select(f => f.Trim()).ToArray();
                    if (fields != null && fields.Length == 1)
                    {
                        // Only a lone "*" means all fields; a "*" mixed with other names stays a
                        // literal name, and GetData then throws because no schema field matches
                        // it.
                        if (string.Equals(fields[0], "*"))
                        {
                            fields = null; // all fields.
                        }
                    }
                }
                else
                {
                    // An empty select list also means all fields, the same as "*".
                    fields = null; // default for select statement
                }

                // Filter
                filterObject = new FilterObject();
                if (!string.IsNullOrEmpty(filter))
                {
                    // The separator is case-sensitive and needs its surrounding spaces, so "a = 1
                    // and b = 2" stays one part; that part splits into three pieces on '=' and is
                    // then dropped.
                    string[] parts = filter.Split(new string[] { " AND " }, StringSplitOptions.None);
                    if(parts != null)
                    {
                        if(parts.Length > 0)
                        {
                            foreach(string part in parts)
                            {
                                // Empty parts, such as those caused by a trailing " AND ", are
                                // skipped.
                                if (string.IsNullOrEmpty(part)) continue;

                                // A part is used only when it holds exactly one '='; operators
                                // such as "<>" and values that contain '=' are silently ignored.
                                string[] subparts = part.Split("=".ToCharArray());
                                if(subparts != null && subparts.Length == 2)
                                {
                                    // A condition with nothing before the '=' has no field name
                                    // and is skipped.
                                    if(!string.IsNullOrEmpty(subparts[0]))
                                    {
                                        string field =
                                            subparts[0].Trim(" ()".ToCharArray()); // Strip brackets around and spaces.

                                        string value;

                                        // An empty right-hand side is kept as an empty string, so
                                        // "a=" becomes a filter on "a" with value "".
                                        if (string.IsNullOrEmpty(subparts[1]))
                                        {
                                            value = subparts[1];
                                        }
                                        else
                                        {
                                            value =
                                                subparts[1]
                                                    .Trim(" ()"
                                                        .ToCharArray()); // Strip brackets around and spaces.
                                        }

                                        // Each condition becomes an EqualTo filter with a string
                                        // value joined by And. Quotes are not stripped, so 'x'
                                        // keeps its quote marks, and a value such as "@code" is
                                        // left for GetData to resolve as a parameter.
                                        filterObject.Add(new EntityField(field), CompareOperator.EqualTo, value, null, LogicalOperator.And, EquationOperation.NotSet);
                                    }
                                }
                            }
                        }
                    }
                }

                // Success means the regex matched; unusable conditions may have been dropped, so
                // the filter can be empty.
                return true;
            }
            else
            {
                table = null;
                filterObject = null;
                fields = null;
            }

            return false;
        }

        /// <summary>
        /// Reads the schema on first use; the callback rethrows any validation exception, so a
        /// malformed resource throws here and the field stays null, and the next access tries
        /// again. The schema is never compiled, so named types and references are resolved by name
        /// through GetXmlSchemaElementByName.
        /// </summary>
        private XmlSchema Schema
        {
            get
            {
                if(schema == null)
                {
                    this.schema = XmlSchema.Read(new StringReader(Resources.eExact_XML), delegate(object sender, ValidationEventArgs e)
                    {
                        if (e.Exception != null)
                        {
                            throw e.Exception;
                        }
                    });
                }

                return schema;
            }
        }

        /// <summary>
        /// Returns the meta data for the fetch or pass through action. How this information is retrieved or constructed is Provider specific.
        /// The intention is to return a List of FieldDefinitions with the same order as in the select statement itself.
        /// </summary>
        /// <param name="baseObject">The main table from which fields are selected.</param>
        /// <param name="actionSql">The action sql</param>
        /// <param name="parameters">Parameter in xml part of a string formatted as ! name ! value ! Argument</param>
        /// <param name="result">List with the FieldDefinitions or null in case of an error</param>
        /// <returns>ActionResultStatus</returns>
        public ActionResultStatus GetQueryMetadata(string baseObject, string actionSql, ParameterList parameters, out List<FieldDefinition> result)
        {
            // Only baseObject decides the columns; actionSql is used only in the error text and
            // the parameters are ignored. Any failure, including the "no metadata" error, is
            // rethrown as a new Exception that carries only the original message.
            if (IsOpened)
            {
                try
                {
                    result = GetFieldsForCollectionType(baseObject);

                    return ActionResultStatus.Success;
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error while executing '{0}': {1}", actionSql, ex.Message));
                }
            }
            else
            {
                result = null;

                return ActionResultStatus.Failed;
            }
        }

        /// <summary>
        /// Scans only the top-level schema items, matching names without regard to case. Elements,
        /// types, groups and attributes are searched together and the first match of any kind wins,
        /// so callers cast the result with 'as' and get null when the match has the wrong kind.
        /// </summary>
        private XmlSchemaObject GetXmlSchemaElementByName(string name)
        {
            foreach (XmlSchemaObject o in Schema.Items)
            {
                if (o is XmlSchemaElement)
                {
                    XmlSchemaElement element = (XmlSchemaElement)o;
                    if (element.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        return element;
                    }
                }
                else if (o is XmlSchemaType)
                {
                    XmlSchemaType element = (XmlSchemaType)o;
                    if (element.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        return element;
                    }
                }
                else if (o is XmlSchemaGroup)
                {
                    XmlSchemaGroup element = (XmlSchemaGroup)o;
                    if (element.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        return element;
                    }
                }
                else if (o is XmlSchemaAttribute)
                {
                    XmlSchemaAttribute element = (XmlSchemaAttribute)o;
                    if (element.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                    {
                        return element;
                    }
                }
                else
                {
                    // Top-level items of other kinds, such as annotations or attribute groups, are
                    // only traced and can never be found by name.
                    Trace.WriteLine(string.Format("TODO: Write router for schemaobject of type '{0}'.", o.GetType().Name));
                }
            }

            return null;
        }

        /// <summary>
        /// Expects a top-level element named after the collection whose inline complex type holds a
        /// sequence; the first item of that sequence is the row element. For a schema shaped as
        /// Collection &gt; sequence &gt; Row of type RowType, the columns are the attributes and
        /// sequence elements of RowType.
        /// </summary>
        private List<FieldDefinition> GetFieldsForCollectionType(string baseObject) // Type denotes here the name element in the XML.
        {
            // A missing collection name has no cache key and no schema element, so it fails at
            // once.
            if (string.IsNullOrEmpty(baseObject))
            {
                throw new Exception("No collection type specified.");
            }

            // Lower-cased so that "Accounts" and "accounts" share one cache entry; the schema
            // lookups ignore case anyway, and the lower-cased name is also the table part of every
            // label.
            baseObject = baseObject.ToLower();

            List<FieldDefinition> result;
            // A list that is already cached is reused, even an empty one, and so leads straight to
            // the "no metadata" exception below.
            if (!fieldDefinitionCache.TryGetValue(baseObject, out result) || result == null)
            {
                result = new List<FieldDefinition>();

                // Each step casts with 'as', so a missing element, a non-complex type, a
                // non-sequence particle or an empty sequence all end as null, and the exception
                // below is thrown. Only the first sequence item is examined.
                XmlSchemaElement collectionElement = GetXmlSchemaElementByName(baseObject) as XmlSchemaElement;
                XmlSchemaComplexType complexType = collectionElement != null ? collectionElement.SchemaType as XmlSchemaComplexType : null;
                XmlSchemaSequence sequence = complexType != null ? complexType.Particle as XmlSchemaSequence : null;
                XmlSchemaElement xmlSchemaElement = sequence != null && sequence.Items.Count > 0 ? sequence.Items[0] as XmlSchemaElement : null;

                if (xmlSchemaElement == null)
                {
                    throw new Exception(string.Format("No valid information could be retrieved on '{0}' from the eExact schema", baseObject));
                }

                // The row type is found in the first of these forms that applies: an inline
                // complex type, then a named type looked up at top level, then a reference to
                // another top-level element.
                XmlSchemaComplexType complexType2 = xmlSchemaElement.SchemaType as XmlSchemaComplexType;

                if (complexType2 != null)
                {
                    result = GetFieldsFromComplexType(baseObject, complexType2);
                }
                else if (xmlSchemaElement.SchemaTypeName != null && !xmlSchemaElement.SchemaTypeName.IsEmpty)
                {
                    // If the type name first matches an item that is not a complex type, or the
                    // type has no particle, the result stays the empty list made above.
                    XmlSchemaComplexType complexTypeFromSchemaName =
                        GetXmlSchemaElementByName(xmlSchemaElement.SchemaTypeName.Name) as XmlSchemaComplexType;

                    if (complexTypeFromSchemaName != null && complexTypeFromSchemaName.Particle != null)
                    {
                        result = GetFieldsFromComplexType(baseObject, complexTypeFromSchemaName);
                    }
                }
                else if (xmlSchemaElement.RefName != null && !xmlSchemaElement.RefName.IsEmpty)
                {
                    // A reference is followed one level: the target element's inline complex type
                    // is used first, then its named type.
                    XmlSchemaElement xmlSchemaElementFromReferenceName =
                        GetXmlSchemaElementByName(xmlSchemaElement.RefName.Name) as XmlSchemaElement;

                    if (xmlSchemaElementFromReferenceName != null)
                    {
                        complexType2 = xmlSchemaElementFromReferenceName.SchemaType as XmlSchemaComplexType;

                        if (complexType2 != null)
                        {
                            result = GetFieldsFromComplexType(baseObject, complexType2);
                        }
                        else if (xmlSchemaElementFromReferenceName.SchemaTypeName != null &&
                                 !xmlSchemaElementFromReferenceName.SchemaTypeName.IsEmpty)
                        {
                            XmlSchemaComplexType complexTypeFromSchemaTypeName =
                                GetXmlSchemaElementByName(xmlSchemaElementFromReferenceName.SchemaTypeName.Name) as XmlSchemaComplexType;

                            if (complexTypeFromSchemaTypeName != null && complexTypeFromSchemaTypeName.Particle != null)
                            {
                                result = GetFieldsFromComplexType(baseObject, complexTypeFromSchemaTypeName);
                            }
                        }
                    }
                    else
                    {
                        // Only an unresolved reference is traced; the empty result is cached below
                        // and then rejected with an exception.
                        Trace.WriteLine(
                            string.Format(
                                "No matching complex type defined for object '{0}' and first element '{1}'",
                                baseObject,
                                xmlSchemaElement.ToString()));
                    }
                }

                // The list is cached even when empty, so a collection that cannot be resolved is
                // not looked up in the schema again.
                fieldDefinitionCache[baseObject] = result;
            }

            // Null or empty results both mean the collection has no usable columns, and callers
            // get an exception instead of an empty column list.
            if (result == null || result.Count == 0)
            {
                throw new Exception(string.Format("No metadata information found for collection type '{0}'", baseObject));
            }

            return result;
        }

        /// <summary>
        /// Builds columns in declaration order, attributes first and then sequence elements, so
        /// result positions follow that order. Each column gets its type pair from
        /// GetDataTypesForElement, a label from GetLabelSingularForName and text from
        /// GetDocumentation. For unnamed items the column is named after the referenced or type
        /// name.
        /// </summary>
        private List<FieldDefinition> GetFieldsFromComplexType(string baseObject, XmlSchemaComplexType complexType)
        {
            // Trace.Assert reports a null type to the trace listeners; the null check below still
            // returns null rather than throwing.
            Trace.Assert(complexType != null, string.Format("No valid complex schema type found for '{0}'", baseObject));

            if (complexType != null)
            {
                List<FieldDefinition> result = new List<FieldDefinition>();

                foreach (XmlSchemaObject attribute in complexType.Attributes)
                {
                    // The direct cast requires every entry of Attributes to be an
                    // XmlSchemaAttribute; any other entry kind raises InvalidCastException.
                    XmlSchemaAttribute xmlAttribute = (XmlSchemaAttribute) attribute;

                    // A named attribute takes its data type from its own inline type or type name.
                    if (!string.IsNullOrEmpty(xmlAttribute.Name))
                    {
                        string dataType;
                        string internalDataType;

                        GetDataTypesForElement(xmlAttribute, out dataType, out internalDataType);

                        result.Add(new FieldDefinition(xmlAttribute.Name, dataType, internalDataType, null, null, null,
                            GetLabelSingularForName(baseObject, xmlAttribute.Name),
                            GetDocumentation(xmlAttribute)));
                    }
                    else if (xmlAttribute.SchemaTypeName != null && !xmlAttribute.SchemaTypeName.IsEmpty)
                    {
                        // An unnamed attribute with a type name becomes a column named after that
                        // type. When the type is found at top level it is passed as an
                        // XmlSchemaType, which GetDataTypesForElement does not inspect, so the
                        // column becomes varchar/nvarchar.
                        XmlSchemaObject xmlSchemaElement = GetXmlSchemaElementByName(xmlAttribute.SchemaTypeName.Name);
                        if (xmlSchemaElement != null)
                        {
                            string dataType;
                            string internalDataType;

                            GetDataTypesForElement(xmlSchemaElement, out dataType, out internalDataType);

                            result.Add(new FieldDefinition(xmlAttribute.SchemaTypeName.Name, dataType,
                                internalDataType,
                                null, null, null,
                                GetLabelSingularForName(baseObject, xmlAttribute.SchemaTypeName.Name),
                                GetDocumentation(xmlAttribute)));
                            // The continue skips the trace below, which is meant only for
                            // attributes that none of the branches handled.
                            continue;
                        }
                        else
                        {
                            string dataType;
                            string internalDataType;

                            GetDataTypesForElement(xmlAttribute, out dataType, out internalDataType);

                            result.Add(new FieldDefinition(xmlAttribute.SchemaTypeName.Name, dataType,
                                internalDataType,
                                null, null, null,
                                GetLabelSingularForName(baseObject, xmlAttribute.SchemaTypeName.Name),
                                GetDocumentation(xmlAttribute)));
                            continue;
                        }
                    }
                    else if (xmlAttribute.RefName != null && !xmlAttribute.RefName.IsEmpty &&
                             !string.IsNullOrEmpty(xmlAttribute.RefName.Name))
                    {
                        // A reference is resolved to the top-level item of that name, and that
                        // item's own type decides the column type.
                        XmlSchemaObject xmlSchemaElement = GetXmlSchemaElementByName(xmlAttribute.RefName.Name);
                        if (xmlSchemaElement != null)
                        {
                            string dataType;
                            string internalDataType;

                            GetDataTypesForElement(xmlSchemaElement, out dataType, out internalDataType);

                            result.Add(new FieldDefinition(xmlAttribute.RefName.Name, dataType,
                                internalDataType,
                                null, null, null,
                                GetLabelSingularForName(baseObject, xmlAttribute.RefName.Name),
                                GetDocumentation(xmlAttribute)));
                            continue;
                        }
                        else
                        {
                            string dataType;
                            string internalDataType;

                            GetDataTypesForElement(xmlAttribute, out dataType, out internalDataType);

                            result.Add(new FieldDefinition(xmlAttribute.RefName.Name, dataType,
                                internalDataType, null, null, null,
                                GetLabelSingularForName(baseObject, xmlAttribute.RefName.Name),
                                GetDocumentation(xmlAttribute)));
                            continue;
                        }
                    }

                    // Reached with an empty name only when the attribute had neither a type name
                    // nor a reference, so no column was added for it.
                    if (string.IsNullOrEmpty(xmlAttribute.Name))
                    {
                        Trace.WriteLine(
                            string.Format("No viable information on '{0}' found in attribute '{1}'", baseObject,
                                xmlAttribute.ToString()));
                    }
                }

                // Only a sequence particle contributes element columns; a choice or all particle
                // adds nothing beyond the attributes.
                XmlSchemaSequence xmlSchemaSequence = complexType.Particle as XmlSchemaSequence;
                if (xmlSchemaSequence != null)
                {
                    foreach (XmlSchemaObject element in xmlSchemaSequence.Items)
                    {
                        // Items that are not elements, such as nested sequences or wildcards, are
                        // skipped without a trace.
                        XmlSchemaElement xmlSchemaElement = element as XmlSchemaElement;
                        if (xmlSchemaElement != null)
                        {
                            // A named child element becomes a column whose type comes from its
                            // inline type or type name.
                            if (!string.IsNullOrEmpty(xmlSchemaElement.Name))
                            {
                                string dataType;
                                string internalDataType;

                                GetDataTypesForElement(xmlSchemaElement, out dataType, out internalDataType);

                                result.Add(new FieldDefinition(xmlSchemaElement.Name, dataType,
                                    internalDataType, null, null,
                                    null,
                                    GetLabelSingularForName(baseObject, xmlSchemaElement.Name),
                                    GetDocumentation(xmlSchemaElement)));
                            }
                            else if (xmlSchemaElement.RefName != null &&
                                     !string.IsNullOrEmpty(xmlSchemaElement.RefName.Name))
                            {
                                // An element reference becomes a column named after the reference.
                                // The type comes from the referenced top-level item when it
                                // exists, otherwise from the referring element.
                                XmlSchemaObject xmlSchemaElementFromReferenceName =
                                    GetXmlSchemaElementByName(xmlSchemaElement.RefName.Name);

                                if (xmlSchemaElementFromReferenceName != null)
                                {
                                    string dataType;
                                    string internalDataType;

                                    GetDataTypesForElement(xmlSchemaElementFromReferenceName, out dataType,
                                        out internalDataType);

                                    result.Add(new FieldDefinition(xmlSchemaElement.RefName.Name, dataType,
                                        internalDataType, null, null,
                                        null,
                                        GetLabelSingularForName(baseObject, xmlSchemaElement.RefName.Name),
                                        GetDocumentation(xmlSchemaElement)));
                                }
                                else
                                {
                                    string dataType;
                                    string internalDataType;

                                    GetDataTypesForElement(xmlSchemaElement, out dataType, out internalDataType);

                                    result.Add(new FieldDefinition(xmlSchemaElement.RefName.Name, dataType,
                                        internalDataType, null, null,
                                        null,
                                        GetLabelSingularForName(baseObject, xmlSchemaElement.RefName.Name),
                                        GetDocumentation(xmlSchemaElement)));
                                }
                            }
                            else if (xmlSchemaElement.SchemaTypeName != null &&
                                     !xmlSchemaElement.SchemaTypeName.IsEmpty)
                            {
                                // An unnamed, non-reference element with a type name is named
                                // after that type; a resolved XmlSchemaType again maps to
                                // varchar/nvarchar.
                                XmlSchemaObject xmlSchemaElementFromName =
                                    GetXmlSchemaElementByName(xmlSchemaElement.SchemaTypeName.Name);

                                if (xmlSchemaElementFromName != null)
                                {
                                    string dataType;
                                    string internalDataType;

                                    GetDataTypesForElement(xmlSchemaElementFromName, out dataType,
                                        out internalDataType);

                                    result.Add(new FieldDefinition(xmlSchemaElement.SchemaTypeName.Name, dataType,
                                        internalDataType, null, null,
                                        null,
                                        GetLabelSingularForName(baseObject, xmlSchemaElement.SchemaTypeName.Name),
                                        GetDocumentation(xmlSchemaElement)));
                                }
                                else
                                {
                                    string dataType;
                                    string internalDataType;

                                    GetDataTypesForElement(xmlSchemaElement, out dataType, out internalDataType);

                                    result.Add(new FieldDefinition(xmlSchemaElement.SchemaTypeName.Name, dataType,
                                        internalDataType, null, null,
                                        null,
                                        GetLabelSingularForName(baseObject, xmlSchemaElement.SchemaTypeName.Name),
                                        GetDocumentation(xmlSchemaElement)));
                                }
                            }
                            else
                            {
                                // Elements with no name, reference or type name add no column and
                                // are only traced.
                                Trace.WriteLine(
                                    string.Format("No information on '{0}' found in element '{1}'", baseObject,
                                        xmlSchemaElement.ToString()));
                            }
                        }
                    }
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Maps an XML Schema type's local name to a pair of external and internal data type names.
        /// The prefix is ignored, so "xs:int" is seen as "int" and becomes decimal/decimal.
        /// Anything not listed, such as "string" or "long", becomes varchar/nvarchar. Objects that
        /// are neither elements nor attributes also get that default.
        /// </summary>
        private void GetDataTypesForElement(XmlSchemaObject element, out string dataType, out string internalDataType)
        {
            if (element != null)
            {
                // http://www.w3.org/TR/xmlschema11-2/#built-in-datatypes

                string type;
                if (element is XmlSchemaElement)
                {
                    XmlSchemaElement xmlSchemaElement = (XmlSchemaElement) element;
                    if (xmlSchemaElement.SchemaType != null)
                    {
                        // An anonymous inline type has no name, so the element falls back to the
                        // default varchar pair after this trace.
                        type = xmlSchemaElement.SchemaType.Name;
                        if (string.IsNullOrEmpty(type))
                        {
                            Trace.WriteLine(string.Format("Schema type name nog valid for element"));
                        }
                    }
                    else
                    {
                        // An unset type name is an empty qualified name rather than null, so an
                        // empty type string reaches the switch, matches nothing and gets the
                        // default pair after a trace.
                        if (xmlSchemaElement.SchemaTypeName != null)
                        {
                            type = xmlSchemaElement.SchemaTypeName.Name;
                            if (string.IsNullOrEmpty(type))
                            {
                                Trace.WriteLine(string.Format("Schema type name nog valid for element"));
                            }
                        }
                        else
                        {
                            type = null;
                        }
                    }
                }
                else if (element is XmlSchemaAttribute)
                {
                    XmlSchemaAttribute xmlSchemaElement = (XmlSchemaAttribute) element;
                    if (xmlSchemaElement.SchemaType != null)
                    {
                        type = xmlSchemaElement.SchemaType.Name;
                    }
                    else if (xmlSchemaElement.SchemaTypeName != null)
                    {
                        type = xmlSchemaElement.SchemaTypeName.Name;
                    }
                    else
                    {
                        type = null;
                    }
                }
                else
                {
                    type = null;
                }

                // A null type skips the mapping and the trace and goes straight to the default
                // pair.
                if (type != null)
                {
                    // Matching is exact and case-sensitive, so "dateTime" maps to datetime while
                    // "datetime" or "DateTime" falls to the default.
                    switch (type) // External data type-> Internal data type
                    {
                        case "integer":
                        case "int":
                        case "decimal":
                            dataType = "decimal";
                            internalDataType = "decimal";
                            return;

                        case "boolean":
                            dataType = "boolean";
                            internalDataType = "boolean";
                            return;

                        case "dateTime":
                            dataType = "datetime";
                            internalDataType = "datetime";
                            return;

                        case "varchar":
                            dataType = "varchar";
                            internalDataType = "nvarchar";
                            return;
                    }

                    // Unmapped names are traced and then fall through to the default text type
                    // below.
                    Trace.WriteLine(string.Format("No valid data type mapping for type '{0}'", type));
                }

                // Text is the fallback: varchar externally and nvarchar internally.
                dataType = "varchar";
                internalDataType = "nvarchar";
                return;
            }

            // A null schema object gets the same default text type pair.
            dataType = "varchar";
            internalDataType = "nvarchar";
        }

        /// <summary>
        /// Uses the first documentation item in the annotation. It joins the non-empty InnerText of
        /// its markup nodes with line breaks, trims the whole text, and then strips an indentation
        /// width taken from the second line. Non-empty text always comes back with a trailing line
        /// break, an empty documentation item gives an empty string, and a missing annotation or
        /// documentation item gives null.
        /// </summary>
        private string GetDocumentation(XmlSchemaAnnotated fieldElement)
        {
            if (fieldElement == null) return null;

            if (fieldElement.Annotation != null)
            {
                if (fieldElement.Annotation.Items.Count > 0)
                {
                    foreach (XmlSchemaObject annotation in fieldElement.Annotation.Items)
                    {
                        XmlSchemaDocumentation documentation = annotation as XmlSchemaDocumentation;

                        if (documentation != null)
                        {
                            // Markup array gebruiken.
                            StringBuilder sb = new StringBuilder();
                            foreach (XmlNode node in documentation.Markup)
                            {
                                if(!string.IsNullOrEmpty(node.InnerText))
                                    sb.AppendLine(node.InnerText);
                            }

                            string result = sb.ToString();

                            if (!string.IsNullOrEmpty(result))
                            {
                                // Trimming the whole text removes the first line's indentation,
                                // which is why the indentation width is read from the second line.
                                result = result.Trim(" \r\n\t".ToCharArray());
                            }

                            if (!string.IsNullOrEmpty(result))
                            {
                                // All three line-break forms are split, since the markup text may
                                // contain any of them in addition to the breaks added by
                                // AppendLine.
                                string[] lines = result.Split(new string[] {"\r\n", "\r", "\n"}, StringSplitOptions.None);

                                int leftTrimCharacters;
                                // For "Code\n      Max 20" the second line has 6 leading spaces or
                                // tabs, so the width is 6; single-line text or an empty second
                                // line gives 0.
                                if (lines != null)
                                {
                                    if (lines.Length > 1)
                                    {
                                        if (!string.IsNullOrEmpty(lines[1]))
                                        {
                                            var orgLength = lines[1].Length;
                                            var trimmed = lines[1].TrimStart(new char[] { ' ', '\t' });

                                            leftTrimCharacters = orgLength - trimmed.Length;
                                        }
                                        else
                                        {
                                            leftTrimCharacters = 0;
                                        }
                                    }
                                    else
                                    {
                                        leftTrimCharacters = 0;
                                    }
                                }
                                else
                                {
                                    leftTrimCharacters = 0;
                                }

                                {
                                    // Formatteren.
                                    sb = new StringBuilder();
                                    // Every line, even a single one, is rebuilt with AppendLine,
                                    // which is why non-empty documentation ends with a line break.
                                    foreach (string line in lines)
                                    {
                                        // Empty lines are kept as blank lines so that paragraph
                                        // breaks survive.
                                        if (string.IsNullOrEmpty(line))
                                        {
                                            sb.AppendLine(line);
                                        }
                                        else
                                        {
                                            // The indentation width and the space and tab
                                            // characters are passed to DataUtility.TrimStartMax
                                            // for each non-empty line.
                                            sb.AppendLine(DataUtility.TrimStartMax(line,
                                                leftTrimCharacters, new char[] {' ', '\t'}));
                                        }
                                    }

                                    return sb.ToString();
                                }
                            }

                            // Reached only when the trimmed text is empty; the documentation item
                            // was found but had no text.
                            return result;
                        }
                    }

                    // The annotation had items but none of them was a documentation item.
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Replaced by each Login and attached to every data request, so the session cookies set at
        /// login go with each GET; it stays null until Open logs in.
        /// </summary>
        private CookieContainer CookieContainer { get; set; }

        /// <summary>
        /// Filled by deserialising the XML body of a successful login response.
        /// </summary>
        private Draritix.Data.Providers.ExactOnline.Administrations Administrations { get; set; }

        /// <summary>
        /// Prefix of every request URL; the paths appended to it start with '/', so the value
        /// should not end with one.
        /// </summary>
        public string ExactOnlineBaseUrl { get; set; }

        /// <summary>
        /// Builds a GET URL from the type and filters, takes the XML from the cache or the server,
        /// resolves the columns through the schema, and copies one row per matching XML node.
        /// Returns null when the type is empty or no XML was obtained.
        /// </summary>
        private ResultSet GetData(string type, FilterObject filterObject, ParameterList parameters, string[] fieldsToReturn)
        {
            Trace.Assert(!string.IsNullOrEmpty(type), "Type of XML element may not be emtpy");

            if (!string.IsNullOrEmpty(type))
            {
                StringBuilder urlSb = new StringBuilder();
                urlSb.Append(this.ExactOnlineBaseUrl);
                // Only the type is escaped here; the key is inserted as stored. Each pair ends
                // with '&', so a URL always ends with '&' and cache keys stay consistent.
                urlSb.AppendFormat("/api/read/mlrest_eexact.php?method=bulk_get&type={0}&key={1}&",
                    Uri.EscapeDataString(type), this.ApplicationKey);
                // Every filter becomes a field=value pair, in group order. Logical operators and
                // compare operators are not encoded; each condition is sent as a plain equality.
                if (filterObject != null)
                    foreach (FilterGroup filterGroup in filterObject.FilterGroups)
                    {
                        foreach (Filter filter in filterGroup.Filters)
                        {
                            // Only string values can be parameter references; other values go
                            // directly to the literal append below.
                            string filterValue = filter.Value as string;
                            if (!string.IsNullOrEmpty(filterValue))
                            {
                                if (filterValue.StartsWith("@"))
                                {
                                    // For the value "@code" the name is "code", looked up in the
                                    // parameters without regard to case; with code = "C1" the URL
                                    // gains "code=C1&".
                                    string parameterName = filterValue.Substring("@".Length);

                                    if (!string.IsNullOrEmpty(parameterName))
                                    {
                                        Func<Parameter, bool> parse = delegate(Parameter x)
                                        {
                                            return string.Equals(x.Key, parameterName,
                                                StringComparison.OrdinalIgnoreCase);
                                        };

                                        // A null parameter list reaches FirstOrDefault and throws
                                        // ArgumentNullException there; an unknown name throws the
                                        // exception below.
                                        Parameter parameter = parameters.FirstOrDefault(parse);
                                        if(parameter == null)
                                        {
                                            throw new Exception(string.Format("Parameter '{0}' not defined", parameterName));
                                        }

                                        urlSb.AppendFormat("{0}={1}&",
                                            Uri.EscapeDataString(Convert.ToString(filter.Field.FieldName)),
                                            Uri.EscapeDataString(Convert.ToString(parameter.Value)));
                                        // Skips the literal append so that the parameter reference
                                        // itself is not sent as well.
                                        continue;
                                    }
                                    else
                                    {
                                        // A bare "@" names no parameter, so it is rejected instead
                                        // of being sent as a literal.
                                        throw new Exception(string.Format("Parameter '{0}' without valid definition", filterValue));
                                    }
                                }
                            }

                            // Literal values are converted to text and escaped; a null value
                            // becomes an empty string, so the pair is sent as "field=&".
                            urlSb.AppendFormat("{0}={1}&",
                                Uri.EscapeDataString(Convert.ToString(filter.Field.FieldName)),
                                Uri.EscapeDataString(Convert.ToString(filter.Value)));
                        }
                    }

                string url = urlSb.ToString();

                XmlDocument xmlResult;
                // A cached null counts as a miss, so that URL is fetched again.
                if (!resultCache.TryGetValue(url, out xmlResult) || xmlResult == null)
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    // The cookies from Login are sent with the request; without a prior Login this
                    // is null and no cookies are sent.
                    request.CookieContainer = CookieContainer;
                    request.Method = "GET";

                    // GetResponse throws a WebException for HTTP error statuses, so only
                    // successful or redirect responses get here. A non-OK status or a redirect
                    // leaves the XML null and caches nothing.
                    using (var response = (HttpWebResponse) request.GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            {
                                // Redirects are followed automatically, so a final URI that
                                // differs from the request URI means the request was redirected,
                                // and such a response is not used as data.
                                if (String.Equals(response.ResponseUri.AbsoluteUri, request.RequestUri.AbsoluteUri,
                                    StringComparison.OrdinalIgnoreCase))
                                {
                                    // Get the stream containing content returned by the server.
                                    using (var reader = new StreamReader(response.GetResponseStream()))
                                    {
                                        // Read the content.
                                        string responseFromServer = reader.ReadToEnd();

                                        xmlResult = new XmlDocument();
                                        // A body that is not well-formed XML throws here before
                                        // anything is cached.
                                        xmlResult.LoadXml(responseFromServer);
                                        resultCache[url] = xmlResult;
                                    }
                                }
                            }
                        }
                    }
                }

                if (xmlResult != null)
                {
                    ResultSet result = new ResultSet();

                    // Define fields.
                    List<FieldDefinition> resultFields = GetFieldsForCollectionType(type);

                    if (fieldsToReturn == null)
                    {
                        // Without an explicit field list every schema column is returned, in
                        // schema order.
                        result.Fields = resultFields;
                    }
                    else
                    {
                        List<FieldDefinition> taggedResultFields = new List<FieldDefinition>();

                        // Columns follow the order in the SQL field list, a repeated name adds the
                        // same column twice, and an unknown name throws.
                        foreach (var field in fieldsToReturn)
                        {
                            Func<FieldDefinition, bool> parser = delegate(FieldDefinition x)
                            {
                                // Requested fields are matched to schema names regardless of case.
                                // The text between commas is compared with surrounding whitespace trimmed.
                                return string.Equals(x.Name, field, StringComparison.OrdinalIgnoreCase);
                            };

                            FieldDefinition firstField = resultFields.FirstOrDefault(parser);
                            if (firstField == null)
                            {
                                throw new Exception(string.Format("Field '{0}' not present in results.",
                                    field));
                            }

                            taggedResultFields.Add(firstField);
                        }

                        result.Fields = taggedResultFields;
                    }

                    // Fill results
                    foreach (XmlNode baseNode in xmlResult.ChildNodes)
                    {
                        if (baseNode.NodeType == XmlNodeType.Element)
                        {
                            foreach (XmlNode detailNode in baseNode.ChildNodes)
                            {
                                if (String.Equals(type, detailNode.Name, StringComparison.OrdinalIgnoreCase))
                                {
                                    foreach (XmlNode rowNode in detailNode.ChildNodes)
                                    {
                                        // Each row array is sized to the chosen columns; a column
                                        // with no matching child element or attribute stays null.
                                        object[] row = new object[result.Fields.Count];
                                        int idx = 0;

                                        foreach (var definition in result.Fields)
                                        {
                                            // Node based
                                            XmlNode attributeNode = rowNode[definition.Name];
                                            if (attributeNode != null)
                                            {
                                                // Descends while a node has exactly one child.
                                                // <Name>Foo</Name> yields the text node "Foo",
                                                // <Name/> yields the element itself, and a node with
                                                // several children somewhere on the path yields
                                                // null.
                                                XmlNode singleNode = GetSingleNodeChildElement(attributeNode);
                                                if (singleNode != null)
                                                {
                                                    // Text nodes carry their content in Value; an empty
                                                    // leaf element has a null Value, so its InnerText,
                                                    // an empty string, is used.
                                                    object value = singleNode.Value ?? singleNode.InnerText;

                                                    // The value is converted according to the column's
                                                    // mapped DataType; text columns keep the raw string.
                                                    switch (definition.DataType)
                                                    {
                                                        case "boolean":
                                                            value = DataUtility.ConvertToBoolean(value);
                                                            break;
                                                        case "varbinary":
                                                            value = DataUtility.ConvertToByteArr(value);
                                                            break;
                                                        case "datetime":
                                                            value = DataUtility.ConvertToDateTime(value);
                                                            break;
                                                        case "decimal":
                                                            value = DataUtility.ConvertToDecimal(value);
                                                            break;
                                                        default:
                                                            break;
                                                    }

                                                    row[idx] = value;
                                                }
                                                else if (attributeNode.Value != null)
                                                {
                                                    // Element nodes have a null Value, so an element
                                                    // child with several children normally ends in the
                                                    // formatted-text branch below.
                                                    row[idx] = attributeNode.Value;
                                                }
                                                else
                                                {
                                                    // Structured content is flattened into an indented
                                                    // outline of names and values, one line per node.
                                                    StringBuilder sb = new StringBuilder();

                                                    FormatInnerNodes(sb, attributeNode);

                                                    row[idx] = sb.ToString();
                                                }
                                            }
                                            else
                                            {
                                                // Attribute based
                                                XmlAttribute xmlAttribute = rowNode.Attributes[definition.Name];
                                                if (xmlAttribute != null)
                                                {
                                                    object value = xmlAttribute.Value;

                                                    switch (definition.DataType)
                                                    {
                                                        case "boolean":
                                                            value = DataUtility.ConvertToBoolean(value);
                                                            break;
                                                        case "varbinary":
                                                            value = DataUtility.ConvertToByteArr(value);
                                                            break;
                                                        case "datetime":
                                                            value = DataUtility.ConvertToDateTime(value);
                                                            break;
                                                        case "decimal":
                                                            value = DataUtility.ConvertToDecimal(value);
                                                            break;
                                                        default:
                                                            break;
                                                    }

                                                    row[idx] = value;
                                                }
                                            }
                                            // The index advances for every column, found or not,
                                            // so values stay aligned with result.Fields.
                                            idx++;
                                        }

                                        result.Result.Add(row);
                                    }
                                }
                            }
                        }
                    }

                    return result;
                }

                // No XML was obtained, because the status was not OK or the request was
                // redirected, so there is no result set.
                return null;
            }

            return null;
        }

        /// <summary>
        /// Writes one line per node, recursing into the children.
        /// &lt;Address&gt;&lt;Street&gt;Main&lt;/Street&gt;&lt;/Address&gt; at level 0 gives "
        /// Address", then "  Street" (level 2 pads to two spaces as well), then "      #text:
        /// Main", since the text child at level 4 gets four spaces plus its own two.
        /// </summary>
        private void FormatInnerNodes(StringBuilder sb, XmlNode e, int level = 0)
        {
            if (e != null)
            {
                if (level == 0)
                {
                    sb.Append("  ");
                }
                else if (level > 0)
                {
                    // PadRight never shortens, so the indent is two spaces or the level, whichever
                    // is larger.
                    sb.Append("  ".PadRight(level, ' '));
                }

                if (e.ChildNodes.Count == 1)
                {
                    // An element whose only child is CDATA is written as a single name: text line,
                    // and its child is not visited separately.
                    if (e.ChildNodes[0].NodeType == XmlNodeType.CDATA)
                    {
                        sb.AppendFormat("  {0}: {1}", e.Name, e.InnerText);
                        sb.AppendLine();
                        return;
                    }
                }

                // Nodes that carry a value, such as text nodes, are written as name: value; their
                // children, if any, are indented by four more.
                if (e.Value != null)
                {
                    sb.AppendFormat("  {0}: {1}", e.Name, e.Value);
                    sb.AppendLine();

                    foreach (XmlNode detail in e.ChildNodes)
                    {
                        FormatInnerNodes(sb, detail, level + 4);
                    }
                }
                else
                {
                    // Element nodes have a null Value, so only their name is written and their
                    // children are indented by two more.
                    sb.Append(e.Name);
                    sb.AppendLine();

                    foreach (XmlNode detail in e.ChildNodes)
                    {
                        FormatInnerNodes(sb, detail, level + 2);
                    }
                }
            }
        }

        /// <summary>
        /// Follows a chain of single children down to a leaf and returns that leaf; an element with
        /// several children returns null, so callers fall back to formatted text.
        /// </summary>
        private XmlNode GetSingleNodeChildElement(XmlNode e)
        {
            if (e == null) return null;

            if (e.ChildNodes.Count == 1)
            {
                return GetSingleNodeChildElement(e.ChildNodes[0]);
            }
            else if (e.ChildNodes.Count == 0)
            {
                return e;
            }

            return null;
        }

        /// <summary>
        /// Logs in with a form POST to the time endpoint under the base URL, using a new cookie
        /// container that later data requests reuse. It returns true only for an OK response that
        /// was not redirected, after the body has been deserialised into Administrations.
        /// </summary>
        private bool Login()
        {
            // A new container on each login drops any cookies left from an earlier session.
            CookieContainer = new CookieContainer();
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(string.Format("{0}/api/time.php",
                this.ExactOnlineBaseUrl));

            request.CookieContainer = CookieContainer;

            // Both values are URL-encoded for the form body; a null value encodes to null and is
            // formatted as an empty string.
            string loginParameter = string.Format("login={0}&pw={1}", WebUtility.UrlEncode(UserId), WebUtility.UrlEncode(Password));
            byte[] bytes = Encoding.UTF8.GetBytes(loginParameter);

            request.ContentType = "application/x-www-form-urlencoded";
            request.Method = "POST";
            // Lets the request buffer the posted bytes before sending them.
            request.AllowWriteStreamBuffering = true;

            //send data
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
                stream.Close();
            }

            // An HTTP error status makes GetResponse throw a WebException, so Open sees that
            // exception rather than a false result.
            using (var response = (HttpWebResponse) request.GetResponse())
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // A redirect, for example after credentials are rejected, changes the final
                    // URI and makes the login count as failed.
                    if (String.Equals(response.ResponseUri.AbsoluteUri, request.RequestUri.AbsoluteUri,
                        StringComparison.OrdinalIgnoreCase))
                    {
                        // Get the stream containing content returned by the server.
                        using (var reader = new StreamReader(response.GetResponseStream()))
                        {
                            // Read the content.
                            string responseFromServer = reader.ReadToEnd();

                            // A body that cannot be deserialised throws from here, so Open reports
                            // that exception instead of "Login failed".
                            Administrations =
                                DataUtility.FromXml<Draritix.Data.Providers.ExactOnline.Administrations>(
                                    responseFromServer);
                        }

                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// An underscore goes before an upper-case letter unless the letter comes first, follows
        /// another upper-case letter, or follows ':'. Every upper-case letter is lower-cased.
        /// "accountID" gives "account_id", "VATCode" gives "vatcode" and "ns:Name" gives "ns:name".
        /// </summary>
        private string GetUnderscoreNameFromCamelCase(string name)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];

                // Hier de underscore bepalen.
                if (char.IsUpper(c))
                {
                    // Geen underscore bij eerste en bij al hoofdletters.
                    if (i > 0 && (i < name.Length &&
                                  (!char.IsUpper(name[i - 1]) && name[i - 1] != ':')))
                    {
                        sb.Append('_');
                    }

                    sb.Append(char.ToLower(c));
                }
                else
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// The label is the prefix plus the table name and column name, joined and converted. With
        /// table "accounts" and column "Name" this gives "fenladex_eol_accounts_name". The table name
        /// arrives already lower-cased from GetFieldsForCollectionType. When the column name is
        /// null or empty, it is returned unchanged without the prefix.
        /// </summary>
        private string GetLabelSingularForName(string tableName, string columnName, string prefix = "fenladex_eol_")
        {
            if(string.IsNullOrEmpty(columnName)) return columnName;
            // An empty table name uses the column name alone, and an empty prefix drops the
            // prefix, so "Name" with no table and no prefix gives "name".
            return string.Format("{0}{1}", string.IsNullOrEmpty(prefix) ? string.Empty : prefix, 
                GetUnderscoreNameFromCamelCase(string.IsNullOrEmpty(tableName) ? columnName : string.Format("{0}{1}", tableName, columnName)));
        }
    }
}
