/*
 * Passes one fixed set of context values (global state, execution options, the metadata object,
 * container alias, catalog and schema) through a set sequence of calls: thirteen GAG calls, then
 * one JJE call and one VRE call. The calls differ only in strings looked up through DRABEDEX.MON.J
 * and in how the URL and documentation prefixes are passed.
 */
namespace Draritix.Data.Providers.Atlassian {
    public partial class JiraProvider:AtlassianBaseProvider {
    /// <summary>
    /// Each GAG call passes true, null and an empty DataFormat? in the same places and varies in
    /// three looked-up strings; the second string repeats across groups of calls. The fifth call,
    /// with lookup 4405929, passes null where every other call passes urlPrefix. Every GAG call
    /// receives documentationPrefix unchanged.
    /// </summary>
    void QJE(Draritix.Basics.GlobalState globalState,Draritix.Basics.ExecutionOptions executionOptions,DataContainerMetadata metadata,
    string dataContainerAlias,string catalog,string schema,string urlPrefix,string documentationPrefix){GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON.J(5737),DRABEDEX.MON.J(34319),
    true,urlPrefix,DRABEDEX.MON.J(4407402),null,documentationPrefix,default(DataFormat?));GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON.J(524776),DRABEDEX.MON.J(
    40336),true,urlPrefix,DRABEDEX.MON.J(4407447),null,documentationPrefix,default(DataFormat?));GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON.J(34083),DRABEDEX.
    MON.J(40336),true,urlPrefix,DRABEDEX.MON.J(4407494),null,documentationPrefix,default(DataFormat?));GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON.J(207282
    ),DRABEDEX.MON.J(40336),true,urlPrefix,DRABEDEX.MON.J(3238947),null,documentationPrefix,default(DataFormat?));GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON.J(
    4405929),DRABEDEX.MON.J(40336),true,null,DRABEDEX.MON.J(4407543),null,documentationPrefix,default(DataFormat?));GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON
    .J(4407304),DRABEDEX.MON.J(40336),true,urlPrefix,DRABEDEX.MON.J(4407606),null,documentationPrefix,default(DataFormat?));GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,
    DRABEDEX.MON.J(4406960),DRABEDEX.MON.J(34861),true,urlPrefix,DRABEDEX.MON.J(4407671),null,documentationPrefix,default(DataFormat?));GAG(globalState,executionOptions,metadata,dataContainerAlias,
    catalog,schema,DRABEDEX.MON.J(4407740),DRABEDEX.MON.J(34861),true,urlPrefix,DRABEDEX.MON.J(4407759),null,documentationPrefix,default(DataFormat?));GAG(globalState,executionOptions
    ,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON.J(4399047),DRABEDEX.MON.J(34861),true,urlPrefix,DRABEDEX.MON.J(4407822),null,documentationPrefix,default(DataFormat?));
    // Unlike the GAG calls, JJE and VRE take prefixes built first: VIE combines urlPrefix and AIE
    // combines documentationPrefix, each with the same looked-up string for that call. Changing
    // one lookup number therefore changes both prefixes passed to that call.
    GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON.J(4407915),DRABEDEX.MON.J(40336),true,urlPrefix,DRABEDEX.MON.J(4407926),null,documentationPrefix,default(
    DataFormat?));GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON.J(113489),DRABEDEX.MON.J(40336),true,urlPrefix,DRABEDEX.MON.J(4407975),null,documentationPrefix,
    default(DataFormat?));GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON.J(353085),DRABEDEX.MON.J(40336),true,urlPrefix,DRABEDEX.MON.J(4408066),
    null,documentationPrefix,default(DataFormat?));GAG(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,DRABEDEX.MON.J(34948),DRABEDEX.MON.J(40336),true,urlPrefix,DRABEDEX.MON.J(
    4408212),null,documentationPrefix,default(DataFormat?));JJE(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,VIE(urlPrefix,DRABEDEX.MON.J(1416407)),AIE(documentationPrefix,DRABEDEX.MON.J(
    1416407)));VRE(globalState,executionOptions,metadata,dataContainerAlias,catalog,schema,VIE(urlPrefix,DRABEDEX.MON.J(4408277)),AIE(documentationPrefix,DRABEDEX.MON.J(4408277)));}}}
