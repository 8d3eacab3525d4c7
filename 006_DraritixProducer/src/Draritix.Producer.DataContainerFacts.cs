/*
 * Holds a data container's provider and metadata, both fixed at construction, plus settable facts
 * such as partition counts, owner partition, user, rate limit, database version, language codes
 * and session offset. Callers assign these facts before the object is consumed. All properties
 * except HasOwner simply read or write their backing field, and nothing validates the values.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// Carries baseline facts about a data container (collection) to the extrapolators defining
/// its presentation.
/// </summary>
public sealed class DataContainerFacts
{
    private readonly IDataProvider _provider;

    private readonly DataContainerMetadata _metadata;

    /// <summary>
    /// Nullable so that "never assigned" stays distinct from a count of zero.
    /// </summary>
    private int? _partitionCount;

    /// <summary>
    /// Null until assigned, as with PartitionCount, and not checked against PartitionCount.
    /// </summary>
    private int? _selectedPartitionCount;

    private bool _isDefault;

    private string _databaseVersion;

    private string _databaseVersionNumber;

    private Partition _ownerPartition;

    private UserInformation _userInformation;

    private RateLimitInfo _rateLimitInfo;

    private string _uiLanguageCode;

    private string _userLanguageCode;

    /// <summary>
    /// Offset from UTC in seconds; it stays 0 until assigned, which cannot be told apart from a
    /// real zero offset.
    /// </summary>
    private int _sessionTimeUtcOffsetSeconds;

    public DataContainerFacts(IDataProvider provider, DataContainerMetadata metadata)
    {
        // Not null-checked here, although HasOwner dereferences the provider whenever no owner
        // partition is set.
        _provider = provider;
        _metadata = metadata;
    }

    public IDataProvider Provider => _provider;

    public DataContainerMetadata Metadata => _metadata;

    public bool IsDefault
    {
        get => _isDefault;
        set => _isDefault = value;
    }

    public UserInformation UserInformation
    {
        get => _userInformation;
        set => _userInformation = value;
    }

    public int? PartitionCount
    {
        get => _partitionCount;
        set => _partitionCount = value;
    }

    public int? SelectedPartitionCount
    {
        get => _selectedPartitionCount;
        set => _selectedPartitionCount = value;
    }

    public RateLimitInfo RateLimitInfo
    {
        get => _rateLimitInfo;
        set => _rateLimitInfo = value;
    }

    public Partition OwnerPartition
    {
        get => _ownerPartition;
        set => _ownerPartition = value;
    }

    /// <summary>
    /// True if an owner partition is set, or else if the provider's SubscriptionOwnerId is
    /// non-empty; with a null partition and an empty id it is false.
    /// </summary>
    public bool HasOwner => _ownerPartition != null || !string.IsNullOrEmpty(_provider.SubscriptionOwnerId);

    public string DatabaseVersion
    {
        get => _databaseVersion;
        set => _databaseVersion = value;
    }

    public string DatabaseVersionNumber
    {
        get => _databaseVersionNumber;
        set => _databaseVersionNumber = value;
    }

    public string UiLanguageCode
    {
        get => _uiLanguageCode;
        set => _uiLanguageCode = value;
    }

    public string UserLanguageCode
    {
        get => _userLanguageCode;
        set => _userLanguageCode = value;
    }

    public int SessionTimeUtcOffsetSeconds
    {
        get => _sessionTimeUtcOffsetSeconds;
        set => _sessionTimeUtcOffsetSeconds = value;
    }
}
