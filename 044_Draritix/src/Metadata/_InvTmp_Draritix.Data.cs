namespace Metadata {
	internal sealed class BoolTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(bool).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class FactoryCast
  {
  	internal static global::Draritix.Data.IFactory ToFactory(object value)
    	{
    		// A direct cast throws InvalidCastException on a wrong type, but lets null through as
    		// null.
    		return (global::Draritix.Data.IFactory)value;
    	}
  }
}
namespace Metadata {
	internal sealed class PropertyChangedCast
  {
  	internal static System.ComponentModel.PropertyChangedEventHandler ToPropertyChangedHandler(object value)
    	{
    		return (System.ComponentModel.PropertyChangedEventHandler)value;
    	}
  }
}
namespace Metadata {
	internal sealed class FieldChangedCast
  {
  	internal static global::Draritix.Data.FieldChangedEventHandler ToFieldChangedHandler(object value)
    	{
    		return (global::Draritix.Data.FieldChangedEventHandler)value;
    	}
  }
}
namespace Metadata {
	internal sealed class ConstructorInfoAs
  {
  	internal static System.Reflection.ConstructorInfo AsConstructorInfo(object value)
    	{
    		// The as operator gives null on a wrong type instead of throwing, so callers must
    		// check the result.
    		return value as System.Reflection.ConstructorInfo;
    	}
  }
}
namespace Metadata {
	internal sealed class DateTimeUnbox
  {
  	internal static System.DateTime UnboxDateTime(object value)
    	{
    		// Unboxing needs a boxed DateTime: null throws NullReferenceException, and any other
    		// boxed type, even a DateTime?-compatible string, throws InvalidCastException.
    		return (System.DateTime)value;
    	}
  }
}
namespace Metadata {
	internal sealed class MethodInfoCast
  {
  	internal static System.Reflection.MethodInfo ToMethodInfo(object value)
    	{
    		return (System.Reflection.MethodInfo)value;
    	}
  }
}
namespace Metadata {
	internal sealed class ConnectionDataProviderCast
  {
  	internal static global::Draritix.Data.IConnectionDataProvider ToConnectionDataProvider(object value)
    	{
    		return (global::Draritix.Data.IConnectionDataProvider)value;
    	}
  }
}
namespace Metadata {
	internal sealed class OpCodesTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(System.Reflection.Emit.OpCodes).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class ObjectArrayNew
  {
  	internal static object[] NewObjectArray(int value)
    	{
    		// A negative size throws OverflowException, and zero gives an empty array.
    		return new object[value];
    	}
  }
}
namespace Metadata {
	internal sealed class HttpHelperCast
  {
  	internal static global::Draritix.Data.HttpHelper ToHttpHelper(object value)
    	{
    		return (global::Draritix.Data.HttpHelper)value;
    	}
  }
}
namespace Metadata {
	internal sealed class TypeArrayNew
  {
  	internal static System.Type[] NewTypeArray(int value)
    	{
    		// A negative size throws OverflowException; the elements start as null.
    		return new System.Type[value];
    	}
  }
}
namespace Metadata {
	internal sealed class TypeArrayHolder
  {
  	/// <summary>
  	/// This is one static slot shared by every caller and thread, so a value written here can be
  	/// replaced by any later write before it is read.
  	/// </summary>
  	internal static System.Type[] Current;
  }
}
namespace Metadata {
	internal sealed class UlongArrayNew
  {
  	internal static ulong[] NewUlongArray(int value)
    	{
    		// A negative size throws OverflowException; the elements start as zero.
    		return new ulong[value];
    	}
  }
}
namespace Metadata {
	internal sealed class ImageTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(System.Drawing.Image).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class DecimalTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(decimal).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class DisposableAs
  {
  	internal static System.IDisposable AsDisposable(object value)
    	{
    		// The result is null both for null input and for objects that do not implement
    		// IDisposable.
    		return value as System.IDisposable;
    	}
  }
}
namespace Metadata {
	internal sealed class StringConcatFour
  {
  	internal static string ConcatFour(string first, string second, string third, string fourth)
    	{
    		// Null parts act as empty strings in concatenation, so the result is never null; for
    		// example "a", null, "b", "c" gives "abc".
    		return first + second + third + fourth;
    	}
  }
}
namespace Metadata {
	internal sealed class XmlNodeCast
  {
  	internal static System.Xml.XmlNode ToXmlNode(object value)
    	{
    		return (System.Xml.XmlNode)value;
    	}
  }
}
namespace Metadata {
	internal sealed class EventHandlerCast
  {
  	internal static System.EventHandler ToEventHandler(object value)
    	{
    		return (global::System.EventHandler)value;
    	}
  }
}
namespace Metadata {
	internal sealed class ObjectTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(global::System.Object).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class NullableDecimalReset
  {
  	internal static void ResetNullableDecimal(ref System.Nullable<decimal> value)
    	{
    		// The caller's variable is set through the reference, so the field passed in loses its
    		// value and HasValue becomes false.
    		value = (decimal?)null;
    	}
  }
}
namespace Metadata {
	internal sealed class EntityCollectionCast
  {
  	internal static global::Draritix.Data.IEntityCollection ToEntityCollection(object value)
    	{
    		return (global::Draritix.Data.IEntityCollection)value;
    	}
  }
}
namespace Metadata {
	internal sealed class NullableIntReset
  {
  	internal static void ResetNullableInt(ref System.Nullable<int> value)
    	{
    		// The caller's variable is set through the reference, so HasValue becomes false.
    		value = (int?)null;
    	}
  }
}
namespace Metadata {
	internal sealed class DataProviderCast
  {
  	internal static global::Draritix.Data.IDataProvider ToDataProvider(object value)
    	{
    		return (global::Draritix.Data.IDataProvider)value;
    	}
  }
}
namespace Metadata {
	internal sealed class ByteArrayTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(byte[]).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class NullableDateTimeUnbox
  {
  	internal static System.Nullable<System.DateTime> UnboxNullableDateTime(object value)
    	{
    		// A null input gives a null DateTime? and no exception; a boxed value of any other
    		// type throws InvalidCastException.
    		return (System.DateTime?)value;
    	}
  }
}
namespace Metadata {
	internal sealed class AssemblyEquality
  {
  	internal static bool AreSameAssembly(System.Reflection.Assembly left, global::System.Reflection.Assembly right)
    	{
    		// The == operator on Assembly compares equality; two nulls are equal, and null against
    		// an assembly is not.
    		return left == right;
    	}
  }
}
namespace Metadata {
	internal sealed class NullableByteArrayTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		// This is an array of nullable bytes, a distinct type from byte[], so type comparisons
    		// against it do not match plain byte arrays.
    		return typeof(byte?[]).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class TypeAs
  {
  	internal static System.Type AsType(object value)
    	{
    		// The result is null both for null input and for non-Type objects.
    		return value as System.Type;
    	}
  }
}
namespace Metadata {
	internal sealed class NullableBoolTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(bool?).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class FieldInfoAs
  {
  	internal static System.Reflection.FieldInfo AsFieldInfo(object value)
    	{
    		// The result is null both for null input and for non-FieldInfo objects.
    		return value as System.Reflection.FieldInfo;
    	}
  }
}
namespace Metadata {
	internal sealed class NullableDecimalTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(decimal?).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class ByteArrayNew
  {
  	internal static byte[] NewByteArray(int value)
    	{
    		// A negative size throws OverflowException; the elements start as zero.
    		return new byte[value];
    	}
  }
}
namespace Metadata {
	internal sealed class OpCodeArrayNew
  {
  	internal static System.Reflection.Emit.OpCode[] NewOpCodeArray(int value)
    	{
    		// A negative size throws OverflowException; the elements start as default OpCode
    		// values.
    		return new System.Reflection.Emit.OpCode[value];
    	}
  }
}
namespace Metadata {
	internal sealed class TokenCast
  {
  	internal static global::Antlr.Runtime.IToken ToToken(object value)
    	{
    		return (global::Antlr.Runtime.IToken)value;
    	}
  }
}
namespace Metadata {
	internal sealed class DateTimeDifference
  {
  	internal static System.TimeSpan Subtract(System.DateTime left, System.DateTime right)
    	{
    		// The result is negative when left is earlier than right; Kind is ignored, so local
    		// and UTC values are compared by raw ticks.
    		return left - right;
    	}
  }
}
namespace Metadata {
	internal sealed class ListChangedCast
  {
  	internal static System.ComponentModel.ListChangedEventHandler ToListChangedHandler(object value)
    	{
    		return (System.ComponentModel.ListChangedEventHandler)value;
    	}
  }
}
namespace Metadata {
	internal sealed class ConnectionManagerCast
  {
  	internal static global::Draritix.Data.ConnectionManager ToConnectionManager(object value)
    	{
    		return (global::Draritix.Data.ConnectionManager)value;
    	}
  }
}
namespace Draritix.Data {
	/// <summary>
	/// Handlers return a bool, and when several are attached, invoking the delegate yields only the
	/// last handler's result.
	/// </summary>
	public delegate bool DelayedLoginEventHandler(object sender, System.EventArgs e);
  
  
  
  
  public delegate void FieldChangedEventHandler(object sender, FieldChangedEventArgs e);
  
  public interface IActionProcedures
  {
		void Login(string p_page, string p_method, string p_username, string p_action, string p_ipaddress, string p_hostname, string p_request_url, string p_session_id);
    void Login(string p_page, string p_method, string p_username, string p_password, string p_action, string p_ipaddress, string p_hostname, string p_request_url, string p_session_id);
    void RestrictedAccessLogin(string p_page, string p_method, string p_username, string p_password, string p_action, string p_ipaddress, string p_hostname, string p_request_url, string p_session_id, string p_settings_file_name, bool isAutoConnected, decimal? partition, string applicationName, string applicationVersion);
    string GetVersion();
    void RemoveLoginInfo();
    void SetPointInTime(global::System.DateTime? pointInTime);
    string GetTranslation(string key);
    /// <summary>
    /// The hash is passed in and a new hash and translation text come back through out parameters.
    /// </summary>
    void GetAllTranslations(string hash, out string newHash, out string newTranslations);
    /// <summary>
    /// The level and the message line come first, followed by context values that are all nullable
    /// or plain strings.
    /// </summary>
    void InsertInLogging(LoggingLevel level, string p_line, string p_appl_user, string p_message_code, string p_gui_context, string p_gui_os_user, string p_gui_machine, string p_gui_module, string p_gui_action, string p_sql_statement, string p_parameters, string p_ref_table, string p_ref_key, global::System.DateTime? p_time, string p_stack, string p_gui_ip_address_internal, string p_gui_ip_address_external, string p_window_title, global::System.Nullable<int> p_partition, bool? p_shown_to_user, string p_last_nk, string p_site_id);
    byte[] GetLobFromUrl(string url);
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
  public interface ITranslator
  {
    string Translate(string key);
  }
  /// <summary>
  /// As with the delayed login delegate, a multicast invocation returns only the last handler's
  /// bool.
  /// </summary>
  public delegate bool StatusChangeEventHandler(object sender, StatusChangeEventArgs e);
}
namespace Metadata {
	internal sealed class DataProviderTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(global::Draritix.Data.IDataProvider).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class DateTimeTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(System.DateTime).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class EntityFieldHolder
  {
  	/// <summary>
  	/// This is one static slot shared by every caller and thread, so the last write wins.
  	/// </summary>
  	internal static global::Draritix.Data.EntityField Current;
  }
}
namespace Metadata {
	internal sealed class DataContextCast
  {
  	internal static global::Draritix.Data.DataContextBase ToDataContextBase(object value)
    	{
    		return (global::Draritix.Data.DataContextBase)value;
    	}
  }
}
namespace Metadata {
	internal sealed class OpCodeUnbox
  {
  	internal static System.Reflection.Emit.OpCode UnboxOpCode(object value)
    	{
    		// Unboxing needs a boxed OpCode, because OpCode is a struct; null throws
    		// NullReferenceException instead of giving a default OpCode.
    		return (System.Reflection.Emit.OpCode)value;
    	}
  }
}
namespace Metadata {
	internal sealed class ParameterArrayLength
  {
  	/// <summary>
  	/// The int length is widened to a native unsigned size, so it never goes negative; a null array
  	/// throws NullReferenceException before the cast.
  	/// </summary>
  	internal static nuint GetParameterArrayLength(System.Reflection.ParameterInfo[] value)
    	{
    		return (nuint)value.Length;
    	}
  }
}
namespace Metadata {
	internal sealed class EntityBaseCast
  {
  	internal static global::Draritix.Data.EntityBase ToEntityBase(object value)
    	{
    		return (global::Draritix.Data.EntityBase)value;
    	}
  }
}
namespace Metadata {
	internal sealed class MemoryStreamHolder
  {
  	/// <summary>
  	/// This is one static slot shared by all callers, and nothing here disposes the stream it
  	/// holds.
  	/// </summary>
  	internal static global::System.IO.MemoryStream Current;
  }
}
namespace Metadata {
	internal sealed class StringAs
  {
  	internal static string AsString(object value)
    	{
    		// The result is null for non-string values, so a boxed number never turns into its
    		// text here.
    		return value as string;
    	}
  }
}
namespace Metadata {
	internal sealed class MethodBaseAs
  {
  	internal static System.Reflection.MethodBase AsMethodBase(object value)
    	{
    		// The result is null both for null input and for objects that are not MethodBase.
    		return value as System.Reflection.MethodBase;
    	}
  }
}
namespace Metadata {
	internal sealed class StringArrayLength
  {
  	/// <summary>
  	/// A null array throws NullReferenceException; an empty array gives 0.
  	/// </summary>
  	internal static nuint GetStringArrayLength(string[] value)
    	{
    		return (nuint)value.Length;
    	}
  }
}
namespace Metadata {
	internal sealed class StringEquality
  {
  	internal static bool AreEqualStrings(string left, string right)
    	{
    		// This is ordinal, case-sensitive value comparison; two nulls are equal, and null
    		// differs from an empty string.
    		return left == right;
    	}
  }
}
namespace Metadata {
	internal sealed class ByteArrayLength
  {
  	/// <summary>
  	/// A null array throws NullReferenceException; an empty array gives 0.
  	/// </summary>
  	internal static nuint GetByteArrayLength(byte[] value)
    	{
    		return (nuint)value.Length;
    	}
  }
}
namespace Metadata {
	internal sealed class FieldInfoArrayLength
  {
  	/// <summary>
  	/// A null array throws NullReferenceException; an empty array gives 0.
  	/// </summary>
  	internal static nuint GetFieldInfoArrayLength(global::System.Reflection.FieldInfo[] value)
    	{
    		return (nuint)value.Length;
    	}
  }
}
namespace Metadata {
	internal sealed class TypeHolder
  {
  	/// <summary>
  	/// This is one static slot shared by every caller and thread, so the last write wins.
  	/// </summary>
  	internal static System.Type Current;
  }
}
namespace Metadata {
	internal sealed class StringHolder
  {
  	/// <summary>
  	/// This is one static slot shared by every caller and thread, so the last write wins.
  	/// </summary>
  	internal static string Current;
  }
}
namespace Metadata {
	internal sealed class StatusChangeCast
  {
  	internal static global::Draritix.Data.StatusChangeEventHandler ToStatusChangeHandler(object value)
    	{
    		return (global::Draritix.Data.StatusChangeEventHandler)value;
    	}
  }
}
namespace Metadata {
	internal sealed class DelayedLoginCast
  {
  	internal static global::Draritix.Data.DelayedLoginEventHandler ToDelayedLoginHandler(object value)
    	{
    		return (global::Draritix.Data.DelayedLoginEventHandler)value;
    	}
  }
}
namespace Metadata {
	internal sealed class AssemblyHolder
  {
  	internal static global::System.Reflection.Assembly Current;
  }
}
namespace Metadata {
	internal sealed class TokenHolder
  {
  	internal static global::Antlr.Runtime.IToken Current;
  }
}
namespace Metadata {
	internal sealed class DynamicMethodHolder
  {
  	internal static System.Reflection.Emit.DynamicMethod Current;
  }
}
namespace Metadata {
	internal sealed class ObjectDictionaryHolder
  {
  	internal static System.Collections.Generic.Dictionary<string, object> Current;
  }
}
namespace Metadata {
	internal sealed class ConnectionDataProviderHolder
  {
  	internal static global::Draritix.Data.IConnectionDataProvider Current;
  }
}
namespace Metadata {
	internal sealed class ByteArrayHolder
  {
  	internal static byte[] Current;
  }
}
namespace Metadata {
	internal sealed class EntityFieldArrayLength
  {
  	/// <summary>
  	/// A null array throws NullReferenceException; an empty array gives 0.
  	/// </summary>
  	internal static nuint GetEntityFieldArrayLength(global::Draritix.Data.EntityField[] value)
    	{
    		return (nuint)value.Length;
    	}
  }
}
namespace Metadata {
	internal sealed class XmlAttributeCast
  {
  	internal static System.Xml.XmlAttribute ToXmlAttribute(object value)
    	{
    		return (System.Xml.XmlAttribute)value;
    	}
  }
}
namespace Metadata {
	internal sealed class ObjectListHolder
  {
  	internal static System.Collections.Generic.List<object> Current;
  }
}
namespace Metadata {
	internal sealed class ObjectHolder
  {
  	/// <summary>
  	/// This is one static slot shared by every caller and thread, so the last write wins.
  	/// </summary>
  	internal static object Current;
  }
}
namespace Metadata {
	internal sealed class ExceptionHolder
  {
  	/// <summary>
  	/// This is one static slot shared by every caller and thread, so the last write wins.
  	/// </summary>
  	internal static global::System.Exception Current;
  }
}
namespace Metadata {
	internal sealed class TypeEquality
  {
  	internal static bool AreSameType(global::System.Type left, global::System.Type right)
    	{
    		// The == operator on Type compares the runtime types; a generic definition and one of
    		// its constructed types are not equal.
    		return left == right;
    	}
  }
}
namespace Metadata {
	internal sealed class DateTimeGreater
  {
  	internal static bool IsLaterThan(System.DateTime left, System.DateTime right)
    	{
    		// This is strict: equal ticks give false, and Kind is not taken into account.
    		return left > right;
    	}
  }
}
namespace Metadata {
	internal sealed class MethodBaseCast
  {
  	internal static System.Reflection.MethodBase ToMethodBase(object value)
    	{
    		return (System.Reflection.MethodBase)value;
    	}
  }
}
namespace Metadata {
	internal sealed class StringTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(global::System.String).TypeHandle;
    	}
  }
}
namespace Metadata {
	internal sealed class ConnectionDataProviderAs
  {
  	internal static global::Draritix.Data.IConnectionDataProvider AsConnectionDataProvider(object value)
    	{
    		// The result is null when the object does not implement the interface, unlike
    		// ToConnectionDataProvider, which throws.
    		return value as global::Draritix.Data.IConnectionDataProvider;
    	}
  }
}
namespace Metadata {
	internal sealed class CharArrayNew
  {
  	internal static char[] NewCharArray(int value)
    	{
    		// A negative size throws OverflowException; the elements start as the null character.
    		return new char[value];
    	}
  }
}
namespace Metadata {
	internal sealed class StringCast
  {
  	internal static string ToString(object value)
    	{
    		// A direct cast throws InvalidCastException for non-string values and passes null
    		// through.
    		return (string)value;
    	}
  }
}
namespace Metadata {
	internal sealed class MulticastDelegateTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(global::System.MulticastDelegate).TypeHandle;
    	}
  }
}
