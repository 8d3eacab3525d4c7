/*
 * Builds a Twinfield budget-totals SOAP query from named request parameters, posts it with a
 * login-and-retry loop, and lazily turns each returned result element into one compressed sparse
 * row. Both methods are iterators, so none of their code runs until the caller starts enumerating,
 * and enumerating again repeats all of it. GetSoapQuery maps XML child elements onto columns by
 * local name, then fills computed columns from what was already mapped. GetDimYearCodesMissing
 * turns financial period summaries into a capped, ordered stream of code/year/period tuples.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield;

public partial class TwinfieldProvider : SoapWithOAuthProvider
{
  private IEnumerable<ISparseArray> GetSoapQuery(
    GlobalState stt,
    ExecutionOptions xso,
    SqlExecutionStep execStep,
    ServiceRequest request,
    string actionName,
    ParameterList requestParameters,
    SoapObjectDefinition objectDefinition,
    XmlDatabaseColumnDefinitionCollection responseColumns,
    SharedResultSetObjects resultSetObjects,
    CacheSettings requestCaching)
  {
    // These guards sit outside the try, so their exceptions do not get the URL and topic entries
    // that the catch below adds.
    if (request == null)
      throw new DraritixSystemException(stt, xso, "itgentfr035", "Missing service request.");
    if (objectDefinition == null)
      throw new DraritixSystemException(stt, xso, "itgentfr037", "Missing object definition.");
    if (string.IsNullOrEmpty(actionName))
      throw new DraritixSystemException(stt, xso, "itgentfr038", "Missing action.");

    // Used both to decide whether a failure is retried after login and in trace messages for
    // unmapped fields.
    var sourceObjectQualifiedName = objectDefinition.GetFullQualifiedName(stt, xso, execStep);
    string soapBranchQueryRequest = null;
    string serviceUrl = null;
    XmlNodeList rawResultNodes2;
    Dictionary<string, XmlDatabaseColumnDefinition> databaseColumnDefinitionsByName;
    int countExpectedFields;

    try
    {
      var action = objectDefinition.SoapAction;
      serviceUrl = request.ServiceUrl;

      // Each individual parameter is optional, but an empty or missing list is rejected outright.
      if (requestParameters == null ||
          requestParameters.Count == 0)
      {
        throw new DraritixSystemException(stt, xso, "itgentfr034", "Twinfield Query endpoint requires parameters.");
      }

      // Strings count as absent when null or empty, and nullable values count as absent when null;
      // absent values produce no XML element and no summary entry.
      var code = requestParameters.GetValueOrDefault<string>(stt, xso, "Code");
      var dim1From = requestParameters.GetValueOrDefault<string>(stt, xso, "Dim1From");
      var dim1To = requestParameters.GetValueOrDefault<string>(stt, xso, "Dim1To");
      var dim2From = requestParameters.GetValueOrDefault<string>(stt, xso, "Dim2From");
      var dim2To = requestParameters.GetValueOrDefault<string>(stt, xso, "Dim2To");
      var dim3From = requestParameters.GetValueOrDefault<string>(stt, xso, "Dim3From");
      var dim3To = requestParameters.GetValueOrDefault<string>(stt, xso, "Dim3To");
      var includeFinal = requestParameters.GetValueOrDefault<bool?>(stt, xso, "IncludeFinal");
      var includeProvisional = requestParameters.GetValueOrDefault<bool?>(stt, xso, "IncludeProvisional");
      var periodFrom = requestParameters.GetValueOrDefault<int?>(stt, xso, "PeriodFrom");
      var periodTo = requestParameters.GetValueOrDefault<int?>(stt, xso, "PeriodTo");
      var year = requestParameters.GetValueOrDefault<int?>(stt, xso, "Year");

      var actionNameInBody = System.Security.SecurityElement.Escape(actionName);

      // st holds the SOAP envelope; rparStr collects a readable "Name=value, Name=value" summary
      // that is passed to Post with the parameters.
      var st = new StringBuilder(1024);
      var rparStr = new StringBuilder(1024);

      st.AppendLine(Utf8ByteOrderMark);
      st.AppendLine("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:twin=\"http://www.twinfield.com/\" xmlns:twin1=\"http://schemas.datacontract.org/2004/07/Twinfield.WebServices.Shared\">");
      st.AppendLine(SoapHeaderWithTokenBody);
      st.AppendLine("  <soap:Body>");
      // The action becomes the i:type of the query, resolved against the b prefix, which is bound
      // to the BudgetService namespace on this element.
      st.AppendLine($"    <twin:Query i:type=\"b:{action}\" xmlns=\"{"http://www.twinfield.com/"}\" xmlns:a=\"http://schemas.datacontract.org/2004/07/Twinfield.WebServices\" xmlns:i=\"{"http://www.w3.org/2001/XMLSchema-instance"}\" xmlns:b=\"http://schemas.datacontract.org/2004/07/Twinfield.WebServices.BudgetService\">");

      // String values are escaped only in the XML, not in the summary; for example Code "A&B"
      // gives <b:Code>A&amp;B</b:Code> but "Code=A&B" in the summary.
      if (!string.IsNullOrEmpty(code))
      {
        st.AppendLine($"      <b:Code>{System.Security.SecurityElement.Escape(code)}</b:Code>");

        rparStr.AppendSeparated($"Code={code}", ", ");
      }
      if (!string.IsNullOrEmpty(dim1From))
      {
        st.AppendLine($"      <b:Dim1From>{System.Security.SecurityElement.Escape(dim1From)}</b:Dim1From>");

        rparStr.AppendSeparated($"Dim1From={dim1From}", ", ");
      }
      if (!string.IsNullOrEmpty(dim1To))
      {
        st.AppendLine($"      <b:Dim1To>{System.Security.SecurityElement.Escape(dim1To)}</b:Dim1To>");

        rparStr.AppendSeparated($"Dim1To={dim1To}", ", ");
      }
      if (!string.IsNullOrEmpty(dim2From))
      {
        st.AppendLine($"      <b:Dim2From>{System.Security.SecurityElement.Escape(dim2From)}</b:Dim2From>");

        rparStr.AppendSeparated($"Dim2From={dim2From}", ", ");
      }
      if (!string.IsNullOrEmpty(dim2To))
      {
        st.AppendLine($"      <b:Dim2To>{System.Security.SecurityElement.Escape(dim2To)}</b:Dim2To>");

        rparStr.AppendSeparated($"Dim2To={dim2To}", ", ");
      }
      if (!string.IsNullOrEmpty(dim3From))
      {
        st.AppendLine($"      <b:Dim3From>{System.Security.SecurityElement.Escape(dim3From)}</b:Dim3From>");

        rparStr.AppendSeparated($"Dim3From={dim3From}", ", ");
      }
      if (!string.IsNullOrEmpty(dim3To))
      {
        st.AppendLine($"      <b:Dim3To>{System.Security.SecurityElement.Escape(dim3To)}</b:Dim3To>");

        rparStr.AppendSeparated($"Dim3To={dim3To}", ", ");
      }
      // Written as lowercase literals for XML, while the summary uses .NET formatting, so true
      // appears as "IncludeFinal=True".
      if (includeFinal != null)
      {
        st.AppendLine($"      <b:IncludeFinal>{(includeFinal == false ? "false" : "true")}</b:IncludeFinal>");

        rparStr.AppendSeparated($"IncludeFinal={includeFinal}", ", ");
      }
      if (includeProvisional != null)
      {
        st.AppendLine($"      <b:IncludeProvisional>{(includeProvisional == false ? "false" : "true")}</b:IncludeProvisional>");

        rparStr.AppendSeparated($"IncludeProvisional={includeProvisional}", ", ");
      }
      if (periodFrom != null)
      {
        st.AppendLine($"      <b:PeriodFrom>{periodFrom}</b:PeriodFrom>");

        rparStr.AppendSeparated($"PeriodFrom={periodFrom}", ", ");
      }
      if (periodTo != null)
      {
        st.AppendLine($"      <b:PeriodTo>{periodTo}</b:PeriodTo>");

        rparStr.AppendSeparated($"PeriodTo={periodTo}", ", ");
      }
      if (year != null)
      {
        st.AppendLine($"      <b:Year>{year}</b:Year>");

        rparStr.AppendSeparated($"Year={year}", ", ");
      }

      st.AppendLine("    </twin:Query>");
      st.AppendLine("  </soap:Body>");
      st.AppendLine("</soap:Envelope>");

      soapBranchQueryRequest = st.ToString();
      var requestParametersString = rparStr.ToString();

      // The only custom header is SOAPAction, carrying the action name unescaped.
      var headers = new Dictionary<string, string>(1);

      headers.AddSafe(stt, xso, "SOAPAction", actionName);

      string soapResult = null;
      var delayHappened = false;
      var tryCounter = 0;

      const string SoapContentType = "text/xml";

      // The wrapped body, its bytes and the checksum of the unwrapped query are computed once, so
      // every retry below sends the same bytes and checksum.
      var soapEnvelopeBody = GetOpeningHeader(stt, xso, execStep, soapBranchQueryRequest, request.PartitionCode, true);
      var soapEnvelopeBodyBytes = System.Text.Encoding.UTF8.GetBytes(soapEnvelopeBody);
      var soapChecksum3 = Encryption.DetermineChecksum(stt, xso, soapBranchQueryRequest);

      // Despite its name, delayHappened is the success flag; the loop ends either on a successful
      // Post or by rethrowing.
      while (!delayHappened)
      {
        try
        {
          tryCounter++;

          soapResult =
            Post(
              stt, xso, execStep,
              serviceUrl,
              headers,
              soapEnvelopeBodyBytes,
              objectDefinition,
              requestCaching,
              soapChecksum3,
              out var stats,
              SoapContentType,
              null,
              true,
              false,
              request.PartitionCode,
              "POST",
              null,
              parameters: requestParameters,
              requestParametersString: requestParametersString
              );

          // Happy flow.
          //
          delayHappened = true;
        }
        catch (Exception e)
        {
          // A failure is retried only while attempts remain and the retry check agrees. For
          // example, with a maximum of 3, failures on attempts 1 and 2 can lead to a login and
          // another attempt, while a failure on attempt 3 is rethrown.
          if (tryCounter < this.GetMaximumSoapRetryCount() &&
              MustRetryCheckAfterSoapLogin(stt, xso, e, request.PartitionCode, sourceObjectQualifiedName))
          {
            if (SoapLogin(stt, xso, nameof(GetSoapQuery), false, tryCounter, out _, out _, out _))
            {
              // Retry again as logged in again.
            }
            else
            {
              // Rethrown with throw; so the original stack trace survives a failed login.
              throw;
            }
          }
          else
          {
            throw;
          }
        }
      }

      // An empty response leaves rawResultNodes2 null and an empty column map, so the method
      // yields no rows.
      var rawResultNodes = new XmlDocument();

      if (!string.IsNullOrEmpty(soapResult))
      {
        // Logged before parsing, so a response that fails LoadXml is still recorded.
        LogSoapResultRaw(stt, xso, soapResult, false);

        rawResultNodes.LoadXml(soapResult);

        var namespaceManager = new XmlNamespaceManager(rawResultNodes.NameTable);
        namespaceManager.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
        namespaceManager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
        namespaceManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        namespaceManager.AddNamespace("tf", "http://www.twinfield.com/");
        namespaceManager.AddNamespace("a", "http://schemas.datacontract.org/2004/07/Twinfield.WebServices");
        namespaceManager.AddNamespace("b", "http://schemas.datacontract.org/2004/07/Twinfield.WebServices.BudgetService");

        // Only columns without a GetValue delegate are filled straight from XML elements, keyed by
        // column name; computed columns are handled per row below.
        databaseColumnDefinitionsByName =
          responseColumns.Fields
            .Where(a => a.GetValue == null)
            .ToDictionarySafe(
              stt, xso,
              a => a.Name,
              a => a
            );

        // The tf prefix is bound to the same namespace as twin in the request, and b is bound to
        // the BudgetService data contract namespace.
        rawResultNodes2 =
          rawResultNodes
            .SelectNodes($"/soap:Envelope/soap:Body/tf:Result/b:BudgetTotals/b:GetBudgetTotalResult", namespaceManager);
      }
      else
      {
        rawResultNodes2 = null;
        databaseColumnDefinitionsByName = new Dictionary<string, XmlDatabaseColumnDefinition>();
      }
    }
    catch (Exception e)
    {
      // Every failure from validation through parsing gets the service URL and action name
      // attached before being rethrown.
      e.Data.AddOrKeepUntyped(stt, xso, "draritix-twinfield-post-query-url", serviceUrl, false);
      e.Data.AddOrKeepUntyped(stt, xso, "draritix-twinfield-post-query-topic", actionName, false);

      throw;
    }

    // Each row is sized for all response columns, including computed ones that are filled later.
    countExpectedFields = responseColumns.Fields.Count;

    if (rawResultNodes2 != null)
    {
      // Each GetBudgetTotalResult element becomes one row.
      foreach (XmlNode rawResultNode in rawResultNodes2)
      {
        ISparseArray sparseArray;

        try
        {
          sparseArray = new SparseArray(stt, xso, totalFieldsCount: countExpectedFields);

          // Child elements are matched by local name only; an unmatched element is traced and
          // skipped rather than failing the row.
          foreach (XmlNode node in rawResultNode.ChildNodes)
          {
            var nodeLocalName = node.LocalName;

            if (databaseColumnDefinitionsByName.TryGetValue
                  (nodeLocalName, out var columns))
            {
              sparseArray[columns.Position] = ConvertToCorrectDataType(stt, xso, columns, node.InnerText);
            }
            else
            {
              DraritixTrace.WriteLine(stt, xso,
                $"Missing definition for field '{nodeLocalName}' in td data set of '{sourceObjectQualifiedName}'.",
                "itgentfr099", partitionCode: request.PartitionCode,
                objectQualifiedName: objectDefinition.GetFullQualifiedName(stt, xso, execStep));
            }
          }

          // Computed columns run after the XML mapping, so their GetValue can read the partly
          // filled sparseArray. Columns without a delegate are skipped here because they were
          // already mapped from XML.
          foreach (var col in responseColumns.PostProcessFields)
          {
            if (col.GetValue == null)
            {
              continue;
            }

            var processFieldName = (string)null;

            try
            {
              // No node or field name is supplied here, so GetValue receives null for both.
              XmlNode overriddenNode = null;
              var additionalInfo = request.AdditionalInfo;

              sparseArray[col.Position] = col.GetValue(
                stt,
                xso,
                execStep,
                overriddenNode,
                objectDefinition,
                processFieldName,
                additionalInfo,
                sparseArray,
                responseColumns,
                col
              );
            }
            catch (Exception e)
            {
              e.Data.AddOrKeepUntyped(stt, xso, "draritix-twinfield-rows-process-getvalue-name", processFieldName, false);

              throw;
            }
          }

          // The row is compressed against the shared result-set objects before it is handed out.
          SharedResultSetObjects.CompressISparseArray(stt, xso, resultSetObjects, sparseArray);
        }
        catch (Exception e)
        {
          // The yield sits outside this try because C# does not allow yield return inside a try
          // that has a catch.
          e.Data.AddOrKeepUntyped(stt, xso, "draritix-twinfield-post-query-url", serviceUrl, false);
          e.Data.AddOrKeepUntyped(stt, xso, "draritix-twinfield-post-query-topic", actionName, false);

          throw;
        }

        yield return sparseArray;
      }
    }
  }

  /// <summary>
  /// Produces up to three kinds of tuples for each year/period group in key order: one per fixed
  /// code, a "%" wildcard with Period long.MinValue for years after 2003, and one per summary whose
  /// primary code's ODSCode category equals objectName, giving that code's GLDimensionTypeCode
  /// value. Output stops once 60 groups have been emitted, and groups with a period above 50 are
  /// skipped.
  /// </summary>
  private IEnumerable<(string Code, string Year, long Period)> GetDimYearCodesMissing(
    GlobalState stt,
    ExecutionOptions xso,
    IEnumerable<FinancialPeriodSummary> fps,
    string objectName
  )
  {
    const string OrphanFinancialCodes = "S95/S96/T";
    // The cap counts groups, not tuples, because periodCount increases once per group.
    const long MaximumPeriodsToObtain = 60;

    var missingYearPeriods = new List<FinancialPeriodSummary>();

    var periodCount = 0L;

    // The key concatenates year and period as text and is sorted as text. For example, year 2023
    // with period 1 gives "20231", and year 2023 with period 10 gives "202310".
    foreach (var group in
             fps
               .OrEmptyWhenNull()
               .GroupBy(a => $"{a.FinancialYear}{a.FinancialPeriod}")
               .OrderBy(a => a.Key)
               .ToList()
            )
    {
      if (periodCount >= MaximumPeriodsToObtain)
      {
        // Cut off the remaining years.
        //
        yield break;
      }

      // When FinancialYear or FinancialPeriod is null, it falls back to the year or month of
      // FinancialMonth_Year, which is then assumed to be present. The smallest value in the group
      // is used.
      var year = (int) group.Min(a => a.FinancialYear ?? a.FinancialMonth_Year!.Year);
      var period = (int)group.Min(a => a.FinancialPeriod ?? a.FinancialMonth_Year!.Month);

      // A skipped group does not increase periodCount, so it does not count toward the cap.
      if (period > 50)
      {
        // Empty period where the highest period to report is 50.
        //
        continue;
      }

      // Splitting on "/" gives the three codes "S95", "S96" and "T", each emitted with the group's
      // year and period.
      foreach (var code in
               OrphanFinancialCodes
                 .Split("/")
                )
      {
        if (periodCount >= MaximumPeriodsToObtain)
        {
          // Cut off the remaining years.
          //
          yield break;
        }

        yield return (Code: code, Year: year.ToString(), Period: period);
      }

      // The wildcard tuple is emitted without a cap check, right after the fixed codes.
      if (year > 2003)
      {
        // No maximum period defined.
        //
        yield return (Code: "%", Year: year.ToString(), Period: long.MinValue);
      }

      // The list is materialised before iterating, and PrimaryCode is assumed non-null for every
      // summary in the group.
      foreach (var code in
               group
                 .Where(
                   a=>
                     a.PrimaryCode!.ValueOfCategory(stt, FinancialDimensionCategory.ODSCode) == objectName
                     )
                 .Select(
                   a=>
                     a.PrimaryCode!)
                 .ToList()
              )
      {
        if (periodCount >= MaximumPeriodsToObtain)
        {
          // Cut off the remaining years.
          //
          yield break;
        }

        yield return (Code: code.ValueOfCategory(stt, FinancialDimensionCategory.GLDimensionTypeCode)!,
          Year: year.ToString(), Period: period);
      }

      // Reached only for groups that were not skipped, so each group that emits tuples counts once
      // toward the 60-group limit.
      periodCount++;
    }
  }
}
