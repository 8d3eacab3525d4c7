/*
 * Holds the fixed result of validating one email request: whether it passed, whether it may be
 * cached, a message code and the request it answers.
 */
namespace Draritix.Basics
{
  public class EmailValidationOutcome
  {
    public bool IsValid { get; private set; }
    public bool IsCacheable { get; private set; }
    public string MessageCode { get; private set; }
    public EmailValidationRequest EmailValidationRequest { get; private set; }

    public EmailValidationOutcome(bool isValid, bool isCacheable, string messageCode, EmailValidationRequest emailValidationRequest)
    {
      this.EmailValidationRequest = emailValidationRequest;
      IsValid = isValid;
      IsCacheable = isCacheable;
      MessageCode = messageCode;
    }

    public override string ToString()
    {
      // Example: a valid, cacheable outcome prints as "True:X (True) - " followed by the request's
      // cache key.
      return $"{IsValid}:{MessageCode} ({IsCacheable}) - {EmailValidationRequest}";
    }
  }
}
