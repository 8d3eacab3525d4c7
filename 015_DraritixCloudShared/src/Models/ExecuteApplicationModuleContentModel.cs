/*
 * Carries a module's content with its application and step, and derives display strings from them:
 * Title and Header join the step name and DisplayName in opposite orders, or give DisplayName
 * alone when there is no step name.
 */
using System;

namespace Draritix.Cloud.Shared.Models;

public class ExecuteApplicationModuleContentModel
{
    public Guid     ApplicationUid  { get; set; }
    public string ApplicationName   { get; set; }
    public Guid     Uid             { get; set; }
    public string Code              { get; set; }
    public string Content           { get; set; }
    public string Description       { get; set; }
    public string Documentation     { get; set; }
    public string StepName          { get; set; }

    /// <summary>
    /// Falls back to Code when ApplicationName is null or empty.
    /// </summary>
    private string DisplayName
    {
        get
        {
            if (!string.IsNullOrEmpty(ApplicationName))
            {
                return ApplicationName;
            }

            return Code;
        }
    }

    public string Title
    {
        get
        {
            if (!string.IsNullOrEmpty(StepName))
            {
                // With StepName "Load" and ApplicationName "Rates" this gives "Load - Rates",
                // while Header gives "Rates - Load".
                return $"{StepName} - {DisplayName}";
            };

            return DisplayName;
        }
    }

    public string Header
    {
        get
        {
            if (!string.IsNullOrEmpty(StepName))
            {
                return $"{DisplayName} - {StepName}";
            };

            return DisplayName;
        }
    }
}
