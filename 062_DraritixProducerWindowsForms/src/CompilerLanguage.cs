using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Enum CompilerLanguage
    /// </summary>
    public enum CompilerLanguage
    {
        /// <summary>
        /// The C# language.
        /// </summary>
        CSharp,

        /// <summary>
        /// The Visual Basic language.
        /// </summary>
        VisualBasic,

        /// <summary>
        /// The PowerShell language (the Excel add-in's hooks).
        /// </summary>
        PowerShell
    }
}
