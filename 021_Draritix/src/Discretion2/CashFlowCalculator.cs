/*
 * Turns cash-flow detail rows into dated, discounted cash-flow lines and exposes sums of them as
 * computed columns of the projection view, plus a daily-detail view. BuildCashFlowLines joins each
 * detail row to its projection row by kse_id and picks the amount and date range. It hands them to
 * SpreadAmounts, which decides how the amount is split over dates, and discounts each piece to the
 * projection's start date. The Calculate methods all go through EstateProjectieSum, which rebuilds
 * the lines for one projection row and applies one sum, while GetDailyDetails builds lines for
 * every projection and numbers them in sorted order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

internal static class CashFlowCalculator
{
   /// <summary>
   /// One spread piece of a detail row. Amount is the piece of the chosen amount on CashFlowDate,
   /// ReportedAmount is the same share of the calculated amount, and PresentValue is Amount
   /// discounted to the projection start.
   /// </summary>
   internal sealed class CashFlowLine
   {
      internal decimal KseId;
      internal decimal LineId;
      internal DateTime CashFlowDate;
      internal decimal Amount;
      internal decimal ReportedAmount;
      internal decimal PresentValue;
      /// <summary>
      /// Kept so GetDailyDetails can copy descriptive columns of the detail row into each output
      /// row.
      /// </summary>
      internal DummyReplicaRow SourceRow;
   }

   /// <summary>
   /// Passing specificRow limits the projection lookup to that row, so only its kse_id can match,
   /// and specificKseId also filters the detail rows. With neither, every detail row that has a
   /// matching projection row contributes.
   /// </summary>
   internal static List<CashFlowLine> BuildCashFlowLines(
      DummyEstateContext context,
      decimal? specificKseId,
      DummyReplicaRow? specificRow = default)
   {
      List<CashFlowLine> lines = [];

      Dictionary<decimal, DummyReplicaRow> kseProjectieRows = [];

      // A specificRow without kse_id falls through to scanning the whole projection view.
      if (specificRow.HasValue &&
         specificRow.Value.Number("kse_id") is { } kseIdSpecific)
      {
         kseProjectieRows[kseIdSpecific] = specificRow.Value;
      }
      else
      {
         // If several projection rows share a kse_id, the last one read wins.
         foreach (var projectieRow in context.Rows("bubs_kasstroom_projecties_v"))
         {
            if (projectieRow.Number("kse_id") is { } kseId)
            {
               kseProjectieRows[kseId] = projectieRow;
            }
         }
      }

      // Detail rows missing kse_id, ksl_id, a matching projection, a cash-flow date or an amount
      // are skipped without error.
      foreach (var kseDetail in context.Rows("bubs_kse_details_v"))
      {
         if (kseDetail.Number("kse_id") is not { } kseId)
         {
            continue;
         }

         if (kseDetail.Number("ksl_id") is not { } kslId)
         {
            continue;
         }

         if (specificKseId.HasValue && kseId != specificKseId.Value)
         {
            continue;
         }

         if (!kseProjectieRows.TryGetValue(kseId, out var projectieRow))
         {
            continue;
         }

         var kslDatumKasstroom = kseDetail.Date("ksl_datum_kasstroom");
         // Discount anchor: the projection start, else the line's own date (which leaves its first
         // piece undiscounted), else today's UTC date.
         var kseDatumStart = projectieRow.Date("kse_datum_start_projectie") ??
                             (kslDatumKasstroom ?? DateTime.UtcNow.Date);

         // A missing rate means 0%, so present value equals the amount apart from rounding.
         var kseNpvPercentage = projectieRow.Number("kse_npv_percentage") ?? 0m;

         var kslBedragBerKasstroom = kseDetail.Number("ksl_bedrag_ber_kasstroom");

         // A deviating amount overrides the calculated one, but the calculated amount is still
         // used for ReportedAmount.
         var kslBedrag = kseDetail.Number("ksl_bedrag_afw_kasstroom") ?? kslBedragBerKasstroom;

         if (!kslDatumKasstroom.HasValue ||
            !kslBedrag.HasValue)
         {
            continue;
         }

         // No end date means the range is a single day.
         var kslDatumKasstroomEinde =
            kseDetail.Date("ksl_datum_kasstroom_einde") ??
            kslDatumKasstroom.Value;

         var totaalBedrag = kslBedrag.Value;
         var originalAmount = kslBedragBerKasstroom ?? totaalBedrag;

         foreach (var spreadLine
                  in SpreadAmounts(kseDetail.Text("ksl_uitsmeer_methode_ind"),
                     kslDatumKasstroom.Value,
                     kslDatumKasstroomEinde,
                     totaalBedrag))
         {
            var kslDatum = spreadLine.date;

            // Years are whole days divided by 365 with no leap-year adjustment, and are negative
            // for dates before the start, which raises the present value.
            var jaren = (kslDatum.Date - kseDatumStart.Date).TotalDays / 365.0;

            var bedrag = spreadLine.amount;

            // Compound discount: 1100 at 10% dated 365 days after the start gives years = 1 and
            // 1100 / 1.1 = 1000.00. The power is computed in double and cast back to decimal
            // before rounding.
            var bedragNpv = EstateRound(bedrag /
                                        (decimal)Math.Pow(1.0 + (double)kseNpvPercentage / 100.0, jaren));

            // Scales each piece by calculated over chosen amount: a total of 300 spread as 100 per
            // day, with a calculated amount of 600, gives 200 per day. A zero chosen amount gives
            // 0 instead of dividing by zero.
            var bedragKasstroomOorsprong = totaalBedrag == 0m
               ? 0m
               : EstateRound(bedrag * originalAmount / totaalBedrag);

            lines.Add(
               new CashFlowLine
               {
                  LineId = kslId,
                  KseId = kseId,
                  CashFlowDate = kslDatum,
                  Amount = bedrag,
                  ReportedAmount = bedragKasstroomOorsprong,
                  PresentValue = bedragNpv,
                  SourceRow = kseDetail
               });
         }
      }

      return lines;
   }

   /// <summary>
   /// Two decimals, midpoint away from zero: 2.345 becomes 2.35 and -2.345 becomes -2.35.
   /// </summary>
   private static decimal EstateRound(decimal aa)
   {
      return decimal.Round(aa, 2, MidpointRounding.AwayFromZero);
   }

   /// <summary>
   /// Empty input sums to 0.
   /// </summary>
   private static decimal EstateSum(IEnumerable<decimal> aa)
   {
      decimal ab = 0m;

      foreach (var ac in aa)
      {
         ab += ac;
      }

      return ab;
   }

   /// <summary>
   /// Returns null when the row has no kse_id. Otherwise it rebuilds the lines for that projection
   /// alone, passing the row itself so the projection view isn't scanned, and applies ac. The lines
   /// are rebuilt on every call, so each computed column costs a full pass over the detail view.
   /// </summary>
   private static object? EstateProjectieSum(DummyEstateContext aa,
      DummyReplicaRow ab,
      Func<List<CashFlowLine>, decimal> ac)
   {
      decimal ad;

      if (ab.Number("kse_id") is { } adValue)
      {
         ad = adValue;
      }
      else
      {
         return null;
      }

      var ae = BuildCashFlowLines(aa, ad, ab);

      return ac(ae);
   }

   [Alias("bubs_kasstroom_projecties_v",
      "KSE_BEDRAG_NPV")]
   internal static object? CalculateNpv(DummyEstateContext aa,
      DummyReplicaRow ab)
   {
      return EstateProjectieSum(aa, ab,
         ac => EstateSum(ac.Select(ad => ad.PresentValue)));
   }

   [Alias("bubs_kasstroom_projecties_v",
      "KSE_BEDRAG_C0")]
   internal static object? CalculateInitialAmount(DummyEstateContext aa,
      DummyReplicaRow ab)
   {
      DummyReplicaRow ac = ab;

      // Sums undiscounted amounts dated on the projection's start day; with no start date the
      // comparison is against DateTime.MinValue.
      return EstateProjectieSum(aa, ab,
         ad => EstateSum(ad
            .Where(ae => ae.CashFlowDate.Date ==
                         (ac.Date("kse_datum_start_projectie") ?? DateTime.MinValue).Date)
            .Select(af => af.Amount)));
   }

   [Alias("bubs_kasstroom_projecties_v",
      "KSE_BEDRAG_NPV_EXCL_C0")]
   internal static object? CalculateNpvExcludingInitial(
      DummyEstateContext aa, DummyReplicaRow ab)
   {
      DummyReplicaRow ac = ab;

      // Uses the opposite date test to CalculateInitialAmount, but sums present values instead of
      // amounts.
      return EstateProjectieSum(aa, ab,
         ad => EstateSum(ad
            .Where(ae => ae.CashFlowDate.Date !=
                         (ac.Date("kse_datum_start_projectie") ?? DateTime.MinValue).Date)
            .Select(af => af.PresentValue)));
   }

   /// <summary>
   /// Both aliases map to this one method and so receive the same value.
   /// </summary>
   [Alias("bubs_kasstroom_projecties_v",
      "KSE_BEDRAG_VERW_INVESTERING")]
   [Alias("bubs_kasstroom_projecties_v",
      "KSE_BEDRAG_BUDGET_INVESTERING")]
   internal static object? CalculateInvestments(
      DummyEstateContext aa, DummyReplicaRow ab)
   {
      // Outflows only: negative amounts, so the result is zero or negative.
      return EstateProjectieSum(aa, ab,
         ad => EstateSum(ad
            .Where(ae => ae.Amount < 0)
            .Select(ac => ac.Amount)));
   }

   [Alias("bubs_kasstroom_projecties_v",
      "KSE_BEDRAG_VERW_DESINV")]
   [Alias("bubs_kasstroom_projecties_v",
      "KSE_BEDRAG_BUDGET_DESINV")]
   internal static object? CalculateDisinvestments(
      DummyEstateContext aa, DummyReplicaRow ab)
   {
      // Inflows only: positive amounts, so the result is zero or positive.
      return EstateProjectieSum(aa, ab,
         ad => EstateSum(ad
            .Where(ae => ae.Amount > 0)
            .Select(ac => ac.Amount)));
   }

   [Alias("bubs_kasstroom_projecties_v",
      "KSE_BEDRAG_VERW_RESULTAAT")]
   [Alias("bubs_kasstroom_projecties_v",
      "KSE_BEDRAG_BUDGET_RESULTAAT")]
   internal static object? CalculateResult(
      DummyEstateContext aa, DummyReplicaRow ab)
   {
      // Net of all amounts, equal to investments plus disinvestments.
      return EstateProjectieSum(aa, ab,
         ac => EstateSum(ac.Select(ad => ad.Amount)));
   }

   /// <summary>
   /// Enumerated lazily, so the lines are built on first iteration and kdlId restarts at 1 each
   /// time the sequence is enumerated. KDL_ID follows the kse, line and date sort, so changing the
   /// sort renumbers the rows.
   /// </summary>
   [Exposed("bubs_kse_dagdetails_v", JoinedAfter = true)]
   internal static IEnumerable<Dictionary<string, object?>>
      GetDailyDetails(
         DummyEstateContext context)
   {
      decimal kdlId = 0m;

      foreach (var line in
               BuildCashFlowLines(context, null)
                  .OrderBy(projectedRow => projectedRow.KseId)
                  .ThenBy(projectedRow => projectedRow.LineId)
                  .ThenBy(projectedRow => projectedRow.CashFlowDate))
      {
         yield return DummyEstateContext.Row(
            ("KDL_ID", ++kdlId),
            ("KSE_ID", line.KseId),
            ("KSL_ID", line.LineId),
            ("PJT_ID", line.SourceRow.Number("pjt_id")),
            ("KBG_ID", line.SourceRow.Number("kbg_id")),
            ("KHG_ID", line.SourceRow.Number("khg_id")),
            ("KVG_ID", line.SourceRow.Number("kvg_id")),
            ("KDL_DATUM_KASSTROOM", line.CashFlowDate),
            ("KDL_BEDRAG_KASSTROOM", line.Amount),
            ("KDL_BEDRAG_KASSTROOM_OORSPRONG",
            line.ReportedAmount),
            ("KDL_BEDRAG_NPV", line.PresentValue),
            ("KDL_BEDRAG_AFRONDING", 0m),
            ("KDL_NK",
            line.LineId.ToString(CultureInfo.InvariantCulture)
            + "#" + line.CashFlowDate.ToString(
               "yyyyMMdd",
               CultureInfo.InvariantCulture)),

            ("KDL_TOELICHTING_BER_I18N",
            line.SourceRow.Text("ksl_toelichting_ber_i18n")),
            ("LKE_ID", line.SourceRow.Number("lke_id")),
            ("LKE_LABEL", line.SourceRow.Text("lke_label")),
            ("LKE_SORTEER_VOLGORDE",
            line.SourceRow.Number("lke_sorteer_volgorde")),
            ("KSL_TYPE_IND", line.SourceRow.Text("ksl_type_ind")),
            ("KSL_VOLGNUMMER", line.SourceRow.Text("ksl_volgnummer")),
            ("KSL_AFGEREKEND_VLAG",
            line.SourceRow.Text("ksl_afgerekend_vlag")));
      }
   }

   /// <summary>
   /// Method B puts the whole amount on the first date and E on the last, compared
   /// case-insensitively. Any other value, null included, spreads it evenly over every calendar day
   /// from first to last.
   /// </summary>
   internal static IEnumerable<(DateTime date, decimal amount)>
      SpreadAmounts(
         string? method,
         DateTime first,
         DateTime last,
         decimal amount)
   {
      if (string.Equals(method, "B",
             StringComparison.OrdinalIgnoreCase))
      {
         // B and E return the dates as given, time of day included, while the daily spread uses
         // dates only.
         yield return (first, amount);
         yield break;
      }

      if (string.Equals(method, "E",
             StringComparison.OrdinalIgnoreCase))
      {
         yield return (last, amount);
         yield break;
      }

      // Both ends count, so equal dates give one day.
      var days = (int)(last.Date - first.Date).TotalDays + 1;

      // Each day but the last gets the amount divided by days, rounded to cents, and the last day
      // takes the remainder so the pieces add up exactly: 100 over 3 days gives 33.33, 33.33 and
      // 33.34.
      var perDay = EstateRound(amount / days);

      for (var i = 0; i < days; i++)
      {
         yield return (
            first.Date.AddDays(i),
            i == days - 1
               ? amount - perDay * (days - 1)
               : perDay);
      }
   }
}
