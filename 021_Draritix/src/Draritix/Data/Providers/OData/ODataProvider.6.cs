using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Web;
using System.Xml;

using Elastic.Apm.Api;

using ICSharpCode.SharpZipLib.Zip;

using Draritix.Basics;
using Draritix.Data.Filter;
using Draritix.Data.FilterScan;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Persistence;

using Newtonsoft.Json.Bson;

using NJsonSchema.Generation;

using JsonSerializer = System.Text.Json.JsonSerializer;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider to OData APIs.
/// Most REST xSSQL databases support apparently some form of OData API.
/// </summary>
public abstract partial class
    ODataProvider : HttpBasedProvider
                    , IJsonConsumingProvider
{
  /// <summary>
  /// Adds a data column.
  /// </summary>
  /// <param name="owner">Owner of the thread.</param>
  /// <param name="executionOptions">Execution options to apply.</param>
  /// <param name="sqlExecutionStep">Current SQL execution step.</param>
  /// <param name="objectDefinition">Object for the field.</param>
  /// <param name="fieldName">Name of the column within the provider.</param>
  /// <param name="edmDataType">Type according to the API within OData. Note: not .NET datatype names.</param>
  /// <param name="nullable">True if the value might be null.</param>
  /// <param name="displayControl">(optional) Hint for display controls when showing this column within a grid.</param>
  /// <param name="minLength">(optional) Minimum length of the returned text values.</param>
  /// <param name="minLengthPadding">(optional) Padding to be applied when minimum length is not reached.</param>
  /// <param name="sourcePath">(optional) JSon path following the JSonPathDotNet format to get the value.</param>
  /// <param name="format">(optional) Default format for the column.</param>
  /// <param name="labelSingular">(optional) Label to determine the single representation; omitted will cause a resource translation lookup.</param>
  /// <param name="updatePath">(optional) Update path for DML activities.</param>
  /// <param name="getValue">(optional) Method to call for the value for the column instead of reading the value as a row property.</param>
  /// <param name="canFilterServerSide">(optional) True if the OData API can filter on this field.</param>
  /// <param name="maxLength">(optional) Maximum length as supported by the server; if null, indeterminate.</param>
  /// <param name="documentation">(optional) Documentation on the column, preferably at least English.</param>
  /// <param name="example">(optional) Example of a value.</param>
  /// <param name="precision">(optional) Precision as needed for .NET decimal column types.</param>
  /// <param name="scale">(optional) Scale as needed for .NET decimal column types.</param>
  /// <param name="labelPlural">(optional) Label to determine the plural representation; omitted will cause a resource translation lookup.</param>
  /// <param name="labelSingularPrefix">(optional) Any prefix to be applied to the singular label.</param>
  /// <param name="labelSingularPostfix">(optional) Any postfix to be applied to the singular label.</param>
  /// <param name="labelPluralPrefix">(optional) Any prefix to be applied to the plural label.</param>
  /// <param name="labelPluralPostfix">(optional) Any postfix to be applied to the plural label.</param>
  /// <param name="userChangeable">(optional) False if end users can not update the column; specific for objects with editable data.</param>
  /// <param name="presenceRequiredOnUpdate">(optional) True if the field MUST be specified during an update; specific for objects with editable data.</param>
  /// <param name="influencesInsert">(optional; to be determined) True if a new value influences the inserted object; specific for objects with editable data.</param>
  /// <param name="sourceAdditionalInfo1">(optional) Any additional information about the source of the value.</param>
  /// <param name="sourceAdditionalInfo2">(optional) Any additional information about the source of the value.</param>
  /// <param name="sourceAdditionalInfo3">(optional) Any additional information about the source of the value.</param>
  /// <param name="filterName">(optional) Name of the filter as ODATA knows it.</param>
  /// <param name="canFilterServerSideLessThan">(optional) True if less than can be applied on the server.</param>
  /// <param name="canFilterServerSideLessThanOrEqual">(optional) True if less than or equals can be applied on the server.</param>
  /// <param name="canFilterServerSideEquals">(optional) True if less equals can be applied on the server.</param>
  /// <param name="canFilterServerSideNotEquals">(optional) True if does not equals can be applied on the server.</param>
  /// <param name="canFilterServerSideGreaterThan">(optional) True if greater than can be applied on the server.</param>
  /// <param name="canFilterServerSideGreaterThanOrEqual">(optional) True if greater than or equals can be applied on the server.</param>
  /// <param name="canFilterServerSideContains">(optional) True if contains can be applied on the server.</param>
  /// <param name="canFilterServerSideAdjacentTerms">(optional) True if phrase can be applied on the server.</param>
  /// <param name="canFilterServerSideAllTerms">(optional) True if all terms can be applied on the server.</param>
  /// <param name="canFilterServerSideAnyTerm">(optional) True if any term can be applied on the server.</param>
  /// <param name="canScanServerSide">(optional) True if the column is part of a sequence within the API string.</param>
  /// <param name="canSortServerSide">(optional) True if the column can be sorted on within the API.</param>
  /// <param name="tag">(optional) User-defined object to attach to the column.</param>
  protected internal virtual JsonDatabaseColumnDefinition AddField(
    GlobalState                   owner
  , ExecutionOptions              executionOptions
  , SqlExecutionStep              sqlExecutionStep
  , ObjectDefinition              objectDefinition
  , string                        fieldName
  , string                        edmDataType
  , bool                          nullable
  , string                        displayControl                     = null
  , int?                          minLength                          = null
  , TextPadding?                  minLengthPadding                   = null
  , string                        sourcePath                         = null
  , DataFormat?                   format                             = null
  , string                        labelSingular                      = null
  , string                        updatePath                         = null
  , JsonGetValueDelegate          getValue                           = null
  , bool                          canFilterServerSide                = true
  , int?                          maxLength                          = null
  , string                        documentation                      = null
  , string                        example                            = null
  , short?                        precision                          = null
  , short?                        scale                              = null
  , string                        labelPlural                        = null
  , string                        labelSingularPrefix                = null
  , string                        labelSingularPostfix               = null
  , string                        labelPluralPrefix                  = null
  , string                        labelPluralPostfix                 = null
  , bool?                         userChangeable                     = null
  , bool?                         presenceRequiredOnUpdate           = null
  , bool?                         influencesInsert                   = null
  , string                        sourceAdditionalInfo1              = null
  , string                        sourceAdditionalInfo2              = null
  , string                        sourceAdditionalInfo3              = null
  , string                        filterName                         = null
  , bool                          derivedValue                       = false
  , bool?                         canFilterServerSideLessThan        = null
  , bool?                         canFilterServerSideLessThanOrEqual = null
  , bool?                         canFilterServerSideEquals          = null
  , bool?                         canFilterServerSideNotEquals       = null
  , bool?                         canFilterServerSideGreaterThan     = null
  , bool?                         canFilterServerSideGreaterThanOrEqual = null
  , bool?                         canFilterServerSideContains           = null
  , bool?                         canFilterServerSideAdjacentTerms      = null
  , bool?                         canFilterServerSideAllTerms           = null
  , bool?                         canFilterServerSideAnyTerm            = null
  , bool?                         canScanServerSide                     = null
  , bool?                         canSortServerSide                     = null
  , object                        tag                                   = null)
  {
    // Computed before the try so the catch below can attach it to any failure. The ?. lets a null
    // object definition get past this line to the explicit check further down, where it raises its
    // own error. In that case the name stays null in the trace and error texts built before that
    // check. An exception thrown by GetFullQualifiedName itself happens outside the try and
    // therefore gets no column context added.
    string fullQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

    try
    {
      // Being a const false, every block guarded by this flag is skipped. Setting it to true turns
      // on tracing of each step of this method.
      const bool traceAddFieldColumn = false;

      if (traceAddFieldColumn)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Pre-condition check on {fullQualifiedName}.{fieldName}.", "itgenoda443");
      }

      // The field name is checked first, so every later message can name the field.
      if (string.IsNullOrEmpty(fieldName))
      {
        throw new
          DraritixSystemException(owner, executionOptions, "itgenoda444"
                                  , "The column name is not specified.");
      }

      if (string.IsNullOrEmpty(edmDataType))
      {
        throw new
          DraritixSystemException(owner, executionOptions, "itgenoda445"
                                  , "The EDM data type is missing on the field '" + fieldName +
                                    "'.");
      }

      // This check runs after the qualified name was computed, which is why that name is null in
      // this error path.
      if (objectDefinition == null)
      {
        throw new
          DraritixSystemException(owner, executionOptions, "itgenoda446"
                                  , "Object definition missing.");
      }

      // Only the first additions and then every thousandth one are traced, which keeps the trace
      // small when large metadata is loaded. With jdn at 2000 a line is written; at 2001 nothing
      // is written. The counter is shared by both AddField overloads, so their calls count
      // together.
      if (jdn <= 5 || jdn % 1000 == 0)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Add field #{jdn:N0} ({fullQualifiedName}.{fieldName}).", "itgenoda419");
      }

      // EDM type names are mapped to .NET type names here. An empty result means the EDM type has
      // no mapping.
      string dotnetDataType = EdmDataType.EdmDataTypeToDotnetDataType(edmDataType);

      // A type that cannot be mapped stops the addition before any column object is built. The
      // translated message receives two values: the EDM type, and the object and field joined with
      // a dot.
      if (!string.IsNullOrEmpty(edmDataType) &&
          string.IsNullOrEmpty(dotnetDataType))
      {
        throw new
          DraritixSystemException(owner, executionOptions, "itgenoda015"
                                  , Helpers.Translations
                                    .GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_data_type_field_par2")
                                    .FormatSafe(edmDataType, "{0}.{1}".FormatSafe(fullQualifiedName, fieldName)));
      }

      if (traceAddFieldColumn)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Get database data type on {fullQualifiedName}.{fieldName}.", "itgenoda420");
      }

      // The database type is derived from the same EDM type; the field and object names are passed
      // along with it.
      string databaseDataType = EdmDataType.EdmDataTypeToDatabaseDataType(owner,
                                                                          executionOptions,
                                                                          edmDataType,
                                                                          fieldName,
                                                                          fullQualifiedName);

      if (string.IsNullOrEmpty(labelSingular))
      {
        // Without an explicit label, a resource placeholder is built from the prefix and the
        // lower-cased field name. With a prefix P, the field "CustomerName" gives
        // "{res:Pcustomername}". The placeholder is what is stored in labelSingular and is also
        // what the catch below reports.
        labelSingular = "{res:" + ColumnLabelPrefix + fieldName.ToLower() + "}";
      }

      // No database default is ever set for these columns.
      string databaseDefault = null;

      // The position passed here is a placeholder 0; the real position is set just before the
      // column is added to the collection. The literal false and null after derivedValue are fixed
      // for every column built by this method.
      JsonDatabaseColumnDefinition newFieldDefinition = new JsonDatabaseColumnDefinition(
        owner
      , executionOptions
      , 0
      , fieldName
      , dotnetDataType
      , databaseDataType
      , sourcePath
      , updatePath
      , format
      , getValue
      , maxLength
      , documentation
      , example
      , displayControl
      , precision
      , scale
      , labelSingular
      , labelPlural
      , labelSingularPrefix
      , labelSingularPostfix
      , labelPluralPrefix
      , labelPluralPostfix
      , nullable
      , databaseDefault
      , canFilterServerSide
      , sourceAdditionalInfo1
      , sourceAdditionalInfo2
      , sourceAdditionalInfo3
      , filterName
      , derivedValue
      , false
      , null
      , canFilterServerSideLessThan
      , canFilterServerSideLessThanOrEqual
      , canFilterServerSideEquals
      , canFilterServerSideNotEquals
      , canFilterServerSideGreaterThan
      , canFilterServerSideGreaterThanOrEqual
      , canFilterServerSideContains
      , canFilterServerSideAdjacentTerms
      , canFilterServerSideAllTerms
      , canFilterServerSideAnyTerm
      , canScanServerSide
      , canSortServerSide
      , tag
      );

      // A missing minimum length becomes 0, and a missing padding becomes PadRight, so no minimum
      // applies unless one is given.
      newFieldDefinition.MinimumLengthCharacters = minLength.GetValueOrDefault();
      newFieldDefinition.MinimumLengthPadding    = minLengthPadding.GetValueOrDefault(TextPadding.PadRight);
      newFieldDefinition.CanFilterServerSide     = canFilterServerSide;
      // The ?? operator binds looser than ==, so this reads influencesInsert ?? (getValue ==
      // null). An explicit caller value always wins. Without one, a column read straight from the
      // row counts as influencing the insert, and a column computed through getValue does not. For
      // example, influencesInsert null together with a getValue delegate gives false.
      newFieldDefinition.InfluencesInsert        = influencesInsert ?? getValue == null;
      // Columns are changeable by end users unless the caller passes false. Presence on update is
      // only required when the caller passes true.
      newFieldDefinition.UserChangeable          = userChangeable.GetValueOrDefault(true);
      newFieldDefinition.PresenceRequiredOnUpdate = presenceRequiredOnUpdate.GetValueOrDefault();

      if (traceAddFieldColumn)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Add to fields list: {fullQualifiedName}.{fieldName}.", "itgenoda421");
      }

      try
      {
        DatabaseColumnDefinitionCollection fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        // The position is taken from the count before the column is added, so it equals the
        // zero-based index the new column ends up at: with two columns already present the new one
        // gets position 2. Assigning it after the Add would make it one too high.
        newFieldDefinition.Position = fields.Count;

        fields.Add(owner, executionOptions, newFieldDefinition);
      }
      catch (DraritixSystemException e) when (e.MessageCode == "itgendcr004")
      {
        // Only this message code from the collection's Add is rewrapped, so the error names both
        // the column and the object, with the original kept as inner exception. Any other
        // exception from GetFields or Add passes through unchanged to the outer catch.
        throw new
          DraritixSystemException(owner, executionOptions, "itgenoda432"
                                  , $"Can not add column '{fieldName}' to '{fullQualifiedName}'.", e);
      }

      // jdn is only advanced once the column has been added. A call that throws leaves it
      // unchanged, so the numbers in the trace count successful additions only.
      jdn++;

      return newFieldDefinition;
    }
    catch (Exception ex)
    {
      // Before the rethrow, the call's inputs are attached to the exception's Data under fixed
      // keys, so a failure in a long run of additions can be traced to the column concerned. The
      // keys are identical in both overloads.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-object-full-qualified-name", fullQualifiedName       , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-field-name"               , fieldName                  , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-edm-data-type"            , edmDataType                , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-path"                     , sourcePath                 , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-nullable"                 , nullable                   , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-update-path"              , updatePath                 , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-label-singular"           , labelSingular              , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-documentation"            , documentation              , false);

      // A bare throw keeps the original stack trace and exception type, including the wrapped
      // exception raised above.
      throw;
    }
  }

  /// <summary>
  /// Adds a data column.
  /// </summary>
  /// <param name="owner">Owner of the thread.</param>
  /// <param name="executionOptions">Execution options to apply.</param>
  /// <param name="sqlExecutionStep">Current SQL execution step.</param>
  /// <param name="objectDefinitionFields">Fields for the field.</param>
  /// <param name="fullQualifiedNameForLogging">Id for the column to add.</param>
  /// <param name="fieldName">Name of the column within the provider.</param>
  /// <param name="edmDataType">Type according to the API within OData. Note: not .NET datatype names.</param>
  /// <param name="nullable">True if the value might be null.</param>
  /// <param name="displayControl">(optional) Hint for display controls when showing this column within a grid.</param>
  /// <param name="minLength">(optional) Minimum length of the returned text values.</param>
  /// <param name="minLengthPadding">(optional) Padding to be applied when minimum length is not reached.</param>
  /// <param name="sourcePath">(optional) JSon path following the JSonPathDotNet format to get the value.</param>
  /// <param name="format">(optional) Default format for the column.</param>
  /// <param name="labelSingular">(optional) Label to determine the single representation; omitted will cause a resource translation lookup.</param>
  /// <param name="updatePath">(optional) Update path for DML activities.</param>
  /// <param name="getValue">(optional) Method to call for the value for the column instead of reading the value as a row property.</param>
  /// <param name="canFilterServerSide">(optional) True if the OData API can filter on this field.</param>
  /// <param name="maxLength">(optional) Maximum length as supported by the server; if null, indeterminate.</param>
  /// <param name="documentation">(optional) Documentation on the column, preferably at least English.</param>
  /// <param name="example">(optional) Example of a value.</param>
  /// <param name="precision">(optional) Precision as needed for .NET decimal column types.</param>
  /// <param name="scale">(optional) Scale as needed for .NET decimal column types.</param>
  /// <param name="labelPlural">(optional) Label to determine the plural representation; omitted will cause a resource translation lookup.</param>
  /// <param name="labelSingularPrefix">(optional) Any prefix to be applied to the singular label.</param>
  /// <param name="labelSingularPostfix">(optional) Any postfix to be applied to the singular label.</param>
  /// <param name="labelPluralPrefix">(optional) Any prefix to be applied to the plural label.</param>
  /// <param name="labelPluralPostfix">(optional) Any postfix to be applied to the plural label.</param>
  /// <param name="userChangeable">(optional) False if end users can not update the column; specific for objects with editable data.</param>
  /// <param name="presenceRequiredOnUpdate">(optional) True if the field MUST be specified during an update; specific for objects with editable data.</param>
  /// <param name="influencesInsert">(optional; to be determined) True if a new value influences the inserted object; specific for objects with editable data.</param>
  /// <param name="sourceAdditionalInfo1">(optional) Any additional information about the source of the value.</param>
  /// <param name="sourceAdditionalInfo2">(optional) Any additional information about the source of the value.</param>
  /// <param name="sourceAdditionalInfo3">(optional) Any additional information about the source of the value.</param>
  /// <param name="filterName">(optional) Name of the filter as ODATA knows it.</param>
  /// <param name="canFilterServerSideLessThan">(optional) True if less than can be applied on the server.</param>
  /// <param name="canFilterServerSideLessThanOrEqual">(optional) True if less than or equals can be applied on the server.</param>
  /// <param name="canFilterServerSideEquals">(optional) True if less equals can be applied on the server.</param>
  /// <param name="canFilterServerSideNotEquals">(optional) True if does not equals can be applied on the server.</param>
  /// <param name="canFilterServerSideGreaterThan">(optional) True if greater than can be applied on the server.</param>
  /// <param name="canFilterServerSideGreaterThanOrEqual">(optional) True if greater than or equals can be applied on the server.</param>
  /// <param name="canFilterServerSideContains">(optional) True if contains can be applied on the server.</param>
  /// <param name="canFilterServerSideAdjacentTerms">(optional) True if phrase can be applied on the server.</param>
  /// <param name="canFilterServerSideAllTerms">(optional) True if all terms can be applied on the server.</param>
  /// <param name="canFilterServerSideAnyTerm">(optional) True if any term can be applied on the server.</param>
  /// <param name="canScanServerSide">(optional) True if the column is part of a sequence within the API string.</param>
  /// <param name="canSortServerSide">(optional) True if the column can be sorted on within the API.</param>
  /// <param name="tag">(optional) User-defined object to attach to the column.</param>
  protected internal virtual JsonDatabaseColumnDefinition AddField(
    GlobalState                   owner
  , ExecutionOptions              executionOptions
  , SqlExecutionStep              sqlExecutionStep
  , DatabaseColumnDefinitionCollection objectDefinitionFields
  , string                        fullQualifiedNameForLogging
  , string                        fieldName
  , string                        edmDataType
  , bool                          nullable
  , string                        displayControl                     = null
  , int?                          minLength                          = null
  , TextPadding?                  minLengthPadding                   = null
  , string                        sourcePath                         = null
  , DataFormat?                   format                             = null
  , string                        labelSingular                      = null
  , string                        updatePath                         = null
  , JsonGetValueDelegate          getValue                           = null
  , bool                          canFilterServerSide                = true
  , int?                          maxLength                          = null
  , string                        documentation                      = null
  , string                        example                            = null
  , short?                        precision                          = null
  , short?                        scale                              = null
  , string                        labelPlural                        = null
  , string                        labelSingularPrefix                = null
  , string                        labelSingularPostfix               = null
  , string                        labelPluralPrefix                  = null
  , string                        labelPluralPostfix                 = null
  , bool?                         userChangeable                     = null
  , bool?                         presenceRequiredOnUpdate           = null
  , bool?                         influencesInsert                   = null
  , string                        sourceAdditionalInfo1              = null
  , string                        sourceAdditionalInfo2              = null
  , string                        sourceAdditionalInfo3              = null
  , string                        filterName                         = null
  , bool                          derivedValue                       = false
  , bool?                         canFilterServerSideLessThan        = null
  , bool?                         canFilterServerSideLessThanOrEqual = null
  , bool?                         canFilterServerSideEquals          = null
  , bool?                         canFilterServerSideNotEquals       = null
  , bool?                         canFilterServerSideGreaterThan     = null
  , bool?                         canFilterServerSideGreaterThanOrEqual = null
  , bool?                         canFilterServerSideContains           = null
  , bool?                         canFilterServerSideAdjacentTerms      = null
  , bool?                         canFilterServerSideAllTerms           = null
  , bool?                         canFilterServerSideAnyTerm            = null
  , bool?                         canScanServerSide                     = null
  , bool?                         canSortServerSide                     = null
  , object                        tag                                   = null)
  {
    // This overload takes the target collection directly and does no lookup before the try, so
    // every failure passes through the catch below. fullQualifiedNameForLogging is only used in
    // trace and error texts and never checked.
    try
    {
      // Same const switch as in the other overload; true enables the per-step trace lines.
      const bool traceAddFieldColumn = false;

      if (traceAddFieldColumn)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Pre-condition check on {fullQualifiedNameForLogging}.{fieldName}.", "itgenoda829");
      }

      if (string.IsNullOrEmpty(fieldName))
      {
        throw new
          DraritixSystemException(owner, executionOptions, "itgenoda830"
                                  , "The column name is not specified.");
      }

      if (string.IsNullOrEmpty(edmDataType))
      {
        throw new
          DraritixSystemException(owner, executionOptions, "itgenoda831"
                                  , "The EDM data type is missing on the field '" + fieldName +
                                    "'.");
      }

      // A null collection is rejected here, after the field name and type checks.
      if (objectDefinitionFields == null)
      {
        throw new
          DraritixSystemException(owner, executionOptions, "itgenoda832"
                                  , "Object definition missing.");
      }

      // Traced for the first additions and every thousandth one, using the counter shared with the
      // other overload.
      if (jdn <= 5 || jdn % 1000 == 0)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Add field #{jdn:N0} ({fullQualifiedNameForLogging}.{fieldName}).", "itgenoda833");
      }

      string dotnetDataType = EdmDataType.EdmDataTypeToDotnetDataType(edmDataType);

      // An unmapped EDM type is rejected before any column object is built, with the type and
      // "object.field" filled into the message.
      if (!string.IsNullOrEmpty(edmDataType) &&
          string.IsNullOrEmpty(dotnetDataType))
      {
        throw new
          DraritixSystemException(owner, executionOptions, "itgenoda834"
                                  , Helpers.Translations
                                    .GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_data_type_field_par2")
                                    .FormatSafe(edmDataType, "{0}.{1}".FormatSafe(fullQualifiedNameForLogging, fieldName)));
      }

      if (traceAddFieldColumn)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Get database data type on {fullQualifiedNameForLogging}.{fieldName}.", "itgenoda835");
      }

      string databaseDataType = EdmDataType.EdmDataTypeToDatabaseDataType(owner,
                                                                          executionOptions,
                                                                          edmDataType,
                                                                          fieldName,
                                                                          fullQualifiedNameForLogging);

      if (string.IsNullOrEmpty(labelSingular))
      {
        // Same placeholder rule as in the other overload: prefix plus the lower-cased field name
        // inside "{res:...}".
        labelSingular = "{res:" + ColumnLabelPrefix + fieldName.ToLower() + "}";
      }

      string databaseDefault = null;

      // As in the other overload, the position starts at 0 and is corrected right before the
      // column joins the collection.
      JsonDatabaseColumnDefinition newFieldDefinition = new JsonDatabaseColumnDefinition(
        owner
      , executionOptions
      , 0
      , fieldName
      , dotnetDataType
      , databaseDataType
      , sourcePath
      , updatePath
      , format
      , getValue
      , maxLength
      , documentation
      , example
      , displayControl
      , precision
      , scale
      , labelSingular
      , labelPlural
      , labelSingularPrefix
      , labelSingularPostfix
      , labelPluralPrefix
      , labelPluralPostfix
      , nullable
      , databaseDefault
      , canFilterServerSide
      , sourceAdditionalInfo1
      , sourceAdditionalInfo2
      , sourceAdditionalInfo3
      , filterName
      , derivedValue
      , false
      , null
      , canFilterServerSideLessThan
      , canFilterServerSideLessThanOrEqual
      , canFilterServerSideEquals
      , canFilterServerSideNotEquals
      , canFilterServerSideGreaterThan
      , canFilterServerSideGreaterThanOrEqual
      , canFilterServerSideContains
      , canFilterServerSideAdjacentTerms
      , canFilterServerSideAllTerms
      , canFilterServerSideAnyTerm
      , canScanServerSide
      , canSortServerSide
      , tag
      );

      // Same defaults as the other overload: minimum length 0, PadRight padding, user changeable
      // true, presence on update not required, and influencesInsert following the getValue rule.
      newFieldDefinition.MinimumLengthCharacters = minLength.GetValueOrDefault();
      newFieldDefinition.MinimumLengthPadding    = minLengthPadding.GetValueOrDefault(TextPadding.PadRight);
      newFieldDefinition.CanFilterServerSide     = canFilterServerSide;
      newFieldDefinition.InfluencesInsert        = influencesInsert ?? getValue == null;
      newFieldDefinition.UserChangeable          = userChangeable.GetValueOrDefault(true);
      newFieldDefinition.PresenceRequiredOnUpdate = presenceRequiredOnUpdate.GetValueOrDefault();

      if (traceAddFieldColumn)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Add to fields list: {fullQualifiedNameForLogging}.{fieldName}.", "itgenoda836");
      }

      try
      {
        // Same ordering rule as in the other overload: the count is read before the Add, so the
        // position is the zero-based index of the new column, e.g. 0 for the first column of an
        // empty collection.
        newFieldDefinition.Position = objectDefinitionFields.Count;

        objectDefinitionFields.Add(owner, executionOptions, newFieldDefinition);
      }
      catch (DraritixSystemException e) when (e.MessageCode == "itgendcr004")
      {
        // Rewraps only this one message code with the column and logging name, keeping the
        // original as inner exception; everything else goes unchanged to the outer catch.
        throw new
          DraritixSystemException(owner, executionOptions, "itgenoda837"
                                  , $"Can not add column '{fieldName}' to '{fullQualifiedNameForLogging}'.", e);
      }

      // Advanced only after a successful add, as in the other overload; both overloads step the
      // same counter.
      jdn++;

      return newFieldDefinition;
    }
    catch (Exception ex)
    {
      // Same keys as in the other overload, with the logging name standing in for the qualified
      // object name.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-object-full-qualified-name", fullQualifiedNameForLogging    , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-field-name"               , fieldName                  , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-edm-data-type"            , edmDataType                , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-path"                     , sourcePath                 , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-nullable"                 , nullable                   , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-update-path"              , updatePath                 , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-label-singular"           , labelSingular              , false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-documentation"            , documentation              , false);

      // A bare throw keeps the original stack trace.
      throw;
    }
  }

  /// <summary>
  /// Adds a data column if not yet existing.
  /// </summary>
  /// <param name="owner">Owner of the thread.</param>
  /// <param name="executionOptions">Execution options to apply.</param>
  /// <param name="sqlExecutionStep">Current SQL execution step.</param>
  /// <param name="objectDefinition">Object for the field.</param>
  /// <param name="fieldName">Name of the column within the provider.</param>
  /// <param name="edmDataType">Type according to the API within OData. Note: not .NET datatype names.</param>
  /// <param name="nullable">True if the value might be null.</param>
  /// <param name="displayControl">(optional) Hint for display controls when showing this column within a grid.</param>
  /// <param name="minLength">(optional) Minimum length of the returned text values.</param>
  /// <param name="minLengthPadding">(optional) Padding to be applied when minimum length is not reached.</param>
  /// <param name="sourcePath">(optional) JSon path following the JSonPathDotNet format to get the value.</param>
  /// <param name="format">(optional) Default format for the column.</param>
  /// <param name="labelSingular">(optional) Label to determine the single representation; omitted will cause a resource translation lookup.</param>
  /// <param name="updatePath">(optional) Update path for DML activities.</param>
  /// <param name="getValue">(optional) Method to call for the value for the column instead of reading the value as a row property.</param>
  /// <param name="canFilterServerSide">(optional) True if the OData API can filter on this field.</param>
  /// <param name="maxLength">(optional) Maximum length as supported by the server; if null, indeterminate.</param>
  /// <param name="documentation">(optional) Documentation on the column, preferably at least English.</param>
  /// <param name="example">(optional) Example of a value.</param>
  /// <param name="precision">(optional) Precision as needed for .NET decimal column types.</param>
  /// <param name="scale">(optional) Scale as needed for .NET decimal column types.</param>
  /// <param name="labelPlural">(optional) Label to determine the plural representation; omitted will cause a resource translation lookup.</param>
  /// <param name="labelSingularPrefix">(optional) Any prefix to be applied to the singular label; omitted will cause a resource translation lookup.</param>
  /// <param name="labelSingularPostfix">(optional) Any postfix to be applied to the singular label; omitted will cause a resource translation lookup.</param>
  /// <param name="labelPluralPrefix">(optional) Any prefix to be applied to the plural label; omitted will cause a resource translation lookup.</param>
  /// <param name="labelPluralPostfix">(optional) Any postfix to be applied to the plural label; omitted will cause a resource translation lookup.</param>
  /// <param name="userChangeable">(optional) False if end users can not update the column; specific for objects with editable data.</param>
  /// <param name="presenceRequiredOnUpdate">(optional) True if the field MUST be specified during an update; specific for objects with editable data.</param>
  /// <param name="influencesInsert">(optional; to be determined) True if a new value influences the inserted object; specific for objects with editable data.</param>
  /// <param name="sourceAdditionalInfo1">(optional) Any additional information about the source of the value.</param>
  /// <param name="sourceAdditionalInfo2">(optional) Any additional information about the source of the value.</param>
  /// <param name="sourceAdditionalInfo3">(optional) Any additional information about the source of the value.</param>
  /// <param name="filterName">(optional) Name of the filter as ODATA knows it.</param>
  /// <param name="canFilterServerSideLessThan">(optional) True if less than can be applied on the server.</param>
  /// <param name="canFilterServerSideLessThanOrEqual">(optional) True if less than or equals can be applied on the server.</param>
  /// <param name="canFilterServerSideEquals">(optional) True if less equals can be applied on the server.</param>
  /// <param name="canFilterServerSideNotEquals">(optional) True if does not equals can be applied on the server.</param>
  /// <param name="canFilterServerSideGreaterThan">(optional) True if greater than can be applied on the server.</param>
  /// <param name="canFilterServerSideGreaterThanOrEqual">(optional) True if greater than or equals can be applied on the server.</param>
  /// <param name="canFilterServerSideContains">(optional) True if contains can be applied on the server.</param>
  /// <param name="canFilterServerSideAdjacentTerms">(optional) True if phrase can be applied on the server.</param>
  /// <param name="canFilterServerSideAllTerms">(optional) True if all terms can be applied on the server.</param>
  /// <param name="canFilterServerSideAnyTerm">(optional) True if any term can be applied on the server.</param>
  /// <param name="canScanServerSide">(optional) True if the column is part of a sequence within the API string.</param>
  /// <param name="canSortServerSide">(optional) True if the column can be sorted on within the API.</param>
  /// <param name="tag">(optional) User-defined object to attach to the column.</param>
  protected void AddFieldIfNonExisting
  (
    GlobalState     owner
  , ExecutionOptions  executionOptions
  , SqlExecutionStep  sqlExecutionStep
  , ObjectDefinition  objectDefinition
  , string            fieldName
  , string            edmDataType
  , bool              nullable
  , string            displayControl                     = null
  , int?              minLength = null
  , TextPadding?      minLengthPadding = null
  , string            sourcePath = null
  , DataFormat?       format = null
  , string            labelSingular = null
  , string            updatePath = null
  , JsonGetValueDelegate getValue = null
  , bool                canFilterServerSide = true
  , int?                maxLength = null
  , string              documentation = null
  , string              example = null
  , short?              precision = null
  , short?              scale = null
  , string              labelPlural = null
  , string              labelSingularPrefix = null
  , string              labelSingularPostfix = null
  , string              labelPluralPrefix = null
  , string              labelPluralPostfix = null
  , bool?               userChangeable = null
  , bool?               presenceRequiredOnUpdate = null
  , bool?               influencesInsert = null
  , string              sourceAdditionalInfo1 = null
  , string              sourceAdditionalInfo2 = null
  , string              sourceAdditionalInfo3 = null
  , string              filterName = null
  , bool                derivedValue = false

  , bool?               canFilterServerSideLessThan = null
  , bool?               canFilterServerSideLessThanOrEqual = null
  , bool?               canFilterServerSideEquals = null
  , bool?               canFilterServerSideNotEquals = null
  , bool?               canFilterServerSideGreaterThan = null
  , bool?               canFilterServerSideGreaterThanOrEqual = null
  , bool?               canFilterServerSideContains = null
  , bool?               canFilterServerSideAdjacentTerms = null
  , bool?               canFilterServerSideAllTerms = null
  , bool?               canFilterServerSideAnyTerm = null
  , bool?               canScanServerSide = null
  , bool?               canSortServerSide = null
  , object              tag = null)
  {
    // The existence check is by column name only. When a column with that name is already present
    // it is left exactly as it is: none of the passed attributes are applied and no error is
    // raised. objectDefinition must not be null here, because it is dereferenced before AddField
    // and its own null check are ever reached.
    if (objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                        .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, fieldName, true) == null)
    {
      AddField(owner
      , executionOptions
      , sqlExecutionStep
      , objectDefinition
      , fieldName
      , edmDataType
      , nullable
      , displayControl
      , minLength
      , minLengthPadding
      , sourcePath
      , format
      , labelSingular
      , updatePath
      , getValue
      , canFilterServerSide
      , maxLength
      , documentation
      , example
      , precision
      , scale
      , labelPlural
      , labelSingularPrefix
      , labelSingularPostfix
      , labelPluralPrefix
      , labelPluralPostfix
      , userChangeable
      , presenceRequiredOnUpdate
      , influencesInsert
      , sourceAdditionalInfo1
      , sourceAdditionalInfo2
      , sourceAdditionalInfo3
      , filterName
      , derivedValue

      , canFilterServerSideLessThan
      , canFilterServerSideLessThanOrEqual
      , canFilterServerSideEquals
      , canFilterServerSideNotEquals
      , canFilterServerSideGreaterThan
      , canFilterServerSideGreaterThanOrEqual
      , canFilterServerSideContains
      , canFilterServerSideAdjacentTerms
      , canFilterServerSideAllTerms
      , canFilterServerSideAnyTerm
      , canScanServerSide
      , canSortServerSide
      , tag);
    }
  }

  /// <summary>
  /// Fills the values for the pseudo columns within the node and node iteration.
  /// </summary>
  /// <param name="owner">Owner of the thread.</param>
  /// <param name="executionOptions">Execution options to apply.</param>
  /// <param name="objectDefinition">Object to add values for.</param>
  /// <param name="node">Node to obtain values from.</param>
  /// <param name="newRow">Row to add values to.</param>
  /// <param name="fields">Database fields to add values for.</param>
  /// <param name="additionalInfo">Additional information on the resultset like pagination steps.</param>
  /// <param name="selectFields">Set of extended columns to select specifically.</param>
  protected void FillInPseudoColumnsDuringProcessXml(
    GlobalState     owner
  , ExecutionOptions  executionOptions
  , ObjectDefinition  objectDefinition
  , XmlNode           node
  , NamedArray        newRow
  , JsonDatabaseColumnDefinitionCollection fields
  , AdditionalResultInformation additionalInfo
  , HashSet<string> selectFields)
  {
  }

  /// <summary>
  /// Gets data for views and functions internal to Draritix DataStore.
  /// Implemenation for scan server side is optional.
  /// </summary>
  /// <param name="owner">Owner of the thread.</param>
  /// <param name="executionOptions">Execution options to apply.</param>
  /// <param name="sqlExecutionStep">Current SQL execution step.</param>
  /// <param name="objectDefinition">Object to add values for.</param>
  /// <param name="allFields">Fields we need to get the values for.</param>
  /// <param name="partitionCodeToQuery">Partition code, if a partition-based objectDefinition.</param>
  /// <param name="queryObject">Query object with knowledge about columns.</param>
  /// <param name="parameters">Parameters to pass to the API query.</param>
  /// <param name="selectFields">Set of extended columns to select specifically.</param>
  /// <param name="namedArrayPool">Namedarray pool to use.</param>
  /// <param name="sparseArrayPool">Sparsearray pool to use.</param>
  /// <returns>Generator of the NamedArray type with the data.</returns>
  protected virtual IEnumerable<NamedArray> GetDataForAddedApplicationTables(
    GlobalState        owner
  , ExecutionOptions   executionOptions
  , SqlExecutionStep   sqlExecutionStep
  , ObjectDefinition   objectDefinition
  , JsonDatabaseColumnDefinitionCollection allFields
  , string             partitionCodeToQuery
  , QueryObject        queryObject
  , ParameterList      parameters
  , HashSet<string>    selectFields
  , NamedArrayPool     namedArrayPool
  , SparseArrayPool    sparseArrayPool)
  {
    // The default returns null, not an empty sequence, so callers have to treat null as "no data
    // from this hook". Derived providers override this to serve their built-in tables.
    return null;
  }

  /// <summary>
  /// Inserts data for executions internal to Draritix DataStore as 'Application Table'.
  /// Implemenation is typically required to allow inserts.
  /// </summary>
  /// <param name="owner">Owner of the thread.</param>
  /// <param name="executionOptions">Execution options to apply.</param>
  /// <param name="sqlExecutionStep">Current SQL execution step.</param>
  /// <param name="objectDefinition">Object to add values for.</param>
  /// <param name="allFields">Fields we need to get the values for.</param>
  /// <param name="partitionCodeToQuery">Partition code, if a partition-based objectDefinition.</param>
  /// <param name="values">The parameters/values inserted.</param>
  /// <returns>Whether the operation succeeded.</returns>
  protected virtual bool InsertDataForAddedApplicationTables(
    GlobalState     owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , ObjectDefinition objectDefinition
    , JsonDatabaseColumnDefinitionCollection allFields
    , string partitionCodeToQuery
    , ParameterList   values)
  {
    // The default reports false, meaning the insert was not carried out. Derived providers must
    // override this for inserts into their built-in tables to succeed.
    return false;
  }

  /// <summary>
  /// Converts a non-string value to a concatenated string adhering to the EDM data type.
  /// </summary>
  /// <param name="owner">Owner of the thread.</param>
  /// <param name="executionOptions">Execution options to apply.</param>
  /// <param name="fieldName">Name of the column in the value; might differ from the name in the table function.</param>
  /// <param name="value">The value to convert.</param>
  /// <param name="tableFunctionParameter">Specification of the parameter.</param>
  /// <returns>Converted value.</returns>
  public virtual string ConvertValueToEdmTypeValueAsServiceOperationParameter(
    GlobalState owner
    , ExecutionOptions executionOptions
    , string fieldName
    , object value
    , TableFunctionParameter tableFunctionParameter)
  {
    // A null value yields an empty string rather than "name=", so the caller gets nothing to
    // append for this parameter. tableFunctionParameter is only dereferenced for non-null values.
    if (value == null)
    {
      return string.Empty;
    }

    // The result has the form name=value, with fieldName as the key, while the parameter's own
    // Name, .NET type and format are handed to the converter. For example, fieldName "Top" and a
    // converter output of "10" give "Top=10". A minimum length of 0 means the PadLeft padding
    // never adds characters.
    return fieldName + "=" + ConvertValueToEdmTypeValue(owner,
                                                        executionOptions,
                                                        value,
                                                        tableFunctionParameter.DotnetDataType,
                                                        tableFunctionParameter.Name,
                                                        0,
                                                        TextPadding.PadLeft,
                                                        tableFunctionParameter.DataFormat);
  }
}
