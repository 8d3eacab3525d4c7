using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.OData;

// The plain GET, GET of bytes and XML loading of JsonProviderFromHttpBase, as the older ODataProvider
// (ODataProvider.8.cs, ODataProvider.4.2.cs, left out of the build) holds them.
public abstract partial class JsonProviderFromHttpBase
{
  /// <summary>
  /// Execute a GET against the configured provider.
  /// </summary>
  /// <param name="owner">Owner of the communication.</param>
  /// <param name="executionOptions">Execution options to consider.</param>
  /// <param name="sqlExecutionStep">Step requiring this information for execution.</param>
  /// <param name="relativeUrl">URL to GET, will be added to the base URL.</param>
  /// <param name="objectDefinition">Meta data for the object to GET.</param>
  /// <param name="queryObject">Query object behind this request.</param>
  /// <param name="mimeType">MIME type of the request.</param>
  /// <param name="partitionCode">The code to show for a stall when no session could be acquired.</param>
  /// <param name="cacheSettings">Cache setting to consider during the GET-request.</param>
  /// <param name="executionStatistics">Statistics about this request.</param>
  /// <param name="allowRetry">Allow retry when a temporary connection loss was detected. Set this to false on the session manager to prevent an infinite loop.</param>
  /// <param name="preventRetryOnAuthenticationFailure">When true, first prevent a new retrieve of the current session and when false allow that to retry the authentication.</param>
  /// <param name="callSafeNameOverrule">When set, this name is used for partitioning rather than the fully qualified name from <paramref name="objectDefinition"/>.</param>
  /// <param name="dataContainerIdOverrule">When set, overrules the data container identifier to GET from, rather than the standard one. The slater is typically used during creation to prevent creating a new provider.</param>
  /// <param name="dataContainerAliasOverrule">When set, overrules the data container alias to GET from, rather than the standard one. The slater is typically used during creation to prevent creating a new provider.</param>
  /// <param name="throwExceptionOnNonSuccessfulStatusCode">When true, throw an exception is thrown when receiving a HTTP status code which is not in the range 200-299 (i.e. an error); when false, no exception is thrown on an HTTP status code in the range 300-500 (i.e to allow processing for 401, which is not a problem for the dictionary) and an exception is thrown for 500 or lower.</param>
  /// <param name="publicQueryParameters">When set, the URL parameters specified for the public API; no optimizations are possible then.</param>
  /// <param name="authenticate">When false, no HTTP API authentication is performed.</param>
  /// <param name="headers">Alternative headers to use for this API-call.</param>
  /// <returns>The response of the host.</returns>
  protected String Get(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string relativeUrl,
    string mimeType,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string partitionCode,
    CacheSettings cacheSettings,
    bool allowRetry,
    bool preventRetryOnAuthenticationFailure,
    ParameterList parameters,
    out ExecutionStatistics executionStatistics,
    string callSafeNameOverrule = null,
    string dataContainerIdOverrule = null,
    string dataContainerAliasOverrule = null,
    bool throwExceptionOnNonSuccessfulStatusCode = true,
    string publicQueryParameters = null,
    bool authenticate = true,
    Dictionary<String, String> headers = null)
  {
    // The error processing instructions from GetInternal are discarded, so callers get only the
    // raw body and the statistics.
    ODataErrorProcessingInstructions
      oDataErrorProcessingInstructions;

    // There is no retry on malformed content here, and throwExceptionOnNonSuccessfulStatusCode is
    // passed on as given, defaulting to true.
    return
      HttpWorker
        .GetInternal(
          owner,
          executionOptions,
          sqlExecutionStep,
          this,
          relativeUrl,
          headers,
          mimeType,
          objectDefinition,
          queryObject,
          partitionCode,
          cacheSettings,
          callSafeNameOverrule,
          allowRetry,
          preventRetryOnAuthenticationFailure,
          parameters,
          dataContainerIdOverrule,
          dataContainerAliasOverrule,
          throwExceptionOnNonSuccessfulStatusCode,
          out executionStatistics,
          out oDataErrorProcessingInstructions,
          publicQueryParameters,
          authenticate);
  }

  /// <summary>
  /// Execute a GET against the configured provider.
  /// </summary>
  /// <param name="owner">Owner of the communication.</param>
  /// <param name="executionOptions">Execution options to consider.</param>
  /// <param name="sqlExecutionStep">Step requiring this information for execution.</param>
  /// <param name="relativeUrl">URL to GET, will be added to the base URL.</param>
  /// <param name="objectDefinition">Meta data for the object to GET.</param>
  /// <param name="queryObject">Query object behind this request.</param>
  /// <param name="mimeType">MIME type of the request.</param>
  /// <param name="partitionCode">The code to show for a stall when no session could be acquired.</param>
  /// <param name="cacheSettings">Cache setting to consider during the GET-request.</param>
  /// <param name="authenticate">When false, no HTTP API authentication is performed.</param>
  /// <param name="executionStatistics">Statistics about this request.</param>
  /// <param name="allowRetry">Allow retry when a temporary connection loss was detected. Set this to false on the session manager to prevent an infinite loop.</param>
  /// <param name="preventRetryOnAuthenticationFailure">When true, first prevent a new retrieve of the current session and when false allow that to retry the authentication.</param>
  /// <param name="callSafeNameOverrule">When set, this name is used for partitioning rather than the fully qualified name from <paramref name="objectDefinition"/>.</param>
  /// <param name="throwExceptionOnNonSuccessfulStatusCode">When true, throw an exception when an HTTP status code is returned which is not in the range 200-299 (i.e. an error) and when false then do not throw an exception on an HTTP status code in the range 300-500 (i.e to allow processing for 401, which is not a problem for the dictionary) and also throw an exception for 500 or lower.</param>
  /// <param name="timeoutMs">Defines the timeout for the HTTP request; <code>null</code> if not to be used.</param>
  /// <param name="publicQueryParameters">When set, the URL parameters specified for the public API; no optimizations are possible then.</param>
  /// <returns>Empty byte array or contents of the resource.</returns>
  protected byte[] GetBytes(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string relativeUrl,
    ObjectDefinition objectDefinition,
    QueryObject queryObject,
    string mimeType,
    string partitionCode,
    CacheSettings cacheSettings,
    bool authenticate,
    bool allowRetry,
    bool preventRetryOnAuthenticationFailure,
    string callSafeNameOverrule,
    ParameterList parameters,
    bool throwExceptionOnNonSuccessfulStatusCode,
    Int32? timeoutMs,
    out ExecutionStatistics executionStatistics,
    string publicQueryParameters = null)
    =>
      HttpWorker
        .GetBytesInternal(
          owner,
          executionOptions,
          sqlExecutionStep,
          this,
          relativeUrl,
          mimeType,
          objectDefinition,
          queryObject,
          partitionCode,
          cacheSettings,
          callSafeNameOverrule,
          authenticate,
          allowRetry,
          preventRetryOnAuthenticationFailure,
          parameters,
          throwExceptionOnNonSuccessfulStatusCode,
          timeoutMs,
          out executionStatistics,
          null);

  /// <summary>
  /// Loads the XML text into a document, checking characters as the provider's settings say.
  /// </summary>
  private XmlDocument LoadXml(GlobalState owner, ExecutionOptions executionOptions, string xml)
  {
      var xmlDocument = new XmlDocument();

      // The strict path is used only when both checks are on. If either is off, a reader with
      // character checking disabled is used.
      if (CheckXmlOnInvalidCharacterReferences && CheckXmlOnInvalidCharacters)
      {
          xmlDocument.LoadXml(xml);
      }
      else
      {
          // With CheckCharacters off, character references such as &#x1; are accepted instead of
          // failing the load.
          var xmlReaderSettings = new XmlReaderSettings() { CheckCharacters = false };

          if (!CheckXmlOnInvalidCharacters)
          {
              // The vertical tab (U+000B) is not allowed in XML 1.0 even with checking off, so
              // it is turned into a newline before loading.
              xml = xml
                    .Replace('\u000B', '\n');
          }

          using var stringReader = new StringReader(xml);

          using var reader
              = XmlReader.Create(stringReader, xmlReaderSettings);

          // MoveToContent skips the XML declaration, comments and whitespace, so Load starts at
          // the root element.
          reader.MoveToContent();

          xmlDocument.Load(reader);
      }

      return xmlDocument;
  }
}
