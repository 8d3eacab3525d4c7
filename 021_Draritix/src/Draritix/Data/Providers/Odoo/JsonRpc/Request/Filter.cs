/*
 * Builds Odoo-style domain terms, each a three-element list of field name, operator and value.
 * Every static factory resolves the column's name through GetFilterName and returns a sequence of
 * such terms: one term for each comparison operator, two for Between, and none when the column is
 * null. In and NotIn also check that the value is a collection. They are plain methods rather than
 * iterators, so they return null instead of an empty sequence on a null column or a non-collection
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Request;

/// <summary>
/// Deriving from List&lt;Object&gt; lets a collection initializer build a term, so { "name", "=",
/// "x" } is three items and serializes as a JSON array.
/// </summary>
public class Filter : List<Object> {
  public static IEnumerable<Filter>
  Equal(GlobalState       owner,       ExecutionOptions executionOptions
      , DatabaseColumn    field,       object           value                  ) {
    // As an iterator, this body runs only on enumeration, and a null field ends the sequence empty
    // rather than returning null.
    if (field != null) {
      var            fieldName = GetFilterName(owner, executionOptions, field);
      var            result    = new Filter { fieldName, "=", value };
      yield return result;
    }
  }

  /// <summary>
  /// Takes the first non-empty of SourceAdditionalInfo1, SourcePath and Name. For example, an empty
  /// SourceAdditionalInfo1 with SourcePath "partner_id.name" yields "partner_id.name". The owner
  /// and executionOptions arguments do not affect the result.
  /// </summary>
  private static string GetFilterName(GlobalState       owner,       ExecutionOptions executionOptions
                                    , DatabaseColumn    field) {
    return
        !string.IsNullOrEmpty(field.SourceAdditionalInfo1)
      ? field.SourceAdditionalInfo1
      : !string.IsNullOrEmpty(field.SourcePath)
      ? field.SourcePath
      : field.Name;
  }

  /// <summary>
  /// Same pattern as Equal with the operator "!=".
  /// </summary>
  public static IEnumerable<Filter>
  NotEqual(GlobalState       owner,       ExecutionOptions executionOptions
         , DatabaseColumn    field,       object           value                  ) {
    if (field != null) {
      var            fieldName = GetFilterName(owner, executionOptions, field);
      var            result    = new Filter { fieldName, "!=", value };
      yield return result;
    }
  }

  /// <summary>
  /// Same pattern as Equal with the strict "&lt;" operator. LessThanOrEqual, GreaterThan and
  /// GreaterThanOrEqual follow it with "&lt;=", "&gt;" and "&gt;=".
  /// </summary>
  public static IEnumerable<Filter>
  LessThan(GlobalState       owner,       ExecutionOptions executionOptions
         , DatabaseColumn    field,       object           value                  ) {
    if (field != null) {
      var            fieldName = GetFilterName(owner, executionOptions, field);
      var            result    = new Filter { fieldName, "<", value };
      yield return result;
    }
  }

  public static IEnumerable<Filter>
  LessThanOrEqual(GlobalState       owner,       ExecutionOptions executionOptions
                , DatabaseColumn    field,       object           value                  ) {
    if (field != null) {
      var            fieldName = GetFilterName(owner, executionOptions, field);
      var            result    = new Filter { fieldName, "<=", value };
      yield return result;
    }
  }

  public static IEnumerable<Filter>
  GreaterThan(GlobalState       owner,       ExecutionOptions executionOptions
            , DatabaseColumn    field,       object           value                  ) {
    if (field != null) {
      var            fieldName = GetFilterName(owner, executionOptions, field);
      var            result    = new Filter { fieldName, ">", value };
      yield return result;
    }
  }

  public static IEnumerable<Filter>
  GreaterThanOrEqual(GlobalState       owner,       ExecutionOptions executionOptions
                   , DatabaseColumn    field,       object           value                  ) {
    if (field != null) {
      var            fieldName = GetFilterName(owner, executionOptions, field);
      var            result    = new Filter { fieldName, ">=", value };
      yield return result;
    }
  }

  /// <summary>
  /// Not an iterator: on a null field or a non-collection value the caller receives null, so it
  /// must check before enumerating.
  /// </summary>
  public static IEnumerable<Filter>
  In(GlobalState       owner,       ExecutionOptions executionOptions
   , DatabaseColumn    field,       object           value                  ) {
    if (field != null) {
      var fieldName = GetFilterName(owner, executionOptions, field);
      // The copied array serves only as a collection test, and the term stores the original value.
      // A string is IEnumerable, so "abc" passes and is stored unchanged.
      var valueList =
            value is Array array
          ? array.Cast<object>().ToArray()
          : value is IEnumerable enumerable
          ? enumerable.Cast<object>().ToArray()
          : null;

      if (valueList != null) {
        var            result    = new Filter { fieldName, "in", value };
        return new[] { result };
      }
      else {
        return null;
      }
    }
    else {
      return null;
    }
  }

  /// <summary>
  /// Mirrors In with "not in", including the null returns.
  /// </summary>
  public static IEnumerable<Filter>
  NotIn(GlobalState       owner,       ExecutionOptions executionOptions
      , DatabaseColumn    field,       object           value                  ) {
    if (field != null) {
      var fieldName = GetFilterName(owner, executionOptions, field);
      var valueList =
          value is Array array
          ? array.Cast<object>().ToArray()
          : value is IEnumerable enumerable
          ? enumerable.Cast<object>().ToArray()
          : null;

      if (valueList != null) {
        var result = new Filter { fieldName, "not in", value };
        return new[] { result };
      }
      else {
        return null;
      }
    }
    else {
      return null;
    }
  }


  /// <summary>
  /// Emits two separate terms, "&gt;=" value1 then "&lt;=" value2, bounding the range inclusively
  /// at both ends. Consumers must apply both terms to get the range, and a null field yields
  /// neither.
  /// </summary>
  public static IEnumerable<Filter>
  Between(GlobalState       owner,       ExecutionOptions executionOptions
        , DatabaseColumn    field,       object           value1
        , object            value2                                          ) {
    if (field != null) {
      var fieldName = GetFilterName(owner, executionOptions, field);
      var result1   = new Filter { fieldName, ">=", value1 };
      yield return result1;

      var result2 = new Filter { fieldName, "<=", value2 };
      yield return result2;
    }
  }

  /// <summary>
  /// The value goes through as given, so any wildcard handling is left to the value or the server.
  /// </summary>
  public static IEnumerable<Filter>
  Like(GlobalState       owner,       ExecutionOptions executionOptions
     , DatabaseColumn    field,       object           value                  ) {
    if (field != null) {
      var            fieldName = GetFilterName(owner, executionOptions, field);
      var            result    = new Filter { fieldName, "like", value };
      yield return result;
    }
  }

}
