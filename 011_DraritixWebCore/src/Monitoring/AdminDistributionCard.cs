/*
 * Renders the admin distribution card as an HTML definition list. The card shows how old the
 * country and ASN database builds are, how recently each database and the address lists were
 * fetched and changed, and how many customer and blocked entries the lists hold. Card reads the
 * current builds, fetch states and list counts, then appends each row through Term. Term resolves
 * the label and help text in the current language, optionally records them for the legend, and
 * writes the row. Fetch grades one source with Worst and adds its fetched, changed and failure
 * rows. Json returns the same sources as a snapshot object instead of HTML.
 */
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using Draritix.Web.Core.GeoIp;
using Draritix.Web.Core.Site;

using static Draritix.Web.Core.Monitoring.AdminDistributionCard.Texts;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// The distribution card of the Lists page of the admin site: builds and fetches.
/// </summary>
/// <remarks>
/// The builds carry their date in their stamp. The fetches are snapshots;
/// the page takes them while it renders, because a card of a page is placed in it
/// at request time.
/// </remarks>
public static class AdminDistributionCard
{
    #region Private constants

    /// <summary>
    /// Failures in a row from which a fetch is bad.
    /// </summary>
    private const int BadFailuresInARow = 3;
    #endregion

    #region Private properties

/// <summary>
/// This is read on every access, so each text is resolved in the language current at the time of
/// the call.
/// </summary>
private static string Language => SiteLanguage.Current;
    #endregion

    #region Public types

    /// <summary>
    /// The texts of the card.
    /// </summary>
    public static class Texts
    {
        /// <summary>
        /// Each field wraps a resource key. Texts whose names end in ParN are filled with N values
        /// through In; for example, BuildAgePar2 takes a date and a duration, and FetchedPar4 takes
        /// a time, an age, a source and a status.
        /// </summary>
        public static readonly SiteText Title = new("fenladex_web_adm_distribution_title");
        public static readonly SiteText GeoIpBuild = new("fenladex_web_adm_distribution_geoip_build");
        public static readonly SiteText GeoIpFetched = new("fenladex_web_adm_distribution_geoip_fetched");
        public static readonly SiteText GeoIpChanged = new("fenladex_web_adm_distribution_geoip_changed");
        public static readonly SiteText ListsFetched = new("fenladex_web_adm_distribution_lists_fetched");
        public static readonly SiteText ListsChanged = new("fenladex_web_adm_distribution_lists_changed");
        public static readonly SiteText ListsHeld = new("fenladex_web_adm_distribution_lists_held");
        public static readonly SiteText ListsHeldPar2 = new("fenladex_web_adm_distribution_lists_held_par2");
        public static readonly SiteText LastFailure = new("fenladex_web_adm_distribution_last_failure");
        public static readonly SiteText BuildAgePar2 = new("fenladex_web_adm_distribution_build_age_par2");
        public static readonly SiteText FetchedPar4 = new("fenladex_web_adm_distribution_fetched_par4");
        public static readonly SiteText AgoPar2 = new("fenladex_web_adm_distribution_ago_par2");
        public static readonly SiteText NeverAnsweredPar1 = new("fenladex_web_adm_distribution_never_answered_par1");
        public static readonly SiteText NotTaken = new("fenladex_web_adm_distribution_not_taken");
        public static readonly SiteText FailurePar3 = new("fenladex_web_adm_distribution_failure_par3");
        public static readonly SiteText None = new("fenladex_web_adm_distribution_none");
        public static readonly SiteText NoneSinceStart = new("fenladex_web_adm_distribution_none_since_start");

        /// <summary>
        /// The Help texts become the remark of a row and its entry in the explanations dictionary.
        /// </summary>
        public static readonly SiteText TitleHelp = new("fenladex_web_adm_distribution_title_help");

        public static readonly SiteText GeoIpBuildHelp = new("fenladex_web_adm_distribution_geoip_build_help");

        public static readonly SiteText GeoIpFetchedHelp = new("fenladex_web_adm_distribution_geoip_fetched_help");

        public static readonly SiteText GeoIpChangedHelp = new("fenladex_web_adm_distribution_geoip_changed_help");

        public static readonly SiteText ListsFetchedHelp = new("fenladex_web_adm_distribution_lists_fetched_help");

        public static readonly SiteText ListsChangedHelp = new("fenladex_web_adm_distribution_lists_changed_help");

        public static readonly SiteText ListsHeldHelp = new("fenladex_web_adm_distribution_lists_held_help");

        public static readonly SiteText LastFailureHelp = new("fenladex_web_adm_distribution_last_failure_help");

        /// <summary>
        /// The ASN texts are used only inside the AsnShown branch of Card.
        /// </summary>
        public static readonly SiteText AsnBuild = new("fenladex_web_adm_distribution_asn_build");
        public static readonly SiteText AsnFetched = new("fenladex_web_adm_distribution_asn_fetched");
        public static readonly SiteText AsnChanged = new("fenladex_web_adm_distribution_asn_changed");

        public static readonly SiteText AsnBuildHelp = new("fenladex_web_adm_distribution_asn_build_help");

        public static readonly SiteText AsnFetchedHelp = new("fenladex_web_adm_distribution_asn_fetched_help");

        public static readonly SiteText AsnChangedHelp = new("fenladex_web_adm_distribution_asn_changed_help");
    }
    #endregion

    /// <summary>
    /// A fetch of a database is late a day after its last success.
    /// </summary>
    public static readonly TimeSpan GeoIpLate = TimeSpan.FromDays(1);

    /// <summary>
    /// A list fetch is late fifteen minutes after its last success.
    /// </summary>
    public static readonly TimeSpan ListsLate = TimeSpan.FromMinutes(15);

    /// <summary>
    /// Builds the card without gathering its texts for a legend.
    /// </summary>
    public static string Card(DateTime nowUtc) => Card(nowUtc, null);

    /// <summary>
    /// The card; when <paramref name="explanations"/> is given, the texts are kept
    /// in it under the label, for the legend.
    /// </summary>
    public static string Card(DateTime nowUtc, IDictionary<string, string>? explanations)
    {
        // These sources are read when the card is requested, so the rows reflect the state at
        // render time.
        var geoIp = GeoIpCountryDatabase.Current;
        FetchState geoIpFetch = GeoIpCountryDatabase.LastFetch;
        FetchState listsFetch = IpAddressListClient.LastFetch;
        (int customers, int blocked) = IpAddressLists.Count;

        // The rows are appended inside this dl, which is closed only after all the conditional
        // rows.
        StringBuilder body = new("<dl class=\"kv\">");

        // Without a country build, the row shows a dash: state None when the fetch has no source,
        // Warning when it has one.
        if (geoIp == null)
        {
            Term(
                body, explanations, GeoIpBuild, GeoIpBuildHelp,
                AdminCharts.StateWord(
                    geoIpFetch.Source == null ? AdminState.None : AdminState.Warning,
                    "-"));
        }
        else
        {
            // The age is in fractional days from the build date to now.
            double days = (nowUtc - geoIp.BuildDateUtc).TotalDays;

            // Under 8 days is Ok, 8 to under 30 is Warning, and 30 or more is Bad; for example, a
            // build 10.5 days old gives Warning.
            AdminState build = days >= 30 ? AdminState.Bad
                : days >= 8 ? AdminState.Warning : AdminState.Ok;

            // The build date is formatted as dd-MM-yyyy in the invariant culture, so the server
            // culture does not change it, and is followed by its age.
            Term(
                body, explanations,
                GeoIpBuild,
                GeoIpBuildHelp,
                AdminCharts.StateWord(
                    build,
                    BuildAgePar2.In(
                        Language,
                        geoIp.BuildDateUtc.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture),
                        AdminPageKit.Duration(nowUtc - geoIp.BuildDateUtc))));
        }

        // The country fetch becomes Warning a day after its last success and Bad after seven days.
        Fetch(
            body, explanations,
            (GeoIpFetched, GeoIpFetchedHelp),
            (GeoIpChanged, GeoIpChangedHelp),
            geoIpFetch, nowUtc, GeoIpLate, TimeSpan.FromDays(7));

        // The lists are graded much more tightly: Warning after 15 minutes without success, Bad
        // after an hour.
        Fetch(
            body, explanations,
            (ListsFetched, ListsFetchedHelp),
            (ListsChanged, ListsChangedHelp),
            listsFetch, nowUtc, ListsLate, TimeSpan.FromHours(1));

        // Term marks its value as already encoded, so this plain-text count line is HTML-encoded
        // here first.
        Term(
            body, explanations,
            ListsHeld, ListsHeldHelp,
            HtmlEncoder.Default.Encode(
                ListsHeldPar2.In(
                    Language,
                    AdminPageKit.Number(customers),
                    AdminPageKit.Number(blocked))));

        // When there is neither an ASN build nor an ASN fetch attempt, no ASN rows are written at
        // all.
        if (AsnShown())
        {
            GeoIpAsnDatabase.Build? asn = GeoIpAsnDatabase.Current;

            // The ASN fetch state comes from an instance, unlike the static LastFetch of the
            // country database.
            FetchState asnFetch = GeoIpAsnDatabase.Instance.LastFetch;

            // A missing ASN build is always Warning here, because reaching this branch without a
            // build means a fetch was attempted.
            if (asn == null)
            {
                Term(
                    body, explanations,
                    AsnBuild, AsnBuildHelp,
                    AdminCharts.StateWord(AdminState.Warning, "-"));
            }
            else
            {
                // The same age grading as the country build: 8 days for Warning, 30 for Bad.
                double days = (nowUtc - asn.BuildDateUtc).TotalDays;

                AdminState build = days >= 30 ? AdminState.Bad
                    : days >= 8 ? AdminState.Warning : AdminState.Ok;

                Term(
                    body, explanations,
                    AsnBuild, AsnBuildHelp,
                    AdminCharts.StateWord(
                        build,
                        BuildAgePar2.In(
                            Language,
                            asn.BuildDateUtc.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture),
                            AdminPageKit.Duration(nowUtc - asn.BuildDateUtc))));
            }

            // The ASN fetch uses the same late and lost spans as the country database.
            Fetch(
                body, explanations,
                (AsnFetched, AsnFetchedHelp),
                (AsnChanged, AsnChangedHelp),
                asnFetch, nowUtc, GeoIpLate, TimeSpan.FromDays(7));
        }

        body.Append("</dl>");

        // The card's own title and help are recorded after its rows, so the legend also describes
        // the card itself.
        string caption = Title.In(Language);
        string remark = TitleHelp.In(Language);

        if (explanations != null)
        {
            // Assigning through the indexer replaces an earlier text under the same caption
            // instead of throwing on a duplicate.
            explanations[caption] = remark;
        }

        return AdminCharts.TableCard(caption, body.ToString(), false, remark);
    }

    #region Private methods

    /// <summary>
    /// One term, and when <paramref name="explanations"/> is given kept in it under
    /// the label, for the legend.
    /// </summary>
    private static void Term(StringBuilder body, IDictionary<string, string>? explanations, SiteText label, SiteText explanation, string value)
    {
        string text = label.In(Language);
        string remark = explanation.In(Language);

        if (explanations != null)
        {
            // A label seen again keeps only its latest text.
            explanations[text] = remark;
        }

        // The true flag tells AdminPageKit.Term that the value is already HTML. Callers must
        // therefore encode plain text first, as the counts row and the changed row do.
        AdminPageKit.Term(body, text, value, true, remark);
    }
    #endregion

    /// <summary>
    /// When the country database was last fetched.
    /// </summary>
    public static string GeoIpFetchedDetail(DateTime nowUtc)
    {
        // Produces a single line for the country fetch, built from the same three cases as the
        // fetched row in Fetch.
        FetchState fetch = GeoIpCountryDatabase.LastFetch;

        // No attempt yet gives the not-taken text.
        if (fetch.LastAttemptUtc == null)
        {
            return NotTaken.In(Language);
        }

        // Attempts without any success name the source that never answered.
        if (fetch.LastSuccessUtc == null)
        {
            return NeverAnsweredPar1.In(Language, fetch.Source);
        }

        // The label and the ago text are joined with ": ". Unlike the card row, the source and the
        // status code are not shown.
        return
            GeoIpFetched.In(Language)
            + ": "
            + AgoPar2.In(
                Language,
                AdminPageKit.Seconds(fetch.LastSuccessUtc),
                AdminPageKit.Duration(nowUtc - fetch.LastSuccessUtc.Value));
    }

    /// <summary>
    /// The state of the builds, fetches and lists for a JSON answer.
    /// </summary>
    public static AdminDistributionSnapshot Json()
    {
        (int customers, int blocked) = IpAddressLists.Count;

        // AsnBuild is null without a build, and AsnFetch is null unless AsnShown holds, matching
        // whether the card shows ASN rows.
        return
            new AdminDistributionSnapshot
            {
                GeoIpBuild = GeoIpCountryDatabase.Current?.Stamp,
                GeoIpFetch = GeoIpCountryDatabase.LastFetch,
                ListsFetch = IpAddressListClient.LastFetch,

                Lists = new AdminDistributionListsSnapshot
                {
                    Customers = customers,
                    Blocked = blocked
                },

                AsnBuild = GeoIpAsnDatabase.Current?.Stamp,
                AsnFetch = AsnShown() ? GeoIpAsnDatabase.Instance.LastFetch : null
            };
    }

    #region Private methods

    /// <summary>
    /// Holds once an ASN build exists or any ASN fetch has been attempted, even when every attempt
    /// failed.
    /// </summary>
    private static bool AsnShown() =>
        GeoIpAsnDatabase.Current != null
        || GeoIpAsnDatabase.Instance.LastFetch.LastAttemptUtc != null;

    /// <summary>
    /// Grades a fetch as None, Ok, Warning or Bad, testing the Bad conditions before the Warning
    /// ones.
    /// </summary>
    internal static AdminState Worst(
        FetchState fetch, DateTime nowUtc, TimeSpan late, TimeSpan lost)
    {
        // A source never attempted is None, not Bad.
        if (fetch.LastAttemptUtc == null)
        {
            return AdminState.None;
        }

        TimeSpan sinceSuccess;

        // Without any success, MinValue makes the gap larger than any lost span, so such a fetch
        // is Bad.
        sinceSuccess = nowUtc - (fetch.LastSuccessUtc ?? DateTime.MinValue);

        // With the list spans (late 15 minutes, lost 1 hour): a success 5 minutes ago with 1
        // failure gives Warning; a success 20 minutes ago with 0 failures gives Warning; 3
        // failures in a row give Bad whatever the success time.
        return
            (fetch.FailuresInARow >= BadFailuresInARow
                || (fetch.LastSuccessUtc == null && fetch.FailuresInARow > 0)
                || sinceSuccess >= lost)
                ? AdminState.Bad
                : (fetch.FailuresInARow > 0 || sinceSuccess >= late)
                    ? AdminState.Warning
                    : AdminState.Ok;
    }

    /// <summary>
    /// The fetched and the changed rows of a fetch, and a row for the last failure
    /// when there is one.
    /// </summary>
    private static void Fetch(
        StringBuilder body, IDictionary<string, string>? explanations,
        (SiteText, SiteText) fetchedTerm,
        (SiteText, SiteText) changedTerm,
        FetchState fetch, DateTime nowUtc, TimeSpan late, TimeSpan lost)
    {
        // The state is computed once, so the fetched row and the failure row show the same state.
        AdminState state = Worst(fetch, nowUtc, late, lost);

        string line;

        if (fetch.LastAttemptUtc == null)
        {
            line = NotTaken.In(Language);
        }
        else if (fetch.LastSuccessUtc == null)
        {
            line = NeverAnsweredPar1.In(Language, fetch.Source);
        }
        else
        {
            // The full form adds the source and the last status code, shown as a dash when no
            // status was recorded.
            line =
                FetchedPar4.In(
                    Language,
                    AdminPageKit.Seconds(fetch.LastSuccessUtc),

                    AdminPageKit.Duration(nowUtc - fetch.LastSuccessUtc.Value),

                    fetch.Source,
                    fetch.LastStatus?.ToString(CultureInfo.InvariantCulture) ?? "-");
        }

        // The fetched row is always written, even when no attempt was made.
        Term(body, explanations, fetchedTerm.Item1, fetchedTerm.Item2, AdminCharts.StateWord(state, line));

        // Without any attempt, the changed and failure rows are left out.
        if (fetch.LastAttemptUtc == null)
        {
            return;
        }

        // With no recorded change, the row shows None if there was never a success, or
        // NoneSinceStart if there was one. Otherwise it shows the change time and its age,
        // HTML-encoded because Term expects encoded text.
        Term(
            body, explanations,
            changedTerm.Item1, changedTerm.Item2,
            HtmlEncoder.Default.Encode(
                fetch.LastChangeUtc == null
                    ? fetch.LastSuccessUtc == null
                        ? None.In(Language)
                        : NoneSinceStart.In(Language)
                    : AgoPar2.In(
                        Language,
                        AdminPageKit.Seconds(fetch.LastChangeUtc),
                        AdminPageKit.Duration(nowUtc - fetch.LastChangeUtc.Value))));

        // This row appears whenever LastError is set. It shows the time of the last attempt, the
        // count of failures in a row and the error text.
        if (fetch.LastError != null)
        {
            Term(
                body, explanations,
                LastFailure, LastFailureHelp,
                AdminCharts.StateWord(
                    state,
                    FailurePar3.In(
                        Language,
                        AdminPageKit.Seconds(fetch.LastAttemptUtc),
                        AdminPageKit.Number(fetch.FailuresInARow),
                        fetch.LastError)));
        }
    }
    #endregion
}
