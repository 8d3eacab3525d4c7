/*
 * Declares a set of private JiraProvider methods that share one eight-parameter signature and
 * describe a tree of nested entries for a single table. Each method passes the shared context
 * (globalState, executionOptions, metadata, catalog, schema, tableName) to GAG once per direct
 * entry, together with looked-up strings and the current path and label prefixes. To reach a
 * nested level, a method derives a new path prefix with VIE and a new label prefix with AIE from
 * the same lookup key, then calls another method of the same shape. TJE reaches MJE, VJE reaches
 * PJE, UJE reaches AJE and FJE reaches BJE in this way. The methods return nothing and check no
 * results, so any effect is left in the objects passed in.
 */
namespace Draritix.Data.Providers.Atlassian
{
  public partial class JiraProvider : AtlassianBaseProvider
  {
    /// <summary>
    /// Makes seven direct GAG calls and then two nested VRE calls, all against the same table
    /// context. No result is checked and nothing is caught, so an exception from any call skips
    /// every call after it here and in the caller.
    /// </summary>
    private void SJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      // Argument layout shared by every GAG call in this file: the shared context, a lookup key,
      // one of four type-like lookups (40336, 34457, 34861 or 34319), true, the path prefix, a
      // per-call lookup id, null, the label prefix and null. All GAG calls here pass true and the
      // two nulls in these positions.
      GAG(globalState
        , executionOptions
        , metadata
        , catalog
        , schema
        , tableName
        , DRABEDEX.MON.J(4405929)
        , DRABEDEX.MON.J(40336)
        , true
        , pathPrefix
        , DRABEDEX.MON.J(4411113)
        , null
        , labelPrefix
        , null);
      // Key 5737 recurs as the seventh argument in most methods of this file. Only the eleventh id
      // changes between them, and no eleventh id is repeated anywhere in the file.
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4411160), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(627556), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4411205), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4411298), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4411323), null, labelPrefix, null);
      // The eighth argument switches from 40336 to 34457 for this call and the next, and to 34861
      // for the last direct call.
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(723944), DRABEDEX.MON.J(34457), true, pathPrefix, DRABEDEX.MON.J(1905367), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4410607), DRABEDEX.MON.J(34457), true, pathPrefix, DRABEDEX.MON.J(4411396), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4411421), DRABEDEX.MON.J(34861), true, pathPrefix, DRABEDEX.MON.J(4411440), null, labelPrefix, null);
      // The same key (2383924) feeds both VIE and AIE, so the path and the label of the nested
      // level are derived from one lookup and stay paired.
      VRE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(2383924)), AIE(labelPrefix, DRABEDEX.MON.J(2383924)));
      // This is a second nested VRE level under another key. It is independent of the previous
      // call apart from sharing the same table context.
      VRE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(4412076)), AIE(labelPrefix, DRABEDEX.MON.J(4412076)));
    }

    /// <summary>
    /// Reached from VJE with prefixes already derived from key 1330798, so the tenth and thirteenth
    /// arguments of every call here carry that extra level. Three calls use 40336 as the eighth
    /// argument and the following four use 34861.
    /// </summary>
    private void PJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4412101), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(524776), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4412142), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4412185), null, labelPrefix, null);
      // From here through the call for key 4412655, the eighth argument is 34861 instead of 40336.
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4402056), DRABEDEX.MON.J(34861), true, pathPrefix, DRABEDEX.MON.J(4412230), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4412323), DRABEDEX.MON.J(34861), true, pathPrefix, DRABEDEX.MON.J(4412342), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4412484), DRABEDEX.MON.J(34861), true, pathPrefix, DRABEDEX.MON.J(4412503), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4412655), DRABEDEX.MON.J(34861), true, pathPrefix, DRABEDEX.MON.J(4412676), null, labelPrefix, null);
      // This nests once more below the level VJE created. For example, VJE(P, L) leads to
      // PJE(VIE(P, k1), AIE(L, k1)) with k1 = 1330798, and this call then derives from those
      // prefixes again with key 4412795.
      JXE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(4412795)), AIE(labelPrefix, DRABEDEX.MON.J(4412795)));
    }

    /// <summary>
    /// Makes two direct GAG calls, then descends three times: once into AJE, shown below, and twice
    /// into RXE under different keys.
    /// </summary>
    private void UJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState
        , executionOptions
        , metadata
        , catalog
        , schema
        , tableName
        , DRABEDEX.MON.J(5737)
        , DRABEDEX.MON.J(40336)
        , true
        , pathPrefix, DRABEDEX.MON.J(4412808), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4405929), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4412859), null, labelPrefix, null);
      // AJE adds five direct entries under prefixes derived from key 348186. Its last call reuses
      // key 4405929, which this method also passes directly on the previous line, but the two
      // calls sit under different path prefixes.
      AJE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(348186)), AIE(labelPrefix, DRABEDEX.MON.J(348186)));
      // RXE is called twice with keys 4412912 and 4412935. The shared table context is the same
      // for both, so only the derived prefixes tell the two levels apart.
      RXE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(4412912)), AIE(labelPrefix, DRABEDEX.MON.J(4412912)));
      RXE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(4412935)), AIE(labelPrefix, DRABEDEX.MON.J(4412935)));
    }

    /// <summary>
    /// Makes two direct GAG calls with eighth argument 40336 and no nested levels, so the prefixes
    /// are passed to GAG unchanged.
    /// </summary>
    private void OJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(122108), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4412960), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(536514), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4413027), null, labelPrefix, null);
    }

    /// <summary>
    /// Passes the same three seventh and eighth argument pairs as MJE (5737 with 34319, 34083 with
    /// 40336, 207282 with 40336). The eleventh ids differ from MJE's, so the two methods cannot be
    /// swapped without changing what GAG receives.
    /// </summary>
    private void ZJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(34319), true, pathPrefix, DRABEDEX.MON.J(4413094), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4413163), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4413236), null, labelPrefix, null);
    }

    /// <summary>
    /// Adds no entries of its own. It only shifts both prefixes one level down with key 1498902 and
    /// hands the work to MJE.
    /// </summary>
    private void TJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      MJE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(1498902)), AIE(labelPrefix, DRABEDEX.MON.J(1498902)));
    }

    /// <summary>
    /// Reached from TJE. With TJE(P, L), each GAG call here receives VIE(P, J(1498902)) and AIE(L,
    /// J(1498902)) as the tenth and thirteenth arguments.
    /// </summary>
    private void MJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState
        , executionOptions
        , metadata
        , catalog
        , schema
        , tableName
        , DRABEDEX.MON.J(5737)
        , DRABEDEX.MON.J(34319)
        , true
        , pathPrefix
        , DRABEDEX.MON.J(4413323)
        , null
        , labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4413477), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4413522), null, labelPrefix, null);
    }

    /// <summary>
    /// Makes four direct GAG calls, then four nested calls. PJE is shown above, while MNE, ZNE and
    /// VRE are each called under their own derived prefixes.
    /// </summary>
    private void VJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(34319), true, pathPrefix, DRABEDEX.MON.J(4413581), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4413636), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4413669), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4406066), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4414103), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(478311), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4414669), null, labelPrefix, null);
      MNE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(383701)), AIE(labelPrefix, DRABEDEX.MON.J(383701)));
      // Key 1330798 is resolved twice, once for VIE and once for AIE. This is the only place in
      // this file that supplies PJE's prefixes.
      PJE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(1330798)), AIE(labelPrefix, DRABEDEX.MON.J(1330798)));
      ZNE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(4414706)), AIE(labelPrefix, DRABEDEX.MON.J(4414706)));
      VRE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(554235)), AIE(labelPrefix, DRABEDEX.MON.J(554235)));
    }

    /// <summary>
    /// Makes five direct GAG calls, all with eighth argument 40336. It descends no further, so the
    /// prefixes it receives are passed to GAG unchanged.
    /// </summary>
    private void AJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4414729), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4415175), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4415240), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4415253), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4415356), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4415371), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4405929), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4415476), null, labelPrefix, null);
    }

    /// <summary>
    /// Makes one direct GAG call, then four nested calls in this order: LJE, BJE (shown below), VRE
    /// and KNE. Each nested call gets its own key, so the levels do not share prefixes with one
    /// another.
    /// </summary>
    private void FJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState,executionOptions,metadata,catalog,schema,tableName,DRABEDEX.MON.J(538598),DRABEDEX.MON.J(40336),true,pathPrefix,DRABEDEX.MON.J(4415539),null,labelPrefix,null);
      LJE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(365112)), AIE(labelPrefix, DRABEDEX.MON.J(365112)));
      // BJE receives prefixes derived from key 520522. Its six GAG calls therefore sit one level
      // below FJE's own direct entry.
      BJE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(520522)), AIE(labelPrefix, DRABEDEX.MON.J(520522)));
      VRE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(769558)), AIE(labelPrefix, DRABEDEX.MON.J(769558)));
      KNE(globalState, executionOptions, metadata, catalog, schema, tableName, VIE(pathPrefix, DRABEDEX.MON.J(4415628)), AIE(labelPrefix, DRABEDEX.MON.J(4415628)));
    }

    /// <summary>
    /// Makes six direct GAG calls, all with eighth argument 40336. Four of its seventh keys (34083,
    /// 5737, 207282, 4405929) also appear in WJE, each paired with a different eleventh id.
    /// </summary>
    private void BJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4415647), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4415710), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4415769), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4415792), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4415885), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4406651), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4415962), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4405929), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4416049), null, labelPrefix, null);
    }

    /// <summary>
    /// Makes four direct GAG calls whose seventh keys are a subset of BJE's, in a different order.
    /// It has no nested levels.
    /// </summary>
    private void WJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4416110), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4416173), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4416240), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(4405929), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4416321), null, labelPrefix, null);
    }

    /// <summary>
    /// Makes two direct GAG calls with seventh keys 353085 and 364477, which no other method in
    /// this file uses.
    /// </summary>
    private void KJE(
      Draritix.Basics.GlobalState globalState,
      Draritix.Basics.ExecutionOptions executionOptions,
      DataContainerMetadata metadata,
      string catalog,
      string schema,
      string tableName,
      string pathPrefix,
      string labelPrefix)
    {
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(353085), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(4416386), null, labelPrefix, null);
      GAG(globalState, executionOptions, metadata, catalog, schema, tableName, DRABEDEX.MON.J(364477), DRABEDEX.MON.J(40336), true, pathPrefix, DRABEDEX.MON.J(1216523), null, labelPrefix, null);
    }
  }
}
