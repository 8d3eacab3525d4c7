// Members that 061 calls on the data layer in the form of another version of it; each hands on to the member of
// the built data layer that does the work (or, where the built layer has none, does it here as noted).
using System.Net;
using System.Threading;
using Draritix.Producer.Data;

namespace Draritix.Producer.Web
{
    /// <summary>
    /// Each method here gives a data-layer member the shorter signature its callers use and hands
    /// the call on, filling the arguments the callers do not give with null, a new GlobalState or a
    /// default object; RemoveLogOnInfo and TruncateWithEllipsis do their work in place.
    /// </summary>
    public static class DataLayerExtensions
    {
        public static string GetUserDescription(this ConnectionManager connectionManager)
        {
            // The caller gives no GlobalState, so one is made here from the method's name, and
            // null stands for the execution options.
            GlobalState owner = GlobalState.ForMethod(nameof(GetUserDescription));
            return connectionManager.GetUserDescription(owner, null);
        }

        public static PartitionInfo[] GetPartitions(this ConnectionManager connectionManager, GlobalState owner, ExecutionOptions executionOptions)
        {
            // The trailing null fills the one argument of the manager's own GetPartitions that
            // callers never give.
            return connectionManager.GetPartitions(owner, executionOptions, null);
        }

        public static ActionResultStatus SetSelectedPartitions(this ConnectionManager connectionManager, GlobalState owner, ExecutionOptions executionOptions, SetPartitionMode setPartitionMode, string[] partitions)
        {
            // Partition selection goes to the active connection provider rather than to the
            // manager, with null in the place before the mode.
            return connectionManager.ActiveConnectionProvider.SetSelectedPartitions(owner, executionOptions, null, setPartitionMode, partitions);
        }

        public static ResultSet PassthroughSqlActionTable(this ConnectionManager connectionManager, GlobalState owner, ExecutionOptions executionOptions, string actionSql)
        {
            // Runs the action SQL with no parameter list; null fills the manager's last argument.
            return connectionManager.PassthroughSqlActionTable(owner, executionOptions, actionSql, null);
        }

        /// <summary>
        /// Removes the user's log on information from the repository session. Nothing in the build sets it (the data
        /// context's SetSessionInfoProcedure is called by nothing), so there is none to remove.
        /// </summary>
        public static void RemoveLogOnInfo(this ActionProcedures actionProcedures, GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        /// <summary>
        /// Whether the licence allows the function before the user's rights are loaded: the licence check of the
        /// function for this application.
        /// </summary>
        public static bool IsLicensedBeforeAuthorizationsLoaded(this IFunctionLicenseRequirements requirements, GlobalState owner, ExecutionOptions executionOptions, string functionCode, out bool changesAllowedByLicense)
        {
            // The licence is checked for the application that Application.GetMyApp gives for this
            // owner and options, and changesAllowedByLicense comes straight from that check.
            return requirements.IsLicensed(owner, executionOptions, Draritix.Basics.Application.GetMyApp(owner, executionOptions), functionCode, out changesAllowedByLicense);
        }

        public static C FetchMulti<E, C, F, R>(this FactoryBase<E, C, F, R> factory, GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject = null, bool forUpdate = false)
            where E : EntityBase where C : class, IEntityCollection<E> where F : EntityFieldCollection where R : RelationCollection
        {
            // A null queryObject becomes a new, empty QueryObject, so the factory always gets a
            // query object.
            return factory.FetchMulti(owner, executionOptions, queryObject ?? new QueryObject());
        }

        public static E FetchSingle<E, C, F, R>(this FactoryBase<E, C, F, R> factory, GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject, bool forUpdate)
            where E : EntityBase where C : class, IEntityCollection<E> where F : EntityFieldCollection where R : RelationCollection
        {
            // Fetches with the given query object as it stands; there is no null replacement here
            // as in FetchMulti.
            return factory.FetchSingle(owner, executionOptions, queryObject);
        }

        public static string GetFormat(this ConnectionManager connectionManager, GlobalState owner, ExecutionOptions executionOptions, string function, params object[] arguments)
        {
            // The cast needs the active provider to be a GenericProvider; any other provider type
            // makes the cast throw an InvalidCastException before GetFormat runs.
            return ((GenericProvider)connectionManager.ActiveConnectionProvider).GetFormat(owner, executionOptions, null, function, arguments);
        }

        public static ResultSet Fetch(this ConnectionManager connectionManager, GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
        {
            // Null goes in the place after the options and in the last place; all the other
            // arguments pass through in their order.
            return connectionManager.Fetch(owner, executionOptions, null, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount, null);
        }

        /// <summary>
        /// Runs an insert, update or delete on a table and gives the number of rows it changed.
        /// </summary>
        public static long? PassthroughSqlAction(this ConnectionManager connectionManager, GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters, string tableName)
        {
            // The two trailing nulls fill the manager's last two arguments; actionSql and
            // parameters pass through unchanged.
            return connectionManager.PassthroughSqlAction(owner, executionOptions, actionSql, parameters, null, null);
        }

        public static ResultSet PassthroughSqlActionTable(this ActionProcedures actionProcedures, GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters)
        {
            // The ActionProcedures instance only selects this method; the statement runs on the
            // connection manager of the current data context.
            return DataContext.Current.ConnectionManager.PassthroughSqlActionTable(owner, executionOptions, actionSql, parameters);
        }

        public static object PassthroughSqlActionScalar(this ActionProcedures actionProcedures, GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters)
        {
            // As above, the current data context's connection manager does the work, with null for
            // its last two arguments.
            return DataContext.Current.ConnectionManager.PassthroughSqlActionScalar(owner, executionOptions, actionSql, parameters, null, null);
        }

        public static DatabaseColumn Add(this EntityFieldCollection entityFields, GlobalState owner, ExecutionOptions executionOptions, string name, DatabaseColumn column)
        {
            // The entity fields collection adds the column object as given and returns what its
            // own Add returns.
            return entityFields.Add(owner, executionOptions, column);
        }

        public static void AddSort(this QueryObject queryObject, DatabaseColumn field, SortDirection sortDirection)
        {
            // Sorting needs a GlobalState that the caller does not give, so one is made from the
            // method's name, with null options.
            queryObject.AddSort(GlobalState.ForMethod(nameof(AddSort)), null, field, sortDirection);
        }

        public static int GetPositionByColumnNameSafe(this DatabaseColumnDefinitionCollection columns, GlobalState owner, ExecutionOptions executionOptions, string columnName, bool throwWhenMissing)
        {
            // The lookup goes to the collection's three-argument form with the owner, options and
            // column name.
            return columns.GetPositionByColumnNameSafe(owner, executionOptions, columnName);
        }

        public static string GetFileNameOfFile(this string displayOptions) => DisplayControlOptionsHelper.GetFileNameOfFile(displayOptions);

        public static string GetMimeTypeOfFile(this string displayOptions) => DisplayControlOptionsHelper.GetMimeTypeOfFile(displayOptions);

        public static void AddSort(this QueryObject queryObject, DatabaseColumn field)
        {
            // The same as the sort above but with no direction, so the query object's own
            // two-field AddSort decides the order.
            queryObject.AddSort(GlobalState.ForMethod(nameof(AddSort)), null, field);
        }

        public static T GetOrSet<T>(this SessionVariables sessionVariables, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep, string key, Func<T> initializer)
        {
            // The six nulls fill the optional arguments between key and initializer, so only the
            // initializer decides the value set when key is absent.
            return sessionVariables.GetOrSet(owner, executionOptions, executionStep, key, null, null, null, null, null, null, initializer);
        }

        public static void Add<K, V>(this Tree<K, V> tree, GlobalState owner, ExecutionOptions executionOptions, K key, Tree<K, V> value)
        {
            // The tree's own Add takes only key and value; owner and options are accepted for the
            // callers' form alone.
            tree.Add(key, value);
        }

        public static bool Remove<K, V>(this Tree<K, V> tree, GlobalState owner, ExecutionOptions executionOptions, K key)
        {
            // Returns the tree's own result for the removal of key.
            return tree.Remove(key);
        }

        public static string TruncateWithEllipsis(this string text, int maximumLength, string ellipsis)
        {
            // Null and text no longer than maximumLength come back unchanged; otherwise the
            // ellipsis replaces the tail so the result is exactly maximumLength long, e.g.
            // "abcdefghij", 8, "..." gives "abcde" + "..." = "abcde...". An ellipsis longer than
            // maximumLength makes Substring's length negative, which throws.
            return text == null || text.Length <= maximumLength ? text : text.Substring(0, maximumLength - ellipsis.Length) + ellipsis;
        }

        /// <summary>
        /// The access control of the web application for one request (as the web applications of 011 run it): refused
        /// with the rule's error when a rule denies the caller.
        /// </summary>
        public static void CheckAccessControl(this WebApplicationSetting setting, GlobalState owner, ExecutionOptions executionOptions, string logOnCode, string dataContainerId, IPAddress ipV6AddressClient, string context, string userAgent, string httpVerb, string receivingUrl)
        {
            // Checked before any rule, so a request whose address could not be read
            // (GetHttpRequestMessageIpV6Address gives null then) is refused with itgenwag002 even
            // when no access control is set.
            if (ipV6AddressClient == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenwag002", "The IPv6 address of the client is required.");
            }

            // With no access control configured every request passes; otherwise the first denying
            // rule comes back as blockingElement.
            if (setting.AccessControl != null
                && !setting.AccessControl.AccessAllowed(owner, executionOptions, logOnCode, dataContainerId, ipV6AddressClient, context, httpVerb, receivingUrl, out AccessControlElement blockingElement))
            {
                // The rule's own code and message are used when present; a missing element or an
                // empty field falls back to itgenwag001 and a generic text.
                throw new ValidationException(owner, executionOptions,
                    string.IsNullOrEmpty(blockingElement?.ErrorCode) ? "itgenwag001" : blockingElement.ErrorCode,
                    string.IsNullOrEmpty(blockingElement?.ErrorMessage) ? "Unauthorized access." : blockingElement.ErrorMessage);
            }
        }
    }
}
