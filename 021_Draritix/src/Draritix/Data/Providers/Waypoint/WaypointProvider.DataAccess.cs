/*
 * Supplies the rows of tables that are not plain OData reads. Admin lists are read from a rows
 * member and paged by the Link header, while the Keyed tables are dispatched by name to readers
 * that either call the service (client sign-in, guidance per page, step statistics, replication
 * state) or build rows from connection state (the token information and the write log). Readers
 * take their table-function parameters through Parameter and RequiredParameter, send through
 * SendJson and map JSON members to columns by name. Sign computes the signature that the client
 * sign-in sends when only a secret is given.
 */
using App.Discretion;
using ArgumentAccess;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Microsoft.Net.Http.Headers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.Waypoint;

using JsonUtility = ArgumentAccess.JsonUtility;

/// <summary>
/// Data access of
/// Draritix Waypoint.
/// </summary>
public partial class WaypointProvider
   : ODataV4ProviderBase
{
   /// <summary>
   /// Reads the rows of the admin paths, which answer with their rows under 'rows' and page by the Link header.
   /// </summary>
   protected override (bool, string) ReadDataFromJsonToken(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      JsonValueRef token,
      ExecutionStatistics executionStatistics,
      string basePath,
      List<JsonWalkInfo> allFieldTypes,
      List<NamedArray> rows,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters,
      ref long rowsRetrieved,
      AdditionalResultInformation additionalResultInformation,
      string url,
      string partitionCode,
      HashSet<string> selectFields,
      string fullQualifiedNameOverrule,
      NamedArrayPool namedArrayPool
   )
   {
      // Only Global tables, the admin lists, are parsed here; a null token or any other table goes
      // to the base reader.
      if (
         token == null ||
         GetTable(objectDefinition)?.Owner != EndpointKind2.Global
      )
      {
         return
            base.ReadDataFromJsonToken(
               owner,
               executionOptions,
               sqlExecutionStep,
               token,
               executionStatistics,
               basePath,
               allFieldTypes,
               rows,
               objectDefinition,
               fields,
               queryObject,
               parameters,
               ref rowsRetrieved,
               additionalResultInformation,
               url,
               partitionCode,
               selectFields,
               fullQualifiedNameOverrule,
               namedArrayPool
            );
      }

      // The rows are the rows member of the answer.
      JsonValueRef results =
         token["rows"];

      // An answer without rows adds nothing, but a next link is still followed.
      if (results != null)
      {
         // The base extractor turns the array into rows; its count feeds the session I/O
         // statistics and rowsRetrieved.
         long collected =
            this.ExtractRowsFromJsonData(
               owner,
               executionOptions,
               sqlExecutionStep,
               objectDefinition,
               queryObject,
               parameters,
               rows,
               basePath,
               allFieldTypes,
               results,
               fields,
               additionalResultInformation,
               partitionCode,
               selectFields,
               url,
               fullQualifiedNameOverrule,
               namedArrayPool
            );

         this.IncreaseLogicalSessionIORows(
            owner,
            executionOptions,
            sqlExecutionStep,
            executionStatistics,
            collected
         );

         rowsRetrieved =
            rowsRetrieved + collected;
      }

      // The next page comes from the Link header of this answer, not from the body.
      string nextLink =
         GetNextLink(executionStatistics?.Headers);

      if (nextLink != null)
      {
         DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Follow the next page '" + nextLink + "' of a list of Draritix Waypoint.",
            "itgenwpd024",
            LoggingLevel.Debug
         );
      }

      // The first item tells the caller whether there is another page, the second gives its
      // address.
      return
         (
            nextLink != null,
            nextLink
         );
   }

   /// <summary>
   /// The next page of a paged response of the service of Draritix Waypoint, as the relation from RFC 8288.
   /// </summary>
   public static string GetNextLink(
      Dictionary<string, string> headers
   )
   {
      // No headers, or no Link header found ignoring case, means a single page.
      if (headers == null)
      {
         return null;
      }

      string header =
         headers.FirstOrDefault(
            h =>
               string.Equals(h.Key, "Link", StringComparison.OrdinalIgnoreCase)
         ).Value;

      if (string.IsNullOrEmpty(header))
      {
         return null;
      }

      // Each comma-separated entry is a target in angle brackets followed by parameters after
      // semicolons. Example: <p1>; rel="prev", <p2>; rel="next" returns p2.
      foreach (string link in (header ?? string.Empty).Split(','))
      {
         string[] parts = link.Split(';');

         string target =
            parts[0].Trim();

         // An entry whose target is not wrapped in angle brackets is skipped.
         if (
            !target.StartsWith("<", StringComparison.Ordinal) ||
            !target.EndsWith(">", StringComparison.Ordinal)
         )
         {
            continue;
         }

         // Spaces in a parameter are dropped and case is ignored, so rel = "NEXT" and rel=next
         // both match.
         if (
            parts.Skip(1).Any(
               p =>
                  p.Replace(" ", string.Empty).Equals("rel=\"next\"", StringComparison.OrdinalIgnoreCase) ||
                  p.Replace(" ", string.Empty).Equals("rel=next", StringComparison.OrdinalIgnoreCase)
            )
         )
         {
            // The brackets are cut off and the target returned as written, relative or absolute.
            return target.Substring(1, target.Length - 2);
         }
      }

      // Null when no entry has rel next, which ends paging.
      return null;
   }
   protected override IEnumerable<NamedArray> GetDataForAddedApplicationTables(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection allFields,
      string partitionCodeToQuery,
      QueryObject queryObject,
      ParameterList parameters,
      HashSet<string> selectFields,
      NamedArrayPool namedArrayPool,
      SparseArrayPool sparseArrayPool
   )
   {
      TableDefinition table =
         GetTable(objectDefinition);

      // Only Keyed tables are filled here; other tables, and objects of other drivers, go to the
      // base class.
      if (table == null || table.Owner != EndpointKind2.Keyed)
      {
         return
            base.GetDataForAddedApplicationTables(
               owner,
               executionOptions,
               sqlExecutionStep,
               objectDefinition,
               allFields,
               partitionCodeToQuery,
               queryObject,
               parameters,
               selectFields,
               namedArrayPool,
               sparseArrayPool
            );
      }

      // Dispatch is by table name; a Keyed table added to the list without a case here fails with
      // itgenwpd025 when read.
      switch (table.Name)
      {
         // The three Session tables are built from this connection's state without a request; the
         // other readers call the service.
         case "CurrentTokens":

            return
               this.GetCurrentTokens(
                  owner,
                  executionOptions,
                  namedArrayPool,
                  table
               );

         case "WriteBatches":

            return
               this.GetWriteBatches(
                  owner,
                  executionOptions,
                  namedArrayPool,
                  table
               );

         case "WriteRefusals":

            return
               this.GetWriteRefusals(
                  owner,
                  executionOptions,
                  namedArrayPool,
                  table
               );

         case "ClientSessionsByKey":

            return
               this.GetClientSessions(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  objectDefinition,
                  parameters,
                  namedArrayPool,
                  table
               );

         case "ClientExperiencesBySession":

            return
               this.GetClientExperiences(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  objectDefinition,
                  parameters,
                  namedArrayPool,
                  table
               );

         case "ExperienceStepStatisticsByCode":

            return
               this.GetExperienceStepStatistics(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  objectDefinition,
                  parameters,
                  namedArrayPool,
                  table
               );

         case "ReplicationStates":

            return
               this.GetSingleObject(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  objectDefinition,
                  parameters,
                  namedArrayPool,
                  table
               );

         default:

            throw
               new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenwpd025",
                  $"No reader for '{table.Schema}.{table.Name}'."
               );
      }
   }

   /// <summary>
   /// Reads a response of Draritix Waypoint that is one object rather than a list.
   /// </summary>
   /// <remarks>
   /// The state of the replication (path <c>api/v1/admin/replication</c>) is its last run, or nothing when none.
   /// </remarks>
   private IEnumerable<NamedArray> GetSingleObject(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition objectDefinition,
      ParameterList parameters,
      NamedArrayPool namedArrayPool,
      TableDefinition table
   )
   {
      // A GET on the table's SelectPath, sent as a read with retry allowed.
      JsonNode response =
         this.SendJson(
            owner,
            executionOptions,
            sqlExecutionStep,
            "GET",
            table.SelectPath ?? string.Empty,
            null,
            false,
            true,
            objectDefinition,
            null,
            parameters,
            table.Name
         );

      // An answer that parses to null gives no rows.
      if (response == null)
      {
         return Array.Empty<NamedArray>();
      }

      NamedArray row =
         NewRow(owner, executionOptions, namedArrayPool, table);

      // One row is made from the top-level members by each column's JSON path; columns without a
      // path stay unset.
      foreach (ColumnDefinition column in table.Columns)
      {
         string path =
            column.JsonText;

         if (path == null)
         {
            continue;
         }

         // The read follows the Label: int32 values are read as 64-bit and narrowed, decimal and
         // boolean by their own readers, and any other label as text.
         switch (column.Label)
         {
            case "datetime":

               row[column.Name] =
                  JsonUtility.GetDateTimeProperty(response, path);

               break;

            case "int64":

               row[column.Name] =
                  JsonUtility.GetLongProperty(response, path);

               break;

            case "int32":

               row[column.Name] =
                  (int?) JsonUtility.GetLongProperty(response, path);

               break;

            case "decimal":

               row[column.Name] =
                  JsonUtility.GetDecimalProperty(response, path);

               break;

            case "boolean":

               row[column.Name] =
                  JsonUtility.GetBoolProperty(response, path);

               break;

            default:

               row[column.Name] =
                  JsonUtility.GetStringProperty(response, path);

               break;
         }
      }

      return
         new[]
         {
            row,
         };
   }

   /// <summary>
   /// Takes a row from the pool, sized to the column count of the table.
   /// </summary>
   private static NamedArray NewRow(
      GlobalState owner,
      ExecutionOptions executionOptions,
      NamedArrayPool namedArrayPool,
      TableDefinition table
   ) =>
      NamedArray.CreateWithPooling(
         owner,
         executionOptions,
         namedArrayPool,
         table.Columns.Length
      );

   /// <summary>
   /// The token with which this connection reads the tenant.
   /// </summary>
   private IEnumerable<NamedArray> GetCurrentTokens(
      GlobalState owner,
      ExecutionOptions executionOptions,
      NamedArrayPool namedArrayPool,
      TableDefinition table
   )
   {
      // Built from Me without a request; without Me the table has no rows.
      JsonNode me =
         this.Me;

      if (me == null)
      {
         return Array.Empty<NamedArray>();
      }

      // Tenant code, name and uid are read from the nested tenant member of Me.
      JsonNode tenant =
         me["tenant"];

      NamedArray row =
         NewRow(owner, executionOptions, namedArrayPool, table);

      row["Name"] =
         JsonUtility.GetStringProperty(me, "token");

      row["TenantCode"] =
         JsonUtility.GetStringProperty(tenant, "code");

      row["TenantName"] =
         JsonUtility.GetStringProperty(tenant, "name");

      // A uid that does not parse as a GUID gives null.
      row["TenantUid"] =
         Guid.TryParse(
            JsonUtility.GetStringProperty(tenant, "uid"),
            out Guid uid
         )
            ? uid
            : null;

      // The scopes array is joined with commas, skipping empty entries: ["read","","write"] gives
      // read,write.
      row["Scopes"] =
         string.Join(
            ",",
            JsonUtility.GetObjectArrayProperty(me, "scopes").Select(JsonUtility.GetJsonValueText).Where(s => !string.IsNullOrEmpty(s))
         );

      row["MayPublish"] =
         JsonUtility.GetBoolProperty(me, "may_publish");

      row["Expires"] =
         JsonUtility.GetDateTimeProperty(me, "expires");

      return
         new[]
         {
            row,
         };
   }

   /// <summary>
   /// The writes of this connection, with their outcome.
   /// </summary>
   private IEnumerable<NamedArray> GetWriteBatches(
      GlobalState owner,
      ExecutionOptions executionOptions,
      NamedArrayPool namedArrayPool,
      TableDefinition table
   )
   {
      // One row per write in the log, oldest first, from a copy taken under the lock.
      List<NamedArray> rows =
         new List<NamedArray>();

      foreach (BatchResult batch in GetWriteLog())
      {
         NamedArray row =
            NewRow(owner, executionOptions, namedArrayPool, table);

         // The columns follow the BatchResult fields as StartWrite, SendWrite and SendBatch filled
         // them, so Accepted is RetryCount and Refused is Attempts.
         row["BatchNumber"] =
            batch.Id;

         row["TableName"] =
            batch.Status;

         row["Method"] =
            batch.Code;

         row["Path"] =
            batch.Detail;

         row["RowsSent"] =
            batch.TotalCount;

         row["Accepted"] =
            batch.RetryCount;

         row["Refused"] =
            batch.Attempts;

         row["MessageCode"] =
            batch.Token;

         row["MessageText"] =
            batch.Cursor;

         row["Started"] =
            batch.Timestamp;

         row["DurationMs"] =
            batch.Offset;

         rows.Add(
            row
         );
      }

      return rows;
   }

   /// <summary>
   /// Every row Draritix Waypoint refused of a write of this connection.
   /// </summary>
   private IEnumerable<NamedArray> GetWriteRefusals(
      GlobalState owner,
      ExecutionOptions executionOptions,
      NamedArrayPool namedArrayPool,
      TableDefinition table
   )
   {
      List<NamedArray> rows =
         new List<NamedArray>();

      // One row per refused row of a batch; a write that failed as a whole has no rows here, only
      // its refused count in WriteBatches.
      foreach (BatchResult batch in GetWriteLog())
      {
         foreach (ErrorDetail refusal in batch.Errors)
         {
            NamedArray row =
               NewRow(owner, executionOptions, namedArrayPool, table);

            row["BatchNumber"] =
               batch.Id;

            row["RowIndex"] =
               refusal.Line;

            row["Id"] =
               refusal.Path;

            row["MessageCode"] =
               refusal.Message;

            row["MessageText"] =
               refusal.Code;

            rows.Add(
               row
            );
         }
      }

      return rows;
   }

   /// <summary>
   /// A parameter of a table, or null when missing and not required.
   /// </summary>
   private static string Parameter(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ParameterList parameters,
      TableDefinition table,
      string name,
      bool required
   )
   {
      // A missing parameter, a null value and an empty string are all treated as absent.
      string value =
         DataBasicUtility.ConvertToString(
            owner,
            executionOptions,
            parameters?.GetValueOrDefault(owner, executionOptions, name),
            CultureInfo.InvariantCulture
         );

      if (string.IsNullOrEmpty(value))
      {
         // A required parameter that is absent stops the read with itgenwpd018, naming the
         // parameter and the table.
         if (required)
         {
            throw
               new ValidationException(
                  owner,
                  executionOptions,
                  "itgenwpd018",
                  StringifyFormat.FormatSafe(Text(owner, executionOptions, "fenladex_wpd_parameter_required_par2"), name, table.Name)
               );
         }

         return null;
      }

      return value;
   }

   /// <summary>
   /// Wraps Parameter with required set, so a returned value is not empty.
   /// </summary>
   private static string RequiredParameter(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ParameterList parameters,
      TableDefinition table,
      string name
   )
   {
      string value =
         Parameter(owner, executionOptions, parameters, table, name, true);

      if (value == null)
      {
         throw
            new DraritixSystemException(
               owner,
               executionOptions,
               "itgenwpd032",
               $"Missing parameter '{name}'."
            );
      }

      return value;
   }

   /// <summary>
   /// The signature of an end user of a tenant, for the attribute <c>signature</c>.
   /// </summary>
   /// <remarks>
   /// An HMAC-SHA256 with the secret over the Unix time and the user id, encoded as UTF-8, with the signature
   /// as lower-case hexadecimal text.
   /// </remarks>
   public static string Sign(
      string userId,
      string secret,
      DateTime utcNow
   )
   {
      // Seconds since the Unix epoch, truncated by the cast. DateTime subtraction ignores Kind, so
      // the caller must pass a UTC moment for the stamp to be right.
      long unixTime =
         (long) (utcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

      using HMACSHA256 hmac =
         new HMACSHA256(
            Encoding.UTF8.GetBytes(secret)
         );

      // The signed text is the seconds, a dot and the user id, as UTF-8: at second 1000, user u1
      // signs 1000.u1.
      byte[] hash =
         hmac.ComputeHash(
            Encoding.UTF8.GetBytes(
               $"{unixTime.ToString(CultureInfo.InvariantCulture)}.{userId}"
            )
         );

      // Each of the 32 hash bytes becomes two lower-case hex digits, 64 characters in all.
      StringBuilder hex =
         new StringBuilder(hash.Length * 2);

      foreach (byte b in hash)
      {
         hex.Append(b.ToString("x2", CultureInfo.InvariantCulture));
      }

      // The result reads t=1000;s= followed by the 64 hex digits, carrying the time and the digest
      // in one value.
      return $"t={unixTime.ToString(CultureInfo.InvariantCulture)};s={hex.ToString()}";
   }

   /// <summary>
   /// Signs in an end user through the client path of Draritix Waypoint.
   /// </summary>
   /// <remarks>
   /// The request is not sent with the API token, but with the public key of the application and the signature,
   /// which is computed from the secret when no signature is given.
   /// </remarks>
   private IEnumerable<NamedArray> GetClientSessions(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition objectDefinition,
      ParameterList parameters,
      NamedArrayPool namedArrayPool,
      TableDefinition table
   )
   {
      // key and user_id are required; a missing one stops the read before any request.
      string key =
         RequiredParameter(owner, executionOptions, parameters, table, "key");

      string userId =
         RequiredParameter(owner, executionOptions, parameters, table, "user_id");

      string signature =
         Parameter(owner, executionOptions, parameters, table, "signature", false);

      string secret =
         Parameter(owner, executionOptions, parameters, table, "secret", false);

      // A given signature is sent as it is; without one, a secret is needed to compute it for the
      // current moment, else the read stops with itgenwpd019.
      if (signature == null)
      {
         if (secret == null)
         {
            throw
               new ValidationException(
                  owner,
                  executionOptions,
                  "itgenwpd019",
                  Text(owner, executionOptions, "fenladex_wpd_signature_or_secret_required")
               );
         }

         signature =
            Sign(userId, secret, DateTime.UtcNow);
      }

      // The language parameter overrides the Language of the connection; with neither, no language
      // member is sent.
      string language =
         Parameter(owner, executionOptions, parameters, table, ATTRIBUTE_LANGUAGE, false) ?? this.Language;

      string page =
         Parameter(owner, executionOptions, parameters, table, "page", false);

      // The body holds the key, the user id under user and the signature; language and page are
      // added only when present.
      JsonObject body =
         new JsonObject
         {
            ["key"] = key,
            ["user"] = userId,
            ["signature"] = signature,
         };

      if (language != null)
      {
         body[ATTRIBUTE_LANGUAGE] = language;
      }

      if (page != null)
      {
         body["page"] = page;
      }

      // Sent as a POST labelled as a read, without retry and without the API token, so the key and
      // signature alone identify the call.
      JsonNode session =
         this.SendJson(
            owner,
            executionOptions,
            sqlExecutionStep,
            "POST",
            table.SelectPath ?? string.Empty,
            body,
            false,
            false,
            objectDefinition,
            null,
            parameters,
            "client/identify",
            null,
            false
         );

      NamedArray row =
         NewRow(owner, executionOptions, namedArrayPool, table);

      // SCHEMA_SESSION holds the text Session, which is also the name of the first column.
      row[SCHEMA_SESSION] =
         JsonUtility.GetStringProperty(session, "session");

      row["Expires"] =
         JsonUtility.GetDateTimeProperty(session, "expires");

      row["Language"] =
         JsonUtility.GetStringProperty(session, ATTRIBUTE_LANGUAGE);

      row["Renderer"] =
         JsonUtility.GetStringProperty(session, "renderer");

      row["Theme"] =
         JsonUtility.GetStringProperty(session, "theme");

      // The count is the length of the experiences array of the answer.
      row["ExperiencesCount"] =
         JsonUtility.GetObjectArrayProperty(session, "experiences").Length;

      row["ExperiencesJson"] =
         JsonUtility.GetStringProperty(session, "experiences");

      return
         new[]
         {
            row,
         };
   }

   /// <summary>
   /// The guidance that applies to one end user of a session, on one page.
   /// </summary>
   /// <remarks>
   /// The experiences held back follow as their own rows, with <em>HeldBack</em> set.
   /// </remarks>
   private IEnumerable<NamedArray> GetClientExperiences(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition objectDefinition,
      ParameterList parameters,
      NamedArrayPool namedArrayPool,
      TableDefinition table
   )
   {
      // The session from ClientSessionsByKey and the page are both required.
      string session =
         RequiredParameter(owner, executionOptions, parameters, table, "session");

      string page =
         RequiredParameter(owner, executionOptions, parameters, table, "page");

      string language =
         Parameter(owner, executionOptions, parameters, table, ATTRIBUTE_LANGUAGE, false) ?? this.Language;

      // The session is sent as the bearer in place of the API token, as authenticate is false
      // below; header names are matched ignoring case.
      Dictionary<string, string> headers =
         new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
         {
            [HeaderNames.Authorization] = $"Bearer {session}",
         };

      if (language != null)
      {
         headers[HeaderNames.AcceptLanguage] = language;
      }

      // The page is escaped into the query: /app/home becomes ?page=%2Fapp%2Fhome.
      JsonNode response =
         this.SendJson(
            owner,
            executionOptions,
            sqlExecutionStep,
            "GET",
            table.SelectPath + "?page=" + Uri.EscapeDataString(page),
            null,
            false,
            true,
            objectDefinition,
            null,
            parameters,
            "client/experiences",
            headers,
            false
         );

      // The language of the answer is put on every row, shown or held back.
      string language_ =
         JsonUtility.GetStringProperty(response, ATTRIBUTE_LANGUAGE);

      List<NamedArray> rows =
         new List<NamedArray>();

      // Experiences that apply come first, with HeldBack false.
      foreach (JsonNode experience in JsonUtility.GetObjectArrayProperty(response, "experiences"))
      {
         NamedArray row =
            NewRow(owner, executionOptions, namedArrayPool, table);

         row["Code"] =
            JsonUtility.GetStringProperty(experience, "code");

         row["Kind"] =
            JsonUtility.GetStringProperty(experience, "kind");

         row["Version"] =
            (int?) JsonUtility.GetLongProperty(experience, "version");

         row["OrderMode"] =
            JsonUtility.GetStringProperty(experience, "order_mode");

         row["ResumeAt"] =
            JsonUtility.GetStringProperty(experience, "resume_at");

         row["Title"] =
            JsonUtility.GetStringProperty(experience, "title");

         row["Body"] =
            JsonUtility.GetStringProperty(experience, "body");

         row["StepsJson"] =
            JsonUtility.GetStringProperty(experience, "steps");

         row["Language"] =
            language_;

         row["HeldBack"] =
            false;

         rows.Add(
            row
         );
      }

      // Held-back experiences follow, carrying only code, reason and next chance; their other
      // columns stay unset.
      foreach (JsonNode held in JsonUtility.GetObjectArrayProperty(response, "held_back"))
      {
         NamedArray row =
            NewRow(owner, executionOptions, namedArrayPool, table);

         row["Code"] =
            JsonUtility.GetStringProperty(held, "code");

         row["Language"] =
            language_;

         row["HeldBack"] =
            true;

         row["HeldBackReason"] =
            JsonUtility.GetStringProperty(held, "reason");

         row["NextChance"] =
            JsonUtility.GetDateTimeProperty(held, "next_chance");

         rows.Add(
            row
         );
      }

      return rows;
   }

   /// <summary>
   /// What each step of one experience registered over a period, from Analytics.ExperienceStepStatisticsByCode.
   /// </summary>
   private IEnumerable<NamedArray> GetExperienceStepStatistics(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition objectDefinition,
      ParameterList parameters,
      NamedArrayPool namedArrayPool,
      TableDefinition table
   )
   {
      // code, date_from and date_to must all be given; a date that is missing or does not convert
      // stops the read with itgenwpd026 or itgenwpd027.
      string code =
         RequiredParameter(owner, executionOptions, parameters, table, "code");

      DateTime from =
         DataUtility.ConvertToDateTime(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "date_from"))
            ?? throw new ValidationException(owner, executionOptions, "itgenwpd026", StringifyFormat.FormatSafe(Text(owner, executionOptions, "fenladex_wpd_parameter_required_par2"), "date_from", table.Name));

      DateTime to =
         DataUtility.ConvertToDateTime(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, "date_to"))
            ?? throw new ValidationException(owner, executionOptions, "itgenwpd027", StringifyFormat.FormatSafe(Text(owner, executionOptions, "fenladex_wpd_parameter_required_par2"), "date_to", table.Name));

      // Only the date part is sent, as yyyy-MM-dd in invariant culture, so the time of day is
      // dropped; the code is escaped into {code}, and group=step is added to the query.
      string path =
         $"{(table.SelectPath ?? string.Empty).Replace("{code}", Uri.EscapeDataString(code))}"
         + $"?from={from.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}"
         + $"&to={to.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}"
         + "&group=step";

      // A GET with the API token, retry allowed.
      JsonNode response =
         this.SendJson(
            owner,
            executionOptions,
            sqlExecutionStep,
            "GET",
            path,
            null,
            false,
            true,
            objectDefinition,
            null,
            parameters,
            "analytics/experiences",
            null,
            true
         );

      // The period and the experience code are top-level members, repeated on every step row.
      JsonNode period =
         response?["period"];

      List<NamedArray> rows =
         new List<NamedArray>();

      // One row per entry of the steps array, in the order of the answer.
      foreach (JsonNode step in JsonUtility.GetObjectArrayProperty(response, "steps"))
      {
         NamedArray row =
            NewRow(owner, executionOptions, namedArrayPool, table);

         row["Experience"] =
            JsonUtility.GetStringProperty(response, "experience");

         row["PeriodFrom"] =
            JsonUtility.GetDateTimeProperty(period, "from");

         row["PeriodTo"] =
            JsonUtility.GetDateTimeProperty(period, "to");

         row["Step"] =
            JsonUtility.GetStringProperty(step, "code");

         row["Seq"] =
            (int?) JsonUtility.GetLongProperty(step, "seq");

         row["Shown"] =
            (int?) JsonUtility.GetLongProperty(step, "shown");

         row["EndUsers"] =
            (int?) JsonUtility.GetLongProperty(step, "end_users");

         row["Completed"] =
            (int?) JsonUtility.GetLongProperty(step, "completed");

         row["Closed"] =
            (int?) JsonUtility.GetLongProperty(step, "closed");

         row["MedianSeconds"] =
            (int?) JsonUtility.GetLongProperty(step, "median_seconds");

         row["AnchorMissing"] =
            (int?) JsonUtility.GetLongProperty(step, "anchor_missing");

         rows.Add(
            row
         );
      }

      return rows;
   }
}
