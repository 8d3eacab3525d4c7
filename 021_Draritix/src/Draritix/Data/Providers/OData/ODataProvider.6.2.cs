/*
 * Turns a tree of filter groups into OData filter expression text and routes every filter the
 * server cannot evaluate into a shared client-side collection. GetServerSideFiltersRecursive walks
 * nested groups depth first. It renders each subgroup into a scratch builder and wraps any
 * non-empty result in parentheses, then appends each simple filter whose column definition allows
 * server-side filtering. GetODataEdmValueStringForFilter works out a filter's operand: none for
 * null or empty checks, a column name when the value is another column, or a converted literal
 * otherwise. Exceptions pick up filter and builder context in their Data before being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider of configuration elements which can be called through the RESTful OData API.
/// </summary>
public abstract partial class ODataProvider
  : HttpBasedProvider,
    IJsonConsumingProvider {
  /// <summary>
  /// Writes into the caller's filterBuilder and adds to clientSideFilters, which is passed
  /// unchanged through every recursion level so that all client-side filters end up in one
  /// dictionary.
  /// </summary>
  private void GetServerSideFiltersRecursive(
    GlobalState                          owner,
    ExecutionOptions                     executionOptions,
    StringBuilder                        filterBuilder,
    FilterGroup                          filterGroup,
    JsonDatabaseColumnDefinitionCollection fields,
    string                               dataObject,
    Dictionary<string, List<SimpleFilter>>           clientSideFilters
  ) {
    try {
      // All arguments except owner and executionOptions are required, and an empty dataObject
      // counts as missing.
      if (filterBuilder == null) { throw new DraritixSystemException(owner, executionOptions, "itgenoda088", "Filter builder missing."); }
      if (filterGroup == null) { throw new DraritixSystemException(owner, executionOptions, "itgenoda089", "Filter group missing."); }
      if (fields == null) { throw new DraritixSystemException(owner, executionOptions, "itgenoda090", "Fields missing."); }
      if (clientSideFilters == null) { throw new DraritixSystemException(owner, executionOptions, "itgenoda091", "Client-side filters missing."); }
      if (string.IsNullOrEmpty(dataObject)) { throw new DraritixSystemException(owner, executionOptions, "itgenoda092", "Data object missing."); }

      global::Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"There are {filterGroup.FilterGroups?.Count:N0} filter groups on the query.", "itgenoda681");
      global::Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"There are {filterGroup.SimpleFilters?.Count:N0} filters on the query.", "itgenoda682");

      // Subgroups and simple filters share one flag, so only the first term written gets no
      // leading operator; for example, subgroup A followed by filter B with And yields "(A) and
      // B".
      var isFirst  = true;
      // A single scratch builder is reused and cleared per subgroup, so each nested call starts
      // with an empty buffer and its own fresh isFirst flag.
      var fieldsStringBuilder = new StringBuilder(64);

      foreach(var filterGroupSub in filterGroup.FilterGroups)
      {
        fieldsStringBuilder.Clear();

        GetServerSideFiltersRecursive(owner, executionOptions, fieldsStringBuilder, filterGroupSub, fields, dataObject, clientSideFilters);

        // A subgroup that produced no text, for example because all its filters went client-side,
        // is dropped without an operator or parentheses.
        if (fieldsStringBuilder.Length > 0)
        {
          if (isFirst)
          {
            isFirst = false;
          }
          else
          {
            // The operator comes from the subgroup being appended and joins it to the preceding
            // term; it is ignored for the first term.
            if (filterGroupSub.LogicalOperator == LogicalOperator.And)
            {
              filterBuilder.Append(" and ");
            }
            else
            {
              filterBuilder.Append(" or ");
            }
          }

          // Parentheses keep inner precedence: an inner "a eq 1 or b eq 2" joined by and becomes
          // "... and (a eq 1 or b eq 2)".
          filterBuilder.Append('(');
          filterBuilder.Append(fieldsStringBuilder);
          filterBuilder.Append(')');
        }
      }

      foreach(var filter in filterGroup.SimpleFilters)
      {
        try
        {
          // Filters without a Field are neither written nor registered client-side.
          if (filter.Field != null)
          {
            // Column names match case-insensitively, and the first match wins if names repeat.
            var fieldDefinition = fields.Fields
              .FirstOrDefault(
                 h =>
                   String.Equals(
                     h.Name,
                     filter.Field.Name,
                     StringComparison.OrdinalIgnoreCase));

            if (fieldDefinition == null)
            {
              // When hints are found, they are formatted into a tip that is appended to the error
              // message; otherwise the tip is empty.
              var hints = GetHintsForColumn(owner,
                                            executionOptions,
                                            fields,
                                            filter.Field.Name,
                                            128);
              var hintMessage = String.IsNullOrEmpty(hints) ? String.Empty : " " + Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"), hints);

              // An unknown column is a validation error, not a reason to fall back to client-side
              // filtering.
              throw new ValidationException(owner, executionOptions, "itgenoda298", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"), filter.Field.Name, dataObject, hintMessage));
            }

            if (fieldDefinition.CanFilterServerSide)
            {
              var odataFilter = GetODataFilter(owner, executionOptions, filter, fieldDefinition, fields, dataObject);

              // A null result or empty filter text means the condition cannot be expressed in
              // OData, so the filter moves client-side.
              if (odataFilter != null &&
                  !String.IsNullOrEmpty(odataFilter.FilterText))
              {
                if (isFirst)
                {
                  isFirst = false;
                }
                else
                {
                  // Each simple filter's own operator decides how it is joined to the previous
                  // term.
                  if (filter.LogicalOperator == LogicalOperator.And)
                  {
                    filterBuilder.Append(" and ");
                  }
                  else
                  {
                    filterBuilder.Append(" or ");
                  }
                }

                filterBuilder.Append(odataFilter.FilterText);
              }
              else
              {
                global::Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering, since we can't determine its OData filter.", "itgenoda683");
                RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
              }
            }
            else
            {
              // Columns marked as not server-filterable are always evaluated client-side.
              global::Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering, since it is not a server side filterable field.", "itgenoda684");
              RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
            }
          }
        }
        catch(Exception e)
        {
          // The per-filter catch records the failing filter's operators and field metadata, then
          // rethrows with throw so the stack trace is preserved.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-compare-operator", filter.CompareOperator);
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-equation-operation", filter.EquationOperation);
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-name", filter.Field?.Name);
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-database-data-type", filter.Field?.DatabaseDataType);
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-dotnet-data-type", filter.Field?.DotnetDataType);
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-logical-operator", filter.LogicalOperator);

          // Values, second values and constants are attached only when non-null and their runtime
          // type reports itself serializable.
          if (filter.Value != null &&
              filter.Value.GetType().IsSerializable())
          {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-value", filter.Value);
          }

          if (filter.Value2 != null &&
              filter.Value2.GetType().IsSerializable())
          {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-value2", filter.Value2);
          }

          if (filter.Constant != null &&
              filter.Constant.GetType().IsSerializable())
          {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-constant", filter.Constant);
          }
          throw;
        }
      }
    }
    catch(Exception e)
    {
      // The outer catch also records the filter text built so far at this level, the group, and
      // the client-side filters flattened as "key: $v1 / v2" entries separated by commas.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-builder", filterBuilder.ToString());
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-data-object", dataObject);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-group", filterGroup?.ToString());
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-client-side-filters", Draritix.Basics.StringifyFormat.JoinNull(", ", clientSideFilters.Select(h => h.Key + ": $" + Draritix.Basics.StringifyFormat.JoinNull(" / ", h.Value))));

      throw;
    }
  }

  /// <summary>
  /// Returns whether the operand is usable server-side, together with its OData text, which is null
  /// when no operand applies.
  /// </summary>
  private (bool, string?) GetODataEdmValueStringForFilter(
    GlobalState              owner,
    ExecutionOptions         executionOptions,
    SimpleFilter             filter,
    JsonDatabaseColumnDefinition fieldDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    string                   dataObject)
  {
    bool  isValid;
    string? oDataEdmValueString;

    // Null, NotNull and Empty take no right-hand operand, so they are valid with a null string.
    if (filter.CompareOperator == CompareOperator.Null ||
        filter.CompareOperator == CompareOperator.NotNull ||
        filter.CompareOperator == CompareOperator.Empty)
    {
      oDataEdmValueString = null;
      isValid = true;
    }
    else
    {
      // A value that is a DatabaseColumn means a column-to-column comparison; any other value,
      // including null, is treated as a literal.
      var filterAsEntityField = filter.Value as DatabaseColumn;

      if (filterAsEntityField != null)
      {
        // The referenced column is found by its most unqualified name, case-insensitively, among
        // the same object's fields.
        var referencedFieldDefinition = fields.Fields
          .FirstOrDefault(
             h =>
               String.Equals(
                 h.Name,
                 filterAsEntityField.MostUnqualifiedName,
                 StringComparison.OrdinalIgnoreCase));

        // A referenced column missing from the object makes the operand invalid instead of raising
        // an error.
        if (referencedFieldDefinition == null)
        {
          global::Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filterAsEntityField.MostUnqualifiedName}' for server-side filtering, since the associated entity field can not be found in the object '{dataObject}'.", "itgenoda685");

          oDataEdmValueString = null;
          isValid = false;
        }
        else
        {
          if (!referencedFieldDefinition.CanFilterServerSide)
          {
            global::Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{filterAsEntityField.MostUnqualifiedName}' for server-side filtering, since the associated entity field can not be used for filtering on the object '{dataObject}'.", "itgenoda686");

            oDataEdmValueString = null;
            isValid             = false;
          }
          else
          {
            // The definition's Name is emitted, so the casing comes from the field definition, not
            // from the filter.
            oDataEdmValueString = referencedFieldDefinition.Name;
            isValid = true;
          }
        }
      }
      else
      {
        // The literal is converted using the filtered column's .NET type, minimum length, padding
        // and data format, so the value's text matches that column's representation.
        oDataEdmValueString = ConvertValueToEdmTypeValue(owner, executionOptions, filter.Value, fieldDefinition.DotnetDataTypeChecked, fieldDefinition.NameWithOrigin, fieldDefinition.MinimumLengthCharacters, fieldDefinition.MinimumLengthPadding, fieldDefinition.DataFormat);
        isValid             = true;
      }
    }

    return (isValid, oDataEdmValueString);
  }
}
