/*
 * Runs one trigger's SQL while the sync to the database runs in the background: it reports
 * progress, then hands the work to the shared Utility runner, and on failure it attaches the
 * trigger's details to the exception before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Base;
using Draritix.Producer.Control.Integration;
using Draritix.Producer.Data;
using Draritix.Producer.Data.SyncToDatabase;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data.Diagnostics;
using Draritix.Data.DraritixSql.Diagnostics;
using Draritix.Data.Operator.Query.From.SyncToDatabase;
using Draritix.Data.Performance;

namespace Draritix.Producer.Control;

public partial class SyncToDatabaseForm : AdvancedForm
{
    /// <summary>
    /// An empty or null sqlQuery skips the trigger entirely. No progress is reported and nothing
    /// runs. Block, parameters and model parameters are passed through unchanged.
    /// </summary>
    private void DoTrigger(
        GlobalState currentThread,
        ExecutionOptions executionOptions,
        string functionCode,
        TriggerType type,
        string triggerDescription,
        iea_blocks_v block = null,
        ParameterList parameterList = null,
        List<iea_parameters_v> modelParameters = null,
        string sqlQuery = null
        )
    {
        try
        {
            if (!string.IsNullOrEmpty(sqlQuery))
            {
                // Reuses _lastPercentage so the progress bar stays where it is, and only the
                // status text changes to name the trigger being executed.
                _syncBackgroundWorker.ReportProgress(
                    _lastPercentage
                    , StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_executing_trigger_par1, triggerDescription)
                    );

                Utility.Current.RunTrigger(
                    currentThread
                    , executionOptions
                    , functionCode
                    , type
                    , triggerDescription
                    , block
                    , parameterList
                    , modelParameters
                    , sqlQuery
                    );
            }
        }
        catch (Exception e)
        {
            // Records the function code, description, block code and SQL in the exception's Data
            // under fixed keys. The block code is null when no block was passed.
            e.Data.AddOrKeepUntyped(
                currentThread
                , executionOptions
                , "draritix-control-run-trigger-function-code"
                , functionCode
                , false
                );

            e.Data.AddOrKeepUntyped(
                currentThread
                , executionOptions
                , "draritix-control-run-trigger-trigger-description"
                , triggerDescription
                , false
                );

            e.Data.AddOrKeepUntyped(
                currentThread
                , executionOptions
                , "draritix-control-run-trigger-block-code"
                , block?.blk_code
                , false
                );

            e.Data.AddOrKeepUntyped(
                currentThread
                , executionOptions
                , "draritix-control-run-trigger-sql"
                , sqlQuery
                , false
                );

            // A bare throw rethrows the same exception with its stack trace intact, so callers
            // receive it with the added Data entries.
            throw;
        }
    }
}
