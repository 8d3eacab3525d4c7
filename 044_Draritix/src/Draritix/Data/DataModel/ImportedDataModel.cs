using System;

namespace Draritix.Data.DataModel
{
  /// <summary>
  /// An imported data model and what it was imported from: the document, the files it refers to, the data container, and the
  /// database platform.
  /// </summary>
  public sealed class ImportedDataModel
  {
    private readonly System.Text.Json.Nodes.JsonObject model;

    private readonly IDataModelFiles files;

    private readonly string dataContainerAlias;

    private readonly string platform;

    private readonly DateTime importedUtc;

    public ImportedDataModel(System.Text.Json.Nodes.JsonObject model, IDataModelFiles files, string dataContainerAlias, string platform)
    {
      this.model = model;
      this.files = files;
      this.dataContainerAlias = dataContainerAlias;
      this.platform = platform;
      // The time of import is taken when the object is made, in UTC, not when the model was read.
      this.importedUtc = DateTime.UtcNow;
    }

    public System.Text.Json.Nodes.JsonObject Model { get { return model; } }

    public IDataModelFiles Files { get { return files; } }

    public string DataContainerAlias { get { return dataContainerAlias; } }

    public string Platform { get { return platform; } }

    public DateTime ImportedUtc { get { return importedUtc; } }
  }

  /// <summary>
  /// The imported data model and the default journal name, memorised per provider manager. The entries live in a table keyed by
  /// the manager and go when it is collected.
  /// </summary>
  public static class DataModelSession
  {
    /// <summary>
    /// The table holds its keys weakly, so an entry never keeps its manager alive; once the manager
    /// is collected, the entry goes with it.
    /// </summary>
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<IProviderManager, Entry> entries = new System.Runtime.CompilerServices.ConditionalWeakTable<IProviderManager, Entry>();

    private sealed class Entry
    {
      public ImportedDataModel Model;

      public string Journal;
    }

    public static void Set(IProviderManager manager, ImportedDataModel model)
    {
      // GetValue creates the entry at most once per manager, so Set and SetJournal on the same
      // manager share one entry and neither overwrites the other's field.
      Entry entry = entries.GetValue(manager, m => new Entry());
      lock (entry)
      {
        entry.Model = model;
      }
    }

    public static ImportedDataModel Get(IProviderManager manager)
    {
      Entry entry;
      // A manager never given a model or journal has no entry, and the answer is null without
      // creating one.
      if (!entries.TryGetValue(manager, out entry))
      {
        return null;
      }

      // Each entry is locked on its own, so readers and writers of one manager's model see a whole
      // assignment, and different managers never wait on each other.
      lock (entry)
      {
        return entry.Model;
      }
    }

    public static void SetJournal(IProviderManager manager, string journal)
    {
      Entry entry = entries.GetValue(manager, m => new Entry());
      lock (entry)
      {
        entry.Journal = journal;
      }
    }

    public static string GetJournal(IProviderManager manager)
    {
      Entry entry;
      if (!entries.TryGetValue(manager, out entry))
      {
        return null;
      }

      lock (entry)
      {
        return entry.Journal;
      }
    }

    /// <summary>
    /// The database platform behind a provider, by the name of its type: <c>postgresql</c>, <c>sqlserver</c>, <c>oracle</c> or
    /// <c>mysql</c>. <c>null</c> when none of these.
    /// </summary>
    public static string GetPlatform(IDataProvider provider)
    {
      string name = provider.GetType().Name;

      // The checks run in this order on a substring of the type name, so a name holding two of
      // these words is answered by the first one checked.
      if (name.IndexOf("PostgreSql", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        return "postgresql";
      }

      if (name.IndexOf("SqlServer", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        return "sqlserver";
      }

      if (name.IndexOf("Oracle", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        return "oracle";
      }

      // MariaDB is answered as MySQL.
      if (name.IndexOf("MySql", StringComparison.OrdinalIgnoreCase) >= 0
          || name.IndexOf("MariaDb", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        return "mysql";
      }

      return null;
    }
  }
}
