/*
 * Implements named table actions and exposed row sources over the replica views of a
 * DummyReplicaContext. Each action reads positional or named parameters through the small Get
 * helpers, computes one answer and wraps it in a result set, usually a one-row, one-column set
 * built by NewSingleValueResultSet. The profile sources share two builders: each first indexes
 * value rows by profile option id, keeping the first system-wide row and the first current-user
 * row per id, then walks the option rows and yields one dictionary per option.
 * GetFunctionParameterDefaultValue passes its text to ExpressionEvaluator, a recursive-descent
 * parser that evaluates as it parses using a shared cursor and maps a small set of SQL-like
 * functions onto dates, decimals, strings and profile lookups. CalculateInterestAmount looks up an
 * interest method and an optional task unit, skips the remaining interest-free days, counts days
 * by one of four day-count conventions and applies compound or simple interest.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;

namespace Discretion2
{
    /// <summary>
    /// BUBS Replika interne tabellen voor On line aansluiting vanuit de keten.
    /// </summary>
    internal static class BubsReplicaFunctions
    {
#region Basic support methods

        /// <summary>
        /// Looks up a raw parameter value by key; keys are positions such as "1" or names such as
        /// "RESOURCE_CODE". A null parameter list yields null through the null-conditional call,
        /// and the typed helpers below carry that null through.
        /// </summary>
        private static object GetParameterValue(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters, string ab)
        {
            return parameters?.GetValueOrDefault(aa.Owner, aa.ExecutionOptions, ab);
        }

        /// <summary>
        /// Converts the raw value to text through DataBasicUtility, using the same owner and
        /// execution options that were used for the lookup.
        /// </summary>
        private static string GetParameterText(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters, string ab)
        {
            return DataBasicUtility.ConvertToString(aa.Owner, aa.ExecutionOptions, GetParameterValue(aa, parameters, ab));
        }

        /// <summary>
        /// Null stays null; anything else is converted with the invariant culture. A string
        /// parameter "1.5" becomes 1.5m, and text that is not a number throws a FormatException.
        /// </summary>
        private static decimal? GetParameterDecimal(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters, string ab)
        {
            object ac = GetParameterValue(aa, parameters, ab);

            return ac == null ? null : (decimal?)Convert.ToDecimal(ac, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Uses the same pattern as GetParameterDecimal: null stays null, and any other value goes
        /// through Convert.ToDateTime with the invariant culture, so a DateTime passes unchanged
        /// and a string is parsed in invariant format.
        /// </summary>
        private static DateTime? GetParameterDate(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters, string ab)
        {
            object ac = GetParameterValue(aa, parameters, ab);

            return ac == null ? null : (DateTime?)Convert.ToDateTime(ac, CultureInfo.InvariantCulture);
        }

        /// <summary>Creates a result set with a single row holding the value.</summary>
        /// <param name="value">The value to return.</param>
        /// <returns>Result set with one column and one row.</returns>
        private static Draritix.Data.ResultSet NewSingleValueResultSet(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, object value)
        {
            string bd;

            // Picks the column type from the runtime type of the value. The four numeric types
            // share "decimal", DateTime gets "datetime", and everything else, including a null
            // value, falls to "string".
            switch (value)
            {
                case decimal _:
                case int _:
                case long _:
                case double _:
                {
                    bd = "decimal";
                    break;
                }

                case DateTime _:
                {
                    bd = "datetime";
                    break;
                }

                default:
                {
                    bd = "string";
                    break;
                }
            }

            // The set has one column named colval, and the row added below is its only row.
            Draritix.Data.ResultSet commonResultSet = aa.NewResultSet(("colval", bd));

            {
                object[] commonRow = new object[1];

                object abc;

                {
                    // Converts the two listed cases to decimal so they fit the declared column
                    // type: 2.5d becomes 2.5m and 3 becomes 3m. Decimals, longs, dates, strings
                    // and null are stored as given.
                    switch (value)
                    {
                        case double bc:
                        {
                            abc = Convert.ToDecimal(bc, CultureInfo.InvariantCulture);
                            break;
                        }

                        case int bc:
                        {
                            abc = (decimal)bc;
                            break;
                        }

                        default:
                        {
                            abc = value;
                            break;
                        }
                    }
                }

                commonRow[0] = abc;

                aa.Add(commonResultSet, commonRow);
            }

            return commonResultSet;
        }

        /// <summary>Returns an ISO weekly datetime (Monday) from the ISO year and week.</summary>
        /// <param name="isoYear">ISO year</param>
        /// <param name="isoWeek">ISO week</param>
        /// <returns>Monday of the ISO week.</returns>
        private static DateTime GetIsoWeekMonday(int isoYear, int isoWeek)
        {
            /* As the 4th of January is part of week 1 per definition ... */
            DateTime jan4th = new(isoYear, 1, 4, 0, 0, 0, DateTimeKind.Utc);

            /* ... going back to its Monday gives the start of week 1. */
            int offsetWithMonday = ((int)jan4th.DayOfWeek + 6) % 7;

            // Example: if 4 January is a Sunday, DayOfWeek is 0 and the offset is (0 + 6) % 7 = 6,
            // so week 1 starts six days earlier, in the previous December. A Monday gives (1 + 6)
            // % 7 = 0. Week 3 then adds another 14 days. The result has DateTimeKind.Utc.
            return jan4th.AddDays(-offsetWithMonday).AddDays(7 * (isoWeek - 1));
        }

        /// <summary>Obtains the date for a certain ISO year-week and day in the week (1 is Monday).</summary>
        [DummyReplicaTableAction("BubsGetDateOfYearWeekDay")]
        internal static Draritix.Data.ResultSet GetDateOfYearWeekDay(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters)
        {
            /* Get arguments. */
            string weeklyDateTime = GetParameterText(aa, parameters, "1") ?? String.Empty;

            /* Get the parts of ISO year and week. */
            int dashIndex = weeklyDateTime.IndexOf('-');
            // Splits at the first dash: the text before it is the year and the rest is the week.
            // Without a dash the year part is empty, so the check below throws instead of assuming
            // a year.
            string weekYearPart = (dashIndex < 0) ? String.Empty : weeklyDateTime[..dashIndex];
            string weekNumberPart = (dashIndex < 0) ? weeklyDateTime : weeklyDateTime[(dashIndex + 1) ..];

            // Both parts must be non-empty and all digits, which also rejects signs, spaces and a
            // second dash in the week part.
            if (weekYearPart.Length == 0 || !weekYearPart.All(Char.IsDigit))
            {
                throw new System.InvalidOperationException("Invalid year in " + weeklyDateTime + " as an ISO year/week format.");
            }

            if (weekNumberPart.Length == 0 || !weekNumberPart.All(Char.IsDigit))
            {
                throw new System.InvalidOperationException("Invalid week in " + weeklyDateTime + " as an ISO year/week format.");
            }

            // Parameter "2" is the day in the week, with 1 for Monday, and defaults to 1 when
            // absent. The int cast drops any fraction, so 3.9 becomes 3, a Wednesday.
            int weekDay = (int)(GetParameterDecimal(aa, parameters, "2") ?? 1m);

            /* Kickoff is Monday. */
            DateTime weekKickOffDate = GetIsoWeekMonday(int.Parse(weekYearPart, CultureInfo.InvariantCulture), int.Parse(weekNumberPart, CultureInfo.InvariantCulture));

            // Day 1 adds nothing to the Monday, and day 7 adds six days and lands on Sunday. The
            // DateTime result makes the single column a "datetime" column.
            return NewSingleValueResultSet(aa, weekKickOffDate.AddDays(weekDay - 1));
        }

        [DummyReplicaTableAction("GetLastId")]
        internal static ResultSet GetLastId(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters)
        {
            return NewSingleValueResultSet(aa, null);
        }

        [DummyReplicaTableAction("BubsConvertHourGUIDv1Tov2")]
        internal static ResultSet ConvertHourGuidV1ToV2(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters)
        {
            return NewSingleValueResultSet(aa, null);
        }

        #endregion Algemeen

        #region Vertalingen

        /// <summary>
        /// Vertaalt een resource code naar een tekst via view 'fenladex_translations_v' in de replika.
        /// Wanneer de taal en resource gevonden is, wordt die geretourneerd. Anders wordt de Engelse vertaling
        /// of, als die ontbreekt, de resource code geretourneerd.
        /// </summary>
        [DummyReplicaTableAction("TranslateKeys")]
        internal static ResultSet TranslateKeys(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters)
        {
            // Parameter names are upper case here, unlike the positional keys of the other
            // actions. A missing language falls back to "en". Lower-casing makes the language
            // comparison below case-insensitive, while the resource code is compared ordinally and
            // so case-sensitively.
            string kp = GetParameterText(aa, parameters, "RESOURCE_CODE");
            string languageCodeLower = (GetParameterText(aa, parameters, "LANGUAGE_CODE") ?? "en").ToLowerInvariant();

            /* Potential results. */
            string translationInRequestedLanguage = null;
            string translationInFallbackLanguage = null;

            // With a null or empty resource code no rows are read, and the result below is that
            // same null or empty code.
            if (!string.IsNullOrEmpty(kp))
            {
                var translationRows = aa.Rows("fenladex_translations_v");

                // Rows are scanned in the order the view yields them. The first row in the
                // requested language ends the search. An English row only fills the fallback, and
                // a later English row seen before that break replaces an earlier one.
                foreach (var row in translationRows)
                {
                    if (!string.Equals(row.Text("tln_resource_code"), kp, System.StringComparison.Ordinal))
                    {
                        continue;
                    }

                    string ddh = (row.Text("lge_code") ?? string.Empty).ToLowerInvariant();

                    // When the requested language is "en" itself, this branch matches first and
                    // breaks, so the fallback branch is never reached for that row.
                    if (ddh == languageCodeLower)
                    {
                        translationInRequestedLanguage = row.Text("tln_text");
                        break;
                    }

                    if (ddh == "en")
                    {
                        translationInFallbackLanguage = row.Text("tln_text");
                    }
                }
            }

            // The order of preference is requested language, then English, then the resource code
            // itself. Example: code X with rows for de and en, requested in fr, returns the en
            // text; with no matching rows at all it returns X.
            string text = translationInRequestedLanguage ?? translationInFallbackLanguage ?? kp;

            return NewSingleValueResultSet(aa, text);
        }

        #endregion Vertalingen

        #region Mail

        /// <summary>Geeft de waarde van parameter 6 terug.</summary>
        [DummyReplicaTableAction("BubsGetTemplateForMail")]
        internal static ResultSet GetTemplateForMail(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters)
        {
            // Echoes parameter "6" as text in a string column; no other parameter is read.
            return NewSingleValueResultSet(aa, GetParameterText(aa, parameters, "6"));
        }
        #endregion Mail

        #region Mijn profiel

        /// <summary>Informatie profiel opties.</summary>
        [Exposed("bubs_mijn_profiel_waardes_r")]
        internal static IEnumerable<Dictionary<string, object>> GetProfileValues(DummyEstateContext aa)
        {
            // The rows come from an iterator, so the views are read only when the caller
            // enumerates the result, and again on each enumeration.
            return BuildProfileValues(aa);
        }

        /// <summary>Informatie gebruikers profiel opties.</summary>
        [Exposed("bubs_gbr_profiel_waardes_r")]
        internal static IEnumerable<Dictionary<string, object>> GetUserProfileValues(DummyEstateContext aa)
        {
            // True selects the user level: only options flagged for users, with the current user's
            // own value.
            return BuildProfileValuesByLevel(aa, true);
        }

        /// <summary>Informatie systeem profiel opties.</summary>
        [Exposed("bubs_sys_profiel_waardes_r")]
        internal static IEnumerable<Dictionary<string, object>> GetSystemProfileValues(DummyEstateContext aa)
        {
            // False selects the system level: only options flagged for the system, with the
            // general value.
            return BuildProfileValuesByLevel(aa, false);
        }

        /// <summary>bubs-ola-*.</summary>
        [DummyReplicaTableAction("BubsGetDefaultProfileOptions")]
        internal static ResultSet GetDefaultProfileOptions(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters)
        {
            // Two string columns, key and value; rows are added only for options whose code has
            // the prefix tested below.
            ResultSet commonResultSet = aa.NewResultSet(("sleutel", "string"), ("waarde", "string"));

            // Builds a DummyEstateContext from the replica context and its user log-on code, so
            // that the builder behind bubs_mijn_profiel_waardes_r supplies the effective value of
            // each option.
            foreach (var row in BuildProfileValues(new DummyEstateContext(aa, aa.UserLogOnCode)))
            {
                string key = row["POE_CODE"] as string;

                // The prefix test is ordinal, so case matters. A code that is not a string becomes
                // null through the as-cast and is skipped.
                if (key != null && key.StartsWith("bubs-ola-", StringComparison.Ordinal))
                {
                    aa.Add(commonResultSet, key, row["POE_MIJN_WAARDE_L"]);
                }
            }

            return commonResultSet;
        }

        [DummyReplicaTableAction("BubsGetFunctionParameterDefaultValue")]
        internal static Draritix.Data.ResultSet GetFunctionParameterDefaultValue(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters)
        {
            // Parameter 1 is the expression. Parameter 2 chooses the date shape: D for date, R for
            // time of day in O style, anything else for date and time, defaulting to C. Parameter
            // 3 chooses O for the dd-MM-yyyy style or anything else for ISO-like output,
            // defaulting to O.
            string op = GetParameterText(aa, parameters, "1");
            string frs = GetParameterText(aa, parameters, "2") ?? "C";
            string rbx = GetParameterText(aa, parameters, "3") ?? "O";

            // A blank expression returns a single null value without running the evaluator; null
            // maps to the default case, so the column is typed as string.
            if (op == null || string.IsNullOrWhiteSpace(op))
            {
                return NewSingleValueResultSet(aa, null);
            }

            // Evaluates the expression, then turns dates and decimals into invariant text; other
            // results, such as strings and null, pass through unchanged.
            object evaluateFormula(string expression)
            {
                /* Evaluator passing a local context. */
                // ReSharper disable once VariableHidesOuterVariable
                object cj = (new ExpressionEvaluator(expression, aa)).Evaluate();

                switch (cj)
                {
                    case DateTime dateTime:
                    {
                        // With D and O a date prints as dd-MM-yyyy, and with D and any other style
                        // as yyyy-MM-dd. The formats are fixed strings applied with the invariant
                        // culture, so the output does not depend on the machine culture.
                        string dateFormat = frs switch
                        {
                            "D" => rbx == "O" ? "dd-MM-yyyy" : "yyyy-MM-dd",
                            "R" => rbx == "O" ? "HH:mm:ss" : "yyyy-MM-ddTHH:mm:ss",
                            _ => rbx == "O" ? "dd-MM-yyyy HH:mm:ss" : "yyyy-MM-ddTHH:mm:ss"
                        };

                        return dateTime.ToString(dateFormat, CultureInfo.InvariantCulture);
                    }

                    // Invariant formatting writes a dot and keeps the scale stored in the decimal,
                    // so 1.5m gives "1.5" and 2.50m gives "2.50".
                    case decimal deciumal:
                    {
                        return deciumal.ToString(CultureInfo.InvariantCulture);
                    }

                    default:
                    {
                        return cj;
                    }
                }
            }

            /* Becomes in objects with an expression or the direct value object. */
            return NewSingleValueResultSet(aa, evaluateFormula(op));
        }

        /// <summary>Berekent het rentebedrag over een periode.</summary>
        [DummyReplicaTableAction("BubsGetInterestAmount")]
        internal static Draritix.Data.ResultSet CalculateInterestAmount(Draritix.Data.Providers.Dummy.DummyReplicaContext aa, ParameterList parameters)
        {
            // Parameters: 1 is the method code; 2 and 3 are the period start and end, and each
            // throws when missing; 4 is the principal amount, 0 when absent; 8 is an optional task
            // unit id. Positions 5 to 7 are not read.
            string methodId = GetParameterText(aa, parameters, "1");
            DateTime cih = GetParameterDate(aa, parameters, "2") ?? throw new System.InvalidOperationException("The start date of the interest period is missing.");
            DateTime endDDR = GetParameterDate(aa, parameters, "3") ?? throw new System.InvalidOperationException("The end date of the interest period is missing.");
            decimal iia = GetParameterDecimal(aa, parameters, "4") ?? 0;

            /* Interest work unit id. */
            decimal? jr = GetParameterDecimal(aa, parameters, "8");

            /* Zoek de renteregeling. */
            DummyReplicaRow? methodRow = null;

            {
                // Takes the first method row whose code matches ordinally; a null method code only
                // matches a row whose code is also null. When nothing matches, the check below
                // throws.
                foreach (var row in aa.Rows("bubs_rente_methodes_v"))
                {
                    if (string.Equals(row.Text("rme_code"), methodId, System.StringComparison.Ordinal))
                    {
                        methodRow = row;
                        break;
                    }
                }

                if (methodRow == null)
                {
                    throw new System.InvalidOperationException($"Could not find the interest rate method '{methodId}'.");
                }
            }

            // A missing rate, convention or free-day count defaults to 0, empty text and 0. An
            // empty convention reaches the default case of the switch below and throws.
            decimal ama = methodRow.Value.Number("rme_rente_percentage") ?? 0;
            string ake = methodRow.Value.Text("rme_rentedagen_pj_ind") ?? String.Empty;
            decimal aiya = methodRow.Value.Number("rme_aantal_dagen_rentevrij") ?? 0;

            decimal ya = 0;

            // With a task unit id, the unit's already processed interest-free days are subtracted
            // from the method's free days. Without one, all of the method's free days are
            // available.
            if (jr != null)
            {
                bool psw = false;

                {
                    // Matches the unit by numeric id. An id that matches no row throws after the
                    // loop, while a matching row with a null processed count counts as 0.
                    foreach (var row in aa.Rows("bubs_tak_unt_v"))
                    {
                        if (row.Number("tut_id") == jr)
                        {
                            ya = row.Number("tut_aantal_dgn_rentevr_verwrkt") ?? 0;
                            psw = true;

                            break;
                        }
                    }
                }

                if (!psw)
                {
                    throw new System.InvalidOperationException($"Could not find the task unit '{jr}'.");
                }
            }
            // Wanneer het aantal dagen groter is dan het maximum wordt alleen het maximum aantal dagen gebruikt.

            decimal dkr = Math.Max(0, aiya - ya);
            // Holds the number of free days actually used, which is returned as the second column.
            decimal? evinDays;

            // Skips the free days at the start of the period. Example: 10 free days, 4 already
            // processed, so 6 remain; a 30-day period starts 6 days later and reports 6. A 5-day
            // period reports 5 and moves the start to the end, so the day count and the interest
            // become 0.
            if (cih.AddDays((double)dkr) > endDDR)
            {
                evinDays = (decimal)(endDDR - cih).TotalDays;
                cih = endDDR;
            }
            else
            {
                evinDays = dkr;
                cih = cih.AddDays((double)dkr);
            }

            // The date parts are taken after the free-day shift, so the 30/360 methods count from
            // the shifted start.
            int yda = cih.Year;
            int m = cih.Month;
            int d = cih.Day;

            int xba = endDDR.Year;
            int n = endDDR.Month;
            int p = endDDR.Day;

            decimal dya;
            decimal vkr;
            bool dma;

            // The convention code selects the day count: E and N are 30/360 variants, while G and
            // K count real days over 365. dma selects compound interest for E, N and G and simple
            // interest for K.
            switch (ake)
            {
                case "E":
                {
                    /* Europese 30/360 methode. */
                    dma = true;

                    // de eerste datum wordt naar maximaal de 30e (indien deze langer is) afgekapt
                    d = d == 31 ? 30 : d;

                    // de tweede datum wordt naar maximaal de 30e (indien deze langer is) afgekapt
                    p = p == 31 ? 30 : p;

                    dya = 360;
                    // Example: start on the 31st of a month and end on the 31st two months later
                    // in the same year. Both days become 30, so vkr = 0 + 30 * 2 + 0 = 60 and the
                    // year fraction below is 60 / 360.
                    vkr = 360 * (xba - yda) + 30 * (n - m) + (p - d);

                    break;
                }

                // The end day is capped using the start day as it was before its own cap, so these
                // two steps must stay in this order.
                case "N":
                {
                    /*
                      Amerikaanse 30/360 methode: de tweede datum wordt alleen afgekapt wanneer
                      de eerste datum de 30e of 31e is.
                     */

                    dma = true;

                    // de tweede datum wordt naar maximaal de 30e (indien deze langer is) afgekapt
                    p = p == 31 && (d == 30 || d == 31) ? 30 : p;

                    // de eerste datum wordt naar maximaal de 30e (indien deze langer is) afgekapt
                    d = d == 31 ? 30 : d;

                    dya = 360;
                    // Example: start day 31 and end day 31 both become 30. Start day 29 and end
                    // day 31 keeps 31, so this counts one day more than E would.
                    vkr = 360 * (xba - yda) + 30 * (n - m) + (p - d);

                    break;
                }

                case "G":
                {
                    /* Werkelijk aantal dagen op basis van 365 dagen per jaar. */
                    dma = true;
                    dya = 365;
                    // TotalDays keeps the time of day of both dates, so fractional days count too.
                    vkr = (decimal)(endDDR - cih).TotalDays;

                    break;
                }

                case "K":
                {
                    /*
                       Werkelijk aantal dagen op basis van 365 dagen per jaar, waarbij 29 februari niet meetelt.
                       De rente wordt enkelvoudig berekend.
                     */
                    dma = false;

                    dya = 365;
                    int nob = 0;

                    // Walks day by day from the start's date up to, but not including, the end,
                    // counting each 29 February. Example: the 1st of February to the 1st of March
                    // in a leap year is 29 days, and one leap day makes vkr 28.
                    for (DateTime werkdat = cih.Date;werkdat < endDDR; werkdat = werkdat.AddDays(1))
                    {
                        if (werkdat.Month == 2 && werkdat.Day == 29)
                        {
                            nob++;
                        }
                    }

                    vkr = (decimal)(endDDR - cih).TotalDays - nob;

                    break;
                }

                default:
                {
                    throw new System.InvalidOperationException("Invalid value '" + ake + "' for parameter 'rme_rentedagen_pj_ind'.");
                }
            }

            // The year fraction is the counted days divided by 360 or 365, converted to double for
            // Math.Pow.
            double bgk = (double)(vkr / dya);

            // Compound is amount * ((1 + rate/100) ^ years - 1); simple is amount * rate * years /
            // 100. Example: 1000 at 5% over 60/360 gives 1000 * (1.05^(1/6) - 1) ≈ 8.165
            // compounded, and 1000 * 5 * 0.1667 / 100 ≈ 8.333 simple.
            double fahp = dma
                ? (double)iia * (Math.Pow(1.0 + ((double)ama / 100.0), bgk) - 1.0)
                : (double)iia * ((double)ama * bgk / 100.0);

            Draritix.Data.ResultSet commonResultSet = aa.NewResultSet(("rente_bedrag", "decimal"), ("aantal_dgn_rentevr_gebruikt", "decimal"), ("aantal_rente_dagen", "decimal"));

            // The amount is rounded to seven decimals. The row also reports the free days used and
            // the counted interest days, the latter before division by the year length.
            aa.Add(commonResultSet, Math.Round((decimal)fahp, 7), evinDays, vkr);

            return commonResultSet;
        }

        #endregion Mijn profiel

        #region Privates met support voor mijn profiel

        /// <summary>
        /// Yields one row per profile option with its effective value for the current user. That
        /// value is the user's own value when the option is flagged for users and one exists;
        /// otherwise the general value when the option is flagged for the system and one exists;
        /// otherwise the option's default.
        /// </summary>
        private static IEnumerable<Dictionary<string, object>> BuildProfileValues(Draritix.Data.Providers.Dummy.DummyEstateContext aa)
        {
            Dictionary<decimal, DummyReplicaRow> valuesForUserByProfile = new();
            Dictionary<decimal, DummyReplicaRow> generalValuesByProfile = new();

            // The first pass indexes value rows by option id. Rows without gbr_id are general
            // values, and rows whose gbr_id equals the current user's id are that user's values;
            // other users' rows and rows without poe_id are ignored. The ContainsKey checks keep
            // the first row per id.
            foreach (var waarde in aa.Rows("bubs_profiel_waardes_v"))
            {
                var yh = waarde.Number("poe_id");

                if (yh != null)
                {
                    decimal kq = yh.GetValueOrDefault();

                    if (waarde.Number("gbr_id") == null)
                    {
                        if (!generalValuesByProfile.ContainsKey(kq))
                        {
                            generalValuesByProfile[kq] = waarde;
                        }
                    }
                    else
                    {
                        if (waarde.Number("gbr_id") == aa.UserId)
                        {
                            if (!valuesForUserByProfile.ContainsKey(kq))
                            {
                                valuesForUserByProfile[kq] = waarde;
                            }
                        }
                    }
                }

            }

            // The second pass walks the options. Options without an id are skipped, so every
            // yielded row has a numeric ID.
            foreach (var row in aa.Rows("bubs_profiel_opties_v"))
            {
                var ykq = row.Number("poe_id");

                if (ykq == null)
                {
                    continue;
                }

                var kqq = ykq.GetValueOrDefault();

                // Example: an option flagged for both levels, with general value A and user value
                // B, yields B. If its user flag is off it yields A even though B exists, and with
                // neither value it yields the option default.
                var value =
                    (row.Flag("poe_voor_gebruiker_vlag") && valuesForUserByProfile.TryGetValue(kqq, out var forUser)
         ? forUser.Text("pwe_waarde_l") : row.Flag("poe_voor_systeem_vlag") && generalValuesByProfile.TryGetValue(kqq, out var anyForUser) ? anyForUser.Text("pwe_waarde_l") : row.Text("poe_standaard_waarde_l"));

                // The option id fills both ID and POE_ID, and the code fills both CODE and
                // POE_CODE. POE_MIJN_WAARDE_L carries the effective value chosen above.
                yield return DummyEstateContext.Row(("ID", kqq),
                                ("CODE", row.Text("poe_code")),
                                ("POE_ID", kqq),
                                ("POE_CODE", row.Text("poe_code")),
                                ("POE_GEBRUIK_HISTORIE_VLAG", row.Flag("poe_gebruik_historie_vlag")),
                                ("POE_STANDAARD_WAARDE_L", row.Text("poe_standaard_waarde_l")),
                                ("POE_AANTAL_KEREN_VERTALEN", row.Number("poe_aantal_keren_vertalen")),
                                ("POE_VERVANG_VARIABELEN_VLAG", row.Flag("poe_vervang_variabelen_vlag")),
                                ("POE_MIJN_WAARDE_L", value));
            }
        }

        /// <summary>Genereert de records voor de tabellen:
        /// - bubs_gbr_profiel_waardes_r
        /// - bubs_sys_profiel_waardes_r
        /// </summary>
        /// <param name="aa">The estate helper for this call.</param>
        /// <param name="forUser">If true, for user; else, general level.</param>
        private static IEnumerable<Dictionary<string, object>> BuildProfileValuesByLevel(Draritix.Data.Providers.Dummy.DummyEstateContext aa, bool forUser)
        {
            // Follows the same two-pass shape as BuildProfileValues, but value rows are also
            // filtered by level flags. Each row exposes the level's own value next to the value
            // that applies without it.
            Dictionary<decimal, DummyReplicaRow> valuesForUserByProfile = new();
            Dictionary<decimal, DummyReplicaRow> generalValuesByProfile = new();

            foreach (var waarde in aa.Rows("bubs_profiel_waardes_v"))
            {
                var jq = waarde.Number("poe_id");

                if (jq != null)
                {
                    decimal xakp = jq.GetValueOrDefault();

                    // A general value counts only when the row's system flag is set. Any other row
                    // is kept as a user value only when its gbr_id equals the current user's id
                    // and its user flag is set. At each level the first row per id wins.
                    if (waarde.Number("gbr_id") == null && waarde.Flag("poe_voor_systeem_vlag"))
                    {
                        if (!generalValuesByProfile.ContainsKey(xakp))
                        {
                            generalValuesByProfile[xakp] = waarde;
                        }
                    }
                    else
                    {
                        if (waarde.Number("gbr_id") == aa.UserId)
                        {
                            if (waarde.Flag("poe_voor_gebruiker_vlag"))
                            {
                                if (!valuesForUserByProfile.ContainsKey(xakp))
                                {
                                    valuesForUserByProfile[xakp] = waarde;
                                }
                            }
                        }
                    }
                }
            }

            foreach (var zdq in aa.Rows("bubs_profiel_opties_v"))
            {
                var iq = zdq.Number("poe_id");

                if (iq == null)
                {
                    continue;
                }

                var ykr = iq.GetValueOrDefault();

                // Skips options not flagged for the requested level, so the user table lists only
                // user-level options and the system table only system-level ones.
                if (forUser && !zdq.Flag("poe_voor_gebruiker_vlag") || !forUser && !zdq.Flag("poe_voor_systeem_vlag"))
                {
                    continue;
                }

                // passp records whether a general value exists. It feeds both levels, because for
                // users the general value acts as the default.
                bool passp = generalValuesByProfile.TryGetValue(ykr, out var valgen);

                bool forUserDefined = false;
                DummyReplicaRow valueForUser;
                // Initialised so that it is definitely assigned when forUser is false and
                // TryGetValue is skipped; it is read only when forUserDefined is true.
                valueForUser = default;

                if (forUser && valuesForUserByProfile.TryGetValue(ykr, out valueForUser))
                {
                    forUserDefined = true;
                }

                // vld and mpa hold the row and its presence flag for the requested level: the
                // user's row for the user table, the general row for the system table.
                var vld = forUser ? valueForUser : valgen;
                var mpa = forUser ? forUserDefined : passp;

                // pdp is the value that applies on the user level when the user has set nothing:
                // the general value if one exists, else the option default.
                var pdp = passp ? valgen.Text("pwe_waarde_l") : zdq.Text("poe_standaard_waarde_l");

                // PWE_WAARDE_L and PWE_TOELICHTING are null when the level has no value of its
                // own. PWE_STANDAARD_WAARDE_L comes out as the general value or the option default
                // on both levels, because both branches of its conditional reduce to that.
                var c = DummyEstateContext.Row(("ID", ykr),
                    ("CODE", zdq.Text("poe_code")),
                    ("POE_ID", ykr),
                    ("POE_NK", zdq.Text("poe_nk")),
                    ("POE_CODE", zdq.Text("poe_code")),
                    ("POE_OMSCHRIJVING", zdq.Text("poe_omschrijving_i18n") ?? zdq.Text("poe_omschrijving")),
                    ("POE_GEBRUIK_HISTORIE_VLAG", zdq.Flag("poe_gebruik_historie_vlag")),
                    ("POE_AANTAL_KEREN_VERTALEN", zdq.Number("poe_aantal_keren_vertalen")),
                    ("POE_VERVANG_VARIABELEN_VLAG", zdq.Flag("poe_vervang_variabelen_vlag")),
                    ("PWE_WAARDE_L", mpa ? vld.Text("pwe_waarde_l") : null),
                    ("PWE_TOELICHTING", mpa ? vld.Text("pwe_toelichting") : null),
                    ("PWE_STANDAARD_WAARDE_L", forUser ? pdp : passp ? valgen.Text("pwe_waarde_l") : zdq.Text("poe_standaard_waarde_l")));


                // The user table adds both presence flags and takes NK and the dates from the user
                // row, then from the general row. NK finally falls back to the option's NK, and
                // the dates to null.
                if (forUser)
                {
                    c["PWE_GBR_INGEVULD_VLAG"] = forUserDefined;
                    c["PWE_SYS_INGEVULD_VLAG"] = passp;
                    c["GPE_NK"] = forUserDefined ? valueForUser.Text("pwe_nk") : (passp ? valgen.Text("pwe_nk") : zdq.Text("poe_nk"));
                    c["PWE_DATUM_BIJGEWERKT"] = forUserDefined ? valueForUser.Date("pwe_datum_bijgewerkt") : (passp ? valgen.Date("pwe_datum_bijgewerkt") : null);
                    c["PWE_DATUM_AANGEMAAKT"] = forUserDefined ? valueForUser.Date("pwe_datum_aangemaakt") : (passp ? valgen.Date("pwe_datum_aangemaakt") : null);
                }
                else
                {
                    // The system table also lists the option default separately, because
                    // PWE_STANDAARD_WAARDE_L already holds the general value when one exists.
                    c["POE_STANDAARD_WAARDE_L"] = zdq.Text("poe_standaard_waarde_l");
                    c["PWE_SYS_INGEVULD_VLAG"] = passp;
                    c["SPE_NK"] = passp ? valgen.Text("pwe_nk") : zdq.Text("poe_nk");
                    c["PWE_DATUM_BIJGEWERKT"] = passp ? valgen.Date("pwe_datum_bijgewerkt") : null;
                    c["PWE_DATUM_AANGEMAAKT"] = passp ? valgen.Date("pwe_datum_aangemaakt") : null;
                }

                yield return c;
            }
        }

        /// <summary>
        /// Evaluates a small SQL-like expression in one pass: each Parse method consumes text at
        /// the shared position and returns the computed value directly, so no syntax tree is built.
        /// Precedence runs from ParseAdditive (+, -, ||) through ParseMultiplicative (*, /) to
        /// ParsePrimary (literals, parentheses, unary minus, names and calls). Operand types that
        /// don't fit an operator give null rather than an error.
        /// </summary>
        private sealed class ExpressionEvaluator
        {

            private readonly string expression;
            private readonly Draritix.Data.Providers.Dummy.DummyReplicaContext context;
            /// <summary>
            /// The cursor into expression is shared by all parse methods and only moves forward. It
            /// is not reset, so a second Evaluate on the same instance starts at the end and throws
            /// "unexpected end".
            /// </summary>
            private int position;

            internal ExpressionEvaluator(string expression, Draritix.Data.Providers.Dummy.DummyReplicaContext context)
            {
                this.expression = expression;
                this.context = context;
            }

            internal object Evaluate()
            {
                object ee = ParseAdditive();

                SkipWhitespace();

                // Only whitespace may follow the top-level expression. Example: "1 2" parses 1,
                // stops at the 2 and throws here with that position.
                if (position != expression.Length)
                {
                    throw new System.InvalidOperationException($"Cannot evaluate the expression '{expression}' at position {position}.");
                }

                return ee;
            }

            private void SkipWhitespace()
            {
                while (position < expression.Length && char.IsWhiteSpace(expression[position]))
                {
                    position++;
                }
            }

            /// <summary>
            /// Skips whitespace before testing, so callers need not. On a mismatch it returns false
            /// and leaves the position after the skipped whitespace.
            /// </summary>
            private bool TryConsume(char character)
            {
                SkipWhitespace();

                if (position < expression.Length && expression[position] == character)
                {
                    position++;
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Operators at this level are left-associative: "5 - 2 - 1" is (5 - 2) - 1 = 2.
            /// </summary>
            private object ParseAdditive()
            {
                object ef = ParseMultiplicative();

                while (true)
                {
                    if (TryConsume('+'))
                    {
                        ef = Combine(ef, ParseMultiplicative(), 1);

                        continue;
                    }

                    if (TryConsume('-'))
                    {
                        ef = Combine(ef, ParseMultiplicative(), -1);

                        continue;
                    }

                    // Concatenation has the same precedence as + and -. Both sides go through
                    // Convert.ToString with the invariant culture, which turns null into empty
                    // text, so 'a' || null gives "a" and 'n' || 1.50 gives "n1.50".
                    if (IsAt("||"))
                    {
                        position += 2;
                        ef = Convert.ToString(ef, CultureInfo.InvariantCulture) + Convert.ToString(ParseMultiplicative(), CultureInfo.InvariantCulture);

                        continue;
                    }

                    break;
                }

                return ef;
            }

            /// <summary>
            /// Compares two characters at the position after skipping whitespace, enough for "||".
            /// Near the end the shorter remainder compares unequal, so the result is false.
            /// </summary>
            private bool IsAt(string token)
            {
                SkipWhitespace();

                return string.CompareOrdinal(expression, position, token, 0, 2) == 0;
            }

            /// <summary>
            /// sign is 1 for + and -1 for -. A date plus or minus a number shifts by that many
            /// days, fractions included: sysdate - 1.5 is 36 hours earlier. A date minus a date
            /// gives the day difference as a decimal.
            /// </summary>
            private static object Combine(object left, object right, int sign)
            {
                switch (left)
                {
                    case DateTime when right is decimal rightDecimal:
                    {
                        DateTime kv = (DateTime)left;

                        return kv.AddDays((double)((decimal)sign * rightDecimal));
                    }

                    case DateTime when right is DateTime rightDateTime:
                    {
                        DateTime kv = (DateTime)left;
                        DateTime uea = rightDateTime;

                        if (sign < 0)
                        {
                            return (decimal)(kv - uea).TotalDays;
                        }

                        break;
                    }

                    case decimal when right is decimal:
                    {
                        decimal ue = (decimal)left;
                        decimal lhr = (decimal)right;

                        return ue + (sign * lhr);
                    }

                    default:
                    {
                        break;
                    }
                }

                // Reached by date + date and by every other type pair not matched above, including
                // any null or string operand.
                return null;
            }

            private object ParseMultiplicative()
            {
                object ef = ParsePrimary();

                while (true)
                {
                    if (TryConsume('*'))
                    {
                        object xq = ParsePrimary();

                        // Only decimal times decimal has a value. Any other pair makes the product
                        // null, and that null flows into the rest of the expression.
                        ef = (ef is decimal left && xq is decimal rea) ? left * rea : (object)null;

                        continue;
                    }

                    if (TryConsume('/'))
                    {
                        object eq = ParsePrimary();

                        // Division by zero gives null instead of throwing: 4 / 0 is null, while 4
                        // / 8 is 0.5.
                        ef = (ef is decimal xda && eq is decimal ea) && ea != 0 ? xda / ea : (object)null;

                        continue;
                    }

                    break;
                }

                return ef;
            }

            /// <summary>
            /// Dispatches on the first non-space character: a quote, an opening parenthesis, a
            /// digit or dot, a minus sign, or else a name.
            /// </summary>
            private object ParsePrimary()
            {
                SkipWhitespace();

                if (position >= expression.Length)
                {
                    throw new System.InvalidOperationException("Cannot evaluate the expression '" + expression + "': unexpected end.");
                }

                char jda = expression[position];

                if (jda == '\'')
                {
                    // String literal with '' as an escape.

                    StringBuilder kyk = new();
                    position++;

                    while (position < expression.Length)
                    {
                        // A doubled quote inside the literal stands for one quote character, so
                        // 'it''s' yields it's; a single quote ends the literal.
                        if (expression[position] == '\'')
                        {
                            if (position + 1 < expression.Length && expression[position + 1] == '\'')
                            {
                                kyk.Append('\'');
                                position += 2;

                                continue;
                            }

                            position++;

                            return kyk.ToString();
                        }

                        kyk.Append(expression[position++]);
                    }

                    // Running out of text before the closing quote throws.
                    throw new System.InvalidOperationException("Cannot evaluate the expression '" + expression + "': unterminated literal.");
                }

                if (jda == '(')
                {
                    position++;

                    object rfk = ParseAdditive();

                    // TryConsume takes the closing parenthesis when it is present; the value of
                    // the group is the inner expression's value.
                    TryConsume(')');

                    return rfk;
                }

                // Takes the longest run of digits and dots, so ".5" parses as 0.5, while "1.2.3"
                // is taken whole and decimal.Parse throws a FormatException. Number literals are
                // decimals.
                if (char.IsDigit(jda) || jda == '.')
                {
                    int pc = position;

                    while (position < expression.Length && (char.IsDigit(expression[position]) || expression[position] == '.'))
                    {
                        position++;
                    }

                    return decimal.Parse(expression[pc..position], CultureInfo.InvariantCulture);
                }

                // Unary minus binds to the following primary only, so -2 * 3 is (-2) * 3. A
                // non-decimal operand such as a date gives null.
                if (jda == '-')
                {
                    position++;

                    object ff = ParsePrimary();

                    return ff is decimal naxu ? -naxu : (object)null;
                }

                // Function or field: [A-Za-z0-9_.#$]+ and optional parenthesis.

                int fh = position;

                // Names may contain letters, digits, '_', '.', '#' and '$', which admits qualified
                // names such as bubs#profiel_opties_p.get_value.
                while (position < expression.Length && (char.IsLetterOrDigit(expression[position]) || expression[position] == '_' || expression[position] == '.'
                                                        || expression[position] == '#' || expression[position] == '$'))
                {
                    position++;
                }

                // Lower-cased so that names match the switch in EvaluateFunction regardless of
                // case.
                string jk = expression[fh..position].ToLowerInvariant();

                // An empty name means the character here starts nothing valid, such as a stray ')'
                // or '*', and that throws with the position.
                if (jk.Length == 0)
                {
                    throw new System.InvalidOperationException($"Cannot evaluate the expression '{expression}' at position {position}.");
                }

                List<object> rl = new();

                // A bare name such as sysdate gets an empty argument list, as does name().
                // Otherwise comma-separated full expressions are parsed as arguments.
                if (TryConsume('('))
                {
                    if (!TryConsume(')'))
                    {
                        do
                        {
                            rl.Add(ParseAdditive());
                        }
                        while (TryConsume(','));

                        TryConsume(')');
                    }
                }

                return EvaluateFunction(jk, rl);
            }

            /// <summary>
            /// Maps a lower-cased name and its arguments to a value. Any name not listed throws, so
            /// a plain column reference is not resolved either.
            /// </summary>
            private object EvaluateFunction(string name, List<object> arguments)
            {
                // A new DummyEstateContext is created on each call from the evaluator's context
                // and its user log-on code; it supplies the user id and the users view.
                DummyEstateContext estate = new(context, context.UserLogOnCode);

                switch (name)
                {
                    // All four names return the local current time including the time of day;
                    // wrapping them in trunc gives midnight.
                    case "sysdate":
                    case "current_date":
                    case "systimestamp":
                    case "localtimestamp":
                    {
                        return DateTime.Now;
                    }

                    case "null":
                    {
                        return null;
                    }

                    // trunc reads only its first argument. A date loses its time of day and a
                    // decimal loses its fraction towards zero, so -2.7 gives -2; other types or no
                    // argument give null.
                    case "trunc":
                    {
                        if (arguments.Count > 0 && arguments[0] is DateTime)
                        {
                            return ((DateTime)arguments[0]).Date;
                        }

                        if (arguments.Count > 0 && arguments[0] is decimal)
                        {
                            decimal hka = (decimal)arguments[0];

                            return decimal.Truncate(hka);
                        }

                        return null;
                    }

                    case "add_months":
                    {
                        // The month count is cast to int, so add_months(d, 1.9) adds one month.
                        // AddMonths clamps the day, so adding a month to a 31st lands on the last
                        // day of a 30-day month.
                        if (arguments.Count == 2 && arguments[0] is DateTime && arguments[1] is decimal rd)
                        {
                            DateTime nah = (DateTime)arguments[0];

                            return nah.AddMonths((int)rd);
                        }

                        return null;
                    }

                    case "last_day":
                    {
                        if (arguments.Count == 1 && arguments[0] is DateTime)
                        {
                            DateTime cb = (DateTime)arguments[0];

                            // Builds the last day of the argument's month at midnight, dropping
                            // the time of day.
                            return new DateTime(cb.Year, cb.Month, DateTime.DaysInMonth(cb.Year, cb.Month));
                        }

                        return null;
                    }

                    case "coalesce":
                    case "nvl":
                    {
                        // Returns the first non-null argument of any number of arguments, or null
                        // when all are null or there are none.
                        return arguments.FirstOrDefault(value => value != null);
                    }

                    case "upper":
                    {
                        if (arguments.Count != 1)
                        {
                            return null;
                        }

                        // Requires exactly one argument. Convert.ToString turns a null argument
                        // into empty text, so upper(null) returns an empty string.
                        return Convert.ToString(arguments[0], CultureInfo.InvariantCulture)?.ToUpperInvariant();
                    }

                    case "lower":
                    {
                        if (arguments.Count != 1)
                        {
                            return null;
                        }

                        return Convert.ToString(arguments[0], CultureInfo.InvariantCulture)?.ToLowerInvariant();
                    }

                    case "to_char":
                    case "to_number":
                    {
                        if (arguments.Count <= 0)
                        {
                            return null;
                        }

                        // Both use only the first argument with the invariant culture.
                        // to_char(null) gives empty text, to_number(null) gives null, and
                        // to_number of non-numeric text throws a FormatException.
                        if (name == "to_char")
                        {
                            return Convert.ToString(arguments[0], CultureInfo.InvariantCulture);
                        }

                        return arguments[0] == null ? null : Convert.ToDecimal(arguments[0], CultureInfo.InvariantCulture);
                    }

                    case "bubs_session.get_session_user_id":
                    {
                        return estate.UserId;
                    }

                    case "bubs_session.get_session_user_login":
                    case "bubs_session.get_session_user_code":
                    {
                        return estate.UserLogOnCode;
                    }

                    case "bubs_session.get_session_user_name":
                    {
                        // Matches the session log-on code case-insensitively against the users
                        // view and returns the first name found, or null when no user matches.
                        return estate.Rows("bubs_gebruikers_v")
                            .Where(row => string.Equals(row.Text("gbr_aanmeld_code"), estate.UserLogOnCode, StringComparison.OrdinalIgnoreCase))
                            .Select(row => row.Text("gbr_naam"))
                            .FirstOrDefault();
                    }

                    case "bubs_session.get_session_language":
                    {
                        // Falls back to "en" when the profile lookup yields null.
                        return UserProfileActions.GetProfileValue(context, "bubs-language") ?? "en";
                    }

                    case "bubs#profiel_opties_p.get_value_vc":
                    case "bubs#profiel_opties_p.get_value":
                    case "bubs#profiel_opties.get_value":
                    {
                        if (arguments.Count <= 0)
                        {
                            return null;
                        }

                        // The first argument is the profile option code, and further arguments are
                        // ignored; a null argument becomes empty text through Convert.ToString.
                        string pirNk = Convert.ToString(arguments[0], CultureInfo.InvariantCulture);

                        return UserProfileActions.GetProfileValue(context, pirNk ?? String.Empty);
                    }

                    default:
                    {
                        // The message names both the lower-cased function name and the full
                        // expression.
                        throw new System.InvalidOperationException($"Cannot evaluate the function '{name}' in the expression '{expression}'.");
                    }
                }
            }
        }

        #endregion Privates met support voor mijn profiel
    }
}
