using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Titel ondertekening namens licentieverlener.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyLicensorSignatoryTitle : Attribute
    {
        /// <summary>
        /// Titel ondertekening namens licentieverlener.
        /// </summary>
        public string LicensorSignatoryTitle { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyLicensorSignatoryTitle"/> type.
        /// </summary>
        /// <param name="licensorSignatoryTitle">Titel ondertekenaar.</param>
        public AssemblyLicensorSignatoryTitle(string licensorSignatoryTitle)
        {
            // Accepted without checks, so null and empty values pass through. Only one title is
            // allowed for the licensor side.
            LicensorSignatoryTitle = licensorSignatoryTitle;
        }
    }
}
