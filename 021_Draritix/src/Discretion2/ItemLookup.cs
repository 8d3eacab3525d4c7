/*
 * Runs a free-text search across tasks, projects, menu functions, users and suppliers, and returns
 * the hits as one ranked result set. Directives for a row limit, a wanted kind and synonyms are
 * first cut out of the search text, and the rest is lowercased into the token string. Each kind is
 * read from its own source, filtered through Matches, and turned into a SearchItem with its own
 * weight and explanation. Every kind goes through Register, which gets the same shared dictionary
 * and list. The list is then sorted by weight and label, and rows are written until the limit is
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;

namespace Discretion2
{
    internal static partial class ItemLookup
    {
        private const string RefPrefix = "bubs";

        [DummyReplicaTableAction("BubsFind")]
        internal static ResultSet AddItem(DummyReplicaContext context, ParameterList parameters)
        {
            // The search text is parameter "1"; if the conversion yields null, the text becomes
            // empty, so the directive matching below never sees null.
            string searchText = DataBasicUtility.ConvertToString(
                        context.Owner,
                        context.ExecutionOptions,
                        parameters?.GetValueOrDefault(
                            context.Owner,
                            context.ExecutionOptions,
                            "1"))
                    ?? string.Empty;
            // Row cap used when the text carries no limit directive.
            int maxRows = 250;

            // Stays null unless a type directive is found; it is handed to IsWanted before each of
            // the five sections.
            string? typeWanted = null;

            // The directives are stripped in sequence, each from the text left by the previous
            // one, and Regex.Match removes only the first occurrence of each.
            var marTotal = LimitPattern.Match(searchText);
            if (marTotal.Success)
            {
                // Group 2 holds the limit value, parsed with the invariant culture so the result
                // does not depend on the server locale.
                maxRows = int.Parse(marTotal.Groups[2].Value, CultureInfo.InvariantCulture);
                searchText = searchText.Remove(marTotal.Index, marTotal.Length);
            }

            var marType = TypePattern.Match(searchText);
            if (marType.Success)
            {
                // Uppercased so it can be compared with the kind codes "TAK", "PJT", "FTE", "GBR"
                // and "LVR" given to IsWanted.
                typeWanted = marType.Groups[2].Value.ToUpperInvariant();
                searchText = searchText.Remove(marType.Index, marType.Length);
            }

            var marSyn = SynonymPattern.Match(searchText);
            if (marSyn.Success)
            {
                // The synonym directive is only removed from the text; its captured value is not
                // used further in this method.
                searchText = searchText.Remove(marSyn.Index, marSyn.Length);
            }

            // Computed once; every Matches call below receives this same trimmed, lowercased
            // string.
            var tokens = searchText.Trim().ToLowerInvariant();

            // The column order here fixes the meaning of the positional values that context.Add
            // receives at the end.
            var rs = context.NewResultSet(
                new[]
                {
                    ("ref_prefix", "string"),
                    ("ref_table", "string"),
                    ("ref_key", "decimal"),
                    ("ref_nk", "string"),
                    ("label", "string"),
                    ("mde_code", "string"),
                    ("fte_code", "string"),
                    ("mle_code", "string"),
                    ("weight", "decimal"),
                    ("explanation", "string"),
                    ("picture_url", "string"),
                    ("picture_blob", "string"),
                    ("active_flag", "boolean"),
                });

            // Both collections are handed to Register for every kind, so entries accumulate across
            // all sections; only ordered is read when the rows are written.
            Dictionary<string, SearchItem> found = new Dictionary<string, SearchItem>(StringComparer.Ordinal);
            List<SearchItem> ordered = new List<SearchItem>();

            // Taken
            if (IsWanted("TAK", typeWanted))
            {
                foreach (var dr in context.Rows(
                    "bubs_taken_v"))
                {
                    // Rows without a numeric id are skipped, because the id becomes the item's key
                    // value.
                    var nTakId = dr.Number("tak_id");
                    if (!nTakId.HasValue)
                    {
                        continue;
                    }

                    var takeId = nTakId.Value;
                    var takeCode = dr.Text("tak_code");
                    var takeDescription = dr.Text("tak_omschrijving");
                    var takeReference1 = dr.Text("tak_referentie_klant");
                    var takeReference2 = dr.Text("tak_referentie_leverancier");

                    // A task qualifies if the tokens match its code, description or either
                    // reference.
                    if (!Matches(
                        tokens,
                        new[]
                        {
                            takeCode,
                            takeDescription ,
                            takeReference1,
                            takeReference2,
                        }))
                    {
                        continue;
                    }

                    // A task counts as active while its status does not carry the end flag.
                    var flagActive = !dr.Flag("tss_eind_status_vlag");

                    // The first pair is a translated caption followed by the raw value; the later
                    // entries go through Labeled, and the project name gets an empty caption.
                    var explanation = new[]
                    {
                        context.Translate("{res:bubs_process_category}{res:fenladex_colon_as_separator} "),
                        dr.Text("tce_label"),

                        Labeled(
                            string.Empty,
                            dr.Text("pjt_volledige_naam")),

                        Labeled(
                            context.Translate("{res:bubs_process_owner}{res:fenladex_colon_as_separator} "),
                            dr.Text("gbr_naam")),

                        Labeled(
                            context.Translate("{res:bubs_task_status}{res:fenladex_colon_as_separator} "),
                            dr.Text("tss_label")),
                    };

                    // An active task weighs 10.01 + 50 = 60.01 and an inactive one 10.01, so tasks
                    // rank below every user (70.03) and function (90).
                    Register(
                        new SearchItem()
                        {
                            Kind2 = "TAK",
                            Id = takeId,
                            NaturalKey = dr.Text("tak_label"),
                            Label = dr.Text("tak_label"),
                            SourceTable = "bubs_tak",
                            Explanation = Combine(explanation),
                            PictureUrl = dr.Text("tak_groep_ikoon_url_ult") ?? "i/no-process-image.png",
                            Weight = 10.01M + (flagActive ? 50 : 0),
                            IsActive = flagActive,
                        },
                        found, ordered);
                }
            }

            // Project
            if (IsWanted("PJT", typeWanted))
            {
                foreach (var dr in context.Rows(
                    "bubs_projecten_v"))
                {
                    // Projects without an id are skipped, as with tasks.
                    var nPrjId = dr.Number("pjt_id");
                    if (!nPrjId.HasValue)
                    {
                        continue;
                    }

                    var prjId = nPrjId.Value;
                    var prjCode = dr.Text("pjt_volledige_naam");
                    // Projects are matched on their full name only.
                    if (!Matches(
                        tokens,
                        new[] { prjCode }))
                    {
                        continue;
                    }

                    // Active means the closed flag is not set.
                    var flagActive = !dr.Flag("pjt_afgesloten_vlag");

                    var explanation = new[]
                    {
                        context.Translate("{res:bubs_project_cluster}{res:fenladex_colon_as_separator} "),
                        dr.Text("pgp_label"),

                        Labeled(
                            context.Translate("{res:bubs_project_developer}{res:fenladex_colon_as_separator} "),
                            dr.Text("gbr_por_naam")),

                        Labeled(
                            context.Translate("{res:bubs_project_phase}{res:fenladex_colon_as_separator} "),
                            dr.Text("pss_label")),
                    };

                    // The picture falls back from the project logo to the other logo, then the
                    // group icon, then a fixed placeholder. An active project weighs 100.02 and
                    // outranks functions (90), while a closed one weighs 50.02 and sits below
                    // users.
                    Register(
                        new SearchItem()
                        {
                            Kind2 = "PJT",
                            Id = prjId,
                            NaturalKey = dr.Text("pjt_nk"),
                            Label = dr.Text("pjt_volledige_naam"),
                            SourceTable = "bubs_pjt",
                            Explanation = Combine(explanation),
                            PictureUrl = dr.Text("pjt_logo_url")
                                ?? dr.Text("hpt_logo_url")
                                ?? dr.Text("pjt_groep_ikoon_url_ult")
                                ?? "i/no-project-image.png",
                            Weight = 50.02M + (flagActive ? 50 : 0),
                            IsActive = flagActive,
                        },
                        found, ordered);
                }
            }

            // Function
            if (IsWanted("FTE", typeWanted))
            {
                // Functions come from EstateFunctionCatalog for the current logon code rather than
                // from a view, and are read by column name through the row indexer.
                foreach (var dr in EstateFunctionCatalog.GetFunctions(
                            new DummyEstateContext(
                                context,
                                context.UserLogOnCode)))
                {
                    var fteCode = dr["FTE_CODE"] as string;
                    var fteDescription = dr["FTE_OMSCHRIJVING_I18N"] as string;

                    var shownInMenu = dr["FTE_MAG_IN_MENU_VLAG"];

                    // A function is kept only when the menu flag is a boxed true and the tokens
                    // match its code or translated description. A null or non-bool flag excludes
                    // the row.
                    if (!((shownInMenu is bool && (bool)shownInMenu) &&
                          Matches(
                              tokens,
                              new[] { fteCode, fteDescription })))
                    {
                        continue;
                    }

                    // The id is converted from whatever the catalog returns, and the code fields
                    // are filled only for functions, so other kinds write null into those columns.
                    Register(
                        new SearchItem()
                        {
                            Kind2 = "FTE",
                            Id = Convert.ToDecimal(dr["FTE_ID"], CultureInfo.InvariantCulture),
                            NaturalKey = fteCode,
                            Label = fteDescription,
                            SourceTable = "bubs_fte",
                            Explanation = fteDescription,
                            PictureUrl = dr["FTE_IKOON_URL"] as string ?? "i/no-function-image.png",
                            Weight = 90.00M,
                            IsActive = true,
                            FteCode = fteCode,
                            MleCode = dr["MLE_CODE"] as string
                        },
                        found, ordered);
                }
            }

            // Users
            if (IsWanted("GBR", typeWanted))
            {
                foreach (var dr in context.Rows(
                    "bubs_gebruikers_v"))
                {
                    // Users without an id are skipped.
                    var nGbrId = dr.Number("gbr_id");
                    if (!nGbrId.HasValue)
                    {
                        continue;
                    }

                    var gbrId = nGbrId.Value;
                    var gbrLabel = dr.Text("gbr_label");
                    var gbrName = dr.Text("gbr_naam");
                    var gbrEmail = dr.Text("gbr_email_adres");
                    var gbrLoginCode = dr.Text("gbr_aanmeld_code");
                    // Users match on label, name, e-mail address or logon code.
                    if (!Matches(
                        tokens,
                        new[]
                        {
                            gbrLabel,
                            gbrName,
                            gbrEmail,
                            gbrLoginCode,
                        }))
                    {
                        continue;
                    }

                    var explanation = new[]
                    {
                        context.Translate("{res:bubs_organisation}{res:fenladex_colon_as_separator} "),
                        dr.Text("lvr_naam"),

                        Labeled(
                            context.Translate("{res:bubs_job_title}{res:fenladex_colon_as_separator} "),
                            dr.Text("gbr_functie")),

                        Labeled(
                            context.Translate("{res:bubs_email_address_1}{res:fenladex_colon_as_separator} "),
                            dr.Text("gbr_email_adres")),

                        Labeled(
                            context.Translate("{res:bubs_work}{res:fenladex_colon_as_separator} "),
                            dr.Text("gbr_werk_tel")),
                    };

                    // Users have a fixed weight of 70.03, are always marked active, and get no
                    // placeholder picture, so PictureUrl may be null.
                    Register(
                        new SearchItem()
                        {
                            Kind2 = "GBR",
                            Id = gbrId,
                            NaturalKey = dr.Text("gbr_nk"),
                            Label = dr.Text("gbr_label"),
                            SourceTable = "bubs_gbr",
                            Explanation = Combine(explanation),
                            PictureUrl = dr.Text("gbr_pasfoto_url_ult"),
                            Weight = 70.03M,
                            IsActive = true,
                        },
                        found, ordered);
                }
            }

            // Leverancier
            if (IsWanted("LVR", typeWanted))
            {
                foreach (var dr in context.Rows(
                    "bubs_leveranciers_v"))
                {
                    // Suppliers without an id are skipped.
                    var nLvrId = dr.Number("lvr_id");
                    if (!nLvrId.HasValue)
                    {
                        continue;
                    }

                    var lvrId = nLvrId.Value;
                    var lvrCode = dr.Text("lvr_label");
                    var lvrName = dr.Text("lvr_naam");
                    var lvrEmail = dr.Text("lvr_email_adres");
                    // Suppliers match on label, name or e-mail address.
                    if (!Matches(
                        tokens,
                        new[]
                        {
                            lvrCode,
                            lvrName,
                            lvrEmail,
                        }))
                    {
                        continue;
                    }

                    var explanation = new[]
                    {
                        context.Translate("{res:bubs_person_role_prim_cp}{res:fenladex_colon_as_separator} "),
                        dr.Text("gbr_cp_naam"),

                        Labeled(
                            context.Translate("{res:bubs_email_address_1}{res:fenladex_colon_as_separator} "),
                            dr.Text("lvr_email_adres")),

                        Labeled(
                            context.Translate("{res:bubs_work}{res:fenladex_colon_as_separator} "),
                            dr.Text("lvr_werk_tel")),
                    };

                    // Base 80 plus 25 for the project-entity flag and 5 for the customer flag. For
                    // example, 80 + 25 + 5 = 110 puts such a supplier above an active project
                    // (100.02), and 80 + 0 + 5 = 85 puts it below functions (90).
                    Register(
                        new SearchItem()
                        {
                            Kind2 = "LVR",
                            Id = lvrId,
                            NaturalKey = dr.Text("lvr_nk"),
                            Label = dr.Text("lvr_label"),
                            SourceTable = "bubs_lvr",
                            Explanation = Combine(explanation),
                            PictureUrl = dr.Text("lvr_ikoon_url_ult"),
                            Weight = 80M
                                + (dr.Flag("lvr_project_entiteit_vlag") ? 25 : 0)
                                + (dr.Flag("lvr_klant_vlag") ? 5 : 0),
                            IsActive = true,
                        },
                        found, ordered);
                }
            }

            // Counts the rows written so far, for the cap check below.
            int i = 0;
            // Sorts by weight from highest to lowest; equal weights are ordered by label with
            // ordinal comparison, which gives the same result regardless of culture.
            foreach (var e in ordered.OrderByDescending(dr => dr.Weight).ThenBy(dr => dr.Label, StringComparer.Ordinal))
            {
                // Values are positional against the columns declared above. An empty explanation
                // falls back to the label, and the picture blob is always null.
                context.Add(
                    rs,
                    "bubs",
                    e.Kind2,
                    e.Id,
                    e.NaturalKey,
                    e.Label,
                    e.SourceTable,
                    e.FteCode,
                    e.MleCode,
                    e.Weight,
                    string.IsNullOrEmpty(e.Explanation) ? e.Label : e.Explanation,
                    e.PictureUrl,
                    null,
                    e.IsActive);

                // The check runs after the add, so a limit of zero or less still writes one row
                // before the loop stops.
                if (++i >= maxRows)
                {
                    break;
                }
            }

            // Rows beyond maxRows are dropped, and the kept rows stay in weight order.
            return rs;
        }
    }
}
