namespace Draritix.Producer.DraritixScriptLanguage
{
/// <summary>
/// Each kind classifies a problem found while reading a producer script.
/// </summary>
public enum DraritixScriptProblemKind
{
    UnknownStatement,         // A statement the producer script engine does not know.
    Syntax,                   // Syntax error
    DuplicateOption,          // The same option specified more than once
    ConflictingOptions        // Conflicting options
}
}
