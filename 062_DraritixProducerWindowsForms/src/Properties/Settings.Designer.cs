namespace Draritix.Producer.Windows.Forms.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal LastAvailableBandwidth {
            get {
                return ((decimal)(this["LastAvailableBandwidth"]));
            }
            set {
                this["LastAvailableBandwidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double LastAvailableLatency {
            get {
                return ((double)(this["LastAvailableLatency"]));
            }
            set {
                this["LastAvailableLatency"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomProviderSettingsFile {
            get {
                return ((string)(this["CustomProviderSettingsFile"]));
            }
            set {
                this["CustomProviderSettingsFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CustomSettingsFile {
            get {
                return ((string)(this["CustomSettingsFile"]));
            }
            set {
                this["CustomSettingsFile"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ConnectionName {
            get {
                return ((string)(this["ConnectionName"]));
            }
            set {
                this["ConnectionName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserName {
            get {
                return ((string)(this["UserName"]));
            }
            set {
                this["UserName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SavePassword {
            get {
                return ((bool)(this["SavePassword"]));
            }
            set {
                this["SavePassword"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoConnect {
            get {
                return ((bool)(this["AutoConnect"]));
            }
            set {
                this["AutoConnect"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Draritix.Data.SerializableConnectionsList Connections {
            get {
                return ((global::Draritix.Data.SerializableConnectionsList)(this["Connections"]));
            }
            set {
                this["Connections"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Draritix.Windows.Forms.SerializableByteArray Password {
            get {
                return ((global::Draritix.Windows.Forms.SerializableByteArray)(this["Password"]));
            }
            set {
                this["Password"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public RecentFileCacheList RecentFileCache {
            get {
                return ((RecentFileCacheList)(this["RecentFileCache"]));
            }
            set {
                this["RecentFileCache"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public LoggingCacheList LoggingCache {
            get {
                return ((LoggingCacheList)(this["LoggingCache"]));
            }
            set {
                this["LoggingCache"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public NewsItemCacheList NewsItemCache {
            get {
                return ((NewsItemCacheList)(this["NewsItemCache"]));
            }
            set {
                this["NewsItemCache"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en")]
        public string LastLanguage {
            get {
                return ((string)(this["LastLanguage"]));
            }
            set {
                this["LastLanguage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public SerializableAddInList AddInCache {
            get {
                return ((SerializableAddInList)(this["AddInCache"]));
            }
            set {
                this["AddInCache"] = value;
            }
        }
        
        // The defaults of the Studio's new objects (applications, tables, views, columns, modules, constraints,
        // translations...): not set until the user sets them, so that the new object keeps the column's default.

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ApplicationCreateAnsiJoinsFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ApplicationCreateAnsiJoinsFlag"]));
            }
            set {
                this["ApplicationCreateAnsiJoinsFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ApplicationCreateAutocompletedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ApplicationCreateAutocompletedFlag"]));
            }
            set {
                this["ApplicationCreateAutocompletedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateColumnPrefix {
            get {
                return ((string)(this["ApplicationCreateColumnPrefix"]));
            }
            set {
                this["ApplicationCreateColumnPrefix"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateColumnType {
            get {
                return ((string)(this["ApplicationCreateColumnType"]));
            }
            set {
                this["ApplicationCreateColumnType"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateCreatedBy {
            get {
                return ((string)(this["ApplicationCreateCreatedBy"]));
            }
            set {
                this["ApplicationCreateCreatedBy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateCreatedIn {
            get {
                return ((string)(this["ApplicationCreateCreatedIn"]));
            }
            set {
                this["ApplicationCreateCreatedIn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateDateCreated {
            get {
                return ((string)(this["ApplicationCreateDateCreated"]));
            }
            set {
                this["ApplicationCreateDateCreated"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateDateInterfaceCreated {
            get {
                return ((string)(this["ApplicationCreateDateInterfaceCreated"]));
            }
            set {
                this["ApplicationCreateDateInterfaceCreated"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateDateInterfaceLastUpdated {
            get {
                return ((string)(this["ApplicationCreateDateInterfaceLastUpdated"]));
            }
            set {
                this["ApplicationCreateDateInterfaceLastUpdated"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateDateLastUpdated {
            get {
                return ((string)(this["ApplicationCreateDateLastUpdated"]));
            }
            set {
                this["ApplicationCreateDateLastUpdated"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateHActiveWhenFilled {
            get {
                return ((string)(this["ApplicationCreateHActiveWhenFilled"]));
            }
            set {
                this["ApplicationCreateHActiveWhenFilled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateHDateEnds {
            get {
                return ((string)(this["ApplicationCreateHDateEnds"]));
            }
            set {
                this["ApplicationCreateHDateEnds"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateHDateStarts {
            get {
                return ((string)(this["ApplicationCreateHDateStarts"]));
            }
            set {
                this["ApplicationCreateHDateStarts"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateHEvent {
            get {
                return ((string)(this["ApplicationCreateHEvent"]));
            }
            set {
                this["ApplicationCreateHEvent"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateHIdentity {
            get {
                return ((string)(this["ApplicationCreateHIdentity"]));
            }
            set {
                this["ApplicationCreateHIdentity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateIcon {
            get {
                return ((string)(this["ApplicationCreateIcon"]));
            }
            set {
                this["ApplicationCreateIcon"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateIdentity {
            get {
                return ((string)(this["ApplicationCreateIdentity"]));
            }
            set {
                this["ApplicationCreateIdentity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateLabel {
            get {
                return ((string)(this["ApplicationCreateLabel"]));
            }
            set {
                this["ApplicationCreateLabel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateNk {
            get {
                return ((string)(this["ApplicationCreateNk"]));
            }
            set {
                this["ApplicationCreateNk"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateCodeColumnPostFix {
            get {
                return ((string)(this["ApplicationCreateCodeColumnPostFix"]));
            }
            set {
                this["ApplicationCreateCodeColumnPostFix"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateCodeViewNameTemplate {
            get {
                return ((string)(this["ApplicationCreateCodeViewNameTemplate"]));
            }
            set {
                this["ApplicationCreateCodeViewNameTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateCodeViewTemplate {
            get {
                return ((string)(this["ApplicationCreateCodeViewTemplate"]));
            }
            set {
                this["ApplicationCreateCodeViewTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateOriginatingSystemGroup {
            get {
                return ((string)(this["ApplicationCreateOriginatingSystemGroup"]));
            }
            set {
                this["ApplicationCreateOriginatingSystemGroup"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateOriginatingSystemReference {
            get {
                return ((string)(this["ApplicationCreateOriginatingSystemReference"]));
            }
            set {
                this["ApplicationCreateOriginatingSystemReference"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreatePartition {
            get {
                return ((string)(this["ApplicationCreatePartition"]));
            }
            set {
                this["ApplicationCreatePartition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateSessionCreated {
            get {
                return ((string)(this["ApplicationCreateSessionCreated"]));
            }
            set {
                this["ApplicationCreateSessionCreated"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateSessionUpdated {
            get {
                return ((string)(this["ApplicationCreateSessionUpdated"]));
            }
            set {
                this["ApplicationCreateSessionUpdated"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateTransactionCreated {
            get {
                return ((string)(this["ApplicationCreateTransactionCreated"]));
            }
            set {
                this["ApplicationCreateTransactionCreated"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateTransactionUpdated {
            get {
                return ((string)(this["ApplicationCreateTransactionUpdated"]));
            }
            set {
                this["ApplicationCreateTransactionUpdated"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateUpdatedBy {
            get {
                return ((string)(this["ApplicationCreateUpdatedBy"]));
            }
            set {
                this["ApplicationCreateUpdatedBy"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateUpdatedIn {
            get {
                return ((string)(this["ApplicationCreateUpdatedIn"]));
            }
            set {
                this["ApplicationCreateUpdatedIn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateCvsHeader {
            get {
                return ((string)(this["ApplicationCreateCvsHeader"]));
            }
            set {
                this["ApplicationCreateCvsHeader"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ApplicationCreateDeployedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ApplicationCreateDeployedFlag"]));
            }
            set {
                this["ApplicationCreateDeployedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCompileExprParameterEffectiveDate {
            get {
                return ((string)(this["ApplicationCompileExprParameterEffectiveDate"]));
            }
            set {
                this["ApplicationCompileExprParameterEffectiveDate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCompileExprParameterPointInTime {
            get {
                return ((string)(this["ApplicationCompileExprParameterPointInTime"]));
            }
            set {
                this["ApplicationCompileExprParameterPointInTime"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCompileExprParameterGetAllTranslations {
            get {
                return ((string)(this["ApplicationCompileExprParameterGetAllTranslations"]));
            }
            set {
                this["ApplicationCompileExprParameterGetAllTranslations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCompileExprParameterGetLastIdentity {
            get {
                return ((string)(this["ApplicationCompileExprParameterGetLastIdentity"]));
            }
            set {
                this["ApplicationCompileExprParameterGetLastIdentity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCompileExprParameterRegisterInteraction {
            get {
                return ((string)(this["ApplicationCompileExprParameterRegisterInteraction"]));
            }
            set {
                this["ApplicationCompileExprParameterRegisterInteraction"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCompileExprParameterRestrictedLogon {
            get {
                return ((string)(this["ApplicationCompileExprParameterRestrictedLogon"]));
            }
            set {
                this["ApplicationCompileExprParameterRestrictedLogon"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCompileExprParameterSessionUserIdentity {
            get {
                return ((string)(this["ApplicationCompileExprParameterSessionUserIdentity"]));
            }
            set {
                this["ApplicationCompileExprParameterSessionUserIdentity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCompileExprParameterSetSessionInfo {
            get {
                return ((string)(this["ApplicationCompileExprParameterSetSessionInfo"]));
            }
            set {
                this["ApplicationCompileExprParameterSetSessionInfo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCompileExprParameterTranslateKeys {
            get {
                return ((string)(this["ApplicationCompileExprParameterTranslateKeys"]));
            }
            set {
                this["ApplicationCompileExprParameterTranslateKeys"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCompileExprParameterUnsetSessionInfo {
            get {
                return ((string)(this["ApplicationCompileExprParameterUnsetSessionInfo"]));
            }
            set {
                this["ApplicationCompileExprParameterUnsetSessionInfo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateFlagColumnPostfix {
            get {
                return ((string)(this["ApplicationCreateFlagColumnPostfix"]));
            }
            set {
                this["ApplicationCreateFlagColumnPostfix"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationFlagValueNo {
            get {
                return ((string)(this["ApplicationFlagValueNo"]));
            }
            set {
                this["ApplicationFlagValueNo"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationFlagValueYes {
            get {
                return ((string)(this["ApplicationFlagValueYes"]));
            }
            set {
                this["ApplicationFlagValueYes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ApplicationCreateIncludeCalcValueFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ApplicationCreateIncludeCalcValueFlag"]));
            }
            set {
                this["ApplicationCreateIncludeCalcValueFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ApplicationCreateIncludeNkColumnFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ApplicationCreateIncludeNkColumnFlag"]));
            }
            set {
                this["ApplicationCreateIncludeNkColumnFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateNkSeparator {
            get {
                return ((string)(this["ApplicationCreateNkSeparator"]));
            }
            set {
                this["ApplicationCreateNkSeparator"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<decimal> ApplicationCreateNumberFreeColums {
            get {
                return ((global::System.Nullable<decimal>)(this["ApplicationCreateNumberFreeColums"]));
            }
            set {
                this["ApplicationCreateNumberFreeColums"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateTableNameCodeCache {
            get {
                return ((string)(this["ApplicationCreateTableNameCodeCache"]));
            }
            set {
                this["ApplicationCreateTableNameCodeCache"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateTableNameCodes {
            get {
                return ((string)(this["ApplicationCreateTableNameCodes"]));
            }
            set {
                this["ApplicationCreateTableNameCodes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateTableNameCodeValues {
            get {
                return ((string)(this["ApplicationCreateTableNameCodeValues"]));
            }
            set {
                this["ApplicationCreateTableNameCodeValues"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateTableNameInteractions {
            get {
                return ((string)(this["ApplicationCreateTableNameInteractions"]));
            }
            set {
                this["ApplicationCreateTableNameInteractions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateTableNameTransactions {
            get {
                return ((string)(this["ApplicationCreateTableNameTransactions"]));
            }
            set {
                this["ApplicationCreateTableNameTransactions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ApplicationCreateTranslationLanguage {
            get {
                return ((string)(this["ApplicationCreateTranslationLanguage"]));
            }
            set {
                this["ApplicationCreateTranslationLanguage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreateFlag"]));
            }
            set {
                this["TableCreateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreateAutocompletedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreateAutocompletedFlag"]));
            }
            set {
                this["TableCreateAutocompletedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreateDerivedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreateDerivedFlag"]));
            }
            set {
                this["TableCreateDerivedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreateIsInterfaceFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreateIsInterfaceFlag"]));
            }
            set {
                this["TableCreateIsInterfaceFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreateCreateHistoryFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreateCreateHistoryFlag"]));
            }
            set {
                this["TableCreateCreateHistoryFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreateShowHistoryFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreateShowHistoryFlag"]));
            }
            set {
                this["TableCreateShowHistoryFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreateGrantSelectFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreateGrantSelectFlag"]));
            }
            set {
                this["TableCreateGrantSelectFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreateGrantInsertFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreateGrantInsertFlag"]));
            }
            set {
                this["TableCreateGrantInsertFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreateGrantUpdateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreateGrantUpdateFlag"]));
            }
            set {
                this["TableCreateGrantUpdateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreateGrantDeleteFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreateGrantDeleteFlag"]));
            }
            set {
                this["TableCreateGrantDeleteFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TableCreateDefaultRefColumns {
            get {
                return ((string)(this["TableCreateDefaultRefColumns"]));
            }
            set {
                this["TableCreateDefaultRefColumns"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableCreatePartitionFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableCreatePartitionFlag"]));
            }
            set {
                this["TableCreatePartitionFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewHardCodedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ViewHardCodedFlag"]));
            }
            set {
                this["ViewHardCodedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewCreateHardCodedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ViewCreateHardCodedFlag"]));
            }
            set {
                this["ViewCreateHardCodedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewCreateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ViewCreateFlag"]));
            }
            set {
                this["ViewCreateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewGrantSelectFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ViewGrantSelectFlag"]));
            }
            set {
                this["ViewGrantSelectFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewGrantInsertFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ViewGrantInsertFlag"]));
            }
            set {
                this["ViewGrantInsertFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewGrantUpdateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ViewGrantUpdateFlag"]));
            }
            set {
                this["ViewGrantUpdateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewGrantDeleteFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ViewGrantDeleteFlag"]));
            }
            set {
                this["ViewGrantDeleteFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewCreateTempTableFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ViewCreateTempTableFlag"]));
            }
            set {
                this["ViewCreateTempTableFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ModuleCreateAutocompletedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ModuleCreateAutocompletedFlag"]));
            }
            set {
                this["ModuleCreateAutocompletedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ModuleCreateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ModuleCreateFlag"]));
            }
            set {
                this["ModuleCreateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ApplicationLanguageUsableInUiFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ApplicationLanguageUsableInUiFlag"]));
            }
            set {
                this["ApplicationLanguageUsableInUiFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> IndexUniqueFlag {
            get {
                return ((global::System.Nullable<bool>)(this["IndexUniqueFlag"]));
            }
            set {
                this["IndexUniqueFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> IndexCreateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["IndexCreateFlag"]));
            }
            set {
                this["IndexCreateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnTranslatableFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnTranslatableFlag"]));
            }
            set {
                this["TableColumnTranslatableFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnCreateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnCreateFlag"]));
            }
            set {
                this["TableColumnCreateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnNullableFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnNullableFlag"]));
            }
            set {
                this["TableColumnNullableFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnDisplayFilterFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnDisplayFilterFlag"]));
            }
            set {
                this["TableColumnDisplayFilterFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnDisplayResultsFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnDisplayResultsFlag"]));
            }
            set {
                this["TableColumnDisplayResultsFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnDisplayLovFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnDisplayLovFlag"]));
            }
            set {
                this["TableColumnDisplayLovFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnDisplayRecordFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnDisplayRecordFlag"]));
            }
            set {
                this["TableColumnDisplayRecordFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TableColumnConversion {
            get {
                return ((string)(this["TableColumnConversion"]));
            }
            set {
                this["TableColumnConversion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnUserChangeableFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnUserChangeableFlag"]));
            }
            set {
                this["TableColumnUserChangeableFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnConfidentialFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnConfidentialFlag"]));
            }
            set {
                this["TableColumnConfidentialFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnDerivedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnDerivedFlag"]));
            }
            set {
                this["TableColumnDerivedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TableColumnSpellCheckFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TableColumnSpellCheckFlag"]));
            }
            set {
                this["TableColumnSpellCheckFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> RefConstraintCreateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["RefConstraintCreateFlag"]));
            }
            set {
                this["RefConstraintCreateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> RefConstraintDisplayFlag {
            get {
                return ((global::System.Nullable<bool>)(this["RefConstraintDisplayFlag"]));
            }
            set {
                this["RefConstraintDisplayFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> AttributeRuleCreateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["AttributeRuleCreateFlag"]));
            }
            set {
                this["AttributeRuleCreateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewElementLeftOuterJoin {
            get {
                return ((global::System.Nullable<bool>)(this["ViewElementLeftOuterJoin"]));
            }
            set {
                this["ViewElementLeftOuterJoin"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewColumnAutocompletedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ViewColumnAutocompletedFlag"]));
            }
            set {
                this["ViewColumnAutocompletedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ViewColumnCreateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ViewColumnCreateFlag"]));
            }
            set {
                this["ViewColumnCreateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ModuleViewUsageAutocompletedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ModuleViewUsageAutocompletedFlag"]));
            }
            set {
                this["ModuleViewUsageAutocompletedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ModuleViewUsageSelectFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ModuleViewUsageSelectFlag"]));
            }
            set {
                this["ModuleViewUsageSelectFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ModuleViewUsageInsertFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ModuleViewUsageInsertFlag"]));
            }
            set {
                this["ModuleViewUsageInsertFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ModuleViewUsageUpdateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ModuleViewUsageUpdateFlag"]));
            }
            set {
                this["ModuleViewUsageUpdateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ModuleViewUsageDeleteFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ModuleViewUsageDeleteFlag"]));
            }
            set {
                this["ModuleViewUsageDeleteFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ModuleViewUsageLookupFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ModuleViewUsageLookupFlag"]));
            }
            set {
                this["ModuleViewUsageLookupFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ModuleViewUsageCreateFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ModuleViewUsageCreateFlag"]));
            }
            set {
                this["ModuleViewUsageCreateFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ModuleParameterAutocompletedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ModuleParameterAutocompletedFlag"]));
            }
            set {
                this["ModuleParameterAutocompletedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> GlossaryTermTranslationLanguageIndependentFlag {
            get {
                return ((global::System.Nullable<bool>)(this["GlossaryTermTranslationLanguageIndependentFlag"]));
            }
            set {
                this["GlossaryTermTranslationLanguageIndependentFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TranslationResourceFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TranslationResourceFlag"]));
            }
            set {
                this["TranslationResourceFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TranslationGlossaryFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TranslationGlossaryFlag"]));
            }
            set {
                this["TranslationGlossaryFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> TranslationLanguageIndependentFlag {
            get {
                return ((global::System.Nullable<bool>)(this["TranslationLanguageIndependentFlag"]));
            }
            set {
                this["TranslationLanguageIndependentFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> ApplicationUserChangesAllowedFlag {
            get {
                return ((global::System.Nullable<bool>)(this["ApplicationUserChangesAllowedFlag"]));
            }
            set {
                this["ApplicationUserChangesAllowedFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> RoleChangeAllApplicationsFlag {
            get {
                return ((global::System.Nullable<bool>)(this["RoleChangeAllApplicationsFlag"]));
            }
            set {
                this["RoleChangeAllApplicationsFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Nullable<bool> RoleSeeAllApplicationsFlag {
            get {
                return ((global::System.Nullable<bool>)(this["RoleSeeAllApplicationsFlag"]));
            }
            set {
                this["RoleSeeAllApplicationsFlag"] = value;
            }
        }
    
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("query-result-layout")]
        public string ProducerSqlEditorResultLayout {
            get {
                return ((string)(this["ProducerSqlEditorResultLayout"]));
            }
            set {
                this["ProducerSqlEditorResultLayout"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public string ThumbnailOtherHeightMin {
            get {
                return ((string)(this["ThumbnailOtherHeightMin"]));
            }
            set {
                this["ThumbnailOtherHeightMin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public string ThumbnailOtherWidthMin {
            get {
                return ((string)(this["ThumbnailOtherWidthMin"]));
            }
            set {
                this["ThumbnailOtherWidthMin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string ThumbnailPaddingOn {
            get {
                return ((string)(this["ThumbnailPaddingOn"]));
            }
            set {
                this["ThumbnailPaddingOn"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public string ThumbnailPdfHeightMin {
            get {
                return ((string)(this["ThumbnailPdfHeightMin"]));
            }
            set {
                this["ThumbnailPdfHeightMin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        public string ThumbnailPdfWidthMin {
            get {
                return ((string)(this["ThumbnailPdfWidthMin"]));
            }
            set {
                this["ThumbnailPdfWidthMin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string ThumbnailSmoothingOff {
            get {
                return ((string)(this["ThumbnailSmoothingOff"]));
            }
            set {
                this["ThumbnailSmoothingOff"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UserInterfaceTranslateColumnNames {
            get {
                return ((bool)(this["UserInterfaceTranslateColumnNames"]));
            }
            set {
                this["UserInterfaceTranslateColumnNames"] = value;
            }
        }

        /// <summary>The privilege whose holders may grant the views' privileges (a user setting without a default).</summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string PriaGranter {
            get {
                return ((string)(this["PriaGranter"]));
            }
            set {
                this["PriaGranter"] = value;
            }
        }
    }
}
