namespace Metadata {
	/// <summary>
	/// Returns the runtime handle for bool; Type.GetTypeFromHandle turns the handle back into the
	/// Type object.
	/// </summary>
	internal sealed class BoolTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(bool).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Wraps an explicit cast to IFactory. A null argument passes through as null, and an object
	/// that does not implement the interface raises InvalidCastException instead of yielding null.
	/// </summary>
	internal sealed class FactoryCast
  {
  	internal static global::Draritix.Data.IFactory ToFactory(object value)
    	{
    		return (global::Draritix.Data.IFactory)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Casts to the PropertyChanged delegate type. Null passes through, and a delegate of any other
	/// type throws InvalidCastException even when its signature matches.
	/// </summary>
	internal sealed class PropertyChangedCast
  {
  	internal static System.ComponentModel.PropertyChangedEventHandler ToPropertyChangedHandler(object value)
    	{
    		return (System.ComponentModel.PropertyChangedEventHandler)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Casts to FieldChangedEventHandler. Null passes through and a mismatched delegate or object
	/// throws InvalidCastException.
	/// </summary>
	internal sealed class FieldChangedCast
  {
  	internal static global::Draritix.Data.FieldChangedEventHandler ToFieldChangedHandler(object value)
    	{
    		return (global::Draritix.Data.FieldChangedEventHandler)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Uses as, so both null and a non-constructor object (for example a MethodInfo) come back as
	/// null rather than throwing. Callers must test the result before use.
	/// </summary>
	internal sealed class ConstructorInfoAs
  {
  	internal static System.Reflection.ConstructorInfo AsConstructorInfo(object value)
    	{
    		return value as System.Reflection.ConstructorInfo;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Unboxes a DateTime. A null argument throws NullReferenceException, and a boxed value of any
	/// other type throws InvalidCastException; no conversion is attempted.
	/// </summary>
	internal sealed class DateTimeUnbox
  {
  	internal static System.DateTime UnboxDateTime(object value)
    	{
    		return (System.DateTime)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to MethodInfo. A ConstructorInfo, which is also a MethodBase, fails here with
	/// InvalidCastException; MethodBaseCast accepts both.
	/// </summary>
	internal sealed class MethodInfoCast
  {
  	internal static System.Reflection.MethodInfo ToMethodInfo(object value)
    	{
    		return (System.Reflection.MethodInfo)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to IConnectionDataProvider. It throws on a mismatch, unlike
	/// ConnectionDataProviderAs, which returns null.
	/// </summary>
	internal sealed class ConnectionDataProviderCast
  {
  	internal static global::Draritix.Data.IConnectionDataProvider ToConnectionDataProvider(object value)
    	{
    		return (global::Draritix.Data.IConnectionDataProvider)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Returns the runtime handle of the OpCodes class, whose static fields list the IL opcodes.
	/// </summary>
	internal sealed class OpCodesTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(System.Reflection.Emit.OpCodes).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Allocates an object array of the given length with every slot null. Zero gives an empty
	/// array and a negative length throws OverflowException.
	/// </summary>
	internal sealed class ObjectArrayNew
  {
  	internal static object[] NewObjectArray(int value)
    	{
    		return new object[value];
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to HttpHelper. Null passes through and an unrelated type throws
	/// InvalidCastException.
	/// </summary>
	internal sealed class HttpHelperCast
  {
  	internal static global::Draritix.Data.HttpHelper ToHttpHelper(object value)
    	{
    		return (global::Draritix.Data.HttpHelper)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Allocates a Type array with all slots null. A negative length throws OverflowException.
	/// </summary>
	internal sealed class TypeArrayNew
  {
  	internal static System.Type[] NewTypeArray(int value)
    	{
    		return new System.Type[value];
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Single static slot shared by every caller in the application domain, and by every thread. It
	/// is null until assigned, and each assignment replaces the previous array.
	/// </summary>
	internal sealed class TypeArrayHolder
  {
  	internal static System.Type[] Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Allocates a ulong array with every element zero. A negative length throws OverflowException.
	/// </summary>
	internal sealed class UlongArrayNew
  {
  	internal static ulong[] NewUlongArray(int value)
    	{
    		return new ulong[value];
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of System.Drawing.Image; resolving it requires the System.Drawing assembly to be
	/// loadable.
	/// </summary>
	internal sealed class ImageTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(System.Drawing.Image).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of decimal, the non-nullable type; decimal? has its own handle in
	/// NullableDecimalTypeHandle.
	/// </summary>
	internal sealed class DecimalTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(decimal).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Returns the object as IDisposable, or null when it is null or not disposable. Callers can
	/// then dispose only when the result is non-null.
	/// </summary>
	internal sealed class DisposableAs
  {
  	internal static System.IDisposable AsDisposable(object value)
    	{
    		return value as System.IDisposable;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Joins four strings in order. A null argument counts as an empty string, so "a", null, "b",
	/// "c" gives "abc"; the result is never null.
	/// </summary>
	internal sealed class StringConcatFour
  {
  	internal static string ConcatFour(string first, string second, string third, string fourth)
    	{
    		return first + second + third + fourth;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to XmlNode. Any XmlNode subclass such as XmlElement or XmlAttribute passes;
	/// other types throw InvalidCastException.
	/// </summary>
	internal sealed class XmlNodeCast
  {
  	internal static System.Xml.XmlNode ToXmlNode(object value)
    	{
    		return (System.Xml.XmlNode)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Casts to the plain EventHandler delegate type. Null passes through and a delegate of another
	/// type throws InvalidCastException.
	/// </summary>
	internal sealed class EventHandlerCast
  {
  	internal static System.EventHandler ToEventHandler(object value)
    	{
    		return (global::System.EventHandler)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of System.Object, the root of every type.
	/// </summary>
	internal sealed class ObjectTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(global::System.Object).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Clears the caller's variable through ref, so afterwards HasValue is false on the caller's
	/// own storage, not on a copy.
	/// </summary>
	internal sealed class NullableDecimalReset
  {
  	internal static void ResetNullableDecimal(ref System.Nullable<decimal> value)
    	{
    		value = (decimal?)null;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to IEntityCollection. Null passes through and a non-implementing object throws
	/// InvalidCastException.
	/// </summary>
	internal sealed class EntityCollectionCast
  {
  	internal static global::Draritix.Data.IEntityCollection ToEntityCollection(object value)
    	{
    		return (global::Draritix.Data.IEntityCollection)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Clears a nullable int through ref, leaving HasValue false in the caller's variable.
	/// </summary>
	internal sealed class NullableIntReset
  {
  	internal static void ResetNullableInt(ref System.Nullable<int> value)
    	{
    		value = (int?)null;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to IDataProvider. Null passes through; DataProviderTypeHandle gives the handle
	/// of the same interface.
	/// </summary>
	internal sealed class DataProviderCast
  {
  	internal static global::Draritix.Data.IDataProvider ToDataProvider(object value)
    	{
    		return (global::Draritix.Data.IDataProvider)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of byte[], which differs from the byte?[] handle in NullableByteArrayTypeHandle.
	/// </summary>
	internal sealed class ByteArrayTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(byte[]).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Unboxes to DateTime?. Null yields a nullable without a value instead of throwing, and a
	/// boxed DateTime yields that value; any other boxed type throws InvalidCastException.
	/// </summary>
	internal sealed class NullableDateTimeUnbox
  {
  	internal static System.Nullable<System.DateTime> UnboxNullableDateTime(object value)
    	{
    		return (System.DateTime?)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Compares with the == operator declared for Assembly. Two nulls compare equal, and null
	/// against a loaded assembly does not.
	/// </summary>
	internal sealed class AssemblyEquality
  {
  	internal static bool AreSameAssembly(System.Reflection.Assembly left, global::System.Reflection.Assembly right)
    	{
    		return left == right;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of an array whose elements are nullable bytes.
	/// </summary>
	internal sealed class NullableByteArrayTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(byte?[]).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Returns the object as Type, or null when it is null or not a Type.
	/// </summary>
	internal sealed class TypeAs
  {
  	internal static System.Type AsType(object value)
    	{
    		return value as System.Type;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of bool?, distinct from the handle of bool.
	/// </summary>
	internal sealed class NullableBoolTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(bool?).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Returns the object as FieldInfo, or null for null or any other member kind.
	/// </summary>
	internal sealed class FieldInfoAs
  {
  	internal static System.Reflection.FieldInfo AsFieldInfo(object value)
    	{
    		return value as System.Reflection.FieldInfo;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of decimal?, distinct from the handle of decimal.
	/// </summary>
	internal sealed class NullableDecimalTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(decimal?).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Allocates a zero-filled byte array. Zero gives an empty array and a negative length throws
	/// OverflowException.
	/// </summary>
	internal sealed class ByteArrayNew
  {
  	internal static byte[] NewByteArray(int value)
    	{
    		return new byte[value];
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Allocates an OpCode array. Because OpCode is a struct, every element starts as a default
	/// OpCode value rather than null.
	/// </summary>
	internal sealed class OpCodeArrayNew
  {
  	internal static System.Reflection.Emit.OpCode[] NewOpCodeArray(int value)
    	{
    		return new System.Reflection.Emit.OpCode[value];
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to the ANTLR IToken interface. Null passes through and other objects throw
	/// InvalidCastException.
	/// </summary>
	internal sealed class TokenCast
  {
  	internal static global::Antlr.Runtime.IToken ToToken(object value)
    	{
    		return (global::Antlr.Runtime.IToken)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Returns left minus right by tick count, so 10:00 minus 09:30 on the same day is +00:30:00.
	/// The result is negative when right is later, and DateTimeKind is not taken into account.
	/// </summary>
	internal sealed class DateTimeDifference
  {
  	internal static System.TimeSpan Subtract(System.DateTime left, System.DateTime right)
    	{
    		return left - right;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Casts to ListChangedEventHandler. Null passes through and other delegates throw
	/// InvalidCastException.
	/// </summary>
	internal sealed class ListChangedCast
  {
  	internal static System.ComponentModel.ListChangedEventHandler ToListChangedHandler(object value)
    	{
    		return (System.ComponentModel.ListChangedEventHandler)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to ConnectionManager. Null passes through and unrelated objects throw
	/// InvalidCastException.
	/// </summary>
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
  /// Contract for turning a key string into a translated string; implementations decide what an
  /// unknown key yields.
  /// </summary>
  public interface ITranslator
  {
    string Translate(string key);
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of the IDataProvider interface type itself, not of any class that implements it.
	/// </summary>
	internal sealed class DataProviderTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(global::Draritix.Data.IDataProvider).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of the non-nullable DateTime type.
	/// </summary>
	internal sealed class DateTimeTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(System.DateTime).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Static EntityField slot shared by all callers and threads. It is null until set and is
	/// overwritten by each assignment.
	/// </summary>
	internal sealed class EntityFieldHolder
  {
  	internal static global::Draritix.Data.EntityField Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to DataContextBase. Derived contexts pass, and null passes through.
	/// </summary>
	internal sealed class DataContextCast
  {
  	internal static global::Draritix.Data.DataContextBase ToDataContextBase(object value)
    	{
    		return (global::Draritix.Data.DataContextBase)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Unboxes an OpCode struct. Null throws NullReferenceException and any other boxed type throws
	/// InvalidCastException.
	/// </summary>
	internal sealed class OpCodeUnbox
  {
  	internal static System.Reflection.Emit.OpCode UnboxOpCode(object value)
    	{
    		return (System.Reflection.Emit.OpCode)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Returns the parameter count as an unsigned native integer. Length is never negative, so the
	/// value is kept exactly; a null array throws NullReferenceException.
	/// </summary>
	internal sealed class ParameterArrayLength
  {
  	internal static nuint GetParameterArrayLength(System.Reflection.ParameterInfo[] value)
    	{
    		return (nuint)value.Length;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to EntityBase. Subclasses pass, and null passes through.
	/// </summary>
	internal sealed class EntityBaseCast
  {
  	internal static global::Draritix.Data.EntityBase ToEntityBase(object value)
    	{
    		return (global::Draritix.Data.EntityBase)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Static MemoryStream slot shared process-wide. Storing a stream here does not dispose the
	/// stream it replaces.
	/// </summary>
	internal sealed class MemoryStreamHolder
  {
  	internal static global::System.IO.MemoryStream Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Returns the object as string, or null for null or any non-string, with no ToString call.
	/// </summary>
	internal sealed class StringAs
  {
  	internal static string AsString(object value)
    	{
    		return value as string;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Returns the object as MethodBase, so both methods and constructors pass; anything else gives
	/// null.
	/// </summary>
	internal sealed class MethodBaseAs
  {
  	internal static System.Reflection.MethodBase AsMethodBase(object value)
    	{
    		return value as System.Reflection.MethodBase;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// String array length as nuint; a null array throws NullReferenceException.
	/// </summary>
	internal sealed class StringArrayLength
  {
  	internal static nuint GetStringArrayLength(string[] value)
    	{
    		return (nuint)value.Length;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Uses string ==, which compares content ordinally, so "a" equals "a" even for different
	/// instances; two nulls are equal, and null never equals "".
	/// </summary>
	internal sealed class StringEquality
  {
  	internal static bool AreEqualStrings(string left, string right)
    	{
    		return left == right;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Byte array length as nuint; an empty array gives 0.
	/// </summary>
	internal sealed class ByteArrayLength
  {
  	internal static nuint GetByteArrayLength(byte[] value)
    	{
    		return (nuint)value.Length;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// FieldInfo array length as nuint; a null array throws NullReferenceException.
	/// </summary>
	internal sealed class FieldInfoArrayLength
  {
  	internal static nuint GetFieldInfoArrayLength(global::System.Reflection.FieldInfo[] value)
    	{
    		return (nuint)value.Length;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Static Type slot shared by all callers and threads, null until assigned.
	/// </summary>
	internal sealed class TypeHolder
  {
  	internal static System.Type Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Static string slot shared by all callers, null until assigned.
	/// </summary>
	internal sealed class StringHolder
  {
  	internal static string Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Casts to StatusChangeEventHandler. Null passes through and mismatched delegates throw
	/// InvalidCastException.
	/// </summary>
	internal sealed class StatusChangeCast
  {
  	internal static global::Draritix.Data.StatusChangeEventHandler ToStatusChangeHandler(object value)
    	{
    		return (global::Draritix.Data.StatusChangeEventHandler)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Casts to DelayedLoginEventHandler. Null passes through and other types throw
	/// InvalidCastException.
	/// </summary>
	internal sealed class DelayedLoginCast
  {
  	internal static global::Draritix.Data.DelayedLoginEventHandler ToDelayedLoginHandler(object value)
    	{
    		return (global::Draritix.Data.DelayedLoginEventHandler)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Static Assembly slot; AssemblyEquality can compare its value against another assembly.
	/// </summary>
	internal sealed class AssemblyHolder
  {
  	internal static global::System.Reflection.Assembly Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Static IToken slot shared process-wide, null until assigned.
	/// </summary>
	internal sealed class TokenHolder
  {
  	internal static global::Antlr.Runtime.IToken Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Static DynamicMethod slot holding at most one method at a time.
	/// </summary>
	internal sealed class DynamicMethodHolder
  {
  	internal static System.Reflection.Emit.DynamicMethod Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Static dictionary slot. The field is null until a dictionary is assigned, and any dictionary
	/// stored here is shared without locking.
	/// </summary>
	internal sealed class ObjectDictionaryHolder
  {
  	internal static System.Collections.Generic.Dictionary<string, object> Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Static provider slot that can receive the non-null results of ConnectionDataProviderAs or
	/// ConnectionDataProviderCast.
	/// </summary>
	internal sealed class ConnectionDataProviderHolder
  {
  	internal static global::Draritix.Data.IConnectionDataProvider Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Static byte array slot; callers share the same array instance, so writes to its elements are
	/// visible to all of them.
	/// </summary>
	internal sealed class ByteArrayHolder
  {
  	internal static byte[] Current;
  }
}
namespace Metadata {
	/// <summary>
	/// EntityField array length as nuint; a null array throws NullReferenceException.
	/// </summary>
	internal sealed class EntityFieldArrayLength
  {
  	internal static nuint GetEntityFieldArrayLength(global::Draritix.Data.EntityField[] value)
    	{
    		return (nuint)value.Length;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to XmlAttribute. Other XmlNode kinds throw InvalidCastException.
	/// </summary>
	internal sealed class XmlAttributeCast
  {
  	internal static System.Xml.XmlAttribute ToXmlAttribute(object value)
    	{
    		return (System.Xml.XmlAttribute)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Static list slot shared by all callers, with no synchronization of its own.
	/// </summary>
	internal sealed class ObjectListHolder
  {
  	internal static System.Collections.Generic.List<object> Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Static object slot, null until assigned.
	/// </summary>
	internal sealed class ObjectHolder
  {
  	internal static object Current;
  }
}
namespace Metadata {
	/// <summary>
	/// Static Exception slot that holds the last exception stored until it is overwritten.
	/// </summary>
	internal sealed class ExceptionHolder
  {
  	internal static global::System.Exception Current;
  }
}
namespace Metadata {
	internal sealed class TypeEquality
  {
  	/// <summary>
  	/// Uses the == operator declared for Type. Two nulls compare equal.
  	/// </summary>
  	internal static bool AreSameType(global::System.Type left, global::System.Type right)
    	{
    		return left == right;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// True only when left is strictly later by tick count, so equal instants give false;
	/// DateTimeKind is not compared.
	/// </summary>
	internal sealed class DateTimeGreater
  {
  	internal static bool IsLaterThan(System.DateTime left, System.DateTime right)
    	{
    		return left > right;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to MethodBase, which accepts both MethodInfo and ConstructorInfo. Other
	/// objects throw InvalidCastException.
	/// </summary>
	internal sealed class MethodBaseCast
  {
  	internal static System.Reflection.MethodBase ToMethodBase(object value)
    	{
    		return (System.Reflection.MethodBase)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of System.String.
	/// </summary>
	internal sealed class StringTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(global::System.String).TypeHandle;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Returns the object as IConnectionDataProvider, or null for null or non-implementing objects.
	/// </summary>
	internal sealed class ConnectionDataProviderAs
  {
  	internal static global::Draritix.Data.IConnectionDataProvider AsConnectionDataProvider(object value)
    	{
    		return value as global::Draritix.Data.IConnectionDataProvider;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Allocates a char array filled with '\0'. A negative length throws OverflowException.
	/// </summary>
	internal sealed class CharArrayNew
  {
  	internal static char[] NewCharArray(int value)
    	{
    		return new char[value];
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Explicit cast to string. Null passes through and non-strings throw InvalidCastException,
	/// unlike StringAs, which returns null.
	/// </summary>
	internal sealed class StringCast
  {
  	internal static string ToString(object value)
    	{
    		return (string)value;
    	}
  }
}
namespace Metadata {
	/// <summary>
	/// Handle of MulticastDelegate, the base class of every delegate type.
	/// </summary>
	internal sealed class MulticastDelegateTypeHandle
  {
  	internal static System.RuntimeTypeHandle GetTypeHandle()
    	{
    		return typeof(global::System.MulticastDelegate).TypeHandle;
    	}
  }
}
