namespace Draritix.Data.Providers.ExactOnline;

// The element types of four caches of the combined provider that no file declares and no code reads or fills
// (globalCustomerAccountsCached, virtualBlobStorageFilesAndFoldersStableLabel and ...VersioningApi in
// ExactOnlineProvider.ConstructorAndOpen.cs, DivisionCache in ExactOnlineProvider.AuthenticationAndSql.cs): declared without members, as nothing
// calls one.

/// <summary>A customer account in the cache of the accountant's customers.</summary>
internal class CustomerRecord { }

/// <summary>A file or folder of the virtual blob storage, by its stable label.</summary>
internal class ProviderEntry { }

/// <summary>A file or folder of the virtual blob storage, by its version.</summary>
internal class ProviderCacheEntry { }

/// <summary>A division in the cache of divisions.</summary>
internal class DivisionDetail { }
