/*
 * Turns Exact Online document fields into a file-item property dictionary, and defines small
 * holder classes whose fields are set first and then read by predicate and selector methods passed
 * to LINQ queries. CachedDelegates keeps static delegate slots that are filled on first use with
 * instance methods of one shared object. ProviderAttributeContext and ProviderPairFactory filter a
 * sub-provider's attributes and pair each with its provider. AttributeGroupContext reads a setting
 * from the first attribute of a group and writes it to every attribute in the group.
 * EnumerateEnabledProviders yields the enabled sub-providers in a fixed order and rejects a
 * configuration with none enabled.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Numerics;
using System.Text.Json;
using Exact.Web.Api.Models;
using Draritix.Basics;
using Microsoft.Extensions.ObjectPool;
using Draritix.Data.Providers.FileManagement;
using Microsoft.Data.SqlClient.DataClassification;
using CustomerCooperation = Exact.Web.Api.Models.CustomerCooperation;
using SystemAvailableFeatures = Exact.Web.Api.Models.SystemAvailableFeatures;
using SystemDivision = Exact.Web.Api.Models.SystemDivision;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineProvider :
    IConnectionDataProvider
  , ISupportsOAuth
  , IDocumentManagement
  , IPreemptiveLoadSource
  , IFileManagementProvider
  , IFileManagementWebAddressProvider
{
    /// <summary>
    /// Explicit integer values for the kinds stored in CacheEntry.Cursor; IsMatchingDivisionEntry
    /// compares against Standard and IsMainAndSameBinding against Extended.
    /// </summary>
    private enum EntryKind : int
    {
        NoneKind = 0,
        Standard = 1,
        Extended = 2,
        Custom   = 3,
        Other    = 4,
    }

    private sealed partial class DocumentRecord
    {
        /// <summary>
        /// Copies the record's fields into property keys on a throwaway FileTreeItem and returns
        /// its Properties dictionary. Hid is written twice, as SourceId and as Code; for Hid 1234
        /// both become "1234". Dates pass through LocalDateOnly, and Language is trimmed and
        /// lowercased, so " NL " becomes "nl". Free-form details are gathered in the Extra property
        /// in the order Amount, Contract, Document folder.
        /// </summary>
        public Dictionary<string, string> BuildProperties(string administrationCode)
        {
            // The item only carries properties: it gets an empty name, and only its Properties
            // dictionary leaves this method.
            FileTreeItem item = new FileTreeItem(string.Empty, false, "Attachment");

            // Numeric ids are formatted with the invariant culture so that the text does not
            // depend on the machine's regional settings.
            item.Set("Draritix.Drive.Source", "Exact Online")
                .Set("Draritix.Drive.AdministrationCode", administrationCode)
                .Set("Draritix.Drive.SourceId", Hid?.ToString(CultureInfo.InvariantCulture))
                .Set("Draritix.Drive.Code", Hid?.ToString(CultureInfo.InvariantCulture))
                .Set("System.Title", Subject)
                .Set("System.Author", CreatorFullName)
                .Set("System.LastAuthor", ModifierFullName)
                .Set("Draritix.Drive.DocumentType", TypeDescription)
                .Set("Draritix.Drive.SourceUrl", DocumentViewUrl)
                .SetDate("Draritix.Drive.DocumentDate", LocalDateOnly(DocumentDate))
                .SetDate("Draritix.Drive.ExpiryDate", LocalDateOnly(ExpiryDate))
                .Set("Draritix.Drive.RelationCode", AccountCode)
                .Set("Draritix.Drive.RelationName", AccountName)
                .Set("Draritix.Drive.ContactName", ContactFullName)
                .Set("System.Project", ProjectDescription)
                .Set("Draritix.Drive.SalesInvoiceNumber", SalesInvoiceNumber?.ToString(CultureInfo.InvariantCulture))
                .Set("Draritix.Drive.SalesOrderNumber", SalesOrderNumber?.ToString(CultureInfo.InvariantCulture))
                .Set("System.Language", Language?.Trim().ToLowerInvariant());

            // A null amount and an amount of exactly zero are both left out, so a zero amount
            // never shows up in Extra.
            if (AmountFC.HasValue && AmountFC.Value != 0)
            {
                // For Currency " EUR " the suffix is " EUR", with one separating space and the
                // currency trimmed. A null or whitespace-only currency gives no suffix at all, so
                // no trailing space is added.
                string currencySuffix = string.IsNullOrWhiteSpace(Currency) ? string.Empty : " " + Currency.Trim();

                // Invariant formatting keeps '.' as the decimal separator: an amount of 12.5 with
                // currency EUR becomes "12.5 EUR" on every machine.
                AppendExtraLine(item, "Amount", AmountFC.Value.ToString(CultureInfo.InvariantCulture) + currencySuffix);
            }

            // Contract and folder are passed in unchecked; AppendExtraLine itself drops blank
            // values.
            AppendExtraLine(item, "Contract", ContractNumber);
            AppendExtraLine(item, "Document folder", DocumentFolderDescription);

            return item.Properties;
        }
        /// <summary>
        /// Appends one line to "Draritix.Drive.Extra", separated from earlier lines by "\n". The
        /// first line gets no leading separator because TryGetValue leaves existing null when the
        /// key is absent.
        /// </summary>
        private static void AppendExtraLine(FileTreeItem item, string label, string value)
        {
            // Null, empty and whitespace-only values are skipped, so Extra never gets an empty
            // line.
            if (!string.IsNullOrWhiteSpace(value))
            {
                item.Properties.TryGetValue("Draritix.Drive.Extra", out string existing);
                // With Amount and Contract both present, the first call stores one line and the
                // second stores that line plus "\n" plus the new one. Each line's text comes from
                // DocumentProperties.ExtraLine.
                item.Properties["Draritix.Drive.Extra"] = (existing == null ? string.Empty : existing + "\n") + DocumentProperties.ExtraLine(label, value);
            }
        }
        /// <summary>
        /// Returns null when ToUtcDateTime yields DateTime.MinValue, which this method treats as
        /// "no date". Otherwise it converts to the machine's local time zone and keeps only the
        /// calendar date, so the stored date can differ by one day from the UTC value near
        /// midnight.
        /// </summary>
        private static DateTime? LocalDateOnly(DateTime? value)
        {
            DateTime utc = ExactOnlineProvider.ToUtcDateTime(value);
            if (utc != DateTime.MinValue) return utc.ToLocalTime()
                                                   .Date;
            return null;
        }
    }

    /// <summary>
    /// Read-only view over one raw value row. The row must have at least three elements: Guid id,
    /// string label and numeric amount, in that order.
    /// </summary>
    private sealed class AttachmentRecord
    {
        private readonly Guid    recordId;
        private readonly string  label;
        private readonly double? amount;
        public           AttachmentRecord(object[] values)
        {
            // A value that is not a Guid, including null, becomes Guid.Empty. This means several
            // malformed rows can share the same Id.
            recordId = (values[0] is Guid guid) ? guid : Guid.Empty;
            // The 'as' cast gives null for anything that is not a string, and no exception is
            // thrown.
            label    = values[1] as string;
            amount   = values[2] != null
                    ? Convert.ToDouble(
                        values[2]
                      , CultureInfo.InvariantCulture
                      )
                    : null;
        }
        public Guid    Id     => recordId;
        public string  Label  => label;
        public double? Amount => amount;
    }

    /// <summary>
    /// Pairs a byte array with a movable read offset. The constructor keeps the array reference it
    /// is given, so later changes to that array show through Content.
    /// </summary>
    private sealed class BinaryContent
    {
        private readonly byte[] content;
        private          long   position;
        public           BinaryContent(byte[] bytes)
        {
            content = bytes;
        }
        public byte[] Content => content;
        /// <summary>
        /// The setter accepts any long value and does nothing to keep it within Content.Length;
        /// callers must stay in range themselves.
        /// </summary>
        public long Position
        {
            get { return position; }
            set { position = value; }
        }
    }

    /// <summary>
    /// Static delegate slots start as null. Code that needs one assigns it on first use with the
    /// '??' pattern, as BuildProviderAttributes does for IsNotExcludedAttribute, and reuses the
    /// stored delegate afterwards.
    /// </summary>
    private sealed class CachedDelegates
    {
        /// <summary>
        /// The single shared object whose instance methods serve as targets for the delegate slots.
        /// </summary>
        public static readonly CachedDelegates  Instance = new CachedDelegates();
        public static          Func<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, bool>  StepAlwaysEnabledA;
        public static          Func<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, bool>  StepAlwaysEnabledB;
        public static          Func<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, bool>  StepAlwaysEnabledC;
        public static          Func<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, bool>  StepAlwaysEnabledD;
        /// <summary>
        /// Filled in BuildProviderAttributes with Instance.IsNotExcludedProvider the first time
        /// that method's second filter is built.
        /// </summary>
        public static          Func<IProviderAttribute, bool>                                                            IsNotExcludedAttribute;
        public static          Func<ProviderAttributePair<IConnectionDataProvider, IProviderAttribute>, string>          AttributeCodeSelector;
        public static          Func<ProviderAttributePair<IConnectionDataProvider, IProviderAttribute>, bool>            IsRestProviderAttributeSelector;
        public static          Func<ConcurrentDictionary<string, SessionIOStatistic>, IEnumerable<KeyValuePair<string, SessionIOStatistic>>>   SessionStatisticEntries;
        public static          Func<KeyValuePair<Guid, Discretion2.CustomerAdministration>, string> DivisionNameSelector;
        public static          Func<SystemDivision.Row, string>                     DivisionLabelSelector;
        public static          Func<int, bool> IsNotOneA;
        public static          Func<int, bool> IsNotOneB;
        public static          Func<int, bool> IsNotOneC;
        public static          Func<KeyValuePair<Guid, Discretion2.CustomerAdministration>, string> DivisionNameByKey;
        public static          Func<SystemDivision.Row, string> DivisionLabelOf;
        public static          Func<CustomerCooperation.Row, string> CooperationLabelOf;
        public static          Func<int, string>                                StatusCodeText;
        public static          Func<SystemAvailableFeatures.Result, int>         FeatureCountOf;
        public static          Comparison<SystemDivision.Row> DivisionComparer;
        public static          Func<SystemDivision.Row, IEnumerable<Object>> RowValueSequence;
        public static          Func<SystemDivision.Row, bool> IsMainDivisionRow;
        public static          Func<SystemDivision.Row, bool> HasCustomerRow;
        public static          Func<SystemDivision.Row, string> DivisionLabelText;
        public static          Func<SystemDivision.Row, bool> IsActiveDivision;
        public static          Func<SystemDivision.Row, string> DivisionCodeText;
        public static          Func<SystemDivision.Row, string> DivisionDescriptionText;
        public static          Func<SystemDivision.Row, string> DivisionCountryText;
        public static          Func<string, string> TrimmedLowerText;
        public static          Func<SystemDivision.Row, string> DivisionNameText;
        public static          Func<KeyValuePair<int, string>, string> IndexedNameText;
        public static          Func<SystemDivision.Row, int>                           DivisionIdOf;
        public static          Func<SubProviderResult, System.Exception>              FailureExceptionOfContext;
        public static          Func<SubProviderResult, ActionResultStatus>            FailureStatusOfContext;
        public static          Func<ActionResultStatus, bool>              IsSuccessStatus;
        public static          Func<SubProviderResult, string>                        FailureMessageOfContext;
        public static          Func<ProviderYieldedResultTuple, System.Exception>                                       FailureExceptionOfResult;
        public static          Func<ProviderYieldedResultTuple, ActionResultStatus>                                FailureStatusOfResult;
        public static          Func<ActionResultStatus, bool>                                     IsSuccessStatusB;
        public static          Func<ProviderYieldedResultTuple, string>                                              FailureMessageOfResult;
        public static          Func<KeyValuePair<Guid, ExactOnlineCustomerUser>, ExactOnlineCustomerUser>   CustomerUserSelector;
        public static          Func<KeyValuePair<string, PredefinedPackage>, PredefinedPackage> PackageSelector;
        public static          Func<DataContainerMetadata, IEnumerable<KeyValuePair<string, ObjectDefinition>>>   ObjectDefinitionPairs;
        public static          Func<(ExactOnlineProvider.DocumentRecord, string), string> RowKeyText;
        public static          Func<DocumentRecord, Guid>                                                            RowIdOf;
        public static          Func<object[], DocumentRecord>    RowFromValues;
        public static          Func<(ExactOnlineProvider.DocumentRecord, string), string> RowKeyLabel;
        public static          Func<KeyValuePair<string, CacheEntry>, bool> IsDivisionEntry;
        public static          Func<KeyValuePair<string, CacheEntry>, string>                              DivisionEntryKey;
        public static          Func<object[], DocumentRecord>                            RowFromValuesB;
        public static          Func<AttachmentRecord, Guid>                                                  RecordIdSelector;
        public static          Func<object[], AttachmentRecord>                                  RecordFromValues;
        public static          Func<DocumentRecord, int?> RowSourceId;
        public static          Func<DocumentRecord, bool>         HasRowCode;
        public static          Func<DocumentRecord, string>            RowCodeText;
        public static          Func<IGrouping<string, ExactOnlineProvider.DocumentRecord>, string> GroupKeyText;
        public static          Func<IGrouping<string, ExactOnlineProvider.DocumentRecord>, int> GroupSize;
        public static          Func<Partition, string> PartitionKeyText;
        public static          Func<object[], int> RowIntValue;
        public static          Func<IGrouping<int, object[]>, int> GroupIntKey;
        public static          Func<IGrouping<int, object[]>, string> GroupLabelText;
        public static          Func<object[], DocumentRecord> RowFromArray;
        public static          Func<DocumentRecord, int> RowNumber;
        public static          Func<object[], DateTime?> ValueDate;
        public static          Func<object[], Guid?> ValueGuid;
        public static          Func<object[], DocumentRecord> RowFromArrayB;
        public static          Func<AttachmentRecord, string> RecordLabelText;
        public static          Func<AttachmentRecord, Guid> RecordIdSelectorB;

        /// <summary>
        /// Has the three-argument shape of an attribute getter and ignores every argument, so any
        /// step it guards is always enabled. AllowStepB through AllowStepD behave the same.
        /// </summary>
        internal bool AllowStepA(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return true;
        }
        internal bool AllowStepB(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return true;
        }
        internal bool AllowStepC(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return true;
        }
        internal bool AllowStepD(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return true;
        }
        /// <summary>
        /// Drops any attribute whose Code is listed in TextLengthFeatures. This is the second of
        /// the two filters applied in BuildProviderAttributes.
        /// </summary>
        internal bool IsNotExcludedProvider(IProviderAttribute attribute)
        {
            return !TextLengthFeatures.Contains(attribute.Code);
        }
        internal string AttributeCodeOf(ProviderAttributePair<IConnectionDataProvider, IProviderAttribute> pair)
        {
            return pair.Attribute.Code;
        }
        internal bool IsRestProviderAttribute(ProviderAttributePair<IConnectionDataProvider, IProviderAttribute> pair)
        {
            // Compares DefiningType exactly, so an attribute defined on a type derived from
            // ExactOnlineRestProvider does not match.
            return pair.Attribute.DefiningType == typeof(ExactOnlineRestProvider);
        }
        internal string DivisionNameOfPair(KeyValuePair<Guid, Discretion2.CustomerAdministration> pair)
        {
            return pair.Value.Summary;
        }
        internal string DivisionLabelOfRow(SystemDivision.Row row)
        {
            return row.Label;
        }
        /// <summary>
        /// True for every value except 1; for example 0 and 2 give true and 1 gives false.
        /// IsNotOneE and IsNotOneF behave the same.
        /// </summary>
        internal bool IsNotOneD(int value)
        {
            return value != 1;
        }
        internal bool IsNotOneE(int value)
        {
            return value != 1;
        }
        internal bool IsNotOneF(int value)
        {
            return value != 1;
        }
        internal string DivisionNameOfPairB(KeyValuePair<Guid, Discretion2.CustomerAdministration> pair)
        {
            return pair.Value.Summary;
        }
        internal string DivisionLabelOfRowB(SystemDivision.Row row)
        {
            return row.Label;
        }
        internal string CooperationLabelOfRow(CustomerCooperation.Row row)
        {
            return row.Label;
        }

        /// <summary>
        /// Selects the string part of a (record, text) tuple. SecondItemTextB is identical.
        /// </summary>
        internal string SecondItemText((DocumentRecord, string) item)
        {
            return item.Item2;
        }
        internal Guid RowIdOfRecord(DocumentRecord record)
        {
            return record.Id;
        }
        /// <summary>
        /// Builds a DocumentRecord straight from a raw value row. CreateRowFromValuesB does the
        /// same.
        /// </summary>
        internal DocumentRecord CreateRowFromValues(object[] values)
        {
            return new DocumentRecord(values);
        }
        internal string SecondItemTextB((DocumentRecord, string) item)
        {
            return item.Item2;
        }
        /// <summary>
        /// Keeps only cache entries whose Cursor is EntryKind.Standard.
        /// </summary>
        internal bool IsMatchingDivisionEntry(KeyValuePair<string, CacheEntry> entry)
        {
            return entry.Value.Cursor == ExactOnlineProvider.EntryKind.Standard;
        }
        internal string EntryValueText(KeyValuePair<string, CacheEntry> entry)
        {
            return entry.Value.ContinuationToken;
        }
        internal DocumentRecord CreateRowFromValuesB(object[] values)
        {
            return new DocumentRecord(values);
        }
        internal Guid RecordIdOfRecord(AttachmentRecord record)
        {
            return record.Id;
        }

        /// <summary>
        /// Returns the record's Hid, which is nullable; BuildProperties formats the same value as
        /// the source id.
        /// </summary>
        internal int? RowSourceIdOf(DocumentRecord record)
        {
            return record.Hid;
        }
        /// <summary>
        /// False for a null, empty or whitespace-only Subject, so callers can drop records that
        /// have no usable name.
        /// </summary>
        internal bool HasRowCodeText(DocumentRecord record)
        {
            return !string.IsNullOrWhiteSpace(record.Subject);
        }
        /// <summary>
        /// A null Subject is passed to SanitizeFileName as an empty string.
        /// </summary>
        internal string NormalizedRowCode(DocumentRecord record)
        {
            return ExactOnlineProvider.SanitizeFileName(
                record.Subject ?? string.Empty
            );
        }
        internal string GroupKeyOf(IGrouping<string, ExactOnlineProvider.DocumentRecord> group)
        {
            return group.Key;
        }
        /// <summary>
        /// Count() walks the group, so calling this repeatedly enumerates the group each time.
        /// </summary>
        internal int GroupSizeOf(IGrouping<string, ExactOnlineProvider.DocumentRecord> group)
        {
            return group.Count();
        }
        internal string RecordLabelOf(AttachmentRecord record)
        {
            return record.Label;
        }
        internal Guid RecordIdOfRecordB(AttachmentRecord record)
        {
            return record.Id;
        }

    }

    /// <summary>
    /// Shared state for building and filtering attribute pairs. Its public fields must be set
    /// before BuildProviderAttributes is enumerated. The Get and Set methods ignore their owner,
    /// options and step arguments and read or write flags on parentProvider directly, so a change
    /// made through them is immediately visible to EnumerateEnabledProviders.
    /// </summary>
    private sealed class ProviderAttributeContext
    {
        public                 ExactOnlineProvider            parentProvider;
        public                 HashSet<string>                centrallyManagedProviders;
        public                 Draritix.Basics.GlobalState   owner;
        public                 ExecutionOptions               executionOptions;
        /// <summary>
        /// Starts as null unless a caller sets it. BuildProviderAttributes then fills it with
        /// IsNotCentrallyManaged and keeps that filter for later calls.
        /// </summary>
        public                 Func<IProviderAttribute, bool> attributeFilter;
        internal               bool GetHideEmptyColumns(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return parentProvider.HideEmptyColumns;
        }
        internal void SetHideEmptyColumns(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
        {
            parentProvider.HideEmptyColumns = value;
        }
        internal bool GetUseRestProvider(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return parentProvider.UseRestProvider;
        }
        internal void SetUseRestProvider(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
        {
            parentProvider.UseRestProvider = value;
        }
        internal bool GetUseXmlProvider(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return parentProvider.UseXmlProvider;
        }
        internal void SetUseXmlProvider(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
        {
            parentProvider.UseXmlProvider = value;
        }
        internal bool GetUsePremiumProvider(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return parentProvider.UsePremiumProvider;
        }
        internal void SetUsePremiumProvider(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
        {
            parentProvider.UsePremiumProvider = value;
        }
        /// <summary>
        /// Casts the provider to IDataProvider, which throws InvalidCastException if the provider
        /// does not implement it. The query keeps attributes that pass attributeFilter and then the
        /// excluded-code filter, and wraps each one as a (provider, attribute) pair. Because the
        /// query is deferred, both filters and centrallyManagedProviders are read only when the
        /// result is enumerated, not when this method returns.
        /// </summary>
        internal IEnumerable<ProviderAttributePair<IConnectionDataProvider, IProviderAttribute>> BuildProviderAttributes(IConnectionDataProvider connectionProvider)
        {
            // The factory holds the provider so that Select can take a method group; every pair
            // from one call shares the same provider.
            var factory = new ProviderPairFactory { provider = connectionProvider };
            return ((IDataProvider)factory.provider)
                  .ProviderAttributes.Where(attributeFilter ?? (attributeFilter = IsNotCentrallyManaged))
                  .Where(CachedDelegates.IsNotExcludedAttribute ?? (CachedDelegates.IsNotExcludedAttribute = CachedDelegates.Instance.IsNotExcludedProvider))
                  .Select(factory.CreateProviderAttributePair)
                ;
        }
        /// <summary>
        /// Requires centrallyManagedProviders to be non-null by the time the query runs. Whether
        /// codes are matched case-sensitively depends on the comparer that set was created with.
        /// </summary>
        internal bool IsNotCentrallyManaged(IProviderAttribute attribute)
        {
            return !centrallyManagedProviders.Contains(attribute.Code);
        }
    }

    private sealed class ProviderPairFactory
    {
        public IConnectionDataProvider provider;
        internal ProviderAttributePair<IConnectionDataProvider, IProviderAttribute> CreateProviderAttributePair(IProviderAttribute attribute)
        {
            return new ProviderAttributePair<IConnectionDataProvider, IProviderAttribute>(provider, attribute);
        }
    }

    /// <summary>
    /// Represents one group of attribute pairs that share a key. Reads use firstAttribute only,
    /// while ApplySetter writes to every attribute in the group, so groupCapture, firstAttribute
    /// and settingsContext must all be set before either is called.
    /// </summary>
    private sealed class AttributeGroupContext
    {
        public IGrouping<string, ProviderAttributePair<IConnectionDataProvider, IProviderAttribute>> groupCapture;
        public IProviderAttribute firstAttribute;
        public                    ExactOnlineProvider.ProviderAttributeContext                        settingsContext;
        /// <summary>
        /// Prefers the dynamic DefaultValueGetter and falls back to the fixed DefaultValue when no
        /// getter is set.
        /// </summary>
        internal object GetDefaultValue(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return firstAttribute.DefaultValueGetter != null
                ? firstAttribute.DefaultValueGetter(owner, executionOptions, _sqlExecutionStep)
                : firstAttribute.DefaultValue;
        }
        /// <summary>
        /// When the attribute has no getter, this returns DefaultValue; it does not consult
        /// DefaultValueGetter.
        /// </summary>
        internal object GetValue(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
        {
            return firstAttribute.HasGetter
                ? firstAttribute.GetValue(owner, executionOptions, _sqlExecutionStep)
                : firstAttribute.DefaultValue;
        }
        /// <summary>
        /// Applies value to every attribute in the group, in the group's order. A null Setter is
        /// skipped. The first setter that throws is wrapped in a DraritixSqlException with code
        /// "itgeneor033", and the remaining setters are not called.
        /// </summary>
        internal void ApplySetter(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, object value)
        {
            // On an opened provider, a change to "maximum-discretion-level" is checked by the REST
            // provider before any setter runs, so an exception from that check leaves every
            // attribute unchanged. The cast requires RestProvider to be a GenericProvider.
            if (settingsContext.parentProvider.IsOpened && firstAttribute.Code == "maximum-discretion-level")
            {
                ((GenericProvider)settingsContext.parentProvider.RestProvider)
                   .CheckNewMaximumDiscretionLevel(owner, executionOptions, value, ProviderAttributeNewValueOrigin.InternalCode);
            }
            // Setters that ran before a failing one keep their new values; nothing here rolls them
            // back.
            foreach (var pair in groupCapture)
            {
                try
                {
                    pair.Attribute.Setter?.Invoke(owner, executionOptions, _sqlExecutionStep, value);
                }
                catch (Exception ex)
                {
                    // The message is translated with the owner and options stored in
                    // settingsContext rather than with this call's arguments. For a null value,
                    // both the value argument and the type-name argument are null.
                    throw new DraritixSqlException(
                        owner
                      , executionOptions
                      , "itgeneor033"
                      , StringifyFormat.FormatSafe(
                            ((ITranslator)Draritix.Basics.Helpers.Translations)
                            .GetTranslationOfKey(
                                 settingsContext.owner
                               , settingsContext.executionOptions
                               , "fenladex_eor033_msg_par3")
                          , new object[]
                            {
                                firstAttribute.Code
                              , value
                              , value?.GetType()
                                      .Name
                            }
                        )
                      , null
                      , null
                      , null
                      , ex
                    );
                }
            }
        }
    }

    /// <summary>
    /// Holds a container id for deferred reads; the getter returns whatever the field holds at the
    /// moment it is called.
    /// </summary>
    private sealed class TemporaryContainerHolder
    {
        public string temporaryDataContainerId;
        internal string GetTemporaryDataContainerId()
        {
            return temporaryDataContainerId;
        }
    }

    /// <summary>
    /// Matches divisions against firstFoundAccountantId with nullable equality rules.
    /// </summary>
    private sealed class AccountantDivisionFilter
    {
        public Guid? firstFoundAccountantId;
        /// <summary>
        /// Both ids null gives true, exactly one null gives false, and two non-null ids must be
        /// equal. For example, null and null match, while null and any Guid do not.
        /// </summary>
        internal bool IsSameCustomerAsAccountant(SystemDivision.Row row)
        {
            Guid? customerId = row.CustomerId;
            Guid? firstFoundAccountantId = this.firstFoundAccountantId;
            if (customerId.HasValue != firstFoundAccountantId.HasValue)
                return false;
            if (!customerId.HasValue)
                return true;
            return customerId.GetValueOrDefault() == firstFoundAccountantId.GetValueOrDefault();
        }
        /// <summary>
        /// Uses the same nullable id comparison as IsSameCustomerAsAccountant and additionally
        /// requires row.IsMainDivision.
        /// </summary>
        internal bool IsMainDivisionForAccountant(SystemDivision.Row row)
        {
            Guid? customerId = row.CustomerId;
            Guid? firstFoundAccountantId = this.firstFoundAccountantId;
            return customerId.HasValue == firstFoundAccountantId.HasValue && (!customerId.HasValue || customerId.GetValueOrDefault() == firstFoundAccountantId.GetValueOrDefault()) && row.IsMainDivision;
        }
    }

    /// <summary>
    /// Keeps records whose Id is not yet in before. The set must be non-null, and it is read at
    /// each call, so ids added later are excluded from then on.
    /// </summary>
    private sealed class UnprocessedRowFilter
    {
        public HashSet<Guid> before;
        internal bool IsNotProcessed(ExactOnlineProvider.DocumentRecord record)
        {
            return !before.Contains(record.Id);
        }
    }

    /// <summary>
    /// Matches records whose Id equals the SessionId of the captured cache entry.
    /// DivisionNodeFilterB performs the same test.
    /// </summary>
    private sealed class DivisionNodeFilter
    {
        public ExactOnlineProvider.CacheEntry node;
        internal bool MatchesNodeBinding(DocumentRecord record)
        {
            return record.Id == node.SessionId;
        }
    }

    private sealed class DivisionNodeFilterB
    {
        public ExactOnlineProvider.CacheEntry node;
        internal bool MatchesNodeBindingB(DocumentRecord record)
        {
            return record.Id == node.SessionId;
        }
    }

    /// <summary>
    /// Keeps every (record, text) tuple except those whose record is the captured row, comparing
    /// with DocumentRecord's != operator.
    /// </summary>
    private sealed class RowExclusionFilter
    {
        public ExactOnlineProvider.DocumentRecord  row;
        internal bool IsOtherRow((DocumentRecord, string) item)
        {
            return item.Item1 != row;
        }
    }

    /// <summary>
    /// A mutable holder for a division name, shared so that DivisionMatchFilter reads the current
    /// name at each call.
    /// </summary>
    private sealed class DivisionNameHolder
    {
        public string division;
    }

    private sealed class DivisionMatchFilter
    {
        public Func<KeyValuePair<string, CacheEntry>, bool> DivisionMatchCache;
        public DocumentRecord                               row;
        public DivisionNameHolder divisionHolder;
        public Func<KeyValuePair<string, CacheEntry>, bool> MainMatchCache;
        /// <summary>
        /// Requires an entry's ContinuationToken to equal the current division name, using ordinal
        /// case-sensitive string equality, and its RetryCount to equal the row's DocumentType.
        /// </summary>
        internal bool IsDivisionAndSameBinding(KeyValuePair<string, CacheEntry> entry)
        {
            return entry.Value.ContinuationToken == divisionHolder.division &&
                   entry.Value.RetryCount == row.DocumentType;
        }
        /// <summary>
        /// Matches only Extended entries whose SessionId is the row's Id.
        /// </summary>
        internal bool IsMainAndSameBinding(KeyValuePair<string, CacheEntry> entry)
        {
            return entry.Value.Cursor == EntryKind.Extended &&
                   entry.Value.SessionId == row.Id;
        }
    }

    /// <summary>
    /// Holds one id set and one name for two separate attachment predicates.
    /// </summary>
    private sealed class EntryFilter
    {
        public           HashSet<Guid> before;
        public           string        name;
        internal         bool IsNotProcessedEntry(AttachmentRecord record)
        {
            return !before.Contains(record.Id);
        }
        /// <summary>
        /// Ordinal case-insensitive comparison: "Invoice.pdf" matches "INVOICE.PDF". A null Label
        /// matches only a null name.
        /// </summary>
        internal         bool HasMatchingName(AttachmentRecord record)
        {
            return string.Equals(
                record.Label
              , name
              , StringComparison.OrdinalIgnoreCase
              );
        }
    }

    /// <summary>
    /// Yields sub-providers in the order REST, XML, Premium. Because this is an iterator, the check
    /// that at least one is enabled throws a ValidationException on the first MoveNext, not when
    /// the method is called.
    /// </summary>
    private IEnumerable<IConnectionDataProvider> EnumerateEnabledProviders(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions)
    {
        // The check looks only at the three flags. If only Premium is enabled and the provider is
        // not connected, nothing is thrown and the sequence is empty.
        if (!UseRestProvider && !UseXmlProvider && !UsePremiumProvider)
            throw new ValidationException(
                owner
              , executionOptions
              , "itgeneor310"
              , ((ITranslator)Draritix.Basics.Helpers.Translations)
              .GetTranslationOfKey(
                   owner
                 , executionOptions
                 , "fenladex_sql_eor310_user_message"
                 )
              );

        if (this.UseRestProvider)    yield return this.RestProvider;
        
        if (UseXmlProvider)
        {
            yield return this.XmlProvider;
        }
        
        // Premium needs both its flag and an established connection; REST and XML need only their
        // flags.
        if (this.isConnected && this.UsePremiumProvider)
            yield return this.PremiumProvider;
    }
}
