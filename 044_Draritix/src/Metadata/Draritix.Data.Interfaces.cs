namespace Draritix.Data {
	/// <summary>
	/// Handlers return a bool, and when several are attached, invoking the delegate yields only the
	/// last handler's result.
	/// </summary>
	public delegate bool DelayedLoginEventHandler(object sender, System.EventArgs e);
  
  
  
  
  public delegate void FieldChangedEventHandler(object sender, FieldChangedEventArgs e);
  
  public interface IActionProcedures
  {
    string GetTranslation(string key);
    global::Draritix.Data.ResultSet PassthroughSqlActionTable(string actionSql, global::Draritix.Data.ParameterList parameters = null);
    T PassthroughSqlActionScalar<T>(string actionSql, global::Draritix.Data.ParameterList parameters = null);
    int PassthroughSqlAction(string actionSql, global::Draritix.Data.ParameterList parameters = null);
    /// <summary>
    /// The hash is passed in and a new hash and translation text come back through out parameters.
    /// </summary>
    void GetAllTranslations(string hash, out string newHash, out string newTranslations);
    /// <summary>
    /// The level and the message line come first, followed by context values that are all nullable
    /// or plain strings.
    /// </summary>
    bool InsertInLogging(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions, global::Draritix.Basics.LoggingLevel level, string line, string applUser = null, string messageCode = null, string guiContext = null, string guiOsUser = null, string guiMachine = null, string guiModule = null, string guiAction = null, string sqlStatement = null, string parameters = null, string refTable = null, string refKey = null, global::System.DateTime? timeUtc = null, string stack = null, global::System.Net.IPAddress guiIPAddress = null, global::System.Net.IPAddress guiIPAddressExternal = null, string windowTitle = null, string partition = null, bool? shownToUser = null, string lastNK = null, string dataContainerId = null, string billingId = null, string billingPoolIdentityId = null, string billingReference = null, string poolIdentity = null, bool? applicationManaged = null, string userMessage = null, string providerName = null, string draretro = null, string licenseCode = null, string licenseKeyIdentifier = null, global::System.Net.IPAddress ipAddressExternalSender = null, ushort? ipPortExternalSender = null, string sessionId = null, string iuid = null, global::System.Guid messageUid = default, string guiModuleName = null, string guiModuleVersion = null, string clientId = null, global::System.Guid? partyUid = null, string requestId = null, int? managedThreadId = null, int? taskId = null);
    byte[] GetLobFromUrl(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions, string url);
    object GetProfileOption(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions, string profileOption);
    System.Collections.Generic.Dictionary<string, object> GetDefaultProfileOptions(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions);
    object GetProfileOption(string profileOption);
    System.Collections.Generic.Dictionary<string, object> GetDefaultProfileOptions();
    /// <summary>
    /// All five results come back through out parameters, so callers get them in one call.
    /// </summary>
    void GetLastError(out string validationName, out string errorMessage, out string kindRequest, out string stackTrace, out string nk);
  }
  
  public interface IDataContext
  {
    global::Draritix.Data.IIntegrationManager IntegrationManager {get;}
    global::Draritix.Data.IActionProcedures ActionProcedures {get;}
    global::Draritix.Data.ITranslations Translations {get;}
    global::Draritix.Data.ConnectionManager ConnectionManager {get;}
    string Version {get;}
    string CopyrightText {get;}
    string TimeTravelProcedure {get;}
    string GetLastIdProcedure {get;}
    string RegisterInteractionProcedure {get;}
    string SetSessionInfoProcedure {get;}
    string SetSessionInfoWithPasswordProcedure {get;}
    string UnsetSessionInfoProcedure {get;}
    string TranslateKeysProcedure {get;}
    string SystemName {get;}
    string GetTranslation(string key);
    string GetTranslation(string key, params object[] args);
  }
  
  /// <summary>
  /// The generic members hide the base ones by name, so code typed against IDataContext sees the
  /// base property types.
  /// </summary>
  public interface IDataContext<AP, IM, T> : global::Draritix.Data.IDataContext
    where AP : global::Draritix.Data.IActionProcedures
    where IM : global::Draritix.Data.IIntegrationManager
  {
    IM IntegrationManager {get;}
    AP ActionProcedures {get;}
    T Translations {get;}
    
    
    
    
  }
  public interface IEntity : global::System.ICloneable, global::System.ComponentModel.INotifyPropertyChanged
  {
    void SetField(string field, object theValue);
    void SetField(global::Draritix.Data.EntityField field, object theValue);
    object GetField(global::Draritix.Data.EntityField field);
    T GetField<T>(global::Draritix.Data.EntityField field);
    void SetField(string field, string fieldTypeHint, object theValue);
    void Refresh();
    bool TimeTravelled {get;}
    void Save();
    bool IsDirty {get;}
    string ApplicationPrefix {get;}
    decimal? PK {get;}
    object NK {get;}
    string Label {get;}
    global::Draritix.Data.IFactory Factory {get;}
    T GetOriginalValue<T>(global::Draritix.Data.EntityField entityField);
    object GetOriginalValue(global::Draritix.Data.EntityField entityField);
    decimal GetPrimaryKeyValue(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions);
    decimal? GetPrimaryKeyValueNullable(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions);
  }
  
  public interface IEntityCollection : global::System.Collections.IList
  {
    void AddEmptyItem(string valueField, object valueValue, string displayField, object displayValue);
    void InsertEmptyItem(int index, string valueField, object valueValue, string displayField, object displayValue);
    global::Draritix.Data.IFactory Factory {get;}
    global::Draritix.Data.FilterObject FilterObject {get;set;}
    global::Draritix.Data.IEntity this[int index] {get;set;}
    int FetchedRowsCount {get;}
  }
  /// <summary>
  /// This does not extend the non-generic IEntityCollection, so a typed collection is not usable as
  /// one unless its class also implements it.
  /// </summary>
  public interface IEntityCollection<T> : global::System.Collections.Generic.IList<T>, global::System.Collections.IEnumerable
    where T : global::Draritix.Data.IEntity
  {
    global::Draritix.Data.FilterObject FilterObject {get;set;}
    bool FetchedCountFirst {get;set;}
    int PagingSteps {get;set;}
    int FetchedCount {get;set;}
    
    
  }
  public interface IFactory
  {
		/// <summary>
		/// deleteAllAllowed is optional and defaults to false, while the typed overload requires it
		/// explicitly.
		/// </summary>
		int Delete(global::Draritix.Data.FilterObject filterObject, bool deleteAllAllowed = false);
		global::Draritix.Data.IEntity CreateEntity(global::System.Nullable<global::System.DateTime> pointInTime, global::System.Collections.Generic.List<global::Draritix.Data.FieldDefinition> fields, global::System.Collections.Generic.List<object> values);
    global::Draritix.Data.IEntityCollection CreateCollection();
    global::Draritix.Data.EntityFieldCollection EntityFields {get;}
    global::Draritix.Data.RelationCollection Relations {get;}
    global::Draritix.Data.IEntity FetchSingle(global::Draritix.Data.FilterObject filterObject);
    /// <summary>
    /// All paging arguments are optional; the defaults are no count first, zero paging steps and
    /// fetching the count.
    /// </summary>
    global::Draritix.Data.IEntityCollection FetchMulti(global::Draritix.Data.FilterObject filterObject, bool fetchCountFirst = false, int pagingSteps = 0, bool fetchCount = true);
    int Update(global::Draritix.Data.FilterObject filterObject, global::Draritix.Data.IEntity entityObject);
    global::Draritix.Data.IEntity Insert(global::Draritix.Data.IEntity entityObject);
  }
  public interface IFactory<E, C, F, R> : global::Draritix.Data.IFactory
    where E : IEntity
    where C : IEntityCollection<E>
    where F : EntityFieldCollection
    where R : RelationCollection
  {
		E FetchSingle(global::Draritix.Data.FilterObject filterObject);
    C FetchMulti(global::Draritix.Data.FilterObject filterObject, bool fetchCountFirst = false, int pagingSteps = 0, bool fetchCount = true);
    E Insert(E entity);
    /// <summary>
    /// updateAllAllowed exists only on the typed overload and defaults to false; the untyped Update
    /// has no such flag.
    /// </summary>
    int Update(global::Draritix.Data.FilterObject filterObject, E newEntity, bool updateAllAllowed = false);
    /// <summary>
    /// There is no default here, so a call naming only the filter binds to the untyped Delete
    /// through IFactory, whose flag defaults to false.
    /// </summary>
    int Delete(global::Draritix.Data.FilterObject filterObject, bool deleteAllAllowed);
		E CreateEntity(global::System.Nullable<global::System.DateTime> pointInTime, global::System.Collections.Generic.List<global::Draritix.Data.FieldDefinition> fields, global::System.Collections.Generic.List<object> values);
    C CreateCollection();
    F EntityFields {get;}
    R Relations {get;}
    
  }
  
  public interface IIntegrationManager
  {
    bool ChangePassword(string username, string oldPassword, string newPassword);
    
    bool DeleteUser(string username, bool deleteAllRelatedData);
    UserInfo GetUser(string username);
    bool ValidateUser(string username, string password);
    
    string[] FindUsersInRole(string roleName, string username);
    string[] GetAllRoles();
    string GetPassword(string username, string answer);
    string[] GetRolesForUser(string username);
    PrivilegeInfo GetUserPrivilege(string username, string privilege);
    
    string[] GetUsersInRole(string roleName);
    bool IsUserInRole(string username, string roleName);
    bool RoleExists(string roleName);

    SiteMapInfo FindSiteMapNode(string rawUrl);
    SiteMapInfo[] GetChildNodes(string nodeKey);
    SiteMapInfo GetParentNode(string nodeKey);
    SiteMapInfo GetRootNodeCore(string rootNodeKey);
  }
  /// <summary>
  /// As with the delayed login delegate, a multicast invocation returns only the last handler's
  /// bool.
  /// </summary>
  public delegate bool StatusChangeEventHandler(object sender, StatusChangeEventArgs e);
}
