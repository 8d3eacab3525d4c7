/*
 * Defines named offsets from UTC, given in minutes, with a fixed set of predefined values from
 * UTC-12:00 to UTC+14:00, including half-hour and three-quarter-hour offsets. The constructor
 * requires a name and throws otherwise, reporting through a type-wide owner and options read on
 * demand. All finds the predefined values by reflection over this type's public static fields and
 * caches them in an array that is built once under a lock.
 */
using System.Reflection;
using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// A UTC offset.
/// </summary>
public struct UtcOffset
{
    /// <summary>
    /// Static fields initialize in textual order, so owner is set before the predefined offsets
    /// below run the constructor, which needs it on its error path.
    /// </summary>
    private static readonly GlobalState owner = GlobalState.ForConstructor(nameof(UtcOffset));
    private static ExecutionOptions executionOptions;
    /// <summary>
    /// Evaluated on each read, handing the static field to the helper by reference.
    /// </summary>
    private static ExecutionOptions DefaultExecutionOptions => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(owner, ref executionOptions);

    /// <summary>
    /// Constructor from name and offset.
    /// </summary>
    /// <param name="name">Name of the offset.</param>
    /// <param name="utcOffsetMinutes">Offset from UTC in minutes.</param>
    /// <exception cref="DraritixSystemException">If the name is missing.</exception>
    public UtcOffset(
        string name,
        short utcOffsetMinutes)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new DraritixSystemException(
                owner,
                DefaultExecutionOptions,
                "itgenuot001",
                "Missing name.");
        }

        Name = name;
        UtcOffsetMinutes = utcOffsetMinutes;
    }

    /// <summary>
    /// Both values are fixed after construction. default(UtcOffset) bypasses the constructor, so it
    /// has a null Name and offset 0, and its ToString returns null.
    /// </summary>
    public readonly string Name { get; }
    public readonly short UtcOffsetMinutes { get; }

    /// <summary>
    /// The name of this offset.
    /// </summary>
    /// <returns>Name.</returns>
    public override string ToString() => Name;

    /// <summary>
    /// The lock object and the cache are set up with the type, but the cache is filled only on the
    /// first read of All, not during type initialization.
    /// </summary>
    private static readonly object locker = new();
    private static UtcOffset[] utcOffsets;

    /// <summary>
    /// Double-checked lock: the outer null test avoids locking once the cache exists, and the inner
    /// one stops two racing first callers from both building it. Every public static field of type
    /// UtcOffset is read, so a new predefined value joins All without further change. Each element
    /// is a copy of its field's value at first access, and every caller receives the same shared
    /// array.
    /// </summary>
    public static UtcOffset[] All
    {
        get
        {
            if (utcOffsets == null)
            {
                lock (locker)
                {
                    if (utcOffsets == null)
                    {
                        utcOffsets = [.. typeof(UtcOffset)
                            .GetFields(BindingFlags.Public | BindingFlags.Static)
                            .Where(b => b.FieldType == typeof(UtcOffset))
                            .Select(b => b.GetValue(null))
                            .OfType<UtcOffset>()];
                    }
                }
            }

            return utcOffsets;
        }
    }

    /// <summary>
    /// Minutes are hours times 60 plus the extra minutes, negative west of UTC; for example,
    /// UTC-09:30 is -(9*60+30) = -570. The whole range, -720 to 840, fits in a short.
    /// </summary>
    public static UtcOffset UtcMin1200 = new(
        name: "UTC-12:00",
        utcOffsetMinutes: -720);

    public static UtcOffset UtcMin1100 = new(
        name: "UTC-11:00",
        utcOffsetMinutes: -660);

    public static UtcOffset UtcMin1000 = new(
        name: "UTC-10:00",
        utcOffsetMinutes: -600);

    public static UtcOffset UtcMin0930 = new(
        name: "UTC-09:30",
        utcOffsetMinutes: -570);

    public static UtcOffset UtcMin0900 = new(
        name: "UTC-09:00",
        utcOffsetMinutes: -540);

    public static UtcOffset UtcMin0800 = new(
        name: "UTC-08:00",
        utcOffsetMinutes: -480);

    public static UtcOffset UtcMin0700 = new(
        name: "UTC-07:00",
        utcOffsetMinutes: -420);

    public static UtcOffset UtcMin0600 = new(
        name: "UTC-06:00",
        utcOffsetMinutes: -360);

    public static UtcOffset UtcMin0500 = new(
        name: "UTC-05:00",
        utcOffsetMinutes: -300);

    public static UtcOffset UtcMin0400 = new(
        name: "UTC-04:00",
        utcOffsetMinutes: -240);

    public static UtcOffset UtcMin0330 = new(
        name: "UTC-03:30",
        utcOffsetMinutes: -210);

    public static UtcOffset UtcMin0300 = new(
        name: "UTC-03:00",
        utcOffsetMinutes: -180);

    public static UtcOffset UtcMin0200 = new(
        name: "UTC-02:00",
        utcOffsetMinutes: -120);

    public static UtcOffset UtcMin0100 = new(
        name: "UTC-01:00",
        utcOffsetMinutes: -60);

    /// <summary>
    /// The zero offset is named UTC-00:00, with a minus sign rather than a plus.
    /// </summary>
    public static UtcOffset Utc = new(
        name: "UTC-00:00",
        utcOffsetMinutes: 0);

    public static UtcOffset UtcPlus0100 = new(
        name: "UTC+01:00",
        utcOffsetMinutes: 60);

    public static UtcOffset UtcPlus0200 = new(
        name: "UTC+02:00",
        utcOffsetMinutes: 120);

    public static UtcOffset UtcPlus0300 = new(
        name: "UTC+03:00",
        utcOffsetMinutes: 180);

    public static UtcOffset UtcPlus0330 = new(
        name: "UTC+03:30",
        utcOffsetMinutes: 210);

    public static UtcOffset UtcPlus0400 = new(
        name: "UTC+04:00",
        utcOffsetMinutes: 240);

    public static UtcOffset UtcPlus0430 = new(
        name: "UTC+04:30",
        utcOffsetMinutes: 270);

    public static UtcOffset UtcPlus0500 = new(
        name: "UTC+05:00",
        utcOffsetMinutes: 300);

    public static UtcOffset UtcPlus0530 = new(
        name: "UTC+05:30",
        utcOffsetMinutes: 330);

    /// <summary>
    /// UTC+05:45 gives 5*60+45 = 345 minutes.
    /// </summary>
    public static UtcOffset UtcPlus0545 = new(
        name: "UTC+05:45",
        utcOffsetMinutes: 345);

    public static UtcOffset UtcPlus0600 = new(
        name: "UTC+06:00",
        utcOffsetMinutes: 360);

    public static UtcOffset UtcPlus0630 = new(
        name: "UTC+06:30",
        utcOffsetMinutes: 390);

    public static UtcOffset UtcPlus0700 = new(
        name: "UTC+07:00",
        utcOffsetMinutes: 420);

    public static UtcOffset UtcPlus0800 = new(
        name: "UTC+08:00",
        utcOffsetMinutes: 480);

    public static UtcOffset UtcPlus0845 = new(
        name: "UTC+08:45",
        utcOffsetMinutes: 525);

    public static UtcOffset UtcPlus0900 = new(
        name: "UTC+09:00",
        utcOffsetMinutes: 540);

    public static UtcOffset UtcPlus0930 = new(
        name: "UTC+09:30",
        utcOffsetMinutes: 570);

    public static UtcOffset UtcPlus1000 = new(
        name: "UTC+10:00",
        utcOffsetMinutes: 600);

    public static UtcOffset UtcPlus1030 = new(
        name: "UTC+10:30",
        utcOffsetMinutes: 630);

    public static UtcOffset UtcPlus1100 = new(
        name: "UTC+11:00",
        utcOffsetMinutes: 660);

    public static UtcOffset UtcPlus1200 = new(
        name: "UTC+12:00",
        utcOffsetMinutes: 720);

    public static UtcOffset UtcPlus1245 = new(
        name: "UTC+12:45",
        utcOffsetMinutes: 765);

    public static UtcOffset UtcPlus1300 = new(
        name: "UTC+13:00",
        utcOffsetMinutes: 780);

    /// <summary>
    /// UTC+14:00 is 14*60 = 840 minutes, the top of the predefined range. All lists the fields in
    /// whatever order reflection reports them, not necessarily sorted by offset.
    /// </summary>
    public static UtcOffset UtcPlus1400 = new(
        name: "UTC+14:00",
        utcOffsetMinutes: 840);
}
