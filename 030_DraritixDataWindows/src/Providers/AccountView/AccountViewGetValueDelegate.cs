using Draritix.Basics;

namespace Draritix.Data.Windows.Providers.AccountView
{
    /// <summary>
    ///   Delegate function returning the value of a field for a row.
    /// </summary>
    public delegate object AccountViewGetValueDelegate(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, DatabaseColumnDefinitionCollection fields, ISparseArray row, string fieldName, AdditionalResultInformation additionInformation);
}
