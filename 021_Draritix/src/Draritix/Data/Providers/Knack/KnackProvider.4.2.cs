using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.Knack.Applications;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Knack;

/// <summary>
/// Implementation of a data provider to read from and write to Knack objects.
/// </summary>
public partial class KnackProvider : ODataProvider
{
  /// <summary>
  /// Turns one Knack field into zero or more columns. Composite types register their own
  /// sub-columns through the other overload and set isActualColumn to false, so the shared call at
  /// the end adds no main column for them. A type that does add a main column must set
  /// isActualColumn to true and give columnSqlType a value.
  /// </summary>
  private void AddObjectColumn(
    GlobalState gs,
    ExecutionOptions options,
    SqlExecutionStep sqlExecutionStep,
    CacheSettings cacheSettings,
    ObjectDefinition objectDefinition,
    Field field,
    HashSet<string> existingFieldNames,
    bool isFileUploadColumnAdded = false,
    string suggestedFieldName = null)
  {
    // These checks sit outside the try on purpose. The catch reads field.Key and other members, so
    // a null field must fail here with its own error code.
    if (null == field)
    {
      throw new DraritixSystemException(
        gs,
        options,
        "itgenknk036",
        "Missing Knack field metadata.");
    }

    if (null == existingFieldNames)
    {
      throw new DraritixSystemException(
        gs,
        options,
        "itgenknk037",
        "Missing existing field names.");
    }

    if (null == objectDefinition)
    {
      throw new DraritixSystemException(
        gs,
        options,
        "itgenknk038",
        "Missing object definition.");
    }

    #region Addition of complex columns not supported by OData.
    try
    {
      // The name is tried in a fixed order: the suggested name, then field.Name, then field.Key.
      // Each one is normalized against existingFieldNames with the "c" prefix, and the first
      // non-empty result wins.
      string fieldName = null;
      if (!string.IsNullOrEmpty(suggestedFieldName))
      {
        fieldName = DataUtility.NormalizeObjectName(gs, options, suggestedFieldName, existingFieldNames, "c");
      }

      if (string.IsNullOrEmpty(fieldName))
      {
        fieldName = DataUtility.NormalizeObjectName(gs, options, field.Name, existingFieldNames, "c");
      }

      if (string.IsNullOrEmpty(fieldName))
      {
        fieldName = DataUtility.NormalizeObjectName(gs, options, field.Key, existingFieldNames, "c");
      }

      // This throws only when all three candidates normalize to an empty name.
      if (string.IsNullOrEmpty(fieldName))
      {
        throw new DraritixSystemException(
          gs,
          options,
          "itgenknk039",
          "Missing field name.");
      }

      // Record_id is a system/pseudo/OData reserved name.
      if (fieldName.ToLower() == "record_id")
      {
        // The check ignores case. A field named "Record_ID" with key "field_12" becomes
        // "record_id_field_12". The key suffix keeps two such fields from producing the same
        // column name.
        fieldName = "record_id_" + field.Key;
      }

      string columnType = field.Type;

      JsonGetValueDelegate jsonGetValueDelegate = null;

      // No case changes this, so every main column added at the end is registered read-only.
      bool isReadOnly = true;
      // This is set to false only for auto_increment, text_formula, concatenation and equation.
      // They still get a main column, but it is not written directly.
      bool isWrittenDirectly = true;
      // None of these three has a default value. Every case must assign all three, or the compiler
      // rejects the main-column call below for use of an unassigned variable.
      string columnSqlType;
      bool isActualColumn;
      bool isSortableByDatasource;

      // Matching on Knack type names is exact and case-sensitive. Any type not listed falls to the
      // default: a sortable string main column.
      switch (columnType)
      {
        case "short_text" :
        {
          columnSqlType = "string";

          isActualColumn = true;

          // Full text only exactly equals.
          isSortableByDatasource = true;
          break;
        }

        case "paragraph_text" :
        {
          columnSqlType = "string";

          isActualColumn = true;

          // Full text only exactly equals.
          isSortableByDatasource = true;
          break;
        }

        case "boolean" :
        {
          columnSqlType = "boolean";

          isActualColumn = true;

          // Full text only exactly equals.
          isSortableByDatasource = true;

          break;
        }

        case "multiple_choice" :
        {
          if (field.Format != null)
          {
            // A "multi" choice gets no main column. Instead, one column of the same name reads the
            // whole "<key>_raw" value as a JSON array and writes back to the key. Other formats,
            // or no format at all, give a single string main column.
            if (field.Format.Type == "multi")
            {
              columnSqlType = null; // Isn't needed.
              isActualColumn = false;
              isSortableByDatasource = false;

              AddObjectColumn(
                gs,
                options,
                sqlExecutionStep,
                objectDefinition,
                fieldName,  // Since this a main column, this use is valid too.
                "string",
                true,
                null,
                String.Concat(field.Key, "_raw"),
                field.Key,
                (string)null,
                DataFormat.JsonArray);
            }
            else
            {
              columnSqlType = "string";

              isActualColumn = true;

              // Full text only exactly equals.
              isSortableByDatasource = true;
            }
          }
          else
          {
            columnSqlType = "string";

            // Textual representation.
            isActualColumn = true;

            // Full text only exactly equals.
            isSortableByDatasource = true;
          }

          break;
        }

        case "date_time" :
        {
          // The main column is suppressed and re-added here under the same name. This lets it read
          // "<key>_raw.iso_timestamp" as a datetime while still writing to the bare key.
          columnSqlType = "datetime";

          isActualColumn = false;
          isSortableByDatasource = false;

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName,  // Since this a main column, this use is valid too.
            "datetime",
            true,
            null,
            String.Concat(field.Key, "_raw.iso_timestamp"),
            field.Key);
            
          break;
        }

        case "number" :
        {
          columnSqlType = "decimal";

          isActualColumn = true;

          // Full text only exactly equals.
          isSortableByDatasource = true;
          break;
        }

        case "image" :
        {
          // Every image sub-column reads a member of "<key>_raw" and passes false in the ninth
          // argument, the position the final call uses for isWrittenDirectly. Only _filename, and
          // _data when it is added, get a write key and the "fileupload" tags. All other
          // sub-columns stay read-only.
          columnSqlType = "string";

          isActualColumn = false;
          isSortableByDatasource = false;

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_s3",  // Since this a main column, this use is valid too.
            "boolean",
            true,
            null,
            String.Concat(field.Key, "_raw.s3"),
            null,
            null,
            null,
            false);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_type",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.type"),
            null,
            null,
            null,
            false);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_filename",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.filename"),
            isFileUploadColumnAdded ? field.Key : null,
            null,
            null,
            false,
            isFileUploadColumnAdded ? "fileupload" : null,
            isFileUploadColumnAdded ? "filename" : null,
            null);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_url",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.url"),
            null,
            null,
            null,
            false);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_thumb_url",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.thumb_url"),
            null,
            null,
            null,
            false);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_size",  // Since this a main column, this use is valid too.
            "int32",
            true,
            null,
            String.Concat(field.Key, "_raw.size"),
            null,
            null,
            null,
            false);

          // The _data column has no JSON path. Its binary value comes from field.DowloadData, and
          // it is tagged with field.Type alongside the "fileupload"/"data" role.
          if (isFileUploadColumnAdded)
          {
            AddObjectColumn(
              gs,
              options,
              sqlExecutionStep,
              objectDefinition,
              fieldName + "_data",  // Since this a main column, this use is valid too.
              "binary",
              true,
              field.DowloadData,
              null,
              isFileUploadColumnAdded ? field.Key : null,
              null,
              null,
              false,
              isFileUploadColumnAdded ? "fileupload" : null,
              isFileUploadColumnAdded ? "data" : null,
              isFileUploadColumnAdded ? field.Type : null);
          }

          break;
        }

        case "file" :
        {
          // This case has the same six sub-columns as image. Here, though, _filename and _data
          // pass true in the isWrittenDirectly position when isFileUploadColumnAdded is set,
          // rather than false.
          columnSqlType = "string";

          isActualColumn = false;
          isSortableByDatasource = false;

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_s3",  // Since this a main column, this use is valid too.
            "boolean",
            true,
            null,
            String.Concat(field.Key, "_raw.s3"),
            null,
            null,
            null,
            false);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_type",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.type"),
            null,
            null,
            null,
            false);

          // Without isFileUploadColumnAdded, _filename has no write key and no upload tags, so it
          // stays a plain read-only column.
          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_filename",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.filename"),
            isFileUploadColumnAdded ? field.Key : null,
            null,
            null,
            isFileUploadColumnAdded ? true : false,
            isFileUploadColumnAdded ? "fileupload" : null,
            isFileUploadColumnAdded ? "filename" : null);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_url",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.url"),
            null,
            null,
            null,
            false);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_thumb_url",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.thumb_url"),
            null,
            null,
            null,
            false);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_size",  // Since this a main column, this use is valid too.
            "int32",
            true,
            null,
            String.Concat(field.Key, "_raw.size"),
            null,
            null,
            null,
            false);

          if (isFileUploadColumnAdded)
          {
            AddObjectColumn(
              gs,
              options,
              sqlExecutionStep,
              objectDefinition,
              fieldName + "_data",  // Since this a main column, this use is valid too.
              "binary",
              true,
              field.DowloadData,
              null,
              isFileUploadColumnAdded ? field.Key : null,
              null,
              null,
              true,
              isFileUploadColumnAdded ? "fileupload" : null,
              isFileUploadColumnAdded ? "data" : null,
              isFileUploadColumnAdded ? field.Type : null);
          }
            

          break;
        }

        #region Address
        case "address" :
        {
          // Only the "address" input with format US, international or international_country, and
          // the "lat_long" input, are split into sub-columns. Anything else, including a missing
          // Format, becomes one non-sortable string column. Per the rule at the end, that column
          // reads the bare key.
          if (field.Format != null)
          {
            switch (field.Format.Input)
            {
              case "address" :
                switch (field.Format.Format)
                {
                  case "US" :
                    // No need to fetch raw.
                    columnSqlType = null; // Is not needed.
                    isActualColumn = false;
                    isSortableByDatasource = false;

                    // Each address part reads "<key>_raw.<part>" and writes "<key>.<part>". For
                    // example, key "field_3" gives _city reading "field_3_raw.city" and writing
                    // "field_3.city".
                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_street",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.street"),
                      String.Concat(field.Key, ".street"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_street2",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.street2"),
                      String.Concat(field.Key, ".street2"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_city",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.city"),
                      String.Concat(field.Key, ".city"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_state",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.state"),
                      String.Concat(field.Key, ".state"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_zip",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.zip"),
                      String.Concat(field.Key, ".zip"));

                    // Latitude and longitude columns exist only when geocoding is enabled on the
                    // field. A schema read before geocoding was enabled will lack them.
                    if (field.Format.EnableGeoCoding)
                    {
                      AddObjectColumn(
                        gs,
                        options,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName + "_latitude",  // Since this a main column, this use is valid too.
                        "decimal",
                        true,
                        null,
                        String.Concat(field.Key, "_raw.latitude"),
                        String.Concat(field.Key, ".latitude"));

                      AddObjectColumn(
                        gs,
                        options,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName + "_longitude",  // Since this a main column, this use is valid too.
                        "decimal",
                        true,
                        null,
                        String.Concat(field.Key, "_raw.longitude"),
                        String.Concat(field.Key, ".longitude"));
                    }

                    break;

                  // This produces the same sub-columns as US. Only international_country below
                  // adds _country.
                  case "international" :
                    // No need to fetch raw.
                    columnSqlType = null; // Is not needed.
                    isActualColumn = false;
                    isSortableByDatasource = false;

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_street",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.street"),
                      String.Concat(field.Key, ".street"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_street2",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.street2"),
                      String.Concat(field.Key, ".street2"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_city",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.city"),
                      String.Concat(field.Key, ".city"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_state",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.state"),
                      String.Concat(field.Key, ".state"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_zip",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.zip"),
                      String.Concat(field.Key, ".zip"));

                    if (field.Format.EnableGeoCoding)
                    {
                      AddObjectColumn(
                        gs,
                        options,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName + "_latitude",  // Since this a main column, this use is valid too.
                        "decimal",
                        true,
                        null,
                        String.Concat(field.Key, "_raw.latitude"),
                        String.Concat(field.Key, ".latitude"));

                      AddObjectColumn(
                        gs,
                        options,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName + "_longitude",  // Since this a main column, this use is valid too.
                        "decimal",
                        true,
                        null,
                        String.Concat(field.Key, "_raw.longitude"),
                        String.Concat(field.Key, ".longitude"));
                    }

                    break;

                  case "international_country" :
                    // No need to fetch raw.
                    columnSqlType = null; // Is not needed.
                    isActualColumn = false;
                    isSortableByDatasource = false;

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_street",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.street"),
                      String.Concat(field.Key, ".street"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_street2",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.street2"),
                      String.Concat(field.Key, ".street2"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_city",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.city"),
                      String.Concat(field.Key, ".city"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_state",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.state"),
                      String.Concat(field.Key, ".state"));

                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_zip",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.zip"),
                      String.Concat(field.Key, ".zip"));

                    // This case adds _country, the only column that sets it apart from the
                    // international case.
                    AddObjectColumn(
                      gs,
                      options,
                      sqlExecutionStep,
                      objectDefinition,
                      fieldName + "_country",  // Since this a main column, this use is valid too.
                      "string",
                      true,
                      null,
                      String.Concat(field.Key, "_raw.country"),
                      String.Concat(field.Key, ".country"));

                    if (field.Format.EnableGeoCoding)
                    {
                      AddObjectColumn(
                        gs,
                        options,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName + "_latitude",  // Since this a main column, this use is valid too.
                        "decimal",
                        true,
                        null,
                        String.Concat(field.Key, "_raw.latitude"),
                        String.Concat(field.Key, ".latitude"));

                      AddObjectColumn(
                        gs,
                        options,
                        sqlExecutionStep,
                        objectDefinition,
                        fieldName + "_longitude",  // Since this a main column, this use is valid too.
                        "decimal",
                        true,
                        null,
                        String.Concat(field.Key, "_raw.longitude"),
                        String.Concat(field.Key, ".longitude"));
                    }

                    break;

                  default :
                    columnSqlType = "string";

                    isActualColumn = true;
                    isSortableByDatasource = false;

                    break;
                }

                break;

              case "lat_long" :
                // No need to fetch raw.
                columnSqlType = null; // Is not needed.
                isActualColumn = false;
                isSortableByDatasource = false;

                // A lat_long address yields only the two coordinate columns, with no street, city,
                // state or zip.
                AddObjectColumn(
                  gs,
                  options,
                  sqlExecutionStep,
                  objectDefinition,
                  fieldName + "_latitude",  // Since this a main column, this use is valid too.
                  "decimal",
                  true,
                  null,
                  String.Concat(field.Key, "_raw.latitude"),
                  String.Concat(field.Key, ".latitude"));

                AddObjectColumn(
                  gs,
                  options,
                  sqlExecutionStep,
                  objectDefinition,
                  fieldName + "_longitude",  // Since this a main column, this use is valid too.
                  "decimal",
                  true,
                  null,
                  String.Concat(field.Key, "_raw.longitude"),
                  String.Concat(field.Key, ".longitude"));

                break;

              default :
                columnSqlType = "string";

                isActualColumn = true;
                isSortableByDatasource = false;

                break;
            }
          }
          else
          {
            columnSqlType = "string";

            isActualColumn = true;
            isSortableByDatasource = false;
          }

          break;
        }
        #endregion Address

        #region Name
        case "name" :
        {
          // No need to fetch raw.
          columnSqlType = null; // Is not needed.
          isActualColumn = false;
          isSortableByDatasource = false;
              
          // Column suffixes do not always match the JSON members they read: _firstname reads
          // "first", _middlename reads "middle" and _lastname reads "last". Renaming either side
          // breaks the mapping.
          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_title",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.title"),
            String.Concat(field.Key, ".title"));

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_firstname",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.first"),
            String.Concat(field.Key, ".first"));

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_middlename",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.middle"),
            String.Concat(field.Key, ".middle"));

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_lastname",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.last"),
            String.Concat(field.Key, ".last"));

          break;
        }
        #endregion Name

        #region Link
        case "link" :
        {
          columnSqlType = null; // Isn't needed.
          isActualColumn = false;
          isSortableByDatasource = false;

          // Both sub-columns read from "<key>_raw" and write into the matching member of the key
          // object.
          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_url",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.url"),
            String.Concat(field.Key, ".url"));

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_label",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.label"),
            String.Concat(field.Key, ".label"));
          break;
        }
        #endregion Link

        #region Email
        case "email" :
        {
          columnSqlType = null; // Isn't needed.
          isActualColumn = false;
          isSortableByDatasource = false;

          // The address value lands in a column suffixed _email, giving names like
          // "contact_email".
          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_email",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.email"),
            String.Concat(field.Key, ".email"));

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_label",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.label"),
            String.Concat(field.Key, ".label"));
          break;
        }
        #endregion Email

        #region Phone
        case "phone" :
        {
          columnSqlType = null; // Isn't needed.
          isActualColumn = false;
          isSortableByDatasource = false;

          // The column keeps the unsuffixed field name. It reads the formatted number from
          // "<key>_raw.full" but writes to the bare key.
          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName,  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.full"),
            field.Key);
          break;
        }
        #endregion Phone

        case "rich_text" :
        {
          // Simple HTML formulation, not markdown.
          columnSqlType = "string";

          isActualColumn = true;

          // Full text only exactly equals.
          isSortableByDatasource = true;

          break;
        }

        case "currency" :
        {
          columnSqlType = "decimal";

          isActualColumn = true;

          // Full text only exactly equals.
          isSortableByDatasource = true;
          break;
        }

        case "auto_increment" :
        {
          // The type is decimal, not an integer type, so the column shares numeric handling with
          // number, currency and rating.
          columnSqlType = "decimal";

          isActualColumn = true;

          // Auto increment column; not directly written.
          isWrittenDirectly = false;

          // Full text only exactly equals.
          isSortableByDatasource = true;
          break;
        }

        #region Timer
        case "timer" :
        {
          // The timer columns have no JSON path. Their values come from extractFromMin,
          // extractToMax, extractStopCount and extractTotalTime, and none of them is written
          // directly.
          columnSqlType = null; // Isn't needed.
          isActualColumn = false;
          isSortableByDatasource = false;

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_from_min",  // Since this a main column, this use is valid too.
            "datetime",
            true,
            extractFromMin,
            null,
            null,
            null,
            null,
            false);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_to_max",  // Since this a main column, this use is valid too.
            "datetime",
            true,
            extractToMax,
            null,
            null,
            null,
            null,
            false);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_stop_count",  // Since this a main column, this use is valid too.
            "int32",
            true,
            extractStopCount,
            null,
            null,
            null,
            null,
            false);

          // The total time is typed int64, while stop count uses int32.
          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_total_time",  // Since this a main column, this use is valid too.
            "int64",
            true,
            extractTotalTime,
            null,
            null,
            null,
            null,
            false);
            
          break;
        }
        #endregion Timer

        case "rating" :
        {
          columnSqlType = "decimal";

          isActualColumn = true;

          // Full text only exactly equals.
          isSortableByDatasource = true;
          break;
        }

        case "text_formula" :
        {
          columnSqlType = "string";

          // The column holds formula output, so it is readable and sortable but not written
          // directly.
          isActualColumn = true;

          // Text formula; not directly written.
          isWrittenDirectly = false;

          // Full text only exactly equals.
          isSortableByDatasource = true;
          break;
        }

        #region Signature
        case "signature" :
        {
          // isActualColumn is false, so no main column is added and the sortable flag and SQL type
          // set here have no effect. Only the _svg and _base30 read-only columns appear.
          columnSqlType = "string";

          isActualColumn = false;
          isSortableByDatasource = true;

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_svg",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.svg"),
            null,
            null,
            null,
            false);

          AddObjectColumn(
            gs,
            options,
            sqlExecutionStep,
            objectDefinition,
            fieldName + "_base30",  // Since this a main column, this use is valid too.
            "string",
            true,
            null,
            String.Concat(field.Key, "_raw.base30"),
            null,
            null,
            null,
            false);
            
          break;
        }
        #endregion Signature

        case "user_roles" :
        {
          columnSqlType = "string";

          isActualColumn = true;

          // Full text only exactly equals.
          isSortableByDatasource = true;

          break;
        }

        #region Password
        case "password" :
        {
          columnSqlType = "string";

          isActualColumn = true;

          // Full text only exactly equals.
          isSortableByDatasource = true;

          break;
        }
        #endregion Password

        case "concatenation" :
        {
          columnSqlType = "string";

          isActualColumn = true;

          // Unlimited concatenation; not directly written.
          isWrittenDirectly = false;

          // Full text only exactly equals.
          isSortableByDatasource = true;

          break;
        }

        case "equation" :
        {
          // The result is read as a decimal and never written directly, the same as
          // auto_increment.
          columnSqlType = "decimal";

          isActualColumn = true;

          // Unlimited equation; not directly written.
          isWrittenDirectly = false;

          // Full text only exactly equals.
          isSortableByDatasource = true;

          break;
        }

        #region Called  'connection' but most simple view appearance is categorization.
        // Columns appear only when the relationship is to one record. A to-many relation, or a
        // null Relationship (the null-conditional compares null with "one" and gets false), yields
        // no columns at all for this field.
        case "connection" :
        {
          columnSqlType = null; // Isn't needed.
          isActualColumn = false;
          isSortableByDatasource = false;

          // Not a multiple relation such as in a dropdown.
          if (field.Relationship?.Has == "one")
          {
            // The _id column reads the first related record's id from "<key>_raw[0].id" and is
            // written through "<key>[0]". The _identifier column only shows the related record's
            // display value and has no write key.
            AddObjectColumn(
              gs,
              options,
              sqlExecutionStep,
              objectDefinition,
              fieldName + "_id", // Since this a main column, this use is valid too.
              "string",
              true,
              null,
              String.Concat(field.Key, "_raw[0].id"),
              String.Concat(field.Key, "[0]"),
              null,
              null,
              true);

            AddObjectColumn(
              gs,
              options,
              sqlExecutionStep,
              objectDefinition,
              fieldName + "_identifier", // Since this a main column, this use is valid too.
              "string",
              true,
              null,
              String.Concat(field.Key, "_raw[0].identifier"),
              null,
              null,
              null,
              false);
          }

          break;
        }
        #endregion Categorization

        default :
        {
          // Unknown types are exposed as sortable strings. By the rule at the end, they are read
          // from "<key>_raw".
          columnSqlType = "string";

          isActualColumn = true;
          isSortableByDatasource = true;

          break;
        }
      }

      // The main column's read path depends on isSortableByDatasource. With key "field_5", a
      // sortable field reads "field_5_raw" and any other reads "field_5". Writes always go to
      // "field_5". Changing a case's sortable flag therefore also changes where its value is read
      // from.
      if (isActualColumn)
      {
        AddObjectColumn(
          gs,
          options,
          sqlExecutionStep,
          objectDefinition,
          fieldName,  // Since this a main column, this use is valid too.
          columnSqlType,
          isReadOnly,
          jsonGetValueDelegate,
          isSortableByDatasource
            ? String.Concat(field.Key, "_raw")
            : field.Key,
          field.Key,
          null,
          null,
          isWrittenDirectly);
      }
    }
    catch (Exception e)
    {
      // Add to exception for additional information
      e.Data.AddOrKeepUntyped(gs, options, "draritix-knack-field-key", field.Key);
      // These tags are added before rethrowing, so an outer handler can tell which field failed.
      // The bare throw keeps the original stack trace. This works only because the null checks
      // above run outside the try; the catch dereferences field, and a null field there would
      // raise a new exception that hides the first one.
      e.Data.AddOrKeepUntyped(gs, options, "draritix-knack-field-id", field.Id);
      e.Data.AddOrKeepUntyped(gs, options, "draritix-knack-field-name", field.Name);
      e.Data.AddOrKeepUntyped(gs, options, "draritix-knack-field-type", field.Type);
      e.Data.AddOrKeepUntyped(gs, options, "draritix-knack-field-object-key", field.ObjectKey);
      throw;
    }
    #endregion Addition of complex columns not supported by OData.
  }
}
