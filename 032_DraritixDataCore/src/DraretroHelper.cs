using Draritix.Basics;
using System;
using System.IO;

namespace Draritix.Data.Core;

/// <summary>
/// The installation identifier (DRARETRO) of an installation outside Windows, where there are no
/// user and machine hives: it is kept in a file of the configuration folder, and a new
/// installation writes a new identifier there on first use.
/// </summary>
public class DraretroHelper : IDraretroHelper
{
    private const string DraretroFileName = "draretro.txt";

    private readonly Lazy<string> draretro = new(ReadOrCreate);

    /// <summary>
    /// The installation identifier.
    /// </summary>
    public string Draretro => draretro.Value;

    /// <summary>
    /// Where the installation identifier was found: always a file.
    /// </summary>
    public DraretroSources DraretroSource => DraretroSources.File;

    private static string ReadOrCreate()
    {
        GlobalState owner = GlobalState.ForProperty(nameof(Draretro));
        ExecutionOptions executionOptions = ExecutionOptions.Current;

        string folder = Basics.Helpers.Environment.GetConfigurationFolder(owner, executionOptions);
        string fileName = Path.Combine(folder, DraretroFileName);

        if (File.Exists(fileName))
        {
            string stored = File.ReadAllText(fileName).Trim();

            if (stored.Length > 0)
            {
                return stored;
            }
        }

        string result = Guid.NewGuid().ToString("D").ToUpperInvariant();

        Directory.CreateDirectory(folder);
        File.WriteAllText(fileName, result);

        DraritixTrace.WriteLine(owner, executionOptions, $"A new installation identifier is written to '{fileName}'.", "itgendrh001", LoggingLevel.Info);

        return result;
    }
}
