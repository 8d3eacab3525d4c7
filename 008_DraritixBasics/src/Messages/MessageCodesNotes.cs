/*
 * Fills a dictionary that pairs each listed key with one script file name, inside a single
 * parameterless method. The dictionary is local and is neither returned nor stored, so a call
 * changes no state that callers can see. The class has no fields, so instances share nothing.
 */
using System.Collections.Generic;

#nullable disable
#pragma warning disable 1591

namespace Draritix.Basics.Messages;

public class MessageCodesNotes
{
    public void Nothing()
    {
        // A new dictionary is built on every call and dropped on return, so each call starts from
        // empty.
        Dictionary<string, string> itgenlic = new Dictionary<string, string>();
            
        // Dictionary.Add throws ArgumentException for a key already present, so every key must
        // stay distinct, while values may repeat.
        itgenlic.Add("itgenlic244","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic245","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic246","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic247","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic248","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic249","xxive-etl-daily.sql");
        // Key numbers are not contiguous, so suffixes in the gaps, such as 250, have no entry.
        itgenlic.Add("itgenlic278","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic400","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic401","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic402","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic403","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic451","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic452","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic453","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic479","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic480","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic481","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic482","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic483","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic484","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic485","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic486","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic487","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic488","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic489","xxive-etl-daily.sql");
        itgenlic.Add("itgenlic490","xxive-etl-daily.sql");
    }
}
