using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Results of reading settings files.
/// </summary>
public class ReadSettingResults
{
    /// <summary>
    /// Starts with an empty list, so a new instance reports success with all counts at zero.
    /// </summary>
    public ReadSettingResults()
    {
        Results = new List<ReadSettingResult>();
    }

    /// <summary>
    /// Individual read setting results with details.
    /// </summary>
    public List<ReadSettingResult> Results { get; private set; }

    /// <summary>
    /// Whether all setting files are processed successfully.
    /// </summary>
    public bool IsSuccess => Results.TrueForAll(c => c.IsSuccess == null || c.IsSuccess == true);

    /// <summary>
    /// The number of succesfully processed settings files.
    /// </summary>
    public int SuccessCount => Results.Count(c => c.IsSuccess == null || c.IsSuccess == true);

    /// <summary>
    /// The number of failed settings files.
    /// </summary>
    public int ErrorCount => Results.Count(c => c.IsSuccess == false);

    /// <summary>
    /// The number of total settings files.
    /// </summary>
    public int TotalCount => Results.Count;
    
    /// <summary>
    /// Each result is added in call order; a file that is read twice gives two entries.
    /// </summary>
    internal ReadSettingResult Add(GlobalState owner, ExecutionOptions executionOptions, bool? isSuccess, string settingsFileNamePath, string settingsXml, string messageCode, Exception ex)
    {
        var result = new ReadSettingResult(owner, executionOptions, isSuccess, settingsFileNamePath, settingsXml, messageCode, ex);

        Results.Add(result);

        return result;
    }
}
