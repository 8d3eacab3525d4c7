/*
 * Callback signature that returns one named field's value, or null, from a sparse row, given the
 * object definition and its column collection.
 */
using System.Data.Common;
using Draritix.Basics;

namespace Draritix.Data.Providers.AccountView
{
    public delegate object? AccountViewGetValueDelegate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ObjectDefinition objectDefinition,
        DatabaseColumnDefinitionCollection fields,
        ISparseArray row,
        string fieldName,
        AdditionalResultInformation additionInformation);
}
