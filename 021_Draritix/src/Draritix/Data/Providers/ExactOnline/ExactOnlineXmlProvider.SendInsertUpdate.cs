/*
 * Builds an Exact Online XML submission for one row and uploads it, recording the outcome in a
 * session row. The writer opens the eExact root. It then opens one nested element for each base
 * XPath part after the first, writing the filter values whose source path sits directly under the
 * current prefix. Next it writes each Element or Attribute field whose parameter has a value.
 * After closing the elements it opened, the XML string is posted under the table's Topic and the
 * single selected partition code. Once the upload is attempted, both success and failure pass
 * through AddUpdateSessionRow before the method returns or rethrows.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using Draritix.Basics;

using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.ExactOnline
{
  /// <summary>
  /// Provider of the Exact Online XML endpoint.
  /// </summary>
  public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
  {

    #region Private methods



    /// <summary>
    /// Sends an insert or update of a row as an XML upload.
    /// </summary>
    /// <param name="state">Connector providing context.</param>
    /// <param name="options">Options for execution.</param>
    /// <param name="sqlExecutionStep">Current SQL execution step.</param>
    /// <param name="schemaObject">Schema definition.</param>
    /// <param name="parameterList">List of parameters provided.</param>
    /// <param name="filters">List of filters to use.</param>
    /// <param name="row">Row to insert/update.</param>
    /// <param name="uniqueKey">The unique key of the row.</param>
    /// <param name="queryObject">The associated query.</param>
    /// <param name="startMoment">Moment the operation starts.</param>
    /// <param name="numberOfRowsAffected">Number of rows affected.</param>
    /// <param name="status">Status of the operation.</param>
    private void SendInsertUpdate(
      GlobalState state,
      ExecutionOptions options,
      SqlExecutionStep sqlExecutionStep,
      XmlObjectDefinition schemaObject,
      ParameterList parameterList,
      List<Tuple<XmlDatabaseColumnDefinition, object>> filters,
      ISparseArray row, string uniqueKey,
      QueryObject queryObject,
      DateTime startMoment,
      out long numberOfRowsAffected, out ActionResultStatus status)
    {
      // The schema lookup comes first because the collection type definition is derived from it;
      // its fields drive the body and are passed on to the session row.
      var xmlSchema = GetXmlSchema(state, options, sqlExecutionStep, schemaObject);
      var collectionTypeDefinition = GetFieldsForCollectionType(state, options, sqlExecutionStep, xmlSchema, schemaObject);

      string xmlSubmission;

      // The initial capacity of 16 * 1024 = 16384 characters is only a starting size; the builder
      // grows if a submission is larger.
      var xmlSubmissionStringBuilder = new StringBuilder(16 * 1024);

      // The writer fills the builder through a Utf8StringWriter with UTF-8 without byte order
      // mark; Indent only adds whitespace between elements.
      using (var xmlSubmissionWriter = XmlWriter.Create(
               new Utf8StringWriter(xmlSubmissionStringBuilder),
               new XmlWriterSettings
               {
                 Encoding = EncodingUtility.Utf8NoBom,
                 Indent = true
               }
             )
            )
      {
        xmlSubmissionWriter.WriteStartDocument();

        // First XML element is always this.
        xmlSubmissionWriter.WriteStartElement(@"eExact");
        // Declares the xsi prefix for the XMLSchema-instance namespace; the next attribute depends
        // on this prefix being bound.
        xmlSubmissionWriter.WriteAttributeString(@"xmlns", @"xsi", null, @"http://www.w3.org/2001/XMLSchema-instance");
        xmlSubmissionWriter.WriteAttributeString(@"xsi", @"noNamespaceSchemaLocation", null, @"eExact-XML.xsd");

        var baseXPath = schemaObject.BaseXPath;

        // A table without a base XPath cannot be placed in the document, so it fails before any
        // nested element is written.
        if (string.IsNullOrEmpty(baseXPath))
        {
          throw new DraritixSystemException(
            state,
            options,
           "itgenexl096",
           $"The base XPath is missing for the table '{schemaObject.GetFullQualifiedName(state, options, sqlExecutionStep)}'."
          );
        }

        // Empty entries are dropped, so leading or doubled separators do not produce nameless
        // elements.
        var xpathParts = baseXPath.Split(XmlUtility.XML_PATH_SEPARATOR_CHAR_ARRAY, StringSplitOptions.RemoveEmptyEntries);

        // Skip eExact.
        var countOfElementsStarted = 0;

        // Starts at index 1 because index 0 is taken to be the eExact root already written above.
        // Each element opened here is counted so the same number can be closed later.
        for (var loop = 1; loop < xpathParts.Length; loop++)
        {
          var xpathPart = xpathParts[loop];

          DraritixTrace.WriteLine(state, options, $"Start XML element '{xpathPart}'.", "itgenexl256");
          xmlSubmissionWriter.WriteStartElement(xpathPart);
          countOfElementsStarted++;

          if (filters != null)
          {
            // The prefix includes the root part, so it is compared against filter paths that also
            // start at the root; e.g. for base parts eExact, Items, Item, the prefix at loop 2 is
            // all three parts.
            var currentXPathParts = xpathParts.Take(loop + 1).ToArray();

            foreach (var filter in filters)
            {
              var tableDefinition = filter.Item1;
              var value = filter.Item2?.ToString();

              var keyPartNames = tableDefinition.SourcePath?.Split(XmlUtility.XML_PATH_SEPARATOR_CHAR_ARRAY, StringSplitOptions.RemoveEmptyEntries);

              // Only filters whose source path is exactly one part deeper than the prefix apply
              // here. E.g. a path split into eExact, Items, Item, ID has four parts and is used
              // when the prefix has three; filters at any other depth wait for another pass or are
              // never written.
              if (keyPartNames != null && currentXPathParts.Length == keyPartNames.Length - 1)
              {
                var match = true;

                // Prefix parts are matched case-insensitively, position by position.
                for (var loop2 = 0; loop2 < currentXPathParts.Length; loop2++)
                {
                  if (!string.Equals(currentXPathParts[loop2], keyPartNames[loop2], StringComparison.OrdinalIgnoreCase))
                  {
                    match = false;

                    break;
                  }
                }

                if (match)
                {
                  // The last path part becomes the element or attribute name, and the filter value
                  // becomes its content (null when the filter value is null).
                  var name = keyPartNames.Last();

                  // XmlWriter only accepts attributes while the start tag of the current element
                  // is still open, so the order in which filters are written decides whether an
                  // attribute can still be placed on it.
                  switch (tableDefinition.XmlType)
                  {
                    // XmlSchema types: https://www.w3.org/2001/XMLSchema.dtd

                    case System.Xml.Schema.XmlTypeCode.Element:
                      DraritixTrace.WriteLine(state, options, $"Define XML element '{name}' as '{value}'.", "itgenexl258");
                      xmlSubmissionWriter.WriteElementString(name, value);

                      break;

                    case System.Xml.Schema.XmlTypeCode.Attribute:
                      DraritixTrace.WriteLine(state, options, $"Define XML attribute '{name}' as '{value}'.", "itgenexl257");
                      xmlSubmissionWriter.WriteAttributeString(name, value);

                      break;

                    default:
                      throw new ValidationException(
                        state,
                        options,
                        "itgenexl013",
                        StringifyFormat.FormatSafe(
                          Translations.GetTranslationOfKey(
                            state,
                            options,
                            "fenladex_unsupported_xml_type_par1"
                          ),
                          tableDefinition.XmlType
                        )
                      );
                  }

                  // Moves on to the next filter; only a same-depth filter whose prefix differs
                  // reaches the throw below.
                  continue;
                }

                // A filter at the right depth but under a different branch of the base XPath ends
                // the submission with an error instead of being skipped.
                throw new DraritixSystemException(
                state,
                options,
                  "itgenexl059",
                  "Could not determine the current XPath."
                );
              }
            }
          }
        }

        // Attribute properties are not always in an element but on the element itself.
        var fieldsToUse = collectionTypeDefinition.Fields.Where(cft => cft.XmlType == System.Xml.Schema.XmlTypeCode.Element || cft.XmlType == System.Xml.Schema.XmlTypeCode.Attribute).ToList();

        // At least one Element or Attribute field is required; a collection with none yields a
        // validation error rather than an empty body.
        if (fieldsToUse == null || fieldsToUse.Count == 0)
        {
          throw new ValidationException(
            state,
            options,
            "itgenexl046",
            Translations.GetTranslationOfKey(
              state,
              options,
              "fenladex_sql_exl046_user_message"
            )
          );
        }

        // Fields are written in case-insensitive order of the last part of their source path, so
        // the output follows that name order rather than the schema's field order.
        fieldsToUse.Sort(
          (f1, f2) =>
            string.Compare(
              f1.SourcePath.GetLastSourceKeyPart(),
              f2.SourcePath.GetLastSourceKeyPart(),
              StringComparison.OrdinalIgnoreCase
            )
        );

        foreach (var fieldDefinition in fieldsToUse)
        {
          Parameter parameter = null!;
          string xmlName = null!;

          try
          {
            // Every field in the list needs a parameter of the same name. A missing one raises
            // itgenexl022 below, which the catch enriches like any other failure.
            parameter = parameterList.GetParameterOrDefault(state, options, fieldDefinition.Name);

            if (parameter != null)
            {
              // The XML name is the last part of the field's source path; a field without a usable
              // path is skipped without writing anything.
              xmlName = fieldDefinition.SourcePath?.Split(XmlUtility.XML_PATH_SEPARATOR_CHAR_ARRAY, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();

              if (!string.IsNullOrEmpty(xmlName))
              {
                var value = parameter.Value?.ToString();

                switch (fieldDefinition.XmlType)
                {
                  // XmlSchema types: https://www.w3.org/2001/XMLSchema.dtd

                  case System.Xml.Schema.XmlTypeCode.Element:
                    // Null parameter values write nothing, so the element or attribute is omitted
                    // from the submission rather than written empty.
                    if (parameter.Value != null)
                    {
                      DraritixTrace.WriteLine(
                        state,
                        options,
                        $"Define XML element '{xmlName}' as '{value}'.",
                        "itgenexl260"
                      );

                      xmlSubmissionWriter.WriteElementString(xmlName, value);
                    }

                    break;

                  case System.Xml.Schema.XmlTypeCode.Attribute:
                    if (parameter.Value != null)
                    {
                      DraritixTrace.WriteLine(
                        state,
                        options,
                        $"Define XML attribute '{xmlName}' as '{value}'.",
                        "itgenexl259"
                      );

                      xmlSubmissionWriter.WriteAttributeString(xmlName, value);
                    }

                    break;

                  default:
                    throw new DraritixSystemException(
                      state,
                      options,
                     "itgenexl060",
                      $"Unknown XML type '{fieldDefinition.XmlType}'."
                    );
                }
              }
            } else {
              throw new DraritixSystemException(
                state,
                options,
                "itgenexl022",
                $"Something went wrong enumerating parameter for field '{@fieldDefinition.Name}'."
            );
            }
          }
          catch (Exception e)
          {
            // Field name, XML type, XML name, and parameter name and value are attached to the
            // exception data, so a failure shows which field it came from. xmlName and parameter
            // may still be null if the failure happened before they were set.
            e
              .Data
              .AddOrKeepUntyped(
                state,
                options,
                "draritix-exactonline-send-insert-update-xml-field-name",
                fieldDefinition.Name
              );

            e
              .Data
              .AddOrKeepUntyped(
                state,
                options,
                "draritix-exactonline-send-insert-update-xml-field-type",
                fieldDefinition.XmlType
              );

            e
              .Data
              .AddOrKeepUntyped(
                state,
                options,
                "draritix-exactonline-send-insert-update-xml-xml-name",
                xmlName
              );

            e
              .Data
              .AddOrKeepUntyped(
                state,
                options,
                "draritix-exactonline-send-insert-update-xml-parameter-name",
                parameter?.Name
              );

            e
              .Data
              .AddOrKeepUntyped(
                state,
                options,
                "draritix-exactonline-send-insert-update-xml-parameter-value",
                parameter?.Value?.ToString()
              );

            // A throw without an operand keeps the original stack trace.
            throw;
          }
        }

        // Closes exactly the elements opened in the XPath loop, innermost first, leaving the
        // eExact root for the next call.
        for (var loop = 0; loop < countOfElementsStarted; loop++)
        {
          xmlSubmissionWriter.WriteEndElement();
        }

        // End eExact.
        xmlSubmissionWriter.WriteEndElement();

        xmlSubmissionWriter.WriteEndDocument();
        // Flush pushes any buffered output into the builder; reading the builder before this could
        // yield a truncated document.
        xmlSubmissionWriter.Flush();

        xmlSubmission = xmlSubmissionStringBuilder.ToString();
      }

      // The partition code is taken only when exactly one is selected. None or several yield null
      // and the validation error below; e.g. two selected codes give a length of 2 and no topic.
      var topic = SelectedPartitionCodes?.Length == 1 ? SelectedPartitionCodes[0] : null;

      if (string.IsNullOrEmpty(topic))
      {
        throw new ValidationException(
          state,
          options,
          "itgenerr200",
          Translations.GetTranslationOfKey(
            state,
            options,
            "fenladex_sql_exl074_user_message"
          ),
          Translations.GetTranslationOfKey(
            state,
            options,
            "fenladex_sql_exl074_hint"
          )
        );
      }

      // Separately from the partition code, the table itself must name the Topic the upload is
      // posted to.
      if(string.IsNullOrEmpty(schemaObject.Topic))
      {
        throw new DraritixSystemException(
          state,
          options,
         "itgenerr073",
          $"The table '{schemaObject.GetFullQualifiedName(state, options, sqlExecutionStep)}' must have a Topic.",
          "Please configure the topic."
        );
      }

      try
      {
        // The table Topic and the partition code are passed separately. Upload failures surface
        // through lastException rather than as thrown exceptions, and the other outputs are
        // discarded.
        PostXmlUpload(
          state,
          options,
          sqlExecutionStep,
          schemaObject.Topic,
          topic,
         xmlSubmission,
          true,
          null, null, "INSERT/UPDATE",
          null,
          schemaObject,
          queryObject,
          parameterList,
          null,
          out _,
          out _,
          out _,
          out Exception lastException,
          out _,
          out _,
          out _,
          out _,
          out _
        );

        // The session row is written before lastException is inspected, so the attempt is recorded
        // together with its error, if any.
        AddUpdateSessionRow(
          state,
          options,
          schemaObject,
          topic,
          startMoment,
          uniqueKey,
          lastException,
          collectionTypeDefinition,
          queryObject,
          row,
          parameterList
        );

        // A non-null lastException means the upload failed; it is thrown as is and passes through
        // the catch below.
        if (lastException != null)
        {
          throw lastException;
        }
        else
        {
          // A successful upload counts as exactly one affected row.
          numberOfRowsAffected = 1L;
          status               = ActionResultStatus.Successful;
        }
      }
      catch (Exception e)
      {
        // Any exception from the upload or from the session row call is recorded with this row's
        // unique key before being rethrown unchanged.
        AddUpdateSessionRow(
          state,
          options,
          schemaObject,
          topic,
          startMoment,
          uniqueKey,
          e,
          collectionTypeDefinition,
          queryObject,
          row,
          parameterList
        );

        throw;
      }
    }

    #endregion Private methods

  }

}
