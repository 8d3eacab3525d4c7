/*
 * Supplies two Easyflex-specific overrides that shape how the SOAP base provider reads XML
 * responses. The first is a table of nested lists, each path running from soap11:Envelope down to
 * a dws:item child, that each result table must skip. The second is a column name mapping list
 * that puts one wildcard element mapping, handled by MapXmlColumnName, in front of the base
 * provider's own mappings. Neither override keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Web;
using System.Xml.Schema;
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;

namespace Draritix.Data.Providers.Easyflex;

 ///<summary>
 ///Optimized SOAP provider for Easyflex.
 ///</summary>
public partial class EasyflexProvider : Draritix.Data.Providers.Soap.SoapProvider
{
  /// <summary>
  /// Pairs each table name with a nested list inside its SOAP result that the reader must not
  /// descend into. The entries follow one fixed scheme per result element. The parent table (for
  /// example Profielschetsen, Aanvragen or Bedrijfsgegevens) skips every nested list under
  /// dws:item. Each child table skips every sibling list except its own. Its own list never appears
  /// among its entries. The table names are plain strings, so nothing checks them against the
  /// tables at compile time, and renaming a table means renaming its entries here by hand.
  /// </summary>
  protected override IgnoreRuleForType[] XmlPathsNotToBeDescended
  {
    // Builds a new array on every read. Changing the returned array has no effect on later reads,
    // and each access allocates the whole set again.
    get
    {
      // Worked case for the aanvragen result, which has six nested lists: the parent
      // DataService.Relatie.Aanvragen has six entries, one per list. Each of the six child tables
      // has five, for example AanvraagPlanningen skips every list but rl_aanvragen_planning.
      // Adding a seventh list to that result therefore means adding it to the parent and to all
      // six existing children, and giving the new child entries for those six siblings. Each path
      // ends with "/" like the others.
      return new IgnoreRuleForType[]
      {
        new IgnoreRuleForType("DataService.Flexwerker.ProfielschetsVaardigheden", "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item/dws:fw_profiel_functies/"),
        new IgnoreRuleForType("DataService.Flexwerker.ProfielschetsVaardigheden", "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item/dws:fw_profiel_eigenschappen/"),
        new IgnoreRuleForType("DataService.Flexwerker.ProfielschetsEigenschappen", "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item/dws:fw_profiel_functies/"),
        new IgnoreRuleForType("DataService.Flexwerker.ProfielschetsEigenschappen", "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item/dws:fw_profiel_vaardigheden/"),
        new IgnoreRuleForType("DataService.Flexwerker.ProfielschetsFuncties", "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item/dws:fw_profiel_eigenschappen/"),
        new IgnoreRuleForType("DataService.Flexwerker.ProfielschetsFuncties", "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item/dws:fw_profiel_vaardigheden/"),
        new IgnoreRuleForType("DataService.Flexwerker.Profielschetsen", "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item/dws:fw_profiel_functies/"),
        new IgnoreRuleForType("DataService.Flexwerker.Profielschetsen", "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item/dws:fw_profiel_eigenschappen/"),
        new IgnoreRuleForType("DataService.Flexwerker.Profielschetsen", "/soap11:Envelope/soap11:Body/dws:ds_fw_profielschets_result/dws:fields/dws:item/dws:fw_profiel_vaardigheden/"),
        new IgnoreRuleForType("DataService.Flexwerker.Sollicitaties", "/soap11:Envelope/soap11:Body/dws:ds_rf_sollicitaties_result/dws:fields/dws:item/dws:rf_sollicitaties_memorubrieken/"),
        new IgnoreRuleForType("DataService.Flexwerker.Persoonsgegevens", "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item/dws:fw_persoonsgegevens_all_businessunits/"),
        new IgnoreRuleForType("DataService.Flexwerker.Persoonsgegevens", "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item/dws:fw_persoonsgegevens_all_memorubrieken/"),
        new IgnoreRuleForType("DataService.Flexwerker.Persoonsgegevens", "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item/dws:fw_persoonsgegevens_all_communicatie/"),
        new IgnoreRuleForType("DataService.Flexwerker.PersoonsgegevenBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item/dws:fw_persoonsgegevens_all_memorubrieken/"),
        new IgnoreRuleForType("DataService.Flexwerker.PersoonsgegevenBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item/dws:fw_persoonsgegevens_all_communicatie/"),
        new IgnoreRuleForType("DataService.Flexwerker.PersoonsgegevenMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item/dws:fw_persoonsgegevens_all_businessunits/"),
        new IgnoreRuleForType("DataService.Flexwerker.PersoonsgegevenMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item/dws:fw_persoonsgegevens_all_communicatie/"),
        new IgnoreRuleForType("DataService.Flexwerker.PersoonsgegevenCommunicaties", "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item/dws:fw_persoonsgegevens_all_businessunits/"),
        new IgnoreRuleForType("DataService.Flexwerker.PersoonsgegevenCommunicaties", "/soap11:Envelope/soap11:Body/dws:ds_fw_persoonsgegevens_all_result/dws:fields/dws:item/dws:fw_persoonsgegevens_all_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.Plaatsingen", "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsingen_result/dws:fields/dws:item/dws:rl_plaatsingen_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.Plaatsingen", "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsingen_result/dws:fields/dws:item/dws:rl_plaatsingen_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.PlaatsingBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsingen_result/dws:fields/dws:item/dws:rl_plaatsingen_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.PlaatsingMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_plaatsingen_result/dws:fields/dws:item/dws:rl_plaatsingen_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.Aanvragen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.Aanvragen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.Aanvragen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_opleiding/"),
        new IgnoreRuleForType("DataService.Relatie.Aanvragen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_functie/"),
        new IgnoreRuleForType("DataService.Relatie.Aanvragen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_vaardigheden/"),
        new IgnoreRuleForType("DataService.Relatie.Aanvragen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_planning/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_opleiding/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_functie/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_vaardigheden/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_planning/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_opleiding/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_functie/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_vaardigheden/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_planning/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagOpleidingseisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagOpleidingseisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagOpleidingseisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_functie/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagOpleidingseisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_vaardigheden/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagOpleidingseisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_planning/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagFunctieEisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagFunctieEisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagFunctieEisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_opleiding/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagFunctieEisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_vaardigheden/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagFunctieEisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_planning/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagVaardigheidseisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagVaardigheidseisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagVaardigheidseisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_opleiding/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagVaardigheidseisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_functie/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagVaardigheidseisen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_planning/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagPlanningen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagPlanningen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagPlanningen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_opleiding/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagPlanningen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_functie/"),
        new IgnoreRuleForType("DataService.Relatie.AanvraagPlanningen", "/soap11:Envelope/soap11:Body/dws:ds_rl_aanvragen_result/dws:fields/dws:item/dws:rl_aanvragen_func_eis_vaardigheden/"),
        new IgnoreRuleForType("DataService.Relatie.Bedrijfsgegevens", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_communicatie/"),
        new IgnoreRuleForType("DataService.Relatie.Bedrijfsgegevens", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.Bedrijfsgegevens", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_specialismen/"),
        new IgnoreRuleForType("DataService.Relatie.Bedrijfsgegevens", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.Bedrijfsgegevens", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_cao/"),
        new IgnoreRuleForType("DataService.Relatie.Bedrijfsgegevens", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_accorderen_decl/"),
        new IgnoreRuleForType("DataService.Relatie.Bedrijfsgegevens", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_samenwerking/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCommunicaties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCommunicaties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_specialismen/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCommunicaties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCommunicaties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_cao/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCommunicaties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_accorderen_decl/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCommunicaties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_samenwerking/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_communicatie/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_specialismen/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_cao/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_accorderen_decl/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenBusinessUnits", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_samenwerking/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSpecialismen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_communicatie/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSpecialismen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSpecialismen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSpecialismen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_cao/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSpecialismen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_accorderen_decl/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSpecialismen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_samenwerking/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_communicatie/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_specialismen/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_cao/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_accorderen_decl/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenMemoRubrieken", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_samenwerking/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCaos", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_communicatie/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCaos", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCaos", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_specialismen/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCaos", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCaos", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_accorderen_decl/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenCaos", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_samenwerking/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenAccorderingsOpties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_communicatie/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenAccorderingsOpties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenAccorderingsOpties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_specialismen/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenAccorderingsOpties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenAccorderingsOpties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_cao/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenAccorderingsOpties", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_samenwerking/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSamenwerkingen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_communicatie/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSamenwerkingen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_businessunits/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSamenwerkingen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_specialismen/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSamenwerkingen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_memorubrieken/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSamenwerkingen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_cao/"),
        new IgnoreRuleForType("DataService.Relatie.BedrijfsgegevenSamenwerkingen", "/soap11:Envelope/soap11:Body/dws:ds_rl_bedrijfsgegevens_result/dws:fields/dws:item/dws:rl_bedrijfsgegevens_accorderen_decl/"),
      };
    }
  } // XmlPathsNotToBeDescended

  /// <summary>
  /// Returns the provider's column name mappings with one extra entry placed ahead of those of the
  /// base provider. That entry matches every XML element, whatever its name ("*" in both name
  /// positions), and routes it through MapXmlColumnName. defaultName and defaultAttributeName are
  /// only handed on to the base; the wildcard entry does not use them.
  /// </summary>
  protected override List<XmlColumnNameMapping> CreateXmlColumnNameMappings(GlobalState owner, ExecutionOptions executionOptions, String defaultName, String defaultAttributeName)
  {
    // The wildcard element mapping goes into the list first. Entries added afterwards can only
    // come after it, so it always precedes every base mapping in the returned list. Its type code
    // is XmlTypeCode.Element, so attributes are left to the base mappings.
    List<XmlColumnNameMapping> lrResult = new List<XmlColumnNameMapping>
                                          {
                                            new XmlColumnNameMapping(owner, executionOptions, "*", XmlTypeCode.Element, "*", MapXmlColumnName)
                                          };

    // AddRange copies the base entries onto the end of this new list. The list the base returns is
    // not handed out itself. AddRange throws ArgumentNullException on null, so the base must
    // return a list; an empty one leaves the result with only the wildcard entry.
    lrResult.AddRange(base.CreateXmlColumnNameMappings(owner, executionOptions, defaultName, defaultAttributeName));

    // Each call returns a newly built list, so callers may change it without affecting later
    // calls.
    return lrResult;
  }
}
