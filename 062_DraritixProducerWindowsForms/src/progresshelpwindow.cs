/*
 * Shows a help window that explains the query progress view. The constructor builds eight fixed
 * help sections and lists them in SectionList, then selects the first one. Each time the selection
 * changes, BodyPanel is cleared and rebuilt for the chosen section. The rebuilt body has the title
 * and text, then any sample cards, then any glyph rows. A sample card is drawn by
 * ProgressHelpCards.Render from a demo view model that Sample, Reading or Platform fills with
 * fixed figures, and numbered notes are placed under the card. Every brush is made by Brush and
 * frozen. Escape or the close button shuts the window.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Translations = Draritix.Producer.Data.Translations; // the Producer's translations, which these texts read
using WpfBrushes = System.Windows.Media.Brushes;
namespace Draritix.Producer.Windows.Forms;
public partial class ProgressHelpWindow : Window
{
    /// <summary>
    /// Kept because the selection handler runs after construction and has to pass these same two
    /// values into every demo view model and into ProgressHelpCards.Render.
    /// </summary>
    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;
    public ProgressHelpWindow(GlobalState owner, ExecutionOptions executionOptions)
    {
        _owner = owner;
        _executionOptions = executionOptions;
        // InitializeComponent has to run first, because it creates Resources, SectionList and
        // BodyPanel, which the next lines translate, theme and fill.
        InitializeComponent();
        // The window's XAML resources are translated before any content is built, so anything that
        // reads them later gets the translated text.
        GlobalLocalization.Translate(Resources);
        Background = Brush(AppTheme.WindowBackground);
        // The window title is built from the owner, the options and the translated help title
        // through the shared helper, the same way other windows in the program get their titles.
        Title = GenericUIHelper.FormatWindowTitle(owner, executionOptions, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_querytool_progress_help_title);
        ThemeBootstrap.ApplyDarkCaption(this);
        // Build is an iterator, so the sections are only created while this loop enumerates it.
        // Each section is added in yield order, and that order is the order of the list.
        foreach (ProgressHelpWindow.Section section in Build(owner, executionOptions))
        {
            // Add returns the new item's index. It is discarded because nothing here needs it.
            _ = SectionList.Items.Add(section);
        }
        // Selecting the first of the eight sections means the window opens with content showing
        // instead of an empty body. Build always yields sections, so index 0 always exists.
        SectionList.SelectedIndex = 0;
    }
    /// <summary>
    /// Escape closes the window and marks the key handled, so no other handler acts on it. Every
    /// other key goes on to the base Window handling.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            Close();
            e.Handled = true;
            return;
        }
        base.OnKeyDown(e);
    }
    /// <summary>
    /// Yields eight sections in a fixed order: what, card, writes, partitions, platform, pace,
    /// debug and layout. Only the first one carries sample cards. The other seven carry glyph
    /// legend rows. Each text is put together from translation strings using Paragraph and
    /// Sentences, so a translator supplies single sentences and this code sets the paragraph
    /// breaks.
    /// </summary>
    private IEnumerable<ProgressHelpWindow.Section> Build(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The translations are read once from the current data context, and every text in every
        // section below comes from this one object.
        Translations translations = Draritix.Producer.Data.DataContext.Current.Translations;

        Section what = new()
        {
            Title = translations.fenladex_querytool_progress_help_what_title,
            Text = Paragraph(
                Sentences(translations.fenladex_querytool_progress_help_what_cards, translations.fenladex_querytool_progress_help_what_direction),
                Sentences(translations.fenladex_querytool_progress_help_what_default_off, translations.fenladex_querytool_progress_help_what_when_off, translations.fenladex_querytool_progress_help_what_when_on),
                translations.fenladex_querytool_progress_help_what_figures)
        };
        // There are three legend cards. Each has a caption, a CardKind that picks which demo view
        // model and template get drawn, and tail lines that become the numbered notes under the
        // card.
        what.Cards.Add((translations.fenladex_querytool_progress_help_legend_card, ProgressHelpCards.CardKind.Operator, ProgressHelpCards.OperatorTailLines()));
        what.Cards.Add((translations.fenladex_querytool_progress_help_legend_platform, ProgressHelpCards.CardKind.Platform, ProgressHelpCards.PlatformTailLines()));
        what.Cards.Add((translations.fenladex_querytool_progress_help_legend_file_read, ProgressHelpCards.CardKind.FileRead, ProgressHelpCards.FileReadTailLines()));
        // The first section has cards but no glyphs, so OnSectionSelectionChanged draws only
        // sample cards for it.
        yield return what;

        Section card = new()
        {
            Title = translations.fenladex_querytool_progress_help_card_title,
            Text = Paragraph(
                Sentences(translations.fenladex_querytool_progress_help_card_step, translations.fenladex_querytool_progress_help_card_glyph, translations.fenladex_querytool_progress_help_card_heading),
                Sentences(translations.fenladex_querytool_progress_help_card_figures, translations.fenladex_querytool_progress_help_card_bar, translations.fenladex_querytool_progress_help_card_strip),
                translations.fenladex_querytool_progress_help_card_border)
        };
        // Each glyph entry is a resource key for ProgressGlyph, a name and a meaning. The key
        // string has to match a glyph resource, or the icon in the row will not resolve.
        card.Glyphs.Add(("ProgressGlyph_TableRead", translations.fenladex_querytool_progress_help_glyph_read, translations.fenladex_querytool_progress_help_glyph_read_meaning));
        card.Glyphs.Add(("ProgressGlyph_JoinInner", translations.fenladex_querytool_progress_help_glyph_join_inner, translations.fenladex_querytool_progress_help_glyph_join_inner_meaning));
        card.Glyphs.Add(("ProgressGlyph_JoinLeft", translations.fenladex_querytool_progress_help_glyph_join_left, translations.fenladex_querytool_progress_help_glyph_join_left_meaning));
        card.Glyphs.Add(("ProgressGlyph_Filter", translations.fenladex_querytool_progress_help_glyph_filter, translations.fenladex_querytool_progress_help_glyph_filter_meaning));
        card.Glyphs.Add(("ProgressGlyph_Sort", translations.fenladex_querytool_progress_help_glyph_sort, translations.fenladex_querytool_progress_help_glyph_sort_meaning));
        card.Glyphs.Add(("ProgressGlyph_GroupBy", translations.fenladex_querytool_progress_help_glyph_group_by, translations.fenladex_querytool_progress_help_glyph_group_by_meaning));
        card.Glyphs.Add(("ProgressGlyph_Projection", translations.fenladex_querytool_progress_help_glyph_projection, translations.fenladex_querytool_progress_help_glyph_projection_meaning));
        card.Glyphs.Add(("ProgressGlyph_Statement", translations.fenladex_querytool_progress_help_glyph_statement, translations.fenladex_querytool_progress_help_glyph_statement_meaning));
        // The last two entries reuse the operator label strings rather than the help glyph
        // strings, and each joins two translated sentences into one description.
        card.Glyphs.Add(("ProgressGlyph_Operator", translations.fenladex_querytool_progress_operator_result_set, Sentences(translations.fenladex_querytool_progress_operator_result_set_meaning, translations.fenladex_querytool_progress_result_set_passes)));
        card.Glyphs.Add(("ProgressGlyph_Partitions", translations.fenladex_querytool_progress_operator_select_partitions, Sentences(translations.fenladex_querytool_progress_operator_select_partitions_meaning, translations.fenladex_querytool_progress_select_partitions_card)));
        yield return card;

        Section writes = new()
        {
            Title = translations.fenladex_querytool_progress_help_writes_title,
            Text = Sentences(translations.fenladex_querytool_progress_help_writes_direction, translations.fenladex_querytool_progress_help_writes_card)
        };
        // The writes section lists only glyph rows: insert, bulk insert, update, delete, create
        // table and synchronize.
        writes.Glyphs.Add(("ProgressGlyph_Insert", translations.fenladex_querytool_progress_help_glyph_insert, translations.fenladex_querytool_progress_help_glyph_insert_meaning));
        writes.Glyphs.Add(("ProgressGlyph_BulkInsert", translations.fenladex_querytool_progress_help_glyph_bulk_insert, translations.fenladex_querytool_progress_help_glyph_bulk_insert_meaning));
        writes.Glyphs.Add(("ProgressGlyph_Update", translations.fenladex_querytool_progress_help_glyph_update, translations.fenladex_querytool_progress_help_glyph_update_meaning));
        writes.Glyphs.Add(("ProgressGlyph_Delete", translations.fenladex_querytool_progress_help_glyph_delete, translations.fenladex_querytool_progress_help_glyph_delete_meaning));
        writes.Glyphs.Add(("ProgressGlyph_CreateTable", translations.fenladex_querytool_progress_help_glyph_create_table, translations.fenladex_querytool_progress_help_glyph_create_table_meaning));
        writes.Glyphs.Add(("ProgressGlyph_Synchronize", translations.fenladex_querytool_progress_help_glyph_synchronize, translations.fenladex_querytool_progress_help_glyph_synchronize_meaning));
        yield return writes;

        // The partitions text joins four paragraphs. The last one strings eight file-reading
        // sentences into one paragraph.
        Section partitions = new()
        {
            Title = translations.fenladex_querytool_progress_help_partitions_title,
            Text = Paragraph(
                Sentences(translations.fenladex_querytool_progress_help_partitions_card, translations.fenladex_querytool_progress_help_partitions_band),
                translations.fenladex_querytool_progress_help_partitions_buffer,
                translations.fenladex_querytool_progress_help_partitions_menu,
                Sentences(translations.fenladex_querytool_progress_help_files_band, translations.fenladex_querytool_progress_help_files_bytes, translations.fenladex_querytool_progress_help_files_time_left, translations.fenladex_querytool_progress_help_files_time_left_when, translations.fenladex_querytool_progress_help_files_index, translations.fenladex_querytool_progress_help_files_problems, translations.fenladex_querytool_progress_help_files_phase, translations.fenladex_querytool_progress_help_files_rows))
        };
        // The partitions glyph key also appears in the card section, but here it is paired with
        // its own help name and meaning.
        partitions.Glyphs.Add(("ProgressGlyph_Partitions", translations.fenladex_querytool_progress_help_glyph_partitions, translations.fenladex_querytool_progress_help_glyph_partitions_meaning));
        yield return partitions;

        Section platform = new()
        {
            Title = translations.fenladex_querytool_progress_help_platform_title,
            Text = Paragraph(
                Sentences(translations.fenladex_querytool_progress_help_platform_card, translations.fenladex_querytool_progress_help_platform_chips),
                Sentences(translations.fenladex_querytool_progress_help_platform_colour, translations.fenladex_querytool_progress_help_platform_waited),
                Sentences(translations.fenladex_querytool_progress_help_platform_refused, translations.fenladex_querytool_progress_help_platform_limiting))
        };
        // The platform section explains the platform card, its limiter chips and the refusal
        // figures, with three glyph rows.
        platform.Glyphs.Add(("ProgressGlyph_Platform", translations.fenladex_querytool_progress_help_glyph_platform, translations.fenladex_querytool_progress_help_glyph_platform_meaning));
        platform.Glyphs.Add(("ProgressGlyph_Limit", translations.fenladex_querytool_progress_help_glyph_limit, translations.fenladex_querytool_progress_help_glyph_limit_meaning));
        platform.Glyphs.Add(("ProgressGlyph_Bottleneck", translations.fenladex_querytool_progress_help_glyph_bottleneck, translations.fenladex_querytool_progress_help_glyph_bottleneck_meaning));
        yield return platform;

        Section pace = new()
        {
            Title = translations.fenladex_querytool_progress_help_pace_title,
            Text = Paragraph(
                translations.fenladex_querytool_progress_help_pace_choice,
                Sentences(translations.fenladex_querytool_progress_help_pace_frozen, translations.fenladex_querytool_progress_help_pace_step),
                translations.fenladex_querytool_progress_help_pace_waiting)
        };
        // Pace, freeze and unleash each get a glyph row under the pace explanation.
        pace.Glyphs.Add(("ProgressGlyph_Gauge", translations.fenladex_querytool_progress_help_glyph_pace, translations.fenladex_querytool_progress_help_glyph_pace_meaning));
        pace.Glyphs.Add(("ProgressGlyph_Freeze", translations.fenladex_querytool_progress_help_glyph_freeze, translations.fenladex_querytool_progress_help_glyph_freeze_meaning));
        pace.Glyphs.Add(("ProgressGlyph_Unleash", translations.fenladex_querytool_progress_help_glyph_unleash, translations.fenladex_querytool_progress_help_glyph_unleash_meaning));
        yield return pace;

        Section debug = new()
        {
            Title = translations.fenladex_querytool_progress_help_debug_title,
            Text = Paragraph(
                translations.fenladex_querytool_progress_help_debug_menu,
                Sentences(translations.fenladex_querytool_progress_help_debug_freeze_at, translations.fenladex_querytool_progress_help_debug_breakpoint, translations.fenladex_querytool_progress_help_debug_stop_after),
                Sentences(translations.fenladex_querytool_progress_help_debug_peek, translations.fenladex_querytool_progress_help_debug_peek_limit, translations.fenladex_querytool_progress_help_debug_calls, translations.fenladex_querytool_progress_help_debug_drawer))
        };
        // The debug section has two glyph rows, peek and stop.
        debug.Glyphs.Add(("ProgressGlyph_Eye", translations.fenladex_querytool_progress_help_glyph_peek, translations.fenladex_querytool_progress_help_glyph_peek_meaning));
        debug.Glyphs.Add(("ProgressGlyph_Stop", translations.fenladex_querytool_progress_help_glyph_stop, translations.fenladex_querytool_progress_help_glyph_stop_meaning));
        yield return debug;

        // Layout is the one section whose text is a single translation string with no joining.
        Section layout = new()
        {
            Title = translations.fenladex_querytool_progress_help_layout_title,
            Text = translations.fenladex_querytool_progress_help_layout_text
        };
        layout.Glyphs.Add(("ProgressGlyph_Wrap", translations.fenladex_querytool_progress_help_glyph_wrap, translations.fenladex_querytool_progress_help_glyph_wrap_meaning));
        layout.Glyphs.Add(("ProgressGlyph_Fit", translations.fenladex_querytool_progress_help_glyph_fit, translations.fenladex_querytool_progress_help_glyph_fit_meaning));
        layout.Glyphs.Add(("ProgressGlyph_ZoomIn", translations.fenladex_querytool_progress_help_glyph_zoom_in, translations.fenladex_querytool_progress_help_glyph_zoom_in_meaning));
        layout.Glyphs.Add(("ProgressGlyph_ZoomOut", translations.fenladex_querytool_progress_help_glyph_zoom_out, translations.fenladex_querytool_progress_help_glyph_zoom_out_meaning));
        // Last yield; after this the enumeration ends and the constructor's loop stops.
        yield return layout;
    }
    /// <summary>
    /// Joins its arguments with a blank line between them, so Paragraph("A B", "C") gives "A B", an
    /// empty line, then "C". With no arguments the result is an empty string.
    /// </summary>
    private static string Paragraph(params string[] paragraphs)
    {
        return string.Join("\n\n", paragraphs);
    }
    /// <summary>
    /// Joins its arguments with a single space, for example ("One.", "Two.") gives "One. Two.". A
    /// caller can nest the result inside Paragraph.
    /// </summary>
    private static string Sentences(params string[] sentences)
    {
        return string.Join(" ", sentences);
    }
    /// <summary>
    /// Builds the demo operator card with id 1: a running table read with fixed figures. Each
    /// fraction matches the counts passed to the formatters: partitions done 0.612 = 612/1000,
    /// active 0.032 = 32/1000, and buffer 0.124 = 1240/10000. CPU, IO, sleep, limiter, refused and
    /// paced shares are also set, so every part of the card the tail lines point at has something
    /// to draw.
    /// </summary>
    private ProgressGraphNodeViewModel Sample(GlobalState owner, ExecutionOptions executionOptions)
    {
        Translations translations = Draritix.Producer.Data.DataContext.Current.Translations;
        ProgressGraphNodeViewModel progressGraphNodeViewModel = new(owner, executionOptions, 1L) { Kind = ProgressOperatorKind.TableRead, GlyphKey = "ProgressGlyph_TableRead", Title = translations.fenladex_querytool_progress_help_glyph_read, Subtitle = "TransactionLines (eol)", Height = 124.0, State = ProgressNodeState.Running, CallsInFlight = 32, HasChevron = true, MergedCount = 12, LogoText = "eol", PaceText = "1 k/s", ShareOfStatement = 0.62, FiguresFirstLine = ProgressDescriptor.FormatRowsAndPace(owner, executionOptions, 4812330L, 372000.0), FiguresSecondLine = ProgressDescriptor.FormatCallsAndBytes(owner, executionOptions, 1318L, "1,9 GB"), IsOverPartitions = true, PartitionsText = ProgressDescriptor.FormatPartitions(owner, executionOptions, 612L, 32L, 354L, 1000L), PartitionsDoneFraction = 0.612, PartitionsActiveFraction = 0.032, PartitionsFailedFraction = 0.002, HasBuffer = true, BufferText = ProgressDescriptor.FormatBuffer(owner, executionOptions, 1240L, 10000L), BufferFraction = 0.124, CpuFraction = 0.10, IoFraction = 0.44, SleepFraction = 0.12, LimiterFraction = 0.14, RefusedFraction = 0.04, PacedFraction = 0.08 };
        // Colouring is applied after the initializer and gives every demo card the same ring, tint
        // and border.
        Colour(progressGraphNodeViewModel);
        return progressGraphNodeViewModel;
    }
    /// <summary>
    /// Builds the file-reading demo card with id 3. A ProgressNode is filled first, because the
    /// file formatters and the line count read from the node rather than from loose values.
    /// </summary>
    private ProgressGraphNodeViewModel Reading(GlobalState owner, ExecutionOptions executionOptions)
    {
        Translations translations = Draritix.Producer.Data.DataContext.Current.Translations;
        ProgressNode progressNode = new()
        {
            Kind = ProgressOperatorKind.TableRead,
            WorkUnit = SqlExecutionWorkUnit.Files,
            PartitionsTotal = 42625L,
            PartitionsDone = 21390L,
            PartitionsActive = 32L,
            PartitionsQueued = 21203L,
            BytesTotal = 10136000000L,
            BytesDone = 4400000000L,
            BytesDonePerSecond = 17000000.0,
            SecondsLeft = 619,
            ElapsedMs = 479000.0,
            FileReads = new SqlExecutionFileReads { IndexUse = SqlExecutionFileIndexUse.FullSortedListing, FilesSkippedByIndex = 267292L, FilesUnindexed = 42625L, FilesDescribed = 20736L, FilesGone = 1L, RowsRead = 150123456L }
        };
        // The partition fractions are the node's counts written out as literals. Done is 21390 /
        // 42625 = 0.50181818…, and active is 32 / 42625 ≈ 0.00075073.
        ProgressGraphNodeViewModel progressGraphNodeViewModel = new(owner, executionOptions, 3L)
        {
            Kind = ProgressOperatorKind.TableRead,
            GlyphKey = "ProgressGlyph_TableRead",
            Title = translations.fenladex_querytool_progress_help_glyph_read,
            Subtitle = "Logging (trace)",
            Height = 103.0 + ProgressFileLines.GetLineCount(progressNode) * 13.0,
            State = ProgressNodeState.Running,
            CallsInFlight = 32,
            LogoText = "trace",
            ShareOfStatement = 0.97,
            FiguresFirstLine = ProgressDescriptor.FormatFileRows(owner, executionOptions, progressNode.FileReads.RowsRead, progressNode.ElapsedMs),
            FiguresSecondLine = ProgressDescriptor.FormatCallsAndBytes(owner, executionOptions, 21422L, "4,1 GB"),
            IsOverPartitions = true,
            PartitionsText = ProgressDescriptor.FormatPartitions(owner, executionOptions, progressNode.PartitionsDone, progressNode.PartitionsTotal, progressNode.PartitionsActive),
            PartitionsDoneFraction = 0.5018181818181818,
            PartitionsActiveFraction = 0.000750733137829912,
            FileBytesText = ProgressDescriptor.FormatFileBytes(owner, executionOptions, progressNode),
            FileIndexText = ProgressDescriptor.FormatFileIndex(owner, executionOptions, progressNode),
            FileProblemText = ProgressDescriptor.FormatFileProblems(owner, executionOptions, progressNode),
            FileProblemBrush = Brush(AppTheme.DimmedText),
            CpuFraction = 0.30,
            IoFraction = 0.62
        };
        Colour(progressGraphNodeViewModel);
        return progressGraphNodeViewModel;
    }
    /// <summary>
    /// Builds the platform demo card with id 2. It is marked as limiting, shows 1318 calls and
    /// refusal text, and its height is 25 × 4 = 100.
    /// </summary>
    private ProgressGraphNodeViewModel Platform(GlobalState owner, ExecutionOptions executionOptions)
    {
        ProgressGraphNodeViewModel progressGraphNodeViewModel = new(owner, executionOptions, 2L)
        {
            Kind = ProgressOperatorKind.Platform,
            GlyphKey = "ProgressGlyph_Platform",
            Title = "eol",
            Subtitle = "ExactOnlineAll",
            Height = 25.0 * 4.0,
            State = ProgressNodeState.Running,
            FiguresFirstLine = ProgressDescriptor.FormatCallsAndBytes(owner, executionOptions, 1318L, "1,9 GB"),
            RefusalsText = "6 refused",
            IsLimiting = true,
            LimitSignText = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_querytool_progress_limiting
        };
        // The per-minute limiter has used 57 of an allowance of 60 in a 60-second period and
        // records four sleeps totalling 2400 ms.
        progressGraphNodeViewModel.Limiters.Add(new ProgressLimiterChipViewModel(owner, executionOptions, new ProgressLimiter
        {
            Label = "minutely",
            Scope = ProgressLimiterScope.PerMinute,
            PeriodSeconds = 60.0,
            Allowance = 60L,
            Used = 57L,
            SleepCount = 4,
            SleepMs = 2400.0
        }));
        // The per-day limiter uses an 86400-second period. Its 1318 used out of 5000 is the same
        // call count shown in the card's first figures line.
        progressGraphNodeViewModel.Limiters.Add(new ProgressLimiterChipViewModel(owner, executionOptions, new ProgressLimiter
        {
            Label = "daily",
            Scope = ProgressLimiterScope.PerDay,
            PeriodSeconds = 86400.0,
            Allowance = 5000L,
            Used = 1318L
        }));
        Colour(progressGraphNodeViewModel);
        return progressGraphNodeViewModel;
    }
    /// <summary>
    /// Every demo card gets the ring colour of the Heavy activity band and a tint of that same
    /// colour at opacity 0.1, which is a tenth of full strength. The border is the accent colour.
    /// </summary>
    private static void Colour(ProgressGraphNodeViewModel node)
    {
        node.RingBrush = Brush(ConnectionActivityPalette.GetColorOfBand(ConnectionActivityBand.Heavy));
        node.TintBrush = Brush(ConnectionActivityPalette.GetColorOfBand(ConnectionActivityBand.Heavy), 0.1);
        node.BorderBrush = Brush(AppTheme.Accent);
    }
    /// <summary>
    /// Clears the body first, so the old content is gone even when nothing is selected. The pattern
    /// match also returns early on a null selection. On each call fresh demo view models are built,
    /// so cards are never shared between rebuilds.
    /// </summary>
    private void OnSectionSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        BodyPanel.Children.Clear();
        if (SectionList.SelectedItem is not ProgressHelpWindow.Section section)
        {
            return;
        }
        // The section heading is drawn at 18 in bold, with a 10 margin below it.
        _ = BodyPanel.Children.Add(new TextBlock
        {
            Text = section.Title,
            FontSize = 18.0,
            FontWeight = FontWeights.Bold,
            Foreground = Brush(AppTheme.WindowText),
            Margin = new Thickness(0.0, 0.0, 0.0, 10.0)
        });
        // The section text keeps the blank lines from Paragraph and wraps to the panel width.
        _ = BodyPanel.Children.Add(new TextBlock
        {
            Text = section.Text,
            FontSize = 12.0,
            TextWrapping = TextWrapping.Wrap,
            Foreground = Brush(AppTheme.WindowText),
            Margin = new Thickness(0.0, 0.0, 0.0, 16.0)
        });
        // Each card is drawn as five parts in order: caption, anatomy note, rendered card,
        // numbered notes and a separator line.
        foreach ((string glyphCaption, ProgressHelpCards.CardKind kind, List<ProgressHelpCards.TailLine> tailLines) in section.Cards)
        {
            _ = BodyPanel.Children.Add(new TextBlock
            {
                Text = glyphCaption,
                FontSize = 13.0,
                FontWeight = FontWeights.Bold,
                Foreground = Brush(AppTheme.WindowText),
                Margin = new Thickness(0.0, 6.0, 0.0, 4.0)
            });
            _ = BodyPanel.Children.Add(new TextBlock
            {
                Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_querytool_progress_help_anatomy_note,
                FontSize = 11.0,
                TextWrapping = TextWrapping.Wrap,
                Foreground = Brush(AppTheme.DimmedText),
                Margin = new Thickness(0.0, 0.0, 0.0, 8.0)
            });
            // CardKind picks the demo. Platform and FileRead get their own builders, and every
            // other kind falls back to Sample. Only Platform uses the platform template.
            // FindResource throws if a template key is missing from the resources. The same
            // tailLines list goes to Render and to the numbered notes below, so both are built
            // from one list.
            _ = BodyPanel.Children.Add(ProgressHelpCards.Render(_owner, _executionOptions, kind switch
            {
                ProgressHelpCards.CardKind.Platform => Platform(_owner, _executionOptions),
                ProgressHelpCards.CardKind.FileRead => Reading(_owner, _executionOptions),
                _ => Sample(_owner, _executionOptions)
            }, (DataTemplate)FindResource(kind == ProgressHelpCards.CardKind.Platform ? "ProgressPlatformCardTemplate" : "ProgressCardTemplate"), tailLines));
            // Each tail line becomes a row with a 20 × 20 accent circle that shows the line's
            // Number, and the note text next to it wrapped at width 720.
            foreach (ProgressHelpCards.TailLine tailLine in tailLines)
            {
                StackPanel element = new()
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    Margin = new Thickness(0.0, 0.0, 0.0, 5.0)
                };
                StackPanel child = element;
                Grid grid = new()
                {
                    Width = 20.0,
                    Height = 20.0,
                    Margin = new Thickness(0.0, 1.0, 10.0, 0.0),
                    VerticalAlignment = VerticalAlignment.Top
                };
                Grid grid2 = grid;
                _ = grid2.Children.Add(new Ellipse
                {
                    Fill = Brush(AppTheme.Accent)
                });
                // The number is formatted in the current culture and drawn in white, centred on
                // the accent circle.
                _ = grid2.Children.Add(new TextBlock
                {
                    Text = tailLine.Number.ToString(CultureInfo.CurrentCulture),
                    FontSize = 10.0,
                    FontWeight = FontWeights.Bold,
                    Foreground = WpfBrushes.White,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                });
                _ = child.Children.Add(grid2);
                _ = child.Children.Add(new TextBlock
                {
                    Text = tailLine.Text,
                    FontSize = 12.0,
                    TextWrapping = TextWrapping.Wrap,
                    Width = 720.0,
                    Foreground = Brush(AppTheme.WindowText)
                });
                _ = BodyPanel.Children.Add(child);
            }
            // A one-pixel line in the border colour closes off each card block, with 10 above and
            // 14 below.
            _ = BodyPanel.Children.Add(new Rectangle
            {
                Height = 1.0,
                Fill = Brush(AppTheme.Border),
                Margin = new Thickness(0.0, 10.0, 0.0, 14.0)
            });
        }
        // Each glyph entry becomes one row: a 40 × 40 outlined circle with a 24 × 24 ProgressGlyph
        // in the accent colour, then the name in bold and the description dimmed, in a column 700
        // wide.
        foreach ((string glyphKey, string name, string description) in section.Glyphs)
        {
            StackPanel element2 = new()
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
                Margin = new Thickness(0.0, 0.0, 0.0, 10.0)
            };
            StackPanel stackPanel = element2;
            Grid grid3 = new()
            {
                Width = 40.0,
                Height = 40.0,
                Margin = new Thickness(0.0, 0.0, 12.0, 0.0)
            };
            Grid grid4 = grid3;
            _ = grid4.Children.Add(new Ellipse
            {
                Fill = Brush(AppTheme.WindowBackground),
                Stroke = Brush(AppTheme.Border),
                StrokeThickness = 1.0
            });
            // ProgressGlyph looks up its drawing by the key string from Build, so the key chooses
            // which icon appears in the circle.
            _ = grid4.Children.Add(new ProgressGlyph
            {
                GlyphKey = glyphKey,
                Width = 24.0,
                Height = 24.0,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = Brush(AppTheme.Accent)
            });
            _ = stackPanel.Children.Add(grid4);
            StackPanel stackPanel2 = new()
            {
                Orientation = System.Windows.Controls.Orientation.Vertical,
                Width = 700.0
            };
            StackPanel stackPanel3 = stackPanel2;
            _ = stackPanel3.Children.Add(new TextBlock
            {
                Text = name,
                FontWeight = FontWeights.Bold,
                FontSize = 12.0,
                Foreground = Brush(AppTheme.WindowText)
            });
            _ = stackPanel3.Children.Add(new TextBlock
            {
                Text = description,
                FontSize = 11.0,
                TextWrapping = TextWrapping.Wrap,
                Foreground = Brush(AppTheme.DimmedText)
            });
            _ = stackPanel.Children.Add(stackPanel3);
            _ = BodyPanel.Children.Add(stackPanel);
        }
    }
    private void OnCloseClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
    /// <summary>
    /// Turns a System.Drawing colour into a WPF colour, keeping its alpha. The opacity then
    /// multiplies on top of that alpha, so 0.1 on an opaque colour draws it at a tenth of full
    /// strength. The brush is frozen before it is returned, which makes it unchangeable and lets
    /// WPF skip change tracking for it.
    /// </summary>
    private static Brush Brush(System.Drawing.Color color, double opacity = 1.0)
    {
        SolidColorBrush solidColorBrush = new(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B))
        {
            Opacity = opacity
        };
        solidColorBrush.Freeze();
        return solidColorBrush;
    }
    /// <summary>
    /// Holds one entry of the help list. Title and Text start as empty strings, never null. The
    /// Glyphs and Cards lists are created with the section and are only added to by Build.
    /// </summary>
    private sealed class Section
    {
        public string Title { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public List<(string GlyphKey, string Name, string Description)> Glyphs { get; } = new();
        public List<(string Caption, ProgressHelpCards.CardKind Kind, List<ProgressHelpCards.TailLine> TailLines)> Cards { get; } = new();
        /// <summary>
        /// Returns Title, so a list that shows its items as plain text shows the section title.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
