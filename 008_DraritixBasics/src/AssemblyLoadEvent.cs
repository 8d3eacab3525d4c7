/*
 * Holds one recorded assembly load request: the assembly name asked for, its UTC time, call stack,
 * and requester's name and location.
 */
using System;

namespace Draritix.Basics;

internal class AssemblyLoadEvent
{
    public string AssemblyName { get; set; }
    public DateTime OccurredUtc { get; set; }
    public string CallStack { get; set; }
    public string RequestingAssemblyLocation { get; set; }
    public string RequestingAssemblyName { get; set; }

    public override string ToString() => $"Register load assembly '{AssemblyName}' on {OccurredUtc} (UTC) from '{RequestingAssemblyLocation}'.";
}
