/*
 * Three enumerations of named choices, each numbered from zero in declaration order.
 */
namespace Draritix.Producer.DraritixScriptLanguage
{
public enum OnErrorApproach
{
    /// <summary>
    /// Being zero, Default is what an unassigned OnErrorApproach field holds.
    /// </summary>
    Default,
    Ignore,
    Continue,
    ExitSuccess,
    ExitFailure,
    ExitWarning
}
public enum SeparatorHandling
{
    NotSpecified,
    Remove,
    Keep,
    Replace
}
public enum TraceStatementAction
{
    Show,
    On,
    Off,
    ToFileOn,
    ToFileOff
}
}
