using System;
using System.Collections.Generic;
using System.Linq;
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
  public string PostSoap(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sessionIOAction, string url, string partitionCode, string action, ParameterList parameters, ObjectDefinition objectDefinition, QueryObject queryObject, CacheSettings cacheSettings, string contentType)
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
        envelope.Append(SecurityElement.Escape(Convert.ToString(parameter.Value, System.Globalization.CultureInfo.InvariantCulture)));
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

    var answer = HttpWorker.Post(owner, executionOptions, sqlExecutionStep, this, sessionIOAction, url, headers, Encoding.UTF8.GetBytes(postText), postText, cacheSettings, objectDefinition, queryObject, false, parameters, out _, out _, acceptMimeType: isSoap12 ? "application/soap+xml" : "text/xml", contentType: contentType, partitionCode: partitionCode, throwExceptionOnNonSuccessfulStatusCode: false);

    var soapError = ExtractSoapErrorFromText(owner, executionOptions, answer, partitionCode, webRequestStartUtc);

    if (soapError != null)
    {
      if (soapError.IsHandled)
      {
        throw new DraritixSqlException(owner, executionOptions, soapError.FaultCode, soapError.FaultMessage, partitionCode: partitionCode);
      }

      throw GetSoapErrorFromFaultDetail(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, soapError.FaultCode, string.IsNullOrEmpty(soapError.FaultDetail) ? soapError.FaultMessage : soapError.FaultDetail);
    }

    return answer;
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
