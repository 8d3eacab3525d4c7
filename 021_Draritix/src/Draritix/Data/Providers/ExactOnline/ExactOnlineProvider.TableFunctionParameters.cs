using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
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
        ///   The state of calls made where no caller's state is at hand (with no execution options), as the manager's
        ///   getter makes one.
        /// </summary>
        private GlobalState DefaultGlobalState => GlobalState.ForProperty(nameof(DefaultGlobalState));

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
            if (isPremium && UsePremiumProvider)
            {
                yield return PremiumProvider;
            }
        }
    }
}
