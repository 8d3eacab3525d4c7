/*
 * Builds the server-side part of an OData filter expression from a tree of filter groups. It sends
 * any filter that can't be expressed on the server to a per-query client-side dictionary through
 * RegisterClientSideFilter. GetServerSideFiltersRecursive walks each group depth-first. It writes
 * each child group into a scratch builder and copies that text into the parent wrapped in
 * parentheses only when it is non-empty. GetODataEdmValueStringForFilter resolves a single
 * filter's operand: nothing for null checks, another column's name, or a literal from
 * ConvertValueToEdmTypeValue. It also reports whether that operand can be used server-side. Both
 * levels of the walk rethrow exceptions after attaching the current filter and builder state to
 * Exception.Data.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Http;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// A data provider for OData targets.
/// </summary>
public abstract partial class ODataProvider
    : HttpBasedProvider
{
    /// <summary>
    /// Appends filterGroup's server-side expression to filterBuilder, handling child groups first
    /// and then simple filters. An item is joined to the previous one with its own LogicalOperator,
    /// and the first item written gets no joiner. For example, filters A (and) then B (or) with
    /// both server-filterable produce "A or B". A child group that yields text X and is followed by
    /// filter C (and) produces "(X) and C".
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private void GetServerSideFiltersRecursive(
      GlobalState owner,
      ExecutionOptions? executionOptions,
      StringBuilder filterBuilder,
      FilterGroup filterGroup,
      JsonDatabaseColumnDefinitionCollection fields,
      string dataObject,
      Dictionary<string, List<SimpleFilter>> clientSideFilters)
    {
      try
      {
        // All reference arguments must be present and dataObject must be non-empty; otherwise the
        // call throws before anything is written.
        if (filterBuilder == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenoda088", "Filter builder missing.");
        }

        if (filterGroup == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenoda089", "Filter group missing.");
        }

        if (fields == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenoda090", "Fields missing.");
        }

        if (clientSideFilters == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenoda091", "Client-side filters missing.");
        }

        if (string.IsNullOrEmpty(dataObject))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenoda092", "Data object missing.");
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"There are {filterGroup.FilterGroups?.Count:N0} filter groups on the query.", "itgenoda681");

        DraritixTrace.WriteLine(owner, executionOptions, $"There are {filterGroup.SimpleFilters?.Count:N0} filters on the query.", "itgenoda682");

        // Shared by both loops, so the first simple filter after any emitted group gets a joiner.
        // Only items that actually write text clear this flag.
        bool isFirst = true;

        // One scratch builder is reused for every child group at this level. Each recursive call
        // allocates its own, so nested levels don't overwrite each other.
        StringBuilder filterGroupBuilder = new StringBuilder(64);

        // Process groups of filters.
        foreach (FilterGroup childFilterGroup in filterGroup.FilterGroups)
        {
          // Clearing is required because the builder is reused. Without it, a sibling's text would
          // be repeated inside the next pair of parentheses.
          filterGroupBuilder.Clear();

          GetServerSideFiltersRecursive(owner, executionOptions, filterGroupBuilder, childFilterGroup, fields, dataObject, clientSideFilters);

          // A child whose filters all went client-side produces no text and is skipped. It leaves
          // isFirst unchanged, so no dangling " and " or " or " is written.
          if (filterGroupBuilder.Length == 0)
          {
            continue;
          }

          if (isFirst)
          {
            isFirst = false;
          }
          else
          {
            if (childFilterGroup.LogicalOperator == LogicalOperator.LogicalAnd)
            {
              filterBuilder.Append(" and ");
            }
            else
            {
              filterBuilder.Append(" or ");
            }
          }

          // Parentheses keep the child's own and/or mix from binding with the operators at this
          // level.
          filterBuilder.Append('(');
          filterBuilder.Append(filterGroupBuilder);
          filterBuilder.Append(')');
        }

        // Process filters.
        foreach (SimpleFilter filter in filterGroup.SimpleFilters)
        {
          try
          {
            // A filter with no Field is neither written here nor registered client-side.
            if (filter.Field != null)
            {
              // The match is against the column alias, not its Name; with duplicate aliases the
              // first one wins.
              DatabaseColumn fieldDefinition = fields.Fields.FirstOrDefault(f => f.Alias == filter.Field.Name);

              if (fieldDefinition == null)
              {
                // Unknown columns are a validation error, not a client-side fallback. Any hints
                // from GetHintsForColumn are added to the translated message.
                string columnHints = GetHintsForColumn(owner, executionOptions, fields, filter.Field.Name);

                string columnHintsText = string.IsNullOrEmpty(columnHints) ? string.Empty : " " + StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"), columnHints);
                throw new ValidationException(owner, executionOptions, "itgenoda298",
                  StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"), filter.Field.Name, dataObject, columnHintsText));
              }

              // Columns not marked server-filterable are always evaluated client-side.
              if (fieldDefinition.CanFilterServerSide)
              {
                // Try to construct a filter expression.
                ODataFilter constructedFilter = GetODataFilter(owner, executionOptions, filter, fieldDefinition, fields, dataObject);

                // A null filter or empty FilterText from GetODataFilter means the expression
                // couldn't be built. That filter moves to the client-side set instead of failing
                // the query.
                if (constructedFilter != null
                    && !string.IsNullOrEmpty(constructedFilter.FilterText)
                  )
                {
                  if (isFirst)
                  {
                    isFirst = false;
                  }
                  else
                  {
                    if (filter.LogicalOperator == LogicalOperator.LogicalAnd)
                    {
                      filterBuilder.Append(" and ");
                    }
                    else
                    {
                      filterBuilder.Append(" or ");
                    }
                  }

                  filterBuilder.Append(constructedFilter.FilterText);
                }
                else
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering, since we can't determine its OData filter.", "itgenoda683");

                  RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
                }
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{fieldDefinition.Name}' from object '{dataObject}' for server-side filtering, since it is not a server side filterable field.", "itgenoda684");

                RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);
              }
            }
          }
          catch (Exception ex)
          {
            // Attaches the failing filter's operators and field details to the exception, then
            // rethrows it unchanged.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-compare-operator", filter.CompareOperator);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-equation-operation", filter.EquationOperation);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-name", filter.Field?.Name);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-database-data-type", filter.Field?.DatabaseDataType);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-field-dotnet-data-type", filter.Field?.DotnetDataType);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-logical-operator", filter.LogicalOperator);

            // Values and the constant are attached only when non-null and their runtime type
            // reports serializable.
            if (filter.Value != null && filter.Value.GetType().IsSerializable())
            {
              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-value", filter.Value);
            }

            if (filter.Value2 != null && filter.Value2.GetType().IsSerializable())
            {
              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-value2", filter.Value2);
            }

            if (filter.Constant != null && filter.Constant.GetType().IsSerializable())
            {
              ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-constant", filter.Constant);
            }

            throw;
          }
        }

      }
      catch (Exception ex)
      {
        // This catch runs in every recursive frame the exception passes through. Each level
        // contributes its own builder text, group and data object under the same keys via
        // AddOrKeepUntyped.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-builder", filterBuilder?.ToString());
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-data-object", dataObject);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-filter-group", filterGroup?.ToString());
        // Summarizes the client-side filters collected so far as key, list and count per entry, or
        // null when the dictionary is absent.
        var filterDisplay = clientSideFilters == null ? null : StringifyFormat.JoinNull(", ", clientSideFilters.Select(f => $"{f.Key}:{f.Value}:{f.Value.Count}"));
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-get-server-side-filters-recursive-client-side-filters", filterDisplay);

        throw;
      }
    }

    /// <summary>
    /// Gets the value ot be used for filtering.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private (bool Supported, string Value) GetODataEdmValueStringForFilter(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter filter, DatabaseColumn fieldDefinition, JsonDatabaseColumnDefinitionCollection fields, string dataObject)
    {
      // Supported is false only when the operand is another column that is missing or not
      // server-filterable. The caller can then fall back to client-side filtering.
      bool supported;
      string result;

      // Null-check operators take no operand, so Value is null yet Supported is true.
      if (filter.CompareOperator == CompareOperator.IsNotNull
          || filter.CompareOperator == CompareOperator.IsNull
          || filter.CompareOperator == CompareOperator.IsUnknown
        )
      {
        result = null;
        supported = true;
      }
      else
      {
        // A DatabaseColumn value means a column-to-column comparison. Its operand is the other
        // column's name rather than a literal.
        if (filter.Value is DatabaseColumn otherField)
        {
          // The other column is looked up by its MostUnqualifiedName against the aliases in
          // fields. This is the same alias-based lookup used for the filter's own column.
          DatabaseColumn otherFieldDefinition = fields.Fields.FirstOrDefault(f => f.Alias == otherField.MostUnqualifiedName);

          if (otherFieldDefinition == null)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{otherField.MostUnqualifiedName}' for server-side filtering, since the associated entity field can not be found in the object '{dataObject}'.", "itgenoda685");

            result = null;
            supported = false;
          }
          else if (!otherFieldDefinition.CanFilterServerSide)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Skipping field '{otherField.MostUnqualifiedName}' for server-side filtering, since the associated entity field can not be used for filtering on the object '{dataObject}'.", "itgenoda686");

            result = null;
            supported = false;
          }
          else
          {
            // The alias serves only for lookup; the emitted expression refers to the other column
            // by its Name.
            result = otherFieldDefinition.Name; // Remember. Name without alias!
            supported = true;
          }
        }
        else
        {
          // Formats the value as a literal using the filtered column's checked .NET type, its name
          // with origin, and its minimum length and padding settings.
          result = ConvertValueToEdmTypeValue(owner, executionOptions, filter.Value, fieldDefinition.DotnetDataTypeChecked, fieldDefinition.NameWithOrigin, fieldDefinition.MinimumLengthCharacters, fieldDefinition.MinimumLengthPadding);
          supported = true;
        }
      }

      return new(supported, result);
    }
  }
