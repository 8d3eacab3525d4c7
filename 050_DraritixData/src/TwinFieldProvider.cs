/*
 * Exposes the TwinField service as a connection data provider whose table-style operations mostly
 * report Unsupported. Initialize stores the manager and lets the attributes override the base URL
 * and application key. Open(connection, setting) takes credentials from the manager, logs in, sets
 * IsOpened and registers with the manager, so Initialize has to run first. Fetch,
 * PassthroughSqlActionTable and GetQueryMetadata work only while IsOpened is true. Close clears
 * the flag and unregisters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

using Draritix.Configuration;

namespace Draritix.Data
{
    /// <summary>
    /// Twin field ADO.Net Connection Data Provider.
    /// </summary>
    public class TwinFieldProvider
      : IConnectionDataProvider
    {

        /// <summary>
        /// Provider manager.
        /// </summary>
        private IProviderManager Manager { get; set; }

        /// <summary>
        /// Attributes associated with this connection.
        /// </summary>
        private Dictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// Is this provider connected and active?
        /// </summary>
        private bool IsOpened { get; set; }

        /// <summary>
        /// The application key to use for generating new keys at logins.
        /// </summary>
        private string ApplicationKey  { get; set; }

        /// <summary>
        /// Both are copied from the manager in Open. UserId also fills both columns of the single
        /// "usr" row that Fetch returns.
        /// </summary>
        private string UserId { get; set; }
        private string Password { get; set; }

        /// <summary>
        /// Creates the provider in an uninitialized and uninitialized state.
        /// </summary>
        public TwinFieldProvider()
        {
            BuildValidator.ValidateAssemblyBuildStatus(GetType().Assembly);
            // These defaults stay in force unless Initialize finds a non-null attribute value for
            // the matching key.
            TwinFieldBaseUrl = "https://start.twinfield.nl";
            ApplicationKey = "{00000000-0000-0000-0000-000000000000}";
        }

        /// <summary>
        /// The attribute keys are matched after ToLower, so "TwinFieldURL" and "twinfieldurl" both
        /// set TwinFieldBaseUrl. Unknown keys are ignored. When two keys lower-case to the same
        /// name, the one enumerated last wins.
        /// </summary>
        public void Initialize(IProviderManager manager, Dictionary<string, object> attributes)
        {
            Manager = manager;
            Attributes = attributes;

            // With a null dictionary only the manager is stored, and the constructor defaults
            // remain.
            if (Attributes != null)
            {
                foreach (var p in attributes)
                {
                    // A key that is null or empty is skipped before ToLower is called on it.
                    if (String.IsNullOrEmpty(p.Key))
                    {
                        continue;
                    }

                    switch (p.Key.ToLower())
                    {
                        case "twinfieldurl":
                            // A null value leaves the current value in place, whether that is the
                            // default or one set by an earlier key.
                            if (p.Value != null)
                            {
                                TwinFieldBaseUrl = p.Value.ToString();
                            }
                            break;
                        case "applicationkey":
                            if (p.Value != null)
                            {
                                ApplicationKey = p.Value.ToString();
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Only Manager is cleared here, while IsOpened and the credentials are kept. Close and
        /// Open(connection, setting) both dereference Manager, so neither may run after this.
        /// </summary>
        public void Uninitialize()
        {
            Manager = null;
        }

        public string Name
        {
            get
            {
                return "TwinField";
            }
        }

        /// <summary>
        /// This overload does nothing. The connection is made by Open(SerializableConnection,
        /// ConnectionSetting).
        /// </summary>
        public void Open()
        {
        }

        public void Close()
        {
            // The flag is cleared before unregistering. Fetch and the query methods therefore
            // refuse work from this point on, even if the unregister call throws.
            IsOpened = false;

            Manager.UnregisterAsConnectionProvider(this);
        }

        public void ReInitializeConnection()
        {
        }


        public ActionResultStatus BeginTransaction()
        {
            // Not a transactional database.

            return ActionResultStatus.Unsupported;
        }
        public ActionResultStatus EndTransaction(TransactionCompletion transactionCompletion)
        {
            // Not a transactional database.

            return ActionResultStatus.Unsupported;
        }

        /// <summary>
        /// Out parameters must be assigned before any return. Here and in the other unsupported
        /// operations, -1 or null goes with the Unsupported status.
        /// </summary>
        public ActionResultStatus ExecuteAction(string action, ParameterList parameters, out int result)
        {
            result = -1;

            return ActionResultStatus.Unsupported;
        }

        public ActionResultStatus ExecuteScalar(string action, ParameterList parameters, out object result)
        {
            result = null;

            return ActionResultStatus.Unsupported;
        }

        public ActionResultStatus ExecuteTable(string action, ParameterList parameters, out ResultSet result)
        {
            result = null;

            return ActionResultStatus.Unsupported;
        }

        /// <summary>
        /// Fetch answers only the "usr" table, and only after a successful Open. The filter,
        /// paging, single and count arguments are ignored. For "usr" it builds two string columns,
        /// usr_code and usr_name, and adds one row holding UserId in both, for example {"jdoe",
        /// "jdoe"}, with a row count of 1. Any other table, or a closed provider, gives Unsupported
        /// with -1 rows. entityFields is read only when the provider is open.
        /// </summary>
        public ActionResultStatus Fetch(EntityFieldCollection entityFields, FilterObject filterObject, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount, out ResultSet result, out int totalNumberOfRows)
        {
            if (IsOpened)
            {
                if (entityFields.TableShortKey == "usr")
                {
                    result = new ResultSet();

                    result.Fields.Add(new FieldDefinition("usr_code", "string", "varchar2", null, null, null, null, null));
                    result.Fields.Add(new FieldDefinition("usr_name", "string", "varchar2", null, null, null, null, null));

                    result.Result.Add(new object[]
                                      {
                                          UserId,
                                          UserId,
                                      });

                    totalNumberOfRows = 1;
                    
                    return ActionResultStatus.Success;
                }
                else
                {
                    result = null;
                    totalNumberOfRows = -1;

                    return ActionResultStatus.Unsupported;                    
                }
            }
            else
            {
                result = null;
                totalNumberOfRows = -1;

                return ActionResultStatus.Unsupported;
            }
        }

        public ActionResultStatus Insert(EntityFieldCollection entityFields, ParameterList values, out decimal? result)
        {
            result = null;

            return ActionResultStatus.Unsupported;
        }

        public ActionResultStatus InsertReturnAffectedCount(EntityFieldCollection entityFields, ParameterList values, out int result)
        {
            result = -1;

            return ActionResultStatus.Unsupported;
        }

        public ActionResultStatus Update(EntityFieldCollection entityFields, FilterObject filterObject, ParameterList values, out int result)
        {
            result = -1;

            return ActionResultStatus.Unsupported;
        }

        public ActionResultStatus Delete(EntityFieldCollection entityFields, FilterObject filterObject, out int result)
        {
            result = -1;

            return ActionResultStatus.Unsupported;
        }

        public ActionResultStatus PassthroughSqlAction(string actionSql, ParameterList parameters, out int result)
        {
            result = -1;

            return ActionResultStatus.Unsupported;
        }

        public ActionResultStatus PassthroughSqlActionScalar(string actionSql, ParameterList parameters, out object result)
        {
            result = null;

            return ActionResultStatus.Unsupported;
        }

        /// <summary>
        /// The parsed table name and field list are passed on. The parsed where clause is
        /// discarded, and GetData receives null filters. A null field list means every field.
        /// </summary>
        public ActionResultStatus PassthroughSqlActionTable(string actionSql, ParameterList parameters, out ResultSet result)
        {
            // Note: ignoring parameters...

            if (IsOpened)
            {
                string table;
                string where;
                string[] retrieved;

                // When the statement does not match the extraction pattern, the result is
                // Unsupported rather than an exception.
                if (GetQueryInfoFromSql(actionSql, out table, out where, out retrieved))
                {
                    result = GetData(table, null, retrieved);

                    return ActionResultStatus.Success;
                }
                else
                {
                    result = null;

                    return ActionResultStatus.Unsupported;
                }
            }
            else
            {
                result = null;

                return ActionResultStatus.Unsupported;
            }
        }

        /// <summary>
        /// These overloads call the full parser and throw away the outputs the caller does not
        /// need.
        /// </summary>
        private bool GetQueryInfoFromSql(string actionSql, out string table)
        {                
            string whereClause;

            return GetQueryInfoFromSql(actionSql, out table, out whereClause);
        }

        private bool GetQueryInfoFromSql(string actionSql, out string table, out string whereClause)
        {
            string[] retrieved;

            return GetQueryInfoFromSql(actionSql, out table, out whereClause, out retrieved);
        }

        /// <summary>
        /// The table, where and select parts come from the named groups "from", "where" and
        /// "select" of DataUtility.SqlExtractionRegex. The select text is split on commas and
        /// whitespace with empty pieces dropped, so "usr_code,\r\n usr_name" gives ["usr_code",
        /// "usr_name"]. Only a lone "*" becomes null, meaning all fields, while "t.*" or "*, x"
        /// stay as lists. On no match, all three outputs are null and false is returned.
        /// </summary>
        private bool GetQueryInfoFromSql(string actionSql, out string table, out string whereClause, out string[] fields)        
        {
            var match = DataUtility.SqlExtractionRegex.Match(actionSql);

            if (match.Success)
            {
                table = match.Groups["from"].Value;
                whereClause = match.Groups["where"].Value;
                var selectString = match.Groups["select"].Value;

                if (!String.IsNullOrEmpty(selectString))
                {
                    fields = selectString.Split(new[] { ',', ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                    if (fields != null && fields.Length == 1 && fields[0] == "*")
                    {
                        // All fields: kill.

                        fields = null;
                    }
                }
                else
                {
                    fields = null;
                }

                return true;
            }
            else
            {
                table = null;
                whereClause = null;
                fields = null;

                return false;
            }
        }

        /// <summary>
        /// actionSql and parameters are used only to build the error message. Any failure in
        /// GetFieldsForObject is rethrown as a plain Exception whose message combines the SQL text
        /// and the original message. When the provider is not open, the result is NotConnected,
        /// unlike the other methods, which report Unsupported.
        /// </summary>
        public ActionResultStatus GetQueryMetadata(string baseObject, string actionSql, ParameterList parameters, out List<FieldDefinition> result)
        {
            if (IsOpened)
            {
                try 
	            {	        
                    result = GetFieldsForObject(baseObject);

                    return ActionResultStatus.Success;
	            }
	            catch (Exception exception)
	            {
		            throw new Exception(String.Format("Can't determine metadata for query '{0}'. {1}", actionSql, exception.Message));
	            }
            }
            else
            {
                result = null;

                return ActionResultStatus.NotConnected;
            }
        }

        
        /// <summary>
        /// A null or empty base object throws, and GetQueryMetadata turns that into its "Can't
        /// determine metadata" error. Any other name yields a new list.
        /// </summary>
        private List<FieldDefinition> GetFieldsForObject(string baseObject)
        {
            if (!String.IsNullOrEmpty(baseObject))
            {
                var fields = new List<FieldDefinition>();

                return fields;
            }
            else
            {
                throw new Exception("Base object is undefined!");
            }
        }

        /// <summary>
        /// Simulated cookies for the current logged in user.
        /// </summary>
        private CookieContainer CookieContainer { get; set; }

        /// <summary>
        /// Base URL of the TwinField webservice portal.
        /// </summary>
        public string TwinFieldBaseUrl { get; set; }

        private ResultSet GetData(string type, Dictionary<string, string> filters, string[] fieldsToReturn)
        {
            return new ResultSet();
        }

        private bool Login()
        {
            CookieContainer = new CookieContainer();
            
            return false;
        }

        public bool Open(SerializableConnection connection, ConnectionSetting setting)
        {
            // Only connection-string settings whose provider name equals Name ignoring case, such
            // as "twinfield", are accepted. Any other setting returns false and changes no state.
            if (setting is SerializableConnectionString && String.Equals(((SerializableConnectionString) setting).ProviderName, Name, StringComparison.OrdinalIgnoreCase))
            {
                // Both values come from Manager, so Initialize must already have stored it.
                UserId = Manager.Username;
                Password = Manager.Password;

                // A failed login throws before IsOpened is set or the provider is registered, but
                // the credentials copied above remain.
                if (!Login())
                {
                    throw new Exception("Couldn't log in using username/password.");
                }

                // The flag is set before registering, so the provider is already usable by the
                // time the manager learns of it.
                IsOpened = true;
                Manager.RegisterAsConnectionProvider(this);

                return true;
            }
            else
            {
                return false;
            }
        }

        public string SqlParameterFormat
        {
            get
            {
                return "$$";
            }
        }

        /// <summary>
        /// Each read returns a new empty dictionary. Changes made to it are not kept by the
        /// provider.
        /// </summary>
        public Dictionary<string, string> ConnectionSettings { get { return new Dictionary<string, string>(); } }

        public string LastActionSql
        {
            get
            {
                return null;
            }
        }

        public bool IsRemote
        {
            get
            {
                return false;
            }
        }
    }
}
