namespace Draritix.Data
{
    /// <summary>
    /// Custom types available in the Draritix SQL Language.
    /// </summary>
    public static class PSqlDatabaseDataType
    {
        /// <summary>
        /// These names are the values the SQL language sees; renaming one changes what scripts must
        /// write.
        /// </summary>
        public const string pls_integer = "pls_integer";
        public const string excel_workbook = "excel_workbook";
        public const string excel_worksheet = "excel_worksheet";
        public const string aws_s3_client = "aws_s3_client";
        public const string aws_ses_client = "aws_ses_client";
        
        /// <summary>
        /// All supported data types.
        /// </summary>
        /// <returns>List of supported data types.</returns>
        public static string[] All
        {
            // A new array is built on every read, so callers may modify the result without
            // affecting other callers.
            get
            {
                return
                    new[]
                    {
                        pls_integer,
                        excel_workbook,
                        excel_worksheet,
                        aws_s3_client,
                        aws_ses_client
                    };
            }
        }
    }
}
