using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The members that 062's IGenericUIComponent and ISearchPanelBase ask of this older generation, in the form the interfaces call
    /// them, over the members it has (IconSmall, Function, GetKeywords(), RefreshContent()).
    /// </summary>
    public partial class SearchPanelBase<C, E, F, EF, R, LB>
    {
        public Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions) => IconSmall;

        public Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions) => IconMedium;

        public Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions) => IconLarge;

        public List<string> GetKeywords(ExecutionOptions executionOptions) => GetKeywords();

        public string FunctionCode => Function;

        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions) => RefreshContent();

        void IEventHandlerHelper.RegisterEventHandler(Action add, Action remove) => RegisterEventHandler(add, remove);

        /// <summary>
        /// Activates the panel; in no file, written from its callers: SetDataSource and RefreshContent activate an active
        /// panel again so that a new data source takes effect, Deactivate undoes the tool strip and the flag, and the
        /// panels (ApplicationSearch, TableSearch, TableColumnSearch) call it first. The first activation makes the search
        /// workers, the tool strip with the custom buttons and the list; a changed data source prefills the natural key and
        /// searches. The layout of the search fields' controls is in no file.
        /// </summary>
        public virtual void Activate()
        {
            try
            {
                if (shouldInitialize)
                {
                    waitForApplyBackgroundWorker = new BackgroundWorker();
                    waitForApplyBackgroundWorker.DoWork += waitForApplyBackgroundWorker_DoWork;
                    waitForApplyBackgroundWorker.RunWorkerCompleted += waitForApplyBackgroundWorker_RunWorkerCompleted;
                    applyFilterBackgroundWorker = new BackgroundWorker();
                    applyFilterBackgroundWorker.DoWork += applyFilterBackgroundWorker_DoWork;
                    applyFilterBackgroundWorker.RunWorkerCompleted += applyFilterBackgroundWorker_RunWorkerCompleted;
                    toolStrip = new ToolStrip();
                    foreach (ToolStripItem button in CustomToolStripButtons)
                    {
                        toolStrip.Items.Add(button);
                    }
                    SearchList.Dock = DockStyle.Fill;
                    Controls.Add(SearchList);
                    InitializeDocument();
                    shouldInitialize = false;
                }

                if (documentManager != null && documentManager.DefaultToolStripPanel != null && toolStrip.Items.Count > 0)
                {
                    documentManager.DefaultToolStripPanel.Controls.Add(toolStrip);
                }

                isActivated = true;
                SearchList.Activate();

                if (datasourceChanged)
                {
                    datasourceChanged = false;
                    DeterminePreFilledFields();
                    ApplyFilter();
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, false);
            }
        }

        /// <summary>The title of the panel's list without its row count.</summary>
        public string BaseTitle => SearchList.BaseTitle;

        long ISearchPanelBase.RowCount => RowCount;

        void ISearchPanelBase.SetDataSource(QueryObject customFilter, string selectedReferenceTable, string selectedReferenceNaturalKey, string[] allowedTableReferences, Dictionary<string, object> arguments, object searchFormTag)
            => SetDataSource(OlderSearchFilters.ToFilterObject(customFilter), selectedReferenceTable, selectedReferenceNaturalKey, allowedTableReferences, arguments);

        void ISearchPanelBase.SetSearchControlValue(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn entityField, object val, string name) => SetSearchControlValue(entityField, val, name);

        object ISearchPanelBase.GetSearchControlValue(DatabaseColumn entityField, string name) => GetSearchControlValue(entityField, name);

        /// <summary>The control library's document contract (the panels name it): its document manager as the newer contract's.</summary>
        public void Initialize(Draritix.Windows.Forms.IDocumentManager documentManager) => Initialize(NewerScreenDocumentManager.For(documentManager));
    }

    /// <summary>
    /// The filters of the older search generation (FilterObject) and of 062's search contracts (QueryObject): the same
    /// filter groups; null stays null.
    /// </summary>
    internal static class OlderSearchFilters
    {
        public static FilterObject ToFilterObject(QueryObject queryObject)
        {
            if (queryObject == null)
            {
                return null;
            }

            var filterObject = new FilterObject();
            if (queryObject.FilterGroups != null)
            {
                filterObject.FilterGroups.AddRange(queryObject.FilterGroups.Clone());
            }
            return filterObject;
        }

        public static QueryObject ToQueryObject(FilterObject filterObject) => filterObject == null ? null : new QueryObject(filterObject.FilterGroups.Clone());
    }
}
