/*
 * Registers the Jira provider's entities into the data container metadata after the base provider
 * has done its own registration. It first builds seven table function parameter lists of one entry
 * each and fixes one catalog and one schema that every entity shares. Each entity is then added
 * through AddJiraEntity and followed by one or more calls under the same name. AddJiraEntity cuts
 * the long AddODataEntity call down to the values that differ between entities and passes the same
 * literals for everything else. Entities that take a parameter list use parameterizedObjectType,
 * and the rest use plainObjectType; each list instance is shared by every entity that receives it.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Atlassian
{
  public partial class JiraProvider: AtlassianBaseProvider
  {
    /// <summary>
    /// Registers metadata for the data model of a specific catalog in this provider.
    /// </summary>
    ///
    /// <param name="owner">         When not <c>null</c> contextual information for administration.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="connection">    Connection for which meta data is registered.</param>
    /// <param name="dataContainerMetadata">Metadata for data container.</param>
    protected override void RegisterDataContainerMetadata(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IConnection connection,
      DataContainerMetadata dataContainerMetadata
      )
    {
      // The base registration runs before any entity here is added, so whatever the base provider
      // puts into dataContainerMetadata is already in place when the first AddJiraEntity call
      // runs.
      base.RegisterDataContainerMetadata(owner, executionOptions, connection, dataContainerMetadata);

      // Read once into a local, so every entity below is registered under the same catalog value
      // from MainCatalog.
      string catalog = MainCatalog;

      // Each list is built once and holds a single entry. The same object is handed to every
      // entity that uses it, so adding or changing an entry here affects all of those entities
      // together. parameterList1 goes to eight entities, more than any other list.
      TableFunctionParameterList parameterList1 = new TableFunctionParameterList();
      // All seven Add calls pass owner, executionOptions, J(40336) as the second string, null as
      // the fourth argument and DRABEDEX.LTN.I last. This call is the only one with a non-null
      // seventh argument, J(4398062); the other six pass null there.
      parameterList1.Add(owner, executionOptions, DRABEDEX.MON.J(4398037), DRABEDEX.MON.J(40336), true, null, DRABEDEX.MON.J(4398062), DRABEDEX.LTN.I);

      // Shared by every entity below; with catalog it forms the fixed prefix under which each name
      // is registered.
      string schema = DRABEDEX.MON.J(4446162);

      // Goes to two parameterized entities, both with null key columns.
      TableFunctionParameterList parameterList2 = new TableFunctionParameterList();
      // The first string is J(5737), the same call that produces defaultOption below, so both
      // yield the same value.
      parameterList2.Add(owner, executionOptions, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, null, null, DRABEDEX.LTN.I);

      // Shared by four parameterized entities further down, none of which has key columns.
      TableFunctionParameterList parameterList3 = new TableFunctionParameterList();
      parameterList3.Add(owner, executionOptions, DRABEDEX.MON.J(4446186), DRABEDEX.MON.J(40336), true, null, null, DRABEDEX.LTN.I);

      // Used by a single entity, which also passes key columns.
      TableFunctionParameterList parameterList4 = new TableFunctionParameterList();
      parameterList4.Add(owner, executionOptions, DRABEDEX.MON.J(2261744), DRABEDEX.MON.J(40336), true, null, null, DRABEDEX.LTN.I);

      // Used only by the last entity registered in this method.
      TableFunctionParameterList parameterList5 = new TableFunctionParameterList();
      parameterList5.Add(owner, executionOptions, DRABEDEX.MON.J(2261186), DRABEDEX.MON.J(40336), true, null, null, DRABEDEX.LTN.I);

      // Used by one entity that shares its description and key columns with the entity using
      // parameterList7.
      TableFunctionParameterList parameterList6 = new TableFunctionParameterList();
      parameterList6.Add(owner, executionOptions, DRABEDEX.MON.J(143215), DRABEDEX.MON.J(40336), true, null, null, DRABEDEX.LTN.I);

      TableFunctionParameterList parameterList7 = new TableFunctionParameterList();
      // The only list whose boolean argument is false; lists 1 to 6 pass true. Otherwise it is
      // built the same way as lists 2 to 6.
      parameterList7.Add(owner, executionOptions, DRABEDEX.MON.J(4389256), DRABEDEX.MON.J(40336), false, null, null, DRABEDEX.LTN.I);

      // Every call below pairs plainObjectType with a null parameter list and
      // parameterizedObjectType with one of the seven lists. A new entity should keep that
      // pairing.
      string plainObjectType = DRABEDEX.MON.J(69211);
      string parameterizedObjectType = DRABEDEX.MON.J(128566);
      // Most entities pass defaultOption and some pass alternativeOption. One entity passes null
      // as its option.
      string defaultOption = DRABEDEX.MON.J(5737);
      string alternativeOption = DRABEDEX.MON.J(524776);

      // Reassigned at the start of each block. The calls that follow read the current value, so a
      // call placed before the next assignment is bound to the entity just added.
      string name;

      // Each block follows the same pattern. First AddJiraEntity registers the entity. Then one or
      // more further calls register against the same name. In those further calls, the first call
      // after AddJiraEntity passes null and DRABEDEX.IZN.I. Any later calls pass a pair of strings
      // instead.
      name = DRABEDEX.MON.J(142196);
      // The first entity has neither key columns nor a parameter list, so both trailing arguments
      // are null.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4446215), DRABEDEX.MON.J(4446266), defaultOption, null, null);
      // QJE is the first call here. Four later entities call QJE as their last follow-up, each
      // time with J(504583) as the second string.
      QJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4446365);
      // Uses alternativeOption. Its description, J(4446467), recurs on two later entities that
      // also use alternativeOption.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4446398), DRABEDEX.MON.J(4446467), alternativeOption, null, null);
      // XNE is the first call here. Two later entities call XNE as a follow-up, both with the pair
      // J(618748), J(4450505).
      XNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4446500);
      // Its description, J(4446586), is shared with the next two entities, which are also followed
      // up by GNE.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4446525), DRABEDEX.MON.J(4446586), defaultOption, DRABEDEX.MON.J(1330529), null);
      // GNE is the first call here, and the next two entities reuse it as their follow-up.
      GNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4446619);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4446668), DRABEDEX.MON.J(4446586), defaultOption, DRABEDEX.MON.J(4446757), null);
      PNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      // This second call differs from the first by passing two strings where the first passed null
      // and DRABEDEX.IZN.I. The same first string recurs as the first argument of every second call in
      // this method.
      GNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(2480155));

      name = DRABEDEX.MON.J(4446812);
      // Same shape as the block above: a different first call, then GNE as a follow-up with an
      // identical pair.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4446865), DRABEDEX.MON.J(4446586), defaultOption, DRABEDEX.MON.J(4446958), null);
      UNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      // For each method used as a follow-up in this method, the second string stays the same
      // wherever it appears: J(2480155) for GNE, J(126460) for ENE, J(504583) for QJE and so on. A
      // new follow-up call to an existing method should reuse its pair.
      GNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(2480155));

      name = DRABEDEX.MON.J(4447017);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4447038), DRABEDEX.MON.J(4447093), defaultOption, DRABEDEX.MON.J(4447114), null);
      // DNE is the first call here, and a later entity calls it as a follow-up with J(4450362).
      DNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(2265058);
      // Key columns J(4447366) recur on several later entities, each of which has a single call
      // after AddJiraEntity.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4447141), DRABEDEX.MON.J(4447190), defaultOption, DRABEDEX.MON.J(4447366), null);
      // ENE is the first call here. It is the most frequent follow-up target below, for six
      // entities that start with TNE.
      ENE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4447385);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4447430), DRABEDEX.MON.J(4447513), defaultOption, DRABEDEX.MON.J(4447723), null);
      // Begins a run where TNE is the first call and ENE the follow-up, each time with J(618748),
      // J(126460). Only the label, description and key columns change between these entities.
      TNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      ENE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(126460));

      name = DRABEDEX.MON.J(4447782);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4447821), DRABEDEX.MON.J(4447896), defaultOption, DRABEDEX.MON.J(4448100), null);
      TNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      ENE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(126460));

      name = DRABEDEX.MON.J(4448153);
      // Plain entity with no key columns whose only call is ENE, placed between TNE/ENE entities.
      // Its position shows that ordering does not group entities by method.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4448172), DRABEDEX.MON.J(4448227), defaultOption, null, null);
      ENE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4448395);
      // Key columns J(4448735) recur on a later TNE/ENE entity, and J(4449094) on the next block
      // is likewise shared with a later one.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4448444), DRABEDEX.MON.J(4448533), defaultOption, DRABEDEX.MON.J(4448735), null);
      TNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      ENE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(126460));

      name = DRABEDEX.MON.J(4448774);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4448817), DRABEDEX.MON.J(4448898), defaultOption, DRABEDEX.MON.J(4449094), null);
      TNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      ENE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(126460));

      name = DRABEDEX.MON.J(4449127);
      // Like the earlier ENE-only entity: no key columns and a single first call with null and
      // DRABEDEX.IZN.I.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4449160), DRABEDEX.MON.J(4449229), defaultOption, null, null);
      ENE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4449411);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4449474), DRABEDEX.MON.J(4449577), defaultOption, DRABEDEX.MON.J(4448735), null);
      TNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      ENE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(126460));

      name = DRABEDEX.MON.J(4449793);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4449850), DRABEDEX.MON.J(4449945), defaultOption, DRABEDEX.MON.J(4449094), null);
      TNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      ENE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(126460));

      name = DRABEDEX.MON.J(4450155);
      // The only TNE entity whose follow-up is DNE rather than ENE. Its description, J(4447093),
      // matches the entity whose first call is DNE.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4450206), DRABEDEX.MON.J(4447093), defaultOption, DRABEDEX.MON.J(4450295), null);
      TNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      DNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(4450362));

      name = DRABEDEX.MON.J(4450381);
      // Key columns J(3213704) are shared with the next two entities, which, like this one, pass
      // alternativeOption or null as their option.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4450424), DRABEDEX.MON.J(4446467), alternativeOption, DRABEDEX.MON.J(3213704), null);
      LNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      // Same pair as the later HNE entity's XNE follow-up.
      XNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(4450505));

      name = DRABEDEX.MON.J(383644);
      // CNE is the first call here; the next entity follows up with CNE using J(383701).
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4403381), DRABEDEX.MON.J(4450538), alternativeOption, DRABEDEX.MON.J(3213704), null);
      CNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4450567);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4450590), DRABEDEX.MON.J(4450538), alternativeOption, DRABEDEX.MON.J(4450649), null);
      SNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      CNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(383701));

      name = DRABEDEX.MON.J(4450688);
      // The only call that passes null as option and the only one that supplies the optional extra
      // argument, J(4450847). Positionally: option null, keyColumns J(3213704), parameters null,
      // extra J(4450847).
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4450723), DRABEDEX.MON.J(4450796), null, DRABEDEX.MON.J(3213704), null, DRABEDEX.MON.J(4450847));
      NNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4450983);
      // Mirrors the LNE block: a first call of its own, then XNE with the same pair.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4451040), DRABEDEX.MON.J(4446467), alternativeOption, DRABEDEX.MON.J(4451137), null);
      HNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      XNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(4450505));

      name = DRABEDEX.MON.J(4451170);
      // Starts a run where each entity puts one new method in front of the previous entity's call
      // sequence: QXE then QJE, KNE then QJE, RGE then KNE and QJE, EJE then RGE, KNE and QJE.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4451193), DRABEDEX.MON.J(4451252), defaultOption, DRABEDEX.MON.J(4451375), null);
      QXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      QJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(504583));

      name = DRABEDEX.MON.J(4451404);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4451439), DRABEDEX.MON.J(4451512), defaultOption, DRABEDEX.MON.J(4451633), null);
      KNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      QJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(504583));

      name = DRABEDEX.MON.J(4451660);
      // With two follow-ups, the first string goes by position: J(618748) in the first follow-up
      // and J(4451983) in the second. The second strings stay those each method uses elsewhere.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4451705), DRABEDEX.MON.J(4451790), defaultOption, DRABEDEX.MON.J(4451893), null);
      RGE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      KNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(4451962));
      QJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(4451983), DRABEDEX.MON.J(504583));

      name = DRABEDEX.MON.J(4452026);
      // The longest sequence in the method. Follow-up first strings are J(618748), J(4451983) and
      // J(4452311) in order, and every second string matches the one the same method uses in the
      // blocks above.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4452095), DRABEDEX.MON.J(4451790), defaultOption, DRABEDEX.MON.J(4452208), null);
      EJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      RGE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(1330798));
      KNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(4451983), DRABEDEX.MON.J(4451962));
      QJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(4452311), DRABEDEX.MON.J(504583));

      name = DRABEDEX.MON.J(4452376);
      // The first parameterized entity. It uses the shared parameterList1, and its single call is
      // HJE, which later serves as the first call for two more parameterized entities.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4452405), DRABEDEX.MON.J(4452476), defaultOption, DRABEDEX.MON.J(1219415), parameterList1);
      HJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4452519);
      // Its label, J(4452576), is shared with a later parameterList1 entity. The DXE call is
      // followed by CJE with J(4452781).
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4452576), DRABEDEX.MON.J(4452681), defaultOption, DRABEDEX.MON.J(4452744), parameterList1);
      DXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      CJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(4452781));

      name = DRABEDEX.MON.J(4452794);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4452845), DRABEDEX.MON.J(4452940), defaultOption, DRABEDEX.MON.J(4453007), parameterList1);
      GXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4453036);
      // A plain entity between parameterized ones. Entries are not ordered by object type, so a
      // new entity can go anywhere without regrouping.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4453073), DRABEDEX.MON.J(4453148), defaultOption, null, null);
      XXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4453181);
      // The first use of parameterList2. Like its other user further down, it has null key
      // columns.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4453226), DRABEDEX.MON.J(4453311), defaultOption, null, parameterList2);
      NXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4453344);
      // Same label as the DXE entity above, the same list and option, but different description,
      // key columns and first call.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4452576), DRABEDEX.MON.J(4453389), defaultOption, DRABEDEX.MON.J(4453488), parameterList1);
      SJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(1471576);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4453511), DRABEDEX.MON.J(4453558), defaultOption, null, null);
      PJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4453571);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4453598), DRABEDEX.MON.J(4453665), defaultOption, null, parameterList2);
      UJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4453696);
      // Key columns J(4453821) appear only here, and the single call is AJE.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4453725), DRABEDEX.MON.J(4453792), defaultOption, DRABEDEX.MON.J(4453821), null);
      AJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4453856);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4453883), DRABEDEX.MON.J(4453946), defaultOption, null, null);
      OJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4453981);
      // ZJE is the first call here. The next two entities reuse it as their last follow-up, each
      // with J(3563976).
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4454020), DRABEDEX.MON.J(4454095), defaultOption, DRABEDEX.MON.J(4447366), null);
      ZJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4454134);
      // Same chaining as the QJE run above: TJE then ZJE here, and VJE then TJE and ZJE next. Both
      // share the description J(4454270).
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4454183), DRABEDEX.MON.J(4454270), defaultOption, DRABEDEX.MON.J(4454331), null);
      TJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      ZJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(3563976));

      name = DRABEDEX.MON.J(4454406);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4454479), DRABEDEX.MON.J(4454270), defaultOption, DRABEDEX.MON.J(4454592), null);
      VJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      TJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(1498902));
      // Third follow-up, so the first string is J(4451983), as in the other three-call sequences.
      ZJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(4451983), DRABEDEX.MON.J(3563976));

      name = DRABEDEX.MON.J(4454701);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4454722), DRABEDEX.MON.J(4454777), defaultOption, null, null);
      BJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4454796);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4454819), DRABEDEX.MON.J(4454876), defaultOption, null, null);
      WJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4454899);
      // Uses parameterList1 with null key columns, unlike the other parameterList1 entities except
      // the first.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4454950), DRABEDEX.MON.J(4455047), defaultOption, null, parameterList1);
      IXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4455112);
      // This entity and the next are identical apart from name, label and list: both pass
      // description J(4455226), key columns J(4455241) and HJE. The lists differ only in their
      // first string and boolean.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4455149), DRABEDEX.MON.J(4455226), defaultOption, DRABEDEX.MON.J(4455241), parameterList6);
      HJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4455274);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4455297), DRABEDEX.MON.J(4455226), defaultOption, DRABEDEX.MON.J(4455241), parameterList7);
      HJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4455358);
      // Plain entity with neither key columns nor parameters, whose only call, KNE, is a method
      // used earlier only as a follow-up.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4455379), DRABEDEX.MON.J(4455436), defaultOption, null, null);
      // The same method is also used after the entities registered earlier. Here it is called as
      // the first call after AddJiraEntity, with null and DRABEDEX.IZN.I.
      KNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4455457);
      // VRE is the first call for five entities, both parameterized and plain, so one method is
      // not tied to a single object type.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4455496), DRABEDEX.MON.J(4455579), defaultOption, DRABEDEX.MON.J(4455634), parameterList1);
      VRE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4455653);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4455698), DRABEDEX.MON.J(4455787), defaultOption, DRABEDEX.MON.J(4455848), parameterList1);
      VRE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4455871);
      // A parameterList1 entity with its own first call, YNE, and key columns J(4456064).
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4455916), DRABEDEX.MON.J(4456005), defaultOption, DRABEDEX.MON.J(4456064), parameterList1);
      YNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4456087);
      // This entity and the next both pass alternativeOption, no key columns and ANE as their only
      // call; only the name, label and description differ.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4456130), DRABEDEX.MON.J(4456209), alternativeOption, null, null);
      ANE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4456256);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4456311), DRABEDEX.MON.J(4456404), alternativeOption, null, null);
      ANE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4456487);
      // Another alternativeOption entity with no key columns and a single FNE call.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4456516), DRABEDEX.MON.J(4456581), alternativeOption, null, null);
      FNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4456610);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4456627), DRABEDEX.MON.J(4456680), defaultOption, null, null);
      JNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4456723);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4456736), DRABEDEX.MON.J(4456785), defaultOption, null, null);
      VRE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4456800);
      // Key columns J(4456905) and XJE are used only here.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4456823), DRABEDEX.MON.J(4456880), defaultOption, DRABEDEX.MON.J(4456905), null);
      XJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4456932);
      // NJE is the first call here. The next entity shares the description J(4457038) and follows
      // up with NJE using J(3563976), the same second string as ZJE's follow-ups.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4456967), DRABEDEX.MON.J(4457038), defaultOption, DRABEDEX.MON.J(4457073), null);
      NJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4457114);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4457159), DRABEDEX.MON.J(4457038), defaultOption, DRABEDEX.MON.J(4457242), null);
      DJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
      NJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, DRABEDEX.MON.J(618748), DRABEDEX.MON.J(3563976));

      name = DRABEDEX.MON.J(4457313);
      // Starts three alternativeOption entities with the same description, J(4457435). Each has
      // its own key columns and its own single first call.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4457354), DRABEDEX.MON.J(4457435), alternativeOption, DRABEDEX.MON.J(4457478), null);
      BNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4457519);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4457566), DRABEDEX.MON.J(4457435), alternativeOption, DRABEDEX.MON.J(4457653), null);
      WNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4457700);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4457733), DRABEDEX.MON.J(4457435), alternativeOption, DRABEDEX.MON.J(4457804), null);
      HXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4457843);
      // Key columns J(4447366) again, paired with LXE as the only call.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4457856), DRABEDEX.MON.J(4457903), defaultOption, DRABEDEX.MON.J(4447366), null);
      LXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4212156);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4457916), DRABEDEX.MON.J(4457961), defaultOption, null, null);
      ZNE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4457972);
      // Starts four parameterList3 entities. The third and fourth share the label J(4458580) but
      // differ in description and first call.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4458021), DRABEDEX.MON.J(4458114), defaultOption, null, parameterList3);
      CXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4458183);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4458226), DRABEDEX.MON.J(4458313), defaultOption, null, parameterList3);
      OXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4458388);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4458423), DRABEDEX.MON.J(4458494), defaultOption, null, null);
      PXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4458527);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4458580), DRABEDEX.MON.J(4458677), defaultOption, null, parameterList3);
      ZXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4458750);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4458580), DRABEDEX.MON.J(4458799), defaultOption, null, parameterList3);
      TXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4458866);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4458891), DRABEDEX.MON.J(4458952), defaultOption, null, null);
      UXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4458979);
      // The only entity given parameterList4. It is also one of the few parameterized entities
      // that pass key columns.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4459042), DRABEDEX.MON.J(4459163), defaultOption, DRABEDEX.MON.J(4459224), parameterList4);
      SXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(126500);
      // A plain VRE entity with no key columns. Its description, J(1406936), does not recur
      // elsewhere.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4459249), DRABEDEX.MON.J(1406936), defaultOption, null, null);
      VRE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4459294);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4459317), DRABEDEX.MON.J(4459376), defaultOption, null, null);
      VXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4459393);
      // Key columns J(4447366) with AXE as the only call.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4459412), DRABEDEX.MON.J(4459465), defaultOption, DRABEDEX.MON.J(4447366), null);
      AXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4459498);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4459531), DRABEDEX.MON.J(2135420), defaultOption, null, null);
      LJE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4459600);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4459649), DRABEDEX.MON.J(4459736), defaultOption, null, null);
      EXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4459767);
      // This entity and the next pass alternativeOption, no key columns and YXE as their only
      // call.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4459824), DRABEDEX.MON.J(4459921), alternativeOption, null, null);
      YXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4459976);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4460019), DRABEDEX.MON.J(4460100), alternativeOption, null, null);
      YXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4460165);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4460206), DRABEDEX.MON.J(4460285), alternativeOption, null, null);
      INE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4460356);
      // Starts three consecutive entities that share key columns J(4447366) and defaultOption,
      // each with its own single first call: MXE, FXE and WXE.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4460371), DRABEDEX.MON.J(4460420), defaultOption, DRABEDEX.MON.J(4447366), null);
      MXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4460437);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4460468), DRABEDEX.MON.J(4460535), defaultOption, DRABEDEX.MON.J(4447366), null);
      FXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4460566);
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4460593), DRABEDEX.MON.J(4460656), defaultOption, DRABEDEX.MON.J(4447366), null);
      WXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4460683);
      // The last alternativeOption entity, with no key columns and KXE as its only call.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, plainObjectType, DRABEDEX.MON.J(4460718), DRABEDEX.MON.J(4460775), alternativeOption, null, null);
      KXE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);

      name = DRABEDEX.MON.J(4403253);
      // The last entity, and the only one given parameterList5. VRE is its single call with null
      // and DRABEDEX.IZN.I.
      AddJiraEntity(owner, executionOptions, dataContainerMetadata, catalog, schema, name, parameterizedObjectType, DRABEDEX.MON.J(4403125), DRABEDEX.MON.J(4460798), defaultOption, null, parameterList5);
      VRE(owner, executionOptions, dataContainerMetadata, catalog, schema, name, null, DRABEDEX.IZN.I);
    }

    /// <summary>
    /// Registers a single entity of the data model with the settings shared by all entities of this provider.
    /// </summary>
    private void AddJiraEntity(
      GlobalState owner,
      ExecutionOptions executionOptions,
      DataContainerMetadata dataContainerMetadata,
      string catalog,
      string schema,
      string name,
      string objectType,
      string label,
      string description,
      string option,
      string keyColumns,
      TableFunctionParameterList parameters,
      string extra = null
      )
    {
      // Forwards the caller's values to their positions in AddODataEntity and passes fixed
      // literals everywhere else, including ODataFieldSelectionMethod.NotRequired. Changing any
      // literal here changes every entity registered above. extra is null unless a caller passes
      // it, and only one caller does.
      AddODataEntity(owner, executionOptions, null, dataContainerMetadata, catalog, schema, name, objectType, label, description, null, null, false, option, ODataFieldSelectionMethod.NotRequired, null, null, null, null, null, keyColumns, parameters, null, null, null, true, false, false, false, extra, null, null, null, null, true, true, true);
    }
  }
}
