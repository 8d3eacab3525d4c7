/*
 * Mutable data holder for one activity snapshot: a band label with colour bytes, a busy ratio over
 * a window, the busiest database, history series and a change marker. It holds no logic, so
 * callers fill and read every member.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Drive.Repository;

/// <summary>
/// The repository activity reported to the SDK.
///</summary>
public sealed class DriveActivity
{
    /// <summary>
    /// Starts as "Idle" until a caller assigns another band; the setter stores the value unchecked.
    /// </summary>
    private string _band = "Idle";

    public string Band
    {
        get => _band;
        set => _band = value;
    }

    public byte Red { get; set; }
    public byte Green { get; set; }
    public byte Blue { get; set; }

    public double BusyRatio { get; set; }
    public double WindowSeconds { get; set; }
    public int InFlight { get; set; }

    public string? BusiestDatabase { get; set; }
    public double BusiestRatio { get; set; }

    public List<double> History { get; set; } = new();
    public List<double> HistoryNotAskedFor { get; set; } = new();
    public List<int> HistoryColours { get; set; } = new();
    public int HistorySeconds { get; set; }

    public DateTime AtUtc { get; set; }
    public long ChangeMarker { get; set; }

    public byte NotAskedForRed { get; set; }
    public byte NotAskedForGreen { get; set; }
    public byte NotAskedForBlue { get; set; }
}
