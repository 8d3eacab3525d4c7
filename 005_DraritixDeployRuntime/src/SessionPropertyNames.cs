namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// Names of session properties.
    /// </summary>
    public static class SessionPropertyNames
    {
        /// <summary>
        /// Installation directory.
        /// </summary>
        public const string INSTALL_INSTALLDIR = "INSTALLDIR";

        /// <summary>
        /// The kind of user: non-elevated.
        /// </summary>
        public const string INSTALL_USER_NON_ELEVATED = "INSTALL_USERNONELEVATED";

        /// <summary>
        /// E-mail of the user as discovered by accessing Microsoft Office.
        /// </summary>
        public const string INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_EMAIL = "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_EMAIL";

        /// <summary>
        /// First name of the user as discovered by accessing Microsoft Office.
        /// </summary>
        public const string INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_FIRST_NAME = "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_FIRST_NAME";

        /// <summary>
        /// Last name of the user as discovered by accessing Microsoft Office.
        /// </summary>
        public const string INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_LAST_NAME = "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_LAST_NAME";

        /// <summary>
        /// Source to retrieve the discovered e-mail address #1
        /// </summary>
        public const string INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_SOURCE = "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_SOURCE";

        /// <summary>
        /// Discovered e-mail address #1
        /// </summary>
        public const string INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_EMAIL = "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_EMAIL";

        /// <summary>
        /// Source to retrieve the discovered e-mail address #2
        /// </summary>
        public const string INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_SOURCE = "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_SOURCE";

        /// <summary>
        /// Discovered e-mail address #2
        /// </summary>
        public const string INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_EMAIL = "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_EMAIL";

        /// <summary>
        /// Source to retrieve the discovered e-mail address #3
        /// </summary>
        public const string INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_SOURCE = "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_SOURCE";

        /// <summary>
        /// Discovered e-mail address #3
        /// </summary>
        public const string INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_EMAIL = "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_EMAIL";

        /// <summary>
        /// Source to retrieve the discovered e-mail address #4
        /// </summary>
        public const string INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_SOURCE = "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_SOURCE";

        /// <summary>
        /// Discovered e-mail address #4
        /// </summary>
        public const string INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_EMAIL = "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_EMAIL";

        /// <summary>
        /// Source to retrieve the discovered e-mail address #5
        /// </summary>
        public const string INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_SOURCE = "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_SOURCE";

        /// <summary>
        /// Discovered e-mail address #5
        /// </summary>
        public const string INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL = "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL";

        /// <summary>
        /// The invariant ADO.NET provider name.
        /// </summary>
        public const string BUILD_ADONETPROVIDERINVARIANTNAME = "ADONETPROVIDERINVARIANTNAME";

        /// <summary>
        /// The manufacturer of the product.
        /// </summary>
        public const string BUILD_MANUFACTURERCOMPANYNAME = "COMPANYNAME";

        /// <summary>
        /// The product name without trademarks.
        /// </summary>
        public const string BUILD_PRODUCTNAMEWITHOUTMARKS = "PRODUCTNAMEWITHOUTMARKS";

        /// <summary>
        /// The product version with three elements.
        /// </summary>
        public const string BUILD_VERSION3ELEMENTS = "VERSION3ELEMENTS";

        /// <summary>
        /// The build number.
        /// </summary>
        public const string BUILD_NUMBER = "BUILD";

        /// <summary>
        /// VSTO manifest file to deploy. 
        /// </summary>
        public const string BUILD_VSTO_MANIFESTFILE = "VSTO_MANIFESTFILE";

        /// <summary>
        /// VSTO description as deployed. 
        /// </summary>
        public const string BUILD_VSTO_DESCRIPTION = "VSTO_DESCRIPTION";

        /// <summary>
        /// VSTO frienly name as deployed. 
        /// </summary>
        public const string BUILD_VSTO_FRIENDLYNAME = "VSTO_FRIENDLYNAME";

        /// <summary>
        /// VSTO Microsoft Office product to support. 
        /// </summary>
        public const string BUILD_VSTO_OFFICEPRODUCT = "VSTO_OFFICEPRODUCT";

        /// <summary>
        /// E-mail address of the user to be identified as user of this product.
        /// </summary>
        public const string INSTALL_USER_EMAIL_ADDRESS = "INSTALL_USER_EMAIL_ADDRESS";

        /// <summary>
        /// Identifier of the installation.
        /// </summary>
        public const string INSTALL_DRARETRO = "INSTALL_DRARETRO";

        /// <summary>
        /// Identifier of the user on this machine.
        /// </summary>
        public const string INSTALL_IUID = "INSTALL_IUID";

        /// <summary>
        /// First name of the user to be identified as user of this product.
        /// </summary>
        public const string INSTALL_USER_FIRST_NAME = "INSTALL_USER_FIRST_NAME";

        /// <summary>
        /// Last name of the user to be identified as user of this product.
        /// </summary>
        public const string INSTALL_USER_LAST_NAME = "INSTALL_USER_LAST_NAME";

        /// <summary>
        /// Mobile number of the user to be identified as user of this product.
        /// </summary>
        public const string INSTALL_USER_PHONE_NUMBER = "INSTALL_USER_PHONE_NUMBER";

        /// <summary>
        /// Language code of the user to be identified as user of this product.
        /// </summary>
        public const string INSTALL_USER_LANGUAGE_CODE = "INSTALL_USER_LANGUAGE_CODE";

    }
}
