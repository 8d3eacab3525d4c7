using System;
using System.Collections.Generic;

using Draritix.Basics;

using JetBrains.Annotations;

namespace Draritix.Producer;

/// <summary>
/// The calls of one connection made to one statement (<see cref="LoggedSessionIO.FullAddress"/>); summarises totals and time markers, no single call.
/// </summary>
[PublicAPI]
public sealed class ConnectionActivityGroup
{
    /// <summary>
    /// The full address of the statement called.
    /// </summary>
    public string Address { get; private set; }

    /// <summary>
    /// The number of calls made to the statement.
    /// </summary>
    public int CallCount { get; private set; }

    /// <summary>
    /// The number of the calls which completed, but did not succeed.
    /// </summary>
    public int FailedCount { get; private set; }

    /// <summary>
    /// The total duration of the calls, upon clock; open calls count up to their last measuring.
    /// </summary>
    public double DurationMs { get; private set; }

    /// <summary>
    /// The total number of rows yielded.
    /// </summary>
    public long RowCount { get; private set; }

    /// <summary>
    /// The total number of server round trips.
    /// </summary>
    public long RoundTrips { get; private set; }

    /// <summary>
    /// The total number of bytes sent.
    /// </summary>
    public long BytesSent { get; private set; }

    /// <summary>
    /// The total number of bytes received.
    /// </summary>
    public long BytesReceived { get; private set; }

    /// <summary>
    /// The date and time the most recent call was started, in UTC.
    /// </summary>
    public DateTime LastUtc { get; private set; }

    /// <summary>
    /// The data container addressed; meaningful only while <see cref="DataContainerVaries"/> is <c>False</c>, otherwise the data container of the first call is shown.
    /// </summary>
    public string? DataContainerAlias { get; private set; }

    /// <summary>
    /// <c>True</c> once two calls addressed different data containers; <see cref="DataContainerAlias"/> shows the first of them then.
    /// </summary>
    public bool DataContainerVaries { get; private set; }

    /// <summary>
    /// The acting function, also known as form, screen or frame; meaningful only while <see cref="GuiActionVaries"/> is <c>False</c>, in line with <see cref="DataContainerAlias"/>.
    /// </summary>
    [CanBeNull]
    public string? GuiAction { get; private set; }

    /// <summary>
    /// <c>True</c> once two calls acted through different functions; <see cref="GuiAction"/> shows the first of them then.
    /// </summary>
    public bool GuiActionVaries { get; private set; }

    /// <summary>
    /// <c>True</c> once a call was made which reads from the data source.
    /// </summary>
    public bool HasRead { get; private set; }

    /// <summary>
    /// <c>True</c> once a call was made which writes to the data source.
    /// </summary>
    public bool HasWrite { get; private set; }

    /// <summary>
    /// <c>R</c> and/or <c>W</c> for the reporting of <see cref="HasRead"/> and <see cref="HasWrite"/>; the text of the action column of the grouped list.
    /// </summary>
    public string ActionLetters
    {
        get
        {
            return (HasRead ? "R" : string.Empty) + (HasWrite ? "W" : string.Empty);
        }
    }

    /// <summary>
    /// A new group holds zero totals and a LastUtc of DateTime.MinValue until its first call is
    /// added.
    /// </summary>
    public ConnectionActivityGroup(string address)
    {
        Address = address;
    }

    /// <summary>
    /// Distributes the given calls over one group per <see cref="LoggedSessionIO.FullAddress"/>, in the order of the first call of their address; open calls are measured at <paramref name="nowUtc"/>.
    /// </summary>
    /// <param name="calls">The calls, as supplied by <see cref="ConnectionActivity.GetMaintainedCalls()"/>.</param>
    /// <param name="nowUtc">Moment at which all open calls are measured.</param>
    public static IReadOnlyList<ConnectionActivityGroup> Group(IReadOnlyList<LoggedSessionIO> calls, DateTime nowUtc)
    {
        var groupsByAddress = new Dictionary<string, ConnectionActivityGroup>(StringComparer.Ordinal);
        var groups = new List<ConnectionActivityGroup>();

        foreach (var call in calls)
        {
            var address = ConnectionActivityCalls.GetFullAddress(call);

            // Groups are kept both in a dictionary for lookup and in a list, so the result keeps
            // the order in which addresses first occur.
            if (!groupsByAddress.TryGetValue(address, out var group))
            {
                group = new ConnectionActivityGroup(address);
                groupsByAddress.Add(address, group);
                groups.Add(group);
            }

            group.Add(call, nowUtc);
        }

        return groups;
    }

    /// <summary>
    /// Adds a call to the totals of this group.
    /// </summary>
    /// <param name="call">The call, its <see cref="LoggedSessionIO.FullAddress"/> equals <see cref="Address"/>.</param>
    /// <param name="nowUtc">Moment at which the call is measured while still open.</param>
    public void Add(LoggedSessionIO call, DateTime nowUtc)
    {
        var action = ConnectionActivityCalls.GetActionLetter(call.Action);

        HasRead |= action == "R";
        HasWrite |= action == "W";

        // The first call sets the data container and function that later calls are compared
        // against.
        if (CallCount == 0)
        {
            DataContainerAlias = call.DataContainerAlias;
            GuiAction = call.GuiAction;
        }
        else
        {
            // Once varying, the comparison stops; the first values stay as shown.
            if (!DataContainerVaries && !string.Equals(DataContainerAlias, call.DataContainerAlias, StringComparison.Ordinal))
            {
                DataContainerVaries = true;
            }

            if (!GuiActionVaries && !string.Equals(GuiAction, call.GuiAction, StringComparison.Ordinal))
            {
                GuiActionVaries = true;
            }
        }

        CallCount++;

        // Open calls never count as failed, whatever their success flag.
        if (call.IsCompleted && !call.Successful)
        {
            FailedCount++;
        }

        // Absent figures count as zero, so a call missing a value still counts towards CallCount
        // yet adds nothing to that total.
        DurationMs += ConnectionActivityFigures.GetDurationMs(call, nowUtc).GetValueOrDefault();
        RowCount += ConnectionActivityFigures.GetRowCount(call).GetValueOrDefault();
        RoundTrips += call.RoundTrips.GetValueOrDefault();
        BytesSent += ConnectionActivityFigures.GetBytesSent(call).GetValueOrDefault();
        BytesReceived += ConnectionActivityFigures.GetBytesReceived(call).GetValueOrDefault();

        // Calls may arrive in any order; only a later start moves LastUtc.
        if (call.ExecutionDateUtc > LastUtc)
        {
            LastUtc = call.ExecutionDateUtc;
        }
    }
}
