using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Profiling;
using Draritix.Data.Providers.DirectConnect.Providers.ExactOnline;
using Draritix.Data.Providers.DirectConnect.Providers.General.Statements.Select;
using Draritix.Data.Providers.Events;
using Draritix.Data.Providers.Profiling;
using Draritix.Data.Providers.ExactOnline.Providers.ExactOnline;
using Draritix.Data.Providers.ExactOnline.Providers.General;
using Draritix.Data.Providers.ExactOnline.Providers.General.Events;
using Draritix.Data.Providers.ExactOnline.Providers.General.Utility;
using Draritix.Data.Providers.ExactOnline.Providers.Profiling;
using Draritix.Data.Providers.ExactOnline.Providers.Profiling.Events;
using Draritix.Data.Providers.ExactOnline.Providers.REST;
using Draritix.Data.Providers.ExactOnline.Providers.REST.Events;
using Draritix.Data.Providers.ExactOnline.RestErrors;
using Draritix.Data.Providers.ExactOnline.RestErrors.REST;
using Draritix.Data.Querying;
using Draritix.Data.Types;
using Draritix.Definitions.SqlParsing;
using Draritix.Properties;
using Draritix.Providers.ExactOnline;
using Draritix.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    ///   Data provider for Exact Online.
    /// </summary>
    public partial class ExactOnlineProvider
        : IConnectionDataProvider,
          ISupportsOAuth,
          IDocumentManagement
    {
        /// <summary>
        ///   Obtain all columns from system tables
        /// </summary>
        /// <param name="state">The global state of execution.</param>
        /// <param name="executionOptions">Options to influence the execution.</param>
        /// <param name="executionStep">Step to produce the enumerator.</param>
        /// <returns>
        ///   Columns live accessible by the REST and XML providers.
        /// </returns>
        public IEnumerable<ISparseArray> GetSystemColumnsLive(
            GlobalState state,
            ExecutionOptions executionOptions,
            SqlExecutionStep executionStep)
        {
            // Unlike GetConnections, the Use flags are not consulted here: REST and XML are always
            // queried. Each must be a GenericProvider or the cast throws InvalidCastException.
            foreach (var row in ((GenericProvider)RestProvider).GetSystemColumnsLive(
                state,
                executionOptions,
                executionStep))
            {
                yield return row;
            }

            // XML is queried only after every REST row has been consumed; a consumer that stops
            // early never reaches it.
            foreach (var row in ((GenericProvider)XmlProvider).GetSystemColumnsLive(
                state,
                executionOptions,
                executionStep))
            {
                yield return row;
            }
        }


        /// <summary>
        ///   Obtain all system table function parameters from the data provider.
        /// </summary>
        /// <param name="state">The global state of execution.</param>
        /// <param name="executionOptions">Options to influence the execution.</param>
        /// <param name="executionStep">Step to produce the enumerator.</param>
        /// <returns>
        ///   Parameters of the table functions live accessible by the REST and XML providers.
        /// </returns>
        public IEnumerable<ISparseArray> GetSystemTableFunctionParametersLiveRows(
            GlobalState state,
            ExecutionOptions executionOptions,
            SqlExecutionStep executionStep)
        {
            // REST rows always precede XML rows, and the Use flags are not consulted here either.
            foreach (var row in ((GenericProvider)RestProvider).GetSystemTableFunctionParametersLiveRows(
                state,
                executionOptions,
                executionStep))
            {
                yield return row;
            }

            foreach (var row in ((GenericProvider)XmlProvider).GetSystemTableFunctionParametersLiveRows(
                state,
                executionOptions,
                executionStep))
            {
                yield return row;
            }
        }

        /// <summary>
        ///   Returns the sample SQL statements of all active providers.
        /// </summary>
        /// <returns>
        ///   Sample SQL statements.
        /// </returns>
        public IEnumerable<string> GetSampleSqlStatements(
            GlobalState state,
            ExecutionOptions executionOptions,
            SqlExecutionStep executionStep,
            long? rowLimit)
        {
            // Enumerates GetConnections lazily, so the no-active-provider exception surfaces
            // during this enumeration.
            foreach (var connectMethod
                in GetConnections(
                        state,
                        executionOptions))
            {
                // Each connection must also implement IDataProvider or this cast throws
                // InvalidCastException.
                foreach (var connectMethodText in ((IDataProvider)connectMethod)
                    .GetSampleSqlStatements(
                        state,
                        executionOptions,
                        executionStep,
                        rowLimit))
                {
                    yield return connectMethodText;
                }
            }
        }

        /// <summary>
        ///   Construct an enumerable list of providers active for this instance.
        /// </summary>
        /// <returns>
        ///   Enumerable list of providers.
        /// </returns>
        IEnumerable<IConnectionDataProvider> GetConnections(
            GlobalState state,
            ExecutionOptions executionOptions)
        {
            // Runs only on the first MoveNext, because this is an iterator, so callers get the
            // exception when they enumerate, not when they call. The check covers only the three
            // flags: with UsePremiumProvider set but IsPremium false, it passes and the sequence
            // comes out empty.
            if (!UseRestProvider
                &&
                !UseXmlProvider
                &&
                !UsePremiumProvider)
            {
                throw new ValidationException(
                    DefaultGlobalState,
                    null,
                    "itgeneor310",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                        DefaultGlobalState,
                        null,
                        "fenladex_sql_eor310_user_message"));
            }

            // Order is REST, then XML, then premium, and the merged sample statements keep that
            // order.
            if (UseRestProvider)
            {
                yield return RestProvider;
            }

            if (UseXmlProvider)
            {
                yield return XmlProvider;
            }

            // Premium needs both the flag and IsPremium; UsePremiumProvider alone yields nothing.
            if (IsPremium && UsePremiumProvider)
            {
                yield return PremiumProvider;
            }
        }
    }
}
