/*
 * Interprets one provider's discretion settings for display. Levels run from 0 to 7, and the six
 * data kinds sit on levels 2 to 7. Create reads the settings from the provider and checks a weakly
 * keyed table of levels the client stored through RememberHandle, to decide whether the session
 * level is the client's own choice. Every kind's state comes from comparing its level with Limit
 * and Ceiling. The summary, the masking parties, the tooltip and the slider texts are all built on
 * those states, through a translate callback that takes a key and an English default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Client interpretation of a single provider's discretion state.
    /// </summary>
    public sealed class DiscretionView
    {
        /// <summary>
        /// KINDS matches the six entries of KIND_KEYS and KIND_ENGLISH. HIGHEST_LEVEL is the level
        /// of the last kind (5 + 2) and the last index into the eight LEVEL_ENGLISH names.
        /// </summary>
        public const int KINDS = 6;
        public const int HIGHEST_LEVEL = 7;

        /// <summary>
        /// Kind names in server order (kind n has level n + 2).
        /// </summary>
        private static readonly string[] KIND_KEYS = { "company", "amounts", "names", "pay", "health", "passwords" };

        /// <summary>
        /// Runs parallel to KIND_KEYS. Each entry is the English default passed to translate with
        /// the key built from the same index.
        /// </summary>
        private static readonly string[] KIND_ENGLISH =
        {
            "Company data", "Amounts and revenue", "Names and addresses",
            "Pay and notes", "Health and ID numbers", "Passwords"
        };

        /// <summary>
        /// Level names.
        /// </summary>
        private static readonly string[] LEVEL_ENGLISH =
        {
            "Public", "Unclassified", "Internal", "Confidential", "Personal", "Sensitive", "Special", "Secret"
        };

        /// <summary>
        /// Level set by the client per provider, so its own choice can be recognised.
        /// </summary>
        private static readonly ConditionalWeakTable<IDataProvider, StrongBox<int>> handles =
            new ConditionalWeakTable<IDataProvider, StrongBox<int>>();

        public DiscretionView(string name, DiscretionSettings settings, bool isServiceProvider, DiscretionParty dataContainerParty, bool ownChoice)
        {
            Name = name;
            // Every derived property reads Settings, so a null value is rejected here rather than
            // failing later in a getter.
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            IsServiceProvider = isServiceProvider;
            DataContainerParty = dataContainerParty;
            OwnChoice = ownChoice;
        }

        /// <summary>
        /// Raised when the handle value for one provider is set, so other tabs on the same provider can follow.
        /// </summary>
        public static event EventHandler LimitChanged;

        /// <summary>
        /// OwnChoice holds only when the session level equals the value last stored for this
        /// provider. After RememberHandle(p, 4), a session level of 4 gives true. If a script later
        /// sets 5, the result is false and LimitParty reports Script.
        /// </summary>
        public static DiscretionView Create(string name, IDataProvider provider, ExecutionOptions executionOptions)
        {
            DiscretionSettings settings = provider.GetDiscretionSettings(executionOptions);

            // Short-circuiting means the table is only consulted when the server reports a session
            // level.
            bool ownChoice = settings.LevelOfSession.HasValue
                          && handles.TryGetValue(provider, out StrongBox<int> remembered)
                          && remembered.Value == (int)settings.LevelOfSession.Value;

            return new DiscretionView(
                name,
                settings,
                provider.IsServiceProvider,
                GetDataContainerParty(settings.OriginOfDataContainerLevel),
                ownChoice);
        }

        /// <summary>
        /// Maps the server's origin to a party.
        /// </summary>
        public static DiscretionParty GetDataContainerParty(ProviderAttributeNewValueOrigin? origin)
        {
            // A null origin, and any origin other than the two listed, is attributed to the
            // administrator.
            switch (origin)
            {
                case ProviderAttributeNewValueOrigin.ProviderFile:
                    return DiscretionParty.File;

                case ProviderAttributeNewValueOrigin.SetStatement:
                    return DiscretionParty.Script;

                default:
                    return DiscretionParty.Administrator;
            }
        }

        /// <summary>
        /// Statement that sets the maximum discretion level on a data container.
        /// </summary>
        public static string GetSetStatement(string alias, int level)
        {
            // Example: alias "dc" and level 3 give: set maximum-discretion-level@dc 'DD3'.
            return "set maximum-discretion-level@" + alias + " '" + GetLevelCode(level) + "'";
        }

        /// <summary>
        /// ConditionalWeakTable.Add throws when the key already exists, so any earlier entry is
        /// removed first. The table holds the provider weakly, so an entry does not keep it alive.
        /// </summary>
        public static void RememberHandle(IDataProvider provider, int level)
        {
            handles.Remove(provider);
            handles.Add(provider, new StrongBox<int>(level));

            // The provider is the sender, so subscribers can tell whether the change concerns
            // their own provider. With no subscribers nothing is raised.
            LimitChanged?.Invoke(provider, EventArgs.Empty);
        }

        public string Name { get; }

        public DiscretionSettings Settings { get; }

        public bool IsServiceProvider { get; }

        /// <summary>
        /// Who fixed the data container limit.
        /// </summary>
        public DiscretionParty DataContainerParty { get; }

        /// <summary>
        /// True when the client itself set the handle this session.
        /// </summary>
        public bool OwnChoice { get; }

        public bool IsPublicData => Settings.IsPublicData;

        /// <summary>
        /// The level shown. Public data counts as DD0 regardless of a set limit.
        /// </summary>
        public int DisplayLevel => IsPublicData ? 0 : (int)Settings.Level;

        public int Limit => (int)Settings.Level;

        public int Ceiling => (int)Settings.Ceiling;

        /// <summary>
        /// False when the limit cannot be moved.
        /// </summary>
        public bool IsMovable => !IsPublicData && Ceiling >= GetLevelOfKind(0);

        /// <summary>
        /// A ceiling of 7 means no kind is locked. Otherwise every source whose level equals the
        /// ceiling is collected. For example, with ceiling 4, container level 4 and user level 4,
        /// the result is Several.
        /// </summary>
        public DiscretionParty LockParty
        {
            get
            {
                if (Ceiling >= HIGHEST_LEVEL)
                    return DiscretionParty.Nobody;

                List<DiscretionParty> parties = new List<DiscretionParty>();

                if (Settings.LevelOfDataContainer == (DiscretionLevel)Ceiling)
                    parties.Add(DataContainerParty);

                if (Settings.LevelOfUser == (DiscretionLevel)Ceiling)
                    parties.Add(DiscretionParty.Organisation);

                // The AI level only counts when the settings say it applies.
                if (Settings.AppliesToAi && Settings.LevelOfAi == (DiscretionLevel)Ceiling)
                    parties.Add(DiscretionParty.Ai);

                // A ceiling that matches no source yields Nobody.
                return parties.Count == 1 ? parties[0]
                     : parties.Count == 0 ? DiscretionParty.Nobody
                     : DiscretionParty.Several;
            }
        }

        /// <summary>
        /// Who set the limit.
        /// </summary>
        public DiscretionParty LimitParty => OwnChoice ? DiscretionParty.You : DiscretionParty.Script;

        /// <summary>
        /// A kind locked above the ceiling decides the result at once. Otherwise the state is Some
        /// when at least one kind is hidden by the limit, and All when every kind is shown.
        /// </summary>
        public DiscretionSummaryState SummaryState
        {
            get
            {
                bool someone = false;

                for (int kind = 0; kind < KINDS; kind++)
                {
                    switch (GetKindState(kind))
                    {
                        case DiscretionKindState.MaskedByOther: return DiscretionSummaryState.Lock;
                        case DiscretionKindState.MaskedByYou: someone = true; break;
                    }
                }

                return someone ? DiscretionSummaryState.Some : DiscretionSummaryState.All;
            }
        }

        /// <summary>
        /// True for both Some and Lock.
        /// </summary>
        public bool IsMasked => SummaryState != DiscretionSummaryState.All;

        /// <summary>
        /// Kind 0 maps to level 2 and kind 5 to level 7. Levels 0 and 1 have no kind.
        /// </summary>
        public static int GetLevelOfKind(int kind)
        {
            return kind + 2;
        }

        /// <summary>
        /// The limit that shows the given kind and every kind below it.
        /// </summary>
        public static int GetLimitShowingUpTo(int kind)
        {
            return GetLevelOfKind(kind);
        }

        /// <summary>
        /// Example with Limit 3 and Ceiling 5: kinds 0 and 1 (levels 2 and 3) are Shown, kinds 2
        /// and 3 are MaskedByYou, and kinds 4 and 5 (levels 6 and 7) are MaskedByOther.
        /// </summary>
        public DiscretionKindState GetKindState(int kind)
        {
            int level = GetLevelOfKind(kind);

            // Public data shows every kind, whatever the limit.
            if (IsPublicData || level <= Limit)
                return DiscretionKindState.Shown;

            return level > Ceiling ? DiscretionKindState.MaskedByOther : DiscretionKindState.MaskedByYou;
        }

        /// <summary>
        /// A shown kind has no masking party. A kind hidden by the limit is charged to LimitParty,
        /// and one hidden above the ceiling to LockParty.
        /// </summary>
        public DiscretionParty GetMaskingParty(int kind)
        {
            switch (GetKindState(kind))
            {
                case DiscretionKindState.MaskedByYou: return LimitParty;
                case DiscretionKindState.MaskedByOther: return LockParty;
                default: return DiscretionParty.Nobody;
            }
        }

        /// <summary>
        /// Full description for the hover text; names the kinds shown and the parties masking them.
        /// </summary>
        public string GetTooltip(Func<string, string, string> translate)
        {
            return Name + ": " + GetWords(translate) + ".";
        }

        /// <summary>
        /// Joins the parts with "; ". A typical result is "shown up to names and addresses (DD4);
        /// pay and notes masked by you; passwords masked by your organisation".
        /// </summary>
        public string GetWords(Func<string, string, string> translate)
        {
            // Public data returns early, so no masking groups are added.
            if (IsPublicData)
                return translate("fenladex_ddv_public_data_only", "public data only (DD0); nothing is masked");

            var parts = new List<string>();

            if (Limit >= HIGHEST_LEVEL)
            {
                parts.Add(translate("fenladex_ddv_everything_shown", "everything is shown (DD7)"));
            }
            else
            {
                // At limit 2 or higher, the limit is described by its own kind; limit 4 gives kind
                // 2, "names and addresses". Below 2 no kind exists, so the level name is used
                // instead; limit 1 gives "unclassified".
                string lowest = Limit >= 2 ? Lower(GetKindLabel(translate, Limit - 2)) : Lower(GetLevelName(translate, Limit));
                parts.Add(string.Format(CultureInfo.CurrentCulture, translate("fenladex_ddv_shown_up_to_par2", "shown up to {0} ({1})"), lowest, GetLevelCode(Limit)));
            }

            // groups by masking party

            foreach (var group in Enumerable.Range(0, KINDS)
                                            .Where(kind => GetKindState(kind) != DiscretionKindState.Shown)
                                            .GroupBy(kind => GetMaskingParty(kind)))
            {
                // GroupBy keeps the order in which each party first appears, so groups follow the
                // lowest kind they mask.
                string kinds = string.Join(", ", group.Select(kind => Lower(GetKindLabel(translate, kind))));

                parts.Add(string.Format(CultureInfo.CurrentCulture, translate("fenladex_ddv_masked_by_par2", "{0} masked by {1}"), kinds, GetPartyPhrase(translate, group.Key)));
            }

            return string.Join("; ", parts);
        }

        public string GetSliderText(Func<string, string, string> translate)
        {
            // Uses the same kind-or-level-name choice as GetWords, but without lower-casing, since
            // the text follows the name.
            string text = Limit >= 2
                ? string.Format(CultureInfo.CurrentCulture, translate("fenladex_ddv_visible_up_to_par1", "visible up to {0}"), GetKindLabel(translate, Limit - 2))
                : string.Format(CultureInfo.CurrentCulture, translate("fenladex_ddv_visible_up_to_par1", "visible up to {0}"), GetLevelName(translate, Limit));

            // The lock sentence only appears for ceilings 2 to 6. At 7 nothing is locked, and
            // below 2 there is no kind to name. The party uses the capitalised name form because
            // it starts a clause.
            if (Ceiling < HIGHEST_LEVEL && Ceiling >= 2)
                text += "; " + string.Format(CultureInfo.CurrentCulture, translate("fenladex_ddv_lock_after_par2", "{0} closed the lock after {1}"), GetPartyName(translate, LockParty), GetKindLabel(translate, Ceiling - 2));

            return Name + ": " + text;
        }

        /// <summary>
        /// Lower-cases the first letter, so the text reads as part of a sentence.
        /// </summary>
        private static string Lower(string text)
        {
            // Null or empty text is returned unchanged.
            return string.IsNullOrEmpty(text) ? text : char.ToLower(text[0], CultureInfo.CurrentCulture) + text.Substring(1);
        }

        /// <summary>
        /// Combines several providers: the strongest state wins.
        /// </summary>
        public static DiscretionSummaryState Summarize(IEnumerable<DiscretionView> views)
        {
            // With no views the result stays All.
            DiscretionSummaryState result = DiscretionSummaryState.All;

            foreach (DiscretionView view in views)
            {
                DiscretionSummaryState state = view.SummaryState;

                // States are compared by their underlying enum values, so the higher value counts
                // as the stronger state.
                if (state > result)
                    result = state;
            }

            return result;
        }

        /// <summary>
        /// Level code such as DD3.
        /// </summary>
        public static string GetLevelCode(int level)
        {
            // The invariant culture keeps the digits in the code unlocalised.
            return "DD" + level.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Level colour, low to high.
        /// </summary>
        public static string GetColour(int level)
        {
            // Four bands: 0 and below, 1 to 3, 4 to 5, and 6 and above.
            if (level <= 0) return "#23814A";
            if (level <= 3) return "#2F74C8";
            if (level <= 5) return "#B85C00";
            return "#C8323C";
        }

        /// <summary>
        /// File name of the symbol for a level and size.
        /// </summary>
        public static string GetSymbolFileName(int level, int size)
        {
            // The level is clamped to 0..7 but the size is not. Level 9 at size 16 gives
            // discretion_level_7_16.png.
            return "discretion_level_" + Math.Max(0, Math.Min(HIGHEST_LEVEL, level)).ToString(CultureInfo.InvariantCulture)
                 + "_" + size.ToString(CultureInfo.InvariantCulture) + ".png";
        }

        public static string GetLogoFileName(DiscretionSummaryState state, int size)
        {
            // Uses the enum member name lower-cased. Some at size 32 gives
            // discretion_logo_some_32.png.
            return "discretion_logo_" + state.ToString().ToLowerInvariant()
                 + "_" + size.ToString(CultureInfo.InvariantCulture) + ".png";
        }

        public static string GetKindLabel(Func<string, string, string> translate, int kind)
        {
            // The kind is not range-checked. Values outside 0..5 throw IndexOutOfRangeException
            // from the array access.
            return translate("fenladex_ddv_kind_" + KIND_KEYS[kind], KIND_ENGLISH[kind]);
        }

        public static string GetLevelName(Func<string, string, string> translate, int level)
        {
            // Clamping keeps the index inside the eight names. The key is built from the
            // lower-cased English name.
            int index = Math.Max(0, Math.Min(HIGHEST_LEVEL, level));

            return translate("fenladex_ddv_level_" + LEVEL_ENGLISH[index].ToLowerInvariant(), LEVEL_ENGLISH[index]);
        }

        /// <summary>
        /// Short party name.
        /// </summary>
        public static string GetPartyWord(Func<string, string, string> translate, DiscretionParty party)
        {
            // Nobody and any unlisted value fall to the default word.
            switch (party)
            {
                case DiscretionParty.You: return translate("fenladex_ddv_word_you", "by you");
                case DiscretionParty.Organisation: return translate("fenladex_ddv_word_organisation", "organisation");
                case DiscretionParty.Administrator: return translate("fenladex_ddv_word_administrator", "administrator");
                case DiscretionParty.File: return translate("fenladex_ddv_word_file", "file");
                case DiscretionParty.Script: return translate("fenladex_ddv_word_script", "script");
                case DiscretionParty.Ai: return translate("fenladex_ddv_word_ai", "AI");
                case DiscretionParty.Several: return translate("fenladex_ddv_word_several", "several");
                default: return translate("fenladex_ddv_word_visible", "visible");
            }
        }

        /// <summary>
        /// Sentence-start form, as used in the slider lock text.
        /// </summary>
        public static string GetPartyName(Func<string, string, string> translate, DiscretionParty party)
        {
            switch (party)
            {
                case DiscretionParty.You: return translate("fenladex_ddv_name_you", "You");
                case DiscretionParty.Organisation: return translate("fenladex_ddv_name_organisation", "Your organisation");
                case DiscretionParty.Administrator: return translate("fenladex_ddv_name_administrator", "The administrator of the data container");
                case DiscretionParty.File: return translate("fenladex_ddv_name_file", "A file on this computer");
                case DiscretionParty.Script: return translate("fenladex_ddv_name_script", "A statement in a script");
                case DiscretionParty.Ai: return translate("fenladex_ddv_name_ai", "The limit for AI");
                case DiscretionParty.Several: return translate("fenladex_ddv_name_several", "More than one party");
                default: return translate("fenladex_ddv_name_nobody", "Nobody");
            }
        }

        /// <summary>
        /// Phrase form, used after "masked by" in GetWords. Every party without its own case takes
        /// the default phrase.
        /// </summary>
        public static string GetPartyPhrase(Func<string, string, string> translate, DiscretionParty party)
        {
            switch (party)
            {
                case DiscretionParty.You: return translate("fenladex_ddv_by_you", "you");
                case DiscretionParty.Organisation: return translate("fenladex_ddv_by_organisation", "your organisation");
                case DiscretionParty.Administrator: return translate("fenladex_ddv_by_administrator", "your administrator");
                case DiscretionParty.File: return translate("fenladex_ddv_by_file", "a file on this computer");
                case DiscretionParty.Script: return translate("fenladex_ddv_by_script", "a statement in a script");
                case DiscretionParty.Ai: return translate("fenladex_ddv_by_ai", "the limit for AI");
                default: return translate("fenladex_ddv_by_several", "more than one party");
            }
        }

        /// <summary>
        /// The result lies between level 2 and Ceiling. Wish 7 with ceiling 5 gives 5, and wish 0
        /// gives 2. When the ceiling is below 2, the lower bound is applied last and wins, so the
        /// result is 2.
        /// </summary>
        public int ClampLimit(int wish)
        {
            return Math.Max(GetLevelOfKind(0), Math.Min(wish, Ceiling));
        }
    }
}
