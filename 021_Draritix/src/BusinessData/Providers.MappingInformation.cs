/*
 * Classifies database columns by name, mapping each column key to a DiscretionType category that
 * other code can look up. A single static dictionary holds all the entries. It is built once, when
 * the class is first used, and nothing in this class writes to it after that. A key is either a
 * bare column name or a table-qualified name of the form table.column. Both forms are compared
 * ordinally and case-insensitively. Every value names one of five private constants rather than a
 * raw number, so the category numbers are kept in one place.
 */
namespace BusinessData
{
  using Draritix.Data;
  using System.Collections.Generic;
  /// <summary>
  /// Internal and static, so it is visible only inside this assembly and holds no per-instance
  /// state. The constants are private, so outside code sees the categories only as values read from
  /// DiscretionByColumn, never by these names.
  /// </summary>
  internal static class ColumnDiscretions {
    /// <summary>
    /// Each constant casts an integer to DiscretionType. A C# enum accepts any value of its
    /// underlying type, so the compiler does not check that the number matches a declared member.
    /// Because these are const, the value is fixed at compile time. Changing the number here moves
    /// every entry that uses the constant to the new category at once. Financial covers bare keys
    /// such as "amount", "balance", "credit" and "debit", plus many table-qualified price, cost,
    /// margin, tax and budget columns.
    /// </summary>
    private const DiscretionType Financial = (DiscretionType)9;
    /// <summary>
    /// Used by a single entry, the bare key "prefix". It therefore matches only a lookup for
    /// exactly that string, in any letter case. A qualified key such as "people.prefix" would not
    /// find it, because the dictionary never splits a key on its dot.
    /// </summary>
    private const DiscretionType PersonName = (DiscretionType)22;
    /// <summary>
    /// Used by the numbered table groups ending in _0 through _5 whose names contain
    /// "dienstverband", and by two single qualified columns, "function" and "job_description", in
    /// their own tables. Every numbered table lists its columns in full. A new suffix therefore
    /// gets no Employment entries until they are added here one by one.
    /// </summary>
    private const DiscretionType Employment = (DiscretionType)43;
    /// <summary>
    /// Used by exactly one entry, the qualified "body" column of a single appointment table. No
    /// bare key maps to this category, so a column named "body" in any other table is not
    /// classified by this dictionary.
    /// </summary>
    private const DiscretionType MessageContent = (DiscretionType)44;
    /// <summary>
    /// Holds the largest group by table. It covers the tables whose names contain "illness" or
    /// "absence", and the numbered groups whose names contain "verzuim". In those groups every
    /// column is listed, including dates, identifiers and description fields, not only the ones
    /// that describe a condition. The effect is that a whole table falls under one category when
    /// each of its columns is looked up by qualified name.
    /// </summary>
    private const DiscretionType Health = (DiscretionType)47;

    /// <summary>
    /// The comparer passed to the constructor makes lookups ordinal and case-insensitive. For
    /// example, "BALANCE" finds the "balance" entry and yields Financial. The entries use index
    /// initializers, which call the indexer setter rather than Add. A repeated key therefore
    /// overwrites the earlier value without an exception, and the last one listed wins. A missing
    /// key makes the indexer throw KeyNotFoundException, while TryGetValue returns false and gives
    /// the default value. A null key throws ArgumentNullException. Exposing the dictionary as
    /// IReadOnlyDictionary gives callers no Add or Remove through this type.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByColumn = new Dictionary<string, DiscretionType>(System.StringComparer.OrdinalIgnoreCase) {
      ["afaspocket_illness_reasons.description"] = Health
      , ["afaspocket_illness_reasons_2.description"] = Health
      , ["afaspocket_illness_status.description"] = Health
      , ["afaspocket_illness_status.end_datetime"] = Health
      , ["afaspocket_illness_status.expected_end_datetime"] = Health
      , ["afaspocket_illness_status.identity"] = Health
      , ["afaspocket_illness_status.start_datetime"] = Health
      , ["amount"] = Financial
      , ["balance"] = Financial
      , ["bi_dossieritems_salesforecast.sfc_omzet_2023"] = Financial
      , ["bi_dossieritems_salesforecast.sfc_omzet_2024_tot_nu"] = Financial
      , ["bi_dossieritems_salesforecast.sfc_verwachte_omzet_2024"] = Financial
      , ["bi_verkoopfactuurregels.vfa_bedrag_regelkorting"] = Financial
      , ["bi_verkoopfactuurregels.vfa_btw"] = Financial
      , ["bi_verkoopfactuurregels.vfa_kostprijs"] = Financial
      , ["bi_verkoopfactuurregels.vfa_marge"] = Financial
      , ["bi_verkoopfactuurregels.vfa_prijs_per_eenheid"] = Financial
      , ["bi_verkoopfactuurregels.vfa_verwachte_omzet_2024"] = Financial
      , ["bi_verkoopofferteregels.vof_btw"] = Financial
      , ["bi_verkoopofferteregels.vof_kostprijs"] = Financial
      , ["bi_verkoopofferteregels.vof_marge"] = Financial
      , ["bi_verkoopofferteregels.vof_prijs_per_eenheid"] = Financial
      , ["bi_verkoopofferteregels.vof_verwachte_omzet_2024"] = Financial
      , ["bi_verkooporderregels.vor_btw"] = Financial
      , ["bi_verkooporderregels.vor_kostprijs"] = Financial
      , ["bi_verkooporderregels.vor_marge"] = Financial
      , ["bi_verkooporderregels.vor_prijs_per_eenheid"] = Financial
      , ["bi_verkooporderregels.vor_verwachte_omzet_2024"] = Financial
      , ["caseware_ledgerbalances.budget"] = Financial
      , ["caseware_ledgerbalances.credit_periodesaldo"] = Financial
      , ["caseware_ledgerbalances.saldo"] = Financial
      , ["caseware_transactions.bedrag_credit"] = Financial
      , ["caseware_transactions.bedrag_debet"] = Financial
      , ["cost_fte"] = Financial
      , ["credit"] = Financial
      , ["debit"] = Financial
      , ["discount"] = Financial
      , ["employee_amount"] = Financial
      , ["knappointment.body"] = MessageContent
      , ["knappointment_knappointmentlines.paid"] = Financial
      , ["medisoft_dienstverband_3_50_0.aantal_uren_per_week"] = Employment
      , ["medisoft_dienstverband_3_50_0.begindatum"] = Employment
      , ["medisoft_dienstverband_3_50_0.begindatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_0.begindatum_contract"] = Employment
      , ["medisoft_dienstverband_3_50_0.e_mail_prive"] = Employment
      , ["medisoft_dienstverband_3_50_0.e_mail_werk"] = Employment
      , ["medisoft_dienstverband_3_50_0.einddatum"] = Employment
      , ["medisoft_dienstverband_3_50_0.einddatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_0.medewerker"] = Employment
      , ["medisoft_dienstverband_3_50_0.mobiel_prive"] = Employment
      , ["medisoft_dienstverband_3_50_0.omschrijving_2"] = Employment
      , ["medisoft_dienstverband_3_50_0.omschrijving_2_2"] = Employment
      , ["medisoft_dienstverband_3_50_0.organisatorische_eenheid"] = Employment
      , ["medisoft_dienstverband_3_50_0.parttime_"] = Employment
      , ["medisoft_dienstverband_3_50_0.telefoonnr_prive"] = Employment
      , ["medisoft_dienstverband_3_50_0.telefoonnr_werk"] = Employment
      , ["medisoft_dienstverband_3_50_0.volgnummer_dienstverband_2"] = Employment
      , ["medisoft_dienstverband_3_50_0.volgnummer_organisatorische_eenheid_functie"] = Employment
      , ["medisoft_dienstverband_3_50_0.voorvoegsel"] = Employment
      , ["medisoft_dienstverband_3_50_0.werkgever"] = Employment
      , ["medisoft_dienstverband_3_50_1.aantal_uren_per_week"] = Employment
      , ["medisoft_dienstverband_3_50_1.begindatum"] = Employment
      , ["medisoft_dienstverband_3_50_1.begindatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_1.begindatum_contract"] = Employment
      , ["medisoft_dienstverband_3_50_1.e_mail_prive"] = Employment
      , ["medisoft_dienstverband_3_50_1.e_mail_werk"] = Employment
      , ["medisoft_dienstverband_3_50_1.einddatum"] = Employment
      , ["medisoft_dienstverband_3_50_1.einddatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_1.medewerker"] = Employment
      , ["medisoft_dienstverband_3_50_1.mobiel_prive"] = Employment
      , ["medisoft_dienstverband_3_50_1.omschrijving_2"] = Employment
      , ["medisoft_dienstverband_3_50_1.omschrijving_2_2"] = Employment
      , ["medisoft_dienstverband_3_50_1.organisatorische_eenheid"] = Employment
      , ["medisoft_dienstverband_3_50_1.parttime_"] = Employment
      , ["medisoft_dienstverband_3_50_1.telefoonnr_prive"] = Employment
      , ["medisoft_dienstverband_3_50_1.telefoonnr_werk"] = Employment
      , ["medisoft_dienstverband_3_50_1.volgnummer_dienstverband"] = Employment
      , ["medisoft_dienstverband_3_50_1.volgnummer_organisatorische_eenheid_functie"] = Employment
      , ["medisoft_dienstverband_3_50_1.voorvoegsel"] = Employment
      , ["medisoft_dienstverband_3_50_1.werkgever"] = Employment
      , ["medisoft_dienstverband_3_50_2.aantal_uren_per_week"] = Employment
      , ["medisoft_dienstverband_3_50_2.begindatum"] = Employment
      , ["medisoft_dienstverband_3_50_2.begindatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_2.begindatum_contract"] = Employment
      , ["medisoft_dienstverband_3_50_2.e_mail_prive"] = Employment
      , ["medisoft_dienstverband_3_50_2.e_mail_werk"] = Employment
      , ["medisoft_dienstverband_3_50_2.einddatum"] = Employment
      , ["medisoft_dienstverband_3_50_2.einddatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_2.medewerker"] = Employment
      , ["medisoft_dienstverband_3_50_2.mobiel_prive"] = Employment
      , ["medisoft_dienstverband_3_50_2.omschrijving_2"] = Employment
      , ["medisoft_dienstverband_3_50_2.omschrijving_2_2"] = Employment
      , ["medisoft_dienstverband_3_50_2.organisatorische_eenheid"] = Employment
      , ["medisoft_dienstverband_3_50_2.parttime_"] = Employment
      , ["medisoft_dienstverband_3_50_2.telefoonnr_prive"] = Employment
      , ["medisoft_dienstverband_3_50_2.telefoonnr_werk"] = Employment
      , ["medisoft_dienstverband_3_50_2.volgnummer_dienstverband"] = Employment
      , ["medisoft_dienstverband_3_50_2.volgnummer_organisatorische_eenheid_functie"] = Employment
      , ["medisoft_dienstverband_3_50_2.voorvoegsel"] = Employment
      , ["medisoft_dienstverband_3_50_2.werkgever"] = Employment
      , ["medisoft_dienstverband_3_50_3.aantal_uren_per_week"] = Employment
      , ["medisoft_dienstverband_3_50_3.begindatum"] = Employment
      , ["medisoft_dienstverband_3_50_3.begindatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_3.begindatum_contract"] = Employment
      , ["medisoft_dienstverband_3_50_3.e_mail_prive"] = Employment
      , ["medisoft_dienstverband_3_50_3.e_mail_werk"] = Employment
      , ["medisoft_dienstverband_3_50_3.einddatum"] = Employment
      , ["medisoft_dienstverband_3_50_3.einddatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_3.medewerker"] = Employment
      , ["medisoft_dienstverband_3_50_3.mobiel_prive"] = Employment
      , ["medisoft_dienstverband_3_50_3.omschrijving_2"] = Employment
      , ["medisoft_dienstverband_3_50_3.omschrijving_2_2"] = Employment
      , ["medisoft_dienstverband_3_50_3.organisatorische_eenheid"] = Employment
      , ["medisoft_dienstverband_3_50_3.parttime_"] = Employment
      , ["medisoft_dienstverband_3_50_3.telefoonnr_prive"] = Employment
      , ["medisoft_dienstverband_3_50_3.telefoonnr_werk"] = Employment
      , ["medisoft_dienstverband_3_50_3.volgnummer_dienstverband"] = Employment
      , ["medisoft_dienstverband_3_50_3.volgnummer_organisatorische_eenheid_functie"] = Employment
      , ["medisoft_dienstverband_3_50_3.voorvoegsel"] = Employment
      , ["medisoft_dienstverband_3_50_3.werkgever"] = Employment
      , ["medisoft_dienstverband_3_50_4.aantal_uren_per_week"] = Employment
      , ["medisoft_dienstverband_3_50_4.begindatum"] = Employment
      , ["medisoft_dienstverband_3_50_4.begindatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_4.begindatum_contract"] = Employment
      , ["medisoft_dienstverband_3_50_4.e_mail_prive"] = Employment
      , ["medisoft_dienstverband_3_50_4.e_mail_werk"] = Employment
      , ["medisoft_dienstverband_3_50_4.einddatum"] = Employment
      , ["medisoft_dienstverband_3_50_4.einddatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_4.medewerker"] = Employment
      , ["medisoft_dienstverband_3_50_4.mobiel_prive"] = Employment
      , ["medisoft_dienstverband_3_50_4.omschrijving_2"] = Employment
      , ["medisoft_dienstverband_3_50_4.omschrijving_2_2"] = Employment
      , ["medisoft_dienstverband_3_50_4.organisatorische_eenheid"] = Employment
      , ["medisoft_dienstverband_3_50_4.parttime_"] = Employment
      , ["medisoft_dienstverband_3_50_4.telefoonnr_prive"] = Employment
      , ["medisoft_dienstverband_3_50_4.telefoonnr_werk"] = Employment
      , ["medisoft_dienstverband_3_50_4.volgnummer_dienstverband"] = Employment
      , ["medisoft_dienstverband_3_50_4.volgnummer_organisatorische_eenheid_functie"] = Employment
      , ["medisoft_dienstverband_3_50_4.voorvoegsel"] = Employment
      , ["medisoft_dienstverband_3_50_4.werkgever"] = Employment
      , ["medisoft_dienstverband_3_50_5.aantal_uren_per_week"] = Employment
      , ["medisoft_dienstverband_3_50_5.begindatum"] = Employment
      , ["medisoft_dienstverband_3_50_5.begindatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_5.begindatum_contract"] = Employment
      , ["medisoft_dienstverband_3_50_5.e_mail_prive"] = Employment
      , ["medisoft_dienstverband_3_50_5.e_mail_werk"] = Employment
      , ["medisoft_dienstverband_3_50_5.einddatum"] = Employment
      , ["medisoft_dienstverband_3_50_5.einddatum_2"] = Employment
      , ["medisoft_dienstverband_3_50_5.medewerker"] = Employment
      , ["medisoft_dienstverband_3_50_5.mobiel_prive"] = Employment
      , ["medisoft_dienstverband_3_50_5.omschrijving_2"] = Employment
      , ["medisoft_dienstverband_3_50_5.omschrijving_2_2"] = Employment
      , ["medisoft_dienstverband_3_50_5.organisatorische_eenheid"] = Employment
      , ["medisoft_dienstverband_3_50_5.parttime_"] = Employment
      , ["medisoft_dienstverband_3_50_5.telefoonnr_prive"] = Employment
      , ["medisoft_dienstverband_3_50_5.telefoonnr_werk"] = Employment
      , ["medisoft_dienstverband_3_50_5.volgnummer_dienstverband"] = Employment
      , ["medisoft_dienstverband_3_50_5.volgnummer_organisatorische_eenheid_functie"] = Employment
      , ["medisoft_dienstverband_3_50_5.voorvoegsel"] = Employment
      , ["medisoft_dienstverband_3_50_5.werkgever"] = Employment
      , ["medisoft_verzuim_3_50_0.begindatum_3"] = Health
      , ["medisoft_verzuim_3_50_0.begindatum_4"] = Health
      , ["medisoft_verzuim_3_50_0.begindatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_0.c_aanwezigheid"] = Health
      , ["medisoft_verzuim_3_50_0.datum_tijd"] = Health
      , ["medisoft_verzuim_3_50_0.einddatum"] = Health
      , ["medisoft_verzuim_3_50_0.einddatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_0.koppeling_organisatorische_eenheid_functie"] = Health
      , ["medisoft_verzuim_3_50_0.medewerker"] = Health
      , ["medisoft_verzuim_3_50_0.naam_werkgever"] = Health
      , ["medisoft_verzuim_3_50_0.omschrijving"] = Health
      , ["medisoft_verzuim_3_50_0.organisatorische_eenheid"] = Health
      , ["medisoft_verzuim_3_50_0.volgnummer_dienstverband"] = Health
      , ["medisoft_verzuim_3_50_0.werkgever"] = Health
      , ["medisoft_verzuim_3_50_1.begindatum_3"] = Health
      , ["medisoft_verzuim_3_50_1.begindatum_4"] = Health
      , ["medisoft_verzuim_3_50_1.begindatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_1.c_aanwezigheid"] = Health
      , ["medisoft_verzuim_3_50_1.datum_tijd"] = Health
      , ["medisoft_verzuim_3_50_1.einddatum"] = Health
      , ["medisoft_verzuim_3_50_1.einddatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_1.koppeling_organisatorische_eenheid_functie"] = Health
      , ["medisoft_verzuim_3_50_1.medewerker"] = Health
      , ["medisoft_verzuim_3_50_1.naam_werkgever"] = Health
      , ["medisoft_verzuim_3_50_1.omschrijving"] = Health
      , ["medisoft_verzuim_3_50_1.organisatorische_eenheid"] = Health
      , ["medisoft_verzuim_3_50_1.volgnummer_dienstverband"] = Health
      , ["medisoft_verzuim_3_50_1.werkgever"] = Health
      , ["medisoft_verzuim_3_50_2.begindatum_3"] = Health
      , ["medisoft_verzuim_3_50_2.begindatum_4"] = Health
      , ["medisoft_verzuim_3_50_2.begindatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_2.c_aanwezigheid"] = Health
      , ["medisoft_verzuim_3_50_2.datum_tijd"] = Health
      , ["medisoft_verzuim_3_50_2.einddatum"] = Health
      , ["medisoft_verzuim_3_50_2.einddatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_2.koppeling_organisatorische_eenheid_functie"] = Health
      , ["medisoft_verzuim_3_50_2.medewerker"] = Health
      , ["medisoft_verzuim_3_50_2.naam_werkgever"] = Health
      , ["medisoft_verzuim_3_50_2.omschrijving"] = Health
      , ["medisoft_verzuim_3_50_2.organisatorische_eenheid"] = Health
      , ["medisoft_verzuim_3_50_2.volgnummer_dienstverband"] = Health
      , ["medisoft_verzuim_3_50_2.werkgever"] = Health
      , ["medisoft_verzuim_3_50_3.begindatum_3"] = Health
      , ["medisoft_verzuim_3_50_3.begindatum_4"] = Health
      , ["medisoft_verzuim_3_50_3.begindatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_3.c_aanwezigheid"] = Health
      , ["medisoft_verzuim_3_50_3.datum_tijd"] = Health
      , ["medisoft_verzuim_3_50_3.einddatum"] = Health
      , ["medisoft_verzuim_3_50_3.einddatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_3.koppeling_organisatorische_eenheid_functie"] = Health
      , ["medisoft_verzuim_3_50_3.medewerker"] = Health
      , ["medisoft_verzuim_3_50_3.naam_werkgever"] = Health
      , ["medisoft_verzuim_3_50_3.omschrijving"] = Health
      , ["medisoft_verzuim_3_50_3.organisatorische_eenheid"] = Health
      , ["medisoft_verzuim_3_50_3.volgnummer_dienstverband"] = Health
      , ["medisoft_verzuim_3_50_3.werkgever"] = Health
      , ["medisoft_verzuim_3_50_4.begindatum_3"] = Health
      , ["medisoft_verzuim_3_50_4.begindatum_4"] = Health
      , ["medisoft_verzuim_3_50_4.begindatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_4.c_aanwezigheid"] = Health
      , ["medisoft_verzuim_3_50_4.datum_tijd"] = Health
      , ["medisoft_verzuim_3_50_4.einddatum"] = Health
      , ["medisoft_verzuim_3_50_4.einddatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_4.koppeling_organisatorische_eenheid_functie"] = Health
      , ["medisoft_verzuim_3_50_4.medewerker"] = Health
      , ["medisoft_verzuim_3_50_4.naam_werkgever"] = Health
      , ["medisoft_verzuim_3_50_4.omschrijving"] = Health
      , ["medisoft_verzuim_3_50_4.organisatorische_eenheid"] = Health
      , ["medisoft_verzuim_3_50_4.volgnummer_dienstverband"] = Health
      , ["medisoft_verzuim_3_50_4.werkgever"] = Health
      , ["medisoft_verzuim_3_50_5.begindatum_3"] = Health
      , ["medisoft_verzuim_3_50_5.begindatum_4"] = Health
      , ["medisoft_verzuim_3_50_5.begindatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_5.c_aanwezigheid"] = Health
      , ["medisoft_verzuim_3_50_5.datum_tijd"] = Health
      , ["medisoft_verzuim_3_50_5.einddatum"] = Health
      , ["medisoft_verzuim_3_50_5.einddatum_tijd"] = Health
      , ["medisoft_verzuim_3_50_5.koppeling_organisatorische_eenheid_functie"] = Health
      , ["medisoft_verzuim_3_50_5.medewerker"] = Health
      , ["medisoft_verzuim_3_50_5.naam_werkgever"] = Health
      , ["medisoft_verzuim_3_50_5.omschrijving"] = Health
      , ["medisoft_verzuim_3_50_5.organisatorische_eenheid"] = Health
      , ["medisoft_verzuim_3_50_5.volgnummer_dienstverband"] = Health
      , ["medisoft_verzuim_3_50_5.werkgever"] = Health
      , ["prefix"] = PersonName
      , ["profit_balance_allocated.budget"] = Financial
      , ["profit_employees_basic.function"] = Employment
      , ["profit_illness.absenceid"] = Health
      , ["profit_illness.absencetypedesc"] = Health
      , ["profit_illness.absencetypeid"] = Health
      , ["profit_illness.actionid"] = Health
      , ["profit_illness.addnumber"] = Health
      , ["profit_illness.applyqualifyingdays"] = Health
      , ["profit_illness.continuous"] = Health
      , ["profit_illness.dvid"] = Health
      , ["profit_illness.employeeid"] = Health
      , ["profit_illness.employerid"] = Health
      , ["profit_illness.enddate"] = Health
      , ["profit_illness.exenddate"] = Health
      , ["profit_illness.firstday"] = Health
      , ["profit_illness.hourweekpresent"] = Health
      , ["profit_illness.hourweekpresenttherapy"] = Health
      , ["profit_illness.modifieddate"] = Health
      , ["profit_illness.nostatistic"] = Health
      , ["profit_illness.presence"] = Health
      , ["profit_illness.presencetherapy"] = Health
      , ["profit_illness.presentlastday"] = Health
      , ["profit_illness.reasondesc"] = Health
      , ["profit_illness.reasonend"] = Health
      , ["profit_illness.reasonid"] = Health
      , ["profit_illness.recoveredcode"] = Health
      , ["profit_illness.reportdate"] = Health
      , ["profit_illness.reportenddate"] = Health
      , ["profit_illness.startdate"] = Health
      , ["profit_illness.typeworkresumption"] = Health
      , ["profit_illness.typeworkresumptiondesc"] = Health
      , ["profit_illness.vangnet"] = Health
      , ["profit_illness.wao"] = Health
      , ["profit_period_balance.budget"] = Financial
      , ["profit_salesorders.gross"] = Financial
      , ["profit_salesorders.vat"] = Financial
      , ["vplan_absence.afas_created_at"] = Health
      , ["vplan_absence.afas_updated_at"] = Health
      , ["vplan_absence.employee"] = Health
      , ["vplan_absence.end"] = Health
      , ["vplan_absence.expected_end"] = Health
      , ["vplan_absence.start"] = Health
      , ["vplan_employee.job_description"] = Employment
    };
  }
}
