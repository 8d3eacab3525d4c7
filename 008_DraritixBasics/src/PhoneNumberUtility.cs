using System.Diagnostics.CodeAnalysis;
using PhoneNumbers;
using Draritix.Data;

namespace Draritix.Basics;

/// <summary>
/// Utility methods to check phone numbers.
/// Although these helping methods come from NuGet package libphonenumber-csharp, the information is from Google.
/// </summary>
public static class PhoneNumberUtility
{
  private static readonly PhoneNumberUtil InstanceUtil;

  static PhoneNumberUtility()
  {
    // Use only Google's Util for more advanced methods.
    InstanceUtil = PhoneNumbers.PhoneNumberUtil.GetInstance();

    // NumberParseException is handled here, so it is registered as a self-handled first chance exception.
    ErrorToTrace.RegisterSelfHandledFirstChanceExceptionType(typeof(NumberParseException));
  }

  /// <summary>
  /// Check whether the given phone number is valid or not.
  /// </summary>
  /// <param name="phoneNumber">Phone number in a national or international format. For example 0612345678 or the e.164 format +31612345678.</param>
  /// <param name="countryCode">Region code (@see https://en.wikipedia.org/wiki/List_of_country_calling_codes)</param>
  /// <returns>true when parsing was OK and it concerns a phone number.</returns>
  public static bool IsPhoneNumber(GlobalState           owner,
                                   ExecutionOptions      executionOptions,
                                   [NotNullWhen(true )] string? phoneNumber,
                                   string                countryCode)
  {
    try
    {
      // Null or empty input returns false without logging, so blank fields raise no error entries.
      if (string.IsNullOrEmpty(phoneNumber))
      {
        return false;
      }

      // A lone plus sign is rejected before parsing, so it returns false without logging.
      if (phoneNumber == "+")
      {
        return false;
      }

      // A national number such as 0612345678 needs the region code to be parsed; an international
      // one starting with plus does not.
      PhoneNumber? phone  = InstanceUtil.Parse(phoneNumber, countryCode);

      // Parsing only checks the format; this checks that the number exists in the numbering plan
      // of its region.
      bool         result = InstanceUtil.IsValidNumber(phone);

      return result;
    }
    catch (NumberParseException)
    {
      // Logs the number and region code under its own message code before returning false, so
      // callers see only false.
      DraritixTrace.WriteLine(owner,
                                executionOptions,
                                $"Can not parse phone number {countryCode}-{phoneNumber}.",
                                "itgenpnu001",
                                LoggingLevel.Error,
                                null,
                                phoneNumber,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                null,
                                countryCode);

      return false;
    }
  }
}
