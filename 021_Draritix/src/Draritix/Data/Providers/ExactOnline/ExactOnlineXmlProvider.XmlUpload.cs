using System;
using System.Threading;

namespace Draritix.Data.Providers.ExactOnline;

// The records of the XML provider's uploads (ExactOnlineXmlProvider.2.cs, and its lists in ExactOnlineXmlProvider.cs)
// and its transaction numbering, declared by no file; written from their callers. The names are those the callers
// use (they shadow Discretion2's EmployeeRecord and DivisionRecord inside the provider).
public partial class ExactOnlineXmlProvider
{
  private long lastTransactionId;

  /// <summary>
  /// Starts the next transaction of this provider and returns its number.
  /// </summary>
  private long IncrementTransactionId() => Interlocked.Increment(ref lastTransactionId);

  /// <summary>
  /// The settings of an upload of an XML payload, as its insert reads them from the parameters.
  /// </summary>
  private sealed class DivisionRecord
  {
    public long transactieIndicatie;
    public string divisionCode;
    public bool dryRun;
    public int? fragmentMaxSizeCharacters;
    public int? fragmentMaxSizeElements;
    public bool fragmentPayloadFlagImplicit;
    public int? fragmentPostLoadDelayInMs;
    public int? fragmentPreLoadDelayInMs;
    public string origSystemGroup;
    public string origSystemReference;
    public string payload;
    public string topic;
  }

  /// <summary>
  /// One fragment of an upload of an XML payload, with the outcome of its post.
  /// </summary>
  private sealed class EmployeeRecord
  {
    public long transactieIndicatie;
    public int fragmentSequence;
    public string topic;
    public string divisionCode;
    public string fragmentPayload;
    public string origSystemGroup;
    public string origSystemReference;
    public int elementCount;
    public DateTime? itemStarted;
    public DateTime? itemFinished;
    public string innerException;
    public string response;
    public string responseMessage;
    public bool isSuccess;
    public long rowsInsertedInFragment;
    public long rowsWarningsInFragment;
    public long rowsNormalErrorsInFragment;
    public long rowsNoAccessErrorsInFragment;
    public long rowsFatalErrorsInFragment;
  }
}
