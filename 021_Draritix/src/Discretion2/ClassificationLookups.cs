/*
 * Builds a delimited string of classification codes for an entity, exposed as a computed column on
 * six entity views. Each wrapper names a link view and its id column, then passes the row's id
 * from that same column to EstateClassificationSeries, which gathers the matching kle_code values
 * from the link view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

internal static class ClassificationLookups
{
   private static string? EstateClassificationSeries(
      DummyEstateContext aa,
      string ab,
      string ac,
      object? id)
   {
      // A null id and an id with no matching codes both yield ";;;;".
      if (id is null)
      {
         return ";;;;";
      }

      // Ids are matched by their invariant-culture text with ordinal comparison, so the link
      // column must render to the same string as the entity's id.
      var ad = Convert.ToString(
         id,
         CultureInfo.InvariantCulture) ?? string.Empty;

      List<string> ae = [];

      // Every call scans the full link view.
      foreach (var af in aa.Rows(ab))
      {
         if (string.Equals(
                Convert.ToString(af[ac], CultureInfo.InvariantCulture),
                ad,
                StringComparison.Ordinal))
         {
            var ag = af.Text("kle_code");

            // Link rows without a kle_code are skipped.
            if (ag is not null)
            {
               ae.Add(ag);
            }
         }
      }

      // An ordinal sort keeps the output order independent of culture.
      ae.Sort(StringComparer.Ordinal);

      // Dots inside a code become ';', codes are joined by ";;;;" and the result is wrapped in
      // ";;": codes A.1 and B give ";;A;1;;;;B;;".
      return ";;" + string.Join(";;;;",
         ae.Select(ai => ai.Replace('.', ';'))) + ";;";
   }

   [Alias("bubs_projecten_v",
      "PJT_KLASSIFICATIE_REEKS")]
   internal static object? ProjectClassificationPath(
      DummyEstateContext aa,
      DummyReplicaRow ab)
   {
      return EstateClassificationSeries(
         aa,
         "bubs_pjt_kle_v",
         "pjt_id",
         ab["pjt_id"]);
   }

   [Alias("bubs_leveranciers_v",
      "LVR_KLASSIFICATIE_REEKS")]
   internal static object? SupplierClassificationPath(
      DummyEstateContext aa,
      DummyReplicaRow ab)
   {
      return EstateClassificationSeries(
         aa,
         "bubs_lvr_kle_v",
         "lvr_id",
         ab["lvr_id"]);
   }

   [Alias("bubs_gebruikers_v",
      "GBR_KLASSIFICATIE_REEKS")]
   internal static object? UserClassificationPath(
      DummyEstateContext aa,
      DummyReplicaRow ab)
   {
      return EstateClassificationSeries(
         aa,
         "bubs_gbr_kle_v",
         "gbr_id",
         ab["gbr_id"]);

   }

   [Alias("bubs_units_v",
      "UNT_KLASSIFICATIE_REEKS")]
   internal static object? UnitClassificationPath(
      DummyEstateContext aa,
      DummyReplicaRow ab)
   {
      return EstateClassificationSeries(
         aa,
         "bubs_unt_kle_v",
         "unt_id",
         ab["unt_id"]);
   }

   [Alias("bubs_taken_v",
      "TAK_KLASSIFICATIE_REEKS")]
   internal static object? TaskClassificationPath(
      DummyEstateContext aa,
      DummyReplicaRow ab)
   {
      return EstateClassificationSeries(
         aa,
         "bubs_tak_kle_v",
         "tak_id",
         ab["tak_id"]);
   }

   [Alias("bubs_documenten_v",
      "DCT_KLASSIFICATIE_REEKS")]
   internal static object? DocumentClassificationPath(
      DummyEstateContext aa,
      DummyReplicaRow ab)
   {
      return EstateClassificationSeries(
         aa,
         "bubs_dct_kle_v",
         "dct_id",
         ab["dct_id"]);
   }
}
