using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// View model of one node of the progress graph.
/// </summary>
public sealed class ProgressGraphNodeViewModel : INotifyPropertyChanged
{
  private readonly GlobalState      _owner;
  private readonly ExecutionOptions _executionOptions;

  /// <summary>
  /// Initialization.
  /// </summary>
  public ProgressGraphNodeViewModel(
    GlobalState   owner,
    ExecutionOptions executionOptions,
    long          id
    )
  {
    // The owner and options are kept because the state icon key and state text are derived from
    // them on every read.
    _owner               = owner;
    _executionOptions    = executionOptions;
    Id                   = id;
  }

  /// <summary>
  /// Event handling changes of property value.
  /// </summary>
  public event PropertyChangedEventHandler? PropertyChanged;

  /// <summary>
  /// Identifies the node.
  /// </summary>
  public long Id { get; }

  /// <summary>
  /// Kind of progress drawn for the node.
  /// </summary>
  public ProgressOperatorKind Kind
  {
    get => _kind;
    set
    {
      // Returns early so that the derived properties below are not announced when the kind is
      // unchanged.
      if (_kind == value)
      {
        return;
      }

      _kind = value;

      OnPropertyChanged(nameof(Kind));
      // IsFolded, ChevronGlyphKey and ChevronText all derive from Kind, so each must be announced
      // here or the chevron stays stale.
      OnPropertyChanged(nameof(IsFolded));
      OnPropertyChanged(nameof(ChevronGlyphKey));
      OnPropertyChanged(nameof(ChevronText));
    }
  }

  private ProgressOperatorKind _kind;

  /// <summary>
  /// Key under which the icon is found in the widget resources.
  /// </summary>
  public string GlyphKey
  {
    get => _glyphKey;
    // Plain setter without notification; the key is expected to be set before the card is shown.
    set => _glyphKey = value;
  }

  private string _glyphKey = "ProgressGlyph_Operator";

  /// <summary>
  /// Location on the graph.
  /// </summary>
  public Point Location
  {
    get => _location;
    set => SetField(ref _location, value);
  }

  private Point _location;

  /// <summary>
  /// Whether the user moved the node, in which case its location is kept while the progress arrives.
  /// </summary>
  public bool IsMovedByUser
  {
    get => _isMovedByUser;
    // Plain setter without notification; it is read by the layout code rather than bound.
    set => _isMovedByUser = value;
  }

  private bool _isMovedByUser;

  /// <summary>
  /// Height of the card.
  /// </summary>
  public double Height
  {
    get => _height;
    set => SetField(ref _height, value);
  }

  private double _height = 80.0;

  /// <summary>
  /// Width of the card.
  /// </summary>
  public double Width => 220.0;

  /// <summary>
  /// Name of the operator.
  /// </summary>
  public string Title
  {
    get => _title;
    set
    {
      // AutomationName is announced only when the title actually changed, since SetField reports
      // whether it stored a value.
      if (SetField(ref _title, value))
      {
        OnPropertyChanged(nameof(AutomationName));
      }
    }
  }

  private string _title = string.Empty;

  /// <summary>
  /// What the node works on.
  /// </summary>
  public string? Subtitle
  {
    get => _subtitle;
    set
    {
      // An empty subtitle counts as absent in AutomationName, e.g. title "Scan" with subtitle ""
      // reads "Scan", with "t1" reads "Scan, t1".
      if (SetField(ref _subtitle, value))
      {
        OnPropertyChanged(nameof(AutomationName));
      }
    }
  }

  private string? _subtitle;

  /// <summary>
  /// Name announced by screen readers, the title followed by the subtitle when present.
  /// </summary>
  public string AutomationName =>
    !string.IsNullOrEmpty(Subtitle)
      ? $"{Title}, {Subtitle}"
      : Title;

  /// <summary>
  /// First line of the figures.
  /// </summary>
  public string? FiguresFirstLine
  {
    get => _figuresFirstLine;
    set => SetField(ref _figuresFirstLine, value);
  }

  private string? _figuresFirstLine;

  /// <summary>
  /// Second line of the figures.
  /// </summary>
  public string? FiguresSecondLine
  {
    get => _figuresSecondLine;
    set => SetField(ref _figuresSecondLine, value);
  }

  private string? _figuresSecondLine;

  /// <summary>
  /// Work split over partitions.
  /// </summary>
  public string? PartitionsText
  {
    get => _partitionsText;
    set => SetField(ref _partitionsText, value);
  }

  private string? _partitionsText;

  /// <summary>
  /// Rows waiting behind the node and the rows its buffer may hold.
  /// </summary>
  public string? BufferText
  {
    get => _bufferText;
    set => SetField(ref _bufferText, value);
  }

  private string? _bufferText;

  /// <summary>
  /// Bytes walked into a file and the size of the file.
  /// </summary>
  public string? FileBytesText
  {
    get => _fileBytesText;
    set => SetField(ref _fileBytesText, value);
  }

  private string? _fileBytesText;

  /// <summary>
  /// Rows walked into the index built over a file.
  /// </summary>
  public string? FileIndexText
  {
    get => _fileIndexText;
    set => SetField(ref _fileIndexText, value);
  }

  private string? _fileIndexText;

  /// <summary>
  /// Problem met while walking the file.
  /// </summary>
  public string? FileProblemText
  {
    get => _fileProblemText;
    set => SetField(ref _fileProblemText, value);
  }

  private string? _fileProblemText;

  /// <summary>
  /// Brush of the problem of the file.
  /// </summary>
  public Brush? FileProblemBrush
  {
    get => _fileProblemBrush;
    set => SetField(ref _fileProblemBrush, value);
  }

  private Brush? _fileProblemBrush;

  /// <summary>
  /// Operation running against the file.
  /// </summary>
  public string? FilePhaseText
  {
    get => _filePhaseText;
    set => SetField(ref _filePhaseText, value);
  }

  private string? _filePhaseText;

  /// <summary>
  /// Rate the statement is trickled along with.
  /// </summary>
  public string? PaceText
  {
    get => _paceText;
    set
    {
      // IsPaced is announced even when the text did not change; a null text means not paced.
      SetField(ref _paceText, value);
      OnPropertyChanged(nameof(IsPaced));
    }
  }

  private string? _paceText;

  /// <summary>
  /// Whether the statement is paced.
  /// </summary>
  public bool IsPaced => _paceText is not null;

  /// <summary>
  /// One of the maximum and the estimate of the rows.
  /// </summary>
  public string? LimitSignText
  {
    get => _limitSignText;
    set
    {
      // HasLimitSign follows whether the text is null, so an empty string still shows the sign.
      SetField(ref _limitSignText, value);
      OnPropertyChanged(nameof(HasLimitSign));
    }
  }

  private string? _limitSignText;

  /// <summary>
  /// Whether the node has a limit sign to show.
  /// </summary>
  public bool HasLimitSign => _limitSignText is not null;

  /// <summary>
  /// Name of the logo.
  /// </summary>
  public string? LogoText
  {
    get => _logoText;
    set
    {
      // HasLogo follows whether the text is null, so an empty string still shows the logo.
      SetField(ref _logoText, value);
      OnPropertyChanged(nameof(HasLogo));
    }
  }

  private string? _logoText;

  /// <summary>
  /// Whether the node has a logo to show.
  /// </summary>
  public bool HasLogo => _logoText is not null;

  /// <summary>
  /// Status of the node.
  /// </summary>
  public ProgressNodeState State
  {
    get => _state;
    set
    {
      // Every flag, icon key and text below derives from the state, so all are announced after it,
      // even if the state is unchanged.
      SetField(ref _state, value);

      OnPropertyChanged(nameof(IsRunning));
      OnPropertyChanged(nameof(IsWaiting));
      OnPropertyChanged(nameof(IsFailed));

      OnPropertyChanged(nameof(StateGlyphKey));
      OnPropertyChanged(nameof(StateText));
    }
  }

  private ProgressNodeState _state;

  /// <summary>
  /// Whether the node is running right now.
  /// </summary>
  public bool IsRunning => _state == ProgressNodeState.Running;

  /// <summary>
  /// Whether the node is waiting for its turn.
  /// </summary>
  public bool IsWaiting => _state == ProgressNodeState.Waiting;

  /// <summary>
  /// Whether the node buffers rows.
  /// </summary>
  public bool HasBuffer
  {
    get => _hasBuffer;
    set => SetField(ref _hasBuffer, value);
  }

  private bool _hasBuffer;

  /// <summary>
  /// Key under which the icon of the state of the node is found.
  /// </summary>
  public string StateGlyphKey => ProgressGlyphKeys.GetStateGlyphKey(_owner, _executionOptions, _state);

  /// <summary>
  /// Text of the state of the node.
  /// </summary>
  public string StateText => ProgressGlyphKeys.GetStateText(_owner, _executionOptions, _state);

  /// <summary>
  /// Whether the node has gone wrong.
  /// </summary>
  public bool IsFailed => _state == ProgressNodeState.Failed;

  /// <summary>
  /// Statements which each read this node right now.
  /// </summary>
  public int CallsInFlight
  {
    get => _callsInFlight;
    set
    {
      // HasCallsInFlight is true only for a positive count, so zero or a negative value hides it.
      SetField(ref _callsInFlight, value);
      OnPropertyChanged(nameof(HasCallsInFlight));
    }
  }

  private int _callsInFlight;

  /// <summary>
  /// Whether the node is hit by at least one call.
  /// </summary>
  public bool HasCallsInFlight => _callsInFlight > 0;

  /// <summary>
  /// Whether a limiter holds back the node.
  /// </summary>
  public bool IsLimiting
  {
    get => _isLimiting;
    set => SetField(ref _isLimiting, value);
  }

  private bool _isLimiting;

  /// <summary>
  /// Whether the user selected the node.
  /// </summary>
  public bool IsSelected
  {
    get => _isSelected;
    set => SetField(ref _isSelected, value);
  }

  private bool _isSelected;

  /// <summary>
  /// Whether the progress over the partitions is drawn over the card.
  /// </summary>
  public bool IsOverPartitions
  {
    get => _isOverPartitions;
    set => SetField(ref _isOverPartitions, value);
  }

  private bool _isOverPartitions;

  /// <summary>
  /// Relative share the node took of the whole statement.
  /// </summary>
  public double ShareOfStatement
  {
    get => _shareOfStatement;
    set => SetField(ref _shareOfStatement, value);
  }

  private double _shareOfStatement;

  /// <summary>
  /// Part of the wall time the node burned on processor time.
  /// </summary>
  public double CpuFraction
  {
    get => _cpuFraction;
    set => SetField(ref _cpuFraction, value);
  }

  private double _cpuFraction;

  /// <summary>
  /// Part of the wall time the node waited for storage.
  /// </summary>
  public double IoFraction
  {
    get => _ioFraction;
    set => SetField(ref _ioFraction, value);
  }

  private double _ioFraction;

  /// <summary>
  /// Part of the wall time the node slept.
  /// </summary>
  public double SleepFraction
  {
    get => _sleepFraction;
    set => SetField(ref _sleepFraction, value);
  }

  private double _sleepFraction;

  /// <summary>
  /// Part of the wall time the node spent waiting for its permission.
  /// </summary>
  public double LimiterFraction
  {
    get => _limiterFraction;
    set => SetField(ref _limiterFraction, value);
  }

  private double _limiterFraction;

  /// <summary>
  /// Part of the wall time the node was refused on.
  /// </summary>
  public double RefusedFraction
  {
    get => _refusedFraction;
    set => SetField(ref _refusedFraction, value);
  }

  private double _refusedFraction;

  /// <summary>
  /// Part of the wall time the node was paced.
  /// </summary>
  public double PacedFraction
  {
    get => _pacedFraction;
    set => SetField(ref _pacedFraction, value);
  }

  private double _pacedFraction;

  /// <summary>
  /// Part of the partitions the node has completed.
  /// </summary>
  public double PartitionsDoneFraction
  {
    get => _partitionsDoneFraction;
    set => SetField(ref _partitionsDoneFraction, value);
  }

  private double _partitionsDoneFraction;

  /// <summary>
  /// Part of the partitions the node is working on right now.
  /// </summary>
  public double PartitionsActiveFraction
  {
    get => _partitionsActiveFraction;
    set => SetField(ref _partitionsActiveFraction, value);
  }

  private double _partitionsActiveFraction;

  /// <summary>
  /// Part of the partitions the node failed on.
  /// </summary>
  public double PartitionsFailedFraction
  {
    get => _partitionsFailedFraction;
    set => SetField(ref _partitionsFailedFraction, value);
  }

  private double _partitionsFailedFraction;

  /// <summary>
  /// Part of the buffer the node holds filled.
  /// </summary>
  public double BufferFraction
  {
    get => _bufferFraction;
    set => SetField(ref _bufferFraction, value);
  }

  private double _bufferFraction;

  /// <summary>
  /// Brush of the ring around the card.
  /// </summary>
  public Brush? RingBrush
  {
    get => _ringBrush;
    set => SetField(ref _ringBrush, value);
  }

  private Brush? _ringBrush = Brushes.Transparent;

  /// <summary>
  /// Brush of the border.
  /// </summary>
  public Brush? BorderBrush
  {
    get => _borderBrush;
    set => SetField(ref _borderBrush, value);
  }

  private Brush? _borderBrush = Brushes.Transparent;

  /// <summary>
  /// Brush of the tint over the card.
  /// </summary>
  public Brush? TintBrush
  {
    get => _tintBrush;
    set => SetField(ref _tintBrush, value);
  }

  private Brush? _tintBrush = Brushes.Transparent;

  /// <summary>
  /// Tool tip of the card.
  /// </summary>
  public string ToolTipText
  {
    get => _toolTipText;
    set => SetField(ref _toolTipText, value);
  }

  private string _toolTipText = string.Empty;

  /// <summary>
  /// The lines of the tool tip of the card.
  /// </summary>
  public IReadOnlyList<ProgressToolTipLine> ToolTipLines
  {
    get => _toolTipLines;
    // Plain setter without notification; a new list is not seen by a binding already made.
    set => _toolTipLines = value;
  }

  private IReadOnlyList<ProgressToolTipLine> _toolTipLines = Array.Empty<ProgressToolTipLine>();

  /// <summary>
  /// Node behind the card.
  /// </summary>
  public ProgressNode? Node
  {
    get => _node;
    // Plain setter without notification; the node is held for reference and not bound.
    set => _node = value;
  }

  private ProgressNode? _node;

  /// <summary>
  /// Whether the node is the platform.
  /// </summary>
  public bool IsPlatform => Kind == ProgressOperatorKind.Platform;

  /// <summary>
  /// Amount of the nodes of the plan folded into the node.
  /// </summary>
  /// <remarks>
  /// Zero while no node was folded into it.
  /// </remarks>
  public int MergedCount
  {
    get => _mergedCount;
    set
    {
      // Returns early so the derived merge properties are not announced when the count is
      // unchanged.
      if (_mergedCount == value)
      {
        return;
      }

      _mergedCount = value;

      // IsMerged, MergedText and MergedToolTipText all derive from the count and must be announced
      // with it.
      OnPropertyChanged(nameof(MergedCount));
      OnPropertyChanged(nameof(IsMerged));
      OnPropertyChanged(nameof(MergedText));
      OnPropertyChanged(nameof(MergedToolTipText));
    }
  }

  private int _mergedCount;

  /// <summary>
  /// Whether nodes of the plan were folded into the node.
  /// </summary>
  public bool IsMerged => _mergedCount > 0;

  /// <summary>
  /// The amount of the nodes of the plan folded into the node, e.g. <c>×3</c>.
  /// </summary>
  public string MergedText =>
    _mergedCount == 0 ? string.Empty : "×" +
      _mergedCount.ToString("N0", CultureInfo.CurrentCulture);

  /// <summary>
  /// Explanation of the amount of the nodes of the plan folded into the node.
  /// </summary>
  public string MergedToolTipText =>
    _mergedCount == 0
      ? string.Empty
      : DataContext.Current.Translations.fenladex_querytool_progress_merged_tip_par1.FormatSafe(
          _mergedCount.ToString("N0", CultureInfo.CurrentCulture));

  /// <summary>
  /// Whether the node as a whole is folded.
  /// </summary>
  public bool IsFolded => Kind == ProgressOperatorKind.Folded;

  /// <summary>
  /// Whether the node may be folded or unfolded by the user.
  /// </summary>
  public bool HasChevron
  {
    get => _hasChevron;
    set => SetField(ref _hasChevron, value);
  }

  private bool _hasChevron;

  /// <summary>
  /// Key under which the icon of folding or unfolding the node is found.
  /// </summary>
  public string ChevronGlyphKey => IsFolded ? "ProgressGlyph_FoldUp" : "ProgressGlyph_FoldDown";

  /// <summary>
  /// Text of folding or unfolding the node.
  /// </summary>
  public string ChevronText => IsFolded
    ? DataContext.Current.Translations.fenladex_querytool_progress_unfold_card
    : DataContext.Current.Translations.fenladex_querytool_progress_fold_card;

  /// <summary>
  /// Limiters concerning the node.
  /// </summary>
  public ObservableCollection<ProgressLimiterChipViewModel> Limiters { get; } = new();

  /// <summary>
  /// Why the node was refused on.
  /// </summary>
  public string? RefusalsText
  {
    get => _refusalsText;
    set
    {
      // HasRefusals follows whether the text is null, so an empty string still counts as refused.
      SetField(ref _refusalsText, value);
      OnPropertyChanged(nameof(HasRefusals));
    }
  }

  private string? _refusalsText;

  /// <summary>
  /// Whether the node was refused at all.
  /// </summary>
  public bool HasRefusals => _refusalsText is not null;

  /// <summary>
  /// Returns whether the value was stored, so callers can announce derived properties only on a
  /// real change.
  /// </summary>
  bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
  {
    if (Equals(field, value))
    {
      return false;
    }

    field = value;

    OnPropertyChanged(propertyName);

    return true;
  }

  void OnPropertyChanged(string? propertyName)
  {
    // A null name becomes the empty string, which binding treats as all properties having changed.
    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName ?? string.Empty));
  }
}
