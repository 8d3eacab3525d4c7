using System.IO;
using System.Text.RegularExpressions;

using Draritix.Basics;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Path = System.IO.Path;
using RegexOptions = System.Text.RegularExpressions.RegexOptions;

namespace Draritix.Data;

   /// <summary>
   /// Result of an e-mail validation action.
   /// </summary>
   public class EmailValidationOutcome
      {
      /// <summary>
      /// Was the e-mail address valid?
      /// </summary>
      public bool IsValid
         {
         // Read-only outside the class; an outcome does not change after construction.
         get;
         private set;
         }

      /// <summary>
      /// Can this validation outcome be cached? In case of unexpected problems the outcome is <c>false</c>, only
      /// valid outcomes are true. This is to avoid complicated retry logic and such.
      /// </summary>
      public bool IsCacheable
         {
         // Only valid outcomes are meant to be cached, so a transient failure is retried on the
         // next call rather than remembered.
         get;
         private set;
         }

      /// <summary>
      /// Message code, for instance "ok", "invalid-format" or "no-dns-resource-routing".
      /// </summary>
      public string MessageCode
         {
         // Holds a short code such as "ok" rather than display text, so callers can branch on it.
         get;
         private set;
         }

      /// <summary>
      /// Validation request context.
      /// </summary>
      public EmailValidationRequest EmailValidationRequest
         {
         // Keeps the full request, so the outcome can be matched back to its cache key and
         // settings.
         get;
         private set;
         }

      /// <summary>
      /// Initializes a new instance of the <see cref="EmailValidationOutcome"/> class.
      /// </summary>
      /// <param name="isValid">Whether the validation succeeded.</param>
      /// <param name="isCacheable">Whether the validation is suitable to be cached.</param>
      /// <param name="messageCode">Message code which indicates a cause below implementation of acceptable quality.</param>
      /// <param name="emailValidationRequest">Request before validation.</param>
      public EmailValidationOutcome(bool isValid, bool isCacheable, string messageCode, EmailValidationRequest emailValidationRequest)
         {
         // No argument is checked; a null request is stored as given and shows as empty text in
         // ToString.
         EmailValidationRequest = emailValidationRequest;
         IsValid = isValid;
         IsCacheable = isCacheable;
         MessageCode = messageCode;
         }

      /// <summary>
      /// Returns a <see cref="string"/> that represents the current <see cref="object"/>.
      /// </summary>
      /// <returns>
      /// A <see cref="string"/> that represents the current <see cref="object"/>.
      /// </returns>
      public override string ToString()
         {
         return $"{IsValid}:{MessageCode} ({IsCacheable}) - {EmailValidationRequest}";
         }
      }
