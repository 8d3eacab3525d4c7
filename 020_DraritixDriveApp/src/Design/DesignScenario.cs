using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;

namespace Draritix.Drive.App.Design;

/// <summary>
/// A state of the drive that can be shown without being it: not signed in, the drive starting, features switched off, a product that offers nothing.
///
/// The design window shows these states instead of computing them, because a screenshot that only ever shows what the current machine does is a single state.
/// </summary>
public sealed class DesignScenario
{
    /// <summary>
    /// The scenario that is shown when no scenario is chosen.
    /// </summary>
    public const string DefaultName = "overview";

    /// <summary>
    /// Every scenario, the default first.
    /// </summary>
    public static IReadOnlyList<DesignScenario> All => Scenarios;

    /// <summary>
    /// The scenario with the given name; the default when there is none.
    /// </summary>
    public static DesignScenario Find(string name)
    {
        // The match ignores case, so "Overview" and "OVERVIEW" both choose the default; an unknown
        // or misspelt name falls back to the first scenario rather than failing, which is why the
        // default has to stay first.
        return All.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)) ?? All[0];
    }

    /// <summary>
    /// The databases that come back from the server when one is added here.
    /// </summary>
    private static readonly CredentialsDatabase[] AliasDatabases =
    [
        new() { Segment = "finance", Name = "Finance Netherlands", PartyName = "ACME BV" },
        new() { Segment = "projects", Name = "Projects", PartyName = "ACME BV" },
        new()
        {
            Segment = "archive",
            Name = "Archive 2015 - 2025 with a name long enough to wrap on a small window",
            PartyName = "ACME BV",
        },
        new() { Segment = "warehouse", Name = "Warehouse (no documents)", PartyName = "ACME BV" },
    ];

    /// <summary>
    /// Every scenario starts from the defaults of the properties below and only sets what differs,
    /// so adding a property with a default changes all of them at once.
    /// </summary>
    private static readonly IReadOnlyList<DesignScenario> Scenarios =
    [
        new("overview", "signed in, two databases, every kind of file and state in the sync activity")
        {
            // "{root}" is left in the text on purpose, to be replaced by the drive's own folder
            // where the lines are shown.
            EngineLines =
            [
                "FetchData: {root}\\Finance Netherlands\\Invoices\\2026\\inv-1042.pdf, bytes 0 to 182044",
                "PostClose: Successfully uploaded 48213 bytes for {root}\\Finance Netherlands\\Reports\\Turnover 2026.xlsx",
                "Watcher: file Finance Netherlands\\Site photos\\entrance.jpg, 2391040 bytes uploaded",
                "Watcher: directory Finance Netherlands\\Contracts created in the repository",
                "Watcher: kept on this device {root}\\Demo files\\Samples\\Pattern.bin",
                "Watcher: space freed for {root}\\Demo files\\Documents\\Manual.docx",
                "NotifyRename: {root}\\Finance Netherlands\\Reports\\draft.csv to {root}\\Finance Netherlands\\Reports\\Budget 2027.csv done",
                "NotifyRename: {root}\\Demo files\\Documents\\old.txt to C:\\$Recycle.Bin\\S-1-5-21\\$R1.txt (out of the drive) done",
                "Poller: {root}\\Finance Netherlands\\Reports\\Budget.csv updated to the version in the repository",
                "PostClose: File {root}\\Finance Netherlands\\Reports\\Forecast.xlsx is not in sync, uploading",
                "NotifyDelete: {root}\\Finance Netherlands\\Invoices\\2025\\inv-0999.pdf refused by the repository",
            ],
        },
        new("busy", "many files uploading at once")
        {
            EngineLines = Enumerable.Range(1, 9)
                .Select(index => $"PostClose: File {{root}}\\Finance Netherlands\\Scans\\scan-{index:000}.pdf is not in sync, uploading")
                .Append("Rescue: kept Finance Netherlands\\Reports\\Notes.docx until the next start")
                .Append("FetchData: {root}\\Demo files\\Pictures\\Logo.png, bytes 0 to 40960")
                .ToList(),
        },
        new("problems", "read-only drive, refusals, a conflict and long notifications")
        {
            AllowChanges = false,
            EngineLines =
            [
                "Watcher: file Finance Netherlands\\Reports\\Budget.xlsx not uploaded: the drive is read-only",
                "Watcher: directory Finance Netherlands\\New folder not created: the drive is read-only",
                "PostClose: Failed to upload {root}\\Finance Netherlands\\Reports\\Large export.csv after 0 bytes.",
                "Poller: conflict on {root}\\Finance Netherlands\\Reports\\Plan.docx, local content kept in {root}\\Finance Netherlands\\Reports\\Plan (conflict 2026-11-06 10.42).docx",
                "NotifyRename: {root}\\Finance Netherlands\\Invoices to {root}\\Finance Netherlands\\Old invoices refused by the repository",
                "Watcher: kept on this device {root}\\Demo files\\Samples\\Huge.bin failed",
                "Poller: {root}\\Demo files\\Documents\\Removed.pdf could not be removed",
                "GetDirectoryById failed: Draritix.Basics.ValidationException: itgengpr015: Unknown table 'Documents' in the connection 'eol' of the database 'Finance Netherlands'; check that the module Documents is part of the subscription of the company in Exact Online and that the user has the right to read documents.",
            ],
        },
        new("starting", "the drive starting: spinning ring, databases opening")
        {
            NeverReady = true,
        },
        new("start-fails", "the drive ends by itself at every start: a notification with the reason and the exit code, and a status that says so")
        {
            EndsWithExitCode = -2147024891,
            EndLines =
            [
                "Sync root manager: error 0x80070005: Access is denied.",
                "Failed to register sync root. Error code: 80070005",
            ],
        },
        new("paused", "databases in the drive, the drive paused")
        {
            Running = false,
        },
        new("new-user", "not signed in, no databases; signing in and adding a database work")
        {
            SignedIn = false,
            Running = false,
            Databases = [],
        },
        new("partitions", "a database of an accountant with 500 divisions to find and choose from")
        {
            Databases = [MyAccountancy, DemoVirtualFiles],
        },
        new("empty-account", "signed in, nothing in the drive and nothing to add")
        {
            Running = false,
            Databases = [],
            Offered = [],
        },
    ];

    /// The standard answers that every scenario needs, so each one only names what it changes about the drive, the documents or the account rather than repeating them.
    private static DriveDatabase MyFinance => new()
    {
        Segment = "finance",
        Name = "Finance Netherlands",
        ProviderName = "ExactOnlineAll",
    };

    /// <summary>
    /// Each of these is a property, not a field, so every use builds a new database and no scenario
    /// shares an instance with another.
    /// </summary>
    private static DriveDatabase MyAccountancy => new()
    {
        Segment = "accountancy",
        Name = "Accountancy practice",
        ProviderName = "ExactOnlineAll",
    };

    /// <summary>
    /// The segment "demo" is what Containers and Partitions key on to give this database named
    /// partitions rather than numbered ones.
    /// </summary>
    private static DriveDatabase DemoVirtualFiles => new()
    {
        Segment = "demo",
        Name = "Demo files",
        Driver = "Dummy",
        ConnectionString = "dummy-file-store=demo",
        ProviderName = "Dummy",
    };

    private DesignScenario(string name, string description)
    {
        Name = name;
        Description = description;
    }

    public string Name { get; }

    public string Description { get; }

    /// <summary>
    /// The three flags default to the common case, a signed-in, writable, running drive, so only
    /// the scenarios that break it mention them.
    /// </summary>
    public bool SignedIn { get; private init; } = true;

    public bool AllowChanges { get; private init; } = true;

    public bool Running { get; private init; } = true;

    /// <summary>
    /// The drive never raises the event that says it is ready, for instance because the service stops.
    /// </summary>
    public bool NeverReady { get; private init; }

    /// <summary>
    /// The drive ends by itself when it is started: the notification with the reason and the exit code, and a status that says so.
    /// </summary>
    public int? EndsWithExitCode { get; private init; }

    /// <summary>
    /// The lines the drive writes when it ends.
    ///
    /// One way to end is "stopped", and that is the engine's own line telling that it was asked to stop; everything else is a console line, which the product notifies and writes the newest of to stderr.exit.txt before answering with the exit code.
    /// </summary>
    public IReadOnlyList<string> EndLines { get; private init; } = [];

    /// <summary>
    /// Two databases, one of each kind, unless a scenario names its own; an empty list is how a
    /// scenario shows a drive with nothing in it.
    /// </summary>
    public IReadOnlyList<DriveDatabase> Databases { get; private init; } =
    [
        MyFinance,
        DemoVirtualFiles,
    ];

    /// <summary>
    /// The same databases the design server hands out when one is added; an empty list leaves
    /// nothing to add.
    /// </summary>
    public IReadOnlyList<CredentialsDatabase> Offered { get; private init; } = AliasDatabases;

    public IReadOnlyList<string> EngineLines { get; private init; } = [];

    public override string ToString()
    {
        return $"{Name}: {Description}";
    }

    /// <summary>
    /// The connections a drive with these databases has, each with a confirmed amount of partitions.
    /// </summary>
    public static IReadOnlyList<DriveConnectionStatus> Connections(IEnumerable<DriveDatabase> databases)
    {
        // One status per connection, not per database, so a database with two connections, such as
        // "projects", appears twice.
        List<DriveConnectionStatus> connections = [];
        foreach (DriveDatabase database in databases)
        {
            foreach (CredentialsDataContainer container in Containers(database.Segment))
            {
                // The counters are fixed sample numbers, the same for every connection, so the
                // figures shown do not depend on the scenario.
                connections.Add(
                    new DriveConnectionStatus
                    {
                        Database = database.Name,
                        DatabaseSegment = database.Segment,
                        Alias = container.Alias,
                        ProviderName = container.ProviderName,
                        Partitions = Partitions(database.Segment, container.ProviderName),
                        Requests = 214,
                        SessionNetworkCalls = 37,
                        SessionBytesSent = 18204,
                        SessionBytesReceived = 4812766,
                    });
            }
        }

        return connections;
    }

    /// <summary>
    /// The connections a database has.
    ///
    /// They are kept here, next to the way the partitions they have are listed, because that is how a product is distinguished: the divisions of a company are numbers, while the files of the demo database are named.
    /// </summary>
    public static IReadOnlyList<CredentialsDataContainer> Containers(string segment)
    {
        // Any segment not listed here, including "finance" and "accountancy", gets a single Exact
        // Online connection.
        return segment switch
        {
            // A data warehouse, which has no documents.
            "warehouse" => [new CredentialsDataContainer { ProviderName = "SqlServer", Alias = "wms" }],

            // A store of files, whose partitions are named.
            "demo" or "archive" => [new CredentialsDataContainer { ProviderName = "Dummy", Alias = "dmy" }],

            // Two connections, which is uncommon but possible.
            "projects" =>
            [
                new CredentialsDataContainer { ProviderName = "ExactOnlineAll", Alias = "eol" },
                new CredentialsDataContainer { ProviderName = "Dummy", Alias = "dmy" },
            ],

            _ => [new CredentialsDataContainer { ProviderName = "ExactOnlineAll", Alias = "eol" }],
        };
    }

    private static List<DrivePartitionStatus> Partitions(string segment, string providerName)
    {
        // The companies of an accountant, in the order the product uses; a large practice has hundreds, which is why finding one is a list to type in.
        if (segment == "accountancy")
        {
            string[] kinds = ["Holding", "B.V.", "Vastgoed", "Personeel", "Beheer", "Installatietechniek", "Bakkerij", "Tandartspraktijk"];

            // 500 companies with codes 17 apart: index 0 is "100001 Klant 001 Holding", index 1 is
            // "100018 Klant 002 B.V."; the kinds repeat every eight. Every seventh, from index 0,
            // is left out, and only index 42 is the default.
            return (from index in Enumerable.Range(0, 500)
                select new DrivePartitionStatus { Name = $"{100_001 + index * 17} Klant {index + 1:000} {kinds[index % kinds.Length]}", Included = (index % 7) is not 0, IsDefault = index is 42 }).ToList()
                ;
        }

        string[] names = providerName is "Dummy"
            ? ["Documents", "Pictures", "Samples"]
            : ["100001 ACME Trading BV", "100002 ACME Projects BV", "100003 ACME Holding BV", "100004 ACME Real Estate BV", "100005 ACME Staff BV"];
        // Only the fourth name is left out, so the three named partitions of a file store are all
        // included and just one company is not.
        return names.Select((name, index) => new DrivePartitionStatus { Name = name, Included = (index is not 3) }).ToList();
    }
}
