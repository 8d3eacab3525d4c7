namespace Draritix.Data.Providers.Dummy;

using System;

/// <summary>Marks a method as the implementation of a view of the Dummy replica.</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public sealed class DummyReplicaViewAttribute(string name) : Attribute
{
    public string Name { get; } = name;

    /// <summary>
    /// "Vision" unless set where the attribute is applied.
    /// </summary>
    public string Schema { get; set; } = "Vision";

    /// <summary>
    /// Null when the view declares no primary key.
    /// </summary>
    public string? PrimaryKey { get; set; }
}
