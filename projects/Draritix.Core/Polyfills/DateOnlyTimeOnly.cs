// net48 polyfills: System.DateOnly and System.TimeOnly (.NET 6), with the members that the code calls. .NET Framework's
// data providers give DateTime and TimeSpan, so there they only keep the code's type tests compiling.
namespace System;

/// <summary>
/// A date without a time of day.
/// </summary>
internal readonly struct DateOnly : IEquatable<DateOnly>
{
    /// <summary>A date from its day number.</summary>
    public DateOnly(int dayNumber) => DayNumber = dayNumber;

    /// <summary>The number of days since 1 January 0001.</summary>
    public int DayNumber { get; }

    /// <summary>The date at the time of day.</summary>
    public DateTime ToDateTime(TimeOnly time) => new DateTime(DayNumber * TimeSpan.TicksPerDay + time.Ticks);

    /// <inheritdoc />
    public bool Equals(DateOnly other) => DayNumber == other.DayNumber;

    /// <inheritdoc />
    public override bool Equals(object obj) => obj is DateOnly other && Equals(other);

    /// <inheritdoc />
    public override int GetHashCode() => DayNumber;
}

/// <summary>
/// A time of day.
/// </summary>
internal readonly struct TimeOnly : IEquatable<TimeOnly>
{
    /// <summary>A time of day from its ticks since midnight.</summary>
    public TimeOnly(long ticks) => Ticks = ticks;

    /// <summary>Midnight.</summary>
    public static TimeOnly MinValue => new TimeOnly(0);

    /// <summary>The ticks since midnight.</summary>
    public long Ticks { get; }

    /// <summary>The time since midnight.</summary>
    public TimeSpan ToTimeSpan() => new TimeSpan(Ticks);

    /// <inheritdoc />
    public bool Equals(TimeOnly other) => Ticks == other.Ticks;

    /// <inheritdoc />
    public override bool Equals(object obj) => obj is TimeOnly other && Equals(other);

    /// <inheritdoc />
    public override int GetHashCode() => Ticks.GetHashCode();
}
