using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Email-adres.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblySupporterEmail : Attribute
    {
        /// <summary>
        /// Email-adres.
        /// </summary>
        public string SupporterEmail { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblySupporterEmail"/> type.
        /// </summary>
        /// <param name="supporterEmail">Email-adres.</param>
        public AssemblySupporterEmail(string supporterEmail)
        {
            SupporterEmail = supporterEmail;
        }
    }
}
