using System;
using System.Text.Json.Serialization;

/// <summary>
/// All string fields start as null and IsHandled as false until a caller fills them in.
/// </summary>
public class SoapError
{
    public SoapError()
    {
    }

    private string _faultCode;
    private string _faultMessage;
    private string _faultDetail;
    private string _naturalKey;
    private string _kindRequest;

    private bool _isHandled;
    /// <summary>
    /// Stamped with the UTC time at which this instance is constructed, not when the fault
    /// occurred, unless a caller overwrites it through the setter.
    /// </summary>
    private DateTime _createdUtc = DateTime.UtcNow;
    /// <summary>
    /// Stays DateTime.MinValue until assigned, so an unset start time reads as the minimum date.
    /// </summary>
    private DateTime _webRequestStartUtc;

    /// <summary>
    /// Gets or sets the fault code.
    /// </summary>
    /// <value>The fault code.</value>
    public string FaultCode
    {
        get { return _faultCode; }
        set { _faultCode = value; }
    }

    /// <summary>
    /// Gets or sets the fault message.
    /// </summary>
    /// <value>The fault message.</value>
    public string FaultMessage
    {
        get { return _faultMessage; }
        set { _faultMessage = value; }
    }

    /// <summary>
    /// Gets or sets the fault details.
    /// </summary>
    /// <value>The fault details.</value>
    public string FaultDetail
    {
        get { return _faultDetail; }
        set { _faultDetail = value; }
    }

    /// <summary>
    /// Gets or sets the natural key.
    /// </summary>
    /// <value>The natural key.</value>
    public string NaturalKey
    {
        get { return _naturalKey; }
        set { _naturalKey = value; }
    }

    /// <summary>
    /// Gets or sets the kind request.
    /// </summary>
    public string KindRequest
    {
        get { return _kindRequest; }
        set { _kindRequest = value; }
    }

    /// <summary>
    /// Gets or sets whether the error has been handled.
    /// </summary>
    /// <value>
    ///   <c>true</c> if the error has been handled; otherwise, <c>false</c>.
    /// </value>
    public bool IsHandled
    {
        get { return _isHandled; }
        set { _isHandled = value; }
    }

    /// <summary>
    /// Gets or sets the created UTC.
    /// </summary>
    /// <value>The created UTC.</value>
    public DateTime CreatedUtc
    {
        get { return _createdUtc; }
        set { _createdUtc = value; }
    }

    public DateTime WebRequestStartUtc
    {
        get { return _webRequestStartUtc; }
        set { _webRequestStartUtc = value; }
    }
}
