/*
 * Sets up the per-instance state of UtilityBase, which builds on UtilityBaseCore and implements
 * IApplicationService. The parameterless constructor chains to the four-argument one. It passes
 * the entry assembly, GenericUIHelper.UserInteraction, owner and executionOptions; a constructor
 * initializer can only read the last two if they are static members in scope. The four-argument
 * constructor hands all four values to the base constructor first. Only after the base returns
 * does its body create an empty addIns dictionary, set tryToWriteToEventLog to true and fill the
 * mimeTypes dictionary with 212 pairs, each string read from EmbeddedStringReader by numeric id.
 * Because the base runs first, any base code that reaches these three fields while it is being
 * constructed finds them unset.
 */
using System.Collections.Generic;
using Draritix.Data;
using Lookups;

namespace Draritix.Producer.Windows.Forms
{
  public abstract partial class UtilityBase : UtilityBaseCore, IApplicationService
  {
    /// <summary>
    /// Creates a new instance: the program's assembly (the host's) and the user interaction that the program registered
    /// before it created its utility.
    /// </summary>
    protected UtilityBase()
      : this(owner, executionOptions, System.Reflection.Assembly.GetEntryAssembly(), GenericUIHelper.UserInteraction)
    {
    }

    /// <summary>
    /// Creates a new instance for a program whose assembly is not the host's (an add-in) or that gives its own user
    /// interaction.
    /// </summary>
    protected UtilityBase(GlobalState owner, ExecutionOptions executionOptions, System.Reflection.Assembly applicationAssembly, IUserInteraction userInteraction)
      : base(owner, executionOptions, applicationAssembly, userInteraction)
    {
      // Starts empty and uses the default string comparer, so keys match by exact, case-sensitive
      // ordinal comparison. It is assigned through this, so each instance owns its own dictionary,
      // and entries added on one utility are not visible on another.
      this.addIns = new Dictionary<string, AddInCache>();

      // Set to true on every new instance, but only after the base constructor has finished. A
      // read of this flag made during base construction would still see the field's default value,
      // not true.
      this.tryToWriteToEventLog = true;

      // Must be created before the rows below, since every row adds to it. Like addIns it uses the
      // default comparer, so a key that differs only in letter case finds nothing unless the
      // caller normalizes it first.
      this.mimeTypes = new Dictionary<string, string>();

      // Each of the 212 rows from here to the end reads two strings by numeric id, the first as
      // key and the second as value, and passes the pair to AddSafe. That makes 424 reads on every
      // construction. If any read throws, the constructor fails and no instance is produced. A
      // Dictionary does not promise enumeration order, so only a row's key decides how it is
      // found, not where the row sits in this list.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281423), EmbeddedStringReader.ReadString(281430));
      // Rows go through AddSafe rather than Dictionary.Add, which would throw ArgumentException on
      // a key already present. So if two ids ever yield equal key strings, the outcome is whatever
      // AddSafe does in that case.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281449), EmbeddedStringReader.ReadString(281456));
      // Value id 281534 is also paired with keys 283143 and 287021 further down. Editing the
      // string behind it changes the result for all three keys.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281529), EmbeddedStringReader.ReadString(281534));
      // This row and the next two share value id 281586, so keys 281579, 281611 and 281620 all
      // resolve to one string.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281579), EmbeddedStringReader.ReadString(281586));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281611), EmbeddedStringReader.ReadString(281586));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281620), EmbeddedStringReader.ReadString(281586));
      // Value id 281636 serves this row and the next two, keys 281629, 281665 and 281672.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281629), EmbeddedStringReader.ReadString(281636));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281665), EmbeddedStringReader.ReadString(281636));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281672), EmbeddedStringReader.ReadString(281636));
      // Value id 281684 is also used for key 287743 further down.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281679), EmbeddedStringReader.ReadString(281684));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281707), EmbeddedStringReader.ReadString(281714));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281745), EmbeddedStringReader.ReadString(281752));
      // Value id 272106 is shared by four keys: 281795, 281921, 283405 and 69171.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281795), EmbeddedStringReader.ReadString(272106));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281802), EmbeddedStringReader.ReadString(281809));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281864), EmbeddedStringReader.ReadString(281875));
      // Value id 267130 is one of the most shared values, used by six keys: 281914, 282090,
      // 282534, 283226, 283985 and 284035.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281914), EmbeddedStringReader.ReadString(267130));
      // Key id 272242 lies outside the run of ids its neighbours use. Each id is read on its own,
      // so the table does not rely on ids being ascending or adjacent.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(272242), EmbeddedStringReader.ReadString(272007));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281921), EmbeddedStringReader.ReadString(272106));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281924), EmbeddedStringReader.ReadString(281931));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(281988), EmbeddedStringReader.ReadString(281995));
      // Value id 282037 is shared by keys 282030, 282363 and 282464.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282030), EmbeddedStringReader.ReadString(282037));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282090), EmbeddedStringReader.ReadString(267130));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282101), EmbeddedStringReader.ReadString(282108));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282149), EmbeddedStringReader.ReadString(282156));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282179), EmbeddedStringReader.ReadString(282186));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282213), EmbeddedStringReader.ReadString(282222));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282259), EmbeddedStringReader.ReadString(282266));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282315), EmbeddedStringReader.ReadString(282322));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282363), EmbeddedStringReader.ReadString(282037));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282370), EmbeddedStringReader.ReadString(282377));
      // Key id 50062, like 50048 and 50057 further down, is far below the surrounding ids. Nothing
      // here bounds the range of an id.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(50062), EmbeddedStringReader.ReadString(272144));
      // Value id 282419 is shared by keys 282412, 282471 and 283136.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282412), EmbeddedStringReader.ReadString(282419));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282464), EmbeddedStringReader.ReadString(282037));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282471), EmbeddedStringReader.ReadString(282419));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282478), EmbeddedStringReader.ReadString(282485));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282534), EmbeddedStringReader.ReadString(267130));
      // Value id 282541 serves both key 97171 here and key 282828 a few rows down.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(97171), EmbeddedStringReader.ReadString(282541));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282578), EmbeddedStringReader.ReadString(282587));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(97095), EmbeddedStringReader.ReadString(282684));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282828), EmbeddedStringReader.ReadString(282541));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282835), EmbeddedStringReader.ReadString(282844));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(282941), EmbeddedStringReader.ReadString(282950));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283094), EmbeddedStringReader.ReadString(283101));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283136), EmbeddedStringReader.ReadString(282419));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283143), EmbeddedStringReader.ReadString(281534));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283150), EmbeddedStringReader.ReadString(283157));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283184), EmbeddedStringReader.ReadString(283191));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283226), EmbeddedStringReader.ReadString(267130));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283233), EmbeddedStringReader.ReadString(283240));
      // Value id 283288 is shared by six keys: 283281, 288690, 288912, 288919, 288926 and 289762.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283281), EmbeddedStringReader.ReadString(283288));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(272249), EmbeddedStringReader.ReadString(272026));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283317), EmbeddedStringReader.ReadString(283326));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283363), EmbeddedStringReader.ReadString(283368));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283405), EmbeddedStringReader.ReadString(272106));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283408), EmbeddedStringReader.ReadString(283415));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283450), EmbeddedStringReader.ReadString(283457));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283494), EmbeddedStringReader.ReadString(283501));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283550), EmbeddedStringReader.ReadString(283557));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283588), EmbeddedStringReader.ReadString(283595));
      // This row and the next use value id 272161, which key 287992 also takes further down.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(272295), EmbeddedStringReader.ReadString(272161));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(50048), EmbeddedStringReader.ReadString(272161));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283628), EmbeddedStringReader.ReadString(283635));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283668), EmbeddedStringReader.ReadString(283675));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283700), EmbeddedStringReader.ReadString(283707));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283726), EmbeddedStringReader.ReadString(283733));
      // This row and the next share value id 283781.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283774), EmbeddedStringReader.ReadString(283781));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283840), EmbeddedStringReader.ReadString(283781));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283847), EmbeddedStringReader.ReadString(283856));
      // Value id 272045 serves this row and the next two, keys 283879, 272263 and 272256.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283879), EmbeddedStringReader.ReadString(272045));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(272263), EmbeddedStringReader.ReadString(272045));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(272256), EmbeddedStringReader.ReadString(272045));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(50057), EmbeddedStringReader.ReadString(283886));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283935), EmbeddedStringReader.ReadString(283946));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283985), EmbeddedStringReader.ReadString(267130));
      // This row and the next share value id 283999.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(283992), EmbeddedStringReader.ReadString(283999));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284028), EmbeddedStringReader.ReadString(283999));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284035), EmbeddedStringReader.ReadString(267130));
      // Value id 284049 is used by keys 284042, 284100 and 284773.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284042), EmbeddedStringReader.ReadString(284049));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284100), EmbeddedStringReader.ReadString(284049));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284107), EmbeddedStringReader.ReadString(284114));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284145), EmbeddedStringReader.ReadString(284152));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284199), EmbeddedStringReader.ReadString(284206));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284251), EmbeddedStringReader.ReadString(284256));
      // Value id 284308 is used by keys 284301, 284337 and 284780.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284301), EmbeddedStringReader.ReadString(284308));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284337), EmbeddedStringReader.ReadString(284308));
      // Value id 284355 is also paired with key 287216 further down.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284348), EmbeddedStringReader.ReadString(284355));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284374), EmbeddedStringReader.ReadString(284381));
      // Value id 284431 is also paired with key 287084 further down.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284424), EmbeddedStringReader.ReadString(284431));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284462), EmbeddedStringReader.ReadString(284473));
      // Value id 284515 is the most shared value in this stretch, used by six keys: 284508,
      // 284564, 284571, 284578, 284587 and 284654.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284508), EmbeddedStringReader.ReadString(284515));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284536), EmbeddedStringReader.ReadString(284543));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284564), EmbeddedStringReader.ReadString(284515));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284571), EmbeddedStringReader.ReadString(284515));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284578), EmbeddedStringReader.ReadString(284515));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284587), EmbeddedStringReader.ReadString(284515));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284594), EmbeddedStringReader.ReadString(284601));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284654), EmbeddedStringReader.ReadString(284515));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284663), EmbeddedStringReader.ReadString(284668));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284713), EmbeddedStringReader.ReadString(284720));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284773), EmbeddedStringReader.ReadString(284049));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284780), EmbeddedStringReader.ReadString(284308));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284787), EmbeddedStringReader.ReadString(284794));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284825), EmbeddedStringReader.ReadString(284832));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(284919), EmbeddedStringReader.ReadString(284926));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285021), EmbeddedStringReader.ReadString(285028));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285121), EmbeddedStringReader.ReadString(285128));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285207), EmbeddedStringReader.ReadString(285214));
      // Value id 285258 is also used for key 285624, and the next row's value id 285306 is also
      // used for key 287750.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285251), EmbeddedStringReader.ReadString(285258));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285299), EmbeddedStringReader.ReadString(285306));
      // This row and the next share value id 285378.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285371), EmbeddedStringReader.ReadString(285378));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285427), EmbeddedStringReader.ReadString(285378));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285434), EmbeddedStringReader.ReadString(285441));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285504), EmbeddedStringReader.ReadString(285511));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285570), EmbeddedStringReader.ReadString(285577));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(76402), EmbeddedStringReader.ReadString(271976));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285624), EmbeddedStringReader.ReadString(285258));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285631), EmbeddedStringReader.ReadString(285638));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285687), EmbeddedStringReader.ReadString(285694));
      // This row and the four after it all take value id 285752, so five keys resolve to one
      // string.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285745), EmbeddedStringReader.ReadString(285752));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285795), EmbeddedStringReader.ReadString(285752));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285802), EmbeddedStringReader.ReadString(285752));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285809), EmbeddedStringReader.ReadString(285752));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285816), EmbeddedStringReader.ReadString(285752));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285823), EmbeddedStringReader.ReadString(285830));
      // Key id 2254 is the smallest in the table; as with the other low ids, its position among
      // higher ids has no effect on lookup.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(2254), EmbeddedStringReader.ReadString(285877));
      // Value id 285909 is shared by keys 285900, 286401 and 286679.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285900), EmbeddedStringReader.ReadString(285909));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(285968), EmbeddedStringReader.ReadString(285977));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(286086), EmbeddedStringReader.ReadString(286095));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(286235), EmbeddedStringReader.ReadString(286244));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(286347), EmbeddedStringReader.ReadString(286354));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(286401), EmbeddedStringReader.ReadString(285909));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(286408), EmbeddedStringReader.ReadString(286417));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(286528), EmbeddedStringReader.ReadString(286537));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(286679), EmbeddedStringReader.ReadString(285909));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(286686), EmbeddedStringReader.ReadString(286695));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(286812), EmbeddedStringReader.ReadString(286821));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(286969), EmbeddedStringReader.ReadString(286976));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287021), EmbeddedStringReader.ReadString(281534));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287026), EmbeddedStringReader.ReadString(287033));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287084), EmbeddedStringReader.ReadString(284431));
      // This row and the next share value id 287094.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287089), EmbeddedStringReader.ReadString(287094));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287135), EmbeddedStringReader.ReadString(287094));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287142), EmbeddedStringReader.ReadString(287149));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287186), EmbeddedStringReader.ReadString(287193));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287216), EmbeddedStringReader.ReadString(284355));
      // Value id 287232 is shared by keys 287223, 288211 and 288463.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287223), EmbeddedStringReader.ReadString(287232));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287271), EmbeddedStringReader.ReadString(287278));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287309), EmbeddedStringReader.ReadString(287316));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287343), EmbeddedStringReader.ReadString(287350));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287399), EmbeddedStringReader.ReadString(287406));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287435), EmbeddedStringReader.ReadString(287448));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287517), EmbeddedStringReader.ReadString(287530));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287609), EmbeddedStringReader.ReadString(287614));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287647), EmbeddedStringReader.ReadString(287656));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287693), EmbeddedStringReader.ReadString(287700));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287743), EmbeddedStringReader.ReadString(281684));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287750), EmbeddedStringReader.ReadString(285306));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287757), EmbeddedStringReader.ReadString(287764));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(273931), EmbeddedStringReader.ReadString(287813));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287864), EmbeddedStringReader.ReadString(287871));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287934), EmbeddedStringReader.ReadString(287941));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287992), EmbeddedStringReader.ReadString(272161));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(287999), EmbeddedStringReader.ReadString(288014));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288057), EmbeddedStringReader.ReadString(288070));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288111), EmbeddedStringReader.ReadString(288118));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288145), EmbeddedStringReader.ReadString(288152));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288211), EmbeddedStringReader.ReadString(287232));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288214), EmbeddedStringReader.ReadString(288221));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288256), EmbeddedStringReader.ReadString(288263));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288298), EmbeddedStringReader.ReadString(288305));
      // This row and the next share value id 288349.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288340), EmbeddedStringReader.ReadString(288349));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288392), EmbeddedStringReader.ReadString(288349));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288407), EmbeddedStringReader.ReadString(288414));
      // This row and the next both draw their keys from the low 272000 range and share value id
      // 272085.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(272272), EmbeddedStringReader.ReadString(272085));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(272279), EmbeddedStringReader.ReadString(272085));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288463), EmbeddedStringReader.ReadString(287232));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288468), EmbeddedStringReader.ReadString(288475));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288524), EmbeddedStringReader.ReadString(288531));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(69171), EmbeddedStringReader.ReadString(272106));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288582), EmbeddedStringReader.ReadString(288589));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288608), EmbeddedStringReader.ReadString(288619));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288658), EmbeddedStringReader.ReadString(288665));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288690), EmbeddedStringReader.ReadString(283288));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288699), EmbeddedStringReader.ReadString(288706));
      // Value id 288736 is shared by keys 288729, 288785, 288792 and 288855.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288729), EmbeddedStringReader.ReadString(288736));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288785), EmbeddedStringReader.ReadString(288736));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288792), EmbeddedStringReader.ReadString(288736));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288799), EmbeddedStringReader.ReadString(288806));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288855), EmbeddedStringReader.ReadString(288736));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288862), EmbeddedStringReader.ReadString(288869));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288912), EmbeddedStringReader.ReadString(283288));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288919), EmbeddedStringReader.ReadString(283288));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288926), EmbeddedStringReader.ReadString(283288));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288933), EmbeddedStringReader.ReadString(288940));
      // Value id 288978 is shared by six keys: 288971, 289129, 289136, 76469, 289493 and 289755.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(288971), EmbeddedStringReader.ReadString(288978));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289027), EmbeddedStringReader.ReadString(289036));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289129), EmbeddedStringReader.ReadString(288978));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289136), EmbeddedStringReader.ReadString(288978));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(76469), EmbeddedStringReader.ReadString(288978));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289143), EmbeddedStringReader.ReadString(289152));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289259), EmbeddedStringReader.ReadString(289268));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(76536), EmbeddedStringReader.ReadString(289361));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289493), EmbeddedStringReader.ReadString(288978));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289500), EmbeddedStringReader.ReadString(289509));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289608), EmbeddedStringReader.ReadString(289617));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289755), EmbeddedStringReader.ReadString(288978));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289762), EmbeddedStringReader.ReadString(283288));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289769), EmbeddedStringReader.ReadString(289776));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(76430), EmbeddedStringReader.ReadString(289807));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289868), EmbeddedStringReader.ReadString(289875));
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289914), EmbeddedStringReader.ReadString(289917));
      // After this final row the table holds no more than 212 keys, since a Dictionary keeps each
      // key once. The dictionary is created without a fixed capacity, so a new pair needs only
      // another AddSafe call here.
      this.mimeTypes.AddSafe(EmbeddedStringReader.ReadString(289962), EmbeddedStringReader.ReadString(289969));
    }
  }
}
