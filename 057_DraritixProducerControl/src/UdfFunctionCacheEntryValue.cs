using Draritix.Basics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Value stored in the function cache.
    /// </summary>
    public class UdfFunctionCacheEntryValue
    {
        /// <summary>
        /// The fingerprint.
        /// </summary>
        public string fingerPrint { get; set; }

        /// <summary>
        /// The function invocation result.
        /// </summary>
        public object ReturnValue { get; set; }
        
        public UdfFunctionCacheEntryValue(string fingerPrint, object returnValue)
        {
            this.fingerPrint = fingerPrint;
            this.ReturnValue = returnValue;
        }

        /// <summary>
        /// Always reports zero bytes, so cached entries do not add to any size-based limit.
        /// </summary>
        public long? GetEstimatedSizeBytes()
        {
            return 0;
        }
    }
}
