/*
 * Turns a SOAP fault found in a response body into a DraritixSqlException, and also declares a
 * private record type with 43 plain fields. GetSoapErrorFromPlainHtml overrides the SoapProvider
 * hook: it parses the text as XML only when it begins with "<", finds the fault element under the
 * envelope body, and builds an exception from the fault's code, string and detail. On every path
 * it reports ignore as false and soapError as null, so the result travels only through the
 * returned exception or null. Any failure while parsing is rethrown after the raw text is stored
 * on the exception.
 */
using System;
using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Xml;
using System.Xml.XPath;

using Draritix.Basics;
using Draritix.Data.Providers.Soap;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.LoketNlSoap;

public partial class LoketNlSoapProvider : SoapProvider
{
  /// <summary>
  /// Returns an exception only when the text holds a Body/Fault element; null, empty, non-markup
  /// text and fault-free XML all return null. Several parameters are accepted for the override
  /// signature but are not read here.
  /// </summary>
  public override DraritixSqlException GetSoapErrorFromPlainHtml(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParameterList parameters, string htmlText,
                                                                  WebHeaderCollection responseHeaders, ObjectDefinition objectDefinition, string partitionCode, DateTime webRequestStartUtc,
                                                                  out bool ignore, out SoapError soapError)
  {
    try
    {
      if (!string.IsNullOrEmpty(htmlText))
      {
        // The check is on the very first character, so text that begins with whitespace or any
        // other leading character before "<" is treated as non-markup and returns null without
        // being parsed.
        if (htmlText.StartsWith("<"))
        {
          XmlDocument doc = new XmlDocument();
          // LoadXml throws on text that is not well-formed XML, for example an HTML page with
          // unclosed tags. That exception is handled by the catch below rather than returned as
          // null.
          doc.LoadXml(htmlText);

          // local-name() matches element names regardless of namespace prefix, so soap:Body,
          // SOAP-ENV:Body and an unprefixed Body all match. The path looks only at direct children
          // of the root element, then at direct children of Body, and SelectSingleNode takes the
          // first match.
          XmlElement faultNode = doc.DocumentElement?.SelectSingleNode("*[local-name() = 'Body']/*[local-name() = 'Fault']") as XmlElement;

          if (faultNode != null)
          {
            // Each fault part is optional, and a missing child gives null through the ?. operator.
            // InnerText joins the text of all descendants, so a structured detail element becomes
            // one flat string.
            string code    = faultNode.SelectSingleNode("*[local-name() = 'faultcode']")?.InnerText;
            string message = faultNode.SelectSingleNode("*[local-name() = 'faultstring']")?.InnerText;
            string detail  = faultNode.SelectSingleNode("*[local-name() = 'detail']")?.InnerText;

            // The out parameters must be assigned before every return, and this method always
            // gives the same pair, false and null, on each of the four exits.
            ignore    = false;
            soapError = null;

            // The code goes through IfNullOrEmpty with "itgenlnl018" as the other value. String
            // concatenation treats null as empty, so with detail null and faultstring "Invalid
            // login" the message is " Invalid login", with a leading space.
            return new DraritixSqlException(owner, executionOptions, Basics.ExtensionMethods.IfNullOrEmpty(code, "itgenlnl018"), detail + " " + message, null, null, partitionCode);
          }

          // The XML is well-formed but has no fault element at Body/Fault, so there is nothing to
          // report.
          ignore = false;
          soapError = null;

          return null;

        }

        // Text that does not start with "<" is never handed to the XML parser.
        ignore = false;
        soapError = null;

        return null;
      }

      // A null or empty body yields no error object.
      ignore = false;
      soapError = null;

      return null;
    }
    catch (Exception e)
    {
      // The raw response text is attached to the exception's Data under the key
      // "draritix-soap-get-error-html" so whoever catches it can see what failed to parse. The
      // bare throw that follows keeps the original stack trace.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-soap-get-error-html", htmlText);

      throw;
    }
  }

  /// <summary>
  /// A private record of 43 values: strings, ints, and one decimal at Value38. Nothing validates or
  /// converts a value on assignment. Until a property is set, the ints and the decimal read as zero
  /// and the strings read as null.
  /// </summary>
  private class SoapRecord
  {
    private string value01;
    private int value02;
    private int value03;
    private string value04;
    private int value05;
    private int value06;
    private int value07;
    private string value08;
    private string value09;
    private int value10;
    private string value11;
    private int value12;
    private string value13;
    private string value14;
    private string value15;
    private int value16;
    private int value17;
    private string value18;
    private int value19;
    private string value20;
    private int value21;
    private string value22;
    private string value23;
    private string value24;
    private int value25;
    private string value26;
    private string value27;
    private string value28;
    private string value29;
    private string value30;
    private string value31;
    private string value32;
    private int value33;
    private string value34;
    private int value35;
    private int value36;
    private int value37;
    private decimal value38;
    private int value39;
    private int value40;
    private int value41;
    private int value42;
    private int value43;

    /// <summary>
    /// Each property pairs with the field of the same number, differing only in initial case, and
    /// reads or writes it directly. A type change must be made on both the field and the property.
    /// </summary>
    public string Value01
    {
      get
      {
        return value01;
      }

      set
      {
        value01 = value;
      }
    }

    public int Value02
    {
      get
      {
        return value02;
      }

      set
      {
        value02 = value;
      }
    }

    public int Value03
    {
      get
      {
        return value03;
      }

      set
      {
        value03 = value;
      }
    }

    public string Value04
    {
      get
      {
        return value04;
      }

      set
      {
        value04 = value;
      }
    }

    public int Value05
    {
      get
      {
        return value05;
      }

      set
      {
        value05 = value;
      }
    }

    public int Value06
    {
      get
      {
        return value06;
      }

      set
      {
        value06 = value;
      }
    }

    public int Value07
    {
      get
      {
        return value07;
      }

      set
      {
        value07 = value;
      }
    }

    public string Value08
    {
      get
      {
        return value08;
      }

      set
      {
        value08 = value;
      }
    }

    public string Value09
    {
      get
      {
        return value09;
      }

      set
      {
        value09 = value;
      }
    }

    public int Value10
    {
      get
      {
        return value10;
      }

      set
      {
        value10 = value;
      }
    }

    public string Value11
    {
      get
      {
        return value11;
      }

      set
      {
        value11 = value;
      }
    }

    public int Value12
    {
      get
      {
        return value12;
      }

      set
      {
        value12 = value;
      }
    }

    public string Value13
    {
      get
      {
        return value13;
      }

      set
      {
        value13 = value;
      }
    }

    public string Value14
    {
      get
      {
        return value14;
      }

      set
      {
        value14 = value;
      }
    }

    public string Value15
    {
      get
      {
        return value15;
      }

      set
      {
        value15 = value;
      }
    }

    public int Value16
    {
      get
      {
        return value16;
      }

      set
      {
        value16 = value;
      }
    }

    public int Value17
    {
      get
      {
        return value17;
      }

      set
      {
        value17 = value;
      }
    }

    public string Value18
    {
      get
      {
        return value18;
      }

      set
      {
        value18 = value;
      }
    }

    public int Value19
    {
      get
      {
        return value19;
      }

      set
      {
        value19 = value;
      }
    }

    public string Value20
    {
      get
      {
        return value20;
      }

      set
      {
        value20 = value;
      }
    }

    public int Value21
    {
      get
      {
        return value21;
      }

      set
      {
        value21 = value;
      }
    }

    public string Value22
    {
      get
      {
        return value22;
      }

      set
      {
        value22 = value;
      }
    }

    public string Value23
    {
      get
      {
        return value23;
      }

      set
      {
        value23 = value;
      }
    }

    public string Value24
    {
      get
      {
        return value24;
      }

      set
      {
        value24 = value;
      }
    }

    public int Value25
    {
      get
      {
        return value25;
      }

      set
      {
        value25 = value;
      }
    }

    public string Value26
    {
      get
      {
        return value26;
      }

      set
      {
        value26 = value;
      }
    }

    public string Value27
    {
      get
      {
        return value27;
      }

      set
      {
        value27 = value;
      }
    }

    public string Value28
    {
      get
      {
        return value28;
      }

      set
      {
        value28 = value;
      }
    }

    public string Value29
    {
      get
      {
        return value29;
      }

      set
      {
        value29 = value;
      }
    }

    public string Value30
    {
      get
      {
        return value30;
      }

      set
      {
        value30 = value;
      }
    }

    public string Value31
    {
      get
      {
        return value31;
      }

      set
      {
        value31 = value;
      }
    }

    public string Value32
    {
      get
      {
        return value32;
      }

      set
      {
        value32 = value;
      }
    }

    public int Value33
    {
      get
      {
        return value33;
      }

      set
      {
        value33 = value;
      }
    }

    public string Value34
    {
      get
      {
        return value34;
      }

      set
      {
        value34 = value;
      }
    }

    public int Value35
    {
      get
      {
        return value35;
      }

      set
      {
        value35 = value;
      }
    }

    public int Value36
    {
      get
      {
        return value36;
      }

      set
      {
        value36 = value;
      }
    }

    public int Value37
    {
      get
      {
        return value37;
      }

      set
      {
        value37 = value;
      }
    }

    /// <summary>
    /// This is the only decimal in the record. Its value keeps exact decimal scale rather than
    /// being rounded into an int like the neighbouring numeric values.
    /// </summary>
    public decimal Value38
    {
      get
      {
        return value38;
      }

      set
      {
        value38 = value;
      }
    }

    public int Value39
    {
      get
      {
        return value39;
      }

      set
      {
        value39 = value;
      }
    }

    public int Value40
    {
      get
      {
        return value40;
      }

      set
      {
        value40 = value;
      }
    }

    public int Value41
    {
      get
      {
        return value41;
      }

      set
      {
        value41 = value;
      }
    }

    public int Value42
    {
      get
      {
        return value42;
      }

      set
      {
        value42 = value;
      }
    }

    /// <summary>
    /// The final property, completing the unbroken run from Value01 to Value43. Adding a value
    /// means adding both a field and a property with the next number.
    /// </summary>
    public int Value43
    {
      get
      {
        return value43;
      }

      set
      {
        value43 = value;
      }
    }
  }
}
