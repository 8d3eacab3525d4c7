/*
 * Declares the callback shape for fetching one field's value from a sparse row, given session
 * state and column definitions.
 */
using Draritix.Basics;

using Npgsql;

#nullable enable

namespace Draritix.Data.Providers.AccountView;

public delegate object AccountViewGetValueDelegate(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ObjectDefinition? objectDefinition, DatabaseColumnDefinitionCollection fields, ISparseArray row, string? fieldName, AdditionalResultInformation additionInformation);
