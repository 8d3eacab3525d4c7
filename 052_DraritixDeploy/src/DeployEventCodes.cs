namespace Draritix.Deploy
{
    /// <summary>
    /// Codes for deployment events.
    /// </summary>
    public class DeployEventCodes
    {

        /// <summary>
        /// Constant value for a new MSI package has been created.
        /// </summary>
        public const string deploy001 = "deploy001";

        /// <summary>
        /// Constant value for a new obfuscation mapping package has been created.
        /// </summary>
        public const string deploy002 = "deploy002";
        
        /// <summary>
        /// Constant value for a new NuGet package has been created.
        /// </summary>
        public const string deploy003 = "deploy003";
        
        /// <summary>
        /// Constant value for a new Chocolatey package has been created.
        /// </summary>
        public const string deploy004 = "deploy004";
   }
}
