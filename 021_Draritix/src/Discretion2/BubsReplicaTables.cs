/*
 * Builds in-memory result sets for a dummy replica: a calendar of task, project and revenue dates,
 * a sorted distinct list of icon URLs, and a merged list of functions. Each of the three
 * attributed methods creates a result set with a fixed column list, reads named views through the
 * context, filters their rows and appends one row per match. The calendar reads its inputs by the
 * names "1" to "4" through GetParameter. All three calendar passes share the InPeriod check, which
 * treats the start of the range as inclusive and the end as exclusive.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

using Draritix.Data;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

/// <summary>
/// Table functions and views of the dummy replica for the BUBS calendar, icon URLs and functions.
/// </summary>
internal static class BubsReplicaTables
{

  /// <summary>
  /// Calendar based on the BUBS_TAKEN_V, BUBS_PROJECTEN_V and BUBS_OPBRENGSTEN_V views.
  /// </summary>
  [DummyReplicaTableAction(
    "BubsGetCalendar"
  )]
  internal static ResultSet GetCalendar(
    DummyReplicaContext context,
    ParameterList?      parameters
  )
  {
    // Parameter "1" is the user id. When it is absent, every row gets "N" in the last column, and
    // the task owner filter below is never applied.
    var gebruiker_id =
      GetParameter(context, parameters, "1") is { } rawUserId
        ? Convert.ToDecimal(rawUserId, CultureInfo.InvariantCulture)
        : (decimal?)null;

    // Either bound may be missing, which leaves that side of the range open. Convert.ToDateTime
    // throws on a value it cannot parse.
    var period = new DateRange
    {
      from  = ToDate(GetParameter(context, parameters, "2")),
      until = ToDate(GetParameter(context, parameters, "3"))
    };
    // This is true only when parameter "4" is the boolean true or a value whose invariant string
    // equals "Y", ignoring case. Any other value, or a missing one, gives false.
    var includeTasks = GetParameter(context, parameters, "4") is { } includeTasksValue && (includeTasksValue is bool flag ? flag : string.Equals(Convert.ToString(includeTasksValue, CultureInfo.InvariantCulture), "Y"
      , StringComparison.OrdinalIgnoreCase));
    // This is local time, used for the overdue and to-do flags of all three calendar sections.
    var today        = DateTime.Now;

    // Every context.Add call below passes its values by position in this column order.
    var resultSet = context.NewResultSet(
      ("gbr_id", "decimal"),
      ("datum_start", "datetime"),
      ("duur_sec", "decimal"),
      ("omschrijving", "string"),
      ("ikoon_url", "string"),
      ("pjt_id", "decimal"),
      ("tak_id", "decimal"),
      ("toelichting", "string"),
      ("afgerond_vlag", "string"),
      ("over_deadline_vlag", "string"),
      ("actie_nodig_vlag", "string"));

    // Statuses are indexed by id. A later row with the same id replaces an earlier one, and rows
    // without an id are dropped.
    var statuses = new Dictionary<decimal, DummyReplicaRow>();

    foreach (var status in context.Rows("bubs_taak_statussen_v"))
    {
      var status_id = status.Number("tss_id");

      if (status_id is { } idValue)
        statuses[idValue] = status;
    }

    // When includeTasks is false the filter is null, so tasks of every user are listed. When it is
    // true, only tasks whose gbr_id equals the user id are listed.
    var todoMedewerkerId = !includeTasks ? null : gebruiker_id;

    // The task view is scanned once per entry: once for the deadline date and once for the next
    // review date. Each pass has its own title and its own status flag that admits the task to the
    // calendar.
    foreach (var config in new (string DateProperty, string TitleResource, string StatusCalendarProperty, bool AddOpen)[]
             {
               ("tak_datum_deadline", "{res:bubs_deadline}", "tss_deadline_kalender_vlag", true),
               ("tak_datum_volgende_review", "{res:bubs_review}", "tss_review_kalender_vlag", false)
             })
    {
      var dateProperty        = config.DateProperty;
      var title               = config.TitleResource;
      var statusCalendarProp  = config.StatusCalendarProperty;
      // The title resource and the separator resource are translated together, giving text such as
      // "<deadline><separator> ", and the task label is appended to it.
      var titleWithSeparator  = context.Translate($"{title}{{res:fenladex_colon_as_separator}} ");

      foreach (var taak in context.Rows("bubs_taken_v"))
      {
        var status_id = taak.Number("tss_id");

        // Tasks with no status id, or with an id missing from the status index, are skipped.
        if (status_id is not { } statusIdValue || !statuses.TryGetValue(statusIdValue, out var status))
          continue;

        var start_date = taak.Date(dateProperty);

        if (start_date is not { } startDate)
          continue;

        if (todoMedewerkerId is { } todoMedewerkerIdValue
            && taak.Number("gbr_id") != todoMedewerkerIdValue)
          continue;

        if (!InPeriod(startDate, ref period))
          continue;

        var eindStatus = status.Flag("tss_eind_status_vlag");

        // Tasks in a final status are skipped here, so the afgerond_vlag written below is always
        // "N" for task rows.
        if (eindStatus)
          continue;

        var calendarFlag = status.Flag(statusCalendarProp);

        if (!calendarFlag)
          continue;

        // Each entry has a fixed duration of 1. over_deadline_vlag is "Y" when the date is before
        // now. actie_nodig_vlag is "Y" when the task belongs to the requesting user.
        context.Add(
          resultSet,
          taak.Number("gbr_id"),
          startDate,
          1m,
          titleWithSeparator + taak.Text("tak_label"),
          null,
          taak.Number("pjt_id"),
          taak.Number("tak_id"),
          null,
          BoolToYn(eindStatus),
          BoolToYn(startDate < today),
          BoolToYn(gebruiker_id is { } mid && taak.Number("gbr_id") == mid));
      }
    }

    // Each project contributes up to two entries, one for its build start date and one for its
    // planned start date.
    foreach (var description in new (string TimestampProperty, string DescriptionProperty)[]
             {
               ("pjt_datum_start_bouw", "{res:bubs_build_start_date}"),
               ("pjt_datum_geplande_start", "{res:bubs_planned_start_date}")
             })
    {
      var timestampProperty    = description.TimestampProperty;
      var descriptionProperty  = description.DescriptionProperty;
      var descriptionWithSpace = context.Translate(descriptionProperty + "{res:fenladex_colon_as_separator} ");

      foreach (var pjt in context.Rows("bubs_projecten_v"))
      {
        var date = pjt.Date(timestampProperty);

        if (date is not { } dateValue)
          continue;

        if (!InPeriod(dateValue, ref period))
          continue;

        // Example: a planned start before now on a project with no build start date gives "Y". A
        // project that has a build start, or that comes from the build start pass, gives "N".
        var toDo = timestampProperty == "pjt_datum_geplande_start"
                   && dateValue < today
                   && pjt.Date("pjt_datum_start_bouw") is null;

        context.Add(
          resultSet,
          null,
          dateValue,
          1m,
          descriptionWithSpace + pjt.Text("pjt_volledige_naam"),
          null,
          pjt.Number("pjt_id"),
          null,
          null,
          BoolToYn(pjt.Flag("pjt_afgesloten_vlag")),
          BoolToYn(toDo),
          BoolToYn(gebruiker_id is { } mid && pjt.Number("gbr_por_id") == mid));
      }
    }

    // Each revenue row contributes up to three entries, one for each date column that is filled
    // and falls in the period.
    foreach (var description in new (string DateProperty, string DescriptionProperty)[]
             {
               ("obt_datum_opbrengst_realisatie", "{res:bubs_date_realisation_sale}"),
               ("obt_datum_prognose_verkocht", "{res:bubs_planned_date_sold}"),
               ("obt_datum_geplande_facturatie", "{res:bubs_planned_invoice_date}")
             })
    {
      var timestampProperty    = description.DateProperty;
      var descriptionProperty  = description.DescriptionProperty;
      var descriptionWithSpace = context.Translate($"{descriptionProperty}{{res:fenladex_colon_as_separator}} ");

      foreach (var obt in context.Rows("bubs_opbrengsten_v"))
      {
        var date = obt.Date(timestampProperty);

        if (date is not { } dateValue)
          continue;

        if (!InPeriod(dateValue, ref period))
          continue;

        // This is the negation of obt_open_vlag, so it is true when the revenue is not open. It
        // fills the afgerond_vlag column.
        var openStatus = !obt.Flag("obt_open_vlag");

        // A sold forecast is to-do when it is past and no realisation date is set. A planned
        // invoice date is to-do when it is past and the revenue is still open. A realisation date
        // is never to-do.
        var toDo = timestampProperty switch
        {
          "obt_datum_prognose_verkocht"     => dateValue < today && obt.Date("obt_datum_opbrengst_realisatie") is null,
          "obt_datum_geplande_facturatie"   => dateValue < today && !openStatus,
          _                                 => false
        };

        context.Add(
          resultSet,
          null,
          dateValue,
          1m,
          descriptionWithSpace + obt.Text("obt_nk"),
          null,
          obt.Number("pjt_id"),
          null,
          null,
          BoolToYn(openStatus),
          BoolToYn(toDo),
          BoolToYn(gebruiker_id is { } mid && obt.Number("gbr_por_id") == mid));
      }
    }

    return resultSet;
    }

  /// <summary>
  /// Provides access to icon/ikoon URLs registered in the replica (column names ending in
  /// IKOON_URL or ICON_URL on any table/view).
  /// </summary>
  [DummyReplicaTableAction("BubsFetchIconUrls")]
  internal static ResultSet FetchIconUrls(
    DummyReplicaContext context,
    ParameterList?      parameters
  )
  {
    var resultSet = context.NewResultSet(("icn_url", "string"));
    // The ordinal sorted set removes duplicate URLs across all tables and yields them in ordinal
    // order.
    var urls      = new SortedSet<string>(StringComparer.Ordinal);

    foreach (var tableName in context.TableNames())
    {
      // The suffix match ignores case, so a column such as fte_ikoon_url qualifies. Every row of
      // each matching column is read.
      foreach (var columnName in context.Columns(tableName).Where(col => col.EndsWith("IKOON_URL", StringComparison.OrdinalIgnoreCase) || col.EndsWith("ICON_URL", StringComparison.OrdinalIgnoreCase)))
      {
        foreach (var row in context.Rows(tableName))
        {
          var value = row.Text(columnName);

          // Null and empty values are skipped.
          if (value is { Length: > 0 })
            urls.Add(value);
        }
      }
    }

    foreach (var url in urls)
      context.Add(
        resultSet,
        url
      );

    return resultSet;
    }

  /// <summary>
  /// Provides <c>Producer.FENLADEX_MY_FUNCTIONS_R</c> as the concatenation of FENLADEX_FUNCTIONS_V
  /// and BUBS_FUNCTIES_V, skipping duplicate function codes.
  /// </summary>
  [DummyReplicaView(
      "fenladex_my_functions_r",
      Schema = "Producer",
      PrimaryKey = "ID"
  )]
  internal static ResultSet GetFunctions(
    DummyReplicaContext context
  )
  {
    var resultSet =  context.NewResultSet(
      ("CODE", "string"),
      ("FTN_CODE", "string"),
      ("FTN_DESCRIPTION", "string"),
      ("FTN_DESCRIPTION_I18N", "string"),
      ("FTN_ICON_URL", "string"),
      ("FTN_ID", "decimal"),
      ("FTN_LABEL", "string"),
      ("ID", "decimal"),
      ("RFN_CHANGES_ALLOWED_FLAG", "boolean")
      );

    // With translation skipped, the view is returned with its columns but no rows.
    if (context.SkipTranslation)
      return resultSet;

    // Both arms share this set, so the first row with a given code wins and the functions view
    // takes precedence. A null code counts as the empty string, so only one row without a code is
    // kept.
    var writtenFunctionCodes = new HashSet<string>(StringComparer.Ordinal);

    // Arm 1: FENLADEX_FUNCTIONS_V projected 1:1.
    foreach (var ftn in context.Rows("fenladex_functions_v"))
    {
      if (!writtenFunctionCodes.Add(ftn.Text("ftn_code") ?? string.Empty))
        continue;

      context.Add(resultSet,
             ftn.Text("ftn_code"),
             ftn.Text("ftn_code"),
             ftn.Text("ftn_description"),
             ftn.Text("ftn_description_i18n"),
             ftn.Text("ftn_icon_url"),
             ftn.Number("ftn_id"),
             ftn.Text("ftn_label"),
             ftn.Number("ftn_id"),
             true);
    }

    // Arm 2: BUBS_FUNCTIES_V with duplicate-code exclusion.
    foreach (var fte in context.Rows("bubs_functies_v"))
    {
      if (!writtenFunctionCodes.Add(fte.Text("fte_code") ?? string.Empty))
        continue;

      // The offset keeps these ids apart from the ftn_id values of the first arm. For example,
      // fte_id 7 becomes 100007, and a missing fte_id becomes 100000.
      var new_id = new decimal(100000) + fte.Number("fte_id").GetValueOrDefault();

      context.Add(resultSet,
             fte.Text("fte_code"),
             fte.Text("fte_code"),
             fte.Text("fte_omschrijving"),
             fte.Text("fte_omschrijving_i18n") ?? fte.Text("fte_omschrijving"),
             fte.Text("fte_ikoon_url"),
             new_id,
             fte.Text("fte_label") ?? fte.Text("fte_code"),
             new_id,
             true);
    }

    return resultSet;
  }

  /// <summary>
  /// This returns null when no parameter list is given.
  /// </summary>
  private static object? GetParameter(
    DummyReplicaContext context,
    ParameterList?      parameters,
    string              name
  ) =>
    parameters?.GetValueOrDefault(
      context.Owner,
      context.ExecutionOptions,
      name
    );

  private static DateTime? ToDate(object? value) =>
    value is null ? null : Convert.ToDateTime(value, CultureInfo.InvariantCulture);

  [StructLayout(LayoutKind.Auto)]
  private struct DateRange
  {
    public DateTime? from;

    public DateTime? until;
  }

  /// <summary>
  /// A date equal to from passes and a date equal to until fails, so consecutive ranges never list
  /// the same instant twice.
  /// </summary>
  private static bool InPeriod(DateTime date, ref DateRange period)
  {
    if (period.from is { } fromValue && !(date >= fromValue))
      return false;

    return period.until is null || date < period.until.Value;
  }

  /// <summary>
  /// This is the text form used for every flag column of the calendar.
  /// </summary>
  private static string BoolToYn(bool value) => value ? "Y" : "N";
}
