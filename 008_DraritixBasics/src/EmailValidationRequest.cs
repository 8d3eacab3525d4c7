/*
 * Captures one email address to check, together with the checks to run, the allowances to apply,
 * the requester's external IPv6 address and port taken from the execution options, and the time it
 * was created. The constructor sets every value once and builds the cache key from them. ToString
 * returns that key, so logging a request shows its key.
 */
using System;
using System.Net;

namespace Draritix.Basics
{
  public class EmailValidationRequest
  {
    public string EmailAddress { get; private set; }
    public bool VerifyRfcConformance { get; private set; }
    public bool VerifyMxRecord { get; private set; }
    public bool VerifyARecord { get; private set; }
    public bool AllowNonBusiness { get; private set; }
    public bool AllowNonServiceArea { get; private set; }
    public bool AllowTemporary { get; private set; }
    public bool AllowAnonymous { get; private set; }
    public bool AllowDraritix { get; private set; }

    /// <summary>
    /// Copied from the execution options at construction, and it forms the last segment of the
    /// cache key before the appended non-service-area flag.
    /// </summary>
    public IPAddress ExternalIpAddressRequester { get; private set; }

    /// <summary>
    /// Nullable, and kept only as a record, since the cache key leaves it out, so requests that
    /// differ only in port share a key.
    /// </summary>
    public ushort? ExternalIpPortRequester { get; private set; }

    public string CacheKey { get; private set; }

    /// <summary>
    /// Read from the UTC clock when the constructor runs, so it marks when this request object was
    /// built.
    /// </summary>
    public DateTime CreatedUtc { get; private set; }

    /// <summary>
    /// The key joins the address, seven of the flags and the requester's external IPv6 address with
    /// "-". The same address checked for different requesters therefore gets separate entries. The
    /// port is not part of the key; the constructor appends the non-service-area allowance.
    /// </summary>
    public string GetCacheKey(GlobalState owner, ExecutionOptions executionOptions, string emailAddress, bool verifyRfcConformance, bool verifyMxRecord, bool verifyARecord, bool allowNonBusiness, bool allowTemporary, bool allowAnonymous, bool allowDraritix)
    {
      return $"{emailAddress}-{verifyRfcConformance}-{verifyMxRecord}-{verifyARecord}-{allowNonBusiness}-{allowTemporary}-{allowAnonymous}-{allowDraritix}-{executionOptions.GuiExternalIpV6Address}";
    }

    public override string ToString()
    {
      return CacheKey;
    }

    public EmailValidationRequest(GlobalState owner, ExecutionOptions executionOptions, string testedEmailAddress, bool verifyRfcConformance, bool verifyMxRecord, bool verifyARecord, bool allowNonBusiness, bool allowNonServiceArea, bool allowTemporary, bool allowAnonymous, bool allowDraritix)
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

      ExternalIpAddressRequester = executionOptions.GuiExternalIpV6Address;
      ExternalIpPortRequester = executionOptions.GuiExternalIpV6Port;

      CreatedUtc = DateTime.UtcNow;

      CacheKey = GetCacheKey(owner, executionOptions,
                            testedEmailAddress, verifyRfcConformance, verifyMxRecord,
                            verifyARecord,
                            allowNonBusiness, allowTemporary, allowAnonymous, allowDraritix) + $"-{allowNonServiceArea}";
    }
  }
}
