// Stand-in for the obfuscator's two marker attributes that 021's models carry ([DRABEDEX(bool)], [DRABEDEXData(bool)]): they
// tell the obfuscator what to leave readable. The obfuscator is not part of the source; the attributes hold their flag and
// nothing reads it.

/// <summary>
/// The obfuscator's marker of a class, as its models carry it.
/// </summary>
[AttributeUsage(AttributeTargets.All, Inherited = false)]
public sealed class DRABEDEXAttribute(bool flag) : Attribute
{
    /// <summary>
    /// The flag the class carries.
    /// </summary>
    public bool Flag { get; } = flag;
}

/// <summary>
/// The obfuscator's marker of a class's data members, as its models carry it.
/// </summary>
[AttributeUsage(AttributeTargets.All, Inherited = false)]
public sealed class DRABEDEXDataAttribute(bool flag) : Attribute
{
    /// <summary>
    /// The flag the class carries.
    /// </summary>
    public bool Flag { get; } = flag;
}
