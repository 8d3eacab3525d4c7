/*
 * Builds the NodeLoader objects that the explorer form uses for cost unit, cost centre, article
 * and document nodes, either for a whole list or for a single record. Each list loader captures a
 * QueryObject whose selection comes from R<...>() with one field appended. It passes a delegate
 * that runs that query inside an already completed task, along with a factory method, a list grid
 * and a report action. Each record loader takes a generated entity, uses one of its label fields
 * as the caption and hosts a TabDetailControl. Every method yields first, and on an exception it
 * reports through ApplicationErrorHelper and returns null instead of throwing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Business.Data;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    /// Explorer navigation form for all Business objects.
    /// </summary>
    public partial class ExplorerForm : AdvancedForm, IDocumentManager
    {
        /// <summary>
        /// Record loader for one cost unit: the caption is the entity's cut_label and the function
        /// code comes from a new CostUnitSummary; no query delegate or factory is passed, and only
        /// the 16x16 image selector is set.
        /// </summary>
        private async Task<NodeLoader> GetBusCostUnitLoaderAsync(
                Data.BusCostUnitsREntity node)
        {
            try
            {
                // Task.Yield returns an incomplete task to the caller at once; the rest runs as a
                // continuation posted to the captured synchronization context, so a call from the
                // UI thread still builds the loader on that thread.
                await Task.Yield();

                // The record loaders pass true in the seventh position where the list loaders pass
                // false, and leave the 24x24 and 48x48 image selectors and the final report action
                // null.
                var nodeLoader =
                    new NodeLoader(
                        new CostUnitSummary().FunctionCode,
                        node.cut_label,
                        null,
                        null,
                        null,
                        null,
                        true,
                        n => Images.CostUnit_16x16,
                        null,
                        null,
                        e => e.AddControl(new TabDetailControl()),
                        null);

                return
                    nodeLoader;
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while the loader is being built reach this handler; the
                // lambdas given to NodeLoader run after the try block has exited, so failures
                // inside them are not caught here. After reporting, null is returned, so callers
                // must expect a null loader.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);

                return
                    null;
            }
        }

        /// <summary>
        /// List loader for cost units, captioned with the translated bus_cost_units text and
        /// showing a CostUnitListGrid. GetBusCostUnitSummaryAsync goes in the position where the
        /// document list passes its record loader method.
        /// </summary>
        private async Task<NodeLoader> GetBusCostUnitListAsync()
        {
            try
            {
                await Task.Yield();

                // One QueryObject is created per loader and captured by the data delegate, so each
                // call of that delegate executes the same selection again instead of building a
                // fresh query.
                var qo = new QueryObject();

                // The selection from R<CostUnitList>() is extended with cut_code before it is
                // registered; the cost centre list appends cce_code, and the article and document
                // lists append their label fields.
                qo.AddSelect(R<CostUnitList>().Append(BusCostUnitsRFields.Current.cut_code));

                // qo.Execute() runs synchronously when the delegate is called and its result is
                // wrapped in a completed task, so the calling thread does the query work despite
                // the Task-returning signature. The report action reaches the grid by casting
                // e.Control with as.
                var nodeLoader =
                    new NodeLoader(
                        new CostUnitList().FunctionCode,
                        Data.DataContext.Current.Translations.bus_cost_units,
                        null,
                        _ => Task.FromResult(qo.Execute()),
                        GetBusCostUnitSummaryAsync,
                        null,
                        false,
                        e => Images.PartitionObject_16x16,
                        e => Images.CostUnits_24x24,
                        e => Images.CostUnits_48x48,
                        c => c.AddControl(new CostUnitListGrid()),
                        e => (e.Control as CostUnitListGrid).GenerateReport());

                return
                    nodeLoader;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);

                return
                    null;
            }
        }

        /// <summary>
        /// Record loader for one cost centre, captioned with cce_label and shown with the
        /// CostCentre_16x16 image, built the same way as the cost unit record loader.
        /// </summary>
        private async Task<NodeLoader> GetBusCostCentreLoaderAsync(
                Data.BusCostCentresREntity node)
        {
            try
            {
                await Task.Yield();

                var nodeLoader =
                    new NodeLoader(
                        new CostCentreSummary().FunctionCode,
                        node.cce_label,
                        null,
                        null,
                        null,
                        null,
                        true,
                        n => Images.CostCentre_16x16,
                        null,
                        null,
                        e => e.AddControl(new TabDetailControl()),
                        null);

                return
                    nodeLoader;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);

                return
                    null;
            }
        }

        /// <summary>
        /// List loader for cost centres, captioned with the translated bus_cost_centres text and
        /// showing a CostCentreListGrid; GetBusCostCentreAsync fills the factory position.
        /// </summary>
        private async Task<NodeLoader> GetBusCostCentreListAsync()
        {
            try
            {
                await Task.Yield();

                var qo = new QueryObject();

                // cce_code is the only field appended here, which mirrors the use of cut_code in
                // the cost unit list.
                qo.AddSelect(R<CostCentreList>().Append(BusCostCentresRFields.Current.cce_code));

                var nodeLoader =
                    new NodeLoader(
                        new CostCentreList().FunctionCode,
                        Data.DataContext.Current.Translations.bus_cost_centres,
                        null,
                        _ => Task.FromResult(qo.Execute()),                        
                        GetBusCostCentreAsync,
                        null,
                        false,
                        e => Images.PartitionObject_16x16,
                        e => Images.CostCentres_24x24,
                        e => Images.CostCentres_48x48,
                        c => c.AddControl(new CostCentreListGrid()),
                        e => (e.Control as CostCentreListGrid).GenerateReport());

                return
                    nodeLoader;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);

                return
                    null;
            }
        }


        /// <summary>
        /// Record loader for one document, captioned with dct_label and shown with
        /// DocumentObject_16x16. It is the method the document list loader passes as its factory.
        /// </summary>
        private async Task<NodeLoader> GetCompanyPartitionDocumentLoaderAsync(
            Data.BusDocumentsREntity node)
        {
            try
            {
                await Task.Yield();

                var nodeLoader =
                    new NodeLoader(
                        new DocumentSummary().FunctionCode,
                        node.dct_label,
                        null,
                        null,
                        null,
                        null,
                        true,
                        n => Images.DocumentObject_16x16,
                        null,
                        null,
                        e => e.AddControl(new TabDetailControl()),
                        null);

                return
                    nodeLoader;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);

                return
                    null;
            }
        }


        /// <summary>
        /// Record loader for one article, captioned with ate_label, and otherwise shaped like the
        /// other record loaders.
        /// </summary>
        private async Task<NodeLoader> GetCompanyPartitionArticleLoaderAsync(
    Data.BusArticlesREntity node)
        {
            try
            {
                await Task.Yield();

                var nodeLoader =
                    new NodeLoader(
                        new ArticleSummary().FunctionCode,
                        node.ate_label,
                        null,
                        null,
                        null,
                        null,
                        true,
                        n => Images.CostUnit_16x16,
                        null,
                        null,
                        e => e.AddControl(new TabDetailControl()),
                        null);

                return
                    nodeLoader;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);

                return
                    null;
            }
        }

        /// <summary>
        /// List loader for articles, captioned with the translated bus_articles text, showing an
        /// ArticleListGrid and passing GetCompanyPartitionArticleAsync as its factory.
        /// </summary>
        private async Task<NodeLoader> GetCompanyPartitionArticleListAsync()
        {
            try
            {
                await Task.Yield();

                var qo = new QueryObject();

                // Unlike the cost lists, the article list appends its label field ate_label rather
                // than a code field.
                qo.AddSelect(R<ArticleList>().Append(BusArticlesRFields.Current.ate_label));

                var nodeLoader =
                    new NodeLoader(
                        new ArticleList().FunctionCode,
                        Data.DataContext.Current.Translations.bus_articles,
                        null,
                        _ => Task.FromResult(qo.Execute()),
                        GetCompanyPartitionArticleAsync,
                        null,
                        false,
                        e => Images.PartitionObject_16x16,
                        e => Images.Articles_24x24,
                        e => Images.Articles_48x48,
                        c => c.AddControl(new ArticleListGrid()),
                        e => (e.Control as ArticleListGrid).GenerateReport());

                return
                    nodeLoader;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);

                return
                    null;
            }
        }

        /// <summary>
        /// List loader for documents, captioned with the translated bus_documents text and showing
        /// a DocumentListGrid.
        /// </summary>
        private async Task<NodeLoader> GetCompanyPartitionDocumentListAsync()
        {
            try
            {
                await Task.Yield();

                var qo = new QueryObject();

                // dct_label is appended to the selection from R<DocumentList>(), which matches the
                // field the document record loader uses as its caption.
                qo.AddSelect(R<DocumentList>().Append(BusDocumentsRFields.Current.dct_label));

                // The GetCompanyPartitionDocumentLoaderAsync method group converts here only
                // because its BusDocumentsREntity parameter and Task<NodeLoader> result fit the
                // constructor's parameter type. Changing that method's signature breaks this call.
                var nodeLoader =
                    new NodeLoader(
                        new DocumentList().FunctionCode,
                        Data.DataContext.Current.Translations.bus_documents,
                        null,
                        _ => Task.FromResult(qo.Execute()),                        
                        GetCompanyPartitionDocumentLoaderAsync,
                        null,
                        false,
                        n => Images.PartitionObject_16x16,
                        e => Images.Documents_24x24,
                        e => Images.Documents_48x48,
                        c => c.AddControl(new DocumentListGrid()),
                        e => (e.Control as DocumentListGrid).GenerateReport());

                return
                    nodeLoader;
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);

                return
                    null;
            }
        }
    }
}
