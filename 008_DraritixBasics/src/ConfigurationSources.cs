using Microsoft.Extensions.Configuration;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;


namespace Draritix.Basics;


/// <summary>
/// Extension methods registering Draritix configuration sources with a host's configuration builder.
/// </summary>
public static class ConfigurationSources
{
  /// <summary>
  /// Maximum number of files read from a secrets folder; the lexicographically first this many are read, the rest are reported as skipped.
  /// </summary>
  public const int       MAX_SECRET_FILES     = 256;

  /// <summary>
  /// Maximum size in bytes of a single secret file; larger files are skipped, so stray or oversized files cannot bloat the configuration.
  /// </summary>
  public const int       MAX_SECRET_FILE_BYTES = 64 * 1024;

  /// <summary>
  /// Registers the declaration defaults of an options class at the lowest configuration priority, below files and environment variables.
  /// </summary>
  ///
  /// <param name="builder">Configuration builder to extend.</param>
  /// <param name="rootType">Type whose tree of default attributes is flattened.</param>
  /// <param name="sectionName">Name of the options section.</param>
  ///
  /// <returns>The builder, for chaining.</returns>
  public static IConfigurationBuilder AddDraritixDefaults(
    this IConfigurationBuilder builder,
    System.Type                rootType,
    string                     sectionName)
  {
    // Inserting at index 0 puts the defaults before every source already registered, so any later
    // or earlier source overrides them no matter when this is called.
    builder.Sources.Insert(0, new DefaultsFromTypeSource(ConfigurationDeclarations.GetDefaults(rootType, sectionName)));

    return builder;
  }


  /// <summary>
  /// Registers a flat dictionary of configuration key versus default value at the lowest configuration priority.
  /// </summary>
  ///
  /// <param name="builder">Configuration builder to extend.</param>
  /// <param name="defaults">Flat dictionary; keys use the colon path delimiter.</param>
  ///
  /// <returns>The builder, for chaining.</returns>
  public static IConfigurationBuilder AddDraritixDefaults(
    this IConfigurationBuilder          builder,
    IReadOnlyDictionary<string, string> defaults)
  {
    // As above, index 0 gives the defaults the lowest priority regardless of call order.
    builder.Sources.Insert(0, new DefaultsFromTypeSource(defaults));

    return builder;
  }


  /// <summary>
  /// Registers a folder of secret files as a configuration source after the sources registered before, so it takes precedence over them.
  /// The file name, with two underscores converted to colon (nested path, as in environment variables), is the key and the file content, with trailing end-of-lines trimmed, is the value.
  /// Files starting with a full stop (hidden) are ignored; large, unreadable and files beyond MAX_SECRET_FILES are skipped and reported; there is no recursion.
  /// </summary>
  ///
  /// <param name="builder">Configuration builder to extend.</param>
  /// <param name="folder">Folder from which secret files are read; ignored when empty.</param>
  ///
  /// <returns>The builder, for chaining.</returns>
  public static IConfigurationBuilder AddDraritixSecretFiles(
    this IConfigurationBuilder builder,
    string?                    folder)
  {
    // Null and empty both mean no folder; whitespace-only is still registered.
    if (folder is not null and not "")
    {
      // Add appends, so the secrets override only sources registered before this call; sources
      // added later still override them.
      builder.Add(new SecretFilesSource(folder));
    }

    return builder;
  }
}


/// <summary>
/// Configuration source producing a provider which loads the given default values.
/// </summary>
file sealed class DefaultsFromTypeSource(IReadOnlyDictionary<string, string> defaults) : IConfigurationSource
{
  public IConfigurationProvider Build(IConfigurationBuilder builder)
  {
    return new DefaultsConfigurationProvider(defaults);
  }
}


/// <summary>
/// Configuration source producing a provider reading secret files from a folder.
/// </summary>
file sealed class SecretFilesSource(string folder) : IConfigurationSource
{
  public IConfigurationProvider Build(IConfigurationBuilder builder)
  {
    return new SecretFilesConfigurationProvider(folder);
  }
}


/// <summary>
/// Configuration provider holding a fixed dictionary of default values.
/// </summary>
public sealed class DefaultsConfigurationProvider : ConfigurationProvider
{
  public DefaultsConfigurationProvider(
    IReadOnlyDictionary<string, string> defaults)
  {
    foreach (var entry in defaults)
    {
      // Indexer assignment means a duplicate key would keep the last value rather than throw.
      Data[entry.Key] = entry.Value;
    }
  }
}


/// <summary>
/// Configuration provider reading secret files from a folder; file name is the key (two underscores denote a nested colon path as in environment variables), content is the value, trailing end-of-lines are trimmed.
/// </summary>
public sealed class SecretFilesConfigurationProvider : ConfigurationProvider
{
  private readonly string         _folder;


  public SecretFilesConfigurationProvider(
    string folder)
  {
    _folder   = folder;
  }


  /// <summary>
  /// Folder from which secret files are read.
  /// </summary>
  public          string         Folder
  {
    get
    {
      return _folder;
    }
  }


  /// <summary>
  /// Files which were not loaded because they are large, beyond MAX_SECRET_FILES, or unreadable; empty after a successful load of all files.
  /// </summary>
  public          IReadOnlyList<string>
                                 Skipped
  {
    get;
    private set;
  } = [];


  /// <summary>
  /// Reads the files of the folder in lexicographically ordered (case-sensitive ordinal) sequence.
  /// Hidden files are ignored; large and unreadable files and those beyond MAX_SECRET_FILES files are skipped and reported via Skipped.
  /// </summary>
  public override void Load()
  {
    // Load can run again on reload, so stale keys from files removed since the last load must not
    // survive.
    Data.Clear();

    var skipped                     = new List<string>();

    // A missing folder is not an error; it yields no keys and an empty Skipped.
    if (Directory.Exists(_folder))
    {
      var filePaths                 = Directory.GetFiles(_folder);

      // Ordinal ordering keeps the choice of the first MAX_SECRET_FILES files the same across
      // platforms and cultures.
      foreach (
        var filePath
        in     filePaths
              .OrderBy(p => p, StringComparer.Ordinal)
              .Take(ConfigurationSources.MAX_SECRET_FILES))
      {
        var fileName                = Path.GetFileName(filePath);

        // Hidden files still take up one of the MAX_SECRET_FILES slots in the Take above, because
        // the filter runs after the limit.
        if (fileName.StartsWith(".", StringComparison.Ordinal))
        {
          continue;
        }

        try
        {
          // The size check comes before reading, so an oversized file is never loaded into memory;
          // a file of exactly MAX_SECRET_FILES_BYTES is still read.
          if (new FileInfo(filePath).Length > ConfigurationSources.MAX_SECRET_FILE_BYTES)
          {
            skipped.Add(fileName);
            continue;
          }

          var content               = File.ReadAllText(filePath, Encoding.UTF8);

          // Two underscores become the colon path delimiter, so "Db__Password" sets "Db:Password";
          // a single underscore stays as it is. Only trailing CR and LF are trimmed, so leading
          // and inner whitespace stay part of the value.
          Data[fileName.Replace("__", ":")] = content.TrimEnd('\r', '\n');
        }
        catch (System.Exception excp) when (
          excp is IOException
          || excp is UnauthorizedAccessException)
        {
          skipped.Add(fileName);
        }
      }

      // The skipped names are recomputed with the same ordinal order used for Take above, so the
      // read files and the reported files never overlap. Hidden files beyond the limit are still
      // counted and reported here, although hidden files within the limit are ignored silently.
      if (filePaths.Length > ConfigurationSources.MAX_SECRET_FILES)
      {
        skipped.AddRange(
          filePaths
            .OrderBy(p => p, StringComparer.Ordinal)
            .Skip(ConfigurationSources.MAX_SECRET_FILES)
            .Select(p => Path.GetFileName(p)!));
      }
    }

    // Skipped is replaced as a whole only after the scan, so readers never see a list that is half
    // filled.
    Skipped = skipped;
  }
}
