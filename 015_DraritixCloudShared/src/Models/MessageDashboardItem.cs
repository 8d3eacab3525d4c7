using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Message displayed on the dashboard.
/// </summary>
public class MessageDashboardItem
    : DashboardItem<DescriptionDashboardModel>
{
    /// <summary>   Constructor. </summary>
    /// <param name="owner">            Owner of memory variables. </param>
    /// <param name="executionOptions"> The execution options to be taken into account for the 'GetData' method. </param>
    /// <param name="name">             Name of the resource or folder. </param>
    /// <param name="subjectCssClass">  CSS-class of the message dashboard item in the web page for the subject.
    ///                                 Use of "nowrap" prevents breaking lines. </param>
    /// <param name="url">              URL of the resource to display or the folder metadata. </param>
    /// <param name="level">            Message level. </param>
    /// <param name="messageCode">      Code of the message. </param>
    /// <param name="message">          Message to display. </param>
    public MessageDashboardItem(
        GlobalState              owner, 
        ExecutionOptions         executionOptions, 
        string                   name, 
        string                   subjectCssClass,
        string?                  url, 
        DashboardMessageLevel    level,
        string?                  messageCode,
        string                   message
        )
    {
        Name             = name;
        // Joins the subject class with the level class and trims, so an empty subject class yields
        // just the level class, e.g. "" and Warning give "warning" rather than " warning".
        CssClass         = (subjectCssClass + " " + GetLevelCssClass(level)).Trim();
        Url              = url;
        // The message code may be null, which is why the parameter is nullable while the message
        // text is not.
        MessageCode      = messageCode;

        PartialName       = "DashboardDescription";
        // Messages reuse the description partial and model, so the message text is rendered the
        // same way as a plain description card.
        PartialModel = new DescriptionDashboardModel(owner, executionOptions, message);
    }

    /// <inheritdoc />
    public override string DashboardTypeCssClass => "description";

    /// <summary>   CSS-class to apply for a certain dashboard message level. </summary>
    /// <param name="level">    Level to represent. </param>
    /// <returns>   Class to apply on HTML-elements. </returns>
    public static string GetLevelCssClass(DashboardMessageLevel level)
    {
        // Any level outside the three named values falls back to "information", so a new enum
        // member renders as information until it gets its own case.
        return level switch
        {
            DashboardMessageLevel.Information => "information",
            DashboardMessageLevel.Warning     => "warning",
            DashboardMessageLevel.Error       => "error",
            _ => "information"
        };
    }
}
