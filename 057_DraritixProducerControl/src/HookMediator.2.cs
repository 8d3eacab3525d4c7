using System;
using System.Drawing;
using Microsoft.Office.Interop.Excel;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Interfaces;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// A singleton class to communicate between the add-in framework and Excel using a defined interface IAddInMediator.
    /// </summary>
    public class HookMediator : IAddInMediator, IProducerAddInMediator
    {
        #region Laziness

        /// <summary>
        /// This is a static owner used by the Repository, Model and Parameters properties, which
        /// take no owner argument. Methods that receive an owner parameter shadow this field and
        /// use their own.
        /// </summary>
        private static readonly GlobalState owner =
            GlobalState.ForAuto(nameof(HookMediator), "owner");

        /// <summary>
        /// These static execution options pair with the static owner for the parameterless
        /// properties. Method parameters of the same name shadow this field.
        /// </summary>
        private static readonly ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(
                owner,
                null,
                null,
                false,
                "executionOptions");

        #endregion

        #region Singleton

        private static HookMediator _instance;

        private static readonly object _singletonLock = new object();

        /// <summary>
        /// Singleton instance, instantiated eagerly when requested.
        /// </summary>
        /// <value>The current.</value>
        public static HookMediator Current
        {
            get
            {
                // Double-checked locking: the unlocked test avoids taking the lock once an
                // instance exists, and the second test inside the lock stops two threads that both
                // saw null from creating two instances.
                if (_instance == null)
                {
                    lock (_singletonLock)
                    {
                        if (_instance == null)
                        {
                            // Only this line creates an instance, and the constructor is private,
                            // so there is at most one per AppDomain.
                            _instance = new HookMediator();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Private constructor.
        /// </summary>
        private HookMediator()
        {
        }

        #endregion

        #region Public functions - IProducerAddInMediator - Dispatched to Control Panel AddIn

        /// <summary>
        /// Raises the event to all API-languages in open workbooks to allow API-language producers of specific domains
        /// enrich the data in the context.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="workbook">The source and target of the enrichment.</param>
        /// <param name="hookEventType">the event type</param>
        public void RaiseEvent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Microsoft.Office.Interop.Excel.Workbook workbook,
            string hookEventType)
        {
            try
            {
                // A null workbook, or one that is not a control model, is ignored without any
                // trace.
                if (workbook != null)
                {
                    if (Utility.Current.IsDraritixControlModel(owner, executionOptions, workbook))
                    {
                        // No model cache means there are no hook providers to notify, so the event
                        // is dropped.
                        ModelCache modelFromWorkbook = Utility.Current.GetModelCache(owner, executionOptions, workbook, null);

                        if (modelFromWorkbook != null)
                        {
                            // Each hook provider's add-in receives the event type in the order of
                            // the model's HookProviders. An exception from any provider stops the
                            // remaining providers from being notified, because the catch surrounds
                            // the whole loop.
                            foreach (var ihp in modelFromWorkbook.HookProviders)
                            {
                                ihp.AddIn.HandleEvent(hookEventType, null, null, null, null);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported and swallowed, so callers are never told that the event
                // failed.
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }
        }

        /// <summary>
        /// Performs an action specified as string; for instance "execute:applicationX".
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="action">The action to take.</param>
        public void PerformAction(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string action)
        {
        }

        /// <summary>
        /// Returns the application icon.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        public System.Drawing.Icon GetApplicationIcon(GlobalState owner, ExecutionOptions executionOptions)
        {
            var result = WindowsUIHelper.GetApplicationIcon(owner, executionOptions);

            return result;
        }

        /// <summary>
        /// Returns the application icon for a variant.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        public System.Drawing.Icon GetApplicationVariantIcon(GlobalState owner, ExecutionOptions executionOptions)
        {
            var result = WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);

            return result;
        }

        /// <summary>
        /// Returns the name of the application.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        public string GetApplicationName(GlobalState owner, ExecutionOptions executionOptions)
        {
            return ApplicationHelper.GetApplicationName(owner, executionOptions);
        }

        /// <summary>
	    /// Executes a DELETE-action on the API-language without any model.
	    /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
	    /// <param name="entityFields">The fields off the data object to consider.</param>
	    /// <param name="queryObject">The single object to delete.</param>
	    /// <returns>The number of deleted rows or null when unknown.</returns>
        public long? PassthroughDelete(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            QueryObject queryObject)
        {
            try
            {
                // When no connection exists, nothing is sent to the backend. The call is logged as
                // an error and falls through to the fallback return.
                if (Utility.Current.CheckConnection(owner, executionOptions))
                {
                    var changes = DataContext.Current.ActionProcedures.PassthroughDelete(
                        owner,
                        executionOptions,
                        entityFields,
                        queryObject);

                    return changes;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Connection not established. Delete not passed through.",
                    "itgenhmr029",
                    loggingLevel: LoggingLevel.Error);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }

            // 0 is returned both when not connected and after a handled exception. null is
            // returned only if the backend itself returns null.
            return 0L;
        }

        /// <summary>
	    /// Executes an SQL action on the API-language without any model.
	    /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
	    /// <param name="actionSql">The SQL text to pass through.</param>
	    /// <param name="parameters">The parameters to use.</param>
	    /// <param name="loggingTableName">The logging table to use.</param>
        /// <returns>The number of rows modified if known.</returns>
        public long? PassthroughSqlAction(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string actionSql,
            ParameterList parameters,
            string loggingTableName)
        {
            try
            {
                if (Utility.Current.CheckConnection(owner, executionOptions))
                {
                    long? changes = DataContext.Current.GetConnectionManager(owner, executionOptions).
                        PassthroughSqlAction(owner, executionOptions, actionSql, parameters, null, loggingTableName);

                    return changes;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Connection not established. SQL action not passed through.",
                    "itgenhmr030",
                    loggingLevel: LoggingLevel.Error);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }

            // Returns 0 when not connected or after a handled exception.
            return 0L;
        }

        /// <summary>
	    /// Executes an SQL action returning a single value on the API-language.
	    /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
	    /// <typeparam name="T">Type returned; for instance to use as scalar function.</typeparam>
	    /// <param name="actionSql">The SQL to execute.</param>
	    /// <param name="parameters">The parameters.</param>
        /// <returns>The value returned by the API-language.</returns>
        public T PassthroughSqlActionScalar<T>(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string actionSql,
            ParameterList parameters)
        {
            try
            {
                if (Utility.Current.CheckConnection(owner, executionOptions))
                {
                    T result = (T)DataContext.Current.GetConnectionManager(owner, executionOptions).PassthroughSqlActionScalar(
                        owner,
                        executionOptions,
                        actionSql,
                        parameters, null, null);

                    return result;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Connection not established. SQL scalar action not passed through.",
                    "itgenhmr031",
                    loggingLevel: LoggingLevel.Error);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }

            // default(T) is returned when not connected or after a handled exception, for example
            // 0 for int and null for reference types.
            return default(T);
        }

        /// <summary>
	    /// Executes an SQL action returning a single value on the API-language.
	    /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
	    /// <param name="actionSql">The SQL to execute.</param>
	    /// <param name="parameters">The parameters.</param>
        /// <returns>The value returned by the API-language.</returns>
        public object PassthroughSqlActionScalar(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string actionSql,
            ParameterList parameters)
        {
            try
            {
                if (Utility.Current.CheckConnection(owner, executionOptions))
                {
                    var result = DataContext.Current.GetConnectionManager(owner, executionOptions).PassthroughSqlActionScalar(
                        owner,
                        executionOptions,
                        actionSql,
                        parameters, null, null);

                    return result;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Connection not established. SQL scalar action not passed through.",
                    "itgenhmr032",
                    loggingLevel: LoggingLevel.Error);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }

            // Returns null when not connected or after a handled exception.
            return null;
        }

        /// <summary>
	    /// Executes an SQL action returning a table on the API-language.
	    /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
	    /// <param name="actionSql">The SQL to execute.</param>
	    /// <param name="parameters">The parameters.</param>
        /// <returns>The value returned by the API-language.</returns>
        public ResultSet PassthroughSqlActionTable(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string actionSql,
            ParameterList parameters)
        {
            try
            {
                if (Utility.Current.CheckConnection(owner, executionOptions))
                {
                    var result = DataContext.Current.ActionProcedures.PassthroughSqlActionTable(
                        owner,
                        executionOptions,
                        actionSql,
                        parameters);

                    return result;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Connection not established. SQL table action not passed through.",
                    "itgenhmr033",
                    loggingLevel: LoggingLevel.Error);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }

            // When not connected or after an exception, a new ResultSet of type UNKNOWN is
            // returned instead of null. It still asks DataContext for a connection manager, which
            // happens outside the try block, so an exception there reaches the caller.
            return new ResultSet(
                owner,
                executionOptions,
                DataContext.Current.GetConnectionManager(owner, executionOptions),
                "itgenhmr037");
        }

        /// <summary>
	    /// Executes an INSERT-action on the API-language using arbitrary parameters.
	    /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
	    /// <param name="entityFields">The fields of the object to consider.</param>
	    /// <param name="values">The parameters.</param>
        /// <returns>Response with information on the insert.</returns>
        public InsertResponse PassthroughInsert(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            ParameterList values)
        {
            try
            {
                if (Utility.Current.CheckConnection(owner, executionOptions))
                {
                    var result = DataContext.Current.ActionProcedures.PassthroughInsert(
                        owner,
                        executionOptions,
                        entityFields,
                        values);

                    return result;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Connection not established. Insert not passed through.",
                    "itgenhmr034",
                    loggingLevel: LoggingLevel.Error);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }

            // Returns null when not connected or after a handled exception.
            return null;
        }

        /// <summary>
	    /// Executes an UPDATE-action on the API-language using arbitrary parameters.
	    /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
	    /// <param name="entityFields">The fields of the object to consider.</param>
	    /// <param name="queryObject">The object to update.</param>
	    /// <param name="values">The parameters.</param>
	    /// <param name="sourceContext">The execution context of the object.</param>
	    /// <returns>Number of updated rows.</returns>
        public long? PassthroughUpdate(
            GlobalState owner,
            ExecutionOptions executionOptions,
            EntityFieldCollection entityFields,
            QueryObject queryObject,
            ParameterList values,
            ResultSet sourceContext)
        {
            try
            {
                if (Utility.Current.CheckConnection(owner, executionOptions))
                {
                    var result = DataContext.Current.ActionProcedures.PassthroughUpdate(
                        owner,
                        executionOptions,
                        entityFields,
                        queryObject,
                        values,
                        sourceContext);

                    return result;
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Connection not established. Update not passed through.",
                    "itgenhmr035",
                    loggingLevel: LoggingLevel.Error);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }

            // Returns 0 when not connected or after a handled exception.
            return 0L;
        }

        /// <summary>
        /// Synchronize the ranges with other cloud sheets which have access.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        public bool SyncUpload(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // Without an active workbook, for instance when none is open, nothing is
                // synchronised and false is returned.
                if (Globals.ThisAddIn.Application.ActiveWorkbook is Workbook workbook)
                {
                    return Utility.Current.Synchronize(owner, executionOptions, workbook, SyncDirections.Upload);
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }

            // false covers three cases: no active workbook, a failed synchronisation, and a
            // handled exception.
            return false;
        }

        /// <summary>
        /// Synchronize the ranges with other cloud sheets which have access.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        public bool SyncDownload(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                if (Globals.ThisAddIn.Application.ActiveWorkbook is Workbook workbook)
                {
                    return Utility.Current.Synchronize(owner, executionOptions, workbook, SyncDirections.Download);
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }

            return false;
        }

        /// <summary>
        /// Synchronize the ranges with other cloud sheets which have access.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        public bool SyncAll(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                if (Globals.ThisAddIn.Application.ActiveWorkbook is Workbook workbook)
                {
                    return Utility.Current.Synchronize(owner, executionOptions, workbook, SyncDirections.SyncAll);
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    e);
            }

            return false;
        }

        /// <summary>
        /// Activates a button in the Ribbon.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="key">The key of the button. Only required when enabling.</param>
        /// <param name="text">The text of the ribbon button. Only required when enabling.</param>
        /// <param name="image">The image of the ribbon button. Only required when enabling.</param>
        /// <param name="eventHandler">The event handler to execute when the ribbon button is clicked.</param>
        public void ActivateRibbonButton(GlobalState owner,
            ExecutionOptions executionOptions, string key, string text, Image image, CustomButtonClickEventHandler eventHandler)
        {
            try
            {
                Globals.Ribbons.ActionsRibbon.ActivateRibbonButton(
                    key,
                    text,
                    image,
                    eventHandler);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Sets the text of the customizations group in the Ribbon.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="text">The text to set.</param>
        public void SetCustomizationRibbonText(GlobalState owner, ExecutionOptions executionOptions, string text)
        {
            // This has no try/catch, unlike the button methods, so an exception from the ribbon
            // reaches the caller.
            Globals.Ribbons.ActionsRibbon.customizationsGroup.Label = text;
        }

        /// <summary>
        /// Resets the text of the customizations group in the Ribbon.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        public void ResetCustomizationRibbonText(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Restores the translated default label.
            Globals.Ribbons.ActionsRibbon.customizationsGroup.Label = DataContext.Current.Translations.fenladex_control_customizations;
        }

        /// <summary>
        /// Deactivates a button in the Ribbon.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="key">The key of the button. Only required when enabling.</param>
        public void DeactivateRibbonButton(GlobalState owner, ExecutionOptions executionOptions, string key)
        {
            try
            {
                Globals.Ribbons.ActionsRibbon.DeactivateRibbonButton(
                    owner,
                    executionOptions,
                    key);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// The repository of The Draritix Control.
        /// </summary>
        public iea_database_v Repository
        {
            get
            {
                // First check whether from properties saved in workbook.
                ModelCache modelCache = Globals.Ribbons.ActionsRibbon.ModelCache;

                // Lastly try the active workbook.
                if (modelCache == null)
                {
                    // The getter uses the static owner and executionOptions fields, since a
                    // property has no parameters.
                    modelCache = Utility.Current.GetModelCache(
                        owner,
                        executionOptions,
                        Globals.ThisAddIn.Application.ActiveWorkbook,
                        null);
                }

                if (modelCache != null)
                {
                    return modelCache.Settings;
                }

                // This is null when neither the ribbon nor the active workbook gives a model
                // cache. Model and Parameters then receive a null repository.
                return null;
            }
        }

        /// <summary>
        /// The model of The Draritix Control.
        /// </summary>
        public iea_models_v Model => ModelRepository.GetModel(owner, executionOptions, Repository);

        /// <summary>
        /// The parameters of The Draritix Control.
        /// </summary>
        public System.Collections.Generic.List<iea_parameters_v> Parameters => ModelRepository.GetParameters(owner, executionOptions, Repository);

        /// <summary>
        /// The block last selected in the worksheet.
        /// </summary>
        public iea_blocks_v SelectedBlock
        {
            get
            {
                return Globals.Ribbons.ActionsRibbon.SelectedBlock;
            }
        }

        /// <summary>
        /// The field last selected in the worksheet.
        /// </summary>
        public iea_fields_v SelectedField
        {
            get
            {
                return Globals.Ribbons.ActionsRibbon.SelectedField;
            }
        }

        /// <summary>
        /// The row number last selected in the worksheet.
        /// </summary>
        public long SelectedRowNumber
        {
            get
            {
                // Always returns -1, whatever is selected.
                return -1;
            }
        }

        /// <summary>
        /// The entity Id last selected in the worksheet.
        /// </summary>
        public string SelectedRowEntityId
        {
            get
            {
                return Globals.Ribbons.ActionsRibbon.SelectedRowEntityId;
            }
        }

        /// <summary>
        /// Gets the value of a field in the row with the given primary key.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="block">The block.</param>
        /// <param name="rowPk">The primary key of the row.</param>
        /// <param name="field">The field.</param>
        /// <returns>The value of the cell.</returns>
        public object GetValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            iea_blocks_v block,
            string rowPk,
            iea_fields_v field)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr001", "Block cannot be null.");
            }

            if (field == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr002", "Field cannot be null.");
            }

            // The field must belong to this block, because its fid_sorting_order is used as the
            // field number within this block's layout.
            if (field.blk_id != block.blk_id)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr003", "The field must be from the same block as the block to get the value from.");
            }

            // fid_sorting_order is taken as the 1-based field number. A value of 0 or below makes
            // the numeric overload throw itm-style code itgenhmr009.
            return GetValue(owner, executionOptions, block, rowPk, field.fid_sorting_order);
        }

        /// <summary>
        /// Gets the value of a field number in the row with the given primary key.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="block">The block.</param>
        /// <param name="rowPk">The primary key of the row.</param>
        /// <param name="fieldNumber">The field number, starting at 1.</param>
        /// <returns>The value of the cell or null when the row is not found.</returns>
        public object GetValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            iea_blocks_v block,
            string rowPk,
            long fieldNumber)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr004", "Block cannot be null.");
            }

            // The active workbook is always used, not one tied to the block, so the block's
            // coordinates are resolved against whatever workbook is active.
            Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

            ModelCache modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, null);

            long rowCount = 0;

            // Any other value of blk_repeat_rows_along leaves rowCount at 0, so no row is scanned
            // and null is returned.
            switch (block.blk_repeat_rows_along)
            {
                case iea_blocks_vBlk_repeat_rows_along.X:
                    // The count of data rows along the row axis is the inclusive span minus both
                    // borders. For example, min_x 2, max_x 11 and borders 1 and 1 give 11 - 2 - 1
                    // - 1 + 1 = 8 rows. A missing min or max counts as 0. A zero or negative
                    // result skips the loop, and the method returns null.
                    rowCount = block.blk_current_max_x.GetValueOrDefault() - block.blk_current_min_x.GetValueOrDefault() - block.blk_border_width_left - block.blk_border_width_right + 1;
                    break;
                case iea_blocks_vBlk_repeat_rows_along.Y:
                    rowCount = block.blk_current_max_y.GetValueOrDefault() - block.blk_current_min_y.GetValueOrDefault() - block.blk_border_width_top - block.blk_border_width_bottom + 1;
                    break;
                case iea_blocks_vBlk_repeat_rows_along.Z:
                    rowCount = block.blk_current_max_z.GetValueOrDefault() - block.blk_current_min_z.GetValueOrDefault() - block.blk_border_width_front - block.blk_border_width_behind + 1;
                    break;
            }

            // Each candidate row is located by the first data cell after the leading borders on
            // all three axes, offset by rowNumber along the row axis. The row metadata is read
            // from that cell's range.
            for (long rowNumber = 0; rowNumber < rowCount; rowNumber++)
            {
                long x = 0;
                long y = 0;
                long z = 0;

                switch (block.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.X:
                        x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + rowNumber;
                        y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top;
                        z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front;
                        break;
                    case iea_blocks_vBlk_repeat_rows_along.Y:
                        x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left;
                        y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + rowNumber;
                        z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front;
                        break;
                    case iea_blocks_vBlk_repeat_rows_along.Z:
                        x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left;
                        y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top;
                        z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + rowNumber;
                        break;
                }

                var rowRange = Utility.Current.GetExcelRange(
                    owner,
                    executionOptions,
                    Utility.Current.ConvertXyzToExcelRange(owner, executionOptions, modelCache, workbook, x, y, z, false, false, 0L, null),
                    null);

                // A row counts as found only when metadata can be read and its key equals rowPk
                // exactly. The comparison is ordinal and case-sensitive, and a null rowPk matches
                // a row whose key is null.
                if (Utility.Current.TryGetRowMetadata(owner, executionOptions, workbook, modelCache, block, rowRange, out string foundRowPk, out string _, out decimal? _, out iea_fields_v _, out string _)
                    && foundRowPk == rowPk)
                {
                    // The first row whose key matches wins, so with duplicate keys in a block only
                    // the topmost or leftmost match along the row axis is read. The row number
                    // passed on is the 0-based loop index, which the row-number overload turns
                    // back into the same cell position.
                    return GetValue(owner, executionOptions, block, rowNumber, fieldNumber);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the value of a field in the row with the given number.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="block">The block.</param>
        /// <param name="rowNumber">The row number, starting at 0.</param>
        /// <param name="field">The field.</param>
        /// <returns>The value of the cell.</returns>
        public object GetValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            iea_blocks_v block,
            long rowNumber,
            iea_fields_v field)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr005", "Block cannot be null.");
            }

            if (field == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr006", "Field cannot be null.");
            }

            if (field.blk_id != block.blk_id)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr007", "The field must be from the same block as the block to get the value from.");
            }

            // fid_sorting_order is the 1-based field number here too.
            return GetValue(owner, executionOptions, block, rowNumber, field.fid_sorting_order);
        }

        /// <summary>
        /// Gets the value of a field number in the row with the given number.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="block">The block.</param>
        /// <param name="rowNumber">The row number, starting at 0.</param>
        /// <param name="fieldNumber">The field number, starting at 1.</param>
        /// <returns>The value of the cell.</returns>
        public object GetValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            iea_blocks_v block,
            long rowNumber,
            long fieldNumber)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr008", "Block cannot be null.");
            }

            // Zero and negative field numbers are rejected before the decrement, so the computed
            // offset is never negative. There is no upper bound check against the block's width.
            if (fieldNumber <= 0)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr009", "Field number must have a value higher than 0.");
            }

            // The field number is 1-based for callers and becomes a 0-based offset here. Field 1
            // sits right after the leading border: min plus border plus 0.
            fieldNumber--;

            long x = 0;
            long y = 0;
            long z = 0;

            // When blk_repeat_rows_along matches no case, no row offset is applied and rowNumber
            // is ignored.
            switch (block.blk_repeat_rows_along)
            {
                case iea_blocks_vBlk_repeat_rows_along.X:
                    x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + rowNumber;
                    break;
                case iea_blocks_vBlk_repeat_rows_along.Y:
                    y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + rowNumber;
                    break;
                case iea_blocks_vBlk_repeat_rows_along.Z:
                    z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + rowNumber;
                    break;
            }

            // A column offset along the same axis as the row offset overwrites it, because the row
            // switch runs first.
            switch (block.blk_repeat_columns_along)
            {
                case iea_blocks_vBlk_repeat_columns_along.X:
                    x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + fieldNumber;
                    break;
                case iea_blocks_vBlk_repeat_columns_along.Y:
                    y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + fieldNumber;
                    break;
                case iea_blocks_vBlk_repeat_columns_along.Z:
                    z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + fieldNumber;
                    break;
            }

            // The axis used by neither rows nor columns is pinned to the block's current minimum,
            // without any border offset. For example, rows along Y and columns along X leave Z at
            // blk_current_min_z. Only one axis is pinned, and the checks run in X, Y, Z order.
            if (block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.X && block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.X)
            {
                x = block.blk_current_min_x.GetValueOrDefault();
            }
            else if (block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.Y && block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.Y)
            {
                y = block.blk_current_min_y.GetValueOrDefault();
            }
            else
            {
                z = block.blk_current_min_z.GetValueOrDefault();
            }

            Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

            ModelCache modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, null);

            var range = Utility.Current.GetExcelRange(
                owner,
                executionOptions,
                Utility.Current.ConvertXyzToExcelRange(owner, executionOptions, modelCache, workbook, x, y, z, false, false, 0L, null),
                null);

            // This returns Value2 as Excel supplies it, so dates arrive as numbers and an empty
            // cell yields null.
            return range.Value2;
        }

        /// <summary>
        /// Sets the value of a field in the rows with the given primary key.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="block">The block.</param>
        /// <param name="rowPk">The primary key of the row.</param>
        /// <param name="field">The field.</param>
        /// <param name="val">The value to set.</param>
        public void SetValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            iea_blocks_v block,
            string rowPk,
            iea_fields_v field,
            object val)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr010", "Block cannot be null.");
            }

            if (field == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr011", "Field cannot be null.");
            }

            if (field.blk_id != block.blk_id)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr012", "The field must be from the same block as the block to set the value from.");
            }

            // The field's sorting order becomes the 1-based field number for the primary-key scan.
            SetValue(owner, executionOptions, block, rowPk, field.fid_sorting_order, val);
        }

        /// <summary>
        /// Sets the value of a field number in the rows with the given primary key.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="block">The block.</param>
        /// <param name="rowPk">The primary key of the row.</param>
        /// <param name="fieldNumber">The field number, starting at 1.</param>
        /// <param name="val">The value to set.</param>
        public void SetValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            iea_blocks_v block,
            string rowPk,
            long fieldNumber,
            object val)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr013", "Block cannot be null.");
            }

            // As with the getter, the active workbook is used for both the model cache and the
            // cell ranges.
            Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

            ModelCache modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, null);

            long rowCount = 0;

            switch (block.blk_repeat_rows_along)
            {
                case iea_blocks_vBlk_repeat_rows_along.X:
                    // The row count uses the same formula as in GetValue by primary key. Both
                    // scans must cover the same rows.
                    rowCount = block.blk_current_max_x.GetValueOrDefault() - block.blk_current_min_x.GetValueOrDefault() - block.blk_border_width_left - block.blk_border_width_right + 1;
                    break;
                case iea_blocks_vBlk_repeat_rows_along.Y:
                    rowCount = block.blk_current_max_y.GetValueOrDefault() - block.blk_current_min_y.GetValueOrDefault() - block.blk_border_width_top - block.blk_border_width_bottom + 1;
                    break;
                case iea_blocks_vBlk_repeat_rows_along.Z:
                    rowCount = block.blk_current_max_z.GetValueOrDefault() - block.blk_current_min_z.GetValueOrDefault() - block.blk_border_width_front - block.blk_border_width_behind + 1;
                    break;
            }

            for (long rowNumber = 0; rowNumber < rowCount; rowNumber++)
            {
                long x = 0;
                long y = 0;
                long z = 0;

                switch (block.blk_repeat_rows_along)
                {
                    case iea_blocks_vBlk_repeat_rows_along.X:
                        // Cell positions use the same scheme as in GetValue by primary key, so the
                        // same rows are matched for both reading and writing.
                        x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + rowNumber;
                        y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top;
                        z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front;
                        break;
                    case iea_blocks_vBlk_repeat_rows_along.Y:
                        x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left;
                        y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + rowNumber;
                        z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front;
                        break;
                    case iea_blocks_vBlk_repeat_rows_along.Z:
                        x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left;
                        y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top;
                        z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + rowNumber;
                        break;
                }

                var rowRange = Utility.Current.GetExcelRange(
                    owner,
                    executionOptions,
                    Utility.Current.ConvertXyzToExcelRange(owner, executionOptions, modelCache, workbook, x, y, z, false, false, 0L, null),
                    null);

                if (Utility.Current.TryGetRowMetadata(owner, executionOptions, workbook, modelCache, block, rowRange, out string foundRowPk, out string _, out decimal? _, out iea_fields_v _, out string _)
                    && foundRowPk == rowPk)
                {
                    // Unlike the getter, the loop does not stop at the first match: every row
                    // carrying this primary key is written and registered as a pending change. No
                    // match means nothing is written and no error is raised.
                    SetValue(owner, executionOptions, block, rowNumber, fieldNumber, val);
                }
            }
        }

        /// <summary>
        /// Sets the value of a field in the row with the given number.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="block">The block.</param>
        /// <param name="rowNumber">The row number, starting at 0.</param>
        /// <param name="field">The field.</param>
        /// <param name="val">The value to set.</param>
        public void SetValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            iea_blocks_v block,
            long rowNumber,
            iea_fields_v field,
            object val)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr014", "Block cannot be null.");
            }

            if (field == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr015", "Field cannot be null.");
            }

            if (field.blk_id != block.blk_id)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr016", "The field must be from the same block as the block to set the value from.");
            }

            // The field's sorting order becomes the 1-based field number.
            SetValue(owner, executionOptions, block, rowNumber, field.fid_sorting_order, val);
        }

        /// <summary>
        /// Sets the value of a field number in the row with the given number and registers it as pending change.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="block">The block.</param>
        /// <param name="rowNumber">The row number, starting at 0.</param>
        /// <param name="fieldNumber">The field number, starting at 1.</param>
        /// <param name="val">The value to set.</param>
        public void SetValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            iea_blocks_v block,
            long rowNumber,
            long fieldNumber,
            object val)
        {
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr017", "Block cannot be null.");
            }

            if (fieldNumber <= 0)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenhmr018", "Field number must have a value higher than 0.");
            }

            // This converts the 1-based field number to the 0-based offset used below, the same
            // way as in the getter.
            fieldNumber--;

            long x = 0;
            long y = 0;
            long z = 0;

            switch (block.blk_repeat_rows_along)
            {
                case iea_blocks_vBlk_repeat_rows_along.X:
                    x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + rowNumber;
                    break;
                case iea_blocks_vBlk_repeat_rows_along.Y:
                    y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + rowNumber;
                    break;
                case iea_blocks_vBlk_repeat_rows_along.Z:
                    z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + rowNumber;
                    break;
            }

            switch (block.blk_repeat_columns_along)
            {
                case iea_blocks_vBlk_repeat_columns_along.X:
                    x = block.blk_current_min_x.GetValueOrDefault() + block.blk_border_width_left + fieldNumber;
                    break;
                case iea_blocks_vBlk_repeat_columns_along.Y:
                    y = block.blk_current_min_y.GetValueOrDefault() + block.blk_border_width_top + fieldNumber;
                    break;
                case iea_blocks_vBlk_repeat_columns_along.Z:
                    z = block.blk_current_min_z.GetValueOrDefault() + block.blk_border_width_front + fieldNumber;
                    break;
            }

            // The same pinning of the unused axis as in the getter. Getter and setter must stay in
            // step, or a value written here would be read back from a different cell.
            if (block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.X && block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.X)
            {
                x = block.blk_current_min_x.GetValueOrDefault();
            }
            else if (block.blk_repeat_rows_along != iea_blocks_vBlk_repeat_rows_along.Y && block.blk_repeat_columns_along != iea_blocks_vBlk_repeat_columns_along.Y)
            {
                y = block.blk_current_min_y.GetValueOrDefault();
            }
            else
            {
                z = block.blk_current_min_z.GetValueOrDefault();
            }

            Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

            ModelCache modelCache = Utility.Current.GetModelCache(owner, executionOptions, workbook, null);

            var range = Utility.Current.GetExcelRange(
                owner,
                executionOptions,
                Utility.Current.ConvertXyzToExcelRange(owner, executionOptions, modelCache, workbook, x, y, z, false, false, 0L, null),
                null);

            // The previous value has to be read before the write so the pending change can record
            // both the old and the new value.
            object oldValue = range.Value2;

            // The cell write and the registration of the pending change happen inside one system
            // working context. The context is disposed even if registration throws.
            using (SystemWorkingContext context = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook, null))
            {
                // Value2 is set without conversion. Passing null clears the cell.
                range.Value2 = val;

                Utility.Current.RegisterPendingChange(owner, executionOptions, context, workbook, range, oldValue, val, block);
            }
        }

        /// <summary>
        /// Checks whether a connection has been established.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <returns>True when connected.</returns>
        public bool CheckConnection(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Utility.Current.CheckConnection(owner, executionOptions);
        }

        /// <summary>
        /// Handles an unexpected exception.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="e">The exception.</param>
        /// <param name="messageId">The message id.</param>
        /// <param name="askContinue">Whether to ask the user to continue.</param>
        /// <param name="customErrorMessage">A custom error message.</param>
        /// <param name="showErrorToUser">Whether to show the error to the user.</param>
        /// <returns>The outcome of the error handling.</returns>
        public bool HandleUnexpectedException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Exception e,
            Guid messageId,
            bool askContinue = false,
            string customErrorMessage = null,
            bool showErrorToUser = true)
        {
            // The flags are forwarded unchanged. The result says how the error handling ended, for
            // example whether the user chose to continue when askContinue is set.
            return ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                messageId,
                e,
                askContinue,
                customErrorMessage,
                showErrorToUser);
        }

        /// <summary>
        /// Formats a window title starting with the application name.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="text">The text.</param>
        /// <param name="parameter">An optional parameter.</param>
        /// <returns>The window title.</returns>
        public string FormatWindowTitle(GlobalState owner, ExecutionOptions executionOptions, string text, string parameter = null)
        {
            try
            {
                // A non-empty parameter is appended after text, even when text is empty. For
                // example, name "App", text "" and parameter "x" give "App  x".
                if (!string.IsNullOrEmpty(parameter))
                {
                    return ApplicationHelper.GetApplicationName(owner, executionOptions) + " " + text + " " + parameter;
                }

                if (!string.IsNullOrEmpty(text))
                {
                    return ApplicationHelper.GetApplicationName(owner, executionOptions) + " " + text;
                }

                return ApplicationHelper.GetApplicationName(owner, executionOptions);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }

            // After a handled exception the bare text is returned without the application name,
            // and that text may be null.
            return text;
        }

        /// <summary>
        /// Deletes the pending changes of the repository.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        public void DeletePendingChanges(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // Repository is read twice here. Each read may reload the model cache from the
                // active workbook.
                if (Repository != null)
                {
                    Utility.Current.DeletePendingChanges(owner, executionOptions, Repository);
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Starts a mode on the active workbook.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="mode">The mode.</param>
        public void StartMode(GlobalState owner, ExecutionOptions executionOptions, ExternalFeatureMode mode)
        {
            try
            {
                // These workbook operations run only when a repository resolves and an active
                // workbook exists. Otherwise the call does nothing and reports nothing.
                if (Repository != null)
                {
                    if (Globals.ThisAddIn.Application.ActiveWorkbook is Workbook workbook)
                    {
                        Utility.Current.StartMode(owner, executionOptions, mode, workbook);
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Ends a mode on the active workbook.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="mode">The mode.</param>
        public void EndMode(GlobalState owner, ExecutionOptions executionOptions, ExternalFeatureMode mode)
        {
            try
            {
                if (Repository != null)
                {
                    if (Globals.ThisAddIn.Application.ActiveWorkbook is Workbook workbook)
                    {
                        Utility.Current.EndMode(owner, executionOptions, mode, workbook);
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Converts the Excel tables in the active workbook to ranges.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        public void ConvertExcelTablesToRanges(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                if (Repository != null)
                {
                    if (Globals.ThisAddIn.Application.ActiveWorkbook is Workbook workbook)
                    {
                        Utility.Current.ConvertExcelTablesToRanges(owner, executionOptions, workbook);
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Registers a VBA reference in the active workbook.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="fileName">The file name of the reference.</param>
        public void RegisterVbaReference(GlobalState owner, ExecutionOptions executionOptions, string fileName)
        {
            try
            {
                if (Repository != null)
                {
                    if (Globals.ThisAddIn.Application.ActiveWorkbook is Workbook workbook)
                    {
                        // No owner or execution options are passed. Errors are still caught and
                        // reported by the surrounding handler.
                        Utility.Current.RegisterVbaReference(workbook, fileName);
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        /// <summary>
        /// Executes a macro in the active workbook.
        /// </summary>
        /// <param name="owner">Owning object for shared resources.</param>
        /// <param name="executionOptions">Options for query execution.</param>
        /// <param name="macro">The macro to execute.</param>
        public void ExecuteMacro(GlobalState owner, ExecutionOptions executionOptions, string macro)
        {
            try
            {
                if (Repository != null)
                {
                    if (Globals.ThisAddIn.Application.ActiveWorkbook is Workbook workbook)
                    {
                        // The macro name is passed as given, and runs against the active workbook.
                        Utility.Current.ExecuteMacro(workbook, macro);
                    }
                }
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }
        #endregion
    }
}
