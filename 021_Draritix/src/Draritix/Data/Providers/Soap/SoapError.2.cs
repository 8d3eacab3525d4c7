namespace Draritix.Data.Providers.Soap
{
    /// <summary>
    /// Holds the parts of one SOAP fault. The string properties are null until assigned, IsHandled
    /// starts false, CreatedUtc takes the time of construction, and WebRequestStartUtc holds
    /// DateTime.MinValue until it is set.
    /// </summary>
    public class SoapError
    {
        /// <summary>
        /// Gets or sets the standard SOAP Fault Code.
        /// </summary>
        public String FaultCode { get; set; }
        /// <summary>
        /// Gets or sets the standard SOAP Fault Message.
        /// </summary>
        public String FaultMessage { get; set; }
        /// <summary>
        /// Gets or sets the standard SOAP Fault Detail.
        /// </summary>
        public String FaultDetail { get; set; }
        /// <summary>
        /// Gets or sets the standard SOAP Fault natural key that can be retrieved from Detail\GetResponse\FaultKeyDataList\FaultKeyData where key == 'NaturalKey' .
        /// </summary>
        public String NaturalKey { get; set; }
        /// <summary>
        /// Gets or sets the standard SOAP kind of Request.
        /// </summary>
        public String KindRequest { get; set; }
        /// <summary>
        /// Gets or sets the a flag that indicates if this SOAP exception actually results in a exception that is thrown or not.
        /// </summary>
        public Boolean IsHandled { get; set; } = false;
        /// <summary>
        /// Gets or sets the DateTime indicating when this request was generated.
        /// </summary>
        public DateTime CreatedUtc { get; set; } = DateTime.UtcNow;
        /// <summary>
        /// Gets or sets the UTC DateTime indicating when the internal call to the web request was started.
        /// </summary>
        public DateTime WebRequestStartUtc { get; set; }
    }

}
