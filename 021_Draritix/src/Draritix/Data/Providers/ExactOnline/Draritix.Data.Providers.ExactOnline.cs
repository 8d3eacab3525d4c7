using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Draritix.Basics;
#pragma warning disable CS1591

namespace Draritix.Data.Providers.ExactOnline
{
   /// <summary>
   ///   Combines the Exact Online XML, REST and premium providers into a single provider.
   /// </summary>
   public partial class ExactOnlineProvider : IConnectionDataProvider, IDocumentManagement
   {
      /// <summary>
      ///   Called optionally after reinitializing the connection.
      ///   Could be used to rebind a connection that is needed in the provider implementation.
      /// </summary>
      public void AfterReinitializeConnection(GlobalState owner, ExecutionOptions executionOptions)
      {
      }

      /// <summary>
      ///   Starts a transaction.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      public ActionResultStatus BeginTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      {
         // All three providers are called before any result is inspected, so each interface begins
         // its transaction even when another reports failure. If one of them throws, the providers
         // after it in this order are not called.
         ActionResultStatus resultStatus1 = XmlProvider.BeginTransaction(owner, executionOptions, sqlExecutionStep);
         ActionResultStatus resultStatus2 = RestProvider.BeginTransaction(owner, executionOptions, sqlExecutionStep);
         ActionResultStatus resultStatus3 = PremiumProvider.BeginTransaction(owner, executionOptions, sqlExecutionStep);

         // REST has priority, then XML, then premium. When neither REST nor XML succeeds, the
         // premium status is returned whether or not it succeeded. For example, XML OK, REST FAIL
         // and premium FAIL gives XML's OK.
         return resultStatus2.IsSuccessState()
            ? resultStatus2
            : resultStatus1.IsSuccessState()
               ? resultStatus1
               : resultStatus3;
      }

      /// <summary>
      ///   Ends a transaction.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="transactionCompletion">How the transaction is to be completed.</param>
      public ActionResultStatus EndTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TransactionCompletion transactionCompletion)
      {
         // Same order and selection as BeginTransaction: every provider gets the completion before
         // the REST, XML, premium priority is applied. A throw stops the providers that follow.
         ActionResultStatus resultStatus1 = XmlProvider.EndTransaction(owner, executionOptions, sqlExecutionStep, transactionCompletion);
         ActionResultStatus resultStatus2 = RestProvider.EndTransaction(owner, executionOptions, sqlExecutionStep, transactionCompletion);
         ActionResultStatus resultStatus3 = PremiumProvider.EndTransaction(owner, executionOptions, sqlExecutionStep, transactionCompletion);

         // Returns REST's status when it succeeded, else XML's when it succeeded, else premium's
         // whatever its state.
         return resultStatus2.IsSuccessState()
            ? resultStatus2
            : resultStatus1.IsSuccessState()
               ? resultStatus1
               : resultStatus3;
      }

      /// <summary>
      /// Chooses the providers for an action. An action starting with "use" goes to all target
      /// providers. An "XML:" prefix goes to the XML provider only. Anything else goes to REST
      /// only.
      /// </summary>
      private IEnumerable<IConnectionDataProvider> GetTargetProvidersForAction(GlobalState owner, ExecutionOptions executionOptions, ref string action)
      {
         // This test comes first, so a "use" action reaches all targets unchanged. StartsWith here
         // is case-sensitive, so "Use..." falls through to REST.
         if (action.StartsWith("use"))
         {
            return GetConnections(owner, executionOptions);
         }

         if (!String.IsNullOrEmpty(action) && action.StartsWith("XML:"))
         {
            // Strips the four-character prefix through the ref parameter, so the caller sends
            // "XML:GetX" as "GetX".
            action = action.Substring(4);

            return new IConnectionDataProvider[] { XmlProvider };
         }

         // Every action without a recognised prefix goes to REST, including one that starts with
         // "xml:" in lower case.
         return new IConnectionDataProvider[] { RestProvider };
      }
   }
}
