/*
 * Supplies the English help text for a panel that draws a statement's steps as cards. Each static
 * method here passes its own name, through nameof, as the key to
 * TranslationsBase.GetTranslationOfKeyOrSourceText, together with an English sentence as the
 * source text, and returns whatever that call gives back. No method keeps state or calls another,
 * so they can be called in any order. The caller's GlobalState and ExecutionOptions are forwarded
 * unchanged. The texts cover step glyphs, writes, platform cards and rate limits, the critical
 * path, holding steps back, reading files and the drawer under a card.
 */
using System;
using System.CodeDom.Compiler;
using System.Resources;


namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : Draritix.Data.DefaultTranslations
{
    /// <summary>
    /// First sentence about card glyphs. Because the key comes from nameof, renaming this method
    /// changes the key that is looked up, while the English source sentence stays the same.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_text_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        // Both parameters go straight through with no null check here. Whatever the lookup does
        // with a null owner or null options therefore holds for every method in this class.
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_text_1),
            "The glyph on the disc of a card says what the step does."
            );
    }
    /// <summary>
    /// Second sentence about glyphs, under a key of its own, so each sentence is looked up and can
    /// be translated without the other. It says the glyph and its colours match another panel.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_text_2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        // The last argument is the sentence itself. Editing it changes the source text for this
        // key but leaves the key untouched.
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_text_2),
            "It is the same glyph in the same colours as the Windows panel draws, so a reader moves between the two without learning them again."
            );
    }
    /// <summary>
    /// One-word caption for the read glyph. Captions and the sentences that explain them sit under
    /// separate keys, so a short label can be translated apart from its longer description.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g1),
            "Read"
            );
    }
    /// <summary>
    /// Explains the "Read" caption above: rows read from a table of a data container.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g1m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g1m_1),
            "Rows read from a table of a data container."
            );
    }
    /// <summary>
    /// Caption for reading through a function. Its explanation below sets it apart from the plain
    /// table read.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g2),
            "Table function"
            );
    }
    /// <summary>
    /// Draws the contrast with the table read: these rows come through a function rather than from
    /// a table.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g2m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g2m_1),
            "Rows read through a function rather than from a table."
            );
    }
    /// <summary>
    /// Caption for the inner join glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g3(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g3),
            "Inner join"
            );
    }
    /// <summary>
    /// States the inner-join rule that only matching rows come out. For example, left keys 1, 2, 3
    /// against right keys 2, 3, 4 give rows for 2 and 3 only.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g3m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g3m_1),
            "Two streams matched; only the rows which match come out."
            );
    }
    /// <summary>
    /// Caption for the left outer join glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g4(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g4),
            "Left outer join"
            );
    }
    /// <summary>
    /// Every left row comes out and is matched where possible. With the same keys 1, 2, 3 against
    /// 2, 3, 4, rows for 1, 2 and 3 come out, and row 1 has no partner.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g4m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g4m_1),
            "Every row of the left stream, matched where it can be."
            );
    }
    /// <summary>
    /// Caption for the filter glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g5(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g5),
            "Filter"
            );
    }
    /// <summary>
    /// Rows that do not answer the predicate are dropped, so by this text a filter hands on at most
    /// as many rows as it receives.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g5m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g5m_1),
            "Rows which do not answer the predicate are dropped."
            );
    }
    /// <summary>
    /// Caption for the ordering glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g6(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g6),
            "Order by"
            );
    }
    /// <summary>
    /// Says ordering holds back every row until all have arrived, so nothing is handed on before
    /// the last input row, unlike the streaming steps described around it.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g6m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g6m_1),
            "The rows are held until they are all in, then handed on in order."
            );
    }
    /// <summary>
    /// Caption for the grouping glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g7(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g7),
            "Group by"
            );
    }
    /// <summary>
    /// Short explanation of grouping: rows are gathered into groups and summarised.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g7m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g7m_1),
            "Rows gathered into groups and summarised."
            );
    }
    /// <summary>
    /// Caption for the column-selection glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g8(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g8),
            "Select columns"
            );
    }
    /// <summary>
    /// This sentence has no subject of its own and reads as a gloss on the caption before it. A
    /// translation of it should keep that clipped form.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g8m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g8m_1),
            "Which columns are carried on."
            );
    }
    /// <summary>
    /// Caption for the result-set glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g9(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g9),
            "Result set"
            );
    }
    /// <summary>
    /// First of two sentences for the result set: the node the plan puts around the rows of a
    /// branch.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g9m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g9m_1),
            "The node the plan puts around the rows of a branch."
            );
    }
    /// <summary>
    /// Second sentence for the same glyph, under its own key ending in _2, so it can be translated
    /// apart from the first. It adds that this node reads nothing.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g9m_2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g9m_2),
            "It reads nothing."
            );
    }
    /// <summary>
    /// Caption for the partition-selection glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g10(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g10),
            "Select partitions"
            );
    }
    /// <summary>
    /// Describes a use statement that chooses partitions for the statements after it, so its effect
    /// reaches beyond its own step.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c2_g10m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c2_g10m_1),
            "A use statement, which chooses the partitions the statements after it read from."
            );
    }
    /// <summary>
    /// Title text for the section on writing. The sentences and captions for insert, update, delete
    /// and similar steps follow it.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_title(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_title),
            "Writing"
            );
    }
    /// <summary>
    /// Explains why a write gets a step of its own: its calls, bytes and rows are then counted for
    /// the table being written rather than for the step that feeds it.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_text_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_text_1),
            "A statement which writes draws the write as a step of its own, so the calls, the bytes and the rows of the write belong to the table being written."
            );
    }
    /// <summary>
    /// Caption for the insert glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g1),
            "Insert"
            );
    }
    /// <summary>
    /// Insert makes one call per row or per batch. For example, 1,000 rows take 1,000 calls one by
    /// one, or 10 calls in batches of 100.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g1m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g1m_1),
            "Rows added, one call per row or per batch."
            );
    }
    /// <summary>
    /// Caption for the bulk insert glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g2),
            "Bulk insert"
            );
    }
    /// <summary>
    /// Sets bulk insert apart from plain insert: its batches are ones the platform accepts in a
    /// single call.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g2m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g2m_1),
            "Rows added in batches the platform accepts in one call."
            );
    }
    /// <summary>
    /// Caption for the update glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g3(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g3),
            "Update"
            );
    }
    /// <summary>
    /// Very short source text for update. It uses the same "brought in line" wording as the
    /// synchronize text further down.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g3m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g3m_1),
            "Rows brought in line."
            );
    }
    /// <summary>
    /// Caption for the delete glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g4(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g4),
            "Delete"
            );
    }
    /// <summary>
    /// Two-word explanation for delete, kept under its own key like every other explanation.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g4m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g4m_1),
            "Rows removed."
            );
    }
    /// <summary>
    /// Caption for the create-table glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g5(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g5),
            "Create table"
            );
    }
    /// <summary>
    /// Says creating the table and filling it make up one step.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g5m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g5m_1),
            "A table made and filled."
            );
    }
    /// <summary>
    /// Caption for the synchronize glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g6(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g6),
            "Synchronize"
            );
    }
    /// <summary>
    /// Two tables are compared and the target is brought in line. This is what separates
    /// synchronize from a plain update of one table.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c3_g6m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c3_g6m_1),
            "Two tables compared and the target brought in line."
            );
    }
    /// <summary>
    /// Title for the section on platform cards.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c4_title(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c4_title),
            "The Platform"
            );
    }
    /// <summary>
    /// Introduces the platform cards: one per data container, showing what it was asked, what it
    /// moved and the rules it applies to the statement.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c4_text_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c4_text_1),
            "At the far end of the picture stands one card per data container: what it was asked, what it moved, and the rules it holds the statement to."
            );
    }
    /// <summary>
    /// Says a platform at its limits is the usual cause of a slow statement, and that the card
    /// states this directly.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c4_text_2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c4_text_2),
            "A platform at its limits is what a slow statement is usually waiting for, and the card says so rather than leaving it to be worked out."
            );
    }
    /// <summary>
    /// Caption for the platform glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c4_g1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c4_g1),
            "Platform"
            );
    }
    /// <summary>
    /// A platform card stands for one data container together with the driver behind it.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c4_g1m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c4_g1m_1),
            "One data container, with the driver behind it."
            );
    }
    /// <summary>
    /// Caption for the rate-limit glyph.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c4_g2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c4_g2),
            "Rate limit"
            );
    }
    /// <summary>
    /// Lists the three facts shown for a rule. For example, a rule allowing 100 calls per second
    /// with 80 already used is shown as 80 percent full.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c4_g2m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c4_g2m_1),
            "A rule in force: what it allows, over which period, and how full it is."
            );
    }
    /// <summary>
    /// The English word here is also the source text of another key in the critical-path section.
    /// Each key is translated on its own, so the two may end up worded differently.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c4_g3(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c4_g3),
            "Limiting"
            );
    }
    /// <summary>
    /// Explains the limiting mark in the platform section: this platform is why the statement is
    /// not going faster at this moment.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c4_g3m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c4_g3m_1),
            "This platform is why the statement is not going faster at this moment."
            );
    }
    /// <summary>
    /// Title for the section on the critical path.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c5_title(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c5_title),
            "Critical Path"
            );
    }
    /// <summary>
    /// Explains why raw durations mislead when rows stream. For example, in a 60-second statement
    /// where every step streams, each step shows 60 seconds.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c5_text_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c5_text_1),
            "When the rows of a statement stream through all its steps, every step runs as long as the statement does, so its duration says nothing about where the time went."
            );
    }
    /// <summary>
    /// Defines a step's own time. For example, if the step above waited 10 s for this step's rows
    /// and this step waited 7 s for the steps beneath it, its own time is 3 s.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c5_text_2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c5_text_2),
            "Each step therefore has an own time: how long the step above it waited for its rows, minus how long it waited for the steps beneath it."
            );
    }
    /// <summary>
    /// Describes how the path is traced. From each step it follows the longest wait downward until
    /// it reaches the step that took the time itself, and then that step's platform.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c5_text_3(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c5_text_3),
            "The critical path runs from the statement to the step it waited for longest, and from there on in the same way, until it reaches the step which took the time itself, and the platform that step read from or wrote to."
            );
    }
    /// <summary>
    /// Describes how the path is marked: a red band on its lines, red bars on its cards, and a
    /// status line naming the final step with its share of the time.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c5_text_4(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c5_text_4),
            "The lines of the critical path lie on a broad red band, the bar of their cards is red, and the status line names the step at its end with its share of the time."
            );
    }
    /// <summary>
    /// A platform card reports how long the statement waited for that platform.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c5_text_5(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c5_text_5),
            "The card of a platform says how long the statement waited for it."
            );
    }
    /// <summary>
    /// Sets out the time window. While the statement runs, the path follows the last five seconds;
    /// once it has ended, the path covers the whole run.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c5_text_6(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c5_text_6),
            "While the statement runs, the path follows the last five seconds; once the statement has ended, the path covers the whole run."
            );
    }
    /// <summary>
    /// Sets the marking threshold at a tenth of the window. In the live five-second window that is
    /// half a second; after a 30-second run it is 3 seconds.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c5_text_7(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c5_text_7),
            "Nothing is marked when no step took at least a tenth of that time."
            );
    }
    /// <summary>
    /// Same English word as the platform-section caption, but a separate key, so a translator can
    /// word it for this context.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c5_g1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c5_g1),
            "Limiting"
            );
    }
    /// <summary>
    /// The explanation covers two cases: the step where the time went, or the platform whose rule
    /// held the statement back.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c5_g1m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c5_g1m_1),
            "The step where the time went, or the platform whose rule held it back."
            );
    }
    /// <summary>
    /// Title for the section on holding a statement back.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_title(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_title),
            "Holding a Statement Back"
            );
    }
    /// <summary>
    /// Opening sentence: the panel can control when rows move.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_text_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_text_1),
            "The panel can decide when the rows move."
            );
    }
    /// <summary>
    /// States that holding back changes only when rows are handed on. It costs nothing when unused
    /// and does not change what the statement computes.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_text_2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_text_2),
            "It costs the statement nothing when it is not used and changes nothing about what the statement computes; it only decides when rows are handed on."
            );
    }
    /// <summary>
    /// One long source text covering four buttons. The backslash-escaped quotes become literal
    /// double quotes. The quoted names are part of this one sentence, so its translation carries
    /// its own wording of them, separate from the caption keys below.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_text_3(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_text_3),
            "\"Pace\" sets how fast every step may hand on its rows; \"Freeze All\" holds every step - pressed before the statement is executed, every step waits at its start, before it asks a data container anything, so the picture shows what the statement is going to do; \"Unleash All\" lets every held step go on again, also a step held from the drawer of a card; \"Release 10 Rows\" lets every held step hand on ten rows and freeze again."
            );
    }
    /// <summary>
    /// Card-drawer buttons act on one card only. The freeze button here works as a toggle: pressed
    /// while the step is held, pressed again to let it go on.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_text_4(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_text_4),
            "The buttons in the drawer of a card act on that card alone; \"Freeze This Step\" stays pressed while the step is held, and pressing it again lets the step go on."
            );
    }
    /// <summary>
    /// On a card for identical steps, the actions cover later instances in the same run too, and
    /// the ten rows are shared. For example, three held steps together hand on ten rows in total,
    /// not ten each.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_text_5(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_text_5),
            "On a card of identical steps, \"Freeze These Steps\", \"Release 10 Rows\" and \"Peek at the Rows\" act on all of those steps together, also on the steps which start later in the same run, such as the read of the next iteration of a loop; the ten rows are counted over all of them."
            );
    }
    /// <summary>
    /// Caption "Pace". The same word appears quoted inside the long button sentence above, but that
    /// occurrence is part of a different key.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_g1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_g1),
            "Pace"
            );
    }
    /// <summary>
    /// Describes the pace control: dim at full speed, with a chip that names the rate, the freeze,
    /// the stop or the value being waited for.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_g1m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_g1m_1),
            "Dim at full speed; a chip beside it names the rate, the freeze, the stop or the value it waits for."
            );
    }
    /// <summary>
    /// Caption for freezing.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_g2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_g2),
            "Freeze"
            );
    }
    /// <summary>
    /// A frozen step hands on no rows until it is released.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_g2m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_g2m_1),
            "The step hands on nothing until it is released."
            );
    }
    /// <summary>
    /// Caption for unleashing.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_g3(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_g3),
            "Unleash"
            );
    }
    /// <summary>
    /// Unleashing lets every held step go on, not only one.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_g3m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_g3m_1),
            "Every held step goes on."
            );
    }
    /// <summary>
    /// Caption for peeking.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_g4(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_g4),
            "Peek"
            );
    }
    /// <summary>
    /// Peeking keeps a copy of the rows the step hands on and shows it in the drawer.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c6_g4m_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c6_g4m_1),
            "A copy of the rows the step hands on is kept and shown in the drawer."
            );
    }
    /// <summary>
    /// Title for the section on reading files.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c7_title(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c7_title),
            "Reading Files"
            );
    }
    /// <summary>
    /// For drivers that read files, the band counts files instead of partitions.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c7_text_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c7_text_1),
            "A driver which reads files counts files on the band instead of partitions."
            );
    }
    /// <summary>
    /// Explains the line under the band. For example, 200 MB read of 1,000 MB on disk over 20 s
    /// gives an average of 10 MB/s.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c7_text_2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c7_text_2),
            "The line under the band of a read over files gives the bytes read of the bytes on disk and the average rate since the reading began."
            );
    }
    /// <summary>
    /// Describes the time-left estimate. For example, with 1,000 MB on disk, 180 MB in finished
    /// files and one 40 MB file open (counted as 20 MB), 800 MB remain; at 10 MB/s that is about 80
    /// s.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c7_text_3(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c7_text_3),
            "While the files are read, the same line gives an estimate of the time left: the bytes still to read at the rate so far, with the files being read counted as half read."
            );
    }
    /// <summary>
    /// Gives three conditions before the estimate appears: at least ten seconds of reading, at
    /// least one file read to the end, and no step held back.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c7_text_4(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c7_text_4),
            "The estimate appears after ten seconds of reading and one file read to the end, and not while a step is held back."
            );
    }
    /// <summary>
    /// Describes the index line's three counts: files skipped, files not yet described, and files
    /// this read described.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c7_text_5(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c7_text_5),
            "The index line says how many files the index skipped, how many it does not describe yet and how many this read described."
            );
    }
    /// <summary>
    /// Files that vanished after listing, or could not be read, are counted on a separate line. The
    /// file a statement failed on is named in red.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c7_text_6(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c7_text_6),
            "A file which was gone since the folder was listed or which could not be read is counted on a line of its own, and the file a statement failed on is named in red."
            );
    }
    /// <summary>
    /// Describes what the card shows before the first file opens: that listing or the index lookup
    /// is in progress, and how long it has taken.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c7_text_7(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c7_text_7),
            "Before the first file is opened, the card says that the folder is being listed or the index consulted, and for how long."
            );
    }
    /// <summary>
    /// While the read runs, the card shows rows read; once it has ended, it shows rows handed on
    /// out of rows read.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c7_text_8(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c7_text_8),
            "A read over files shows the rows it read while it runs and the rows it handed on of the rows read once it has ended."
            );
    }
    /// <summary>
    /// Title for the section on the card drawer.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c8_title(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c8_title),
            "Looking Inside a Step"
            );
    }
    /// <summary>
    /// Says what the drawer shows: partitions, calls and, where a copy is kept, rows under the
    /// column names used in the statement.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c8_text_1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c8_text_1),
            "Clicking a card opens a drawer under the picture: the partitions it reads or writes, the calls it made, and - where a copy is being kept - the rows themselves under the names the columns carry in the statement."
            );
    }
    /// <summary>
    /// The copy is capped at a hundred rows or a megabyte, whichever is reached first. For example,
    /// rows of about 20 KB each stop the copy at around fifty rows.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c8_text_2(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c8_text_2),
            "At most a hundred rows are kept, and at most a megabyte, so a statement carrying documents does not fill the memory."
            );
    }
    /// <summary>
    /// Caption for the partitions part of the drawer. Like every method here, it returns the lookup
    /// result for its own name as the key.
    /// </summary>
    public static System.String fenladex_cloud_prg_h_c8_g1(global::Draritix.Basics.GlobalState owner, global::Draritix.Basics.ExecutionOptions executionOptions)
    {
        return global::Draritix.Data.TranslationsBase.GetTranslationOfKeyOrSourceText(
            owner,
            executionOptions,
            nameof(fenladex_cloud_prg_h_c8_g1),
            "Partitions"
            );
    }
}
