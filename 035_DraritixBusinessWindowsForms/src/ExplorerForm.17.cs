/*
 * Builds NodeLoader objects for explorer tree nodes covering organizations, general ledger years,
 * transactions and transaction lines. Methods that take an entity build a node labelled from that
 * entity's label column. Each such node gets a summary image set and a delegate that defers child
 * loading to a per-type helper. The parameterless list methods build a node labelled with a
 * translated folder name, whose query delegate runs a fresh list query. Every method yields once
 * before building its loader, and turns any exception into a reported error plus a null result, so
 * callers must check for null.
 */
using Infragistics.Win.UltraWinGrid;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Draritix.Producer;

namespace Draritix.Business.Windows.Forms
{
  public partial class ExplorerForm
  {
    /// <summary>
    ///   Loads all child nodes for a organization.
    /// </summary>
    /// <returns>A NodeLoader instance.</returns>
    private async Task<NodeLoader>
      GetOrganizationNodeLoader(
        BusOrganizationsREntity entity
      )
    {
      // A null entity fails on the label read inside this try, so it reaches the handler below and
      // yields null instead of throwing to the caller.
      try
      {
        // Task.Yield makes the method always complete asynchronously, so the caller regains
        // control before the loader is built; on the UI thread the rest resumes through its
        // synchronization context.
        await Task.Yield();

        // The summary object is created only to read its FunctionCode. The child delegate captures
        // entity, so R2 runs only when the loader invokes the delegate, not while this node is
        // being built.
        return
          new NodeLoader(
            new OrganizationSummary().FunctionCode,
            entity.ogn_label,
            null,
            null,
            null,
            null,
            true,
            e => OrganizationSummary.ImageSet,
            null,
            null,
            async parent =>
              await
                R2(
                  entity
                ),
            null
          );
      }
      catch (Exception e)
      {
        // The error is reported with the form's owner and executionOptions; returning null instead
        // of rethrowing means a failure here does not fault the awaiting caller's task.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        return null;
      }
    }

    /// <summary>
    ///   Loads all child nodes for a year.
    /// </summary>
    /// <returns>A NodeLoader instance.</returns>
    private async Task<NodeLoader>
      GetGlYearNodeLoader(
        BusGlYearsREntity entity
      )
    {
      try
      {
        await Task.Yield();

        // Same shape as the organization loader, with the year's gyr_label as text and R5 deferred
        // behind the captured entity.
        return
          new NodeLoader(
            new GlYearSummary().FunctionCode,
            entity.gyr_label,
            null,
            null,
            null,
            null,
            true,
            e => GlYearSummary.ImageSet,
            null,
            null,
            async parent =>
              await
                R5(
                  entity
                ),
            null
          );
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        return null;
      }
    }

    private async Task<NodeLoader>
      GetGlYearListNodeLoader()
    {
      try
      {
        await Task.Yield();

        var queryObject = new QueryObject();
        queryObject.AddSelect(
          R<GlYearList>().Append(
            BusGlYearsRFields.Current.gyr_code
          )
        );

        // Unlike the entity loaders, the text comes from the current DataContext's translations
        // and the flag is false. Two image selectors are given, one from GlYearList and one from
        // GlYearFolder. The query delegate builds a new GlYearList on every call, so each
        // invocation issues its own Query.
        return
          new NodeLoader(
            new GlYearList().FunctionCode,
            DataContext.Current.Translations.bus_general_ledger_years,
            null,
            e =>
              new GlYearList().Query(),
            G,
            null,
            false,
            W,
            e =>
              GlYearList.ImageSet,
            e =>
              GlYearFolder.ImageSet,
            w,
            X
          );
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        return null;
      }
    }

    /// <summary>
    ///   Loads all child nodes for a transaction.
    /// </summary>
    /// <returns>A NodeLoader instance.</returns>
    private async Task<NodeLoader>
      GetGlTransactionNodeLoader(
        BusGlTransactionsREntity entity
      )
    {
      try
      {
        await Task.Yield();

        // Transaction counterpart: label from gtn_label, with child loading deferred to R8 through
        // the captured entity.
        return
          new NodeLoader(
            new GlTransactionSummary().FunctionCode,
            entity.gtn_label,
            null,
            null,
            null,
            null,
            true,
            e => GlTransactionSummary.ImageSet,
            null,
            null,
            async parent =>
              await
                R8(
                  entity
                ),
            null
          );
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        return null;
      }
    }

    private async Task<NodeLoader>
      GetGlTransactionListNodeLoader()
    {
      try
      {
        await Task.Yield();

        var queryObject = new QueryObject();
        queryObject.AddSelect(
          R<GlTransactionList>().Append(
            BusGlTransactionsRFields.Current.gtn_code
          )
        );

        // Mirrors the year list loader, with transaction list and folder image sets and its own
        // set of delegate members.
        return
          new NodeLoader(
            new GlTransactionList().FunctionCode,
            DataContext.Current.Translations.bus_general_ledger_transactions,
            null,
            e =>
              new GlTransactionList().Query(),
            H,
            null,
            false,
            Z,
            e =>
              GlTransactionList.ImageSet,
            e =>
              GlTransactionFolder.ImageSet,
            z,
            aA
          );
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        return null;
      }
    }

    /// <summary>
    ///   Loads all child nodes for a transaction line.
    /// </summary>
    /// <returns>A NodeLoader instance.</returns>
    private async Task<NodeLoader>
      GetGlTransactionLineNodeLoader(
        BusGlTransactionLinesREntity entity
      )
    {
      try
      {
        await Task.Yield();

        // Transaction line counterpart keyed on gte_label, with R11 deferred behind the captured
        // entity.
        return
          new NodeLoader(
            new GlTransactionLineSummary().FunctionCode,
            entity.gte_label,
            null,
            null,
            null,
            null,
            true,
            e => GlTransactionLineSummary.ImageSet,
            null,
            null,
            async parent =>
              await
                R11(
                  entity
                ),
            null
          );
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        return null;
      }
    }

    private async Task<NodeLoader>
      GetGlTransactionLineListNodeLoader()
    {
      try
      {
        await Task.Yield();

        var queryObject = new QueryObject();
        queryObject.AddSelect(
          R<GlTransactionLineList>().Append(
            BusGlTransactionLinesRFields.Current.gte_code
          )
        );

        // Last list loader, for transaction lines; as in the others, any exception during
        // construction, including one from reading the translation, ends in the catch below.
        return
          new NodeLoader(
            new GlTransactionLineList().FunctionCode,
            DataContext.Current.Translations.bus_general_ledger_transaction_lines,
            null,
            e =>
              new GlTransactionLineList().Query(),
            h,
            null,
            false,
            aa,
            e =>
              GlTransactionLineList.ImageSet,
            e =>
              GlTransactionLineFolder.ImageSet,
            aB,
            ab
          );
      }
      catch (Exception e)
      {
        // As in every method here, a failure is reported once, and the null result leaves handling
        // of the missing loader to the caller.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        return null;
      }
    }
  }
}
