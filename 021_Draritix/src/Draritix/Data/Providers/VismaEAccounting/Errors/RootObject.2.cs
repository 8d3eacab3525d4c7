/*
 * Shape of an error body read by Newtonsoft.Json, mapping three JSON keys onto properties. The
 * class is declared partial, so other declarations of RootObject may add members.
 */
using System.Reflection;
using Newtonsoft.Json;

using System;
#pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended."
#pragma warning disable 114 // Disable "CS0114 '{derivedDto}.RaisePropertyChanged(String)' hides inherited member 'dtoBase.RaisePropertyChanged(String)'. To make the current member override that implementation, add the override keyword. Otherwise add the new keyword."
#pragma warning disable 472 // Disable "CS0472 The result of the expression is always 'false' since a value of type 'Int32' is never equal to 'null' of type 'Int32?'
#pragma warning disable 1573 // Disable "CS1573: Parameter '...' has no matching param tag in the XML comment (but other parameters do)"

#pragma warning disable 1591

namespace Draritix.Data.Providers.VismaEAccounting.Errors
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude=true, ApplyToMembers=true)]
    public partial class RootObject 
    {

        /// <summary>
        /// ErrorCode is nullable, so an absent or null key gives null rather than 0, and callers
        /// can tell "no code" apart from a code of 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ErrorCode")]
        public int? ErrorCode { get; set;}

        [Newtonsoft.Json.JsonProperty("DeveloperErrorMessage")]
        public string DeveloperErrorMessage { get; set;}

        /// <summary>
        /// ErrorId is kept as raw text without parsing.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ErrorId")]
        public string ErrorId { get; set;}

    }

}

#pragma warning restore 1591
