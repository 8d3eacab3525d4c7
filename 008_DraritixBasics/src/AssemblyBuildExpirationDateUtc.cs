/*
 * Assembly-level attribute that stores a build expiration date at midnight UTC, set only by its
 * constructor.
 */
using System;

namespace Draritix.Basics
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyBuildExpirationDateUtc : Attribute
    {
        private DateTime? _expirationDateUtc;

        /// <summary>
        /// Expiration date in UTC.
        /// </summary>
        public AssemblyBuildExpirationDateUtc(int expirationYear, int expirationMonth, int expirationDay)
        {
            // Invalid parts, such as month 13 or 30 February, make the DateTime constructor throw
            // ArgumentOutOfRangeException.
            this.ExpirationDateUtc = new DateTime(expirationYear, expirationMonth, expirationDay, 0, 0, 0, DateTimeKind.Utc);
        }

        public DateTime? ExpirationDateUtc
        {
            get => _expirationDateUtc;
            private set => _expirationDateUtc = value;
        }
    }
}
