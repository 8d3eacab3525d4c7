/*
 * Builds what the user interface shows for Draritix Data Discretion and applies the limit a user
 * picks. GetContainers asks the current connection manager for its active data containers and
 * pairs each with a DiscretionView. Summarize, GetShownWithResult and GetSummaryLines work on that
 * list, while GetKindRows, GetSettingsText, GetExplanationText and GetRequestText describe a
 * single view. Nearly all text goes through Translate, which falls back to an English default when
 * the current translations have no such entry. SetLimit writes a level back by sending a set
 * statement through the connection manager and then remembering the applied level for the
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data;

using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;
using Translations = Draritix.Producer.Data.Translations;

namespace Draritix.Producer;

/// <summary>
/// Reads and sets the level of Draritix Data Discretion of data containers on behalf of the user interface.
/// </summary>
public static class DiscretionContainers
{
    /// <summary>
    /// Looks up a property named _name on the Translations type by reflection and reads it from
    /// DataContext.Current.Translations. A missing property, a null value or a value that is not a
    /// string all yield _default. For example, without a "fenladex_ddv_word_visible" property the
    /// call returns "visible". The lookup runs on every call.
    /// </summary>
    public static readonly Func<String, String, String> Translate = (String _name, String _default)
        => (typeof(Translations).GetProperty(_name)?.GetValue(DataContext.Current.Translations) as String)
           ?? _default;

    /// <summary>
    /// Occurs when the opening of a data container is requested.
    /// </summary>
    public static event Action<String> OpenRequested;

    /// <summary>
    /// Raises OpenRequested with the alias as given; without a subscriber the call does nothing.
    /// </summary>
    public static void RequestOpen(String alias)
    {
        OpenRequested?.Invoke(alias);
    }

    /// <summary>
    /// Returns the active data containers, named by their alias.
    /// </summary>
    public static List<DiscretionContainer> GetContainers(
        GlobalState owner
    ,   ExecutionOptions executionOptions
    )
    {
        List<DiscretionContainer> result = new List<DiscretionContainer>();

        // When no connection manager is available, the caller gets an empty list rather than an
        // exception.
        ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

        if (connectionManager == null)
        {
            return result;
        }

        // The list keeps the connection manager's preference order. GetSummaryLines keeps this
        // order for the aliases within each group.
        foreach (KeyValuePair<String, IDataProvider> aliasAndProvider
                     in connectionManager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions))
        {
            // A null alias falls back to the provider's Name, so every container gets a label.
            String name = aliasAndProvider.Key ?? aliasAndProvider.Value.Name;

            // The same name goes both into the container and into the view, so SetLimit and
            // GetRequestText refer to the container by that label.
            result.Add(
                new DiscretionContainer(
                    name
                ,   aliasAndProvider.Value
                ,   DiscretionView.Create(name, aliasAndProvider.Value, executionOptions)
                )
            );
        }

        return result;
    }

    /// <summary>
    /// Only the views take part; the aliases and providers do not affect the summary.
    /// </summary>
    public static DiscretionSummaryState Summarize(IEnumerable<DiscretionContainer> containers)
        => DiscretionView.Summarize(containers.Select(_a => _a.View));

    /// <summary>
    /// The containers to show: those not of a service provider, and those with masked values.
    /// </summary>
    public static List<DiscretionContainer> GetShownWithResult(IEnumerable<DiscretionContainer> containers)
        => containers
            .Where(_a => _a.View.IsServiceProvider == false || _a.View.IsMasked)
            .ToList();

    /// <summary>
    /// Formats containers as the body of a tool tip, one line per container.
    /// </summary>
    public static String GetSummaryToolTip(IList<DiscretionContainer> containers)
        => String.Join(Environment.NewLine, GetSummaryLines(containers));

    /// <summary>
    /// Formats containers as lines: a lead, a line per group of level, and the notice below.
    /// </summary>
    public static List<String> GetSummaryLines(IList<DiscretionContainer> containers)
    {
        List<String> result = new List<string>();

        // Feeds the lead line; with 2 masked containers out of 5 it reads "values masked in 2 of 5
        // data containers."
        Int32 masked = containers.Count(_a => _a.View.IsMasked);

        result.Add(
            StringifyFormat.FormatSafe(
                Translate(
                    "fenladex_ddv_masked_in_par2"
                ,   "Draritix Data Discretion (BETA): values masked in {0} of {1} data containers."
                )
            ,   masked
            ,   containers.Count
            )
        );

        // Sorting on the Boolean puts groups that are not service providers (false) first, then
        // orders by ascending display level. For example, A and B at level 2 and service provider
        // C at level 0 yield a line for "A, B" followed by one for "C (service providers)".
        foreach (IGrouping<(Boolean IsServiceProvider, Int32 DisplayLevel), DiscretionContainer> group
                     in containers
                         .GroupBy(_a => (_a.View.IsServiceProvider, _a.View.DisplayLevel))
                         .OrderBy(_group => _group.Key.IsServiceProvider)
                         .ThenBy(_group => _group.Key.DisplayLevel))
        {
            String aliases
                = String.Join(", ", group.Select(_a => _a.Alias));

            // Each line has the level code, a space, the level name, a colon and the aliases, plus
            // a translated service provider marker where that applies.
            result.Add(
                DiscretionView.GetLevelCode(group.Key.DisplayLevel)
              + " "
              + DiscretionView.GetLevelName(Translate, group.Key.DisplayLevel)
              + ": "
              + aliases
              + (group.Key.IsServiceProvider
                    ? " (" + Translate("fenladex_ddv_service_providers", "service providers") + ")"
                    : String.Empty)
            );
        }

        // The notice closes every list; with no containers the result is just the "0 of 0" lead
        // and this notice.
        result.Add(Translate("fenladex_data_discretion_notice_title", "Reasonable effort, not a guarantee"));

        return result;
    }

    public static List<DiscretionKindRow> GetKindRows(DiscretionView view)
    {
        List<DiscretionKindRow> result = new List<DiscretionKindRow>();

        // Public data yields a single row for kind 0 at level 0 with both flags false, and the
        // loop is skipped.
        if (view.IsPublicData)
        {
            result.Add(
                new DiscretionKindRow(
                    0
                ,   0
                ,   Translate("fenladex_ddv_level_public", "Public")
                ,   Translate(
                        "fenladex_ddv_public_data_only"
                    ,   "public data only (DD0); nothing is masked"
                    )
                ,   false
                ,   false
                )
            );

            return result;
        }

        // Every other view yields exactly six rows, one for each kind from 0 to 5.
        for (int kind = 0; kind < 6; kind++)
        {
            Int32 level = DiscretionView.GetLevelOfKind(kind);
            DiscretionKindState state = view.GetKindState(kind);

            // A shown kind reads "visible"; any other state names the party that masks it.
            String note
                = state == DiscretionKindState.Shown
                    ? Translate("fenladex_ddv_word_visible", "visible")
                    : DiscretionView.GetPartyWord(Translate, view.GetMaskingParty(kind));

            // The fifth argument is true only for MaskedByOther. The sixth is true only when the
            // view is movable and the kind's level does not exceed Ceiling; with Ceiling 3, a kind
            // at level 4 gets false.
            result.Add(
                new DiscretionKindRow(
                    kind
                ,   level
                ,   DiscretionView.GetKindLabel(Translate, kind)
                ,   note
                ,   state == DiscretionKindState.MaskedByOther
                ,   view.IsMovable && (level <= view.Ceiling)
                )
            );
        }

        return result;
    }

    public static String GetSettingsText(DiscretionView view)
    {
        Translations translations = DataContext.Current.Translations;

        // The list always starts with two lines. The parties line picks the "no" text when
        // HoldsLegalEntitiesOnly is true. The second line shows the level code of LevelOfAi, or
        // the no-limit text when it has no value.
        List<String> result
            = new List<string>()
                {
                    translations.fenladex_data_discretion_parties + " "
                  + (view.Settings.HoldsLegalEntitiesOnly
                        ? translations.fenladex_data_discretion_parties_no
                        : translations.fenladex_data_discretion_parties_yes)
                ,   translations.fenladex_data_discretion_highest_level_mcp
                  + ": "
                  + (view.Settings.LevelOfAi.HasValue
                        ? DiscretionView.GetLevelCode((Int32)(DiscretionLevel)view.Settings.LevelOfAi!)
                        : translations.fenladex_data_discretion_no_limit)
                };

        // The lock line appears only when a party other than Nobody holds the lock.
        if (view.LockParty != DiscretionParty.Nobody)
        {
            result.Add(
                StringifyFormat.FormatSafe(
                    Translate(
                        "fenladex_ddv_lock_after_par2"
                    ,   "{0} closed the lock after {1}"
                    )
                ,   DiscretionView.GetPartyName(Translate, view.LockParty)
                ,   (view.Ceiling >= 2)
                        ? DiscretionView.GetKindLabel(Translate, view.Ceiling - 2)
                        : DiscretionView.GetLevelName(Translate, view.Ceiling)
                )
            );
        }

        return String.Join(Environment.NewLine, result);
    }

    /// <summary>
    /// The text below the slider after a move.
    /// </summary>
    public static String GetChangeText(Int32 before, Int32 limit)
    {
        List<String> result
            = new List<string>()
              {
                  Translate(
                        "fenladex_ddv_run_again"
                    ,   "The result on the screen stays as it was read; run the statement again to apply the new limit."
                    )
              };

        // The warning about failing filters is added only when the limit goes down. Moving from 3
        // to 2 gives two lines; moving from 2 to 3 gives only the first.
        if (limit < before)
        {
            result.Add(
                Translate(
                    "fenladex_ddv_masked_condition"
                ,   "A statement which filters on a masked column now fails with itgenddn005."
                )
            );
        }

        return String.Join(Environment.NewLine, result);
    }

    /// <summary>
    /// The tooltip, plus the lock, the own limit and the notice; where there is a party to ask, the question whether
    /// to copy a request.
    /// </summary>
    public static String GetExplanationText(DiscretionView view, out Boolean canAsk)
    {
        // The blank entry separates the tooltip from the lock and limit lines.
        List<String> result = new()
                              {
                                  view.GetTooltip(Translate)
                              ,   String.Empty
                              };

        if (view.LockParty != DiscretionParty.Nobody)
        {
            result.Add(
                StringifyFormat.FormatSafe(
                    Translate(
                        "fenladex_ddv_explain_lock_par2"
                    ,   "{0} set the lock at {1}. Only they can open it."
                    )
                ,   DiscretionView.GetPartyName(Translate, view.LockParty)
                ,   DiscretionView.GetLevelCode(view.Ceiling)
                )
            );
        }

        // The own-limit line appears only while Limit is below Ceiling, that is, when there is
        // room to move the handle down.
        if (view.Limit < view.Ceiling)
        {
            result.Add(
                StringifyFormat.FormatSafe(
                    Translate(
                        "fenladex_ddv_explain_own_par1"
                    ,   "Your own limit is {0}; move the handle down to show more, up to the lock."
                    )
                ,   DiscretionView.GetLevelCode(view.Limit)
                )
            );
        }

        result.Add(String.Empty);
        // Read straight from Translations rather than through Translate, so this line has no
        // English fallback.
        result.Add(DataContext.Current.Translations.fenladex_data_discretion_notice_title);

        // canAsk follows the same condition as the lock line, so the copy question appears exactly
        // when a lock is set.
        canAsk = view.LockParty != DiscretionParty.Nobody;

        if (canAsk)
        {
            result.Add(String.Empty);
            result.Add(
                Translate(
                    "fenladex_ddv_copy_request_question"
                ,   "Copy a request for whoever can change it?"
                )
            );
        }

        return String.Join(Environment.NewLine, result);
    }

    /// <summary>
    /// A request for whoever can change the level.
    /// </summary>
    public static String GetRequestText(DiscretionView view)
        => StringifyFormat.FormatSafe(
            Translate(
                "fenladex_ddv_request_par3"
            ,   "Please raise the level of Draritix Data Discretion (BETA) of data container {0} above {1} for me. Now: {2}"
            )
        ,   view.Name
        ,   DiscretionView.GetLevelCode(view.Ceiling)
        ,   view.GetTooltip(Translate)
        );

    public static String GetNoticeText()
    {
        Translations translations = DataContext.Current.Translations;

        return translations.fenladex_data_discretion_notice_title
             + Environment.NewLine
             + translations.fenladex_data_discretion_notice_text;
    }

    /// <summary>
    /// Sets the limit of a data container, clamped by its view, and returns the limit applied.
    /// </summary>
    public static Int32 SetLimit(
        GlobalState       owner
    ,   ExecutionOptions  executionOptions
    ,   DiscretionContainer container
    ,   Int32         level)
    {
        // Clamping first means the statement, the remembered handle and the return value all carry
        // the same level.
        Int32 applied = container.View.ClampLimit(level);

        DataContext.Current
            .GetConnectionManager(owner, executionOptions)
            .PassthroughSqlAction(
                owner
            ,   executionOptions
            ,   null
            ,   DiscretionView.GetSetStatement(container.Alias, applied)
            ,   null
            ,   null
            ,   null
            );

        // Runs only after PassthroughSqlAction has returned; if that call throws, no level is
        // remembered.
        DiscretionView.RememberHandle(container.Provider, applied);

        return applied;
    }
}
