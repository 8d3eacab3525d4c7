/*
 * Runs a Twinfield budget-total query over SOAP and streams each result record as a pooled sparse
 * row. GetSoapQuery checks its inputs, turns the query parameters into a SOAP envelope while
 * building a matching filter string for logging, and posts it. When the post fails and the session
 * can be recovered, it logs in again and rebuilds the header. The XML reply is parsed, each
 * GetBudgetTotalResult element is mapped onto column positions by its child element names,
 * post-process fields are filled in, and the row is compressed before it is yielded. Because the
 * method is an iterator, nothing runs until the caller starts enumerating, not even the argument
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers.Soap;
namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Twinfield provider.
/// </summary>
public partial class TwinfieldProvider
  : SoapWithOAuthProvider
{ 
    /// <summary>Executes a SOAP query.</summary>
    private IEnumerable<ISparseArray> GetSoapQuery(
      GlobalState           owner
    , ExecutionOptions      executionOptions
    , SqlExecutionStep      sqlExecutionStep
    , SparseArrayPool       sparseArrayPool
    , ServiceRequest        serviceRequest
    , string                soapAction
    , QueryObject           queryObject
    , ParameterList         parameterList
    , SoapObjectDefinition  objectDefinition
    , XmlDatabaseColumnDefinitionCollection allFields
    , SharedResultSetObjects sharedObjects
    , CacheSettings         cacheSettings
     )
    {
        // A service request is required.
        // A SOAP action is required.

        if (serviceRequest == null)
            throw new DraritixSystemException(owner, executionOptions, "itgentfr035", "Missing service request.");

        // These checks throw only when enumeration begins, not when GetSoapQuery is called, since
        // the body of an iterator method is deferred.
        if (objectDefinition == null)
            throw new DraritixSystemException(owner, executionOptions, "itgentfr037", "Missing object definition.");

        if (string.IsNullOrEmpty(soapAction))
            throw new DraritixSystemException(owner, executionOptions, "itgentfr038", "Missing action.");

        // The qualified table name is computed once and used in session recovery, the field
        // validator and trace messages.
        var tableOwner = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        string postQuery      = null;
        // Declared outside the try block so the catch below can attach the URL to the exception
        // even when the failure happens after it is set.
        string serviceUrl     = null;
        ExecutionStatistics statistics = null;

        XmlNodeList nodes;

        Dictionary<string, XmlDatabaseColumnDefinition> fieldMappings;

        try
        {
            // The action from the object definition becomes the xsi type of the Query element, so
            // it selects which budget query shape the service receives.
            var type    = objectDefinition.SoapAction;   
            var subject = objectDefinition.TableName; 

            serviceUrl = serviceRequest.ServiceUrl;

            // Getting parameters.

            if (parameterList == null || parameterList.Count == 0)
                throw new DraritixSystemException(owner, executionOptions, "itgentfr034", "Twinfield Query endpoint requires parameters.");

            // Each lookup may come back null; a null or empty value leaves its element out of the
            // request entirely, so no filter is sent for it.
            var code         = parameterList.GetValueOrDefault<string>     (owner, executionOptions, "Code"                );
            var dim1From     = parameterList.GetValueOrDefault<string>     (owner, executionOptions, "Dim1From"            );
            var dim1To       = parameterList.GetValueOrDefault<string>     (owner, executionOptions, "Dim1To"              );
            var dim2From     = parameterList.GetValueOrDefault<string>     (owner, executionOptions, "Dim2From"            );
            var dim2To       = parameterList.GetValueOrDefault<string>     (owner, executionOptions, "Dim2To"              );
            var dim3From     = parameterList.GetValueOrDefault<string>     (owner, executionOptions, "Dim3From"            );
            var dim3To       = parameterList.GetValueOrDefault<string>     (owner, executionOptions, "Dim3To"              );
            var includeFinal = parameterList.GetValueOrDefault<bool?>      (owner, executionOptions, "IncludeFinal"        );
            var incPro       = parameterList.GetValueOrDefault<bool?>      (owner, executionOptions, "IncludeProvisional"  );
            var periodFrom   = parameterList.GetValueOrDefault<int?>       (owner, executionOptions, "PeriodFrom"          );
            var periodTo     = parameterList.GetValueOrDefault<int?>       (owner, executionOptions, "PeriodTo"            );
            var year         = parameterList.GetValueOrDefault<int?>       (owner, executionOptions, "Year"                );
          
            var typeSecure = System.Security.SecurityElement.Escape(soapAction);

            var requestBody      = new StringBuilder(1024);

            var logFilterBuilder = new StringBuilder(1024);
         
            // The envelope is assembled as plain text; HeaderMarker is written on its own line
            // between the envelope opening and the body.
            requestBody.AppendLine(xmlPreamble);
            requestBody.AppendLine("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:twin=\"http://www.twinfield.com/\" xmlns:twin1=\"http://schemas.datacontract.org/2004/07/Twinfield.WebServices.Shared\">");
            requestBody.AppendLine(HeaderMarker);
            requestBody.AppendLine("  <soap:Body>");
            requestBody.AppendLine($"    <twin:Query i:type=\"b:{type}\" xmlns=\"http://www.twinfield.com/\" xmlns:a=\"http://schemas.datacontract.org/2004/07/Twinfield.WebServices\" xmlns:i=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:b=\"http://schemas.datacontract.org/2004/07/Twinfield.WebServices.BudgetService\">"); 

            // Every string value is escaped with SecurityElement.Escape before going into element
            // text, so characters like < or & cannot break the XML; the log filter gets the raw
            // value.
            if (!String.IsNullOrEmpty(code))
            {
                requestBody.AppendLine($"      <b:Code>{System.Security.SecurityElement.Escape(code)}</b:Code>");
                logFilterBuilder.AppendSeparated("Code="+code);
            }
            if (!String.IsNullOrEmpty(dim1From))
            {
                requestBody.AppendLine($"      <b:Dim1From>{System.Security.SecurityElement.Escape(dim1From)}</b:Dim1From>");
                logFilterBuilder.AppendSeparated("Dim1From="+dim1From);
            }
            if (!String.IsNullOrEmpty(dim1To))
            {
                requestBody.AppendLine($"      <b:Dim1To>{System.Security.SecurityElement.Escape(dim1To)}</b:Dim1To>");
                logFilterBuilder.AppendSeparated("Dim1To="+dim1To);
            }
            if (!String.IsNullOrEmpty(dim2From))
            {
                requestBody.AppendLine($"      <b:Dim2From>{System.Security.SecurityElement.Escape(dim2From)}</b:Dim2From>");
                logFilterBuilder.AppendSeparated("Dim2From="+dim2From);
            }
            if (!String.IsNullOrEmpty(dim2To))
            {
                requestBody.AppendLine($"      <b:Dim2To>{System.Security.SecurityElement.Escape(dim2To)}</b:Dim2To>");
                logFilterBuilder.AppendSeparated("Dim2To="+dim2To);
            }
            if (!String.IsNullOrEmpty(dim3From))
            {
                requestBody.AppendLine($"      <b:Dim3From>{System.Security.SecurityElement.Escape(dim3From)}</b:Dim3From>");
                logFilterBuilder.AppendSeparated("Dim3From="+dim3From);
            }
            if (!String.IsNullOrEmpty(dim3To))
            {
                requestBody.AppendLine($"      <b:Dim3To>{System.Security.SecurityElement.Escape(dim3To)}</b:Dim3To>");
                logFilterBuilder.AppendSeparated("Dim3To="+dim3To);
            }
            // Booleans are written as the lowercase XML literals true and false; the log filter
            // instead uses the nullable's default formatting, so IncludeFinal=True appears in logs
            // while true goes on the wire.
            if (includeFinal.HasValue)
            {
                requestBody.AppendLine($"      <b:IncludeFinal>{(!includeFinal.Value ? "false" : "true")}</b:IncludeFinal>");
                logFilterBuilder.AppendSeparated($"IncludeFinal={includeFinal}");
            }
            if (incPro.HasValue)
            {
                requestBody.AppendLine($"      <b:IncludeProvisional>{(!incPro.Value ? "false" : "true")}</b:IncludeProvisional>");
                logFilterBuilder.AppendSeparated($"IncludeProvisional={incPro}");
            }
            // Integers are only added when present; for example PeriodFrom 1 and PeriodTo 12 give
            // two elements and add PeriodFrom=1 and PeriodTo=12 to the log filter.
            if (periodFrom.HasValue)
            {
                requestBody.AppendLine($"      <b:PeriodFrom>{periodFrom}</b:PeriodFrom>");
                logFilterBuilder.AppendSeparated($"PeriodFrom={periodFrom}");
            }
            if (periodTo.HasValue)
            {
                requestBody.AppendLine($"      <b:PeriodTo>{periodTo}</b:PeriodTo>");
                logFilterBuilder.AppendSeparated($"PeriodTo={periodTo}");
            }
            if (year.HasValue)
            {
                requestBody.AppendLine($"      <b:Year>{year}</b:Year>");
                logFilterBuilder.AppendSeparated($"Year={year}");
            }
         
            requestBody.AppendLine( "    </twin:Query>");
            requestBody.AppendLine( "  </soap:Body>");
            requestBody.AppendLine( "</soap:Envelope>");
            // The envelope text, without a filled header, is kept for the header builder and the
            // checksum.
            postQuery = requestBody.ToString();
            var logFilter = logFilterBuilder.ToString();
      
            const string contentType = "text/xml";
            var headers = new Dictionary<string, string>(1);

            // Only the SOAPAction header is added here; the content type travels as a separate
            // argument to Post.
            headers.AddSafe(owner, executionOptions, "SOAPAction", soapAction);

            string data = null;
                    
            var success = false;
            var tryCount = 0;
            // The header is built and encoded before the loop below, and again after each new
            // login.
            var body = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, postQuery, serviceRequest.PartitionCode, true);
            // The body is encoded as UTF-8 without a byte order mark, and it is re-encoded
            // whenever the header is rebuilt.
            var bodyBytes = EncodingUtility.Utf8NoBom.GetBytes(body);

            // The checksum is taken from postQuery rather than the header-filled body, so it stays
            // the same across re-logins within this call.
            var checksum = AppendWriteVersion(Encryption.DetermineChecksum(owner, executionOptions, postQuery));

            while (!success) 
            {
                try
                {
                    tryCount += 1;
                    
                    // Post returns the raw response text and sets statistics, which later feeds
                    // the per-row IO count.
                    data = Post(owner, executionOptions, sqlExecutionStep, "READ", serviceUrl, headers, bodyBytes, objectDefinition, cacheSettings, checksum, out statistics,
                        contentType,
                        contentType: null, authenticate: true, preventRetryOnAuthenticationFailure:false, partitionCode: serviceRequest.PartitionCode, method: "POST",
                        callSafeNameOverrule:null, parameters: parameterList, requestParametersString: logFilter);

                    success = true;
                }
                catch (Exception ex)
                {
                    // The original error is rethrown once tryCount reaches PageSize, or when
                    // TryRecoverExpiredSession does not accept the exception as a recoverable
                    // session failure.
                    if (tryCount >= PageSize || !this.TryRecoverExpiredSession(owner, executionOptions, ex, serviceRequest.PartitionCode, tableOwner))
                        throw;

                    // A failed login also rethrows the original post error rather than a login
                    // error.
                    if (!SoapLogin(owner, executionOptions, "GetSoapQuery", false, tryCount, out _, out _, out _))
                        throw;

                    // The header is rebuilt after a login so the next post carries the new session
                    // rather than the expired one.
                    body = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, postQuery, serviceRequest.PartitionCode, true);
                    bodyBytes = EncodingUtility.Utf8NoBom.GetBytes(body);
                }
            }

            var document = new XmlDocument();

            // An empty or null response is not an error: nodes stays null and the mapping is
            // empty, so the method yields no rows.
            if (!string.IsNullOrEmpty(data))
            {
                // The response is validated before LoadXml, so an error reply is handled by
                // ValidateXmlResponse before it is parsed as data.
                this.ValidateXmlResponse(owner, executionOptions, data, false);

                document.LoadXml(data);

                var nsmanTwinfield = new XmlNamespaceManager(document.NameTable);

                // These prefixes must match the ones used in the XPath below; the response's own
                // prefixes do not matter, only the namespace URIs.
                nsmanTwinfield.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
                nsmanTwinfield.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
                nsmanTwinfield.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nsmanTwinfield.AddNamespace("tf", "http://www.twinfield.com/");
                nsmanTwinfield.AddNamespace("a", "http://schemas.datacontract.org/2004/07/Twinfield.WebServices");
                nsmanTwinfield.AddNamespace("b", "http://schemas.datacontract.org/2004/07/Twinfield.WebServices.BudgetService");

                // Only columns with an XmlName take part in the mapping, keyed by that name, so
                // they can be matched against element local names.
                fieldMappings =
                  allFields
                    .Fields
                    .Where(c => c.XmlName != null)
                    .ToDictionarySafe(owner, executionOptions, c => c.XmlName, c => c);

                // Only GetBudgetTotalResult elements under Result/BudgetTotals are read; records
                // anywhere else in the reply are ignored.
                nodes = document.SelectNodes("/soap:Envelope/soap:Body/tf:Result/b:BudgetTotals/b:GetBudgetTotalResult", nsmanTwinfield);
            }
            else
            {
                nodes = null;
                fieldMappings = new Dictionary<string, XmlDatabaseColumnDefinition>();
            }

          }

          catch (Exception ex42)
          {
              // The URL and action are attached to the exception data, and the bare throw keeps
              // the original stack trace.
              ex42.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-query-url", serviceUrl);
              ex42.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-query-topic", soapAction);

              throw ;
          }

          // Each row is sized to the full column count so post-process fields, which have no XML
          // element, still have a slot.
          var nbrOfFields = allFields.Fields.Count;
    
          using (var rowProgress = new FieldValidator(owner, executionOptions, tableOwner, serviceRequest.PartitionCode, "itgentfr535"))
              if (nodes != null)
                  foreach (XmlNode xmlNode in nodes)
                  {
                      SparseArray row;

                      try
                      {
                          // Rows come from the shared pool; one is taken for each result element.
                          row = SparseArray.CreateWithPooling(owner, executionOptions, 0, nbrOfFields, sparseArrayPool);

                          // Each direct child element becomes one column value, matched by its
                          // local name, so the namespace prefix in the reply does not matter.
                          foreach (XmlNode element in xmlNode.ChildNodes)
                          {
                              var    importedFieldName = element.LocalName;

                              // An element with no mapped column is skipped and the row still gets
                              // built; the warning is written only when ReportIfFirst returns true
                              // for that name.
                              if (!fieldMappings.TryGetValue(importedFieldName, out var fieldMapping))
                              {
                                  // I should not see fields not mentioned in the result set.

                                  if (rowProgress.ReportIfFirst(importedFieldName))
                                      DraritixTrace.WriteLine(
                                        owner
                                      , executionOptions
                                      , $"Missing definition for field '{importedFieldName}' in td data set of '{tableOwner}'."
                                      , "itgentfr099"
                                      , LoggingLevel.Warning
                                      , parameter6: objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                      , partitionCode: serviceRequest.PartitionCode
                                      );
                              }
                              else
                                  row[fieldMapping.Position] = ConvertToCorrectDataType(owner, executionOptions, fieldMapping, element.InnerText, tableOwner);
                          }
                        
                          // Post-process fields run after all XML values are set, so a GetValue
                          // delegate can read other columns from the row it receives.
                          foreach (var postProcessField in allFields.PostProcessFields)
                          {
                              if (postProcessField.GetValue != null)
                              {
                                  // No source element name exists for a computed field, so null is
                                  // passed to GetValue and recorded in the exception data on
                                  // failure.
                                  string importedFieldName = null;

                                  try
                                  {
                                      row[postProcessField.Position] = postProcessField.GetValue(owner, executionOptions, sqlExecutionStep, null, objectDefinition, importedFieldName, serviceRequest.AdditionalInfo, row, allFields, postProcessField);
                                  }
                                  catch (Exception ex42)
                                  {
                                      ex42.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-rows-process-getvalue-name", importedFieldName);

                                      throw;
                                  }
                              }
                          }
    
                          // The row is compressed against the shared result-set objects before it
                          // is handed out.
                          SharedResultSetObjects.CompressISparseArray(owner, executionOptions, sqlExecutionStep, sharedObjects, row);
                      }

                      catch (Exception ex422)
                      {
                          // Failures while building a row get the same URL and action data as
                          // failures during the request.
                          ex422.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-query-url", serviceUrl);
                          ex422.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-query-topic", soapAction);

                          throw ;
                      }

                      // The IO row counter is increased once for each row, just before it is
                      // yielded, using the statistics from the last successful post.
                      IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, statistics, 1);

                      yield return row;
                  }
    }
}
