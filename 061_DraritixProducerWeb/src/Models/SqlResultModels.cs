/*
 * Bundles sample and forced SQL text, a ResultSet paired with the user's language, partition and
 * object lists, whether execution is allowed, and product and license details.
 */
using Draritix.Data;

namespace Draritix.Producer.Web.Models
{
    public class ResultModel
    {
        public ResultModel(ResultSet result, string userLanguage)
        {
            Result = result;
            UserLanguage = userLanguage;
        }

        public ResultSet Result { get; set; }
        public string UserLanguage { get; set; }
    }
    public class SqlModel
    {
        public string SampleSql { get; set; }

        public string ForcedSql { get; set; }

        public ResultModel Result { get; set; }

        /// <summary>
        /// These setters and that of IsExecuteAllowed are internal, so only code in this assembly
        /// fills them; IsExecuteAllowed stays false until set.
        /// </summary>
        public PartitionsModel Partitions { get; internal set; }
        public AvailableObjectsModel AvailableObjects { get; internal set; }

        public bool IsExecuteAllowed { get; internal set; }

        public SystemInfo SystemInfo { get; set; }
    }

    public class SystemInfo
    {
        public string ProductVersion { get; set; }
        public string Product { get; set; }
        public string LicenseDescription { get; set; }
    }
}
