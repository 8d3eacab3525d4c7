using System;

namespace Draritix.Producer;

/// <summary>
/// Scrolls the buffer of the query tool towards the statement currently executed, at most once per
/// minimum interval. When the user scrolls the statement out of view, following is suspended until
/// the statement is in view again.
/// </summary>

public sealed class ExecutingStatementFollower
{
    public static readonly TimeSpan DefaultMinimumInterval = TimeSpan.FromSeconds(2.5);

    private readonly IExecutingStatementView _view;
    /// <summary>
    /// The clock is injected so the minimum interval can be controlled from outside.
    /// </summary>
    private readonly Func<DateTime> _utcNow;

    private bool _hasStepped;
    private DateTime _lastSteppedUtc;
    private bool _pending;
    private bool _suspendedByUser;
    /// <summary>
    /// The view position just after the follower's own scroll. ViewChanged uses it to tell its own
    /// scrolls from the user's.
    /// </summary>
    private int? _lastSteppedViewPosition;
    private readonly TimeSpan _minimumInterval;
    private int _statementStartLine = -1;
    private int _statementEndLine = -1;

    public ExecutingStatementFollower(IExecutingStatementView view, Func<DateTime> utcNow, TimeSpan? minimumInterval = default)
    {
        _view   = view;
        _utcNow = utcNow;
        
        _minimumInterval = minimumInterval ?? DefaultMinimumInterval;
    }
    
    public TimeSpan MinimumInterval
    {
        get
        {
            return _minimumInterval;
        }
    }
    
    public bool IsFollowing
    {
        get
        {
            return _statementStartLine >= 0;
        }
    }
    
    public bool IsSuspendedByUser
    {
        get
        {
            return _suspendedByUser;
        }
    }
    
    /// <summary>
    /// Resets the follower for a new execution.
    /// </summary>

    public void Begin()
    {
        _hasStepped               = false;
        _pending                  = false;
        _suspendedByUser          = false;
        _lastSteppedViewPosition = null;
        _statementStartLine               = -1;
        _statementEndLine         = -1;
    }

    /// <summary>
    /// Where the statement currently executed lives, 0-based lines on the shared buffer.
    /// </summary>
    
    public void StatementStarted(int startLine, int endLine)
    {
        // A negative start is clamped to 0, and the end is never before the start.
        _statementStartLine = Math.Max(0, startLine);
        _statementEndLine = Math.Max(_statementStartLine, endLine);
        
        _pending = true;

        Tick();
    }
    
    /// <summary>
    /// Scrolls at steady pace towards the statement pending, for the steering timer.
    /// </summary>
    
    public void Tick()
    {
        if (_statementStartLine < 0)
        {
            return;
        }

        if (_suspendedByUser)
        {
            // While suspended, no scrolling happens; following resumes only when the user brings
            // the statement back into view.
            if (_view.IsInView(_statementStartLine, _statementEndLine))
            {
                _suspendedByUser = false;
                _pending         = false;
            }
            
            return;
        }

        if (!_pending)
        {
            return;
        }

        DateTime utcNow = _utcNow();

        // The first step always happens at once; after that, steps are at least MinimumInterval
        // apart.
        if (_hasStepped && utcNow - _lastSteppedUtc < MinimumInterval)
        {
            return;
        }

        // The pending flag is cleared even when the statement is already visible, so no scroll
        // happens until the next StatementStarted.
        _pending = false;

        if (_view.IsInView(_statementStartLine, _statementEndLine))
        {
            return;
        }
        
        _view.ScrollIntoView(_statementStartLine, _statementEndLine);
        _lastSteppedViewPosition = _view.ViewPosition;

        _lastSteppedUtc = utcNow;
        _hasStepped     = true;
    }
    
    /// <summary>
    /// Suspends following when the user scrolled the statement out of view; a view change caused
    /// by the follower's own step is ignored.
    /// </summary>

    public void ViewChanged()
    {
        if (_statementStartLine < 0 || _suspendedByUser)
        {
            return;
        }
        
        int? lastSteppedViewPosition = _lastSteppedViewPosition;
        int  currentViewPosition     = _view.ViewPosition;

        // A null position never equals the current one, so before the first step any change that
        // leaves the statement out of view suspends following.
        if (lastSteppedViewPosition == currentViewPosition)
        {
            return; // It was the step we just did ourselves.
        }

        if (!_view.IsInView(_statementStartLine, _statementEndLine))
        {
            _suspendedByUser = true;
        }
    }
    
    /// <summary>
    /// Stops following.
    /// </summary>

    public void End()
    {
        Begin();
    }
    
    /// <summary>
    /// Puts the statement at most a quarter from top of the visible slice, so input lines above show too.
    /// </summary>
    
    public static int ComputeTopLine(int startLine, int endLine, int linesInView)
    {
        // Without a known view height, the top line is simply the start line.
        if (linesInView <= 0)
        {
            return Math.Max(0, startLine);
        }

        int statementLineCount = Math.Max(1, endLine - startLine + 1);
        // The context is at most a quarter of the view and no more than the lines left after the
        // statement. Example: 40 lines in view and a 35-line statement give 5 context lines.
        int contextLineCount   = Math.Min(linesInView / 4, Math.Max(0, linesInView - statementLineCount));

        return Math.Max(0, startLine - contextLineCount);
    }
}
