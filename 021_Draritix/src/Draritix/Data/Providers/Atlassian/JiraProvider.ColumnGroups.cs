/*
 * Registers fixed sets of columns on a DataContainerMetadata for the Jira provider by calling GAG
 * once per column, with every argument other than the caller's context and prefixes fixed in code.
 * Each AddColumnGroupN takes the same eight parameters, passes the first six through unchanged,
 * and applies columnPrefix and propertyPrefix to its calls, so within one group only the prefixes
 * vary from one call to the next. AddColumnGroup3 extends both prefixes with one shared J value
 * and hands them to AddColumnGroup6, and groups 4 and 5 end with a VRE call built from a derived
 * column prefix. Nothing is returned; the methods act only through the calls they make.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data.Providers.Atlassian
{
  /// <summary>
  /// Retrieves the metadata and data from different Jira versions.
  /// 
  /// Documentation for the REST API of Jira 5, applicable for 6 and 7:
  /// https://docs.atlassian.com/software/jira/docs/api/REST/7.6.1
  /// </summary>
  public partial class JiraProvider : AtlassianBaseProvider
  {
    /// <summary>
    /// Makes ten GAG calls in a fixed order, so reordering or removing lines changes the sequence
    /// in which GAG receives them. The second J value in each call is 40336, 34308 or 34861, and
    /// calls sharing a value are not all adjacent. The first two use 40336, the next two 40336
    /// again, then three use 34308, one goes back to 40336, and the last two use 34861.
    /// </summary>
    private void AddColumnGroup1(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string pluginName, string schemaName, string dataContainerName, string columnPrefix, string propertyPrefix)
    {
      // Every GAG call in this file uses the same argument layout. It passes the six context
      // values as received, then two J values, then true, then columnPrefix. After that come a J
      // value or literal, a twelfth value that is null in every call except those in groups 7 and
      // 8, then propertyPrefix, and finally null.
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(524776), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4432696), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4432761), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4432844), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4432879), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4433057), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4433072), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4433093), DRABEDEX.MON.J(34308), true, columnPrefix, DRABEDEX.MON.J(4433120), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4433207), DRABEDEX.MON.J(34308), true, columnPrefix, DRABEDEX.MON.J(4433236), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4433327), DRABEDEX.MON.J(34308), true, columnPrefix, DRABEDEX.MON.J(4433346), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4433447), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4433488), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4433595), DRABEDEX.MON.J(34861), true, columnPrefix, "", null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(1419205), DRABEDEX.MON.J(34861), true, columnPrefix, DRABEDEX.MON.J(4433630), null, propertyPrefix, null);
    }

    /// <summary>
    /// Registers exactly one column through GAG, using J(121195) and J(4433774) with the same fixed
    /// true and null arguments as group 1. The prefixes are forwarded untouched, so whatever the
    /// caller passes, including null, reaches GAG as is.
    /// </summary>
    private void AddColumnGroup2(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string pluginName, string schemaName, string dataContainerName, string columnPrefix, string propertyPrefix)
    {
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(121195), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4433774), null, propertyPrefix, null);
    }

    /// <summary>
    /// Eight GAG calls under the caller's prefixes come first, then one AddColumnGroup6 call under
    /// longer prefixes. The first GAG call uses J(34319) in the second J slot and the other seven
    /// use J(40336). The third call passes exactly the same arguments as the third call of
    /// AddColumnGroup4.
    /// </summary>
    private void AddColumnGroup3(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string pluginName, string schemaName, string dataContainerName, string columnPrefix, string propertyPrefix)
    {
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(34319), true, columnPrefix, DRABEDEX.MON.J(4434244), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(538598), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4434299), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4389651), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4434364), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4434520), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4434539), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(723944), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4434638), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(1644290), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4434751), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4434818), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4434841), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4434928), null, propertyPrefix, null);
      // Both derived prefixes come from the same J(4435001) value, through VIE for the column side
      // and AIE for the property side. That keeps the two prefixes in step for AddColumnGroup6's
      // five calls. Group 6 receives only these results, never this method's raw columnPrefix or
      // propertyPrefix.
      AddColumnGroup6(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, VIE(columnPrefix, DRABEDEX.MON.J(4435001)), AIE(propertyPrefix, DRABEDEX.MON.J(4435001)));
    }

    /// <summary>
    /// Eight GAG calls are followed by one VRE call. The first three reuse the first J values 5737,
    /// 207282 and 4389651 that AddColumnGroup3 also uses. The third of them also repeats group 3's
    /// eleventh argument J(4434364). The other two differ in the eleventh argument, and for 5737
    /// the second J value is 40336 here but 34319 in group 3.
    /// </summary>
    private void AddColumnGroup4(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string pluginName, string schemaName, string dataContainerName, string columnPrefix, string propertyPrefix)
    {
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4435022), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(1215766), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4389651), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4434364), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4435071), DRABEDEX.MON.J(34861), true, columnPrefix, DRABEDEX.MON.J(4435094), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4435236), null, propertyPrefix, null);
      // These two calls use J(34319) in the second J slot, and the call before them uses J(34861);
      // the remaining calls of this group use J(40336).
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4435289), DRABEDEX.MON.J(34319), true, columnPrefix, DRABEDEX.MON.J(4435310), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(629063), DRABEDEX.MON.J(34319), true, columnPrefix, DRABEDEX.MON.J(4435427), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(57533), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4435482), null, propertyPrefix, null);
      // The column prefix for VRE is derived from columnPrefix with VIE. AIE receives null in
      // place of propertyPrefix, so the caller's property prefix is not passed into this entry;
      // only J(346193) feeds the property side.
      VRE(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, VIE(columnPrefix, DRABEDEX.MON.J(346193)), AIE(null, DRABEDEX.MON.J(346193)));
    }

    /// <summary>
    /// Eight GAG calls run first, then the same closing VRE call as AddColumnGroup4, argument for
    /// argument. The second J value is 40336 for the first six calls, 34861 for the seventh and
    /// 34319 for the eighth.
    /// </summary>
    private void AddColumnGroup5(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string pluginName, string schemaName, string dataContainerName, string columnPrefix, string propertyPrefix)
    {
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4435533), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4435608), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4435687), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4389256), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4435744), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4435803), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4435818), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4435958), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4435977), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4399047), DRABEDEX.MON.J(34861), true, columnPrefix, DRABEDEX.MON.J(4436273), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4436475), DRABEDEX.MON.J(34319), true, columnPrefix, DRABEDEX.MON.J(4436506), null, propertyPrefix, null);
      // Matches AddColumnGroup4's closing call exactly, including the null passed to AIE. Editing
      // one of the two does not carry over to the other.
      VRE(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, VIE(columnPrefix, DRABEDEX.MON.J(346193)), AIE(null, DRABEDEX.MON.J(346193)));
    }

    /// <summary>
    /// Five GAG calls, all with J(40336) in the second J slot and null in the twelfth. When
    /// AddColumnGroup3 calls this method, columnPrefix and propertyPrefix are the VIE and AIE
    /// results built from J(4435001), so every call here gets those derived prefixes.
    /// </summary>
    private void AddColumnGroup6(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string pluginName, string schemaName, string dataContainerName, string columnPrefix, string propertyPrefix)
    {
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4436700), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4436765), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4436834), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4436851), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4436920), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4436937), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4437016), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4437037), null, propertyPrefix, null);
    }

    /// <summary>
    /// The single GAG call passes J(515772) in the twelfth position, where every call outside this
    /// group and group 8 passes null.
    /// </summary>
    private void AddColumnGroup7(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string pluginName, string schemaName, string dataContainerName, string columnPrefix, string propertyPrefix)
    {
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(122108), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4437120), DRABEDEX.MON.J(515772), propertyPrefix, null);
    }

    /// <summary>
    /// Same call as AddColumnGroup7 except for the eleventh argument, which is J(4437247) instead
    /// of J(4437120). Both share the first J value 122108 and the twelfth-position J(515772).
    /// </summary>
    private void AddColumnGroup8(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string pluginName, string schemaName, string dataContainerName, string columnPrefix, string propertyPrefix)
    {
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(122108), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4437247), DRABEDEX.MON.J(515772), propertyPrefix, null);
    }

    /// <summary>
    /// Three GAG calls, all with J(40336) in the second J slot. The first uses J(34083), the same
    /// first value used by one call each in groups 1, 4, 5 and 6. Each of those five calls pairs it
    /// with a different eleventh argument, so the calls are not interchangeable.
    /// </summary>
    private void AddColumnGroup9(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string pluginName, string schemaName, string dataContainerName, string columnPrefix, string propertyPrefix)
    {
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4437334), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4437379), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4437388), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(4437550), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4437565), null, propertyPrefix, null);
    }

    /// <summary>
    /// Three GAG calls, all with J(40336) in the second J slot and null in the twelfth. None of the
    /// first J values here, 33997, 364477 and 348186, appears in any other group of this file.
    /// </summary>
    private void AddColumnGroup10(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string pluginName, string schemaName, string dataContainerName, string columnPrefix, string propertyPrefix)
    {
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(33997), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4437769), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(364477), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4437812), null, propertyPrefix, null);
      GAG(globalState, executionOptions, dataContainerMetadata, pluginName, schemaName, dataContainerName, DRABEDEX.MON.J(348186), DRABEDEX.MON.J(40336), true, columnPrefix, DRABEDEX.MON.J(4437871), null, propertyPrefix, null);
    }
  }
}
