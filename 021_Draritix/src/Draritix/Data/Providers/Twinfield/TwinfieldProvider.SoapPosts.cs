/*
 * Sends SOAP requests to Twinfield and checks the XML that comes back. Each of the three post
 * methods wraps its body in a SOAP envelope that holds a header marker. BuildSoapHeader then swaps
 * the marker for a header with the current OAuth access token and company code, and the result is
 * encoded as UTF-8 without a byte order mark and handed to Post with a checksum. When a post fails
 * and TryRecoverExpiredSession recognizes an expired session, the method logs in again through
 * SoapLogin, rebuilds header and bytes, and retries; any exception that leaves a post method gets
 * the post details in Exception.Data and is rethrown. AppendParameters turns a parameter list into
 * body elements, and ValidateXmlResponse rejects HTML error pages, missing preambles and cut-off
 * envelopes.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Soap;
using System;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Text;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Provider for accessing Twinfield 1 with SOAP.
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
{
  /// <summary>
  /// Decides whether a failed post means the Twinfield session or token has expired. It returns
  /// true only when the inner exception is a ValidationException whose message holds the
  /// session-expired or token-invalid code inside &lt;code&gt; tags, or whose MessageCode is one of
  /// the four codes listed. A null exception gives false. It does no recovery itself; the caller
  /// has to log in again.
  /// </summary>
  private bool TryRecoverExpiredSession(GlobalState owner, ExecutionOptions executionOptions, Exception exception, string partitionCode, string label)
  {
    #region Argument check
    if (exception == null)
      return false;
    #endregion

    DraritixTrace.WriteLine(owner, executionOptions, "Checking exception to see if the SOAP session has expired.", "itgentfr109", LoggingLevel.Debug, parameter4: label, partitionCode: partitionCode);

    bool sessionExpired;

    // Only the inner exception is inspected, so a ValidationException thrown directly, with no
    // wrapping exception, gives false.
    if (exception.InnerException is ValidationException exceptionContained)
      if (exceptionContained.Message?.Contains($"<code>{TwinfieldMessageCode.SessionExpired}</code>") == true
        || exceptionContained.Message?.Contains($"<code>{TwinfieldMessageCode.TokenInvalid}</code>") == true
        || exceptionContained.MessageCode == "itgentfr089"
        || exceptionContained.MessageCode == "itgentfr088"
        || exceptionContained.MessageCode == "itgentfr093"
        || exceptionContained.MessageCode == "itgentfr094"
        )
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Found Twinfield OAuth session expired.", "itgentfr110", LoggingLevel.Warning, parameter4: label, partitionCode: partitionCode);

        sessionExpired = true;
      }
      else
        sessionExpired = false;
    else
      sessionExpired = false;

    if (!sessionExpired)
    {
      // Anything not recognized is logged as a warning with the outer exception's message. This
      // includes a ValidationException carrying other codes.
      DraritixTrace.WriteLine(owner, executionOptions, "SOAP exception does not indicate session expired. Message: " + exception.Message, "itgentfr111", LoggingLevel.Warning, parameter4: label, partitionCode: partitionCode);
    }

    return sessionExpired;
  }

  /// <summary>
  /// Posts a SOAP body that the caller built (requestXml, inserted as it stands) and returns the
  /// raw response text. The given partitionCode goes into the header as the company code. Unlike
  /// the other two posts, there is no fallback to the first partition code.
  /// </summary>
  private string PostSoapProcessXml(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sessionIOAction, string serviceUrl, string topic, string requestXml, ObjectDefinition objectDefinition,
    QueryObject queryObject, CacheSettings cacheSettings, out ExecutionStatistics executionStatistics, string mimeType = "application/soap+xml, text/xml;q=0.9", string? contentType = null, bool authenticate = true, bool preventRetry = false,
    string? partitionCode = null, string? method = null, ParameterList? parameters = null, string? action = null, string? actionDetail = null)
  {
    #region Argument check
    // This check sits before the try block, so its exception leaves without the post details that
    // the catch below adds.
    if (objectDefinition == null)
      throw new DraritixSystemException(owner, executionOptions, "itgentfr225", "Missing object definition.");
    #endregion

    // Used only to label the session-expiry log entries written by TryRecoverExpiredSession.
    string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

    string? actionWithParameters = null;
    string? request = null;
    executionStatistics = null;

    try
    {
      StringBuilder requestBuilder = new StringBuilder(256);

      requestBuilder.AppendLine(xmlPreamble);
      requestBuilder.AppendLine(soapEnvelopeOpening);
      // HeaderMarker is a placeholder that BuildSoapHeader replaces with the real header. This
      // lets the same body be reused while only the token part changes between attempts.
      requestBuilder.AppendLine(HeaderMarker);

      requestBuilder.AppendLine("  <soap:Body>");
      requestBuilder.AppendLine(requestXml);
      requestBuilder.AppendLine("  </soap:Body>");

      requestBuilder.AppendLine(soapEnvelopeClosing);

      request = requestBuilder.ToString();

      bool succeeded = false;
      int attempt = 0;
      string? response = null;

      // The header and its bytes are built before the loop and built again after each new login,
      // so every attempt posts the current token with the same checksum.
      string requestWithHeader = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, request, partitionCode, false);

      var requestBytes = EncodingUtility.Utf8NoBom.GetBytes(requestWithHeader);

      // The checksum is taken from the body XML alone, not from the header, so a new token after a
      // login leaves it unchanged.
      string? checksum = AppendWriteVersion(Encryption.DetermineChecksum(owner, executionOptions, requestXml));

      // A failed attempt either ends the method with the exception or leads to a login and another
      // try. The catch filter lets the exception pass once attempt has reached PageSize or when
      // the failure is not a session expiry. With a PageSize of 3, the third failure is thrown on
      // without another login.
      do
      {
        try
        {
          // Incremented before the post, so the filter sees 1 after the first failure.
          attempt++;

          response =
            Post(owner, executionOptions, sqlExecutionStep, sessionIOAction, serviceUrl, null, requestBytes, objectDefinition, cacheSettings, checksum, out executionStatistics,
              mimeType, contentType, authenticate, preventRetry, partitionCode, method, null,
              parameters, action
              );

          succeeded = true;
        }
        catch (Exception optException) when (attempt < PageSize && TryRecoverExpiredSession(owner, executionOptions, optException, partitionCode, fullQualifiedName))
        {
          // Force reauthentication; preventing infinite loop when reauthentication does not work.
          if (!SoapLogin(owner, executionOptions, nameof(PostSoapProcessXml), false, attempt, out bool _, out string _, out string _))
            throw;

          // The rebuilt header carries the token from the fresh login. BuildSoapHeader may itself
          // reauthenticate again if that token is already inside its pre-expiry window.
          requestWithHeader = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, request, partitionCode, false);
          requestBytes = EncodingUtility.Utf8NoBom.GetBytes(requestWithHeader);
        }
      }
      while (!succeeded);

      // Written only after a post has succeeded. A failed post never reaches this line.
      DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {response?.Length:N0} characters on topic '{topic}' for partition '{partitionCode}'.",
        "itgentfr112", LoggingLevel.Debug, null, topic, null, response?.Length, null, null,
        null, partitionCode);

      return response;
    }
    catch (Exception ex)
    {
      // Any exception from building, posting, logging in or the retry loop ends up here. These
      // keys attach the post context to the exception's Data, and the bare throw below keeps the
      // original stack trace.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-url", serviceUrl);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-topic", topic);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-mime-type", mimeType);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-content-type", contentType);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-authenticate", authenticate);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-prevent-retry", preventRetry);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-method", method);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-action-with-parameters", actionWithParameters);
      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, partitionCode, objectDefinition, queryObject, parameters);
      throw;
    }
  }

  /// <summary>
  /// Loads data through a Twinfield Load request whose body is built from the parameter list. The
  /// header's company code is the given partitionCode when the object definition is
  /// partition-specific, and otherwise the first partition code from GetFirstPartitionCode.
  /// </summary>
  private string PostSoapHierarchy(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sessionIOAction, string serviceUrl,
    string topic, ParameterList parameters, ObjectDefinition objectDefinition, QueryObject queryObject, CacheSettings cacheSettings,
    out ExecutionStatistics executionStatistics, string mimeType = "application/soap+xml, text/xml;q=0.9", string? contentType = null, bool authenticate = true, bool preventRetry = false,
    string? partitionCode = null, string? method = null, string? action = null, string? actionDetail = null)
  {
    #region Argument check
    if (objectDefinition == null)
      throw new DraritixSystemException(owner, executionOptions, "itgentfr226", "Missing object definition.");
    #endregion

    string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

    string? actionWithParameters = null;
    string? request = null;
    string? selectedPartitionCode = null;
    executionStatistics = null;

    try
    {
      StringBuilder actionBuilder = new StringBuilder(action);
      StringBuilder requestBuilder = new StringBuilder(256);

      requestBuilder.AppendLine(xmlPreamble);
      requestBuilder.AppendLine(soapEnvelopeOpening);
      requestBuilder.AppendLine(HeaderMarker);

      requestBuilder.AppendLine("  <soap:Body>");
      requestBuilder.AppendLine("    <Load xmlns=\"http://www.twinfield.com/\">");

      // Null or empty values become nil elements; see AppendParameters.
      AppendParameters(owner, executionOptions, parameters, requestBuilder, actionBuilder);

      requestBuilder.AppendLine("    </Load>");
      requestBuilder.AppendLine("  </soap:Body>");

      requestBuilder.AppendLine(soapEnvelopeClosing);

      request = requestBuilder.ToString();

      bool succeeded = false;
      int attempt = 0;
      string? response = null;

      // The body does not depend on the company code; only the header built next does, so the
      // choice can come after the body.
      if (objectDefinition.IsPartitionSpecific)
        selectedPartitionCode = partitionCode;
      else
        selectedPartitionCode = GetFirstPartitionCode(owner, executionOptions, sqlExecutionStep);

      string requestWithHeader = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, request, selectedPartitionCode, false);

      var requestBytes = EncodingUtility.Utf8NoBom.GetBytes(requestWithHeader);

      // Here the checksum comes from the parameter list's text rather than from the XML. With no
      // parameters, AppendWriteVersion receives null.
      string? checksum = AppendWriteVersion(parameters != null ? Encryption.DetermineChecksum(owner, executionOptions, parameters.ToString()) : null);

      // Same retry rule as in PostSoapProcessXml. The condition is tested before the first post,
      // and a loop that never succeeds ends only through an exception.
      while (!succeeded)
      {
        try
        {
          attempt++;

          response =
            Post(owner, executionOptions, sqlExecutionStep, sessionIOAction, serviceUrl, null, requestBytes, objectDefinition, cacheSettings, checksum, out executionStatistics,
              mimeType, contentType, authenticate, preventRetry, selectedPartitionCode, method, null, parameters, action
              );

          succeeded = true;
        }
        catch (Exception ex1) when (attempt < PageSize && TryRecoverExpiredSession(owner, executionOptions, ex1, selectedPartitionCode, fullQualifiedName))
        {
          // Force reauthentication; preventing infinite loop when reauthentication does not work.
          if (!SoapLogin(owner, executionOptions, nameof(PostSoapHierarchy), false, attempt, out bool _, out string _, out string _))
            throw;

          requestWithHeader = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, request, selectedPartitionCode, false);
          requestBytes = EncodingUtility.Utf8NoBom.GetBytes(requestWithHeader);
        }
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {response?.Length:N0} characters on topic '{topic}' for partition '{selectedPartitionCode}'.",
        "itgentfr120", LoggingLevel.Debug, null, topic, null, response?.Length, null, null,
        null, selectedPartitionCode);

      return response;
    }
    catch (Exception ex)
    {
      // Same context as in PostSoapProcessXml, under hierarchy-specific keys and with the
      // partition code that was actually used in the header.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-url", serviceUrl);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-topic", topic);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-mime-type", mimeType);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-content-type", contentType);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-authenticate", authenticate);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-prevent-retry", preventRetry);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-method", method);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-hierarchy-action-with-parameters", actionWithParameters);
      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, selectedPartitionCode, objectDefinition, queryObject, parameters);
      throw;
    }
  }

  /// <summary>
  /// Posts a request whose body element is named by the object definition's SoapAction, with the
  /// parameters as child elements. For a partition-specific definition, the partition code is first
  /// added as a parameter; when no matching filter field exists, it appears only in the header.
  /// </summary>
  private string PostSoapDeclarations(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string sessionIOAction, string serviceUrl,
    string topic, ParameterList parameters, SoapObjectDefinition objectDefinition, QueryObject queryObject, CacheSettings cacheSettings,
    out ExecutionStatistics executionStatistics, string mimeType = "application/soap+xml, text/xml;q=0.9", string? contentType = null, bool authenticate = true, bool preventRetry = false,
    string? partitionCode = null, string? method = null, string? action = null, string? actionDetail = null)
  {
    #region Argument check
    if (objectDefinition == null)
      throw new DraritixSystemException(owner, executionOptions, "itgentfr241", "Missing object definition.");
    #endregion

    string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

    string? actionWithParameters = null;
    string? request = null;
    string? selectedPartitionCode = null;
    executionStatistics = null;

    try
    {
      // Just to make sure.
      parameters ??= new ParameterList();

      // The parameter name comes from the first server-side filter field whose name equals
      // CompanyCode or OfficeColumn.
      if (objectDefinition.IsPartitionSpecific)
      {
        // How to find the right parameter.
        if (objectDefinition.ServerSideFilterFields != null)
        {
          // FirstOrDefault gives null when no field matches, and the empty check below then skips
          // the add. If partitionCode is null, the added parameter later becomes a nil element.
          var partitionParameterName = objectDefinition.ServerSideFilterFields.Select(field => field.Name).FirstOrDefault(name => name == CompanyCode || name == OfficeColumn);

          // The entry is added to the list object that was passed in. It therefore also counts in
          // the checksum, the post and the exception details, and a caller's list holds it
          // afterwards.
          if (!string.IsNullOrEmpty(partitionParameterName))
            parameters.Add(owner, executionOptions, partitionParameterName, "string", partitionCode);
        }
      }

      StringBuilder actionBuilder = new StringBuilder(action);
      StringBuilder requestBuilder = new StringBuilder(256);

      requestBuilder.AppendLine(xmlPreamble);
      requestBuilder.AppendLine(soapEnvelopeOpening);
      requestBuilder.AppendLine(HeaderMarker);

      requestBuilder.AppendLine("  <soap:Body>");
      // SoapAction is used as the element name as it stands, both here and in the closing tag.
      requestBuilder.AppendLine($"    <{objectDefinition.SoapAction} xmlns=\"http://www.twinfield.com/\">");

      AppendParameters(owner, executionOptions, parameters, requestBuilder, actionBuilder);

      requestBuilder.AppendLine($"    </{objectDefinition.SoapAction}>");
      requestBuilder.AppendLine("  </soap:Body>");

      requestBuilder.AppendLine(soapEnvelopeClosing);

      request = requestBuilder.ToString();

      bool succeeded = false;
      int attempt = 0;
      string? response = null;

      if (objectDefinition.IsPartitionSpecific)
        selectedPartitionCode = partitionCode;
      else
        selectedPartitionCode = GetFirstPartitionCode(owner, executionOptions, sqlExecutionStep);

      string requestWithHeader = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, request, selectedPartitionCode, false);

      var requestBytes = EncodingUtility.Utf8NoBom.GetBytes(requestWithHeader);

      string? checksum = AppendWriteVersion(parameters != null ? Encryption.DetermineChecksum(owner, executionOptions, parameters.ToString()) : null);

      // The try/catch is the whole loop body, with the same retry rule as the other two posts.
      while (!succeeded)
        try
        {
          attempt++;

          response =
            Post(owner, executionOptions, sqlExecutionStep, sessionIOAction, serviceUrl, null, requestBytes, objectDefinition, cacheSettings, checksum, out executionStatistics, mimeType, contentType, authenticate, preventRetry,
              selectedPartitionCode, method, null, parameters, action
              );

          succeeded = true;
        }
        catch (Exception ex1) when (attempt < PageSize && TryRecoverExpiredSession(owner, executionOptions, ex1, selectedPartitionCode, fullQualifiedName))
        {
          // Force reauthentication; preventing infinite loop when reauthentication does not work.
          if (!SoapLogin(owner, executionOptions, nameof(PostSoapDeclarations), false, attempt, out bool _, out string _, out string _))
            throw;

          requestWithHeader = BuildSoapHeader(owner, executionOptions, sqlExecutionStep, request, selectedPartitionCode, false);
          requestBytes = EncodingUtility.Utf8NoBom.GetBytes(requestWithHeader);
        }

      DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {response?.Length:N0} characters on topic '{topic}' for partition '{selectedPartitionCode}'.",
        "itgentfr239", LoggingLevel.Debug, null, topic, null, response?.Length, null, null,
        null, selectedPartitionCode);

      return response;
    }
    catch (Exception ex)
    {
      // Same context as the other posts, under declaration-specific keys, including any partition
      // parameter added above.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-url", serviceUrl);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-topic", topic);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-mime-type", mimeType);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-content-type", contentType);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-authenticate", authenticate);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-prevent-retry", preventRetry);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-method", method);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-post-declarations-action-with-parameters", actionWithParameters);
      AddPartitionPropertiesToException(owner, executionOptions, sqlExecutionStep, ex, selectedPartitionCode, objectDefinition, queryObject, parameters);
      throw;
    }
  }

  /// <summary>
  /// Writes one XML element per parameter into xmlBuilder. For each non-empty one, it also appends
  /// Name=Value to actionBuilder, separated by ", ". A null list writes nothing.
  /// </summary>
  private void AppendParameters(GlobalState owner, ExecutionOptions executionOptions, ParameterList parameterList, StringBuilder xmlBuilder, StringBuilder actionBuilder)
  {
    if (parameterList != null)
    {
      foreach (var parameter in parameterList)
      {
        string valueText;

        // Values other than DateTime and bool are escaped as XML text, for example "A&B" becomes
        // "A&amp;B". Parameter names go into the element as written.
        if (parameter.Value is DateTime dt)
        {
          valueText = HttpHelper.ConvertToRfc3339DateTimeLocal(dt);
        }
        else if (parameter.Value is bool b)
        {
          valueText = b ? "true" : "false";
        }
        else
          valueText = SecurityElement.Escape(parameter.Value?.ToString());

        // Null values, empty strings and values whose ToString is empty become self-closing nil
        // elements and are left out of actionBuilder. A false bool still writes "false".
        if (string.IsNullOrEmpty(valueText))
          xmlBuilder.AppendLine($"<{parameter.Name} xsi:nil=\"true\" />");
        else
        {
          xmlBuilder.AppendLine($"<{parameter.Name}>{valueText}</{parameter.Name}>");
          // The action text uses the raw value, not the escaped one. A value A&B for a parameter
          // office gives A&amp;B in the XML but office=A&B here.
          actionBuilder.AppendSeparated($"{parameter.Name}={parameter.Value}", ", ");
        }
      }
    }
  }

  /// <summary>
  /// Returns request with HeaderMarker replaced by a SOAP header that carries the access token and,
  /// when selectedCompanyCode is not empty, the company code. Before that, it refreshes a token
  /// that is inside its pre-expiry window and rejects one that is already past ExpiresUtc.
  /// useAuthentication chooses the Authentication element over the plain Header element; the posts
  /// here pass false.
  /// </summary>
  private string BuildSoapHeader(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string request, string? selectedCompanyCode,
    bool useAuthentication)
  {
    OAuthToken token = GetOAuthToken(owner, executionOptions);

    if (token == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr275", "OAuth token missing.");
    }

    string header;

    if (token.ExpiresUtc != null)
    {
      // The window is ax_ clamped to the range 30 to 3600 seconds: 10 gives 30, 7200 gives 3600,
      // and 300 stays 300. With 300 and an expiry at 10:00:00 UTC, any call after 09:55:00 tries
      // to reauthenticate.
      int preExpirySeconds = Math.Min(Math.Max(ax_, 30), 3600);
      DateTime refreshMoment = token.ExpiresUtc.Value.AddSeconds(-preExpirySeconds);

      // If Reauthenticate returns false, the old token is kept and the expiry check below decides
      // whether it can still be used.
      if (DateTime.UtcNow > refreshMoment)
        if (Reauthenticate(owner, executionOptions, sqlExecutionStep))
        {
          var newToken = GetOAuthToken(owner, executionOptions);

          if (newToken == null)
            throw new DraritixSystemException(owner, executionOptions, "itgentfr532", "Missing OAuth token after reauthentication.");

          token = newToken;

          DraritixTrace.WriteLine(owner, executionOptions, $"Acquire new token. The current OAuth token was set to expire at {token.ExpiresUtc}. A pre-expiry limit was used of {preExpirySeconds:N0} seconds.",
            "itgentfr113",
            LoggingLevel.Debug,
            partitionCode: selectedCompanyCode
          );
        }
    }

    // A token without ExpiresUtc never fails this check, because comparing a null DateTime? gives
    // false. A token that could not be refreshed but has not yet expired is still used.
    if (token.ExpiresUtc < DateTime.UtcNow)
      throw new DraritixSystemException(owner, executionOptions, "itgentfr094", "The Twinfield access token has expired.");

    if (useAuthentication)
    {
      if (!string.IsNullOrEmpty(selectedCompanyCode))
        header =
          $"""
          <soap:Header>
            <Authentication xmlns="http://www.twinfield.com/" xmlns:shared="http://schemas.datacontract.org/2004/07/Twinfield.WebServices.Shared">
              <shared:AccessToken>{token.TokenValue}</shared:AccessToken>
              <shared:CompanyCode>{selectedCompanyCode}</shared:CompanyCode>
            </Authentication>
          </soap:Header>
          """;
      else
        header =
          $"""
          <soap:Header>
            <Authentication xmlns="http://www.twinfield.com/">
              <twin1:AccessToken>{token.TokenValue}</twin1:AccessToken>
            </Authentication>
          </soap:Header>
          """;
    }
    else
    {
      if (!string.IsNullOrEmpty(selectedCompanyCode))
        header =
          $"""
          <soap:Header>
            <Header xmlns="http://www.twinfield.com/">
              <CompanyCode>{selectedCompanyCode}</CompanyCode>
              <AccessToken>{token.TokenValue}</AccessToken>
            </Header>
          </soap:Header>
          """;
      else
        header =
          $"""
          <soap:Header>
            <Header xmlns="http://www.twinfield.com/">
              <AccessToken>{token.TokenValue}</AccessToken>
            </Header>
          </soap:Header>
          """;
    }

    // Replace swaps every occurrence of HeaderMarker. The requests built above contain it once,
    // right after the envelope opening.
    return request.Replace(HeaderMarker, header);
  }

  /// <summary>
  /// Throws when a response is not usable XML. An HTML page with an error div becomes a user-facing
  /// DraritixSqlException carrying the div's text; a missing '&lt;?xml' preamble fails only when
  /// requirePreamble is set; a SOAP envelope that is opened but not closed counts as a cut-off
  /// answer. Null or empty input passes with no checks.
  /// </summary>
  private void ValidateXmlResponse(GlobalState owner, ExecutionOptions executionOptions, string xml, bool requirePreamble)
  {
    if (string.IsNullOrEmpty(xml))
      return;

    try
    {
      // HTML without a preamble takes this branch even when requirePreamble is set. Without a
      // matching error div, it then reaches only the envelope check below.
      if (!xml.StartsWith("<?xml"))
        if (xml.StartsWith("<!DOCTYPE html><html>"))
        {
          if (xml.Contains("<div class=\"error\">"))
          {
            // With Singleline, the greedy leading .* makes this capture the text of the last error
            // div, up to its first closing div tag, and drop everything else. Example: '...<div
            // class="error">Access denied</div>...' gives 'Access denied'.
            var message = System.Text.RegularExpressions.Regex.Replace(xml, ".*<div class=\"error\">(.*?)</div>.*", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);

            // An unchanged string means the pattern did not match, for instance when the error div
            // is never closed. In that case no exception is raised here and the checks continue.
            if (message != xml)
              throw new DraritixSqlException(owner, executionOptions, "itgentfr053",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr053_user_message_par1").FormatSafe(message),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr053_hint"));
          }
        }
        else if (requirePreamble)
        {
          int length = xml.Length;
          // Responses longer than 128 characters are shortened with CutOutWithEllipsis(128) for
          // the hint; the hint still reports the full length.
          string? xmlStart = length > 128 ? xml.CutOutWithEllipsis(128) : xml;
          throw new DraritixSystemException(owner, executionOptions, "itgentfr039", "XML must start with the XML preamble '<?xml'.", $"Replace the start '{xmlStart}' of the XML with {length:N0} characters by a proper preamble.");
        }

      // Only the first 512 characters are searched for Envelope, and the end is checked after
      // trimming trailing white space. A response ending in '</soap:Envelope>' plus a newline
      // passes. One that stops inside '<soap:Body>' throws itgentfr590.
      var start = xml.AsSpan(0, Math.Min(xml.Length, 512));
      var trimmed = xml.AsSpan().TrimEnd();

      if (start.Contains("Envelope".AsSpan(), StringComparison.Ordinal) && !trimmed.EndsWith("Envelope>".AsSpan(), StringComparison.Ordinal))
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgentfr590",
          $"The answer of Twinfield ends after {xml.Length:N0} characters, before its SOAP envelope is closed.",
          "The answer was cut off on its way from Twinfield. Run the statement again; when it keeps failing, look at the network between this machine and Twinfield."
        );
    }
    catch (Exception ex)
    {
      // The full XML is attached to every exception raised in this method, including its own,
      // before it is rethrown.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-check-xml", xml);
      throw;
    }
  }

}
