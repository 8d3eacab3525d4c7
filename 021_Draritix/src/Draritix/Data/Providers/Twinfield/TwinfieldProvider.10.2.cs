/*
 * Reads one type of Twinfield dimension for a partition, and lists sample queries. GetDimensions
 * wraps a small XML read request, zlib-compressed and Base64-encoded, in a ProcessXmlCompressed
 * SOAP body and sends it through Post with a cache key. It then takes the Base64 payload out of
 * the SOAP reply, decodes it and decompresses it as a stream. Each dimension element is loaded on
 * its own and turned into sparse arrays by XmlUtility.ProcessDataNew, which the iterator yields as
 * they come. GetSampleQueries yields two fixed sample statements, then whatever
 * GetAdditionalSampleQueries produces.
 */
using Draritix.Basics;
using Draritix.Cryptography;
using Draritix.Data.Binding.Twinfield;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Soap;
using Ionic.Zlib;
using Microsoft.OData.Edm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Draritix.Data.Providers.Twinfield
{
  /// <summary>
  /// Provides access to Twinfield.
  /// </summary>
  public partial class TwinfieldProvider
    : SoapWithOAuthProvider
  {
    /// <summary>
    /// Gets the available dimensions.
    /// </summary>
    /// <param name="pGlobalState">Draritix Virtual Database state.</param>
    /// <param name="pExecutionOption">Execution option information.</param>
    /// <param name="pSqlExecutionStep">Executed SQL statement.</param>
    /// <param name="pColumns">Columns collections to determine columns properties.</param>
    /// <param name="pServiceRequest">Service request definition.</param>
    /// <param name="pQueryObject">Table expression definition.</param>
    /// <param name="pParameterList">Prefix => values arrays.</param>
    /// <returns>Enumeration of sparse arrays for the object.</returns>
    internal IEnumerable<ISparseArray> GetDimensions(
      GlobalState pGlobalState,
      ExecutionOptions pExecutionOption,
      SqlExecutionStep pSqlExecutionStep,
      XmlObjectDefinition pXmlObjectDefinition,
      XmlDatabaseColumnDefinitionCollection pColumns,
      ServiceRequest pServiceRequest,
      QueryObject pQueryObject,
      ParameterList pParameterList)
    {
      // Because the method is an iterator, this check, the request and the parsing all run only
      // when the caller starts enumerating, not when GetDimensions is called.
      if (pXmlObjectDefinition == null)
      {
        throw new DraritixSystemException(
          pGlobalState,
          pExecutionOption,
          "itgentfr223",
          "Missing object definition.");
      }

      // The qualified name is used in the trace message and attached to any exception raised in
      // the try block.
      var fullQualifiedName = pXmlObjectDefinition.GetFullQualifiedName(pGlobalState, pExecutionOption, pSqlExecutionStep);

      var topic = pXmlObjectDefinition.Topic;

      var pageNumber = 0;

      // The page number is shown plus one, so this first trace reports page 1 with a fixed size of
      // 1,000.
      DraritixTrace.WriteLine(pGlobalState, pExecutionOption, $"Reading page {pageNumber+1} (size {1_000:N0}) of {fullQualifiedName} for partition {pServiceRequest.PartitionCode}.", "itgentfr172", pObjectName: fullQualifiedName, pDatabaseName: pServiceRequest.PartitionCode);

      pageNumber = 0;

      // These are declared outside the try block so the catch can attach whichever values were set
      // before the failure; a null means that step was not reached.
      string strXmlRequestUncompressed = null;
      int? nrXmlRequestCompressed = null;
      int? nrXmlResponseCompressed = null;
      string strRawResponse = null;
      byte[] xmlResponseBytes;

      try
      {
        SecurityElement.Escape(pServiceRequest.PartitionCode);
        SecurityElement.Escape(pXmlObjectDefinition.Topic);

        // The dimtype element takes the object's Topic as it stands.
        strXmlRequestUncompressed = $@"
            <read {cluster}>
              <type>dimensions</type>
              <dimtype>{topic}</dimtype>
            </read>
        ";

        var byScrambled = Encoding.UTF8.GetBytes(strXmlRequestUncompressed);

        byte[] byCompressed;

        using (var memoryStream = new MemoryStream(byScrambled.Length))
        {
          // The inner using must end before ToArray: disposing the ZlibStream writes the remaining
          // compressed data and the trailer. ToArray still works on a MemoryStream that has been
          // closed.
          using (var zlibStream = new ZlibStream(memoryStream, CompressionMode.Compress))
          {
            zlibStream.Write(byScrambled, 0, byScrambled.Length);
          }

          byCompressed = memoryStream.ToArray();
        }

        // The capacity is only a starting size. Base64 turns every 3 bytes into 4 characters, so
        // 300 compressed bytes become 400 characters, and the builder grows as needed.
        var requestBuilder = new StringBuilder(byCompressed.Length + 150);

        requestBuilder.AppendLine(@"<ProcessXmlCompressed xmlns=""http://www.twinfield.com/"">");
        requestBuilder.Append(@"  <xmlRequest>");
        // Base64 lets the binary zlib data sit as plain text inside the xmlRequest element.
        requestBuilder.Append(Convert.ToBase64String(byCompressed));
        requestBuilder.AppendLine("</xmlRequest>");
        requestBuilder.AppendLine(@"</ProcessXmlCompressed>");

        // Requests with the same topic and partition share this cache key. For example, topic DEB
        // and partition 001 give "type=dimensions, dimtype=DEB, office=001, code=DEB".
        var cacheUri   = $"type=dimensions, dimtype={topic}, office={pServiceRequest.PartitionCode}, code={pXmlObjectDefinition.Topic}";
        var cacheGroup = "dimensions";

        // The complete SOAP body is both the payload sent and the static cache expression handed
        // to Post.
        var cacheExpressionStatic = requestBuilder.ToString();

        // Starts from the predefined settings, with all caching enabled for at most 7 days, merged
        // with the execution options for the dynamic cache type.
        var cacheEffectiveCacheSettings  = PredefinedCacheSettings.AllEnabledMax7DaysSettings.ClonePredefinedAndMerge(pExecutionOption, CacheType.Dynamic);

        // No session credentials and no connection override are passed. The partition code,
        // parameter list, cache key and cache group are.
        var strCompressedResponse = Post(
          pGlobalState,
          pExecutionOption,
          pSqlExecutionStep,
          pServiceRequest.ServiceUrl,
          pXmlObjectDefinition.Topic,
          cacheExpressionStatic,
          pXmlObjectDefinition,
          pQueryObject,
          cacheEffectiveCacheSettings,
          /* globaal sessiecredentials */ null,
          /* wel evt. override van connection ID */ null,
          true,
          false, // mag sowieso alleen uit standaard database of via wallet.
          pServiceRequest.PartitionCode,
          null,
          pParameterList,
          cacheUri,
          cacheGroup);

        // An empty or null reply stops here, before any XML parsing.
        if (string.IsNullOrEmpty(strCompressedResponse))
        {
          throw new DraritixSystemException(
            pGlobalState,
            pExecutionOption,
            "itgentfr169",
            $"Could not retrieve XML response.");
        }

        var docRequest = new XmlDocument();

        SanitizeXmlToEnsureNoXmlTagExistsInRowsWhichBreaksParsing(
          pGlobalState,
          pExecutionOption,
          strCompressedResponse,
          true);

        // The whole SOAP envelope is parsed in memory; only the inner payload is streamed later.
        docRequest.LoadXml(strCompressedResponse);

        // XPath needs these prefixes bound to the namespace URIs. The soap prefix maps to the SOAP
        // 1.2 envelope namespace.
        var nsmgrRequest = new XmlNamespaceManager(docRequest.NameTable);
        nsmgrRequest.AddNamespace("soap", "http://www.w3.org/2003/05/soap-envelope");
        nsmgrRequest.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
        nsmgrRequest.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        nsmgrRequest.AddNamespace("tf", "http://www.twinfield.com/");

        // The element's InnerText holds the Base64 zlib payload. If the node is missing, the
        // null-conditional gives null and the check below throws.
        var responseCompressed = docRequest.SelectSingleNode(@"/soap:Envelope/soap:Body/tf:ProcessXmlCompressedResponse", nsmgrRequest)?.InnerText;

        if (string.IsNullOrEmpty(responseCompressed))
        {
          throw new DraritixSystemException(
            pGlobalState,
            pExecutionOption,
            "itgentfr170",
            @"Missing packed compressed XML payload at '/soap:Envelope/soap:Body/tf:ProcessXmlCompressedResponse'.");
        }

        // Holds the Base64 character count of the payload, for diagnostics in the catch.
        nrXmlResponseCompressed = responseCompressed.Length;

        // Invalid Base64 raises a FormatException, which the catch enriches and rethrows.
        xmlResponseBytes = Convert.FromBase64String(responseCompressed);

        // Holds the decoded byte count, which is still compressed data.
        nrXmlRequestCompressed = xmlResponseBytes.Length;

        // This string is used only for the diagnostic snippet in the catch.
        strRawResponse = Encoding.UTF8.GetString(xmlResponseBytes);
      }
      catch (Exception ex)
      {
        // Each value reached so far is attached to the exception's Data under a fixed key, with
        // null for steps that did not run.
        ex.Data.AddOrKeepUntyped(pGlobalState, pExecutionOption, "draritix-twinfield-get-rows-process-object-name", pXmlObjectDefinition?.GetFullQualifiedName(pGlobalState, pExecutionOption, pSqlExecutionStep));

        ex.Data.AddOrKeepUntyped(
          pGlobalState,
          pExecutionOption,
          "draritix-twinfield-get-rows-process-service-url",
          pServiceRequest?.ServiceUrl);

        ex.Data.AddOrKeepUntyped(
          pGlobalState,
          pExecutionOption,
          "draritix-twinfield-get-rows-process-second-request-body",
          strXmlRequestUncompressed);

        ex.Data.AddOrKeepUntyped(
          pGlobalState,
          pExecutionOption,
          "draritix-twinfield-get-rows-process-xml-zip-pack-length",
          nrXmlResponseCompressed);

        ex.Data.AddOrKeepUntyped(
          pGlobalState,
          pExecutionOption,
          "draritix-twinfield-get-rows-process-xml-zip-base64-length",
          nrXmlRequestCompressed);

        if (!string.IsNullOrEmpty(strRawResponse))
        {
          // De volledige response kan enorm groot zijn. We kappen daarom af na de eerste 512 tekens.

          ex.Data.AddOrKeepUntyped(
            pGlobalState,
            pExecutionOption,
            "draritix-twinfield-get-rows-process-data-response-xml",
            strRawResponse.CutOutWithEllipsis(512));
        }

        // A bare throw rethrows the same exception with its original stack trace and the added
        // Data entries.
        throw;
      }

      var columnsNotInXml = pColumns
        .Fields
        .Where(c => c.SourceType == FieldSourceType.ColumnNotInXml)
        .ToDictionarySafe(
          pGlobalState,
          pExecutionOption,
          c => c.ColumnName,
          c => c)
        ;

      // These using declarations stay alive across every yield and are disposed in reverse order
      // when enumeration ends or the enumerator is disposed. Decompression is streamed, so the
      // full decompressed XML is never held in one string.
      using var memoryStreamResponse = new MemoryStream(xmlResponseBytes);
      using var zlibStreamResponse = new ZlibStream(memoryStreamResponse, CompressionMode.Decompress);
      // All decompressed bytes pass through this wrapper before the XML reader sees them. It is
      // built from the instance's GlobalState and ConnectionId rather than the parameters.
      using var logTextStream = new LogTextStream(
        zlibStreamResponse,
        GlobalState,
        ConnectionId,
        this.Name,
        pXmlObjectDefinition.TableName,
        pServiceRequest.PartitionCode);
      using var xmlReader = new System.Xml.XmlTextReader(logTextStream);

      // With no resolver, the reader does not fetch external resources such as DTDs.
      xmlReader.XmlResolver = null;

      // ReadOuterXml already moves the reader onto the node after the element. Calling Read again
      // would skip that node, for example a second adjacent dimension, so this flag makes the next
      // pass inspect the current node first.
      var advanceToNextNode = true;

      while (!xmlReader.EOF)
      {
        if (advanceToNextNode)
        {
          // At the end of input, Read returns false and sets EOF. NodeType is then None, which the
          // first case lets through.
          xmlReader.Read();
        }
        else
        {
          // Start doing reads again on successive loop iterations.
          advanceToNextNode = true;
        }

        switch (xmlReader.NodeType)
        {
          case XmlNodeType.None:
            break;
          case XmlNodeType.Element:
            // Only a dimensions container and its dimension children are accepted; any other
            // element name throws.
            switch (xmlReader.Name)
            {
              case "dimensions":
                break; // Container node.

              case "dimension":
                // Counts each dimension record read.
                pageNumber++;

                // Returns the element with all its children as a string and leaves the reader past
                // its end tag.
                var xml = xmlReader.ReadOuterXml();

                advanceToNextNode = false;

                // Each record gets its own document, so ProcessDataNew sees exactly one dimension
                // at a time.
                var docRecord = new XmlDocument();
                docRecord.LoadXml(xml);

                // One record may yield several sparse arrays. Each is passed on to the caller as
                // soon as it is produced.
                foreach (var sparseArray in XmlUtility.ProcessDataNew(
                             pGlobalState,
                             pExecutionOption,
                             pSqlExecutionStep,
                             this,
                             docRecord,
                             pXmlObjectDefinition.Topic,
                             pXmlObjectDefinition,
                             pColumns,
                             pServiceRequest.AdditionalInfo,
                             pTransientMessage: null,
                             pUseGenericNaming: false,
                             pXmlNamespaceManager: null,
                             true,
                             false))
                {
                  yield return sparseArray;
                }

                break;

              default:
                throw new DraritixSystemException(
                  pGlobalState,
                  pExecutionOption,
                  "itgentfr208",
                  $"Unexpected dimension XML element with name '{xmlReader.Name}' at line {xmlReader.LineNumber:N0}, position {xmlReader.LinePosition:N0}, depth {xmlReader.Depth}.");
            }
            break;

          // Text directly between elements is rejected rather than ignored.
          case XmlNodeType.Text:
            throw new DraritixSystemException(
              pGlobalState,
              pExecutionOption,
              "itgentfr207",
              $"Unexpected dimension XML node type '{xmlReader.NodeType}' at line {xmlReader.LineNumber:N0}, position {xmlReader.LinePosition:N0}, depth {xmlReader.Depth}.");

          // The closing dimensions tag is accepted. The break leaves only the switch, and the loop
          // keeps reading until EOF.
          case XmlNodeType.EndElement:
            if (xmlReader.Name == "dimensions")
            {
              break; // Container node.
            }

            throw new DraritixSystemException(
              pGlobalState,
              pExecutionOption,
              "itgentfr210",
              $"Unexpected end of dimension XML element with name '{xmlReader.Name}' at line {xmlReader.LineNumber:N0}, position {xmlReader.LinePosition:N0}, depth {xmlReader.Depth}.");

          case XmlNodeType.XmlDeclaration:
            break;

          // Attribute and any node type not listed above end in this exception.
          case XmlNodeType.Attribute:
          default:
            throw new DraritixSystemException(
              pGlobalState,
              pExecutionOption,
              "itgentfr209",
              $"Unexpected dimension XML node type '{xmlReader.NodeType}' at line {xmlReader.LineNumber:N0}, position {xmlReader.LinePosition:N0}, depth {xmlReader.Depth}.");
        }
      }
    }

    /// <summary>
    /// Samples general ledger details for a partition.
    /// </summary>
    /// <param name="pGlobalState">Draritix Virtual Database state.</param>
    /// <param name="pExecutionOption">Subset of the execution options specific for this execution context.</param>
    /// <param name="pExecutionStep">Currently executed step, nullable for global messages.</param>
    /// <param name="pMaxRows">Maximum number of rows for the sample queries.</param>
    /// <returns>Enumeration of SQL expressions to retrieve sample data.</returns>
    public IEnumerable<string> GetSampleQueries(
      GlobalState pGlobalState,
      ExecutionOptions pExecutionOption,
      SqlExecutionStep pExecutionStep,
      long? pMaxRows)
    {
      // The first sample reads general ledger details from the Twinfield schema, limited by the
      // caller's row limit.
      yield return
        ConstructSampleSqlStatement(
          pGlobalState,
          pExecutionOption,
          pExecutionStep,
          MainCatalog,
          "Twinfield",
          ObjectGeneralLedgerDetails,
          pTransientMessage: null,
          pMaxRows,
          "{res:fenladex_tfd_sample_query_general_ledger_details}",
          "https://docs.example/2017R2/twinfield-data-model/webhelp/twinfield-connector-twinfield-generalledgerdetailsv3.html");

      // The second sample always uses a limit of 100 rows, whatever pMaxRows is.
      yield return
        ConstructSampleSqlStatement(
          pGlobalState,
          pExecutionOption,
          pExecutionStep,
          MainCatalog,
          "Views",
          "GeneralLedgerAccountMappingAccounts",
          pTransientMessage: null,
          100,
          "{res:fenladex_tfd_sample_query_account_mappings}",
          "https://docs.example/2017R2/twinfield-data-model/webhelp/twinfield-connector-twinfield-generalledgeraccountmappingaccountsbyhierarchycode.html");

      // Additional samples follow the two fixed ones and are yielded one by one as the caller
      // enumerates.
      foreach (var sampleQuery in GetAdditionalSampleQueries(
        pGlobalState,
        pExecutionOption,
        pExecutionStep,
        pMaxRows))
      {
        yield return sampleQuery;
      }
    }
  }
}
