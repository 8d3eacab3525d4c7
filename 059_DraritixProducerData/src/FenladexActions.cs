/*
 * Declares string constants that name actions. Every value matches its constant's name except
 * Find. Code elsewhere can refer to an action through a constant instead of repeating the literal.
 * Because these are const, each value is copied into every assembly that uses it at compile time,
 * so a changed value reaches a caller only after that caller is rebuilt.
 */
using Draritix.Data;

namespace Draritix.Producer.Data {
    /// <summary>
    /// Holds only constants and no instance state, so no object is needed; callers read a value
    /// through the type name, as in FenladexActions.CheckLicense.
    /// </summary>
    public class FenladexActions {
        public const string CheckLicense = "CheckLicense";
        public const string ExecuteLogonChecks = "ExecuteLogonChecks";
        public const string TestFillOutputFill = "TestFillOutputFill";
        public const string TestFillOutputNop = "TestFillOutputNop";
        public const string EnableDbmsOutput = "EnableDbmsOutput";
        public const string DisableDbmsOutput = "DisableDbmsOutput";
        public const string CopyApplication = "CopyApplication";
        public const string XLSDump = "XLSDump";
        public const string AutoComplete = "AutoComplete";
        public const string SetActionForLogging = "SetActionForLogging";
        public const string SetRequestedPageForLogging = "SetRequestedPageForLogging";
        public const string RegisterInteraction = "RegisterInteraction";
        public const string SetPointInTime = "SetPointInTime";
        public const string SetSessionInfo = "SetSessionInfo";
        public const string SetSessionInfoWithPassword = "SetSessionInfoWithPassword";
        public const string UnsetSessionInfo = "UnsetSessionInfo";
        public const string LogError = "LogError";
        public const string LogWarning = "LogWarning";
        public const string LogInformation = "LogInformation";
        public const string LogAudit = "LogAudit";
        public const string LogDebug = "LogDebug";
        public const string GetCurrentUserName = "GetCurrentUserName";
        public const string GetCurrentUserLanguage = "GetCurrentUserLanguage";
        public const string TestFillOutputGetOutput = "TestFillOutputGetOutput";
        public const string GetSiteId = "GetSiteId";
        public const string GetLobFromUrl = "GetLobFromUrl";
        public const string GetAllOutput = "GetAllOutput";
        public const string TranslateKeys = "TranslateKeys";
        public const string GetLastId = "GetLastId";
        public const string CheckDraritixProducerRepository = "CheckDraritixProducerRepository";
        public const string GetColumnDefinitionsFromQuery = "GetColumnDefinitionsFromQuery";
        public const string SqlLoaderExportCtl = "SqlLoaderExportCtl";
        public const string SqlLoaderExportData = "SqlLoaderExportData";
        public const string XMLDump = "XMLDump";
        /// <summary>
        /// Find is the one member whose value differs from its name, so code that compares against
        /// the literal "Find" rather than this constant will not match "Find_IP".
        /// </summary>
        public const string Find = "Find_IP";
        public const string GlossaryExport = "GlossaryExport";
        public const string ExplainPlan = "ExplainPlan";
        public const string FreeFieldSpecification = "FreeFieldSpecification";
    }
}
