using System;
using System.Threading;

namespace Draritix.Data.Providers.ExactOnline;

// The records of the XML provider's uploads (ExactOnlineXmlProvider.Insert.cs, and its lists in ExactOnlineXmlProvider.cs)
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

    // The row of the table UploadXMLTopics (ExactOnlineXmlProvider.AddedTableData.cs), in the order of its columns
    // (ExactOnlineXmlProvider.AddedTableFields.cs): TRANSACTION_ID, TOPIC, PAYLOAD, DIVISION_CODE, ORIG_SYSTEM_REFERENCE,
    // ORIG_SYSTEM_GROUP, FRAGMENT_PAYLOAD_FLAG, FRAGMENT_MAX_SIZE_CHARACTERS, FRAGMENT_MAX_SIZE_ELEMENTS,
    // FRAGMENT_PRE_LOAD_DELAY_MS, FRAGMENT_POST_LOAD_DELAY_MS, DRY_RUN.
    public object Column0() => transactieIndicatie;
    public object Column1() => topic;
    public object Column2() => payload;
    public object Column3() => divisionCode;
    public object Column4 => origSystemReference;
    public object Column5 => origSystemGroup;
    public object Column6() => fragmentPayloadFlagImplicit;
    public object Column7() => fragmentMaxSizeCharacters;
    public object Column8() => fragmentMaxSizeElements;
    public object Column9() => fragmentPreLoadDelayInMs;
    public object Column10() => fragmentPostLoadDelayInMs;
    public object Column11() => dryRun;
  }

  /// <summary>
  /// One fragment of an upload of an XML payload, with the outcome of its post.
  /// </summary>
  private sealed class EmployeeRecord
  {
    public long transactieIndicatie;
    public long fragmentSequence;
    public string topic;
    public string divisionCode;
    public string fragmentPayload;
    public string origSystemGroup;
    public string origSystemReference;
    public long elementCount;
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

    // The row of the table UploadXMLTopicFragments (ExactOnlineXmlProvider.AddedTableData.cs), in the order of its columns
    // (ExactOnlineXmlProvider.AddedTableFields.cs): TRANSACTION_ID, FRAGMENT_NUMBER, TOPIC, PAYLOAD, PAYLOAD_NODE_COUNT,
    // PAYLOAD_LENGTH, SUCCESSFUL, RESULT, RESULT_ERRORS, DIVISION_CODE, ORIG_SYSTEM_REFERENCE, ORIG_SYSTEM_GROUP,
    // DATE_STARTED_UTC, DATE_ENDED_UTC, PAYLOAD_RETRY_FAILED, COUNT_SUCCESS, COUNT_WARNING, COUNT_NORMAL_ERROR,
    // COUNT_NO_ACCESS_ERROR, COUNT_FATAL_ERROR.
    public object Column0() => transactieIndicatie;
    public object Column1() => fragmentSequence;
    public object Column2() => topic;
    public object Column3() => fragmentPayload;
    public object Column4() => elementCount;
    public object Column5() => fragmentPayload?.Length;
    public object Column6() => isSuccess;
    public object Column7() => response;
    public object Column8() => responseMessage;
    public object Column9() => divisionCode;
    public object Column10() => origSystemReference;
    public object Column11() => origSystemGroup;
    public object Column12() => itemStarted;
    public object Column13() => itemFinished;
    public object Column14() => innerException;
    public object Column15() => rowsInsertedInFragment;
    public object Column16() => rowsWarningsInFragment;
    public object Column17() => rowsNormalErrorsInFragment;
    public object Column18() => rowsNoAccessErrorsInFragment;
    public object Column19() => rowsFatalErrorsInFragment;
  }
}
