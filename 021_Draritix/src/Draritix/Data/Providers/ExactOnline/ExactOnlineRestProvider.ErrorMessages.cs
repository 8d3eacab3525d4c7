/*
 * Translates an error response from the Exact Online REST API into
 * ODataErrorProcessingInstructions that carry an OData3Error and the flags IsRecoverable,
 * IsIgnorable and IsApiOverload. A set of checks on the raw body, the HTTP status and the
 * WWW-Authenticate header runs first, and the first one that matches builds and returns its own
 * error. If none matches, the base OData provider parses the response. Its result is then adjusted
 * by matching the parsed message against fixed texts and the _trivialMappings and
 * _trivialMappingsSimpleContains lookups. Every mapped result is written to DraritixTrace before
 * it is returned.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// ExactOnline database provider with OAUTH.
///
/// https://support.exactonline.com/community/s/knowledge-base#All-All-DNO-Content-apicalllimit
/// https://start.exactonline.nl/docs/HlpRestAPIResources.aspx?SourceAction=10,
/// </summary>
public partial class ExactOnlineRestProvider
    : ODataV2WithOAuthProviderBase,
        IDocumentManagement
{
  /// <summary>
  /// The checks run in a fixed order and each returns at once, so a new rule placed above an
  /// existing one takes priority over it. The method returns null only when the base parser yields
  /// nothing and the body is not the XML Forbidden document checked near the end.
  /// </summary>
  public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
    GlobalState                  owner,
    ExecutionOptions             executionOptions,
    SqlExecutionStep             sqlExecutionStep,
    string                       responseText,
    ObjectDefinition             objectDefinition,
    QueryObject                  queryObject,
    string                       partitionCode,
    HttpWebResponsePayload       httpWebResponse,
    ParameterList                parameters,
    string                       url,
    DateTime                     occurredUtc)
  {
    // Declared without a value because every branch assigns it exactly once before returning or
    // post-processing it.
    ODataErrorProcessingInstructions oDataErrorProcessingInstructions;

    // The status comes from HttpHelper and is used by the body checks and the post-processing,
    // while the 401 branch further down reads httpWebResponse.StatusCode directly.
    var httpStatusCode = HttpHelper.GetHttpGetWebResponseStatusCode(owner, executionOptions, httpWebResponse);
    // This is null when objectDefinition is null, and is then passed on as null to every error and
    // trace call.
    var qualifiedName  = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

    // Matches only when the body contains both the "Object moved" title and the access-denied page
    // path. The empty check stops a null body reaching Contains.
    if (!string.IsNullOrEmpty(responseText)
        && responseText.Contains("<title>Object moved</title>")
        && responseText.Contains("/docs/SysAccessDenied.aspx")
       )
    {
      // Here the translated hint is passed as the hint, and url fills the argument where the
      // Service unavailable branch passes an error id.
      var oData3Error =
        new OData3Error(
          owner,
          executionOptions,
          "itgeneor219",
          Translations
            .GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_eor219_user_message"
            ),
          null,
          Translations
            .GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_eor219_hint"
            ),
          url,
          occurredUtc,
          Name,
          qualifiedName,
          partitionCode
        );

      // The only branch whose ignorability follows the IgnoreDocumentDownloadErrors setting. Every
      // other early branch keeps the constructor defaults.
      oDataErrorProcessingInstructions =
        new ODataErrorProcessingInstructions(oData3Error)
        {
          IsIgnorable = IgnoreDocumentDownloadErrors
        };

      // The trace passes the body through CutOutWithEllipsis with 512, and the branch-specific
      // code lets log readers tell which rule fired.
      DraritixTrace
        .WriteLine(
          owner,
          executionOptions,
          $"Mapped Exact Online error to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
          "itgeneor678",
          LoggingLevel.Info,
          null,
          url,
          null,
          null,
          null,
          Name,
          qualifiedName,
          partitionCode,
          DataContainerAlias
        );

      return
        oDataErrorProcessingInstructions;
    }

    // This is an exact equality that includes the trailing CRLF, so "Unsupported method\n" or
    // extra text does not match and falls through to the later checks.
    if (responseText == "Unsupported method\r\n" && httpStatusCode == HttpStatusCode.ServiceUnavailable)
    {
      var oData3Error =
        new OData3Error(
          owner,
          executionOptions,
          "itgeneor625",
          Translations
            .GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_eor625_user_message"
            ),
          null,
          null,
          url,
          occurredUtc,
          Name,
          qualifiedName,
          partitionCode
        );

      // No flags are set, so whether this error is retried or ignored depends on the defaults of
      // ODataErrorProcessingInstructions.
      oDataErrorProcessingInstructions =
        new ODataErrorProcessingInstructions(oData3Error);

      DraritixTrace
        .WriteLine(
          owner,
          executionOptions,
          $"Mapped Exact Online error to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
          "itgeneor677",
          LoggingLevel.Info,
          null,
          url,
          null,
          null,
          null,
          Name,
          qualifiedName,
          partitionCode,
          DataContainerAlias
        );

      return
        oDataErrorProcessingInstructions;
    }

    // The "== true" comparison treats a null body as no match. Both the sentence and status 500
    // are required.
    if (responseText?.Contains("A problem has occurred. The cause of this issue will be investigated as soon as possible.") == true
        && httpStatusCode == HttpStatusCode.InternalServerError
       )
    {
      var oData3Error =
        new OData3Error(
          owner,
          executionOptions,
          "itgeneor895",
          Translations
            .GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_eor646_user_message"
            ),
          null,
          Translations
            .GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_eor646_hint"
            ),
          url,
          occurredUtc,
          Name,
          qualifiedName,
          partitionCode
        );

      // Marked recoverable, so callers that honour the flag may retry the request.
      oDataErrorProcessingInstructions =
        new ODataErrorProcessingInstructions(oData3Error)
        {
          IsRecoverable = true
        };

      DraritixTrace
        .WriteLine(
          owner,
          executionOptions,
          $"Mapped Exact Online error to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
          "itgeneor676",
          LoggingLevel.Info,
          null,
          url,
          null,
          null,
          null,
          Name,
          qualifiedName,
          partitionCode,
          DataContainerAlias
        );

      return
        oDataErrorProcessingInstructions;
    }

    // The literal includes "\n" and two-space indentation, so it matches only a body laid out
    // exactly that way. The same JSON with CRLF or other spacing skips this branch and reaches the
    // base parser.
    if (responseText?.Contains("{\n  \"error\": \"Service unavailable\",\n  \"errorId\": \"") == true
        && httpStatusCode == HttpStatusCode.ServiceUnavailable
       )
    {
      ExactOnlineAkamaiError exactOnlineAkamaiError;

      // The body was matched only by its prefix, so it may not deserialize. Any exception leaves
      // the error id null instead of aborting the error mapping.
      try
      {
        exactOnlineAkamaiError =
          JsonConvert.DeserializeObject<ExactOnlineAkamaiError>
          (
            responseText,
            BasicJsonUtility.DefaultJsonSerializerSettings
          );
      }
      catch (Exception)
      {
        // A null error object makes ErrorId below evaluate to null through the null-conditional
        // access.
        exactOnlineAkamaiError = null;
      }

      // The error id, possibly null, takes the argument position that the other branches fill with
      // url.
      var oData3Error =
        new OData3Error(
          owner,
          executionOptions,
          "itgeneor647",
          Translations
            .GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_eor647_user_message"
            ),
          null,
          Translations
            .GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_eor647_hint"
            ),
          exactOnlineAkamaiError?.ErrorId,
          occurredUtc,
          Name,
          qualifiedName,
          partitionCode
        );

      oDataErrorProcessingInstructions =
        new ODataErrorProcessingInstructions(oData3Error);

      DraritixTrace
        .WriteLine(
          owner,
          executionOptions,
          $"Mapped Exact Online error to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
          "itgeneor675",
          LoggingLevel.Info,
          null,
          url,
          null,
          null,
          null,
          Name,
          qualifiedName,
          partitionCode,
          DataContainerAlias
        );

      return
        oDataErrorProcessingInstructions;
    }

    // Reached only when none of the body checks matched. With no response object, the method goes
    // straight to the base parser.
    if (httpWebResponse != null)
    {
      if (httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
      {
        // An Unauthorized response without a "Bearer error" WWW-Authenticate header skips every
        // inner branch and falls through to the base parser.
        if (httpWebResponse.GetResponseHeader("WWW-Authenticate")?.Contains("Bearer error") ?? false)
        {
          // The header was just shown to be non-null by the Contains check, so the fallback text
          // is never used in practice.
          var wwwAuthenticate
            = httpWebResponse.GetResponseHeader("WWW-Authenticate") ?? "can not occur";

          // With invalid_token present, three specific sub-causes are tested in order, and a
          // generic invalid_token error follows if none matches.
          if (wwwAuthenticate.Contains("invalid_token"))
          {
            // The header is compared in URL-encoded form with %20 for spaces, so a plain-text
            // "Signed data extraction has failed" does not match.
            if (wwwAuthenticate.Contains("Signed%20data%20extraction%20has%20failed"))
            {
              var oData3Error =
                new OData3Error(
                  owner,
                  executionOptions,
                  "itgeneor821",
                  Translations
                    .GetTranslationOfKey
                    (
                      owner,
                      executionOptions,
                      "fenladex_sql_eor821_msg"
                    ),
                  null,
                  null,
                  null,
                  occurredUtc,
                  Name,
                  qualifiedName,
                  partitionCode
                );

              oDataErrorProcessingInstructions =
                new ODataErrorProcessingInstructions(oData3Error);

              DraritixTrace
                .WriteLine(
                  owner,
                  executionOptions,
                  $"Mapped Exact Online error with failing signed data extraction and WWW-Authenticate '{wwwAuthenticate}' to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
                  "itgeneor822",
                  LoggingLevel.Info,
                  null,
                  url,
                  null,
                  null,
                  null,
                  Name,
                  qualifiedName,
                  partitionCode,
                  DataContainerAlias
                );

              return
                oDataErrorProcessingInstructions;
            }

            // Unlike its neighbours, this phrase is compared with literal spaces rather than %20.
            if (wwwAuthenticate.Contains("The access token expired"))
            {
              var oData3Error =
                new OData3Error(
                  owner,
                  executionOptions,
                  "itgeneor823",
                  Translations
                    .GetTranslationOfKey
                    (
                      owner,
                      executionOptions,
                      "fenladex_sql_eor823_msg"
                    ),
                  null,
                  null,
                  null,
                  occurredUtc,
                  Name,
                  qualifiedName,
                  partitionCode
                );

              oDataErrorProcessingInstructions =
                new ODataErrorProcessingInstructions(oData3Error);

              DraritixTrace
                .WriteLine(
                  owner,
                  executionOptions,
                  $"Mapped Exact Online error for expired access token and WWW-Authenticate '{wwwAuthenticate}' to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
                  "itgeneor824",
                  LoggingLevel.Info,
                  null,
                  url,
                  null,
                  null,
                  null,
                  Name,
                  qualifiedName,
                  partitionCode,
                  DataContainerAlias
                );

              return
                oDataErrorProcessingInstructions;
            }

            // This is a URL-encoded prefix only, so any expiry time that follows it still matches.
            if (wwwAuthenticate.Contains("The%20message%20expired%20at%20"))
            {
              var oData3Error =
                new OData3Error(
                  owner,
                  executionOptions,
                  "itgeneor825",
                  Translations
                    .GetTranslationOfKey
                    (
                      owner,
                      executionOptions,
                      "fenladex_sql_eor825_msg"
                    ),
                  null,
                  null,
                  null,
                  occurredUtc,
                  Name,
                  qualifiedName,
                  partitionCode
                );

              oDataErrorProcessingInstructions =
                new ODataErrorProcessingInstructions(oData3Error);

              DraritixTrace
                .WriteLine(
                  owner,
                  executionOptions,
                  $"Mapped Exact Online error for expired message and WWW-Authenticate '{wwwAuthenticate}' to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
                  "itgeneor826",
                  LoggingLevel.Info,
                  null,
                  url,
                  null,
                  null,
                  null,
                  Name,
                  qualifiedName,
                  partitionCode,
                  DataContainerAlias
                );

              return
                oDataErrorProcessingInstructions;
            }

            {
              // This unconditional block is the fallback for an invalid_token header whose cause
              // matched none of the three checks above. The whole header text is inserted into the
              // translated message through FormatSafe.
              var oData3Error =
                new OData3Error(
                  owner,
                  executionOptions,
                  "itgeneor819",
                  Translations
                    .GetTranslationOfKey
                    (
                      owner,
                      executionOptions,
                      "fenladex_sql_eor819_msg_par1"
                    )
                    .FormatSafe(wwwAuthenticate),
                  null,
                  null,
                  null,
                  occurredUtc,
                  Name,
                  qualifiedName,
                  partitionCode
                );

              oDataErrorProcessingInstructions =
                new ODataErrorProcessingInstructions(oData3Error);

              DraritixTrace
                .WriteLine(
                  owner,
                  executionOptions,
                  $"Mapped Exact Online error with invalid_token and WWW-Authenticate '{wwwAuthenticate}' to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
                  "itgeneor818",
                  LoggingLevel.Info,
                  null,
                  url,
                  null,
                  null,
                  null,
                  Name,
                  qualifiedName,
                  partitionCode,
                  DataContainerAlias
                );

              return
                oDataErrorProcessingInstructions;
            }
          }
          else
          {
            // A Bearer error other than invalid_token also gets the full header text inserted into
            // its message, under a separate error code.
            var oData3Error =
              new OData3Error(
                owner,
                executionOptions,
                "itgeneor820",
                Translations
                  .GetTranslationOfKey
                  (
                    owner,
                    executionOptions,
                    "fenladex_sql_eor820_msg_par1"
                  )
                  .FormatSafe(wwwAuthenticate),
                null,
                null,
                null,
                occurredUtc,
                Name,
                qualifiedName,
                partitionCode
              );

            oDataErrorProcessingInstructions =
              new ODataErrorProcessingInstructions(oData3Error);

            DraritixTrace
              .WriteLine(
                owner,
                executionOptions,
                $"Mapped Exact Online error with WWW-Authenticate '{wwwAuthenticate}' to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
                "itgeneor817",
                LoggingLevel.Info,
                null,
                url,
                null,
                null,
                null,
                Name,
                qualifiedName,
                partitionCode,
                DataContainerAlias
              );

            return
              oDataErrorProcessingInstructions;
          }
        }
      }
    }

    // The base OData parser handles every response not claimed above. Its result may be null, and
    // that case goes to the else branch at the end.
    oDataErrorProcessingInstructions =
      base.GetErrorFromResponseContent
      (
        owner,
        executionOptions,
        sqlExecutionStep,
        responseText,
        objectDefinition,
        queryObject,
        partitionCode,
        httpWebResponse,
        parameters,
        url,
        occurredUtc
      );

    // Any parsed error with status 500 becomes recoverable here. A message branch below can still
    // set IsRecoverable back to false; for example, the callback URL case at status 500 ends up
    // not recoverable.
    if (oDataErrorProcessingInstructions != null
        && httpStatusCode == HttpStatusCode.InternalServerError
       )
    {
      oDataErrorProcessingInstructions.IsRecoverable = true;
    }

    // All message-based remapping and the natural-key completion need a non-null result.
    if (oDataErrorProcessingInstructions != null)
    {
      // The check stops at Message and does not test Message.Value, so the empty-string test below
      // is still needed.
      if (oDataErrorProcessingInstructions.oData3Error?.Error?.Message != null)
      {
        var message =
          oDataErrorProcessingInstructions.oData3Error.Error.Message.Value;
        
        if (!string.IsNullOrEmpty(message))
        {
          DraritixTrace
            .WriteLine(
               owner
             , executionOptions
             , $"Analyze Exact Online error text: {message}"
             , "itgeneor542"
             , LoggingLevel.Debug
             , null
             , url
             , null
             , null
             , null
             , Name
             , qualifiedName
             , partitionCode
             , DataContainerAlias
            );

          // This runs before and independently of the mapping chain, so a later branch may set
          // IsIgnorable again. Only status 403 qualifies.
          if (httpStatusCode == HttpStatusCode.Forbidden
              && IsDivisionMessageTriggeringExceptionOnReadingOutsideIndexer(message)
             )
          {
            oDataErrorProcessingInstructions.IsIgnorable = false;
          }

          // The whole message is the key, so only an exact text match applies. The tuple holds an
          // error code, a translation key formatted with the partition label, and an optional
          // subject key appended after a space.
          if (_trivialMappings.TryGetValue(message, out var translationKeys))
          {
            var trivialTranslationCode    = translationKeys.Item1;
            var trivialTranslationKey     = translationKeys.Item2;
            var trivialTranslationSubject = translationKeys.Item3;

            PartitionInfo partitions;

            // Partitions are fetched only to turn partitionCode into a readable label. If the call
            // throws a ValidationException with code "itgeneor018", partitions stays null and the
            // raw code is used.
            try
            {
              (_, partitions) =
                GetPartitionsCached
                (
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  true,
                  false
                );
            }
            catch (ValidationException vex) when (vex.MessageCode == "itgeneor018")
            {
              // Authentication is required, care taken of in another location.
              //
              partitions = null;
            }

            // An empty code in the mapping leaves the base parser's code in place.
            if (!string.IsNullOrEmpty(trivialTranslationCode))
            {
              oDataErrorProcessingInstructions.oData3Error.Error.Code = trivialTranslationCode;
            }

            // If the translation key is empty, the original API message stays as the user-visible
            // text.
            if (!string.IsNullOrEmpty(trivialTranslationKey))
            {
              // Picks the label of the first partition whose Code equals partitionCode. For
              // partitionCode "123" with a partition labelled "Main", the text is formatted with
              // "Main". With no match or no partitions, "123" itself is used.
              var partition = partitions?.Partitions.Where(partition => partition.Code == partitionCode).Select(partition => partition.Label).FirstOrDefault() ?? partitionCode;

              var translation =
                Translations
                  .GetTranslationOfKey(
                     owner
                   , executionOptions
                   , trivialTranslationKey
                  )
                  .FormatSafe(
                     partition
                   );

              // The subject is only appended to a translation that already exists, so a subject
              // without a key has no effect in this branch.
              if (!string.IsNullOrEmpty(trivialTranslationSubject))
              {
                translation +=
                  " " +
                  Translations
                    .GetTranslationOfKey(
                       owner
                     , executionOptions
                     , trivialTranslationSubject
                    );
              }

              // This replaces the API text, so the "Analyze" trace above is the only place the
              // original message was recorded.
              oDataErrorProcessingInstructions.oData3Error.Error.Message.Value =
                translation;
            }

            // For these eight codes the partition-formatted text just set is replaced again by the
            // generic required-filter message and hint. All three flags are also forced to false,
            // whatever the 500 rule or the mapping set earlier.
            if (trivialTranslationCode == "itgeneor329"
                || trivialTranslationCode == "itgeneor330"
                || trivialTranslationCode == "itgeneor331"
                || trivialTranslationCode == "itgeneor332"
                || trivialTranslationCode == "itgeneor333"
                || trivialTranslationCode == "itgeneor334"
                || trivialTranslationCode == "itgeneor335"
                || trivialTranslationCode == "itgeneor336"
               )
            {
              // Computed again rather than reusing qualifiedName, but from the same call and
              // arguments.
              oDataErrorProcessingInstructions.oData3Error.Error.NaturalKey =
                objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

              oDataErrorProcessingInstructions.oData3Error.Error.Message.Value = Translations
                .GetTranslationOfKey(
                  owner,
                  executionOptions,
                  "fenladex_sql_required_filter_missing_user_message"
                );

              oDataErrorProcessingInstructions.oData3Error.Error.Documentation = Translations
                .GetTranslationOfKey(
                  owner,
                  executionOptions,
                  "fenladex_sql_required_filter_missing_hint"
                );

              oDataErrorProcessingInstructions.IsApiOverload = false;

              oDataErrorProcessingInstructions.IsRecoverable = false;
              oDataErrorProcessingInstructions.IsIgnorable   = false;
            }
          }
          else if (message
                    .Contains(@"A GET request for this endpoint must have a $filter parameter with one of the following fields in the url:")
                   && httpStatusCode == HttpStatusCode.BadRequest
                  )
          {
            // This branch is reached only when the message is not an exact key in
            // _trivialMappings, and only with status 400. Any message containing the
            // required-$filter sentence gets this fixed code.
            oDataErrorProcessingInstructions.oData3Error.Error.Code =
              "itgeneor328";

            oDataErrorProcessingInstructions.oData3Error.Error.NaturalKey =
              objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            oDataErrorProcessingInstructions.oData3Error.Error.Message.Value = Translations
              .GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_required_filter_missing_user_message"
              );

            // The original API message, which lists the accepted filter fields, is inserted into
            // the hint so the user can see which fields are allowed.
            oDataErrorProcessingInstructions.oData3Error.Error.Documentation = Translations
             .GetTranslationOfKey(
               owner,
               executionOptions,
               "fenladex_sql_required_filter_missing_hint_par1"
             )
             .FormatSafe(
               message
             );

            oDataErrorProcessingInstructions.IsApiOverload = false;

            oDataErrorProcessingInstructions.IsRecoverable = false;
            oDataErrorProcessingInstructions.IsIgnorable   = false;
          }
          else if (message
                    .Contains(@"Invalid: Callback URL endpoint domain, expected")
                   && httpStatusCode == HttpStatusCode.InternalServerError
                  )
          {
            // At status 500 this also overrides the IsRecoverable flag set earlier, making a
            // callback domain mismatch final.
            oDataErrorProcessingInstructions.oData3Error.Error.Code =
              "itgeneor801";

            oDataErrorProcessingInstructions.oData3Error.Error.NaturalKey =
              objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            oDataErrorProcessingInstructions.oData3Error.Error.Message.Value =
              message;

            // The raw API message is kept as the user text and the documentation is cleared, so no
            // translated hint is shown for this case.
            oDataErrorProcessingInstructions.oData3Error.Error.Documentation =
              null;

            oDataErrorProcessingInstructions.IsApiOverload = false;

            oDataErrorProcessingInstructions.IsRecoverable = false;
            oDataErrorProcessingInstructions.IsIgnorable   = false;
          }
          else if(message.Contains(_expectingAdditionalParametersMessageContains) 
                  && httpStatusCode == HttpStatusCode.BadRequest
                  )
          {
            // The match text is the _expectingAdditionalParametersMessageContains field, and only
            // status 400 qualifies. The message and hint are replaced with fixed translations.
            oDataErrorProcessingInstructions.oData3Error.Error.Code =
              "itgeneor874";

            oDataErrorProcessingInstructions.oData3Error.Error.NaturalKey =
              objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            oDataErrorProcessingInstructions.oData3Error.Error.Message.Value = Translations
              .GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_eol_eor874_msg"
              );

            oDataErrorProcessingInstructions.oData3Error.Error.Documentation = Translations
              .GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_eol_eor874_hint"
              );

            oDataErrorProcessingInstructions.IsApiOverload = false;

            oDataErrorProcessingInstructions.IsRecoverable = false;
            oDataErrorProcessingInstructions.IsIgnorable   = false;
          } 
          else if (_trivialMappingsSimpleContains.TryGetValue(message, out var translationKeysSimpleContains))
          {
            // Unlike the first mapping, no partition lookup or formatting happens here. The code,
            // key and subject are applied as given.
            var trivialTranslationCode    = translationKeysSimpleContains.Item1;

            if (!string.IsNullOrEmpty(trivialTranslationCode))
            {
              oDataErrorProcessingInstructions.oData3Error.Error.Code = trivialTranslationCode;
            }

            // The message is built from up to two translated parts. For example, a key and a
            // subject give "key-text subject-text", a subject alone gives just its text, and
            // neither leaves the API message unchanged.
            string? trivialTranslation = null;

            if (!string.IsNullOrEmpty(translationKeysSimpleContains.Item2))
            {
              trivialTranslation =
                 Translations
                   .GetTranslationOfKey(
                      owner
                    , executionOptions
                    , translationKeysSimpleContains.Item2
                   );
            }

            // Unlike the first mapping branch, a subject without a key still produces a message
            // here.
            if (!string.IsNullOrEmpty(translationKeysSimpleContains.Item3))
            {
              if (!string.IsNullOrEmpty(trivialTranslation))
              {
                trivialTranslation +=
                  " " +
                  Translations
                    .GetTranslationOfKey(
                       owner
                     , executionOptions
                     , translationKeysSimpleContains.Item3
                    );
              } 
              else
              {
                trivialTranslation =
                  Translations
                    .GetTranslationOfKey(
                       owner
                     , executionOptions
                     , translationKeysSimpleContains.Item3
                    );
              }
            }

            // This is skipped if both keys are empty or both translations come back empty, which
            // keeps the API text.
            if (!string.IsNullOrEmpty(trivialTranslation))
            {
              oDataErrorProcessingInstructions.oData3Error.Error.Message.Value =
                trivialTranslation;
            }
          }
          else if (!string.IsNullOrEmpty(message))
          {
            // No rule matched the message, so it is logged at Debug level and the base result is
            // returned with only the natural key completed.
            DraritixTrace
              .WriteLine(
                 owner
               , executionOptions
               , $"Non-specific Exact Online message '{message}'."
               , "itgeneor543"
               , LoggingLevel.Debug
               , null
               , url
               , null
               , null
               , null
               , Name
               , qualifiedName
               , partitionCode
               , DataContainerAlias
              );
          }
        }

        // This runs for every non-null result, matched or not, and adds the parameter list to the
        // error's natural key. When parameters is null, null is passed.
        oDataErrorProcessingInstructions.
          oData3Error.
          CompleteNaturalKey(
             parameters?.ToString
             (
               owner
             , executionOptions
             , true
             , false
             , false
             , 8
             , 240
             )
           );

        // Logged at Debug level, unlike the Info-level traces of the early branches, and with the
        // label of the whole instruction object rather than the error's.
        DraritixTrace
          .WriteLine(
            owner,
            executionOptions,
            $"Mapped Exact Online error to {oDataErrorProcessingInstructions.Label}, from {responseText?.CutOutWithEllipsis(512)}",
            "itgeneor674",
            LoggingLevel.Debug,
            null,
            url,
            null,
            null,
            null,
            Name,
            qualifiedName,
            partitionCode,
            DataContainerAlias
          );
      }
    }
    else
    {
      // Reached only when the base parser returned null. An XML body containing a Forbidden
      // message element is the one case mapped here.
      if (responseText?.StartsWith("<?xml ") == true
          && responseText?.Contains(">Forbidden</message>") == true
         )
      {
        var oData3Error =
          new OData3Error(
            owner,
            executionOptions,
            "itgeneor829",
            Translations
              .GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sql_eor829_msg"
              ),
            null,
            null,
            null,
            occurredUtc,
            Name,
            qualifiedName,
            partitionCode
          );

        oDataErrorProcessingInstructions =
          new ODataErrorProcessingInstructions(oData3Error);

        DraritixTrace
          .WriteLine(
            owner,
            executionOptions,
            $"Mapped Exact Online error with XML forbidden to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}",
            "itgeneor830",
            LoggingLevel.Info,
            null,
            url,
            null,
            null,
            null,
            Name,
            qualifiedName,
            partitionCode,
            DataContainerAlias
          );

        return
          oDataErrorProcessingInstructions;
      }

      // The remaining unhandled responses are only traced, with the body cut at 250 instead of
      // 512, and null is returned.
      if (string.IsNullOrEmpty(responseText))
      {
        DraritixTrace
          .WriteLine(
            owner,
            executionOptions,
            $"There is no specific handling for the empty error message.",
            "itgeneor839",
            LoggingLevel.Info,
            null,
            url,
            null,
            null,
            null,
            null,
            null,
            partitionCode
          );
      }
      else
      {
        DraritixTrace
          .WriteLine(
            owner,
            executionOptions,
            $"There is no specific handling for the error: {responseText?.CutOutWithEllipsis(250)}",
            "itgeneor645",
            LoggingLevel.Info,
            null,
            url,
            null,
            null,
            null,
            null,
            null,
            partitionCode
          );
      }
    }

    // On the else path this is still null, so callers must handle a null result for unrecognised
    // error bodies.
    return
      oDataErrorProcessingInstructions;
  }
}
