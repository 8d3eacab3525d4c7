/*
 * Records one caught exception, the request counter value and the UTC time of construction for the
 * arrival statistics.
 */
using System;

namespace Draritix.Web.Core;

public class ExceptionEvent
{
    public ExceptionEvent(long requestNumber, System.Exception ex)
    {
        RequestNumber = requestNumber;
        OccurrenceUtc = DateTime.UtcNow;
        Exception = ex;
    }

    public long RequestNumber { get; private set; }

    public System.Exception Exception { get; private set; }

    public DateTime OccurrenceUtc { get; private set; }
}
