/*
 * Ties the Draritix data context to this provider's implementations. The static constructor runs
 * once, before the type is first used, and initializes shared helpers from a boot-time GlobalState
 * and default ExecutionOptions. Each instance gives DataContextBase a new ActionProcedures,
 * DefaultTranslations, Rules and Modules, plus the shared translation store, chained to a previous
 * context. Current and GetCurrent get the context through the base GetDataContext. They supply a
 * factory that builds a new DataContext from the previous one.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Data context of this provider.
    /// </summary>
    internal class DataContext : DataContextBase
   {
        /// <summary>
        /// If initialization throws here, the type fails to initialize, and every later use of
        /// DataContext throws TypeInitializationException.
        /// </summary>
        static DataContext()
        {
            GlobalState owner = GlobalState.FromBootState();
            ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, global::Draritix.AdoNet.Helpers.AssemblyHolder.LoadedAssembly);

            InternalHelper.EnsureInitialized(owner, executionOptions);
        }

        internal DataContext(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DataContextBase previous) : base(
            owner,
            executionOptions,
            new ActionProcedures(),
            new DefaultTranslations(),
            new Rules(),
            new Modules(),
            previous,
            global::Draritix.AdoNet.Helpers.TranslationStoreHolder.Translations)
      {
      }

      /// <summary>
      /// Returns the current data context for this process.
      /// </summary>
      /// <returns>Current data context.</returns>
      public new static DataContext Current
      {
         get
         {
            GlobalState owner = GlobalState.ForProperty(
               "B.Base.Database.DataContext.general.get_Current");

            // Current takes its options from the shared holder, not from the caller. Use
            // GetCurrent when the caller's own options must apply.
            ExecutionOptions executionOptions = global::Draritix.AdoNet.Helpers.ExecutionOptionsHolder.Options;

            try
            {
               return GetCurrent(owner, executionOptions);
            }
            catch (Exception e)
            {
               DraritixException.HandleAndThrowError(
                      DraritixTraceLevel.Error,
                      DraritixTraceTag.Error,
                      e,
                      "Getting current data context.");

                throw;
            }
        }
      }

      public static DataContext GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
      {
         // The lambda receives the previous context from GetDataContext and captures this call's
         // owner and options for the new instance.
         return GetDataContext(owner, executionOptions, c => new DataContext(owner, executionOptions, c));
      }

      public override String SystemName
      {
         get
         {
            return "Draritix.AdoNet";
         }
      }

      public override String Version
      {
         get
         {
            // Matches the 22.0.223 declared in the assembly version attributes.
            return "22.0.223";
         }
      }

      public override String CopyrightText
      {
         get { return DataContextBase.DefaultCopyrightText; }
      }
    }
}
