using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Soap;

/// <summary>
/// Base of the SOAP-based providers: posts a SOAP envelope for an operation of the service through the HTTP worker
/// and returns the answer; a SOAP fault in the answer becomes the error of the provider.
/// </summary>
public abstract partial class SoapProvider : XmlProviderFromHttpBase
{
  /// <summary>
  /// Envelope namespace of SOAP 1.1, sent with content type 'text/xml'.
  /// </summary>
  protected const string Soap11EnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

  /// <summary>
  /// Envelope namespace of SOAP 1.2, sent with content type 'application/soap+xml'.
  /// </summary>
  protected const string Soap12EnvelopeNamespace = "http://www.w3.org/2003/05/soap-envelope";

  protected SoapProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// Namespace of the operations of the service at <paramref name="serviceUrl"/>.
  /// </summary>
  public abstract string GetNamespaceUrl(GlobalState owner, ExecutionOptions executionOptions, string? serviceUrl);

  /// <summary>
  /// A SOAP fault arrives in the answer, not as an HTTP error of the worker: <see cref="PostSoap"/> reads it.
  /// </summary>
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string htmlText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
  {
    return null;
  }

  /// <summary>
  /// Posts the operation <paramref name="action"/> with the parameters as its child elements to <paramref name="url"/>
  /// and returns the SOAP message answered. A fault in the answer is raised as the error of the provider.
  /// </summary>
  /// <param name="contentType">'text/xml' for SOAP 1.1, 'application/soap+xml' for SOAP 1.2.</param>
  /// <param name="rawXmlParameterNames">Parameters whose values are XML, written as they are.</param>
  /// <param name="callSafeNameOverrule">Name of the call in the traces and caches in place of the object's.</param>
  public string PostSoap(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sessionIOAction, string url, string partitionCode, string action, ParameterList parameters, ObjectDefinition objectDefinition, QueryObject queryObject, CacheSettings cacheSettings, string contentType, ISet<string> rawXmlParameterNames = null, string callSafeNameOverrule = null)
  {
    var isSoap12 = contentType.StartsWith("application/soap+xml", StringComparison.OrdinalIgnoreCase);
    var apiNamespace = GetNamespaceUrl(owner, executionOptions, url);
    var soapAction = apiNamespace.TrimEnd('/') + "/" + action;

    var envelope = new StringBuilder(256);
    envelope.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    envelope.Append("<soap:Envelope xmlns:soap=\"").Append(isSoap12 ? Soap12EnvelopeNamespace : Soap11EnvelopeNamespace).Append("\"><soap:Body>");
    envelope.Append('<').Append(action).Append(" xmlns=\"").Append(SecurityElement.Escape(apiNamespace)).Append("\">");

    if (parameters != null)
    {
      foreach (var parameter in parameters)
      {
        envelope.Append('<').Append(parameter.Name).Append('>');
        var value = Convert.ToString(parameter.Value, System.Globalization.CultureInfo.InvariantCulture);
        envelope.Append(rawXmlParameterNames != null && rawXmlParameterNames.Contains(parameter.Name) ? value : SecurityElement.Escape(value));
        envelope.Append("</").Append(parameter.Name).Append('>');
      }
    }

    envelope.Append("</").Append(action).Append("></soap:Body></soap:Envelope>");

    // SOAP 1.2 carries the action in the content type, SOAP 1.1 in its own header.
    var headers = new Dictionary<string, string>();
    if (isSoap12)
    {
      contentType += "; action=\"" + soapAction + "\"";
    }
    else
    {
      headers["SOAPAction"] = "\"" + soapAction + "\"";
    }

    var webRequestStartUtc = DateTime.UtcNow;
    var postText = envelope.ToString();

    var answer = HttpWorker.Post(owner, executionOptions, sqlExecutionStep, this, sessionIOAction, url, headers, Encoding.UTF8.GetBytes(postText), postText, cacheSettings, objectDefinition, queryObject, false, parameters, out _, out _, acceptMimeType: isSoap12 ? "application/soap+xml" : "text/xml", contentType: contentType, partitionCode: partitionCode, callSafeNameOverrule: callSafeNameOverrule, throwExceptionOnNonSuccessfulStatusCode: false);

    var soapException = GetSoapErrorFromPlainHtml(owner, executionOptions, sqlExecutionStep, parameters, answer, null, objectDefinition, partitionCode, webRequestStartUtc, out var ignore, out _);

    if (soapException != null && !ignore)
    {
      throw soapException;
    }

    return answer;
  }

  /// <summary>
  /// Key of the partition code in the additional information of a request (<see cref="ServiceRequest.AdditionalInfo"/>).
  /// </summary>
  protected const string ADDITIONAL_INFO_PARTITION_ID = "partition-id";

  /// <summary>
  /// Whether the provider is reading its partitions, so that the reads it makes for them are not checked against them.
  /// </summary>
  protected bool IsRetrievingPartitions { get; set; }

  /// <summary>
  /// Name of the table under which an operation of the service is listed; the operation's own name unless the
  /// provider names it otherwise.
  /// </summary>
  protected virtual string GetTableName(string operationName) => operationName;

  /// <summary>
  /// Name of the schema under which an entity of the service is listed; none unless the provider names one.
  /// </summary>
  protected virtual string GetSchemaName(string entity) => null;

  /// <summary>
  /// Posts <paramref name="postData"/>, a SOAP message that the provider built, to <paramref name="serviceUrl"/> through
  /// the HTTP worker and returns the answer; <paramref name="checksum"/> tells posts apart in the caches. A fault in
  /// the answer is raised as the error of the provider (<see cref="GetSoapErrorFromPlainHtml"/>).
  /// </summary>
  /// <param name="requestParametersString">Text of the post for traces and errors, without secrets; null for none.</param>
  protected string Post(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sessionIOAction, string serviceUrl, Dictionary<string, string> headers, byte[] postData, ObjectDefinition objectDefinition, CacheSettings cacheSettings, string checksum, out ExecutionStatistics executionStatistics, string acceptMimeType = "text/xml", string contentType = null, bool authenticate = true, bool preventRetryOnAuthenticationFailure = false, string partitionCode = null, string method = null, string callSafeNameOverrule = null, ParameterList parameters = null, string requestParametersString = null)
  {
    var webRequestStartUtc = DateTime.UtcNow;

    var answer = HttpWorker.Post(owner, executionOptions, sqlExecutionStep, this, sessionIOAction, serviceUrl, headers ?? new Dictionary<string, string>(), postData, requestParametersString, cacheSettings, objectDefinition, null, false, parameters, out executionStatistics, out _, acceptMimeType: acceptMimeType, contentType: contentType ?? "text/xml; charset=utf-8", authenticate: authenticate, preventRetryOnAuthenticationFailure: preventRetryOnAuthenticationFailure, partitionCode: partitionCode, method: method, callSafeNameOverrule: callSafeNameOverrule, throwExceptionOnNonSuccessfulStatusCode: false, postDataCacheKey: checksum);

    var soapException = GetSoapErrorFromPlainHtml(owner, executionOptions, sqlExecutionStep, parameters, answer, null, objectDefinition, partitionCode, webRequestStartUtc, out var ignore, out _);

    if (soapException != null && !ignore)
    {
      throw soapException;
    }

    return answer;
  }

  /// <summary>
  /// The error that the answer <paramref name="htmlText"/> holds, or null: for a SOAP fault (<paramref name="soapError"/>)
  /// the provider's own error when a rule of the provider handled it, else the fault's (<see cref="GetSoapErrorFromFaultDetail"/>).
  /// <paramref name="ignore"/> tells the caller to go on with the answer.
  /// </summary>
  public virtual DraritixSqlException GetSoapErrorFromPlainHtml(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParameterList parameters, string htmlText, WebHeaderCollection responseHeaders, ObjectDefinition objectDefinition, string partitionCode, DateTime webRequestStartUtc, out bool ignore, out SoapError soapError)
  {
    ignore    = false;
    soapError = ExtractSoapErrorFromText(owner, executionOptions, htmlText, partitionCode, webRequestStartUtc);

    if (soapError == null)
    {
      return null;
    }

    if (soapError.IsHandled)
    {
      return new DraritixSqlException(owner, executionOptions, soapError.FaultCode, soapError.FaultMessage, partitionCode: partitionCode);
    }

    return GetSoapErrorFromFaultDetail(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, soapError.FaultCode, string.IsNullOrEmpty(soapError.FaultDetail) ? soapError.FaultMessage : soapError.FaultDetail);
  }

  /// <summary>
  /// The fault in the SOAP message <paramref name="text"/> (SOAP 1.1 or 1.2), or null when it holds none or is no XML.
  /// </summary>
  protected virtual SoapError ExtractSoapErrorFromText(GlobalState owner, ExecutionOptions executionOptions, string text, string partitionCode, DateTime webRequestStartUtc)
  {
    if (string.IsNullOrEmpty(text) || !text.TrimStart().StartsWith("<"))
    {
      return null;
    }

    var document = new XmlDocument();

    try
    {
      document.LoadXml(text);
    }
    catch (XmlException)
    {
      return null;
    }

    var fault = document.SelectSingleNode("/*[local-name() = 'Envelope']/*[local-name() = 'Body']/*[local-name() = 'Fault']");

    if (fault == null)
    {
      return null;
    }

    // SOAP 1.1: faultcode, faultstring, detail; SOAP 1.2: Code/Value, Reason/Text, Detail.
    return new SoapError
    {
      FaultCode          = (fault.SelectSingleNode("*[local-name() = 'faultcode']") ?? fault.SelectSingleNode("*[local-name() = 'Code']/*[local-name() = 'Value']"))?.InnerText.Trim()
    , FaultMessage       = (fault.SelectSingleNode("*[local-name() = 'faultstring']") ?? fault.SelectSingleNode("*[local-name() = 'Reason']/*[local-name() = 'Text']"))?.InnerText.Trim()
    , FaultDetail        = (fault.SelectSingleNode("*[local-name() = 'detail']") ?? fault.SelectSingleNode("*[local-name() = 'Detail']"))?.InnerXml.Trim()
    , WebRequestStartUtc = webRequestStartUtc
    };
  }

  /// <summary>
  /// The error for a fault that no rule of the provider handled: the fault code of the service with the detail as message.
  /// </summary>
  protected virtual DraritixSqlException GetSoapErrorFromFaultDetail(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition? objectDefinition, string? partitionCode, string? faultCode, string? faultDetail)
  {
    return new DraritixSqlException(owner, executionOptions, faultCode, faultDetail, partitionCode: partitionCode);
  }
}
