/*
 * Adds Exact Online division columns to an object definition while custom fields are evaluated,
 * converts stored timestamps to UTC, splits cooperation descriptions into parts, and registers
 * parameters on tables looked up by catalog, schema and table name. The event handler reads the
 * definition's current fields and, if there is at least one, calls AddField for each division
 * column not yet present. Each call passes a getValue method that supplies that column's value.
 * Both UTC helpers subtract the session's UTC offset in seconds, taken from
 * GetSessionTimeUtcOffsetSeconds, and return null for DateTime.MinValue. addParameter finds a
 * table in the cached container metadata, passes it to another addParameter overload, and adds the
 * inputs to any exception before rethrowing it.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Web;

using Newtonsoft.Json.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Query rest interface for Exact Online OData containers.
/// </summary>
public partial class ExactOnlineRestProvider : ODataWithOAuthProvider, IDocumentManagement
{
  /// <summary>
  /// Extends one object definition with division columns. Each column is added only if GetFields
  /// does not already report a column of that name, so a definition that already declares one of
  /// them, for example Division, keeps it and only the others are appended.
  /// </summary>
  private void owner_onEvaluateCustomFieldEvent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    DataContainerMetadata cachedDataContainerMetadata,
    ObjectDefinition objectDefinition
  )
  {
    // Fetched once. Every name check below runs against this collection.
    DatabaseColumnDefinitionCollection dataColumns =
      objectDefinition.
        GetFields(
          owner,
          executionOptions,
          sqlExecutionStep
        );

    // If the definition reports no fields at all, none of the division columns are added and the
    // definition is left unchanged.
    if (dataColumns.Any())
    {
      // Checks by name whether Division is already present. The same check-then-add pair repeats
      // for every column below.
      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             "Division"
           )
      )
      {
        // Adds Division as an int32 column whose values come from getValueDivision. Like every
        // AddField call here, it also passes a resource reference text and an English description.
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          "Division",
          "int32",
          false,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_id}",
          null,
          getValueDivision,
          false,
          null,
          "Unique number of the Exact Online division.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }

      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             "DivisionShortName"
           )
      )
      {
        // Adds DivisionShortName with the declared type "int64"; its values are produced by
        // getValueDivisionShortName.
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          "DivisionShortName",
          "int64",
          false,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_short_name}",
          null,
          getValueDivisionShortName,
          false,
          null,
          "Short name of the Exact Online division.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }


      // Here the column name is held in X rather than written as a literal. Z, y, x, Y, w, z and
      // aA are handled the same way below.
      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             X
           )
      )
      {
        // Unlike the Division and DivisionShortName calls, this one passes true after the type and
        // a number (60) where those two pass null. Z, y, x and Y follow this same argument
        // pattern, each with its own number.
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          X,
          "string",
          true,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_coc_number}",
          null,
          getValueDivisionCoCNumber,
          false,
          60,
          "Chamber of commerce number of the Exact Online division.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }

      // Guards the column named by Z so that an existing column of that name is left in place.
      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             Z
           )
      )
      {
        // Values come from getValueDivisionIBANNumber; the number passed here is 50.
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          Z,
          "string",
          true,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_iban_number}",
          null,
          getValueDivisionIBANNumber,
          false,
          50,
          "IBAN number of the Exact Online division.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }

      // Guards the column named by y.
      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             y
           )
      )
      {
        // Values come from getValueDivisionRSINNumber; the number passed here is 9.
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          y,
          "string",
          true,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_rsin_number}",
          null,
          getValueDivisionRSINNumber,
          false,
          9,
          "RSIN number of the Exact Online division.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }

      // Guards the column named by x.
      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             x
           )
      )
      {
        // Values come from getValueDivisionVATNumber; the number passed here is 35.
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          x,
          "string",
          true,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_vat_number}",
          null,
          getValueDivisionVATNumber,
          false,
          35,
          "VAT number of the Exact Online division.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }


      // Guards the column named by Y.
      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             Y
           )
      )
      {
        // Values come from getValueDivisionWageTaxNumber with the number 60, the same as the
        // column named by X.
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          Y,
          "string",
          true,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_wage_tax_number}",
          null,
          getValueDivisionWageTaxNumber,
          false,
          60,
          "Wage tax number of the Exact Online division.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }

      // From DivisionName on, the string columns pass false after the type but still pass a
      // number: 50 in this call.
      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             "DivisionName"
           )
      )
      {
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          "DivisionName",
          "string",
          false,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_name}",
          null,
          getValueDivisionName,
          false,
          50,
          "Name of the Exact Online division.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }

      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             "DivisionLabel"
           )
      )
      {
        // DivisionLabel passes 128, the largest number among these calls.
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          "DivisionLabel",
          "string",
          false,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_label}",
          null,
          getValueDivisionLabel,
          false,
          128,
          "Label of the Exact Online division.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }

      // Guards the column named by w.
      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             w
           )
      )
      {
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          w,
          "string",
          false,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_company_name}",
          null,
          getValueDivisionCompanyName,
          false,
          50,
          "Company name of the Exact Online division.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }


      // Guards the column named by z.
      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             z
           )
      )
      {
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          z,
          "string",
          false,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_owner_company_name}",
          null,
          getValueDivisionOwnerCompanyName,
          false,
          50,
          "Name of the customer account in division 1 owning the Exact Online subscription to which this division belongs.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }

      // Guards the column named by aA, the last column this handler adds.
      if (
        !dataColumns.
           HasColumnName(
             owner,
             executionOptions,
             aA
           )
      )
      {
        // Values come from getValueDivisionOwnerCompanyNumber; the number passed here is 18.
        AddField(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          aA,
          "string",
          false,
          null,
          null,
          null,
          null,
          null,
          "{res:fenladex_eol_division_owner_company_number}",
          null,
          getValueDivisionOwnerCompanyNumber,
          false,
          18,
          "Number of the customer account in division 1 owning the Exact Online subscription to which this division belongs.",
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          null,
          false
        );
      }
    }
  }

  /// <summary>
  /// Reads the already parsed Modified value from the row, not from the JSON token, and returns it
  /// shifted to UTC, or null.
  /// </summary>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  private object getValueModifiedUtc(GlobalState owner, ExecutionOptions executionOptions, JToken token,
    NamedArray row)
  {
    // A missing Modified entry, or one that is not a DateTime, yields null.
    if (row.TryGetValue("Modified", out object valueC))
    {
      if (valueC is DateTime valueModified)
      {
        // MinValue is treated as no value. Subtracting a positive offset from it would also fall
        // below the DateTime range and make AddSeconds throw.
        if (valueModified == DateTime.MinValue)
        {
          return null;
        }

        // Worked example: with an offset of 3600 seconds, 14:00 becomes 13:00. A negative offset
        // moves the time forward instead.
        var valueModifiedConverted =
          valueModified.AddSeconds(-1 * GetSessionTimeUtcOffsetSeconds(owner, executionOptions));

        return valueModifiedConverted;
      }
    }

    return null;
  }

  /// <summary>
  /// Does the same conversion as getValueModifiedUtc, but reads Created straight from the JSON
  /// token.
  /// </summary>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  private object getValueCreatedUtc(GlobalState owner, ExecutionOptions executionOptions, JToken token)
  {
    // The null-conditional gives null when the object has no Created property, and that null is
    // then handled like an empty value.
    var createdConverted = token["Created"]?.Value<DateTime?>();
    // Covers both a missing value and DateTime.MinValue before the offset is applied, so
    // AddSeconds never runs on either.
    if (createdConverted == null || createdConverted == DateTime.MinValue)
    {
      return null;
    }

    // Worked example: with an offset of -7200 seconds, 08:00 becomes 10:00.
    var createdConvertedUtc = createdConverted.Value.AddSeconds(-1 * GetSessionTimeUtcOffsetSeconds(owner, executionOptions));

    return createdConvertedUtc;
  }

  /// <summary>
  /// Returns text only for TypeHID 10408. Every other value, including a missing TypeHID, yields
  /// null.
  /// </summary>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  private object getCustomerCooperationsDivisionName(GlobalState owner, ExecutionOptions executionOptions, JToken token)
  {
    var typeHid = token["TypeHID"]?.Value<int>();
    if (typeHid == 10407)
    {
      // Division
      return null;
    }
    else if (typeHid == 10408)
    {
      // Other division.
      // "Description": "Other division (9999)"
      var descCooperation = token["Description"]?.Value<string>();
      // A 10408 entry without a Description yields null instead of failing on IndexOf.
      if (descCooperation == null)
      {
        return null;
      }

      // Finds the first " ("; the text before it is the result. For "Acme (12)" the index is 4 and
      // the result is "Acme".
      var startIndexTag = descCooperation.IndexOf(" (");
      // Without the separator there is nothing to split, so null is returned rather than the whole
      // description.
      if (startIndexTag == -1)
      {
        return null;
      }

      return descCooperation.Substring(0, startIndexTag);
    }
    else if (typeHid == 10125)
    {
      // Subscription.
      return null;
    }

    // Reached for a missing TypeHID or any code not tested above.
    return null;
  }

  /// <summary>
  /// Returns the whole Description for TypeHID 10407, part of it for 10408, and null for anything
  /// else, including a missing TypeHID.
  /// </summary>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  private object getCustomerCooperationsSubscriptionOwnerName(GlobalState owner, ExecutionOptions executionOptions, JToken token)
  {
    var typeHid = token["TypeHID"]?.Value<int>();
    if (typeHid == 10407)
    {
      return token["Description"]?.Value<string>();
    }
    else if (typeHid == 10408)
    {
      // A 10408 entry without a Description yields null.
      var descSubscription = token["Description"]?.Value<string>();
      if (descSubscription == null)
      {
        return null;
      }

      // Uses the same separator search as getCustomerCooperationsDivisionName, so both methods
      // split a description at the same point.
      var startIndexTag = descSubscription.IndexOf(" (");
      if (startIndexTag == -1)
      {
        return null;
      }

      // Takes the text after " (" and drops the last character, whatever it is. For "Acme (12)":
      // length 9, index 4, start 6, count 9 - 1 - 4 - 2 = 2, result "12".
      return descSubscription.Substring(startIndexTag+ 2, descSubscription.Length - 1 - startIndexTag - 2);
    }
    else if (typeHid == 10125)
    {
      // Subscription.
      return null;
    }
    return null;
  }

  /// <summary>
  /// Resolves the table from the three names, then passes its ObjectDefinition to the overload that
  /// adds the parameter. allowedValuesText defaults to null and is passed on unchanged.
  /// </summary>
  internal void addParameter(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata cachedDataContainerMetadata, string catalogName, string schemaName,
    string tableName, string parameterName, string edmDataType, bool mandatory, object defaultValue, string description, string allowedValuesText = null)
  {
    try
    {
      // Null and empty are both rejected. Each name has its own error code, so a caller can tell
      // which one was missing.
      if (string.IsNullOrEmpty(catalogName))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgeneor039",
          $"The catalog name is not specified to which the parameter '{parameterName}' on table '{tableName}' should be added.");
      }

      if (string.IsNullOrEmpty(schemaName))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgeneor040",
          $"The schema name is not specified to which the parameter '{parameterName}' on table '{tableName}' should be added.");
      }

      if (string.IsNullOrEmpty(tableName))
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgeneor041",
          $"The table name is not specified to which the parameter '{parameterName}' should be added.");
      }

      // The three names together form the key that the cached metadata is searched by.
      var expectedObjectSpecification = new ObjectSpecification(catalogName, schemaName, tableName);

      var objectDefinition =
        cachedDataContainerMetadata.
          GetObjectDefinitionByObjectSpecification(
            owner,
            executionOptions,
            sqlExecutionStep,
            expectedObjectSpecification);

      // A table absent from the cached metadata is an error rather than silently skipped.
      if (objectDefinition == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgeneor042",
          $"Could not find table '{catalogName}.{schemaName}.{tableName}'.");
      }

      // All later validation and the actual adding happen in the overload; any exception it throws
      // is also caught below.
      addParameter(owner, executionOptions, sqlExecutionStep, objectDefinition, parameterName,
        edmDataType, mandatory, defaultValue, description, allowedValuesText);
    }
    catch (Exception exception)
    {
      // Each exception from this method gets these entries, including the ones thrown above for
      // missing names or tables. The schema name is not among them.
      exception.Data.
        AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-odata-add-parameter-catalog-name",
          catalogName);

      exception.Data.
        AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-odata-add-parameter-table-name",
          tableName);

      exception.Data.
        AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-odata-add-parameter-field-name",
          parameterName);

      exception.Data.
        AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-odata-add-parameter-edm-data-type",
          edmDataType);

      // A bare throw rethrows the same exception with its original stack trace and the added Data
      // entries.
      throw;
    }
  }
}
