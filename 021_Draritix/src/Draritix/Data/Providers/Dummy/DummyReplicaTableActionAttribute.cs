namespace Draritix.Data.Providers.Dummy;

using System;

/// <summary>Marks a method as the implementation of a table action of the Dummy replica.</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public sealed class DummyReplicaTableActionAttribute(string action) : Attribute
{
    /// <summary>
    /// One action name per method, as in DummyReplicaTableAction("GetAllTranslations").
    /// </summary>
    public string Action { get; } = action;
}
