/*
 * Decides which listed files of an object are read. Each file is mapped to a partition, the top
 * level folder below the root directory, and checked against the selected partitions and against
 * the statement's filters on the partition, path and name columns. SelectFilesToRead drives this:
 * it confines and orders the files, lets EnsurePartitionsCoverFiles reload the partition info when
 * a folder is unknown, then applies GetSelectedPartitionSet and the string matchers that
 * GetFilterMatchersDetailed builds from equality, in and like filters. SelectedPartitionCodes is
 * shared state, which RefreshPartitionInfo may reset before later selections read it.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Text;

using NJsonSchema;

namespace Draritix.Data.Providers.Swagger.File
{
  public abstract partial class SwaggerFileProvider
    : TextProviderFromFileBase,
      ISwaggerProvider
  {
    // The directory the rows are read from, spelled the way they are read.

    private string? GetRootDirectoryPath()
    {
      // Only the first entry of DirectoryList serves as the root; any further entries play no part
      // in resolving partitions here.
      var lurDirectory = DirectoryList?.FirstOrDefault();

      // Trailing separators are trimmed so the root can be compared with 'root + separator' in
      // GetTopLevelFolderName, e.g. "/data/" becomes "/data". Null when no directory is
      // configured, which makes callers fall back to the directory of the file.
      return string.IsNullOrEmpty(lurDirectory)
          ? null
          : Path.GetFullPath(lurDirectory).TrimEnd(PathTrimChars);
    }

    // The last element of a path which names a directory as well as a file.

    private static string GetLeafName(string? directory)
    {
      // The caller must pass a non-null value. Trailing separators go first because
      // Path.GetFileName gives an empty string for a path ending in one, such as "/data/eu/".
      var lurTrimmed = directory!.TrimEnd(PathTrimChars);

      var lurName = Path.GetFileName(lurTrimmed);

      // When no name remains, as for a bare root, the trimmed path itself is returned rather than
      // an empty string.
      return string.IsNullOrEmpty(lurName)
          ? lurTrimmed
          : lurName;
    }

    // The partition a file is read from, spelled with the case of the known partition with
    // that code, if any.

    private string ResolvePartitionCode(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      string            absoluteFilePath)
    {
      // E.g. root "/data" and file "/data/eu/x/a.json" give the code "eu".
      var lurCode = GetTopLevelFolderName(GetRootDirectoryPath(), absoluteFilePath);

      // The partition info is fetched on every call, so once per file in SelectFilesToRead and
      // ValidateFilesForIndex; the false argument is passed through unchanged.
      var lurInfo = GetPartitionInfo(
        owner,
        executionOptions,
        sqlExecutionStep,
        false);

      if (lurInfo?.Partitions is { } lurPartitions)
      {
        foreach (var lurPartition in lurPartitions)
        {
          // The lookup ignores case, so a folder "EU" resolves to a partition coded "eu" and is
          // compared further in that spelling; with no match the folder name is returned as found.
          if (string.Equals(lurPartition.Code, lurCode, StringComparison.OrdinalIgnoreCase))
          {
            return lurPartition.Code;
          }
        }
      }

      return lurCode;
    }

    // The path of a file relative to the root directory, or only the name of the file when
    // it does not lie below the root directory.
    private static string GetPathRelativeToRoot(
      string absoluteRootDirectory,
      string absoluteFilePath)
    {
      // Adding one separator after trimming keeps a root "/data" from matching a sibling path such
      // as "/database/x.json".
      var absoluteRootDirectoryEnd =
        Path
          .GetFullPath(absoluteRootDirectory)
          .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
        + Path.DirectorySeparatorChar;

      var absoluteFilePathNormalized =
        Path
          .GetFullPath(absoluteFilePath);

      // PathComparison decides whether case counts. E.g. root "/data" with "/data/eu/a.json" gives
      // "eu/a.json", while "/other/a.json" gives "a.json".
      return absoluteFilePathNormalized.StartsWith(absoluteRootDirectoryEnd, PathComparison)
          ? absoluteFilePathNormalized.Substring(absoluteRootDirectoryEnd.Length)
          : Path.GetFileName(absoluteFilePathNormalized);
    }

    // The name of the top level folder below the root in which a file lies; otherwise the
    // last element of the root, or of the directory of the file when there is no root.

    private static string GetTopLevelFolderName(
      string? root,
      string absoluteFilePath)
    {
      // Without a root, the last element of the file's own directory is the partition:
      // "/in/eu/a.json" gives "eu".
      if (root == null)
      {
        return GetLeafName(Path.GetDirectoryName(absoluteFilePath) ?? absoluteFilePath);
      }

      // Unlike GetPathRelativeToRoot, the root is not normalised here; it is expected to be full
      // and trimmed as GetRootDirectoryPath returns it.
      var lurRootWithSeparator =
        root
          + Path.DirectorySeparatorChar;

      var lurAbsoluteFilePath =
        Path.GetFullPath(absoluteFilePath);

      if (lurAbsoluteFilePath.StartsWith(lurRootWithSeparator, PathComparison))
      {
        var nom = lurAbsoluteFilePath.Substring(lurRootWithSeparator.Length);

        // A positive index requires a further separator, so a file lying directly under the root,
        // such as "/data/a.json", has no top level folder and falls through to the root's own
        // name, "data".
        var stopIndex = nom.IndexOfAny(PathTrimChars);

        if (stopIndex > 0)
        {
          return nom.Substring(0, stopIndex);
        }
      }

      return GetLeafName(root);
    }

    /// <summary>
    /// Checks that the top level folder of every file is a known partition code. At the first file
    /// whose folder is unknown, the partitions are reloaded once without cache and the newly cached
    /// info is returned at once. Otherwise, or when there are no partitions, the given info is
    /// returned unchanged.
    /// </summary>
    private PartitionInfo? EnsurePartitionsCoverFiles(
      GlobalState        owner,
      ExecutionOptions   executionOptions,
      SqlExecutionStep?  step,
      PartitionInfo?     partitionInfo,
      List<(string Prefix, string Absolute)> absoluteFilePaths)
    {
      if (partitionInfo?.Partitions == null)
      {
        return partitionInfo;
      }

      // Codes are compared ignoring case, as ResolvePartitionCode does.
      var partitionCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      foreach (var partition in partitionInfo.Partitions)
      {
        partitionCodes.Add(partition.Code);
      }

      var root = GetRootDirectoryPath();

      foreach (var file in absoluteFilePaths)
      {
        var absoluteFilePath = file.Absolute;

        if (!partitionCodes.Contains(GetTopLevelFolderName(root, absoluteFilePath)))
        {
          // The selection counts as explicit only when it differs, as a case-insensitive set, from
          // the default partitions. E.g. selected {eu} with defaults {eu, us} is explicit and
          // survives the refresh; selected {us, EU} equals the defaults and is replaced by the new
          // defaults.
          var lurExplicitlyChosen =
            SelectedPartitionCodes != null
            && partitionInfo.DefaultPartitions != null
            && !new HashSet<string>(SelectedPartitionCodes, StringComparer.OrdinalIgnoreCase).SetEquals(partitionInfo.DefaultPartitions);

          RefreshPartitionInfo(
            owner,
            executionOptions,
            step,
            lurExplicitlyChosen);

          // Read again through the cache, which RefreshPartitionInfo has just filled through
          // SetPartitionInfo.
          return GetPartitionsCached(owner, executionOptions, step, true, true).Item2;
        }
      }

      return partitionInfo;
    }

    /// <summary>
    /// Returns the files to read in the order given, except that confined files are ordered by
    /// size; every path through the body returns a list.
    /// </summary>
    private List<(string Prefix, string Absolute)>? SelectFilesToRead(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep,
      ObjectDefinition objectDefinition, QueryObject? queryObject, string objectName, List<(string Prefix, string Absolute)> absoluteFilePaths)
    {
      // Both properties are read once, so the filter and sort below work on one consistent value.
      var lurConfinedTo = ConfinedFilePaths;
      var lurSizes = FileSizes;

      if (lurConfinedTo != null)
      {
        // The prefix is the key for confinement as well as for sizes; files whose prefix is not
        // among the confined paths are dropped.
        absoluteFilePaths = [.. absoluteFilePaths.Where(file => lurConfinedTo.Contains(file.Prefix))];

        // The biggest files first.

        if (lurSizes != null)
        {
          // Files missing from FileSizes sort as length 0, so they come last.
          absoluteFilePaths = [.. absoluteFilePaths.OrderByDescending(file => lurSizes.TryGetValue(file.Prefix, out var length) ? length : 0L)];
        }
      }

      // Only files in a selected partition which pass the filters on partition, directory and
      // name are read.

      var partitionInfo = EnsurePartitionsCoverFiles(owner, executionOptions, sqlExecutionStep, GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true).Item2, absoluteFilePaths);

      // Computed from the partition info as possibly refreshed above, so newly found default
      // partitions take part.
      var lurSelectedPartitions = GetSelectedPartitionSet(executionOptions, partitionInfo?.DefaultPartitions);

      var partitionConfined = lurSelectedPartitions != null;

      GetFilterMatchers(queryObject, out var partitionMatchers, out var pathMatchers, out var nameMatchers);

      // With neither a partition selection nor any usable filter, the list is returned as it
      // stands and no trace is written.
      if (!partitionConfined && partitionMatchers == null && pathMatchers == null && nameMatchers == null)
      {
        return absoluteFilePaths;
      }

      var result = new List<(string Prefix, string Absolute)>(absoluteFilePaths.Count);

      // These counts feed only the trace message below.
      long lostToPartition = 0;

      long lostToFilter = 0;

      foreach (var (prefix, absoluteFilePath) in absoluteFilePaths)
      {
        // Resolved per file, with the spelling of the known partition so that the case-insensitive
        // set and the matchers see the canonical code.
        var filePartitionCode = ResolvePartitionCode(owner, executionOptions, sqlExecutionStep, absoluteFilePath);

        if (lurSelectedPartitions != null && !lurSelectedPartitions.Contains(filePartitionCode))
        {
          ++lostToPartition;
          continue;
        }

        var absoluteDirectory = Path.GetDirectoryName(absoluteFilePath) ?? string.Empty;

        var absoluteName = Path.GetFileName(absoluteFilePath);

        // A null matcher list lets the file pass: '?.All(...) != false' is true both when the list
        // is null and when every matcher accepts. Path filters are matched against the full
        // directory, not the path relative to the root.
        if (!(partitionMatchers?.All(x => x(filePartitionCode)) != false
              && pathMatchers?.All(x => x(absoluteDirectory)) != false
              && nameMatchers?.All(x => x(absoluteName)) != false))
        {
          ++lostToFilter;
          continue;
        }

        result.Add((prefix, absoluteFilePath));
      }

      // Written only when some selection or filter applied, reporting how many files each cause
      // removed.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Read {result.Count:N0} of the {absoluteFilePaths.Count:N0} files of '{objectName}': {lostToPartition:N0} lie outside the partitions chosen ({(lurSelectedPartitions is { } lurChosen ? string.Join(", ", lurChosen) : "all")}) and {lostToFilter:N0} fail a filter on the partition, the directory or the name of the file.",
        messageCode: "itgensgr320");

      return result;
    }

    // Whether a column is decided by the file itself rather than by its contents: the
    // partition, the file path, the file name and the row number within the file.

    private bool IsFileMetadataColumn(string columnName)
    {
      // PartitionCodeColumnName may be null, in which case only the three fixed columns count.
      return (PartitionCodeColumnName != null
              && SqlUtility.ColumnNameComparer.Equals(columnName, PartitionCodeColumnName))
             || SqlUtility.ColumnNameComparer.Equals(columnName, FILE_PATH_COLUMN_NAME)
             || SqlUtility.ColumnNameComparer.Equals(columnName, FILE_NAME_COLUMN_NAME)
             || SqlUtility.ColumnNameComparer.Equals(columnName, FILE_ROW_NUMBER_COLUMN_NAME);
    }

    // Compares what the index says about a directory with what lies there: a record for a file
    // which is no longer there points to a deletion which was never written down, so the
    // deletions of such files are. Nothing is written when the directory itself is gone, as
    // any deletion below it is then explained by that.

    private void BuryMissingFileRecords(
      GlobalState              owner,
      ExecutionOptions         executionOptions,
      SqlExecutionStep?        sqlExecutionStep,
      ObjectDefinition         objectDefinition,
      DirectoryIndex           index,
      List<(string Prefix, string Absolute)> filesListed,
      string                   objectName)
    {
      // Nothing is written when the files were listed confined.

      if (!MaintainFileIndex || ConfinedFilePaths != null)
      {
        return;
      }

      // Names are grouped by directory with ordinal comparison, so a name that differs only in
      // case counts as not listed and is checked on disk.
      var listedNames = new Dictionary<string, HashSet<string>>(StringComparer.Ordinal);

      foreach (var (_, absoluteFilePath) in filesListed)
      {
        var lurDirectory = Path.GetDirectoryName(absoluteFilePath) ?? string.Empty;

        if (!listedNames.TryGetValue(lurDirectory, out var namesAtDirectory))
        {
          namesAtDirectory = new HashSet<string>(StringComparer.Ordinal);
          listedNames[lurDirectory] = namesAtDirectory;
        }

        // Path.GetFileName returns a string for any non-null path, which the '!' states.
        namesAtDirectory.Add(Path.GetFileName(absoluteFilePath)!);
      }

      foreach (var directory in index.Buckets)
      {
        // Buckets without records have nothing to compare.
        if (directory.Records.Count == 0)
        {
          continue;
        }

        // Directories must match the bucket's directory exactly as ordinal strings; for an
        // unmatched bucket namesListed stays null and every record is checked on disk.
        listedNames.TryGetValue(directory.Directory, out var namesListed);

        List<string>? lurGone = null;

        foreach (var record in directory.Records)
        {
          if (namesListed?.Contains(record.Key) == true)
          {
            continue;
          }

          try
          {
            // A record survives when its file exists again, which covers files missing only from
            // this listing.
            if (System.IO.File.Exists(Path.Combine(directory.Directory, record.Key))
                || !Directory.Exists(directory.Directory))
            {
              continue;
            }
          }
          catch (Exception exception) when (exception is IOException
                                                         or UnauthorizedAccessException
                                                         or ArgumentException
                                                         or NotSupportedException)
          {
            // A failure while probing the disk leaves the record as it is rather than marking it
            // deleted.
            continue;
          }

          (lurGone ??= []).Add(record.Key);
        }

        // Only directories with at least one missing file are traced and appended to.
        if (lurGone is not { Count: > 0 })
        {
          continue;
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"The index of '{objectName}' describes {lurGone.Count:N0} files which '{directory.Directory}' no longer holds, the first being '{lurGone[0]}'; they are buried.", messageCode: "itgensgr331");

        var lurTomb = new List<FileIndexFileRecord>(lurGone.Count);
        // One timestamp is shared by all the deletion records of a directory.
        var lurNow = DateTime.UtcNow;

        foreach (var lurName in lurGone)
        {
          lurTomb.Add(
            new FileIndexFileRecord
            {
              File = lurName,
              Deleted = true,
              DeletedAtUtc = lurNow
            });
        }

        // The deletion records are appended per directory bucket, under the prefix of the index.
        AppendFileIndex(owner, executionOptions, sqlExecutionStep, objectDefinition, index.Prefix, directory, lurTomb);
      }
    }

    // The partitions a file must lie in to be read: those selected explicitly, combined with
    // the partitions of the execution options. Null when any partition will do.

    private HashSet<string>? GetSelectedPartitionSet(ExecutionOptions executionOptions, string[]? defaults)
    {
      var selected = SelectedPartitionCodes;

      // A choice is explicit when the selection is non-empty, does not contain the exact code
      // "DEFAULT" and is not, ignoring case, the same set as the defaults.
      var chosen =
        selected?.Length is > 0
        && !selected.Contains("DEFAULT")
        && (defaults == null || !new HashSet<string>(selected, StringComparer.OrdinalIgnoreCase).SetEquals(defaults));

      var selectedPartitions = selected != null && chosen
        ? new HashSet<string>(selected, StringComparer.OrdinalIgnoreCase)
        : null;

      // Partitions from the execution options narrow an explicit choice but otherwise make up the
      // whole set. E.g. an explicit {eu, us} with options {us, asia} gives {us}; without an
      // explicit choice the same options give {us, asia}.
      if (executionOptions.Partitions is { Length: > 0 } partitions)
      {
        // Without an explicit choice the set starts empty, so only the options' partitions end up
        // in it.
        selectedPartitions ??= new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        if (chosen)
        {
          selectedPartitions.IntersectWith(partitions);
        }
        else
        {
          selectedPartitions.UnionWith(partitions);
        }
      }

      return selectedPartitions;
    }

    // The matchers on the partition, the directory and the name of a file, taken from the
    // filters of the statement when all of them are joined by 'and'.

    private void GetFilterMatchers(
      QueryObject?       queryObject,
      out List<Func<string, bool>>? partitionMatchers,
      out List<Func<string, bool>>? pathMatchers,
      out List<Func<string, bool>>? nameMatchers)
    {
      // Non-strict matchers are used for reading, and whether they cover every filter is
      // discarded.
      GetFilterMatchersDetailed(queryObject, false, out partitionMatchers, out pathMatchers, out nameMatchers, out _);
    }

    private void GetFilterMatchersDetailed(
      QueryObject?              queryObject,
      bool                      strict,
      out List<Func<string, bool>>? partitionMatchers,
      out List<Func<string, bool>>? pathMatchers,
      out List<Func<string, bool>>? nameMatchers,
      out bool                  complete)
    {
      partitionMatchers = null;
      pathMatchers = null;
      nameMatchers = null;
      // Matchers are built only when every filter is joined by 'and'; with an 'or' anywhere all
      // three lists stay null and no file is excluded by a filter.
      complete = queryObject?.HasAnyFilter == true && queryObject.AreAllFiltersAnd;

      if (queryObject?.HasAnyFilter == true && queryObject.AreAllFiltersAnd)
      {
        foreach (var predicate in queryObject.GetAllFilters())
        {
          // A filter without a field or comparing with another column is not decided by the
          // file itself.

          if (predicate.Field == null || predicate.Value is DatabaseColumn)
          {
            complete = false;
            continue;
          }

          // The matcher count before this filter lets the check after the branches tell whether
          // the filter yielded a matcher.
          var added =
            (partitionMatchers?.Count ?? 0) + (pathMatchers?.Count ?? 0) + (nameMatchers?.Count ?? 0);

          if (PartitionCodeColumnName != null
              && SqlUtility.ColumnNameComparer.Equals(predicate.Field.Name, PartitionCodeColumnName))
          {
            AddFieldMatcher(ref partitionMatchers, predicate, strict);
          }
          else if (SqlUtility.ColumnNameComparer.Equals(predicate.Field.Name, FILE_PATH_COLUMN_NAME))
          {
            AddFieldMatcher(ref pathMatchers, predicate, strict);
          }
          else if (SqlUtility.ColumnNameComparer.Equals(predicate.Field.Name, FILE_NAME_COLUMN_NAME))
          {
            AddFieldMatcher(ref nameMatchers, predicate, strict);
          }

          // A filter that yielded no matcher, because it names another column or uses an operator
          // or value AddFieldMatcher does not handle, leaves rows for the engine to judge, so the
          // matchers no longer decide the result alone.
          if ((partitionMatchers?.Count ?? 0) + (pathMatchers?.Count ?? 0) + (nameMatchers?.Count ?? 0) == added)
          {
            complete = false;
          }
        }
      }
    }

    // The files, when the filters on the partition, the directory and the name decide them
    // whatever the case of the names; otherwise null with the reason why.

    private List<(string Prefix, string Absolute)>? ValidateFilesForIndex(
      GlobalState       owner,
      ExecutionOptions  executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      QueryObject?      queryObject,
      List<(string Prefix, string Absolute)> absoluteFilePaths,
      bool              requireCompleteFilter,
      out string?       pathsReason)
    {
      pathsReason = null;

      // Strict matchers compare equality with case and negations without it, so a file that passes
      // them passes under any collation of the session.
      GetFilterMatchersDetailed(queryObject, true, out var partitionMatchers, out var pathMatchers, out var nameMatchers, out var complete);

      // With an incomplete filter the index counts cannot stand for the matching rows, so the
      // files are refused when completeness is required.
      if (!complete && requireCompleteFilter)
      {
        pathsReason = "the statement filters on more than the partition, the directory or the name of a file, and the index holds how many records a file has rather than how many of them match";

        return null;
      }

      foreach (var (prefix, absoluteFilePath) in absoluteFilePaths)
      {
        var filePartitionCode = ResolvePartitionCode(owner, executionOptions, sqlExecutionStep, absoluteFilePath);

        // A file passes when each list is null or all its matchers accept.
        if (partitionMatchers?.All(x => x(filePartitionCode)) != false
            && pathMatchers?.All(x => x(Path.GetDirectoryName(absoluteFilePath) ?? string.Empty)) != false
            && nameMatchers?.All(x => x(Path.GetFileName(absoluteFilePath))) != false)
        {
          continue;
        }

        // A file rejected by the strict matchers might still be chosen under a case-insensitive
        // collation, so its selection is uncertain and the whole list is refused.
        pathsReason = $"whether '{prefix}' is chosen depends on the case of its name, which the collation of the session decides";

        return null;
      }

      // Every file passes the strict matchers, so the list is returned unchanged.
      return absoluteFilePaths;
    }

    // A predicate on the partition code, combining the selected partitions with the filters on
    // the partition column. Null when any partition will do.

    private Func<string, bool>? CreatePartitionFilter(
      GlobalState       owner,
      ExecutionOptions  executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      QueryObject?      queryObject)
    {
      // The same selection SelectFilesToRead uses, computed from the cached partition info without
      // refreshing it.
      var selectedPartitions = GetSelectedPartitionSet(executionOptions, GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true).Item2?.DefaultPartitions);

      GetFilterMatchers(queryObject, out var partitionMatchers, out _, out _);

      // E.g. a selection {eu} and a filter code <> 'us' give a predicate that accepts "eu" and
      // rejects "us" and "asia".
      return selectedPartitions == null && partitionMatchers == null
          ? null
          : partitionCode => (selectedPartitions == null || selectedPartitions.Contains(partitionCode))
             && (partitionMatchers == null || partitionMatchers.All(y => y(partitionCode)));
    }

    // Reloads the partitions without cache. Unless partitions were chosen explicitly, the
    // selection is reset to the default partitions.

    private void RefreshPartitionInfo(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      bool explicitlyChosen)
    {
      // Only the partition info, the second item, is used; when there is none, nothing is stored
      // or reset.
      var rootPartitions = GetPartitionsUncached(owner, executionOptions, sqlExecutionStep, false).Item2;

      if (rootPartitions is { } partitionInfo)
      {
        SetPartitionInfo(owner, executionOptions, partitionInfo);

        if (!explicitlyChosen)
        {
          // The selection takes the new defaults and becomes null when the partition info has
          // none.
          SelectedPartitionCodes = partitionInfo.DefaultPartitions;
        }
      }
    }

    // Adds the matcher for one filter. When strict, positive comparisons respect case and
    // negative ones ignore it, so that a match holds whatever the case of the names.

    private static void AddFieldMatcher(
      ref List<Func<string, bool>>? matchers,
      SimpleFilter predicate,
      bool strict = false)
    {
      // Non-strict mode turns the choices round: equality ignores case and negation respects it,
      // so files stay in whenever some collation could match them and the engine decides.
      var positive = strict ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
      var negative = strict ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

      var patternOptions = strict ? RegexOptions.None : RegexOptions.IgnoreCase;
      // The options for 'not like' follow the negative comparisons, just as those for 'like'
      // follow the positive ones.
      var valueMatched = strict ? RegexOptions.IgnoreCase : RegexOptions.None;

      Func<string, bool>? matcher = null;

      // Operators such as comparisons, between and is null yield no matcher, and neither does a
      // value of the wrong type.
      switch (predicate.CompareOperator)
      {
        case CompareOperator.Equals:
          if (predicate.Value is string equals)
          {
            matcher = subject => subject.Equals(equals, positive);
          }

          break;

        case CompareOperator.NotEqual:

          if (predicate.Value is string notEquals)
          {
            matcher = subject => !subject.Equals(notEquals, negative);
          }

          break;

        case CompareOperator.In:
        {
          // Only lists made entirely of strings give a matcher.
          if (ToStringList(predicate.Value) is { } list)
          {
            matcher = subject => list.Any(value => subject.Equals(value, positive));
          }

          break;
        }

        case CompareOperator.NotIn:
        {
          if (ToStringList(predicate.Value) is { } list)
          {
            matcher = subject => !list.Any(value => subject.Equals(value, negative));
          }

          break;
        }

        case CompareOperator.Like:
        {
          if (predicate.Value is string pattern)
          {
            var regex = ConvertLikeToRegex(pattern, patternOptions);
            matcher = subject => regex.IsMatch(subject);
          }

          break;
        }

        case CompareOperator.NotLike:
        {
          if (predicate.Value is string pattern)
          {
            var regex = ConvertLikeToRegex(pattern, valueMatched);
            matcher = subject => !regex.IsMatch(subject);
          }

          break;
        }
      }

      // The list is created on the first matcher, so null keeps meaning no matcher at all.
      if (matcher != null)
      {
        (matchers ??= new List<Func<string, bool>>(1)).Add(matcher);
      }
    }

    // The strings the values of an 'x in (...)' is given, where it is given as strings. Anything
    // else is left for the engine.

    private static List<string>? ToStringList(object? value)
    {
      // A string is itself enumerable as characters, so it is excluded explicitly.
      if (value is string || value is not IEnumerable enumerable)
      {
        return null;
      }

      List<string> strings = [];

      foreach (var element in enumerable)
      {
        // A single non-string element rejects the whole list, e.g. ('a', 1) yields null.
        if (element is not string one)
        {
          return null;
        }

        strings.Add(one);
      }

      return strings;
    }

    // The SQL like pattern given as an anchored regular expression: '%' matches any text and
    // '_' a single character; everything else is taken literally.

    private static System.Text.RegularExpressions.Regex ConvertLikeToRegex(
      string                          ansiPattern,
      System.Text.RegularExpressions.RegexOptions options)
    {
      // The capacity allows for escaped characters plus the two anchors.
      var result = new System.Text.StringBuilder(ansiPattern.Length * 2 + 2);

      result.Append('^');

      foreach (var symbol in ansiPattern)
      {
        switch (symbol)
        {
          case '%':
            result.Append(".*");
            break;

          case '_':
            result.Append('.');
            break;

          default:
            // Escaping makes regex metacharacters literal, e.g. "a.b%" becomes "^a\.b.*$"; the
            // like pattern has no escape character of its own.
            result.Append(System.Text.RegularExpressions.Regex.Escape(symbol.ToString()));
            break;
        }
      }

      result.Append('$');

      // Singleline lets '.' match newlines as well, and the anchors force the whole name to match.
      return new System.Text.RegularExpressions.Regex(
        result.ToString(),
        options | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
    }

    /// <summary>
    /// A readable SQLish description of the filters of the query.
    /// </summary>
    private static string? BuildFilterDescription(GlobalState owner, ExecutionOptions executionOptions, QueryObject? queryObject)
    {
      // Null when the query has no filters at all.
      if (queryObject?.HasAnyFilter != true)
      {
        return null;
      }

      var result = new System.Text.StringBuilder(128);

      foreach (var oneFilter in queryObject.GetAllFilters())
      {
        // Filters without a field are left out of the text.
        if (oneFilter.Field != null)
        {
          if (result.Length > 0)
          {
            // The logical operator of each filter after the first joins it to the text before it,
            // e.g. "name like 'a%' and size > 10"; the operator of the first filter is not
            // printed.
            result
              .Append(' ')
              .Append(oneFilter.LogicalOperator.ToString().ToLowerInvariant())
              .Append(' ')
              ;
          }

          result
            .Append(oneFilter.Field.Name)
            .Append(' ')
            ;

          // The value of an is-null filter is read as a boolean that says whether null is meant; a
          // value that cannot be converted counts as true.
          if (oneFilter.CompareOperator == CompareOperator.IsNull)
          {
            result
              .Append(DataUtility.ConvertToBoolean(owner, executionOptions, oneFilter.Value).GetValueOrDefault(true) ? "is null" : "is not null")
              ;
          }
          else
          {
            result
              .Append(GetOperatorText(oneFilter.CompareOperator))
              .Append(' ')
              .Append(FormatSqlValue(oneFilter.Value))
              ;
          }

          // The second bound follows the first, e.g. "size between 1 and 5".
          if (oneFilter.CompareOperator == CompareOperator.Between)
          {
            result
              .Append(" and ")
              .Append(FormatSqlValue(oneFilter.Value2))
              ;
          }
        }
      }

      return result.Length == 0 ? null : result.ToString();
    }

    /// <summary>
    /// The SQLish representation of a Compare Operator.
    /// </summary>
    private static string GetOperatorText(CompareOperator compareOperator)
    {
      switch (compareOperator)
      {
        case CompareOperator.Equals:
          return "=";

        case CompareOperator.NotEqual:
          return "<>";

        case CompareOperator.MoreThan:
          return ">";

        case CompareOperator.MoreThanOrEqual:
          return ">=";

        case CompareOperator.LessThan:
          return "<";

        case CompareOperator.LessThanOrEqual:
          return "<=";
          
        case CompareOperator.Like:
          return "like";

        case CompareOperator.NotLike:
          return "not like";
          
        case CompareOperator.In:
          return "in";

        case CompareOperator.NotIn:
          return "not in";   
          
        case CompareOperator.IsNull:
          return "is null";   
          
        case CompareOperator.Between:
          return "between";
          
        default:
          // Any other operator is shown by its enum name in lower case.
          return compareOperator.ToString().ToLowerInvariant();
      }
    }

    /// <summary>
    /// The SQLish representation of a value in a filter.
    /// </summary>
    private static string FormatSqlValue(object? value)
    {
      switch (value)
      {
        case null:
          return "null";

        case string stringValue:
          // Embedded quotes are doubled as in SQL, e.g. it's becomes 'it''s'.
          return "'" + stringValue.Replace("'", "''") + "'";

        case DatabaseColumn databaseColumn:
          return databaseColumn.Name;

        case DateTime dateTime:
          // An invariant round-trip style without a zone designator; 'FFFFFFF' leaves out trailing
          // zeros of the fraction.
          return "'" + dateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture) + "'";

        // Strings were caught above, so only other collections reach here; elements are formatted
        // recursively, e.g. (1, 'a').
        case System.Collections.IEnumerable iEnumerable:
          return "(" + string.Join(", ", iEnumerable.Cast<object>().Select(FormatSqlValue)) + ")";

        // Numbers and similar values are written with the invariant culture, so the decimal
        // separator is always '.'.
        case IFormattable formattableValue:
          return formattableValue.ToString(null, CultureInfo.InvariantCulture);

        default:
          return value.ToString() ?? "null";
      }
    }

    protected virtual IEnumerable<IGrouping<string, NSwag.OpenApiOperationDescription>> GroupOperationsPerSchemaForTable(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification)
    {
      // Operations are grouped by their first tag; operations without tags fall under a null key.
      var entityGroupsByOperation = swaggerSpecification.SwaggerDocument.Operations.GroupBy(
        operation => operation.Operation.Tags.FirstOrDefault());

      return entityGroupsByOperation;
    }

    protected virtual IEnumerable<SwaggerOperationGroup> GroupOperationsPerEntity(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<NSwag.OpenApiOperationDescription> operations)
    {
      // Passes TrimPathParameterSuffix on to the overload that does the grouping.
      return GroupOperationsPerEntity(owner, executionOptions, operations, TrimPathParameterSuffix);
    }
  }
}
