using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

using Draritix.Basics;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Path = System.IO.Path;
using RegexOptions = System.Text.RegularExpressions.RegexOptions;

namespace Draritix.Data;

   /// <summary>
   /// Validation request context.
   /// </summary>
   public class EmailValidationRequest
      {
      /// <summary>
      /// String containing the e-mail address.
      /// </summary>
      public string EmailAddress
         {
         // Stored exactly as passed; it is not trimmed or lower-cased, so case variants give
         // different cache keys.
         get;
         private set;
         }

      /// <summary>
      /// Whether RFC conformance is verified.
      /// </summary>
      public bool VerifyRfcConformance
         {
         get;
         private set;
         }

      /// <summary>
      /// Whether MX records are verified for an existing host. The verification is done using a
      /// (internal) remote resolver.
      /// </summary>
      public bool VerifyMxRecord
         {
         get;
         private set;
         }

      /// <summary>
      /// Whether A records are verified for an existing host. The verification is done using a
      /// (internal) remote resolver.
      /// </summary>
      public bool VerifyARecord
         {
         get;
         private set;
         }

      /// <summary>
      /// Whether normally considered non-business e-mail addresses are allowed.
      /// </summary>
      public bool AllowNonBusiness
         {
         get;
         private set;
         }

      /// <summary>
      /// Whether domains outside the technical capabilities of Draritix in e-mail addresses are allowed.
      /// </summary>
      public bool AllowNonServiceArea
         {
         // Appended to the cache key by the constructor, so requests that differ only in this flag
         // produce different keys.
         get;
         private set;
         }

      /// <summary>
      /// Whether normally considered temporary e-mail addresses are allowed.
      /// </summary>
      public bool AllowTemporary
         {
         get;
         private set;
         }

      /// <summary>
      /// Whether normally considered anonymous e-mail addresses are allowed.
      /// </summary>
      public bool AllowAnonymous
         {
         get;
         private set;
         }

      /// <summary>
      /// Whether anything suspicious (suspected unwanted codes in e-mail address) is allowed.
      /// </summary>
      public bool AllowDraritix
         {
         // Despite the name, this flag allows suspicious addresses, as its documentation says.
         get;
         private set;
         }

      /// <summary>
      /// User facing IP address (requesting).
      /// </summary>
      public IPAddress ExternalIpAddressRequester
         {
         get;
         private set;
         }

      /// <summary>
      /// User facing IP port (requesting).
      /// </summary>
      public ushort? ExternalIpPortRequester
         {
         // Optional, and not part of the cache key, so requests from different ports share a key.
         get;
         private set;
         }

      /// <summary>
      /// Constructed cache key for this request.
      /// </summary>
      public string CacheKey
         {
         get;
         private set;
         }

      /// <summary>
      /// Moment of the request (UTC).
      /// </summary>
      public DateTime CreatedUtc
         {
         // Set when the object is created, not when validation runs, and not included in the key.
         get;
         private set;
         }

      /// <summary>
      /// Returns a <see cref="string"/> that represents the current <see cref="object"/>.
      /// </summary>
      /// <returns>
      /// A <see cref="string"/> that represents the current <see cref="object"/>.
      /// </returns>
      public override string ToString()
         {
         // Returns the cache key, so logging a request shows every setting that goes into the key.
         return CacheKey;
         }

      /// <summary>
      /// Compute a unique hash string for this validation request.
      /// </summary>
      /// <returns>Key to use in a cache.</returns>
      public string GetCacheKey(string emailAddress, bool verifyRfcConformance, bool verifyMxRecord, bool verifyARecord, bool allowNonBusiness,
         bool allowTemporary, bool allowAnonymous, bool allowDraritix, IPAddress externalIpAddressRequester)
         {
         return $"{emailAddress}-{verifyRfcConformance}-{verifyMxRecord}-{verifyARecord}-{allowNonBusiness}-{allowTemporary}-{allowAnonymous}-{allowDraritix}-{externalIpAddressRequester}";
         }

      /// <summary>
      /// Initializes a new instance of the <see cref="EmailValidationRequest"/> class.
      /// </summary>
      /// <param name="testedEmailAddress">String containing the e-mail address.</param>
      /// <param name="verifyRfcConformance">Whether RFC conformance is verified.</param>
      /// <param name="verifyMxRecord">Whether MX records are verified for an existing host. The verification is done using a (internal) remote resolver.</param>
      /// <param name="verifyARecord">Whether A records are verified for an existing host. The verification is done using a(internal) remote resolver.</param>
      /// <param name="allowNonBusiness">Whether normally considered non-business e-mail addresses are allowed.</param>
      /// <param name="allowNonServiceArea">Whether normally considered country outside technical support of e-mail addresses are allowed.</param>
      /// <param name="allowTemporary">Whether normally considered temporary e-mail addresses are allowed.</param>
      /// <param name="allowAnonymous">Whether normally considered anonymous e-mail addresses are allowed.</param>
      /// <param name="allowDraritix">Whether anything suspicious (suspected unwanted codes in e-mail address) is allowed.</param>
      /// <param name="externalIpAddressRequester">User facing IP address (requesting).</param>
      /// <param name="externalIpPortRequester">User facing IP port (requesting).</param>
      public EmailValidationRequest(
         string testedEmailAddress, bool verifyRfcConformance, bool verifyMxRecord, bool verifyARecord, bool allowNonBusiness,
         bool allowNonServiceArea, bool allowTemporary, bool allowAnonymous, bool allowDraritix,
         IPAddress externalIpAddressRequester, ushort? externalIpPortRequester)
         {
         EmailAddress = testedEmailAddress;
         VerifyRfcConformance = verifyRfcConformance;
         VerifyMxRecord = verifyMxRecord;
         VerifyARecord = verifyARecord;
         AllowNonBusiness = allowNonBusiness;
         AllowNonServiceArea = allowNonServiceArea;
         AllowTemporary = allowTemporary;
         AllowAnonymous = allowAnonymous;
         AllowDraritix = allowDraritix;
         ExternalIpAddressRequester = externalIpAddressRequester;
         ExternalIpPortRequester = externalIpPortRequester;

         // Taken from the UTC clock so that comparisons do not depend on the server's time zone.
         CreatedUtc = DateTime.UtcNow;

         // Must run after the properties are set; it is computed once from the constructor
         // arguments and not recomputed.
         CacheKey =
            GetCacheKey(
               testedEmailAddress, verifyRfcConformance, verifyMxRecord, verifyARecord, allowNonBusiness, allowTemporary, allowAnonymous,
               allowDraritix, externalIpAddressRequester) + $"-{allowNonServiceArea}";
         }
      }
