/*
 * Turns the XML reply of a Twinfield finder search into rows for the query engine.
 * ReadFinderResults deserializes the SOAP envelope and checks SearchResult for an error element.
 * An error becomes an exception, except for the AccessDeniedCode result, which is logged as a
 * warning and gives an empty result. It then checks that the page holds as many rows as the paging
 * window predicts, and maps each string array onto the field definitions, yielding one sparse
 * array per row. The page counts are written to PageState before the first row is yielded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield.Finder;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Provider for Twinfield.
/// </summary>
public partial class TwinfieldProvider
  : SoapWithOAuthProvider
{
  /// <summary>
  /// rowsAlreadyRetrieved and maxRowsRequested describe the page window this reply should fill.
  /// Because the method is an iterator, nothing runs, not even the argument checks below, until the
  /// caller starts enumerating.
  /// </summary>
  private IEnumerable<ISparseArray> ReadFinderResults(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool,  ServiceRequest serviceRequest, string resultXml, XmlObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection fieldDefinitions, SharedResultSetObjects sharedObjects, PageState pageState, long rowsAlreadyRetrieved, long maxRowsRequested)
  {
    if (string.IsNullOrEmpty(resultXml))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr019", "Missing result.");
    }

    if (fieldDefinitions == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr026", "Missing field definitions.");
    }

    if (serviceRequest == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr027", "Missing service request.");
    }

    // Set only for the AccessDeniedCode result; it turns that error into an empty result instead
    // of a throw.
    bool restrictedAccess = false;

    var objectName = objectDefinition.TableName;

    // Declared outside the try so they stay usable after it. The parsing sits in its own try
    // because a yield cannot appear inside a try that has a catch.
    Envelope result;
    int matchingColumns;
    Dictionary<int, int> sourceToDatasourceFieldIndices;

    try
    {
      var serializer = XmlSerializerUtility.GetSerializer(typeof(Envelope));
      // With DTD processing prohibited and no resolver, a reply that carries a DOCTYPE makes the
      // reader throw, and no external resource is fetched while parsing.
      var ns = new XmlReaderSettings
      {
        DtdProcessing = DtdProcessing.Prohibit,
        XmlResolver = null
      };
      using XmlReader r = XmlReader.Create(new StringReader(resultXml), ns);

      result = (Envelope)serializer.Deserialize(r);

      if (result != null)
      {
        var searchResult = result.Body?.SearchResponse?.SearchResult;

        if (searchResult != null)
        {
          // A non-empty node array in SearchResult means Twinfield sent an error element; its
          // first node is read for Type, Code, Text and Parameters.
          if (searchResult is System.Xml.XmlNode[] { Length: > 0 } locResultNode)
          {
            if (locResultNode[0] is System.Xml.XmlElement resultElement)
            {
              var typeNode = resultElement["Type"];
              var codeNode = resultElement["Code"];
              var textNode = resultElement["Text"];
              var paramsNode = resultElement["Parameters"];

              var propType = typeNode?.InnerText;
              var propCode = codeNode?.InnerText;
              var propText = textNode?.InnerText;
              var propParams = paramsNode?.InnerXml;

              // Known codes map to fixed error codes. Any other code is appended to itgentfr055;
              // for example, Code "Foo" gives "itgentfr055-Foo".
              var errorCode = propCode switch
              {
                AccessDeniedCode => "itgentfr182",

                "InvalidFinderType" => "itgentfr193",
                "OptionNotAllowed" => "itgentfr194",
                "InvalidEnumerationOptionValue" => "itgentfr195",
                "InvalidBooleanOptionValue" => "itgentfr196",
                "DisableAccessRulesNotAllowed" => "itgentfr197",

                _ => "itgentfr055" + "-" + propCode
              };

              restrictedAccess = errorCode == "itgentfr182";

              // The Twinfield text is used when present. Otherwise a translated message is built
              // from the error node's whole inner text.
              var exception = 
                (!string.IsNullOrEmpty(propText)
                  ? new DraritixSqlException(owner, executionOptions, errorCode, propText, parameter1: propParams)
                  : new DraritixSqlException(owner, executionOptions, errorCode, ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr055_user_message_par1").FormatSafe(locResultNode[0].InnerText)));

              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-error-code", propCode);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-error-type", propType);
              exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-error-text", propText);

              // On restricted access the exception is only used for its message in the trace;
              // execution goes on to the empty-result branch below.
              if (restrictedAccess)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Twinfield denies the user of this connection access to '{objectDefinition.TableName}', so no rows are handed over: " + exception.Message, "itgentfr182", LoggingLevel.Warning, null, null, null, null, null, null, objectName, serviceRequest.PartitionCode);
              }
              else
              {
                throw exception;
              }
            }
            else
            {
              throw new DraritixSqlException(owner, executionOptions, "itgentfr011", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr011_user_message_par1").FormatSafe(locResultNode[0].InnerText));
            }
          }
          else if (searchResult.GetType() != typeof(object))
          {
            // A bare object instance in SearchResult is let through as "no error"; any other type
            // is rejected.
            throw new DraritixSystemException(owner, executionOptions, "itgentfr012", $"Unexpected result in SearchResponse.SearchResult: {searchResult}");
          }
        }
      }

      var columns = result?.Body?.SearchResponse?.data?.Columns;
      // Fields without GetValue are the ones filled from Twinfield values, so their count is the
      // width each returned row must have.
      matchingColumns = fieldDefinitions.Fields.Count(column => column.GetValue == null);
      // Example: 5 field definitions with 3 fed from the reply give offset 2, so reply column 0
      // maps to index 2.
      int targetOffset = fieldDefinitions.Count - matchingColumns;
      sourceToDatasourceFieldIndices = Enumerable.Range(0, (columns?.Length ?? 0))
        .ToDictionarySafe(owner, executionOptions, idx => idx, idx => idx + targetOffset);
    }
    catch (Exception e)
    {
      // Parse and error failures leave with the service URL, partition and the first 512
      // characters of the XML attached; throw; keeps the original stack trace.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-read-find-service-url", serviceRequest.ServiceUrl);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", serviceRequest.PartitionCode);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-read-find-result-xml", resultXml.CutOutWithEllipsis(512));

      throw;
    }

    if (restrictedAccess)
    {
      // Access denied is reported as zero rows, both total and on this page.
      pageState.TotalRowCount =
      pageState.ActualRowCount = 0;

      yield break;
    }

    // A missing data element counts as zero total rows.
    var totalRowCountOnTwinfield = result?.Body?.SearchResponse?.data?.TotalRows ?? 0;
    pageState.TotalRowCount = totalRowCountOnTwinfield;
    pageState.ActualRowCount = 0;

    if (totalRowCountOnTwinfield != 0 && (result?.Body?.SearchResponse?.data?.Items) is not null)
    {
      int rowsFetchedOnTwinfield = result.Body.SearchResponse.data.Items.Length;

      // Example: 250 rows in total, 200 already read and 100 requested give 50 pending, so exactly
      // 50 rows must arrive.
      var pendingRows = Math.Max(0, totalRowCountOnTwinfield - rowsAlreadyRetrieved);
      var expectedRowsForCall = Math.Min(maxRowsRequested, pendingRows);

      if (expectedRowsForCall != rowsFetchedOnTwinfield)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr242", $"Twinfield was expected to return {expectedRowsForCall:N0} rows starting at row {(rowsAlreadyRetrieved + 1):N0} of {totalRowCountOnTwinfield:N0}, but {rowsFetchedOnTwinfield:N0} rows were returned.");
      }

      pageState.ActualRowCount = rowsFetchedOnTwinfield;

      // A null entry yields no row.
      foreach (string[] result4Line in result.Body.SearchResponse.data.Items)
      {
        if (result4Line is not null)
        {
          ISparseArray sparseArray;

          try
          {
            // Each row must have exactly one value per field that has no GetValue.
            if (result4Line.Length != matchingColumns)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgentfr016", $"Result from Twinfield gave invalid number of fields: Twinfield yielded {result4Line.Length:N0} columns, metadata has {matchingColumns:N0}.");
            }

            var actualColumnCount = result4Line.Count(item => item is not null);
            // Sized from the number of non-null values and the number of columns in the reply.
            sparseArray = SparseArray.CreateWithPooling(owner, executionOptions, actualColumnCount, sourceToDatasourceFieldIndices.Count, sparseArrayPool);

            var resultArrayIndex = 0;

            var useAllColumns = false;

            // Fields are walked in definition order. The n-th field without GetValue takes the
            // n-th value of the row, so that order must match the column order of the reply.
            foreach (XmlDatabaseColumnDefinition field in fieldDefinitions.Fields)
            {
              if (field.GetValue is not null)
              {
                var node = (System.Xml.XmlNode) null;

                var objectPath = (string)null;
                var ai = serviceRequest.AdditionalInfo;

                // Computed fields get no XML node or path and are handed the row being filled.
                sparseArray[field.Position] = field.GetValue(owner, executionOptions, sqlExecutionStep, node, objectDefinition, objectPath, ai, sparseArray, fieldDefinitions, field);
              }
              else
              {
                sparseArray[field.Position] = ConvertToCorrectDataType(owner, executionOptions, field, result4Line[resultArrayIndex], objectName);

                resultArrayIndex++;
                if (result4Line.Length == resultArrayIndex)
                {
                  // The flag is set once the last value is consumed. With zero matching columns it
                  // stays false, so such a row raises itgentfr017.
                  useAllColumns = true;
                }
              }
            }

            if (!useAllColumns)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgentfr017", "Not all content returned from Twinfield has been used; there are more fields than expected.");
            }

            SharedResultSetObjects.CompressISparseArray(owner, executionOptions, sqlExecutionStep, sharedObjects, sparseArray);
          }
          catch (Exception e)
          {
            // Row failures get the same diagnostics as parse failures before being rethrown.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", serviceRequest.PartitionCode);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-read-find-service-url", serviceRequest.ServiceUrl);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-read-find-result-xml", resultXml.CutOutWithEllipsis(512));

            throw;
          }

          // Kept outside the try/catch because a yield return cannot sit in a try that has a
          // catch.
          yield return sparseArray;
        }
      }
    }
  }

  /// <summary>
  /// Parse state.
  /// </summary>
  private enum ParseState
  {
    /// <summary>
    /// No explicit values are given, so the members take 0 to 3 in declaration order.
    /// </summary>
    Primary,
    Secondary,
    Tertiary,
    Quaternary,
  }

  /// <summary>
  /// Source of a column.
  /// </summary>
  private enum ColumnSource
  {
    /// <summary>
    /// No explicit values are given, so the members number 0 to 3 in declaration order.
    /// </summary>
    Primary,
    Secondary,
    Tertiary,
    Quaternary,
  }

  /// <summary>
  /// Kind of value handled for a row.
  /// </summary>
  private enum RowAction
  {
    /// <summary>
    /// No explicit values are given, so the members number 0 to 2 in declaration order.
    /// </summary>
    Text,
    Number,
    Date,
  }
}
