/*
 * Holds the per-workbook state for a loaded model: the settings object, the Excel workbook, hook
 * providers, worksheets keyed by number, block info keyed by name, and flags that other code reads
 * and sets. SetMode and UnsetMode work as a pair that allows only one external feature mode at a
 * time and returns its parameter when the mode ends. ResetCacheAfterReadModel clears the block
 * info, requests a new fields check and recomputes HasChangeableBlock from Settings.blocks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Old=Microsoft.Office.Interop.Excel;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control;

public class ModelCache
{
    /// <summary>
    /// This static owner and the static options below are used only by the EditMode trace line;
    /// SetMode and UnsetMode take parameters of the same names, which shadow these.
    /// </summary>
    static readonly GlobalState
        owner =
            GlobalState.ForAuto(
                "ModelCache",
                nameof(owner));

    private static readonly
        ExecutionOptions
        executionOptions
            = ProducerExecutionOptions.GetExecutionOptions(
                owner,
                null,
                null,
                false,
                nameof(executionOptions));

    public ModelCache(iea_database_v settings, Old.Workbook workbook)
    {
        Settings = settings;
        Workbook = workbook;

        HookProviders = new List<Producer.AddInCache>();
        WorksheetPositions = new Dictionary<long, Old.Worksheet>();
        BlockInfoCache = new Dictionary<string, BlockInfoCache>();

        NeedFieldsCheck = true;
        NeedsToRunStartupTriggers = true;
    }

    public iea_database_v Settings { get; internal set; }

    /// <summary>
    /// Returns the first model, or null when Settings, its models list or that list's first entry
    /// is null.
    /// </summary>
    public iea_models_v Model => Settings?.models?.FirstOrDefault();

    public List<Producer.AddInCache>
        HookProviders { get; private set; }

    public Dictionary<long, Old.Worksheet>
        WorksheetPositions { get; private set; }

    public Dictionary<string, BlockInfoCache>
        BlockInfoCache { get; private set; }

    bool editMode;

    public bool EditMode
    {
        get => editMode;
        set
        {
            editMode = value;

            DraritixTrace.WriteLine(owner, executionOptions, $"Setting EditMode of model to {editMode}.", "itgenmce003");

            // Leaving edit mode empties the worksheet lookup; entering edit mode keeps whatever
            // entries it already has.
            if (!editMode && WorksheetPositions.Count > 0)
            {
                WorksheetPositions.Clear();
            }
        }
    }


    bool modelOutdated;

    public bool ModelOutdated
    {
        get => modelOutdated;
        set => modelOutdated = value;
    }

    bool debugMode;

    public bool DebugMode
    {
        get => debugMode;
        set => debugMode = value;
    }

    bool validatedEditModePassword;

    public bool ValidatedEditModePassword
    {
        get => validatedEditModePassword;
        set => validatedEditModePassword = value;
    }

    bool accessPasswordChecked;

    public bool AccessPasswordChecked
    {
        get => accessPasswordChecked;
        set => accessPasswordChecked = value;
    }

    bool fieldsHaveBeenChecked;

    /// <summary>
    /// The property returns and stores its field unchanged, whatever the field's name; the
    /// constructor and ResetCacheAfterReadModel both set it to true.
    /// </summary>
    public bool NeedFieldsCheck
    {
        get => fieldsHaveBeenChecked;
        set => fieldsHaveBeenChecked = value;
    }

    bool runStartupTriggers;

    public bool NeedsToRunStartupTriggers
    {
        get => runStartupTriggers;
        set => runStartupTriggers = value;
    }

    bool haveChangeableBlock;

    public bool HasChangeableBlock
    {
        get => haveChangeableBlock;
        set => haveChangeableBlock = value;
    }


    public ExternalFeatureMode ExternalFeatureMode { get; private set; }
    public object ExternalFeatureParameter { get; private set; }
    public Old.Workbook Workbook { get; private set; }

    public void SetMode(GlobalState owner, ExecutionOptions executionOptions, ExternalFeatureMode mode, object parameter = null)
    {
        // Setting None is always accepted and clears any active mode without error. Example: with
        // mode A active, SetMode(B) throws, but SetMode(None) succeeds and stores the new
        // parameter.
        if (ExternalFeatureMode != ExternalFeatureMode.None && mode != ExternalFeatureMode.None)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgenmce001",
                StringifyFormat.FormatSafe("Previous mode ({0}) did not end when setting mode {1}.", ExternalFeatureMode, mode));
        }

        ExternalFeatureMode = mode;
        ExternalFeatureParameter = parameter;
    }

    public object UnsetMode(GlobalState owner, ExecutionOptions executionOptions, ExternalFeatureMode mode)
    {
        // The caller must name the current mode. Calling UnsetMode(None) while no mode is active
        // passes this check and returns any stored parameter.
        if (mode != ExternalFeatureMode)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgenmce002",
                StringifyFormat.FormatSafe("Mode to unset ({0}) is not the current mode ({1}).", mode, ExternalFeatureMode));
        }

        var result = ExternalFeatureParameter;

        ExternalFeatureMode = ExternalFeatureMode.None;
        ExternalFeatureParameter = null;

        return result;
    }

    public void ResetCacheAfterReadModel()
    {
        BlockInfoCache.Clear();

        NeedFieldsCheck = true;

        HasChangeableBlock = false;

        // The loop stops at the first block whose allow-any-change flag is set, so the flag stays
        // false when the list has no blocks.
        foreach (var block in Settings.blocks)
        {
            if (block.GetAllowAnyChangeFlag())
            {
                HasChangeableBlock = true;
                break;
            }
        }
    }

    public string ToXmlDatabase()
    {
        using var writer = new StringWriter();
        // The serialized settings text is written into the writer and returned unchanged as a
        // string.
        writer.Write(Settings.Serialize());

        return writer.ToString();
    }
}
