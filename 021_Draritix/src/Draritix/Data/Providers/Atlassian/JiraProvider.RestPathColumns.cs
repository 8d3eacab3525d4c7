/*
 * Builds column metadata for the nested parts of a REST response, with one method per object
 * shape, each registering its columns into the shared DataContainerMetadata through
 * AddColumnMetaData. Each method passes state, options, metadata, query service and both property
 * prefixes through unchanged; only url and jsonPath change as control moves down the nesting. A
 * method that owns a nested object first registers its own columns and then calls that object's
 * method, with url and jsonPath both extended by the same segment through CombineUrlPath and
 * CombineJsonPath. This keeps each column's REST path and JSON path at the same level of the
 * response.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Rest;


namespace Draritix.Data.Providers.Atlassian
{
  /// <summary>
  /// Provider for Atlassian Jira.
  /// </summary>
  public partial class JiraProvider : AtlassianBaseProvider
  {
    /// <summary>
    /// Registers two columns at whatever level url and jsonPath name. DraritixProviderRest32 calls
    /// it with paths already extended by one segment, so these columns sit one object below that
    /// group's own columns.
    /// </summary>
    private void DraritixProviderRest31(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      // Every call in this file passes true before url, and passes the caller's url and jsonPath
      // unchanged. Only the name, the value after it and the string after url vary per column.
      // Most calls pass null before jsonPath; the one-column methods at the end pass a value there
      // instead.
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(348186), ____(40336), true, url, ____(4416403), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(34083), ____(40336), true, url, ____(4416555), null, jsonPath);
    }
    /// <summary>
    /// Registers four columns of its own and then descends into two nested objects. The columns
    /// from this method, DraritixProviderRest31 and DraritixProviderRest30 all land in the same
    /// DataContainerMetadata.
    /// </summary>
    private void DraritixProviderRest32(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      // This name also appears in DraritixProviderRest36 with the same value after it, while
      // DraritixProviderRest33, 37 and 39 pass a different value for it. Each group's settings for
      // a shared name are independent and must be edited where they sit.
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(5737), ____(34319), true, url, ____(4417323), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4405929), ____(40336), true, url, ____(4417362), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4417403), ____(40336), true, url, ____(4417420), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4417572), ____(40336), true, url, ____(4417597), null, jsonPath);

      // Url and JSON path are extended with one and the same segment so the two stay aligned. If
      // url is u and jsonPath is j, DraritixProviderRest31 sees CombineUrlPath(u, s) and
      // CombineJsonPath(j, s), where s is built from key 1319610, and both of its columns record
      // those combined paths.
      DraritixProviderRest31(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, CombineUrlPath(url, ____(1319610)), CombineJsonPath(jsonPath, ____(1319610)));
      // Both paths are built from this method's original url and jsonPath, not from the ones given
      // to DraritixProviderRest31. The two nested objects are therefore siblings, not one inside
      // the other.
      DraritixProviderRest30(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, CombineUrlPath(url, ____(45567)), CombineJsonPath(jsonPath, ____(45567)));
    }
    /// <summary>
    /// Three columns at this level plus one nested group. The nested call comes after all three
    /// AddColumnMetaData calls, so the nested columns are added after these.
    /// </summary>
    private void DraritixProviderRest33(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(5737), ____(40336), true, url, ____(4417739), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(524776), ____(40336), true, url, ____(4417778), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4405929), ____(40336), true, url, ____(4417819), null, jsonPath);

      // As with the nested calls in DraritixProviderRest32, the same segment goes to both
      // combiners. Changing only one of them would make the url and the JSON path of every nested
      // column name different segments.
      DraritixProviderRest29(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, CombineUrlPath(url, ____(1219415)), CombineJsonPath(jsonPath, ____(1219415)));
    }
    /// <summary>
    /// Six columns and no nested group, so this method only uses the url and jsonPath it is given.
    /// It starts with the same name as DraritixProviderRest31; each group records that name
    /// separately, with its own string after url.
    /// </summary>
    private void DraritixProviderRest34(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(348186), ____(40336), true, url, ____(4417862), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(636390), ____(40336), true, url, ____(4417917), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(1415764), ____(40336), true, url, ____(4418073), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4402056), ____(40336), true, url, ____(4418182), null, jsonPath);
      // The only column in this group whose value after the name differs from the other five.
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4418289), ____(34319), true, url, ____(4418306), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(3166551), ____(40336), true, url, ____(4418425), null, jsonPath);
    }
    /// <summary>
    /// Two columns and no nested group. Both pass a value after the name other than the one most
    /// calls in this file use.
    /// </summary>
    private void DraritixProviderRest35(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(1490661), ____(34861), true, url, ____(4418552), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4418653), ____(34319), true, url, ____(4418676), null, jsonPath);
    }
    /// <summary>
    /// The largest group in this file, with eight columns, followed by one nested group.
    /// </summary>
    private void DraritixProviderRest36(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(5737), ____(34319), true, url, ____(4418781), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4405929), ____(40336), true, url, ____(4418832), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(353043), ____(40336), true, url, ____(4418919), null, jsonPath);
      // The only column in this file that passes this value after the name.
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(723944), ____(34457), true, url, ____(4418984), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(868166), ____(34319), true, url, ____(4419065), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(158571), ____(40336), true, url, ____(4419120), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(517949), ____(40336), true, url, ____(4419185), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(3208242), ____(40336), true, url, ____(4419238), null, jsonPath);

      // The nested group gets paths extended from this method's own url and jsonPath. If the
      // caller already extended them, the segments stack, adding one combine per level of nesting.
      DraritixProviderRest28(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, CombineUrlPath(url, ____(2383924)), CombineJsonPath(jsonPath, ____(2383924)));
    }
    /// <summary>
    /// Six columns and then one nested group. The last four columns share one value after the name,
    /// and the first two share another.
    /// </summary>
    private void DraritixProviderRest37(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(5737), ____(40336), true, url, ____(4419341), null, jsonPath);
      // The same name is the second column of DraritixProviderRest31. The string after url differs
      // between the two calls, along with the url and jsonPath each group receives.
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(34083), ____(40336), true, url, ____(4419509), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4419576), ____(34861), true, url, ____(4419595), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4419722), ____(34861), true, url, ____(4419739), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4419965), ____(34861), true, url, ____(4419984), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4420109), ____(34861), true, url, ____(4420136), null, jsonPath);

      // The segment combined here is the same string key used as a column name in
      // DraritixProviderRest38, so a column name and a nested path segment can share one value
      // without clashing, as they are passed in different argument positions.
      DraritixProviderRest27(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, CombineUrlPath(url, ____(357187)), CombineJsonPath(jsonPath, ____(357187)));
    }
    /// <summary>
    /// Seven columns, all with the same value after the name, and no nested group.
    /// </summary>
    private void DraritixProviderRest38(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(1330798), ____(40336), true, url, ____(4420294), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4420355), ____(40336), true, url, ____(4420374), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4420435), ____(40336), true, url, ____(4420450), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(38905), ____(40336), true, url, ____(4420507), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4420576), ____(40336), true, url, ____(4420597), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(357187), ____(40336), true, url, ____(4420690), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4420749), ____(40336), true, url, ____(4420766), null, jsonPath);
    }
    /// <summary>
    /// Four columns and no nested group. Three of its four names also appear in other groups here,
    /// each with a different string after url, so the groups cannot be merged by name.
    /// </summary>
    private void DraritixProviderRest39(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(5737), ____(40336), true, url, ____(1226978), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(524776), ____(40336), true, url, ____(4391346), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(4420849), ____(40336), true, url, ____(4420868), null, jsonPath);
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(34083), ____(40336), true, url, ____(748532), null, jsonPath);
    }
    /// <summary>
    /// A single-column group. It is the first of three methods in this file that pass a non-null
    /// value before jsonPath.
    /// </summary>
    private void DraritixProviderRest40(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      // The argument before jsonPath, null in every method above, carries a value here and in the
      // two methods below. All three use the same name and the same value after it.
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(122108), ____(40336), true, url, ____(4409046), ____(515772), jsonPath);
    }
    private void DraritixProviderRest41(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      // Same column name, type and extra value as DraritixProviderRest40; only the third string
      // argument differs, so the three groups must stay separate methods, each called from a
      // different place in the nesting.
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(122108), ____(40336), true, url, ____(4420897), ____(515772), jsonPath);
    }
    private void DraritixProviderRest42(GlobalState state, ExecutionOptions options, DataContainerMetadata dataContainerMetadata, string queryService, string propertyPrefixCluster, string propertyPrefix, string url, string jsonPath)
    {
      // Third group of this one-column shape; keep the extra value in step with
      // DraritixProviderRest40 and DraritixProviderRest41 when changing any of them.
      AddColumnMetaData(state, options, dataContainerMetadata, queryService, propertyPrefixCluster, propertyPrefix, ____(122108), ____(40336), true, url, ____(4420946), ____(515772), jsonPath);
    }
  }
}
