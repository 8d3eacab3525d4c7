/*
 * Signature of a callback that pulls one field value out of a JSON value reference for a row. It
 * receives the field name, that field's column definition and the whole column collection, and may
 * return null.
 */
namespace Draritix.Data;


public delegate object?
  JsonGetValueDelegate
  (
   GlobalState              owner,
   ExecutionOptions         executionOptions,
   SqlExecutionStep         sqlExecutionStep,
   ObjectDefinition         objectDefinition,
   JsonValueRef             token,
   string                   fieldName,
   AdditionalResultInformation additionInformation,
   NamedArray               row,
   JsonDatabaseColumnDefinitionCollection
                            fields,
   JsonDatabaseColumnDefinition
                            field
  );
