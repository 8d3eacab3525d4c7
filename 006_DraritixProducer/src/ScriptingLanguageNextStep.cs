/*
 * Next-step choices; Unspecified comes first, so default values read as unspecified.
 */
namespace Draritix.Producer;

public enum ScriptingLanguageNextStep
{
    Unspecified,
    Continue,
    Ignore,
    Exit
}
