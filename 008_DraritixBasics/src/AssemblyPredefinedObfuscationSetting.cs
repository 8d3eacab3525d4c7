using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Voorafgedefinieerde obfuscatie instellingen.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyPredefinedObfuscationSetting : Attribute
    {
        /// <summary>
        /// Voorafgedefinieerde obfuscatie instellingen.
        /// </summary>
        public string PredefinedObfuscationSetting { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyPredefinedObfuscationSetting"/> type.
        /// </summary>
        /// <param name="predefinedObfuscationSetting">Naam.</param>
        public AssemblyPredefinedObfuscationSetting(string predefinedObfuscationSetting)
        {
            // The name is stored as given and never checked against a list of defined settings.
            // Only one setting per assembly is allowed, and it is read-only afterwards.
            PredefinedObfuscationSetting = predefinedObfuscationSetting;
        }
    }
}
