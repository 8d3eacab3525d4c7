/*
 * Builds the SQL text and the matching parameter list for the workbench grid and its aggregate
 * counts. BuildRowStatement and BuildCountStatement share BuildFromClause and BuildWhereClause,
 * which emit joins and conditions from the filter's Has… properties and flags. BuildParameters
 * adds a parameter only under the same tests those clauses use (HasMachineStore, HasReferenceJoin,
 * applyFilters), so a count statement needs BuildParameters with includeReferences false and the
 * same applyFilters. The remaining public helpers derive the machine application code and prefix
 * from an application code and compute the machine key on the client side.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Builds the SQL statements of the workbench from the selected
  /// roles and the filters.
  /// </summary>
  /// <remarks>
  /// Every text column is read through a left outer join with its own language
  /// restriction, so a missing translation does not hide the other texts. The
  /// machine text is taken from a second translation application, keyed per
  /// language and per text hash.
  /// </remarks>
  public static class TranslationWorkbenchQuery
  {
    /// <summary>
    /// Used as the first selected column, the default and fallback sort and the tie-breaker;
    /// RestOrder compares sort expressions to it by ordinal equality, so a sort case that means the
    /// resource code must return this exact constant.
    /// </summary>
    private const string AliasResourceCode = "src.tln_resource_code";

    /// <summary>
    /// The machine store key for a text: the per-language prefix (for example
    /// deeplnl) and an underscore, followed by the MD5 of the first 2000
    /// characters of the source text.
    /// </summary>
    public const string MachineResourceCodeFormula =
      ":machine_prefix || '_' || lower(standard_hash(coalesce(substr(src.tln_text, 1, 2000), 'x'), 'MD5'))";

    /// <summary>
    /// The suffix of the machine translation application of a translation application.
    /// </summary>
    public const string MachineApplicationSuffix = "/deepl";

    /// <summary>
    /// The suffix of a source application; it is replaced by the machine
    /// application suffix to find the machine application.
    /// </summary>
    public const string TrunkApplicationSuffix = "/trunk";

    /// <summary>
    /// The word in an application code under which an application counts as a
    /// machine application itself.
    /// </summary>
    public const string MachineApplicationWord = "deepl";

    /// <summary>
    /// The SELECT of the grid; the primary key always trails as technical
    /// columns that are hidden from the grid.
    /// </summary>
    public static string BuildRowStatement(
      TranslationWorkbenchFilter filter,
      TranslationWorkbenchSortColumn sortColumn = TranslationWorkbenchSortColumn.ResourceCode,
      bool sortAscending = true)
    {
      var builder = new StringBuilder();

      builder.AppendLine("select " + AliasResourceCode);
      builder.AppendLine(",      src.tln_id                              src_tln_id");
      builder.AppendLine(",      src.tln_text, src.tln_text_2, src.tln_text_3, src.tln_text_4");
      builder.AppendLine(",      src.tln_language_independent_flag");
      builder.AppendLine(",      src.tln_resource_flag");
      builder.AppendLine(",      src.tln_glossary_flag");
      builder.AppendLine(",      src.tln_date_created                    src_date_created");
      builder.AppendLine(",      src.tln_date_last_updated                src_date_last_updated");
      builder.AppendLine(",      src.tln_updated_by                       src_updated_by");
      builder.AppendLine(",      tgt.tln_id                              tgt_tln_id");
      builder.AppendLine(",      tgt.tln_text tgt_text, tgt.tln_text_2 tgt_text_2, tgt.tln_text_3 tgt_text_3, tgt.tln_text_4 tgt_text_4");
      builder.AppendLine(",      tgt.tln_transaction_updated             tgt_transaction_updated");
      builder.AppendLine(",      tgt.tln_date_last_updated               tgt_date_last_updated");
      builder.AppendLine(",      tgt.tln_updated_by                      tgt_updated_by");

      // The mtl, ref1 and ref2 columns are selected only when BuildFromClause joins that alias;
      // selecting them otherwise would reference an unknown alias.
      if (filter.HasMachineStore)
      {
        builder.AppendLine(",      mtl.tln_text mtl_text, mtl.tln_text_2 mtl_text_2, mtl.tln_text_3 mtl_text_3, mtl.tln_text_4 mtl_text_4");
      }

      if (filter.HasReference1)
      {
        builder.AppendLine(",      ref1.tln_text ref1_text, ref1.tln_text_2 ref1_text_2, ref1.tln_text_3 ref1_text_3, ref1.tln_text_4 ref1_text_4");
      }

      if (filter.HasReference2)
      {
        builder.AppendLine(",      ref2.tln_text ref2_text, ref2.tln_text_2 ref2_text_2, ref2.tln_text_3 ref2_text_3, ref2.tln_text_4 ref2_text_4");
      }

      // The indicator clause starts with a comma and continues the select list, so it must come
      // after the last column and before FROM.
      builder.Append(BuildIndicatorAliasClause(filter));
      builder.Append(BuildFromClause(filter));
      builder.Append(BuildWhereClause(filter));

      string sortExpression = GetSortExpression(filter, sortColumn);

      builder.AppendLine("order");
      // Example: sorting on Target descending gives "by tgt.tln_text desc" followed by a new line
      // ", src.tln_resource_code", which carries no direction and so sorts ascending.
      builder.AppendLine("by     " + sortExpression + (sortAscending ? " asc" : " desc") + RestOrder(sortExpression));

      return builder.ToString();
    }

    /// <summary>
    /// The aggregate counts, either restricted by the filters (applied) or over
    /// all texts (not).
    /// </summary>
    public static string BuildCountStatement(TranslationWorkbenchFilter filter, bool applyFilters)
    {
      var builder = new StringBuilder();

      // With a machine store, total_count equals reviewed_count plus machine_count plus
      // english_count, since the three cases split rows on tgt and mtl presence; without one,
      // machine_count is a literal 0 and english_count takes every row lacking a target.
      builder.AppendLine("select count(*)                                                     total_count");
      builder.AppendLine(",      count(case when tgt.tln_id is not null then 1 end)           reviewed_count");

      if (filter.HasMachineStore)
      {
        builder.AppendLine(",      count(case when tgt.tln_id is null and mtl.tln_id is not null then 1 end) machine_count");
        builder.AppendLine(",      count(case when tgt.tln_id is null and mtl.tln_id is null then 1 end)     english_count");
      }
      else
      {
        builder.AppendLine(",      0                                                            machine_count");
        builder.AppendLine(",      count(case when tgt.tln_id is null then 1 end)               english_count");
      }

      // includeReferences is false here, so a reference join appears only when an applied text or
      // length filter reads that reference column.
      builder.Append(BuildFromClause(filter, false, applyFilters));
      builder.Append(BuildWhereClause(filter, applyFilters));

      return builder.ToString();
    }

    /// <summary>
    /// The parameters in the first-use order of the statements; only the parameters
    /// that are actually referenced are provided, so an unnecessary mandatory
    /// parameter cannot be missing.
    /// </summary>
    public static ParameterList BuildParameters(
      GlobalState owner,
      ExecutionOptions executionOptions,
      TranslationWorkbenchFilter filter,
      bool applyFilters = true,
      bool includeReferences = true)
    {
      var parameters = new ParameterList();

      // These three are always added because the where clause and the target join reference them
      // in every statement.
      parameters.Add(owner, executionOptions, "apn_code", "string", filter.ApplicationCode);
      parameters.Add(owner, executionOptions, "source_lge_code", "string", filter.SourceLanguageCode);
      parameters.Add(owner, executionOptions, "target_lge_code", "string", filter.TargetLanguageCode);

      if (filter.HasMachineStore)
      {
        parameters.Add(owner, executionOptions, "machine_apn_code", "string", filter.MachineApplicationCode);
        parameters.Add(owner, executionOptions, "machine_prefix", "string", filter.MachinePrefix);
      }

      // Calls HasReferenceJoin with the same arguments the from clause would use, so the parameter
      // exists exactly when its join does.
      if (HasReferenceJoin(filter, TranslationWorkbenchTextColumn.Reference1, includeReferences, applyFilters))
      {
        parameters.Add(owner, executionOptions, "ref1_lge_code", "string", filter.Reference1LanguageCode);
      }

      if (HasReferenceJoin(filter, TranslationWorkbenchTextColumn.Reference2, includeReferences, applyFilters))
      {
        parameters.Add(owner, executionOptions, "ref2_lge_code", "string", filter.Reference2LanguageCode);
      }

      // Every filter parameter below is gated on applyFilters because BuildWhereClause emits its
      // condition only when filters apply.
      if (applyFilters && filter.HasResourceCodePattern)
      {
        parameters.Add(owner, executionOptions, "resource_code_pattern", "string", filter.ResourceCodePatternForLike);
      }

      if (applyFilters && filter.HasText)
      {
        parameters.Add(owner, executionOptions, "text", "string", filter.Text);
      }

      if (applyFilters && filter.MinimumLength.HasValue)
      {
        parameters.Add(owner, executionOptions, "minimum_length", "int32", filter.MinimumLength.Value);
      }

      if (applyFilters && filter.MaximumLength.HasValue)
      {
        parameters.Add(owner, executionOptions, "maximum_length", "int32", filter.MaximumLength.Value);
      }

      if (applyFilters && filter.ChangedSince.HasValue)
      {
        parameters.Add(owner, executionOptions, "changed_since", "datetime", filter.ChangedSince.Value);
      }

      return parameters;
    }

    /// <summary>
    /// Example: Reference1 set, includeReferences false, applyFilters true, Text "abc" and
    /// TextColumn Reference1 gives true; the same with TextColumn Target gives false; with no
    /// Reference1 language it is false in every case.
    /// </summary>
    private static bool HasReferenceJoin(
      TranslationWorkbenchFilter filter,
      TranslationWorkbenchTextColumn column,
      bool includeReferences,
      bool applyFilters)
    {
      bool hasRole = column == TranslationWorkbenchTextColumn.Reference1
        ? filter.HasReference1
        : filter.HasReference2;

      return hasRole
        && (includeReferences
          || (applyFilters && filter.ReadsTextColumn && filter.TextColumn == column));
    }

    /// <summary>
    /// The WHEN order matters: a target row yields 1 even when a machine row also exists, a
    /// machine-only row yields 2 (only with a machine store), and any other row yields 3.
    /// </summary>
    private static string BuildIndicatorAliasClause(TranslationWorkbenchFilter filter)
    {
      var builder = new StringBuilder();

      builder.AppendLine(",      case");
      builder.AppendLine("       when tgt.tln_id is not null then 1");

      if (filter.HasMachineStore)
      {
        builder.AppendLine("       when mtl.tln_id is not null then 2");
      }

      builder.AppendLine("       else 3");
      builder.AppendLine("       end                                     origin_indicator");

      return builder.ToString();
    }

    private static string BuildFromClause(
      TranslationWorkbenchFilter filter,
      bool includeReferences = true,
      bool applyFilters = true)
    {
      var builder = new StringBuilder();

      builder.AppendLine("from   fenladex_translations_v src");
      // The target join keeps the source application and resource code but switches to the target
      // language; being a left outer join, source rows without a target stay in the result.
      builder.Append(BuildLanguageJoin("tgt", "src.apn_code", ":target_lge_code"));

      if (filter.HasMachineStore)
      {
        builder.AppendLine("left");
        builder.AppendLine("outer");
        builder.AppendLine("join   fenladex_translations_v mtl");
        // The machine join uses another application and matches on the hashed source text rather
        // than the resource code, so source texts sharing their first 2000 characters share one
        // machine text.
        builder.AppendLine("on     mtl.apn_code          = :machine_apn_code");
        builder.AppendLine("and    mtl.lge_code          = :target_lge_code");
        builder.AppendLine("and    mtl.tln_resource_code = " + MachineResourceCodeFormula);
      }

      if (HasReferenceJoin(filter, TranslationWorkbenchTextColumn.Reference1, includeReferences, applyFilters))
      {
        builder.Append(BuildLanguageJoin("ref1", "src.apn_code", ":ref1_lge_code"));
      }

      if (HasReferenceJoin(filter, TranslationWorkbenchTextColumn.Reference2, includeReferences, applyFilters))
      {
        builder.Append(BuildLanguageJoin("ref2", "src.apn_code", ":ref2_lge_code"));
      }

      return builder.ToString();
    }

    private static string BuildLanguageJoin(string alias, string apnCodeExpression, string lgeCodeParameter)
    {
      var builder = new StringBuilder();

      builder.AppendLine("left");
      builder.AppendLine("outer");
      builder.AppendLine("join   fenladex_translations_v " + alias);
      builder.AppendLine("on     " + alias + ".apn_code          = " + apnCodeExpression);
      builder.AppendLine("and    " + alias + ".lge_code          = " + lgeCodeParameter);
      builder.AppendLine("and    " + alias + ".tln_resource_code = src.tln_resource_code");

      return builder.ToString();
    }

    private static string BuildWhereClause(TranslationWorkbenchFilter filter, bool applyFilters = true)
    {
      var builder = new StringBuilder();

      // The source application and language restrict every statement, counts over all texts
      // included.
      builder.AppendLine("where  src.apn_code = :apn_code");
      builder.AppendLine("and    src.lge_code = :source_lge_code");

      if (applyFilters)
      {
        // A null condition, as for ShowMode All or an unknown value, adds no restriction.
        string showCondition = GetShowCondition(filter);

        if (showCondition != null)
        {
          builder.AppendLine("and    " + showCondition);
        }

        if (filter.HasResourceCodePattern)
        {
          builder.AppendLine("and    src.tln_resource_code like :resource_code_pattern");
        }

        if (filter.HasText)
        {
          // Case-insensitive; INSTR is used instead of LIKE so the search text
          // holds no wildcards.
          builder.AppendLine("and    instr(lower(" + GetTextColumn(filter) + "), lower(:text)) > 0");
        }

        // Minimum and maximum may both apply, forming an inclusive range over the same alias as
        // the text search.
        if (filter.MinimumLength.HasValue)
        {
          builder.AppendLine("and    " + GetLengthExpression(filter) + " >= :minimum_length");
        }

        if (filter.MaximumLength.HasValue)
        {
          builder.AppendLine("and    " + GetLengthExpression(filter) + " <= :maximum_length");
        }

        if (filter.ChangedSince.HasValue)
        {
          // A row qualifies when either the source or the target changed on or after the date;
          // without a target row the source date stands in for it.
          builder.AppendLine("and    greatest(src.tln_date_last_updated, coalesce(tgt.tln_date_last_updated, src.tln_date_last_updated)) >= :changed_since");
        }
      }

      // Unlike the other filters this one applies even when applyFilters is false, so the
      // unfiltered counts also skip language-independent texts while the flag is set.
      if (filter.HideLanguageIndependent)
      {
        builder.AppendLine("and    src.tln_language_independent_flag = 'N'");
      }

      return builder.ToString();
    }

    /// <summary>
    /// The two proposal modes fall back to a plain untranslated test without a machine store,
    /// because the mtl alias would not exist; the embedded line break continues the where clause
    /// layout.
    /// </summary>
    private static string GetShowCondition(TranslationWorkbenchFilter filter)
    {
      switch (filter.ShowMode)
      {
        case TranslationWorkbenchShowMode.All:
          return null;
        case TranslationWorkbenchShowMode.Translated:
          return "tgt.tln_id is not null";
        case TranslationWorkbenchShowMode.Untranslated:
          return "tgt.tln_id is null";
        case TranslationWorkbenchShowMode.UntranslatedWithProposal:
          return filter.HasMachineStore
            ? "tgt.tln_id is null\nand    mtl.tln_id is not null"
            : "tgt.tln_id is null";
        case TranslationWorkbenchShowMode.UntranslatedWithoutProposal:
          return filter.HasMachineStore
            ? "tgt.tln_id is null\nand    mtl.tln_id is null"
            : "tgt.tln_id is null";
        default:
          return null;
      }
    }

    /// <summary>
    /// The four text parts are concatenated so a search can match text spanning two parts.
    /// </summary>
    private static string GetTextColumn(TranslationWorkbenchFilter filter)
    {
      string alias = GetTextAlias(filter);

      return alias + ".tln_text || " + alias + ".tln_text_2 || " + alias + ".tln_text_3 || " + alias + ".tln_text_4";
    }

    private static string GetLengthExpression(TranslationWorkbenchFilter filter)
    {
      string alias = GetTextAlias(filter);

      // Example: part lengths 10, null, 5 and null give 10 + 0 + 5 + 0 = 15; only the first part
      // is not coalesced.
      return "(length(" + alias + ".tln_text) + coalesce(length(" + alias + ".tln_text_2), 0) + coalesce(length(" + alias + ".tln_text_3), 0) + coalesce(length(" + alias + ".tln_text_4), 0))";
    }

    /// <summary>
    /// Falls back to src when the chosen role has no join, keeping the generated expression valid
    /// for a missing machine store or reference language.
    /// </summary>
    private static string GetTextAlias(TranslationWorkbenchFilter filter)
    {
      switch (filter.TextColumn)
      {
        case TranslationWorkbenchTextColumn.Target:
          return "tgt";

        case TranslationWorkbenchTextColumn.Machine:
          return filter.HasMachineStore ? "mtl" : "src";

        case TranslationWorkbenchTextColumn.Reference1:
          return filter.HasReference1 ? "ref1" : "src";

        case TranslationWorkbenchTextColumn.Reference2:
          return filter.HasReference2 ? "ref2" : "src";

        default:
          return "src";
      }
    }

    private static string GetSortExpression(
      TranslationWorkbenchFilter filter,
      TranslationWorkbenchSortColumn sortColumn)
    {
      switch (sortColumn)
      {
        case TranslationWorkbenchSortColumn.Source:
          return "src.tln_text";
        case TranslationWorkbenchSortColumn.Target:
          return "tgt.tln_text";
        case TranslationWorkbenchSortColumn.Machine:
          // Sorting on a role that is not joined falls back to the resource code, which RestOrder
          // then recognises and adds no duplicate tie-breaker.
          return filter.HasMachineStore ? "mtl.tln_text" : AliasResourceCode;
        case TranslationWorkbenchSortColumn.Reference1:
          return filter.HasReference1 ? "ref1.tln_text" : AliasResourceCode;
        case TranslationWorkbenchSortColumn.Reference2:
          return filter.HasReference2 ? "ref2.tln_text" : AliasResourceCode;
        case TranslationWorkbenchSortColumn.Status:
          return "origin_indicator";
        case TranslationWorkbenchSortColumn.Updated:
          return "coalesce(tgt.tln_date_last_updated, src.tln_date_last_updated)";
        case TranslationWorkbenchSortColumn.UpdatedBy:
          return "coalesce(tgt.tln_updated_by, src.tln_updated_by)";
        default:
          return AliasResourceCode;
      }
    }

    /// <summary>
    /// The secondary sort keeps the row order deterministic when the main sort
    /// ties; it is left out when sorting on the resource code itself.
    /// </summary>
    private static string RestOrder(string sortExpression)
    {
      // The returned text starts with a new line and a comma so it appends directly after the
      // direction keyword.
      return sortExpression.Equals(AliasResourceCode, StringComparison.Ordinal)
        ? string.Empty
        : Environment.NewLine + ",      " + AliasResourceCode;
    }

    /// <summary>
    /// The machine resource code as used in the translation database: the
    /// prefix, an underscore and the MD5 of the source text, whole or the first
    /// 2000 characters of it.
    /// </summary>
    public static string ComputeMachineResourceCode(string machinePrefix, string sourceText)
    {
      // Example: a 2500-character text hashes its first 2000 characters, and a null or empty text
      // hashes the single character "x", as the coalesce in the SQL formula does for a null text.
      string hashedText = string.IsNullOrEmpty(sourceText) ? "x" : (sourceText.Length <= 2000 ? sourceText : sourceText.Substring(0, 2000));

      using (MD5 md5 = MD5.Create())
      {
        // The text is hashed as UTF-8 bytes, and each of the 16 hash bytes becomes two lowercase
        // hex digits, giving 32 characters after the prefix and underscore.
        byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(hashedText));
        var builder = new StringBuilder(hash.Length * 2);

        foreach (byte b in hash)
        {
          builder.Append(b.ToString("x2", CultureInfo.InvariantCulture));
        }

        return machinePrefix + "_" + builder.ToString();
      }
    }

    /// <summary>
    /// The machine translation application belonging to a translation
    /// application, or null for an application that is a machine application itself.
    /// </summary>
    public static string GetMachineApplicationCodeFor(string applicationCode)
    {
      // Any application whose code contains the machine word, in any letter case, counts as a
      // machine application and gets no machine application of its own.
      if (applicationCode.AsSpan().Contains(MachineApplicationWord.AsSpan(), StringComparison.OrdinalIgnoreCase))
      {
        return null;
      }

      // A code without the trunk suffix gets the machine suffix appended, for example
      // "repos/abc/branch" becomes "repos/abc/branch" plus the suffix.
      if (!applicationCode.EndsWith(TrunkApplicationSuffix, StringComparison.Ordinal))
      {
        return applicationCode + MachineApplicationSuffix;
      }

      // A code ending in the trunk suffix has it replaced, for example "repos/abc/trunk" becomes
      // "repos/abc" plus the machine suffix.
      return applicationCode.Substring(0, applicationCode.Length - TrunkApplicationSuffix.Length) + MachineApplicationSuffix;
    }

    /// <summary>
    /// The project segment of a translation application code of the form
    /// repos/{project}/trunk (lowercase letters only), or null.
    /// </summary>
    public static string GetMachinePrefixFor(string applicationCode)
    {
      // Only lowercase letters form the middle segment: "repos/abc/trunk" yields "abc", while
      // "repos/Abc/trunk", "repos/abc/trunk/x" and a null code, matched as empty, all yield null.
      Match segments = Regex.Match(applicationCode ?? string.Empty, "^repos/([a-z]+)/trunk$");

      return segments.Success ? segments.Groups[1].Value : null;
    }
  }
}
