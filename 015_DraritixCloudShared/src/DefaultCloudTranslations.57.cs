/*
 * Turns fixed translation keys into named static accessors. Each method passes its GlobalState and
 * ExecutionOptions arguments unchanged to TranslationsBase.GetTranslationOfKey, along with a
 * string literal that matches its own name character for character, and returns what that call
 * yields. No method reads or writes a field or calls another member of this class. They can
 * therefore be called in any order and any number of times, and each call does its own lookup. The
 * keys fall into groups by shared prefix (freeze_, h_a_, h_c1_ to h_c8_, h_dialog, h_file), and
 * the methods follow the ordinal order of their keys.
 */
namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : global::Draritix.Data.DefaultTranslations
{
    /// <summary>
    /// The string literal is the only link between an accessor and its stored text. Renaming this
    /// method without editing the literal keeps the lookup on the old key. Editing only the literal
    /// changes which text the old name returns, and every caller follows silently. Removing or
    /// renaming the method breaks callers at compile time, but changing the literal does not.
    /// </summary>
    public static string fenladex_cloud_prg_freeze_these_steps(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The global:: prefix keeps a type or namespace named Draritix declared under
        // Draritix.Cloud.Shared from capturing this name. Because the method is static, nothing
        // overridden in DefaultTranslations or a subclass takes part in the lookup. A subclass
        // method of the same name only hides this one for callers who name the subclass.
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_freeze_these_steps");
    }

    /// <summary>
    /// This key sorts after freeze_these_steps because, at the first character where the two
    /// differ, 'e' in "these" comes before 'i' in "this" in ordinal comparison. A new freeze_ key
    /// keeps that order only if it is placed by the same comparison.
    /// </summary>
    public static string fenladex_cloud_prg_freeze_this_step(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // owner and executionOptions are forwarded without a null check. How a null argument is
        // handled is therefore decided entirely inside GetTranslationOfKey, not here.
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_freeze_this_step");
    }

    /// <summary>
    /// This is the first h_a_ key. Its third segments sort 'f' &lt; 'p' &lt; 's', so fileread comes
    /// before platform and platform before step. All three sort after the freeze_ keys because 'h'
    /// (0x68) is above 'f' (0x66).
    /// </summary>
    public static string fenladex_cloud_prg_h_a_fileread(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        // Nothing is cached between calls. Each call repeats the lookup with the arguments it
        // receives, so the returned string depends on owner and executionOptions as they are at
        // that moment.
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_a_fileread");
    }

    /// <summary>
    /// The method adds no formatting, trimming or fallback of its own. The caller receives exactly
    /// the string that GetTranslationOfKey returns for this key.
    /// </summary>
    public static string fenladex_cloud_prg_h_a_platform(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_a_platform");
    }

    /// <summary>
    /// This key shares its final word with freeze_this_step, but the two full literals differ, so
    /// they name separate keys with separate stored text.
    /// </summary>
    public static string fenladex_cloud_prg_h_a_step(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_a_step");
    }

    /// <summary>
    /// This starts the h_c1_ group. Like h_c7_, it holds only numbered text_ keys and a title, with
    /// no gN keys.
    /// </summary>
    public static string fenladex_cloud_prg_h_c1_text_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c1_text_1");
    }

    /// <summary>
    /// The numeric suffix is part of the literal. text_1, text_2 and text_3 are three independent
    /// keys, not positions in a list, and this accessor does not depend on text_1 being present.
    /// </summary>
    public static string fenladex_cloud_prg_h_c1_text_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c1_text_2");
    }

    /// <summary>
    /// Suffixes compare as characters, not numbers. text_3 comes before the title only because 'e'
    /// in "text_" sorts below 'i' in "title".
    /// </summary>
    public static string fenladex_cloud_prg_h_c1_text_3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c1_text_3");
    }

    /// <summary>
    /// Every group from h_c1_ to h_c8_ ends with a _title key. "title" sorts after "text_" ('i'
    /// &gt; 'e') and after every "g" key ('t' &gt; 'g').
    /// </summary>
    public static string fenladex_cloud_prg_h_c1_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c1_title");
    }

    /// <summary>
    /// This starts the h_c2_, the largest group here. It has gN keys from g1 to g10, and each gN is
    /// followed by at least one gNm_ key.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g1");
    }

    /// <summary>
    /// g10 sits directly after g1, not after g9, because keys are compared as strings. "g1" is a
    /// prefix of "g10" and so comes first, and the numeric value of the suffix plays no part.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g10(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g10");
    }

    /// <summary>
    /// g10m_1 comes before g1m_1 because, after the shared "g1", the next characters are '0' (0x30)
    /// and 'm' (0x6D), and the smaller code point sorts first.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g10m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g10m_1");
    }

    /// <summary>
    /// This is the m_1 companion of g1. It is a separate key, and its lookup neither calls the g1
    /// accessor nor relies on it.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g1m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g1m_1");
    }

    /// <summary>
    /// g2 through g9 repeat the same layout: a gN key followed by its gNm_1 key, in ordinal order.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g2");
    }

    /// <summary>
    /// Each literal equals its method's name, and no two method names here are the same. So no two
    /// accessors in this class resolve the same key.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g2m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g2m_1");
    }

    /// <summary>
    /// The body is identical to every other accessor except for the literal. A change to how
    /// lookups are made has to be repeated in each method to keep them consistent.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g3");
    }

    /// <summary>
    /// The method is static and public, so callers reach it through the class name and need no
    /// DefaultCloudTranslations instance.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g3m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g3m_1");
    }

    /// <summary>
    /// No parameter accepts a key, so this accessor can only ever look up the one key in its
    /// literal.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g4");
    }

    public static string fenladex_cloud_prg_h_c2_g4m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g4m_1");
    }

    /// <summary>
    /// g5 sorts after g4m_1 because, after "g", the next character '5' is above '4'. The m suffix
    /// of the previous key is never reached in that comparison.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g5(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g5");
    }

    public static string fenladex_cloud_prg_h_c2_g5m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g5m_1");
    }

    /// <summary>
    /// The literal is written in full rather than built from the shared prefix, so searching the
    /// source for the full key finds its accessor directly.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g6(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g6");
    }

    public static string fenladex_cloud_prg_h_c2_g6m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g6m_1");
    }

    /// <summary>
    /// g7 and g7m_1 repeat the gN / gNm_1 layout. A further m entry for g7 would be named g7m_2 and
    /// sort after g7m_1.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g7(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g7");
    }

    public static string fenladex_cloud_prg_h_c2_g7m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g7m_1");
    }

    /// <summary>
    /// g8 follows g7m_1 because '8' is above '7' at the character after "g".
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g8(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g8");
    }

    public static string fenladex_cloud_prg_h_c2_g8m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g8m_1");
    }

    /// <summary>
    /// g9 is the last single-digit gN key in h_c2_. It sorts after g8m_1 and before its own
    /// companions, because "g9" is a prefix of them.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g9(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g9");
    }

    /// <summary>
    /// g9 has two m entries, m_1 and m_2. g2 in h_c8_ is the only other key here with a second m
    /// entry.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g9m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g9m_1");
    }

    /// <summary>
    /// m_2 sorts after m_1 because '2' is above '1'. It is looked up independently, so it does not
    /// require m_1 to have been read first.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_g9m_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_g9m_2");
    }

    /// <summary>
    /// h_c2_text_1 comes after all of the group's g keys because 't' (0x74) is above 'g' (0x67).
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_text_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_text_1");
    }

    /// <summary>
    /// This is the second and last text_ key of h_c2_. It sorts after text_1 and before the group's
    /// title.
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_text_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_text_2");
    }

    /// <summary>
    /// This closes h_c2_. The next group starts at h_c3_ because '3' is above '2' at the character
    /// after "c".
    /// </summary>
    public static string fenladex_cloud_prg_h_c2_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c2_title");
    }

    /// <summary>
    /// This starts h_c3_, which has six gN keys (g1 to g6), each with a single m_1 companion,
    /// followed by one text_ key and a title.
    /// </summary>
    public static string fenladex_cloud_prg_h_c3_g1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g1");
    }

    /// <summary>
    /// This is the m_1 companion of h_c3_g1. Its literal differs from the h_c2_ key of the same
    /// shape only in the group digit, so the two resolve different text.
    /// </summary>
    public static string fenladex_cloud_prg_h_c3_g1m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g1m_1");
    }

    /// <summary>
    /// g2 follows g1m_1 because '2' is above '1' at the character after "g".
    /// </summary>
    public static string fenladex_cloud_prg_h_c3_g2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g2");
    }

    public static string fenladex_cloud_prg_h_c3_g2m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g2m_1");
    }

    public static string fenladex_cloud_prg_h_c3_g3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g3");
    }

    public static string fenladex_cloud_prg_h_c3_g3m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g3m_1");
    }

    /// <summary>
    /// g4 and g4m_1 keep the pattern in which each gN is immediately followed by its m entries.
    /// </summary>
    public static string fenladex_cloud_prg_h_c3_g4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g4");
    }

    public static string fenladex_cloud_prg_h_c3_g4m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g4m_1");
    }

    public static string fenladex_cloud_prg_h_c3_g5(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g5");
    }

    public static string fenladex_cloud_prg_h_c3_g5m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g5m_1");
    }

    /// <summary>
    /// g6 is the highest gN key in h_c3_. Its companion g6m_1 closes the g part of the group.
    /// </summary>
    public static string fenladex_cloud_prg_h_c3_g6(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g6");
    }

    public static string fenladex_cloud_prg_h_c3_g6m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_g6m_1");
    }

    /// <summary>
    /// This is the only text_ key in h_c3_. It sorts after g6m_1 because 't' is above 'g'.
    /// </summary>
    public static string fenladex_cloud_prg_h_c3_text_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_text_1");
    }

    /// <summary>
    /// This title closes h_c3_. Like every other title here, it is looked up through the same
    /// single call with no extra arguments.
    /// </summary>
    public static string fenladex_cloud_prg_h_c3_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c3_title");
    }

    /// <summary>
    /// This starts h_c4_, with three gN keys and their m_1 companions, then two text_ keys and a
    /// title.
    /// </summary>
    public static string fenladex_cloud_prg_h_c4_g1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c4_g1");
    }

    public static string fenladex_cloud_prg_h_c4_g1m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c4_g1m_1");
    }

    /// <summary>
    /// g2 in h_c4_ differs from g2 in h_c2_ and h_c3_ only in the group digit. Copying an accessor
    /// between groups therefore requires editing both the method name and the literal.
    /// </summary>
    public static string fenladex_cloud_prg_h_c4_g2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c4_g2");
    }

    public static string fenladex_cloud_prg_h_c4_g2m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c4_g2m_1");
    }

    /// <summary>
    /// g3 is the last gN key of h_c4_.
    /// </summary>
    public static string fenladex_cloud_prg_h_c4_g3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c4_g3");
    }

    public static string fenladex_cloud_prg_h_c4_g3m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c4_g3m_1");
    }

    /// <summary>
    /// The first text_ key of h_c4_ sorts after g3m_1 because 't' is above 'g'.
    /// </summary>
    public static string fenladex_cloud_prg_h_c4_text_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c4_text_1");
    }

    public static string fenladex_cloud_prg_h_c4_text_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c4_text_2");
    }

    /// <summary>
    /// This title closes h_c4_.
    /// </summary>
    public static string fenladex_cloud_prg_h_c4_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c4_title");
    }

    /// <summary>
    /// This starts h_c5_, which holds a single g1 pair and then seven numbered text_ keys.
    /// </summary>
    public static string fenladex_cloud_prg_h_c5_g1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c5_g1");
    }

    /// <summary>
    /// This is the only m entry in h_c5_, the companion of g1.
    /// </summary>
    public static string fenladex_cloud_prg_h_c5_g1m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c5_g1m_1");
    }

    /// <summary>
    /// The seven text_ keys of h_c5_ run from text_1 to text_7. Each is its own lookup with no link
    /// to its neighbours.
    /// </summary>
    public static string fenladex_cloud_prg_h_c5_text_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c5_text_1");
    }

    public static string fenladex_cloud_prg_h_c5_text_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c5_text_2");
    }

    public static string fenladex_cloud_prg_h_c5_text_3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c5_text_3");
    }

    /// <summary>
    /// text_4 follows text_3 in ordinal order. The suffixes are all one digit here, so string order
    /// and numeric order agree.
    /// </summary>
    public static string fenladex_cloud_prg_h_c5_text_4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c5_text_4");
    }

    public static string fenladex_cloud_prg_h_c5_text_5(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c5_text_5");
    }

    public static string fenladex_cloud_prg_h_c5_text_6(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c5_text_6");
    }

    /// <summary>
    /// text_7 is the last text_ key of h_c5_. It sorts before the title because 'e' in "text_" is
    /// below 'i' in "title".
    /// </summary>
    public static string fenladex_cloud_prg_h_c5_text_7(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c5_text_7");
    }

    /// <summary>
    /// This title closes h_c5_.
    /// </summary>
    public static string fenladex_cloud_prg_h_c5_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c5_title");
    }

    /// <summary>
    /// This starts h_c6_, with four gN keys (g1 to g4) and their m_1 companions, five text_ keys
    /// and a title.
    /// </summary>
    public static string fenladex_cloud_prg_h_c6_g1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_g1");
    }

    public static string fenladex_cloud_prg_h_c6_g1m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_g1m_1");
    }

    public static string fenladex_cloud_prg_h_c6_g2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_g2");
    }

    public static string fenladex_cloud_prg_h_c6_g2m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_g2m_1");
    }

    /// <summary>
    /// g3 follows g2m_1 because '3' is above '2' at the character after "g".
    /// </summary>
    public static string fenladex_cloud_prg_h_c6_g3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_g3");
    }

    public static string fenladex_cloud_prg_h_c6_g3m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_g3m_1");
    }

    public static string fenladex_cloud_prg_h_c6_g4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_g4");
    }

    /// <summary>
    /// g4m_1 ends the g part of h_c6_, and the text_ keys follow.
    /// </summary>
    public static string fenladex_cloud_prg_h_c6_g4m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_g4m_1");
    }

    /// <summary>
    /// This begins the five text_ keys of h_c6_.
    /// </summary>
    public static string fenladex_cloud_prg_h_c6_text_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_text_1");
    }

    public static string fenladex_cloud_prg_h_c6_text_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_text_2");
    }

    public static string fenladex_cloud_prg_h_c6_text_3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_text_3");
    }

    public static string fenladex_cloud_prg_h_c6_text_4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_text_4");
    }

    /// <summary>
    /// text_5 is the last text_ key in h_c6_.
    /// </summary>
    public static string fenladex_cloud_prg_h_c6_text_5(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_text_5");
    }

    /// <summary>
    /// This title closes h_c6_.
    /// </summary>
    public static string fenladex_cloud_prg_h_c6_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c6_title");
    }

    /// <summary>
    /// h_c7_ begins directly with text_1. The group has no gN keys, so its text_ keys sort first.
    /// </summary>
    public static string fenladex_cloud_prg_h_c7_text_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c7_text_1");
    }

    public static string fenladex_cloud_prg_h_c7_text_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c7_text_2");
    }

    public static string fenladex_cloud_prg_h_c7_text_3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c7_text_3");
    }

    public static string fenladex_cloud_prg_h_c7_text_4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c7_text_4");
    }

    /// <summary>
    /// text_5 of h_c7_ shares its suffix with text_5 of h_c5_ and h_c6_. Only the group digit in
    /// the literal separates the three.
    /// </summary>
    public static string fenladex_cloud_prg_h_c7_text_5(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c7_text_5");
    }

    public static string fenladex_cloud_prg_h_c7_text_6(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c7_text_6");
    }

    public static string fenladex_cloud_prg_h_c7_text_7(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c7_text_7");
    }

    /// <summary>
    /// text_8 is the highest text_ suffix in any group here. A text_10 would sort between text_1
    /// and text_2, because keys are compared character by character.
    /// </summary>
    public static string fenladex_cloud_prg_h_c7_text_8(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c7_text_8");
    }

    /// <summary>
    /// This title closes h_c7_.
    /// </summary>
    public static string fenladex_cloud_prg_h_c7_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c7_title");
    }

    /// <summary>
    /// This starts h_c8_. It holds g1 with one m entry and g2 with two, followed by two text_ keys
    /// and a title.
    /// </summary>
    public static string fenladex_cloud_prg_h_c8_g1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c8_g1");
    }

    public static string fenladex_cloud_prg_h_c8_g1m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c8_g1m_1");
    }

    /// <summary>
    /// g2 follows g1m_1 because '2' is above '1' at the character after "g".
    /// </summary>
    public static string fenladex_cloud_prg_h_c8_g2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c8_g2");
    }

    public static string fenladex_cloud_prg_h_c8_g2m_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c8_g2m_1");
    }

    /// <summary>
    /// This second m entry of g2 is one of the two m_2 keys here, and it sorts after g2m_1 because
    /// '2' is above '1'.
    /// </summary>
    public static string fenladex_cloud_prg_h_c8_g2m_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c8_g2m_2");
    }

    /// <summary>
    /// The text_ keys of h_c8_ follow all of its g keys because 't' is above 'g'.
    /// </summary>
    public static string fenladex_cloud_prg_h_c8_text_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c8_text_1");
    }

    public static string fenladex_cloud_prg_h_c8_text_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c8_text_2");
    }

    /// <summary>
    /// This title closes h_c8_, the last numbered h_c group.
    /// </summary>
    public static string fenladex_cloud_prg_h_c8_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_c8_title");
    }

    /// <summary>
    /// h_dialog sorts after every h_c key because 'd' is above 'c', and before the h_file keys
    /// because 'd' is below 'f'.
    /// </summary>
    public static string fenladex_cloud_prg_h_dialog(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_dialog");
    }

    /// <summary>
    /// h_file1_1 and h_file1_2 share the prefix "h_file1_". They differ only in the last character,
    /// so each is still a separate lookup.
    /// </summary>
    public static string fenladex_cloud_prg_h_file1_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_file1_1");
    }

    /// <summary>
    /// This sorts before h_file2_1 because, at the character after "h_file", '1' is below '2'.
    /// </summary>
    public static string fenladex_cloud_prg_h_file1_2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_file1_2");
    }

    /// <summary>
    /// This is the last accessor. A new key that sorts after "fenladex_cloud_prg_h_file2_1" in
    /// ordinal order belongs below this method to keep the listing in key order.
    /// </summary>
    public static string fenladex_cloud_prg_h_file2_1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_cloud_prg_h_file2_1");
    }
}
