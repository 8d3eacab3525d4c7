namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Variables as from a Postman file.
/// </summary>
public class VariableList : BaseList<Variable>
{
}
