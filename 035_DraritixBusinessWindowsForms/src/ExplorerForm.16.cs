/*
 * Builds the explorer tree loaders for general ledger periods, journals and accounts, and for
 * documents. Each list loader pairs a function code and a translated caption with a query that
 * runs against the parent node's data context. It hands result rows to the matching Create...Node,
 * Get...ImageSet, Create...QueryWindow and Edit... members of this partial class. Each single-item
 * loader captures one entity and opens that entity's window. Every method yields first and catches
 * any exception, reports it through ApplicationErrorHandler with the form's owner and
 * executionOptions fields, and then returns null, so callers must cope with a null loader.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using System.Windows.Forms;

using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

namespace Draritix.Business.Windows.Forms
{
    public partial class ExplorerForm : AdvancedForm, IDocumentManager
    {
        /// <summary>
        /// Builds the loader for one period row. Its caption is the row's gpd_label, and it passes
        /// null in the query and child-node slots, so it has nothing of its own to fetch.
        /// </summary>
        private async Task<NodeLoader> CreateGlPeriodNodeLoader(
            BusGlPeriodsREntity glPeriod)
        {
            try
            {
                // Task.Yield makes the method return an incomplete task at once, so the
                // construction below runs as a continuation and not synchronously inside the
                // caller's await.
                await Task.Yield();

                // The image-set lambda ignores its argument and always yields
                // BusImageSets.GlPeriod, whatever state the node is in.
                return new NodeLoader
                (
                    new GlPeriodSummary().FunctionCode,
                    glPeriod.gpd_label,
                    null,
                    null,
                    null,
                    null,
                    true,
                    i => BusImageSets.GlPeriod,
                    null,
                    null,
                    async i =>
                    {
                        await Task.Yield();

                        // The window receives the lambda's argument together with the glPeriod
                        // captured when the loader was built, so this window always shows the same
                        // period even if the row is reloaded later.
                        var window = new BusGlPeriodWindow(i, glPeriod);

                        return window;
                    },
                    null
                )
                { };
            }
            catch (Exception ex)
            {
                // A failure is reported with the form's owner and executionOptions fields instead
                // of being rethrown, so one broken loader does not tear down the whole tree.
                ApplicationErrorHelper.HandleUnexpectedException(this.owner,
                                                                 executionOptions,
                                                                 null,
                                                                 ex,
                                                                 false);

                // Null tells the caller that the loader could not be built.
                return null;
            }
        }

        /// <summary>
        /// Builds the top-level periods loader. Its children come from a query, and each row goes
        /// through CreateGlPeriodNode, GetGlPeriodImageSet, CreateGlPeriodQueryWindow and
        /// EditGlPeriod.
        /// </summary>
        private async Task<NodeLoader> CreateGlPeriodsNodeLoader()
        {
            try
            {
                await Task.Yield();

                // One QueryObject is created per loader and captured by the lambda below, so every
                // expansion of this node runs the same instance again.
                var query =
                new QueryObject();

                // gpd_code is appended to the select list taken from R<GlPeriodList>(), so that
                // field is present on each row that CreateGlPeriodNode receives.
                query.AddSelect(R<GlPeriodList>().Append(BusGlPeriodsRFields.Current.gpd_code));

                return new NodeLoader
                (
                    new GlPeriodList().FunctionCode,
                    DataContext.Current.Translations.bus_general_ledger_periods,
                    null,
                    (i) =>
                    {
                        // The query runs only when the loader calls this lambda, and it runs on
                        // the parent node's DataContext rather than on DataContext.Current, so the
                        // parent must already carry a context.
                        return
                        i.Parent.DataContext.
                            ExecuteEnumerableAsync
                            (query);
                    },
                    CreateGlPeriodNode,
                    null,
                    false,
                    GetGlPeriodImageSet,
                    i => BusImageSets.GlPeriod,
                    i => BusImageSets.GlPeriod,
                    CreateGlPeriodQueryWindow,
                    EditGlPeriod);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.owner,
                                                                 executionOptions,
                                                                 null,
                                                                 ex,
                                                                 false);

                return null;
            }            
        }

        /// <summary>
        /// Follows the same shape as the periods loader, with the journal list function code,
        /// caption, image sets and journal callbacks.
        /// </summary>
        private async Task<NodeLoader> CreateGlJournalsNodeLoader()
        {
            try
            {
                await Task.Yield();

                var query =
                new QueryObject();

                // gjl_code is added to the selected fields so that CreateGlJournalNode and the
                // journal callbacks receive it with each row.
                query.AddSelect(R<GlJournalList>().Append(BusGlJournalsRFields.Current.gjl_code));

                return new NodeLoader
                (
                    new GlJournalList().FunctionCode,
                    DataContext.Current.Translations.bus_general_ledger_journals,
                    null,
                    (i) =>
                    {
                        // This call is deferred in the same way: nothing reaches the database
                        // until the node's children are requested.
                        return
                        i.Parent.DataContext.
                            ExecuteEnumerableAsync
                            (query);
                    },
                    CreateGlJournalNode,
                    null,
                    false,
                    GetGlJournalImageSet,
                    i => BusImageSets.GlJournal,
                    i => BusImageSets.GlJournal,
                    CreateGlJournalQueryWindow,
                    EditGlJournal);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.owner,
                                                                 executionOptions,
                                                                 null,
                                                                 ex,
                                                                 false);

                return null;
            }            
        }

        /// <summary>
        /// The loader for one journal row is titled with gjl_label and carries no query of its own.
        /// </summary>
        private async Task<NodeLoader> CreateGlJournalNodeLoader(
            BusGlJournalsREntity glJournal)
        {
            try
            {
                await Task.Yield();

                return new NodeLoader
                (
                    new GlJournalSummary().FunctionCode,
                    glJournal.gjl_label,
                    null,
                    null,
                    null,
                    null,
                    true,
                    i => BusImageSets.GlJournal,
                    null,
                    null,
                    async i =>
                    {
                        await Task.Yield();

                        // The captured glJournal is passed to the window together with the
                        // loader's argument, which binds the window to this specific journal.
                        var window = new BusGlJournalWindow(i, glJournal);

                        return window;
                    },
                    null
                )
                { };
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.owner,
                                                                 executionOptions,
                                                                 null,
                                                                 ex,
                                                                 false);

                return null;
            }         
        }

        /// <summary>
        /// The documents loader follows the list pattern, using the documents function code and the
        /// bus_documents caption.
        /// </summary>
        private async Task<NodeLoader> CreateDocumentsNodeLoader()
        {
            try
            {
                await Task.Yield();

                var query =
                  new QueryObject();

                // Unlike the ledger lists, this query appends dct_label rather than a code field.
                query.AddSelect(R<DocumentList>().Append(BusDocumentsRFields.Current.dct_label));

                return new NodeLoader
                (
                    new DocumentList().FunctionCode,
                    DataContext.Current.Translations.bus_documents,
                    null,
                    (i) =>
                    {
                        // The document rows come from the parent node's context when the node is
                        // expanded, and they are passed to CreateDocumentNode.
                        return
                            i.Parent.DataContext.
                                ExecuteEnumerableAsync
                                    (query);
                    },
                    CreateDocumentNode,
                    null,
                    false,
                    GetDocumentImageSet,
                    i => BusImageSets.Documents,
                    i => BusImageSets.Documents,
                    CreateDocumentQueryWindow,
                    EditDocument);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.owner,
                                                                 executionOptions,
                                                                 null,
                                                                 ex,
                                                                 false);

                return null;
            }            
        }

        /// <summary>
        /// The accounts loader follows the list pattern, with the account function code and
        /// callbacks and GlAccount images.
        /// </summary>
        private async Task<NodeLoader> CreateGlAccountsNodeLoader()
        {
            try
            {
                await Task.Yield();

                var query =
                new QueryObject();

                // gat_code is appended to the select list so that each account row passed to
                // CreateGlAccountNode includes it.
                query.AddSelect(R<GlAccountList>().Append(BusGlAccountsRFields.Current.gat_code));

                return new NodeLoader
                (
                    new GlAccountList().FunctionCode,
                    DataContext.Current.Translations.bus_general_ledger_accounts,
                    null,
                    (i) =>
                    {
                        // The query is executed each time the lambda is called, and it reuses the
                        // same captured QueryObject.
                        return
                            i.Parent.DataContext.
                                ExecuteEnumerableAsync
                                    (query);
                    },
                    CreateGlAccountNode,
                    null,
                    false,
                    GetGlAccountImageSet,
                    i => BusImageSets.GlAccount,
                    i => BusImageSets.GlAccount,
                    CreateGlAccountQueryWindow,
                    EditGlAccount);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.owner,
                                                                 executionOptions,
                                                                 null,
                                                                 ex,
                                                                 false);

                return null;
            }            
        }

        /// <summary>
        /// The loader for a single account row is titled with gat_label and has only an image set
        /// and a window factory.
        /// </summary>
        private async Task<NodeLoader> CreateGlAccountNodeLoader(
            BusGlAccountsREntity glAccount)
        {
            try
            {
                await Task.Yield();

                return new NodeLoader
                (
                    new GlAccountSummary().FunctionCode,
                    glAccount.gat_label,
                    null,
                    null,
                    null,
                    null,
                    true,
                    i => BusImageSets.GlAccount,
                    null,
                    null,
                    async i =>
                    {
                        await Task.Yield();

                        // BusGlAccountsWindow receives the loader's argument and the glAccount
                        // that was captured when this loader was created.
                        var window = new BusGlAccountsWindow(i, glAccount);

                        return window;
                    },
                    null
                )
                { };
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(this.owner,
                                                                 executionOptions,
                                                                 null,
                                                                 ex,
                                                                 false);

                // As with the other loaders, a failure yields null after it has been reported.
                return null;
            }
        }        
    }
}
