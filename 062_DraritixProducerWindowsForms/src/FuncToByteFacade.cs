using System;
using System.Security.Permissions;
using System.Web;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Computes a byte array through a function once and caches the result.
    /// </summary>
    [Serializable]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class FuncToByteFacade
    {
        private byte[] bytes;

        public FuncToByteFacade(Func<byte[]> function)
        {
            // Function is not called here. The bytes are computed on the first read of Bytes.
            Function = function;
        }


        /// <summary>
        /// The underlying function to generate the bytes.
        /// </summary>
        public Func<byte[]> Function
        {
            // After Bytes has been computed, assigning a new Function does not change the cached
            // array.
            get;
            set;
        }

        /// <summary>
        /// The bytes, computed by the function on first access.
        /// </summary>
        public byte[] Bytes
        {
            get
            {
                // A null result is not cached, so a Function that returns null is called again on
                // every access.
                if(bytes == null)
                {
                    // With no Function the getter returns null without caching anything. A
                    // Function set later is then used on the next access.
                    if(Function != null)
                    {
                        // Nothing locks this step, so two threads reading for the first time may
                        // both call Function, and the last result is kept.
                        bytes = Function();
                    }
                }

                return bytes;
            }
        }

        public static implicit operator byte[](FuncToByteFacade m)
        {
            // Converting a null facade gives null instead of throwing.
            if(m == null)
            {
                return null;
            }

            return m.Bytes;
        }
    }
}
