/*
 * Each sealed class holds a single static member named I. It is either a static field of one type,
 * or a one-line helper that does a cast, an as-conversion, a comparison, arithmetic, a string
 * join, an array allocation, a typeof handle lookup, an array length converted to UIntPtr, or a
 * reset through ref. Callers write X.I instead of writing the operation inline. The static fields
 * start at their default value (null for reference types), and nothing in this file assigns them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Numerics;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Kdbx;

namespace DRABEDEX {
    internal sealed class AAJ {
        /// <summary>
        /// A static slot that starts null; nothing here assigns it, so reading it first gives null.
        /// </summary>
        internal static XmlElementNameCache I;
    }

    internal sealed class ABJ {
        internal static IEnumerable<DatabaseColumn> I;
    }

    internal sealed class ACX {
        /// <summary>
        /// Because it uses as, any object that is not an ObjectDisposedException, including null,
        /// comes back as null rather than throwing.
        /// </summary>
        internal static ObjectDisposedException I(object value) => value as ObjectDisposedException;
    }

    internal sealed class ADX {
        internal static IEnumerable<IFilterable> I;
    }

    internal sealed class AEX {
        internal static XmlDatabaseColumnDefinition I;
    }

    internal sealed class AFJ {
        internal static LoggedSessionGalvoDor I;
    }

    internal sealed class AGX {
        internal static IEnumerable<long> I;
    }

    internal sealed class AHX {
        /// <summary>
        /// DateTime comparison looks only at Ticks and ignores Kind, so a UTC time and a local time
        /// with the same ticks compare as equal.
        /// </summary>
        internal static bool I(DateTime left, DateTime right) => left>=right;
    }

    internal sealed class AIX {
        /// <summary>
        /// Returns the handle for the constructed Nullable&lt;char&gt;, not for char itself.
        /// </summary>
        internal static RuntimeTypeHandle I() => typeof(char?).TypeHandle;
    }

    internal sealed class AJX {
        internal static ConcurrentDictionary<string, HttpResponseCacheObject> I;
    }

    internal sealed class AKJ {
        internal static ObfuscatedNames I;
    }

    internal sealed class ALX {
        /// <summary>
        /// Unboxing to bool? turns null into a null result, but a boxed value of any type other
        /// than bool throws InvalidCastException.
        /// </summary>
        internal static bool? I(object value) => (bool?)value;
    }

    internal sealed class ANX {
        internal static RlsAclRoleEnumerable I;
    }

    internal sealed class AOX {
        /// <summary>
        /// A direct cast: null passes through as null, and an object of another type throws
        /// InvalidCastException instead of returning null.
        /// </summary>
        internal static Entry I(object value) => (Entry)value;
    }

    internal sealed class APX {
        internal static Func<GlobalState, ExecutionOptions, string, int?, int?, (bool, List<string>)> I;
    }

    internal sealed class AQX {
        internal static IAnonymizationMapGeneric I(object value) => value as IAnonymizationMapGeneric;
    }

    internal sealed class ARX {
        internal static ISparseArray I;
    }

    internal sealed class ASX {
        internal static MessageEncapsulationException I(object value) => value as MessageEncapsulationException;
    }

    internal sealed class ATX {
        /// <summary>
        /// Elements start null. A negative length throws OverflowException.
        /// </summary>
        internal static SimpleFilter[] I(int length) => new SimpleFilter[length];
    }

    internal sealed class AWJ {
        internal static Dictionary<string, Partition> I;
    }

    internal sealed class AXX {
        /// <summary>
        /// Decimal equality compares numeric value, so 1.0m and 1.00m are equal even though their
        /// scales differ.
        /// </summary>
        internal static bool I(decimal left, decimal right) => left==right;
    }

    internal sealed class AYJ {
        internal static RuntimeTypeHandle I() => typeof(bool).TypeHandle;
    }

    internal sealed class AZX {
        internal static IEnumerator<SparseArray> I;
    }

    internal sealed class BAJ {
        internal static DataContainerMetadata I;
    }

    internal sealed class BBJ {
        internal static PropertyChangedEventHandler I;
    }

    internal sealed class BCX {
        /// <summary>
        /// Returns null for any other exception type or for null.
        /// </summary>
        internal static ThreadAbortException I(object value) => value as ThreadAbortException;
    }

    internal sealed class BDX {
        internal static SimpleFilter I(object value) => value as SimpleFilter;
    }

    internal sealed class BEX {
        internal static IQueryPlan[] I;
    }

    internal sealed class BFJ {
        internal static RuntimeTypeHandle I() => typeof(ResultSet).TypeHandle;
    }

    internal sealed class BGX {
        internal static IEnumerable<int> I;
    }

    internal sealed class BHX {
        internal static ISupportsOAuth I(object value) => value as ISupportsOAuth;
    }

    internal sealed class BIX {
        internal static RuntimeTypeHandle I() => typeof(Guid?).TypeHandle;
    }

    internal sealed class BJX {
        internal static SlotbasedRateLimit I;
    }

    internal sealed class BKJ {
        internal static RuntimeTypeHandle I() => typeof(int).TypeHandle;
    }

    internal sealed class BLX {
        /// <summary>
        /// Null gives a null TimeSpan?, while a boxed value that is not a TimeSpan throws
        /// InvalidCastException.
        /// </summary>
        internal static TimeSpan? I(object value) => (TimeSpan?)value;
    }

    internal sealed class BNX {
        internal static IRlsSecurityEnumerable I;
    }

    internal sealed class BOX {
        internal static Draritix.Data.Kdbx.Group I(object value) => (Draritix.Data.Kdbx.Group)value;
    }

    internal sealed class BPX {
        internal static DnsCacheEntryValue I;
    }

    internal sealed class BQX {
        /// <summary>
        /// The handle refers to the open generic definition, so a caller must supply a type
        /// argument before creating instances from it.
        /// </summary>
        internal static RuntimeTypeHandle I() => typeof(AnonymizationMap<>).TypeHandle;
    }

    internal sealed class BRX {
        internal static PredefinedQueryDefinitions I;
    }

    internal sealed class BSX {
        /// <summary>
        /// Interface cast: null passes through, and an object that does not implement ICloneable
        /// throws InvalidCastException.
        /// </summary>
        internal static ICloneable I(object value) => (ICloneable)value;
    }

    internal sealed class BTX {
        /// <summary>
        /// Overwrites the caller's enumerator with the default struct, dropping its reference to
        /// the list it was walking.
        /// </summary>
        internal static void I(ref List<Draritix.Data.SqlUtility.TMJ>.Enumerator value) => value=default;
    }

    internal sealed class BUX {
        internal static EdiDatabaseColumnDefinition I(object value) => value as EdiDatabaseColumnDefinition;
    }

    internal sealed class BVJ {
        /// <summary>
        /// New arrays hold null in every element.
        /// </summary>
        internal static object[] I(int length) => new object[length];
    }

    internal sealed class BWJ {
        internal static Partition I;
    }

    internal sealed class BXX {
        /// <summary>
        /// An explicit double-to-decimal conversion throws OverflowException for NaN, infinity or
        /// values beyond decimal's range.
        /// </summary>
        internal static decimal I(double value) => (decimal)value;
    }

    internal sealed class BYJ {
        internal static RuntimeTypeHandle I() => typeof(long).TypeHandle;
    }

    internal sealed class BZX {
        /// <summary>
        /// Same reset as the enumerator helper above, for a list of SparseArray: the caller's
        /// variable becomes the default struct.
        /// </summary>
        internal static void I(ref List<SparseArray>.Enumerator value) => value=default;
    }

    internal sealed class CAJ {
        internal static ExecutionOptions I;
    }

    internal sealed class CBJ {
        internal static SimpleFilter I;
    }

    internal sealed class CCX {
        internal static EmailAddressPattern I;
    }

    internal sealed class CDX {
        internal static DatabaseColumn I(object value) => (DatabaseColumn)value;
    }

    internal sealed class CEX {
        /// <summary>
        /// Converts the long length to an unsigned pointer-sized value. A null array throws
        /// NullReferenceException.
        /// </summary>
        internal static UIntPtr I(SimpleFilter[] values) => (UIntPtr)values.LongLength;
    }

    internal sealed class CFJ {
        internal static UIntPtr I(string[] values) => (UIntPtr)values.LongLength;
    }

    internal sealed class CGX {
        /// <summary>
        /// Unboxing needs a boxed ushort exactly. A boxed int holding 5 throws
        /// InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        internal static ushort I(object value) => (ushort)value;
    }

    internal sealed class CHX {
        internal static CustomAttributeData I;
    }

    internal sealed class CIX {
        internal static RuntimeTypeHandle I() => typeof(double?).TypeHandle;
    }

    internal sealed class CJX {
        internal static ProviderAttributes I;
    }

    internal sealed class CKJ {
        internal static SerializableDefinedDatabases I;
    }

    internal sealed class CLX {
        /// <summary>
        /// Null yields null. Any boxed type other than sbyte throws InvalidCastException.
        /// </summary>
        internal static sbyte? I(object value) => (sbyte?)value;
    }

    internal sealed class CMX {
        internal static FieldInfo I(object value) => value as FieldInfo;
    }

    internal sealed class CNX {
        internal static IEnumerable<ProviderRegistration> I;
    }

    internal sealed class COX {
        internal static RuntimeTypeHandle I() => typeof(EntryHistItem).TypeHandle;
    }

    internal sealed class CPX {
        internal static FileSignature I;
    }

    internal sealed class CQX {
        internal static IAnonymizationMapGeneric I;
    }

    internal sealed class CRX {
        internal static GenericProvider I;
    }

    internal sealed class CSX {
        internal static Func<PropertyMap, bool> I;
    }

    internal sealed class CTX {
        internal static PropertyInfo[] I;
    }

    internal sealed class CUX {
        internal static ITree I(object value) => value as ITree;
    }

    internal sealed class CWJ {
        /// <summary>
        /// String + treats null operands as empty, so joining "a", null, "b" and null gives "ab".
        /// </summary>
        internal static string I(string first, string second, string third, string fourth) => first+second+third+fourth;
    }

    internal sealed class CXX {
        internal static SparseArray I;
    }

    internal sealed class CYJ {
        internal static Dictionary<string, ConnectionStringAttribute> I;
    }

    internal sealed class CZX {
        internal static MappingRule I;
    }

    internal sealed class DAJ {
        /// <summary>
        /// Null elements count as empty strings. A null array throws ArgumentNullException.
        /// </summary>
        internal static string I(string[] parts) => string.Concat(parts);
    }

    internal sealed class DBJ {
        internal static DataContainer I;
    }

    internal sealed class DCX {
        internal static FormatException I(object value) => value as FormatException;
    }

    internal sealed class DDX {
        /// <summary>
        /// Returns true only when left is strictly greater; equal values give false.
        /// </summary>
        internal static bool I(decimal left, decimal right) => left>right;
    }

    internal sealed class DEX {
        internal static Dictionary<string, Parameter> I;
    }

    internal sealed class DFJ {
        internal static IPAddress I;
    }

    internal sealed class DGX {
        internal static IList I(object value) => value as IList;
    }

    internal sealed class DHX {
        /// <summary>
        /// Uses the equality operator defined on Assembly rather than a plain reference comparison.
        /// </summary>
        internal static bool I(Assembly left, Assembly right) => left==right;
    }

    internal sealed class DIX {
        internal static RuntimeTypeHandle I() => typeof(long?).TypeHandle;
    }

    internal sealed class DJX {
        internal static UIntPtr I(PartitionData[] values) => (UIntPtr)values.LongLength;
    }

    internal sealed class DKJ {
        internal static ObservableCollection<SerializableDatabase> I;
    }

    internal sealed class DLX {
        internal static RuntimeTypeHandle I() => typeof(IPAddress).TypeHandle;
    }

    internal sealed class DMX {
        internal static MethodInfo I(object value) => (MethodInfo)value;
    }

    internal sealed class DNX {
        internal static DraritixLicenseException I(object value) => value as DraritixLicenseException;
    }

    internal sealed class DOX {
        internal static KeePassFileMeta I(object value) => (KeePassFileMeta)value;
    }

    internal sealed class DPX {
        internal static StringBuilder I;
    }

    internal sealed class DQX {
        /// <summary>
        /// An explicit conversion that throws OverflowException when the BigInteger lies outside
        /// decimal's range.
        /// </summary>
        internal static decimal I(BigInteger value) => (decimal)value;
    }

    internal sealed class DRX {
        internal static Array I(object value) => value as Array;
    }

    internal sealed class DSX {
        internal static ExportSettings I(object value) => (ExportSettings)value;
    }

    internal sealed class DTX {
        internal static IEnumerable<Exception> I;
    }

    internal sealed class DUX {
        internal static ProcessThread I(object value) => (ProcessThread)value;
    }

    internal sealed class DWJ {
        internal static IEnumerable<ObjectDefinition> I;
    }

    internal sealed class DXX {
        internal static List<SparseArray> I;
    }

    internal sealed class DYJ {
        /// <summary>
        /// Direct cast, so a response of another type throws InvalidCastException rather than
        /// yielding null.
        /// </summary>
        internal static HttpWebResponse I(object value) => (HttpWebResponse)value;
    }

    internal sealed class DZX {
        internal static Draritix.Data.Kdbx.String I;
    }

    internal sealed class EAJ {
        /// <summary>
        /// Null parts count as empty strings.
        /// </summary>
        internal static string I(string first, string second, string third) => first+second+third;
    }

    internal sealed class EBJ {
        internal static OAuthToken I;
    }

    internal sealed class ECX {
        internal static FormatException I;
    }

    internal sealed class EDX {
        /// <summary>
        /// Strictly less than; equal values give false.
        /// </summary>
        internal static bool I(decimal left, decimal right) => left<right;
    }

    internal sealed class EEX {
        internal static IEnumerator<Parameter> I;
    }

    internal sealed class EFJ {
        internal static Exception I;
    }

    internal sealed class EGX {
        internal static SparseArrayComparer I;
    }

    internal sealed class EHX {
        /// <summary>
        /// The negation of the Assembly equality helper above.
        /// </summary>
        internal static bool I(Assembly left, Assembly right) => left!=right;
    }

    internal sealed class EIX {
        internal static RuntimeTypeHandle I() => typeof(ushort?).TypeHandle;
    }

    internal sealed class EJX {
        internal static Cookie I(object value) => (Cookie)value;
    }

    internal sealed class EKJ {
        internal static SerializableDatabaseProviderAttributeValue I;
    }

    internal sealed class ELX {
        /// <summary>
        /// Sets the caller's variable to null, so HasValue becomes false.
        /// </summary>
        internal static void I(ref char? value) => value=default;
    }

    internal sealed class EMX {
        internal static UIntPtr I(FieldInfo[] values) => (UIntPtr)values.LongLength;
    }

    internal sealed class ENX {
        internal static DraritixLicenseException I;
    }

    internal sealed class EOX {
        internal static RuntimeTypeHandle I() => typeof(KeePassFileMeta).TypeHandle;
    }

    internal sealed class EPX {
        internal static IEnumerable<IEnumerable<string>> I;
    }

    internal sealed class EQX {
        /// <summary>
        /// An implicit widening conversion: every long fits in a decimal exactly.
        /// </summary>
        internal static decimal I(long value) => value;
    }

    internal sealed class ERX {
        internal static Array I;
    }

    internal sealed class ESX {
        internal static HttpResponseHeaders I;
    }

    internal sealed class ETX {
        internal static IEnumerator<Exception> I;
    }

    internal sealed class EUX {
        internal static UIntPtr I(StackFrame[] values) => (UIntPtr)values.LongLength;
    }

    internal sealed class EWJ {
        internal static ConcurrentDictionary<string, ConcurrentDictionary<string, ObjectDefinition>> I;
    }

    internal sealed class EXX {
        /// <summary>
        /// Creates an array of interface slots, all null.
        /// </summary>
        internal static ISparseArray[] I(int length) => new ISparseArray[length];
    }

    internal sealed class EYJ {
        internal static OAuthError I;
    }

    internal sealed class EZX {
        internal static StringValue I;
    }

    internal sealed class FAJ {
        /// <summary>
        /// Clears the caller's short? to null.
        /// </summary>
        internal static void I(ref short? value) => value=default;
    }

    internal sealed class FBJ {
        internal static StringComparer I;
    }

    internal sealed class FCX {
        internal static TaskCanceledException I(object value) => value as TaskCanceledException;
    }

    internal sealed class FDX {
        internal static FilterGroup I(object value) => value as FilterGroup;
    }

    internal sealed class FEX {
        internal static List<XmlDatabaseColumnDefinition> I;
    }

    internal sealed class FFJ {
        internal static SqlExecutionSteps I;
    }

    internal sealed class FGX {
        internal static IEnumerable<short> I;
    }

    internal sealed class FHX {
        internal static System.Globalization.CultureInfo I;
    }

    internal sealed class FIX {
        internal static RuntimeTypeHandle I() => typeof(Guid).TypeHandle;
    }

    internal sealed class FJX {
        internal static PredefinedPackages I;
    }

    internal sealed class FKJ {
        internal static GetViewFieldsDelegate I;
    }

    internal sealed class FLX {
        /// <summary>
        /// Unboxing to a non-nullable TimeSpan: null throws NullReferenceException, and any other
        /// boxed type throws InvalidCastException.
        /// </summary>
        internal static TimeSpan I(object value) => (TimeSpan)value;
    }

    internal sealed class FNX {
        internal static IRlsSecurityEnumerable I(object value) => value as IRlsSecurityEnumerable;
    }

    internal sealed class FOX {
        internal static RuntimeTypeHandle I() => typeof(Entry).TypeHandle;
    }

    internal sealed class FPX {
        internal static StorageEntry<DnsCacheEntryValue> I;
    }

    internal sealed class FQX {
        /// <summary>
        /// An open generic definition, usable to build Nullable&lt;T&gt; for a type known only at
        /// run time.
        /// </summary>
        internal static RuntimeTypeHandle I() => typeof(Nullable<>).TypeHandle;
    }

    internal sealed class FRX {
        internal static DatabaseMetadata I;
    }

    internal sealed class FSX {
        internal static MessageEncapsulationException I;
    }

    internal sealed class FTX {
        internal static Match I;
    }

    internal sealed class FUX {
        internal static IEnumerable<EdiDatabaseColumnDefinition> I;
    }

    internal sealed class FWJ {
        internal static IEnumerator<Partition> I;
    }

    internal sealed class FXX {
        /// <summary>
        /// Decimal division throws DivideByZeroException when right is zero.
        /// </summary>
        internal static decimal I(decimal left, decimal right) => left/right;
    }

    internal sealed class FYJ {
        internal static RuntimeTypeHandle I() => typeof(short).TypeHandle;
    }

    internal sealed class FZX {
        internal static IEnumerator<int> I;
    }

    internal sealed class GAJ {
        internal static string[] I(int length) => new string[length];
    }

    internal sealed class GBJ {
        internal static SerializableDatabase I;
    }

    internal sealed class GCX {
        /// <summary>
        /// Clears the caller's float? to null.
        /// </summary>
        internal static void I(ref float? value) => value=default;
    }

    internal sealed class GDX {
        /// <summary>
        /// Needs a boxed float exactly; a boxed double throws InvalidCastException.
        /// </summary>
        internal static float I(object value) => (float)value;
    }

    internal sealed class GEX {
        /// <summary>
        /// Returns the handle for the constructed interface IEnumerable&lt;ParameterList&gt;.
        /// </summary>
        internal static RuntimeTypeHandle I() => typeof(IEnumerable<ParameterList>).TypeHandle;
    }

    internal sealed class GFJ {
        /// <summary>
        /// String == compares characters ordinally; two nulls are equal, and null never equals "".
        /// </summary>
        internal static bool I(string left, string right) => left==right;
    }

    internal sealed class GGX {
        internal static IEnumerable<object> I;
    }

    internal sealed class GHX {
        internal static RuntimeTypeHandle I() => typeof(AnonymizationMapPostalCodes).TypeHandle;
    }

    internal sealed class GIX {
        internal static RuntimeTypeHandle I() => typeof(int?).TypeHandle;
    }

    internal sealed class GJX {
        internal static PartitionData[] I;
    }

    internal sealed class GKJ {
        /// <summary>
        /// Returns null when value does not implement IDisposable, so callers can test the result
        /// before calling Dispose.
        /// </summary>
        internal static IDisposable I(object value) => value as IDisposable;
    }

    internal sealed class GLX {
        internal static Assembly[] I;
    }

    internal sealed class GMX {
        internal static ConstructorInfo I(object value) => value as ConstructorInfo;
    }

    internal sealed class GNX {
        internal static PredefinedPackageFunctions I;
    }

    internal sealed class GOX {
        internal static RuntimeTypeHandle I() => typeof(KeePassXmlStorage).TypeHandle;
    }

    internal sealed class GPX {
        internal static RuntimeTypeHandle I() => typeof(JsonDatabaseColumnDefinition).TypeHandle;
    }

    internal sealed class GQX {
        /// <summary>
        /// BigInteger comparison is exact at any magnitude; equal values give false.
        /// </summary>
        internal static bool I(BigInteger left, BigInteger right) => left>right;
    }

    internal sealed class GRX {
        internal static SerializableDatabaseGroup[] I;
    }

    internal sealed class GSX {
        /// <summary>
        /// Length as an unsigned pointer-sized value; a null array throws NullReferenceException.
        /// </summary>
        internal static UIntPtr I(Exception[] values) => (UIntPtr)values.LongLength;
    }

    internal sealed class GTX {
        internal static ReadOnlyCollection<Exception> I;
    }

    internal sealed class GUX {
        internal static Dictionary<int, List<int>> I;
    }

    internal sealed class GWJ {
        internal static Assembly I;
    }

    internal sealed class GXX {
        internal static UIntPtr I(int[] values) => (UIntPtr)values.LongLength;
    }

    internal sealed class GYJ {
        internal static UIntPtr I(OAuthFlowEvent[] values) => (UIntPtr)values.LongLength;
    }

    internal sealed class GZX {
        internal static RuntimeTypeHandle I() => typeof(EntryHistory).TypeHandle;
    }

    internal sealed class HAJ {
        /// <summary>
        /// A negative TimeSpan results when right is later than left. As with the comparison
        /// helpers, Kind is ignored.
        /// </summary>
        internal static TimeSpan I(DateTime left, DateTime right) => left-right;
    }
}
