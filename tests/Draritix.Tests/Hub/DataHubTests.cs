using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Hub;

/// <summary>
/// The discovery record of the Data Hub: discovery writes the databases it found with a record of the application
/// and discovery version, and the next start reads that record to decide whether discovery must run again.
/// </summary>
[TestClass]
public class DataHubTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataHubTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataHubTests));

    private static string NewSettingsFile() => Path.Combine(Directory.CreateTempSubdirectory("draritix-hub").FullName, SerializableDefinedDatabases.DiscoverySettingsFileNamePrefix + SerializableDefinedDatabases.JsonFileExtension);

    private static DiscoveryGroupToWrite[] OneGroup() =>
    [
        new DiscoveryGroupToWrite(Guid.NewGuid(), "Found", 1, null, null,
            [new SerializableDatabase(owner, executionOptions, Guid.NewGuid(), "pg", null, null, 1, default, default, null, false, null)])
    ];

    /// <summary>
    /// Databases written by discovery carry the running application and discovery version, so the next start finds
    /// the record current and does not ask for discovery again.
    /// </summary>
    [TestMethod]
    public void DiscoveryWrittenIsCurrentForTheRunningVersion()
    {
        string path = NewSettingsFile();

        Assert.AreEqual(1, DiscoveryMerger.WriteGroups(owner, executionOptions, path, OneGroup(), markDiscovered: true));

        SettingsFileDiscovery record = SerializableDefinedDatabases.ReadDiscoveryRecord(owner, executionOptions, path);

        Assert.IsNotNull(record);
        Assert.AreEqual(UtilityBaseCore.Current.DiscoveryVersion, record.DiscoveryVersion);
        Assert.AreEqual(DiscoveryRecordVerdict.Current, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(record, Application.GetApplicationVersionShort(owner, executionOptions), UtilityBaseCore.Current.DiscoveryVersion));
    }

    /// <summary>
    /// A settings file written without discovery, or no file at all, holds no record: discovery is required.
    /// </summary>
    [TestMethod]
    public void FileWithoutRecordIsUnrecorded()
    {
        string path = NewSettingsFile();

        Assert.IsNull(SerializableDefinedDatabases.ReadDiscoveryRecord(owner, executionOptions, path));

        DiscoveryMerger.WriteGroups(owner, executionOptions, path, OneGroup());

        SettingsFileDiscovery record = SerializableDefinedDatabases.ReadDiscoveryRecord(owner, executionOptions, path);

        Assert.IsNull(record);
        Assert.AreEqual(DiscoveryRecordVerdict.Unrecorded, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(record, "27.1.0.0", 4));
    }

    /// <summary>
    /// An older discovery protocol, a newer application and an application version that is no version number each
    /// require discovery; an older application running against a newer record does not.
    /// </summary>
    [TestMethod]
    public void VersionChangesDecideTheVerdict()
    {
        static SettingsFileDiscovery Record(string applicationVersion, int discoveryVersion) => new() { ApplicationVersion = applicationVersion, DiscoveryVersion = discoveryVersion, DiscoveredOnUtc = DateTime.UtcNow };

        Assert.AreEqual(DiscoveryRecordVerdict.ProtocolOlder, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(Record("27.1.0.0", 3), "27.1.0.0", 4));
        Assert.AreEqual(DiscoveryRecordVerdict.ApplicationNewer, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(Record("27.1.0.0", 4), "27.2.0.0", 4));
        Assert.AreEqual(DiscoveryRecordVerdict.ApplicationUnparsable, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(Record("next", 4), "27.2.0.0", 4));
        Assert.AreEqual(DiscoveryRecordVerdict.Current, SerializableDefinedDatabases.GetDiscoveryRecordVerdict(Record("27.2.0.0", 4), "27.1.0.0", 4));
    }
}
